/*
 * Looks up the hardware address for an IPv4 address string with the Windows SendARP call. The
 * public string overload parses the text and passes the result to the private overload.
 */
using System;
using System.Runtime.InteropServices;
using System.Net;

namespace TELRARA900Startup.Utilities.SystemUnit
{
    class MacGet
    {
        #region インスタンス生成

        private static MacGet instance;
        public static MacGet Instance
        {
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

        [DllImport("iphlpapi.dll", ExactSpelling = true)]
        static extern int SendARP(int DestIP, int SrcIP, byte[] pMacAddr, ref int PhyAddrLen);

        public byte[] getMacAddress(string val)
        {
            byte[] macAddr;
            macAddr = getMacAddress(IPAddress.Parse(val));
            return macAddr;
        }

        private byte[] getMacAddress(IPAddress addr)
        {
            // xテーブルの初期化 
            byte[] byteMacAddress = new byte[6];
            int byteMacAddressLength = byteMacAddress.Length;
            // ToInt32 keeps the address bytes in their original order in memory, which is the
            // network byte order SendARP expects. The six-byte buffer is returned whatever the
            // call's result.
            int resultFirst = SendARP(BitConverter.ToInt32(addr.GetAddressBytes(), 0), 0, byteMacAddress, ref byteMacAddressLength);

            return byteMacAddress;
        }
    }
}
