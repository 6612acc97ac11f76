/*
 * Thin wrappers over System.Diagnostics.Process that start external programs, optionally wait for
 * them to exit or ask for elevation, and find or kill processes by name. Start failures are
 * written to the console, and where a Boolean is returned they become false. No method rethrows.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Forms;

namespace TELRARA900VersionUp.Utilities.SystemUnit
{
    class ProcessControl
    {
        private static ProcessControl instance;
        public static ProcessControl Instance
        {
            get
            {
                if (instance == null) instance = new ProcessControl();
                return instance;
            }
        }
        /// <summary>
        /// Same call as ExtProcessStart(string); failures are only logged.
        /// </summary>
        public void WebProcessStart(string fname)
        {
            try
            {
                Process.Start(fname);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
            }
        }

        public void ExtProcessStart(string fname)
        {
            try
            {
                Process.Start(fname);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        public void ExtProcessStart(string fname, string para)
        {
            try
            {
                Process.Start(fname, para);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// The "RunAs" verb asks for elevation when the process is started through the shell.
        /// Declining the prompt throws, which returns false. The method does not wait for the
        /// process.
        /// </summary>
        public Boolean ExtUacProcessStart(string fname)
        {
            Boolean rtc = false;

            try
            {
                Process process = new Process();
                process.StartInfo.FileName = fname;
                process.StartInfo.Verb = "RunAs";
                process.Start();
                rtc = true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return rtc;
        }

        /// <summary>
        /// Blocks the calling thread until the process exits. Process.Start can return null when no
        /// new process is started; WaitForExit then throws into the catch, and false is returned.
        /// </summary>
        public Boolean ExtProcessStartWait(string fname)
        {
            Boolean rtc = false;

            try
            {
                Process process = Process.Start(fname);
                process.WaitForExit();
                rtc = true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return rtc;
        }

        public Boolean ExtProcessStartWait(string fname, string para)
        {
            Boolean rtc = false;

            try
            {
                Process process = Process.Start(fname, para);
                process.WaitForExit();
                rtc = true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return rtc;
        }
        public Boolean ExtUacProcessStartWait(string fname)
        {
            Boolean rtc = false;

            try
            {
                Process process = new Process();
                process.StartInfo.FileName = fname;
                process.StartInfo.Verb = "RunAs";
                process.Start();
                process.WaitForExit();
                // Releases the Process resources once the exit has been seen.
                process.Close();
                rtc = true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return rtc;
        }
        public Boolean ExtUacProcessStartWait(string pgname, string para)
        {
            Boolean rtc = false;

            try
            {
                Process process = Process.Start(para);
                rtc = true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return rtc;
        }

        /// <summary>
        /// GetProcessesByName matches the process name without path or extension. Each match is
        /// killed separately, so one failure is logged and the rest are still tried.
        /// </summary>
        public void ExtProcessStop(string fname)
        {
            Process[] ps = Process.GetProcessesByName(fname);
            foreach (Process p in ps)
            {
                try
                {
                    p.Kill();
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }
            return ;
        }

        /// <summary>
        /// True as soon as one running process has that name.
        /// </summary>
        public bool ExtProcessCheck(string fname)
        {
            bool rtc = false;

            Process[] ps = Process.GetProcessesByName(fname);
            foreach (Process p in ps)
            {
                rtc = true;
                break;
            }
            return rtc;
        }
    }
}
