/*
 * Launches a helper file from the application's current directory, elevated and with a minimized
 * window, for one of two monitor tasks. The task name is compared with two settings values:
 * ScheduleStart picks the matching EXT01_MONITOR_ENB or MSM_MONITOR_ENB file, and ScheduleStop
 * picks the matching _DIS file. Any other name does nothing. Neither method waits for the launched
 * process, and any exception is written to the console rather than raised to the caller.
 */
using System.Diagnostics;
using System;
using TELRARA900UtilityTool.Properties;

namespace TELRARA900UtilityTool.Utility.ProcessUnit
{
    class SchTaskControl
    {
        /// <summary>
        /// Created on the first read of Instance and reused for the rest of the process.
        /// </summary>
        static SchTaskControl instance = null;

        public static SchTaskControl Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new SchTaskControl();
                }
                return instance;
            }
        }

        #region public method

        public void ScheduleStart( string task ) {
            try
            {
                string startFile = string.Empty;

                // Plain ordinal string equality against the settings values; an unmatched name
                // returns before any process is created.
                if( task == Settings.Default.EXT01_MONITOR_TASK ) {
                    startFile = FileAccess.Instance.currentDirectoryGet() + "\\" + Settings.Default.EXT01_MONITOR_ENB;
                } else if( task == Settings.Default.MSM_MONITOR_TASK ) {
                    startFile = FileAccess.Instance.currentDirectoryGet() + "\\" + Settings.Default.MSM_MONITOR_ENB;
                } else return;
                ProcessStartInfo info = new ProcessStartInfo();
                info.FileName = startFile;
                info.WindowStyle = ProcessWindowStyle.Minimized;
                // The RunAs verb asks Windows for elevation. It only has an effect when the file
                // is started through the shell, that is, when UseShellExecute is true.
                info.Verb = "RunAs";
                Process p = new Process();
                p.StartInfo = info;
                p.Start();
            }
            catch ( Exception e ) { Console.WriteLine( e.Message ); }
        }

        public void ScheduleStop( string task ) {
            try {
                string stopFile = string.Empty;

                if( task == Settings.Default.EXT01_MONITOR_TASK ) {
                    stopFile = FileAccess.Instance.currentDirectoryGet() + "\\" + Settings.Default.EXT01_MONITOR_DIS;
                } else if( task == Settings.Default.MSM_MONITOR_TASK ) {
                    stopFile = FileAccess.Instance.currentDirectoryGet() + "\\" + Settings.Default.MSM_MONITOR_DIS;
                } else return;
                ProcessStartInfo info = new ProcessStartInfo();
                info.FileName = stopFile;
                info.WindowStyle = ProcessWindowStyle.Minimized;
                info.Verb = "RunAs";
                Process p = new Process();
                p.StartInfo = info;
                p.Start();
            }
            catch ( Exception e ) { Console.WriteLine( e.Message ); }
        }
        #endregion

    }
}
