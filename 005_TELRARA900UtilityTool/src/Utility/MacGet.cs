using System;
using System.Net;
using System.Runtime.InteropServices;

namespace TELRARA900UtilityTool.Utility
{
    /// <summary>
    /// Resolves a MAC address from an IPv4 address by ARP through iphlpapi.
    /// </summary>
    class MacGet
    {
        #region Instance
        private static MacGet instance;
        public static MacGet Instance {
            get
            {
                if (instance == null)
                {
                    instance = new MacGet();
                }
                return instance;
            }
        }
        #endregion

        #region Function
        [DllImport("iphlpapi.dll", ExactSpelling = true)]
        static extern int SendARP(Int32 DestIP, Int32 SrcIP, byte[] pMacAddr, ref int PhyAddrLen);
        /// <summary>
        /// IPAddress.Parse throws on null or unparsable text. The caller must pass a valid address.
        /// </summary>
        public byte[] getMacAddress(string val)
        {
            byte[] byt_mac;
            byt_mac = getMacAddress(IPAddress.Parse(val));
            return byt_mac;
        }

        private byte[] getMacAddress(IPAddress addr)
        {
            // GetAddressBytes is in network order. BitConverter on a little-endian host keeps that
            // byte layout in memory, which is what SendARP expects. The SendARP result is not
            // checked, so the caller gets the buffer as is, all zeros unless SendARP filled it.
            byte[] MacAddr = new byte[6];
            int MacAddrLen = MacAddr.Length;
            // C++ prototype - long SendARP (IPAddr DestIP,IPAddr SrcIP,void * pMacAddr,unsigned long * PhyAddrLen);
            // 戻り値 - 正常値は 0。失敗した場合は エラー For ex: 67 (long) (Win32 Error code NO_SUCH_DEVICE – 67 = The Specified net name can not found) 
            SendARP(BitConverter.ToInt32(addr.GetAddressBytes(), 0), 0, MacAddr, ref MacAddrLen);

            return MacAddr;
        }
        #endregion
    }
}
