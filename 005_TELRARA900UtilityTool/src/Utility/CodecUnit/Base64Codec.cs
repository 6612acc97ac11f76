/*
 * Converts text to and from Base64 through UTF-8 bytes, reporting success as a bool and passing
 * the result back through a ref string, with one lazily created shared instance.
 */
using System;
using System.Text;

namespace TELRARA900UtilityTool.Utility.CodecUnit
{
    class Base64Codec
    {
        private static Base64Codec instance;

        public static Base64Codec Instance
        {
            get
            {
                if (instance == null)
                    instance = new Base64Codec();
                return instance;
            }
        }

        /// <summary>
        /// On any exception, for example a null data string, the message goes to the console,
        /// encdata stays empty and false is returned.
        /// </summary>
        public bool EncodeBase64Text(string data, ref string encdata)
        {
            bool flag = false;
            encdata = string.Empty;
            try
            {
                byte[] b = new byte[data.Length];
                b = System.Text.Encoding.UTF8.GetBytes(data);
                encdata = Convert.ToBase64String(b);

                flag = true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("EncodeBase64Text: " + ex.Message);
            }
            return flag;
        }
        public bool DecodeBase64Text(string encdata, ref string data)
        {
            bool flag = false;
            data = string.Empty;
            try
            {
                // FromBase64String throws on malformed characters or bad padding, which the catch
                // turns into a false return with data left empty.
                byte[] b = Convert.FromBase64String(encdata);
                data = System.Text.Encoding.UTF8.GetString(b);

                flag = true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("DecodeBase64Text: " + ex.Message);
            }
            return flag;
        }
    }
}
