/*
 * Appends timestamped lines to logMonitor.txt in the process's current working directory, encoded
 * as UTF-8, through a lazily created singleton. LogWriteData prefixes the local time as
 * "yyyy-MM-dd HH:mm:ss> " and ends each line with CR LF. LogWriteFile creates the file if needed,
 * and prints any write failure to the console instead of throwing it.
 */
using System;
using System.IO;
using System.Text;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;

namespace TELRARA900UtilityTool.Utility
{
    class LogWrite
    {
        private static LogWrite instance;
        public static LogWrite Instance {
            get
            {
                if (instance == null)
                {
                    instance = new LogWrite();
                }
                return instance;
            }
        }

        //logフォルダへの書き込みは
        //隠し仕様に変更(V4.0.0)
        const string LOG_FILE_PATH = "./";
        const string LOG_FILE_NAME = "logMonitor.txt";
        static Mutex mtxFileWrite = new Mutex(true);

        #region Function
        /// <summary>
        /// AppendAllText opens and closes the file on every call.
        /// </summary>
        private void LogWriteFile(String msg) //MDDB
        {
            try
            {
                //扱う文字エンコード
                Encoding mEnc = Encoding.GetEncoding("UTF-8");

                //文字を書き込む
                System.IO.File.AppendAllText(LOG_FILE_PATH+ LOG_FILE_NAME, msg, mEnc);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        public void LogWriteData(String data) //MDDB
        {
            DateTime dt = DateTime.Now;
            string writedatetime = dt.ToString("yyyy-MM-dd HH:mm:ss");
            writedatetime = writedatetime + "> ";
            string strdata = writedatetime + data + "\r\n";

            Instance.LogWriteFile(strdata);
        }
        #endregion
    }
}
