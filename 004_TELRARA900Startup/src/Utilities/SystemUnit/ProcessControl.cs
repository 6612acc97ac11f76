/*
 * Starts, waits on, stops and detects external processes through System.Diagnostics.Process. The
 * start methods catch every exception, write its message to the console and either return nothing
 * or return false, so callers see a launch failure only through the return value. The Wait
 * variants block the calling thread until the started process exits. The RunAs variants ask for
 * elevated rights.
 */
using System;
using Npgsql;
using TELRARA900UtilityTool.Utility;


namespace TELRARA900Startup.Utilities.SystemUnit
{
    class ProcessControl
    {
        #region インスタンス生成

        private static ProcessControl instance;
        public static ProcessControl Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ProcessControl();
                }
                return instance;

            }
        }
        #endregion

        /// <summary>
        /// Same body as ExtProcessStart(string): the argument goes straight to Process.Start.
        /// </summary>
        public void WebProcessStart(string fname)
        {
            try
            {
                System.Diagnostics.Process.Start(fname);
            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        public void ExtProcessStart(string fname)
        {
            try
            {
                System.Diagnostics.Process.Start(fname);
            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        public void ExtProcessStart(string fname, string para)
        {
            try
            {
                System.Diagnostics.Process.Start(fname, para);
            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Returns once the process has started, without waiting, and true means only that the
        /// launch did not throw. Declining the elevation prompt makes Start throw, which gives
        /// false.
        /// </summary>
        public bool ExtUacProcessStart(string fname)
        {
            bool ret = false;
            try
            {
                System.Diagnostics.Process p = new System.Diagnostics.Process();
                p.StartInfo.FileName = fname; // exe実行ファイル名                                                                                                  
                p.StartInfo.Verb = "RunAs";                   //ユーザ実行識別
                p.Start();

                ret = true;
            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return ret;
        }

        public bool ExtProcessStartWait(string fname)
        {
            bool ret = false;
            try
            {
                // Process.Start can return null when no new process is started. WaitForExit then
                // throws and the method returns false.
                System.Diagnostics.Process p = System.Diagnostics.Process.Start(fname);
                p.WaitForExit();                 // ここで終了待ち
                ret = true;
            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return ret;
        }

        public bool ExtProcessStartWait(string fname, string para)
        {
            bool ret = false;
            try
            {
                System.Diagnostics.Process p = System.Diagnostics.Process.Start(fname, para);
                p.WaitForExit();                 // ここで終了待ち
                ret = true;
            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return ret;
        }

        // Start更にUAC（Windows7など）
        public bool ExtUacProcessStartWait(string fname)
        {
            bool ret = false;
            try
            {
                System.Diagnostics.Process p = new System.Diagnostics.Process();
                p.StartInfo.FileName = fname; // exe実行ファイル名                                                                                                  
                p.StartInfo.Verb = "RunAs";                   //ユーザ実行識別
                p.Start();
                p.WaitForExit();                  // ここで終了待ち
                // Close releases the handle held by the Process object after the wait.
                p.Close();
                ret = true;
            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return ret;
        }

        public bool ExtUacProcessStartWait(string pgname, string para)
        {
            bool ret = false;
            try
            {
                // Starts para and returns as soon as it is launched, without waiting for it to
                // exit.
                System.Diagnostics.Process.Start(para);                // ここは戻ってしまう

                ret = true;
            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return ret;
        }

        public void ExtProcessStop(string fname)
        {
            // GetProcessesByName matches the process name without path or ".exe" extension, for
            // example "notepad". Each match is killed separately, so one failure is logged and the
            // rest are still tried.
            System.Diagnostics.Process[] proc = System.Diagnostics.Process.GetProcessesByName(fname);
            foreach (System.Diagnostics.Process p in proc) {
                try
                {
                    p.Kill();
                }
                catch (System.Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }

        }

        public bool ExtProcessCheck(string fname)
        {
            bool ret = false;

            // True as soon as one process with the name exists. An empty array leaves it false.
            System.Diagnostics.Process[] proc = System.Diagnostics.Process.GetProcessesByName(fname);
            foreach (System.Diagnostics.Process p in proc)
            {
                ret = true;
                break;
            }

            return ret;
        }
    }
}
