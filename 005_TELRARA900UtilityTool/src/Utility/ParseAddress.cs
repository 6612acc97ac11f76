/*
 * Converts IP and MAC addresses between text and byte forms through a lazily created singleton.
 * parse and ipAddressGet turn text into an IPAddress or its bytes. ipAddressSet and macAddressSet
 * turn bytes into dotted-decimal or plain hex text, and macAddressGet splits MAC text into hex
 * pairs. Every method reports failure by returning false and leaves its ref argument unchanged in
 * that case; parse also prints the exception to the console.
 */
using System;
using System.Net;

namespace TELRARA900UtilityTool.Utility
{
    class ParseAddress
    {
        #region Instance
        //シングルトン
        private static ParseAddress instance;
        public static ParseAddress Instance{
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

        #region Function
        /// <summary>
        /// Null input raises ArgumentNullException and malformed text raises FormatException; both
        /// are caught, so the method returns false instead of throwing. IPv6 text is accepted as
        /// well as IPv4.
        /// </summary>
        public bool parse(string ipAddress, ref IPAddress address)
        {
            bool result = false;
            try
            {
                address = IPAddress.Parse(ipAddress);
                Console.WriteLine("Parsing your input string: \"" + ipAddress + "\" produces this address (shown in its standard notation): " + address.ToString());
                result = true;
            }
            catch (ArgumentNullException ae)
            {
                Console.WriteLine("ArgumentNullException caught!!!");
                Console.WriteLine("Source : " + ae.Source);
                Console.WriteLine("Message : " + ae.Message);
            }
            catch (FormatException fe)
            {
                Console.WriteLine("FormatException caught!!!");
                Console.WriteLine("Source : " + fe.Source);
                Console.WriteLine("Message : " + fe.Message);
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception caught!!!");
                Console.WriteLine("Source : " + e.Source);
                Console.WriteLine("Message : " + e.Message);
            }

            return result;
        }

        public bool ipAddressGet(string ipAddress, ref Byte[] ipData)
        {
            bool result = false;

            IPAddress address = null;
            if (parse(ipAddress, ref address))
            {
                // GetAddressBytes gives 4 bytes for IPv4 and 16 for IPv6, so the length depends on
                // the input text.
                ipData = address.GetAddressBytes();
                result = true;
            }

            return result;
        }

        public bool ipAddressSet(Byte[] ipData, ref string ipAddress)
        {
            bool result = false;
            try
            {
                string wipAddress = string.Empty;
                for (int i = 0; i < ipData.Length; i++)
                {
                    wipAddress += string.Format("{0:d}", ipData[i]);
                    if (i + 1 != ipData.Length)
                    {
                        wipAddress += ".";
                    }
                }
                ipAddress = wipAddress;
                result = true;
            }
            catch
            {
                
            }

            return result;
        }

        public bool macAddressSet(Byte[] macData, ref string macAddress)
        {
            bool result = false;
            try
            {
                string wmacAddress = string.Empty;
                // Each byte becomes two uppercase hex digits with no separator, so
                // {0x00,0x1A,0xFF} gives "001AFF".
                for (int i = 0; i < macData.Length; i++)
                {
                    wmacAddress += string.Format("{0:X2}", macData[i]);
                }
                macAddress = wmacAddress;
                result = true;
            }
            catch
            {
                
            }

            return result;
        }

        /// <summary>
        /// The reverse of macAddressSet for text: a MAC address of 12 hex digits, with or without
        /// ':' or '-' separators, gives its 6 bytes as two uppercase hex digits each, e.g.
        /// "00:1a:2b:3c:4d:5e" gives {"00","1A","2B","3C","4D","5E"}. Anything else returns false
        /// and leaves macData unchanged.
        /// </summary>
        public bool macAddressGet(string macAddress, ref string[] macData)
        {
            bool result = false;
            try
            {
                // Separators are removed wherever they appear, so mixed or misplaced ":" and "-"
                // still pass as long as 12 characters remain. Convert.ToByte with base 16 throws
                // on a non-hex pair, and the exception is caught.
                string wmacAddress = macAddress.Replace(":", "").Replace("-", "");
                if (wmacAddress.Length == 12)
                {
                    string[] wmacData = new string[6];
                    for (int i = 0; i < 6; i++)
                    {
                        wmacData[i] = string.Format("{0:X2}", Convert.ToByte(wmacAddress.Substring(i * 2, 2), 16));
                    }
                    macData = wmacData;
                    result = true;
                }
            }
            catch
            {

            }

            return result;
        }
        #endregion
    }
}
