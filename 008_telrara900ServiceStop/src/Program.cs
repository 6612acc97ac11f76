/*
 * Forces a Windows service to stop. It is started with the service name, a polling interval in
 * milliseconds, a wait time in minutes and an optional log check level. Main records a start time
 * and hands the stop to a worker thread. The worker first scans the service's log and kills the
 * matching processes if a stop message is found, then asks the service to stop and waits for it,
 * killing the processes on timeout. While the worker runs, a timer repeats the log scan at the
 * chosen level, and Main polls the shared thread field until the worker clears it.
 */
using System;
using System.IO;
using System.Timers;
using System.Threading;
using System.ServiceProcess;

namespace telrara900ServiceStop
{
    class Program
    {
        /// <summary>
        /// Service name from args[0]; the worker opens its ServiceController with this name.
        /// </summary>
        private static string procname = string.Empty;
        /// <summary>
        /// Process name passed to GetProcessesByName; it also selects the log path.
        /// </summary>
        private static string name = string.Empty;
        private static long interval = 1000;
        private static int waitTime = 1;
        /// <summary>
        /// Level 0 selects LOG_STOP_CHAR1 and level 1 selects LOG_STOP_CHAR2; only the timer uses
        /// this value.
        /// </summary>
        private static int chkLevel = 0;      // 終了ログ判定レベル
        private static DateTime startDate;
        /// <summary>
        /// Assigned before the worker starts and set back to null by the worker at its end; Main
        /// reads null as the worker having finished.
        /// </summary>
        private static Thread thread = null;
        private static System.Timers.Timer timer = null;

        /// <summary>
        /// プロセス強制停止(WindowsService)
        /// </summary>
        /// <param name="args">[1]プロセス名, [2]監視間隔(ms), [3]待機時間(min), [4]ログチェックレベル</param>
        static void Main(string[] args)
        {
            // Arguments 0 to 2 are required; a missing or non-numeric value throws out of Main.
            procname = args[0];
            interval = System.Convert.ToInt64(args[1]);
            waitTime = System.Convert.ToInt32(args[2]);

            // ログチェックレベル初期値
            chkLevel = 0;
            // A missing args[3] or a non-numeric value is swallowed here and leaves level 0; any
            // number other than 0 or 1 is also ignored.
            try
            {
                string tmpLevel = args[3];
                if (tmpLevel != null && tmpLevel != string.Empty)
                {
                    int level = System.Convert.ToInt16(tmpLevel);
                    if (level == 0 || 1 == level)
                    {
                        chkLevel = level;
                    }
                }
            }
            catch { }
            // 監視用にプロセス名を保存
            string[] data = procname.Split('_');
            // procname must contain an underscore; the part after the first one is the process
            // name to kill and match logs for, e.g. "TELRARA900_MSM" gives "MSM".
            name = data[1];

            // The worker's first log check reads startDate, so it is set before the worker starts.
            startDate = DateTime.UtcNow;
            // プロセス終了
            StopProc();

            // The field is normally non-null here because it is set before Start, but if the
            // worker has already finished and cleared it, no timer is started.
            if (thread != null)
            {
                // タイマ監視開始
                StartMon();
                // プロセス停止スレッドへの復帰確認
                while (thread != null)
                {
                    // Polls once a second, so Main returns at most about a second after the worker
                    // ends.
                    Thread.Sleep(1000);
                }
                // タイマ監視終了
                StopMon();
            }
        }

        /// <summary>
        /// プロセス停止(非同期)
        /// </summary>
        private static void StopProc()
        {
            thread = new System.Threading.Thread(new System.Threading.ThreadStart(StopProcExe));
            thread.Start();
        }

        /// <summary>
        /// プロセス停止
        /// </summary>
        private static void StopProcExe()
        {
            // プロセス状態確認
            int ret = processStopReqCheck(procname);
            // ログによる停止チェック
            string logFile = GetLogFileName();
            // This first scan always uses level 0, that is LOG_STOP_CHAR1, whatever chkLevel
            // holds.
            if (logFile != string.Empty && StopLogCheck(logFile, 0))
            {
                KillProc();
            }

            // -1 (no status matched) and 0 (stopped, or the status query failed) skip the stop
            // request entirely.
            if (ret != -1 && ret != 0)
            {
                // waitTime counts minutes, so 3 gives a three-minute wait before the forced kill.
                TimeSpan span = new TimeSpan(0, 0, waitTime, 0, 0);
                ServiceController sc = new ServiceController(procname);

                switch (ret)
                {
                    case 1:
                        // 終了中
                        StopWait(sc, span);
                        break;
                    // Running, paused and all pending-start states get a stop request; if Stop
                    // throws, the wait still runs, so a timeout still leads to a kill.
                    case 2:
                    case 3:
                        // 起動済・起動中
                        try
                        {
                            sc.Stop();     // サービスを停止する
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine("StopProcExe...TELRARA900(" + name + "): " + ex.Message);
                        }
                        StopWait(sc, span);
                        break;
                }
            }
            // スレッドの正常終了
            thread = null;
        }

        /// <summary>
        /// プロセス終了待機
        /// </summary>
        private static void StopWait(ServiceController sc, TimeSpan span)
        {
            try
            {
                sc.WaitForStatus(ServiceControllerStatus.Stopped, span);
            }
            catch (System.ServiceProcess.TimeoutException)
            {
                Console.WriteLine("StopWait...TELRARA900(" + name + "): Timeout");
                // The kill goes by process name, not through the service, once the wait has run
                // out.
                KillProc();
            }
            catch (Exception ex)
            {
                Console.WriteLine("StopWait...TELRARA900(" + name + "): " + ex.Message);
            }
        }

