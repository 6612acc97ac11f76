/*
 * Converts between IP address text and byte arrays, and formats MAC bytes as text. ipAddressGet
 * goes through parse, which writes its result or any exception to the console and reports failure
 * as false instead of throwing.
 */
using System;
using System.Net;

namespace TELRARA900Startup.Utilities.SystemUnit
{
    class ParseAddress
    {
        #region インスタンス生成

        private static ParseAddress instance;
        public static ParseAddress Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ParseAddress();
                }
                return instance;
            }
        }
        #endregion

        /// <summary>
        /// Accepts any form IPAddress.Parse accepts, IPv6 included. A null string takes the
        /// ArgumentNullException branch and bad text takes the FormatException branch, and both
        /// leave address unchanged.
        /// </summary>
        public bool parse(string ipAddress, ref System.Net.IPAddress address)
        {
            bool ret = false;
            try
            {
                address = IPAddress.Parse(ipAddress);
                Console.WriteLine("Parsing your input string: \"" + ipAddress
                + "\" produces this address (shown in its standard notation): "
                + address.ToString());
                ret = true;
            }
            catch (System.ArgumentNullException e)
            {
                Console.WriteLine("ArgumentNullException caught!!!");
                Console.WriteLine("Source : " + e.Source);
                Console.WriteLine("Message : " + e.Message);
            }
            catch (System.FormatException e)
            {
                Console.WriteLine("FormatException caught!!!");
                Console.WriteLine("Source : " + e.Source);
                Console.WriteLine("Message : " + e.Message);
            }
            catch (System.Exception e)
            {
                Console.WriteLine("Exception caught!!!");
                Console.WriteLine("Source : " + e.Source);
                Console.WriteLine("Message : " + e.Message);
            }

            return ret;
        }

        public bool ipAddressGet(string ipAddress, ref byte[] ipData)
        {
            bool ret = false;
            IPAddress ipAd = null;

            if (parse(ipAddress, ref ipAd))
            {
                // Gives 4 bytes for IPv4 and 16 for IPv6.
                ipData = ipAd.GetAddressBytes();
                ret = true;
            }
            return ret;
        }

        public bool ipAddressSet(byte[] ipData, ref string ipAddress)
        {
            bool ret = false;

            try
            {
                string ipAddr = string.Empty;

                for (int i = 0; i < ipData.Length; i++)
                {
                    ipAddr = ipAddr + string.Format("{0:d}", ipData[i]);
                    if ((i + 1) != ipData.Length)
                    {
                        ipAddr = ipAddr + ".";
                    }
                }
                ipAddress = ipAddr;
                ret = true;
            }
            catch
            {

            }
            return ret;
        }

        public bool macAddressSet(byte[] macData, ref string macAddress)
        {
            bool ret = false;

            try
            {
                string macAddr = string.Empty;

                // Two uppercase hex digits per byte with no separator: {0x00, 0x1A, 0xFF} gives
                // "001AFF". An empty array gives an empty string.
                for (int i = 0; i < macData.Length; i++)
                {
                    macAddr = macAddr + string.Format("{0:X2}", macData[i]);
                }
                macAddress = macAddr;
                ret = true;
            }
            catch
            {

            }
            return ret;
        }

    }
}
