/*
 * Runs the application's main window. The constructor exits at once if another process with the
 * same name is running, copies the MAC search IP range from saved settings into static fields, and
 * then resets the settings to their defaults. It also shows the file version in a label and
 * creates the shared MAC table, which it registers with MacAddressTable. The button handlers end
 * the process or show the saved licence keys. TabIndexGetFromName maps a tab header to its
 * position.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;

using CydeRio.SubWindows;
using CydeRio.Utilities.DataTableUnit;
using CydeRio.Utilities.KMSUnit;

namespace CydeRio
{
    /// <summary>
    /// MainWindow.xaml に対するインタラクション ロジック
    /// </summary>
    public partial class MainWindow : Window
    {
        #region const定義関数

        public const int FACE_VERSION_100 = 0;
        public const int FACE_VERSION_200 = 1;
        /// <summary>
        /// Set to FACE_VERSION_200, so its value is 1.
        /// </summary>
        public const int FACE_VERSION_INIT = FACE_VERSION_200;
        public const int CLIENT_TYPE_ASM200 = 0;
        public const int CLIENT_TYPE_ASC970 = 1;

        #endregion

        #region 「Version」バージョンを追加（2017/3/29）
        /// <summary>
        /// 「Version」を追加（2017/3/29）
        /// </summary>
        private String strVersion = "Ver. ";
        #endregion

        #region 機能名：起動管理タブ
        /// <summary>
        /// These are static, so they are shared by every window. The constructor fills them before
        /// it resets the settings, so they keep the saved values.
        /// </summary>
        public static string strMacSearchStartIpAddres = String.Empty;
        public static string strMacSearchEndIpAddres = String.Empty;

        #endregion

        #region 「コントロール移動管理」追加（2017/3/29）
        public int tabCurrentNo;

        #endregion

        #region 「MACアドレス検索機能を実装」（2017/3/29）
        public static DataTable macTable = null;


        #endregion

        #region 「再起動案内」機能を実装（2017/3/29）
        /// <summary>
        /// MainWindow Construct function.
        /// </summary>
        public MainWindow()
        {
            // The count includes this process, so a result above 1 means another copy is already
            // running.
            if (Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName).Length > 1)
            {
                MessageBox.Show(Properties.Resources.dmsg0100, Properties.Resources.dmsg0040, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                // Exiting here, before InitializeComponent, means no window content is built for
                // the second copy.
                Environment.Exit(0);
            }

            strMacSearchStartIpAddres = Properties.Settings.Default.MACSEARCH_STARTIP;
            strMacSearchEndIpAddres = Properties.Settings.Default.MACSEARCH_ENDIP;

            // This must run after the two reads above. Otherwise the IP range would come from the
            // default values.
            Properties.Settings.Default.Reset();

            InitializeComponent();
            FileVersionInfo myFileVersionInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            strVersion += (String.Format("{0}", myFileVersionInfo.FileMajorPart) + "." + String.Format("{0}", myFileVersionInfo.FileMinorPart) + "." + String.Format("{0}", myFileVersionInfo.ProductBuildPart) + "." + String.Format("{0}", myFileVersionInfo.ProductPrivatePart));

            //「Version」を追加（2017/3/29）
            LblVersion.Content = " ( CydeRio " + strVersion + " )";

            // 「コントロール移動管理」追加（2017/3/29）
            tabCurrentNo = 0;

            // 「MACアドレス検索機能を実装」: the table MacSellect lists its search results in
            macTable = new DataTable();
            // macTable is static, so other windows can reach the same table through MainWindow.
            MacAddressTable.Instance.macTableRegist(macTable);
        }
        #endregion

        #region 機能名 :「ボタン終了 」 機能名 :「ボタン終了 」 プログラムを終了する関数

        private void btnExit_Click(Object sender, RoutedEventArgs e)
        {
            Environment.Exit(0);
        }
        #endregion

        #region 機能名 :「ライセンス確認」
        /// <summary>
        /// Shows the licence keys saved on this PC (LicenseKeyManage.readSetting) in LicenseConfirm.
        /// </summary>
        private void btnLicenseConfirm_Click(object sender, RoutedEventArgs e)
        {
            List<string> licList = LicenseKeyManage.Instance.readSetting();
            // A null list shows no dialog.
            if (licList != null)
            {
                new LicenseConfirm(licList) { Owner = this }.ShowDialog();
            }
        }
        #endregion

        #region 機能名 : TabNo名から調べる
        /// <summary>
        /// Returns the zero-based index of the first tab whose header text matches name exactly, or
        /// -1 if none does. For headers A, B and C, the name "B" gives 1.
        /// </summary>
        private int TabIndexGetFromName(string name)
        {
            int ret = -1;
            int index = 0;
            foreach (TabItem item in this.TabControl.Items)
            {
                string str = item.Header.ToString();
                if (str == name)
                {
                    ret = index;
                    break;
                }

                index++;
            }

            return ret;
        }
        #endregion

        #region 機能名:Tab選択変更


        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }


        #endregion

        #region 機能説明:UIをコーディングする
        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }
        #endregion
    }
}
