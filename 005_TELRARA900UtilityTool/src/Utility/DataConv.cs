/*
 * Builds unsigned integers from big-endian byte arrays, first byte most significant, returning 0
 * and printing the error when the array is too short.
 */
using System;

namespace TELRARA900UtilityTool.Utility
{
    class DataConv
    {
        private static DataConv instance;

        public static DataConv Instance
        {
            get
            {
                if (instance == null)
                    instance = new DataConv();
                return instance;
            }
        }

		/// <summary>
		/// byte配列からUInt64に変換(8bytes)
		/// </summary>
		/// <param name="a"></param>
		/// <returns>変換したulong値</returns>
		public ulong ConvToUInt64(byte[] a)
		{
			// Example: {0,0,0,0,0,0,1,2} gives 1*256 + 2 = 258. Only the first eight bytes are
			// read; fewer than eight throws inside the try, so the result is 0, which looks the
			// same as a real zero.
			ulong ret = 0;

			try
			{
				ulong val = (ulong)a[0] * 256 * 256 * 256 * 256 * 256 * 256 * 256
									+	(ulong)a[1] * 256 * 256 * 256 * 256 * 256 * 256
									+	(ulong)a[2] * 256 * 256 * 256 * 256 * 256
									+	(ulong)a[3] * 256 * 256 * 256 * 256
									+	(ulong)a[4] * 256 * 256 * 256
									+	(ulong)a[5] * 256 * 256
									+	(ulong)a[6] * 256
									+	a[7];
				ret = val;
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.Message);
			}
			return ret;
		}

		/// <summary>
		/// byte配列からUInt32に変換(4bytes)
		/// </summary>
		/// <param name="a"></param>
		/// <returns>変換したuint値</returns>
		public uint ConvToUInt32(byte[] a)
		{
			uint ret = 0;

			try
			{
				// Example: {0x12,0x34,0x56,0x78} gives 0x12345678. The largest term, 255*16777216,
				// still fits in uint, so four bytes never overflow. Fewer than four bytes yields 0
				// via the catch.
				uint val = a[0] * (uint)16777216 + a[1] * (uint)65536 + a[2] * (uint)256 + a[3];
				ret = val;
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.Message);
			}
			return ret;
		}
	}
}
