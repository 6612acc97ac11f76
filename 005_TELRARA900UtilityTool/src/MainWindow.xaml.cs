/*
 * Main window that hides tabs whose settings flags are off and selects the first one still shown,
 * then reads the server addresses through the database parameter singleton. A successful read is
 * stored in the application settings, shown in the server IP control and copied as the broker
 * address into the best-shot monitor. The button repeats the read and display but leaves the
 * best-shot monitor alone. Everything after InitializeComponent relies on the named XAML elements
 * it creates.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace TELRARA900UtilityTool
{
    /// <summary>
    /// MainWindow.xaml의 상호 작용 논리
    /// </summary>
    public partial class MainWindow : Window
    {
        public static bool bLogRecord = false;

        public MainWindow()
        {
            InitializeComponent();
            // Tab setup and the address read both reach named elements, so they must come after
            // InitializeComponent.
            InitializeTabPage();
            getLocalServerInfoToBS();
        }

        private void InitializeTabPage()
        {
            // Stays -1 when every tab flag is off, which leaves the tab control with no selection.
            int iFirstIdex = -1;    // 초기표시 위치
            // Counts tab positions in the order checked here. Collapsed tabs stay in the Items
            // collection, so positions do not shift when earlier tabs are hidden.
            int iTabIndex = 0;      // Tab Pag 위치

            if (Properties.Settings.Default.TAB_SERVER_STATUS)
            {
                if (iFirstIdex == -1)
                {
                    iFirstIdex = iTabIndex;
                }
            }
            else
            {
                TabServerStatus.Visibility = System.Windows.Visibility.Collapsed;
            }
            // Advances even for hidden tabs, keeping each later tab at its fixed position.
            ++iTabIndex;

            if (Properties.Settings.Default.TAB_SERVICE_LOG)
            {
                if (iFirstIdex == -1)
                {
                    iFirstIdex = iTabIndex;
                }
            }
            else
            {
                TabLogInformaton.Visibility = System.Windows.Visibility.Collapsed;
            }
            ++iTabIndex;

            if (Properties.Settings.Default.TAB_BESTSHOT_MONITOR)
            {
                if (iFirstIdex == -1)
                {
                    iFirstIdex = iTabIndex;
                }
            }
            else
            {
                TabBestShotMonitor.Visibility = System.Windows.Visibility.Collapsed;
            }
            ++iTabIndex;

            if (Properties.Settings.Default.TAB_TEMP_RECEIVE)
            {
                if (iFirstIdex == -1)
                {
                    iFirstIdex = iTabIndex;
                }
            }
            else
            {
                TabTempReceive.Visibility = System.Windows.Visibility.Collapsed;
            }
            ++iTabIndex;

            if (Properties.Settings.Default.TAB_ALARM_HISTORY)
            {
                if (iFirstIdex == -1)
                {
                    iFirstIdex = iTabIndex;
                }
            }
            else
            {
                TabAlarmHistory.Visibility = System.Windows.Visibility.Collapsed;
            }
            ++iTabIndex;

            if (Properties.Settings.Default.TAB_MDDB_REVOCERY)
            {
                if (iFirstIdex == -1)
                {
                    iFirstIdex = iTabIndex;
                }
            }
            else
            {
                TabMddbCheck.Visibility = System.Windows.Visibility.Collapsed;
            }
            ++iTabIndex;

            // Last tab checked, so the position counter is not advanced after it.
            if (Properties.Settings.Default.TAB_MAINTE)
            {
                if (iFirstIdex == -1)
                {
                    iFirstIdex = iTabIndex;
                }
            }
            else
            {
                TabMaintenance.Visibility = System.Windows.Visibility.Collapsed;
            }

            // Example: with server status and service log off, the best-shot monitor at position 2
            // is selected.
            TabControl1.SelectedIndex = iFirstIdex;
        }

        private void TabControl1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void btnGetIpAddress_Click(object sender, RoutedEventArgs e)
        {
            // Refreshes the saved and displayed addresses. A failed read is not reported and
            // leaves the old values in place.
            getLocalServerInfo();
        }

        private void getLocalServerInfoToBS()
        {
            string brkIp = string.Empty;
            string faceIp = string.Empty;
            string brkMac = string.Empty;

            // The best-shot monitor is switched to broker mode and given the broker IP only when
            // the read succeeds.
            if (getLocalServerInfo(ref brkIp, ref faceIp, ref brkMac) )
            {
                paBestShotMonitor.ucBestShotDataLoad.cbBrokerServerType.IsChecked = true;
                paBestShotMonitor.ucBestShotDataLoad.ServerIpText.Text = brkIp;
            }
        }

        private void getLocalServerInfo()
        {
            string brkIp = string.Empty;
            string faceIp = string.Empty;
            string brkMac = string.Empty;

            getLocalServerInfo(ref brkIp, ref faceIp, ref brkMac);
        }

        /// <summary>
        /// Returns true only when the lookup succeeds. Only then are the settings overwritten and
        /// the display updated, so a failed read keeps the earlier values.
        /// </summary>
        private bool getLocalServerInfo(ref string brkIp, ref string faceIp, ref string brkMac)
        {
            bool ret = false;
            if (serverIpAddressGet( ref brkIp, ref faceIp, ref brkMac))
            {
                Properties.Settings.Default.BROKER_IP = brkIp;
                Properties.Settings.Default.BROKER_MAC = brkMac;
                Properties.Settings.Default.FACE_IP = faceIp;
                // Writes the three addresses to the user settings store so later runs start from
                // them.
                Properties.Settings.Default.Save();

                ucServerIP.tbkBrokerIp.Text = "[" + brkIp + "]";
                ucServerIP.tbkServerIp.Text = "[" + faceIp + "]";
                ret = true;
            }
            return ret;
        }


        private bool serverIpAddressGet(ref string brkIp, ref string faceIp, ref string brkMac)
        {
            // Returns the singleton's success flag, and the three ref values carry back whatever
            // the singleton sets.
            return Utility.DataBaseUnit.DbParameterInfo.Instance.serverIpAddressGet(ref brkIp, ref faceIp, ref brkMac);
        }

    }
}
