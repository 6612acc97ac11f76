/*
 * Hooks the Windows session-ending event so that the configured services are stopped before logoff
 * or shutdown goes on. It also offers buttons that stop those services, or stop them and then shut
 * down or restart the machine. Every path funnels into telrara900ServiceStopWait, which stops each
 * service in turn through telrara900ServiceStop. Shutdown and restart first run an elevated batch,
 * then stop the services, detach the session-ending handler, and run a second elevated batch that
 * ends the session.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Diagnostics;
using System.Windows.Threading;

namespace TELRARA900ShutdownMonitor
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();

            SystemEvents.SessionEnding += new SessionEndingEventHandler(this.SystemEvents_SessionEnding);
        }

        private void SystemEvents_SessionEnding(object sender, SessionEndingEventArgs e)
        {
            // The stop sequence runs synchronously inside the handler; Cancel is false again when
            // the handler returns, so the session end is allowed to continue once every service
            // has been handled.
            e.Cancel = true;
            //shutdown prozess
            this.telrara900ServiceStopWait();
            e.Cancel = false;
        }

        #region "TELRARA900 Service Stop Wait"
        /// <summary>
        /// Services are stopped strictly one after another, because ServiceStop does not return
        /// until its worker thread has finished. With the defaults, each wait is 0,0,15,0,0, which
        /// is 15 minutes, and the log check interval is 60000 ms.
        /// </summary>
        private void telrara900ServiceStopWait()
        {
            string svcNames = Properties.Settings.Default.TELRARA900_SERVICE_NAME;
            string[] svcArr = svcNames.Split(','); //停止する順に並んでいること
            string logCheckNames = Properties.Settings.Default.TELRARA900_LOGCHECK_SVC;
            string[] logCheckArr = logCheckNames.Split(',');
            string waitTime = Properties.Settings.Default.PROCESS_WAIT_TIME;
            string checkInterval = Properties.Settings.Default.PROCESS_CHECK_INTERVAL;

            string logLevel = Properties.Settings.Default.LOG_CHECK_LEVEL;

            telrara900ServiceStop telrara900;

            //TELRARA900 Stop
            telrara900 = new telrara900ServiceStop();
            foreach (string sname in svcArr)
            {
                telrara900.ServiceStop(sname, checkInterval, waitTime, logLevel);
            }
        }
        #endregion

        #region "TELRARA900 Stop"
        private void telrara900Stop()
        {
            // The batch path is built from the current working directory, not the executable's
            // folder, so starting the program from elsewhere changes which file is run.
            string batchFilePath = System.IO.Directory.GetCurrentDirectory() + "\\" +Properties.Settings.Default.TELRARA900_PROCNOCHK_BATCH;
            this.ExtUacProcessStartWait(batchFilePath);

            this.telrara900ServiceStopWait();
        }
        #endregion

        #region "TELRARA900 Shutdwon"
        private void telrara900Shutdown()
        {
            //ShutdownProcess TELRARA900
            this.telrara900Stop();

            //shutdoewn process
            SystemEvents.SessionEnding -= new SessionEndingEventHandler(this.SystemEvents_SessionEnding);
            // With the handler detached just above, the session end started by this batch does not
            // run the stop sequence again; the removal matches because delegates with the same
            // target and method compare equal.
            var batchFilePath = System.IO.Directory.GetCurrentDirectory() + "\\" +Properties.Settings.Default.TELRARA900_SHUTDOWN_BATCH;
            this.ExtUacProcessStartWait(batchFilePath);
        }
        #endregion

        #region "TELRARA900 Restart"
        private void telrara900Restart()
        {
            //ShutdownProcess TELRARA900
            this.telrara900Stop();

            //reboot process
            SystemEvents.SessionEnding -= new SessionEndingEventHandler(this.SystemEvents_SessionEnding);
            var batchFilePath = System.IO.Directory.GetCurrentDirectory() + "\\" + Properties.Settings.Default.TELRARA900_RESTART_BATCH;
            this.ExtUacProcessStartWait(batchFilePath);
        }
        #endregion

        #region "bat start UAC"

        /// <summary>
        /// Runs the file with the RunAs verb, which asks Windows for elevation, and blocks the UI
        /// thread until the process exits. Returns true only when start and wait both succeed; a
        /// failure such as a declined elevation prompt is written to the console and yields false.
        /// </summary>
        private Boolean ExtUacProcessStartWait(string fname)
        {
            Boolean jret = false;
            try
            {
                Process p = new Process();
                p.StartInfo.FileName = fname;
                p.StartInfo.Verb = "RunAs";
                p.Start();
                p.WaitForExit();
                p.Close();
                jret = true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return jret;
        }

        private Boolean ExtProcessStartWait(string fname)
        {
            Boolean jret = false;
            try
            {
                Process p = Process.Start(fname);
                p.WaitForExit();
                jret = true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return jret;
        }
        #endregion

        private void btnHidden()
        {
            this.btnShutdown.Visibility = System.Windows.Visibility.Hidden;
            this.btnRestart.Visibility = System.Windows.Visibility.Hidden;
        }
        private void btnVisible()
        {
            this.btnShutdown.Visibility = System.Windows.Visibility.Visible;
            this.btnRestart.Visibility = System.Windows.Visibility.Visible;
        }

        private void btnShutdown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.telrara900Shutdown();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        private void btnRestart_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.telrara900Restart();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        private void btnStop_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.telrara900Stop();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
    }
}