        /// <summary>
        /// サービス状態確認
        /// </summary>
        private static int processStopReqCheck(string procname)
        {
            // Result codes: 3 for start, pause or continue pending, 2 for running or paused, 1 for
            // stop pending, 0 for stopped, and -1 if nothing matched.
            int ret = -1;

            try
            {
                ServiceController ctl = new ServiceController(procname);

                if (ctl.Status == ServiceControllerStatus.StartPending)
                {
                    // 起動中
                    ret = 3;
                }
                else if (ctl.Status == ServiceControllerStatus.Running)
                {
                    // 起動済
                    ret = 2;
                }
                else if (ctl.Status == ServiceControllerStatus.StopPending)
                {
                    // 終了中
                    ret = 1;
                }
                else if (ctl.Status == ServiceControllerStatus.Stopped)
                {
                    // 停止済
                    ret = 0;
                }
                else if (ctl.Status == ServiceControllerStatus.PausePending)
                {
                    // 一時停止中
                    ret = 3;
                }
                else if (ctl.Status == ServiceControllerStatus.Paused)
                {
                    // 一時停止
                    ret = 2;
                }
                // A plain if checked after the chain; ContinuePending matches none of the earlier
                // branches, so the result is the same as an else-if.
                if (ctl.Status == ServiceControllerStatus.ContinuePending)
                {
                    // 再開保留中
                    ret = 3;
                }

            }
            catch (Exception ex)
            {
                // A failed query, such as no service by that name, counts as stopped, so nothing
                // is stopped or waited for.
                ret = 0;
                Console.WriteLine(ex.Message);
            }

            return ret;
        }

        /// <summary>
        /// 終了監視タイマ開始
        /// </summary>
        private static void StartMon()
        {
            // An interval of 0 turns log monitoring off; 1000 fires every second, and each tick
            // re-reads the whole log from its first line.
            if (interval != 0)
            {
                timer = new System.Timers.Timer(interval);
                timer.Elapsed += new ElapsedEventHandler(timer_Elapsed);
                timer.Start();
            }
        }
        /// <summary>
        /// 終了監視タイマ停止
        /// </summary>
        private static void StopMon()
        {
            if (timer != null)
            {
                timer.Stop();
            }
        }
        /// <summary>
        /// 終了監視
        /// </summary>
        private static void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // ログによる停止チェック
            string logFile = GetLogFileName();
            if (logFile != string.Empty && StopLogCheck(logFile, chkLevel))
            {
                KillProc();
            }
        }

        /// <summary>
        /// ログファイル名の取得
        /// </summary>
        private static string GetLogFileName()
        {
            string logFileName = string.Empty;

            // Only these two names have a log path; any other name gives an empty string, which
            // callers take as no log check, so only the service stop applies.
            if (name == "MSM" || name == "PPS")
            {
                string processName = name.ToLower();
                // The date comes from startDate, not the current time, so the same file is read
                // even after midnight has passed.
                string date = startDate.ToString("yyyyMMdd");
                logFileName = "C:\\TELRARA900\\logs\\" + processName + "\\" + date + "\\" + processName + "_" + date + ".log";
            }

            return logFileName;
        }

        /// <summary>
        /// ログによる終了チェック
        /// </summary>
        private static bool StopLogCheck(string logFile, int level)
        {
            bool isret = false;
            long num = 0;

            try
            {
                // ログレベルに沿ったログの終了文字
                string stopChar = Properties.Settings.Default.LOG_STOP_CHAR1;
                // Every level other than 1 keeps LOG_STOP_CHAR1.
                if (level == 1)
                {
                    stopChar = Properties.Settings.Default.LOG_STOP_CHAR2;
                }

                Console.WriteLine("StopLogCheck: start");

                // ログ解析
                using (FileStream fs = new FileStream(logFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (StreamReader sr = new StreamReader(fs, false))
                {
                    // num counts the lines read so that the catch below can report where reading
                    // failed.
                    while (true)
                    {
                        string line = sr.ReadLine();
                        num++;

                        // Reading stops at end of file; lines shorter than 23 characters
                        // are skipped.
                        if (line == null)
                        {
                            break;
                        }
                        // 23 is the length of the timestamp prefix "yyyy-MM-dd HH:mm:ss:fff":
                        // 4+1+2+1+2+1+2+1+2+1+2+1+3.
                        if (line.Length < 23)
                        {
                            continue;
                        }
                        string data = line.Substring(0, 23);

                        try
                        {
                            // The format puts a colon before the milliseconds; a prefix that does
                            // not parse lands in the empty catch, so that line is skipped.
                            DateTime time = System.DateTime.ParseExact(data, "yyyy-MM-dd HH:mm:ss:fff", null);
                            
                            // Only entries stamped at or after startDate count, so stop messages
                            // written earlier the same day are ignored; the stop text may appear
                            // anywhere in the line.
                            if (time >= startDate && 0 <= line.IndexOf(stopChar))
                            {
                                isret = true;
                                // 条件一致
                                break;
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                    sr.Close();
                }
            }
            catch (Exception ex)
            {
                // A log file that does not exist yet also ends up here; the result stays false, so
                // the next timer tick tries again.
                Console.WriteLine("StopLogCheck: Read Line " + num);
                Console.WriteLine("StopLogCheck: " + ex.Message);
            }

            return isret;
        }

        /// <summary>
        /// プロセス強制停止
        /// </summary>
        private static void KillProc()
        {
            try
            {
                System.Diagnostics.Process[] procs;
                procs = System.Diagnostics.Process.GetProcessesByName(name);
                // Kill exceptions are caught outside the loop, so one failure leaves the remaining
                // matching processes running.
                foreach (System.Diagnostics.Process proc in procs)
                {
                    proc.Kill();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("KillProc...TELRARA900(" + name + "): " + ex.Message);
            }
        }
    }
}
