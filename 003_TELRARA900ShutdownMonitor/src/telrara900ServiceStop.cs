/*
 * Stops one Windows service and waits until it reports Stopped, killing its process by name when
 * the wait times out or when the service's log shows its shutdown has finished. ServiceStop parses
 * the settings into fields, starts StopProcExe on a worker thread, and polls every second until
 * the worker clears the thread field. While it waits, a timer rescans that day's log for a stop
 * marker written after the start time, for services listed in TELRARA900_LOGCHECK_SVC. The fields
 * are overwritten on each call, so one instance serves several services only when calls do not
 * overlap.
 */
using System;
using System.ServiceProcess;
using System.Threading;
using System.Diagnostics;
using System.IO;
using System.Timers;

namespace TELRARA900ShutdownMonitor
{
    class telrara900ServiceStop
    {
        /// <summary>
        /// Holds the stop wait as days, hours, minutes, seconds and milliseconds; at least five
        /// entries are needed to build the TimeSpan in StopProcExe.
        /// </summary>
        private int[] waitTimes; //d,h,m,s,ms
        /// <summary>
        /// Non-null while the worker runs; the worker sets it to null as its last step, which is
        /// the signal ServiceStop polls for.
        /// </summary>
        private Thread thread;

        string procname = string.Empty;
        string name = string.Empty;

        /// <summary>
        /// Log check period in milliseconds; zero disables the log check timer.
        /// </summary>
        long interval = 1000;
        string logFilePath = string.Empty;
        /// <summary>
        /// 0 selects LOG_STOP_CHAR1 as the marker, 1 selects LOG_STOP_CHAR2.
        /// </summary>
        int chkLevel = 0;

        private System.Timers.Timer timer;

        private DateTime startDate;

        public void ServiceStop(string svcName, string logCheckInterval, string stopWaitTime, string logCheckLevel)
        {
            procname = svcName;

            // Non-numeric text throws here, before any service is touched.
            interval = Convert.ToInt64(logCheckInterval);

            string waittime = stopWaitTime;
            string[] waitArr = waittime.Split(',');

            waitTimes = new int[waitArr.Length];

            for (int i = 0; i < waitArr.Length; i++)
            {
                // With the default "0,0,15,0,0" this gives {0,0,15,0,0}, a 15-minute wait.
                waitTimes[i] = Convert.ToInt32(waitArr[i]);
            }

            // Reset on every call because the same instance is reused for each service in the
            // list.
            logFilePath = string.Empty;
            chkLevel = 0;
            try
            {
                string cLevel = logCheckLevel;
                if (cLevel != null)
                {
                    if (cLevel != string.Empty)
                    {
                        // Only 0 or 1 is accepted; "2", empty, null or unparseable text all leave
                        // the level at 0.
                        int ilevel = Convert.ToInt16(cLevel);
                        if (ilevel == 0 || ilevel == 1)
                        {
                            chkLevel = ilevel;
                        }
                    }
                }
            }
            catch { }

            string[] arr;
            // The part after the first underscore names both the process to kill and the log
            // folder. For example, "TELRARA900_PPS" gives "PPS" and "TELRARA900_BrokerManager" gives
            // "BrokerManager". A name with no underscore throws here.
            arr = procname.Split('_');
            name = arr[1];

            StopProc();
            // The worker may already have cleared the field, for example when the service was
            // already stopped, and then no log check runs.
            if (thread != null)
            {
                // Taken after the worker starts; it picks the dated log file, and log lines
                // stamped earlier are ignored, so an older stop marker cannot trigger a kill.
                startDate = DateTime.UtcNow;
                logFilePath = this.GetLogFileName();
                this.StartSysteminfo();
                // Timer events run on other threads meanwhile and can kill the process, which lets
                // the worker's wait end early.
                while (thread != null)
                {
                    Thread.Sleep(1000);
                }
                this.StopSysteminfo();
            }
        }

