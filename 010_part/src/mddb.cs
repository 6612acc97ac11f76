/*
 * Two fixed-size sequential struct layouts, each holding one private 64-bit field.
 */
using System.Runtime.InteropServices;
using System;

/// <summary>
/// Size pads the struct to 32 bytes; its field fills the first eight.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size=32)]
internal struct _mddb_delete_attribute_req
{
	private  Int64  hb;
}
[StructLayout(LayoutKind.Sequential, Size=544)]
internal struct _mddb_remove_req
{
	private  Int64 hc;
}
