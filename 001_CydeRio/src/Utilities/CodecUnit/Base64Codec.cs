/*
 * Converts text to and from Base64 through UTF-8 bytes, using one shared instance created on first
 * use. Each method returns success as a bool, passes its result through a ref parameter, and
 * writes any exception message to the console instead of throwing.
 */
using System;
using System.Text;

namespace CydeRio.Utilities.CodecUnit
{
    class Base64Codec
    {
        private static Base64Codec instance;

        public static Base64Codec Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Base64Codec();
                }
                return instance;
            }
        }

        public bool EncodeBase64Text(string data, ref string encdata)
        {
            bool success = false;
            // Cleared first, so a failure such as null data leaves an empty result. For example,
            // "Hi" gives bytes 0x48 0x69 and then "SGk=".
            encdata = string.Empty;

            try
            {
                byte[] bytes = new byte[data.Length];

                bytes = Encoding.UTF8.GetBytes(data);
                encdata = Convert.ToBase64String(bytes);
                success = true;
            }
            catch (Exception e)
            {
                Console.WriteLine("EncodeBase64Text: " + e.Message);
            }

            return success;
        }

        public bool DecodeBase64Text(string encdata, ref string data)
        {
            bool success = false;
            data = string.Empty;

            try
            {
                // Input that is not valid Base64 throws here and is reported as false.
                byte[] bytes = Convert.FromBase64String(encdata);
                data = Encoding.UTF8.GetString(bytes);
                success = true;
            }
            catch (Exception e)
            {
                Console.WriteLine("DecodeBase64Text: " + e.Message);
            }

            return success;
        }
    }
}