        private void StopProc()
        {
            thread = new Thread(StopProcExe);
            thread.Start();
        }

        /// <summary>
        /// Status code 3 or 2 sends a stop request and then waits; 1, already stopping, only waits;
        /// 0 or -1 does nothing. The worker then clears thread.
        /// </summary>
        private void StopProcExe()
        {
            int nsp = processStopReqCheck(procname); //process state get

            if (nsp != -1 && nsp != 0)
            {
                ServiceController sc = new ServiceController(procname);
                TimeSpan span = new TimeSpan(waitTimes[0], waitTimes[1], waitTimes[2], waitTimes[3], waitTimes[4]);
                try
                {
                    switch (nsp)
                    {
                        case 3:
                            sc.Stop();
                            this.StopWait(sc, span);
                            break;
                        case 2:
                            sc.Stop();
                            this.StopWait(sc, span);
                            break;
                        case 1:
                            this.StopWait(sc, span);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("StopProcExe...TELRARA900(" + name + "): " + ex.Message);
                }
            }

            thread = null;
        }

        /// <summary>
        /// On timeout the process is killed by name instead of waiting longer; other errors are
        /// only logged.
        /// </summary>
        private void StopWait(ServiceController sc, TimeSpan span)
        {
            try
            {
                sc.WaitForStatus(ServiceControllerStatus.Stopped, span);
            }
            catch (System.ServiceProcess.TimeoutException ex)
            {
                Console.WriteLine("StopWait...TELRARA900(" + name + "): " + ex.Message);
                this.KillProc();
            }
            catch (Exception ex1)
            {
                Console.WriteLine("StopWait...TELRARA900(" + name + "): " + ex1.Message);
            }
        }

        /// <summary>
        /// Maps the status to 3 for start, pause or continue pending, 2 for running or paused, 1
        /// for stop pending and 0 for stopped. Any exception, such as a service name that is not
        /// installed, gives 0, so that service is skipped.
        /// </summary>
        private int processStopReqCheck(string pname)
        {
            int jret = -1;
            try
            {
                ServiceController sc = new ServiceController(pname);
                if (sc.Status == ServiceControllerStatus.StartPending)
                {
                    jret = 3;
                }
                else if (sc.Status == ServiceControllerStatus.Running)
                {
                    jret = 2;
                }
                else if (sc.Status == ServiceControllerStatus.StopPending)
                {
                    jret = 1;
                }
                else if (sc.Status == ServiceControllerStatus.Stopped)
                {
                    jret = 0;
                }
                else if (sc.Status == ServiceControllerStatus.PausePending)
                {
                    jret = 3;
                }
                else if (sc.Status == ServiceControllerStatus.Paused)
                {
                    jret = 2;
                }

                if (sc.Status == ServiceControllerStatus.ContinuePending)
                {
                    jret = 3;
                }
            }
            catch (Exception ex)
            {
                jret = 0;
                Console.WriteLine(ex.Message);
            }

            return jret;
        }

        #region "log/systeminfo"
        /// <summary>
        /// The timer keeps firing every interval until StopSysteminfo, and its Elapsed handler runs
        /// on a thread-pool thread.
        /// </summary>
        private void StartSysteminfo()
        {
            timer = null;

            try
            {
                string logCheckNames = Properties.Settings.Default.TELRARA900_LOGCHECK_SVC;
                string[] names = logCheckNames.Split(',');
                foreach(string s in names)
                {
                    if (s == procname) //LogCheck有効
                    {
                        // The timer is only created for services listed in TELRARA900_LOGCHECK_SVC,
                        // and only when the interval is non-zero.
                        if (interval != 0)
                        {
                            timer = new System.Timers.Timer((double)interval);
                             //タイマーが経過したときに発生するイベントハンドラを追加
                            timer.Elapsed += timer_Elapsed;
                            //タイマを開始(これ以降、イベントが飛ぶ)
                            timer.Start();
                        }
                    }
                }
                                
            }
            catch (Exception )
            {

            }
        }

        private void StopSysteminfo()
        {
            if (timer != null)
            { 
                //タイマを停止(これ以降、イベントが飛ばない)
                timer.Stop();
            }
        }

        /// <summary>
        /// An empty logFilePath, as for every name other than MSM and PPS, makes each tick do
        /// nothing.
        /// </summary>
        protected void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (logFilePath != string.Empty)
            {
                if (StopLogCheck(logFilePath, chkLevel))
                {
                    this.KillProc();
                }
            }
        }

