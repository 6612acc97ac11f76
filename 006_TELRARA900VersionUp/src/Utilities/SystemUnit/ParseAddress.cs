/*
 * Converts between address strings and byte arrays. parse and ipAddressGet turn text into bytes,
 * ipAddressSet writes bytes as dotted decimal, and macAddressSet writes bytes as hex. Each method
 * reports failure by returning false instead of throwing.
 */
using System;
using System.Net;
using System.Net.Sockets;

namespace TELRARA900VersionUp.Utilities.SystemUnit
{
    class ParseAddress
    {
        private static ParseAddress instance;
        public static ParseAddress Instance
        {
            get
            {
                if (instance == null) instance = new ParseAddress();
                return instance;
            }
        }
        /// <summary>
        /// Writes either the parsed form or the caught exception to the console. On failure,
        /// address keeps its previous value.
        /// </summary>
        public bool parse(string ipAddress, ref IPAddress address)
        {
            bool rtc = false;
            try {
                address = IPAddress.Parse(ipAddress);
                Console.WriteLine("Parsing your input string: \"" + ipAddress + 
                                    "\" produces this address (shown in its standard notation): " + address.ToString());
                rtc = true;
            }
            catch (System.ArgumentNullException ex) {
                Console.WriteLine("ArgumentNullException caught!!!");
                Console.WriteLine("Source : " + ex.Source);
                Console.WriteLine("Message : " + ex.Message);
            } 
            catch (System.FormatException ex) {
                Console.WriteLine("FormatException caught!!!");
                Console.WriteLine("Source : " + ex.Source);
                Console.WriteLine("Message : " + ex.Message);
            }
            catch (Exception ex) {
                Console.WriteLine("Exception caught!!!");
                Console.WriteLine("Source : " + ex.Source);
                Console.WriteLine("Message : " + ex.Message);
            }

            return rtc;
        }

        public bool ipAddressGet(string ipAddress,ref byte[] ipData)
        {
            bool rtc = false;
            IPAddress address = null;

            if (parse(ipAddress, ref address) == true) 
            {
                // Replaces the caller's array with a new one: 4 bytes for IPv4 and 16 for IPv6,
                // whatever length was passed in.
                ipData = address.GetAddressBytes();
                rtc = true;
            }

            return rtc;
        }
        public bool ipAddressSet(byte[] ipData,ref string ipAddress)
        {
            bool rtc = false;
            try
            {
                string ipAddr = string.Empty;
                for (int i = 0; i < ipData.Length; i++)
                {
                    ipAddr += string.Format("{0:d}", ipData[i]);
                    if ((i + 1) != ipData.Length) ipAddr += ".";
                }

                ipAddress = ipAddr;

                rtc = true;
            }
            catch
            {
            }
            return rtc;
        }
        public bool macAddressSet(byte[] macData,ref string macAddress)
        {
            bool rtc = false;
            try
            {
                string macAddr = string.Empty;
                for (int i = 0; i < macData.Length; i++)
                {
                    // Writes two uppercase hex digits per byte with no separator, so {0x0A,0xFF}
                    // gives "0AFF" and six bytes give twelve characters.
                    macAddr += string.Format("{0:X2}", macData[i]);
                }

                macAddress = macAddr;

                rtc = true;
            }
            catch
            {
            }
            return rtc;
        }
    }
}
