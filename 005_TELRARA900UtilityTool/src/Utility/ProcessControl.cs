/*
 * Starts, waits for, stops and looks up external programs through System.Diagnostics.Process,
 * behind a lazily created singleton. The void starters only print an exception's message to the
 * console. The bool variants return true once the program has started (and, for the Wait forms,
 * exited) and false on any exception. The Uac forms set the RunAs verb so Windows asks for
 * elevation, and ExtProcessStop and ExtProcessCheck look processes up by name.
 */
using System;
using System.Diagnostics;

namespace TELRARA900UtilityTool.Utility
{
    class ProcessControl
    {
        #region Instance
        private static ProcessControl instance;
        public static ProcessControl Instance {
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
        #region Function
        public void WebProcessStart(string fname)
        {
            try
            {
                // Exceptions from Process.Start, such as for a missing file, are printed and
                // swallowed, so the caller gets no sign of failure.
                Process.Start(fname);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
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

        public bool ExtUacProcessStart(string fname)
        {
            bool res = false;
            try
            {
                // The using block disposes only the Process object, not the started program; the
                // method returns without waiting.
                using (Process proc = new Process())
                {
                    proc.StartInfo.FileName = fname;
                    // If the user declines the elevation prompt, Start throws, and the catch turns
                    // that into false.
                    proc.StartInfo.Verb = "RunAs";
                    proc.Start();
                }
                res = true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return res;
        }

        public bool ExtProcessStartWait(string fname)
        {
            bool res = false;
            try
            {
                Process proc = Process.Start(fname);
                // WaitForExit blocks the calling thread with no timeout until the program ends, so
                // a call from the UI thread freezes the window in the meantime.
                proc.WaitForExit();
                res = true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return res;
        }

        public bool ExtProcessStartWait(string fname, string para)
        {
            bool res = false;
            try
            {
                Process proc = Process.Start(fname, para);
                proc.WaitForExit();
                res = true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return res;
        }

        public bool ExtUacProcessStartWait(string fname)
        {
            bool res = false;

            try
            {
                Process proc = new Process();
                proc.StartInfo.FileName = fname;
                proc.StartInfo.Verb = "RunAs";
                proc.Start();
                proc.WaitForExit();
                // Close frees the Process object's resources once the program has exited.
                proc.Close();
                res = true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return res;
        }

        public bool ExtUacProcessStartWait(string pgname, string para)
        {
            bool res = false;

            try
            {
                Process proc = new Process();
                proc.StartInfo.FileName = pgname;
                proc.StartInfo.Arguments = para;
                proc.StartInfo.Verb = "RunAs";
                proc.Start();
                proc.WaitForExit();
                proc.Close();
                res = true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return res;
        }

        public void ExtProcessStop(string fname)
        {
            // GetProcessesByName takes the name without a path or ".exe". Every matching process
            // is killed; a failure on one is printed, and the loop goes on.
            Process[] procs = Process.GetProcessesByName(fname);
            foreach (Process proc in procs)
            {
                try
                {
                    proc.Kill();
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }
        }

        /// <summary>
        /// Returns true as soon as one process with the given name exists.
        /// </summary>
        public bool ExtProcessCheck(string fname)
        {
            bool rtn = false;
            Process[] procs = Process.GetProcessesByName(fname);
            foreach (Process proc in procs)
            {
                rtn = true;
                break;
            }

            return rtn;
        }
        #endregion
    }
}