        /// <summary>
        /// Returns an empty string for any name other than MSM or PPS.
        /// </summary>
        private String GetLogFileName()
        {
            string jlogfile = string.Empty;

            //TELRARA900 MSM/PPS Process Only
            if (name == "MSM" || name == "PPS")
            {
                string ln = name.ToLower();
                string strsysdate = startDate.ToString("yyyyMMdd");
                // The path depends on startDate. For PPS it is
                // C:\TELRARA900\logs\pps\<yyyyMMdd>\pps_<yyyyMMdd>.log.
                string logfile = "C:\\TELRARA900\\logs\\" + ln + "\\" + strsysdate + "\\" + ln + "_" + strsysdate + ".log";

                jlogfile = logfile;
            }
            return jlogfile;
        }

       
        /// <summary>
        /// Reads the whole file from the start on every tick; FileShare.ReadWrite lets it open the
        /// log while the service still writes to it. A missing or unreadable file is logged and
        /// returns false, so the next tick tries again.
        /// </summary>
        private bool StopLogCheck(string logFile, int level)
        {
            bool jret;
            jret = false;

            long lino = 0;
            try
            {
                string str1 = Properties.Settings.Default.LOG_STOP_CHAR1;
                string str2 = Properties.Settings.Default.LOG_STOP_CHAR2;

                Console.WriteLine("StopLogCheck: start");
                using (var fs = new FileStream(logFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (var reader = new StreamReader(fs, false))
                {
                    while (true)
                    {
                        // 1行ずつ末尾まで読み込む
                        string line = reader.ReadLine();
                        // Counts the lines read, which is reported if reading fails.
                        lino++;
                        if (line == null)
                        {
                            break;
                        }

                        // The first 23 characters must hold a "yyyy-MM-dd HH:mm:ss:fff" stamp. A
                        // shorter line is skipped.
                        if (line.Length < 23)
                        {
                            continue;
                        }
                        string strdate = line.Substring(0, 23);

                        try
                        {
                            // A line whose prefix does not match this pattern throws and is
                            // skipped by the inner catch.
                            DateTime logdate = DateTime.ParseExact(strdate, "yyyy-MM-dd HH:mm:ss:fff", null);
                            if (logdate >= startDate)
                            {
                                // The marker may appear anywhere in the line.
                                if (0 <= line.IndexOf(level == 1 ? str2 : str1))
                                {
                                    jret = true;
                                    break;
                                }
                            }
                        }
                        catch (Exception)
                        {
                            //日付に変換できないレコードあり
                        }
                    }
                    reader.Close();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("StopLogCheck: Read Line " + lino);
                Console.WriteLine("StopLogCheck: " + ex.Message);
            }

            return jret;
        }

        private void KillProc()
        {
            
            // プロセス名からプロセスを取得する
            try
            { 
                // Matches processes by executable name without extension, so name "PPS" kills
                // every running process named PPS; an exception on one process ends the loop for
                // the rest.
                System.Diagnostics.Process[] aridProcesses = System.Diagnostics.Process.GetProcessesByName(name);
                foreach(var p in aridProcesses)
                {
                    p.Kill();
                }
            }
            catch(Exception ex)
            {
                Console.WriteLine("KillProc...TELRARA900(" + name + "): " + ex.Message);
            }
        }
        #endregion
    }
}
