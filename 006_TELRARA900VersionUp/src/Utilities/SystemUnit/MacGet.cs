/*
 * Looks up the hardware address for an IPv4 address through the Windows SendARP call and returns
 * it as a six-byte array.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;

namespace TELRARA900VersionUp.Utilities.SystemUnit
{
    class MacGet
    {
        //SendARPを使う際のマネージコードからアンマネージコードへの実装
        [DllImport("iphlpapi.dll",
            EntryPoint =  "SendARP",
            ExactSpelling = true)]
        static extern int SendARP(int DestIP,int SrcIP,byte[] pMacAddr,ref int PhyAddrLen);

        private static MacGet instance;
        public static MacGet Instance
        {
            get
            {
                if (instance == null) instance = new MacGet();
                return instance;
            }
        }
        public byte[] getMacAddress(string val) {
            // IPAddress.Parse throws on malformed input, and nothing here catches it.
            return getMacAddress(IPAddress.Parse(val));
        } 
        private byte[] getMacAddress(IPAddress addr)
        {
            byte[] mac = new byte[6];
            int len = mac.Length;

            // ToInt32 reads the first four address bytes in their stored order. The return code is
            // not checked, so the caller gets the buffer as the call left it.
            int nRet = SendARP(
                BitConverter.ToInt32(addr.GetAddressBytes(),0),
                0,
                mac,
                ref len
            );
            return mac;
        }
    }
}
