/*
 * Scans IPv4 addresses that differ only in the last octet for MAC addresses, lists the hits, and
 * returns the picked row in _macAddress and _ipAddress with _macGetStatus set to 1. Results are
 * stored in MainWindow.macTable, which the list view is bound to. The last searched range is kept
 * in MainWindow statics and saved to user settings. Each address is queried on its own worker
 * thread while the UI thread waits in a modal ProcessMessageWindow, so the scan runs one address
 * at a time. The worker reports through a shared array and threadStatus, then closes the dialog
 * via the Dispatcher.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using System.Threading;
using System.Data;

using CydeRio.Utilities.DataTableUnit;

namespace CydeRio.SubWindows
{
    /// <summary>
    /// Interaction logic for MacSellect.xaml
    /// </summary>
    public partial class MacSellect : Window
    {
        public string _ipAddress = string.Empty;
        public string _macAddress = string.Empty;
        public int _macGetStatus = -1;

        /// <summary>
        /// Set by clicking a list row and copied to the public fields only when OK is pressed.
        /// </summary>
        private string selMacAddress = string.Empty;
        private string selIpAddress = string.Empty;

        private Thread thread;
        private bool threadStatus;

        // 処理メッセージ用インスタンス
        private ProcessMessageWindow MessageProc;

        public MacSellect(string sttIpa, string endIpa)
        {
            this.InitializeComponent();

            // 親画面より取得したアドレス
            if (sttIpa == string.Empty)
            {
                // An empty argument falls back to the range held in MainWindow, which
                // macSearchIpSave updates on every search.
                sttIpa = MainWindow.strMacSearchStartIpAddres;          // 保存済みアドレスを積む
            }
            txtIpStartAddress.Text = sttIpa;

            // 親画面より取得したアドレス
            if (endIpa == string.Empty)
            {
                endIpa = MainWindow.strMacSearchEndIpAddres;            // 保存済みアドレスを積む
            }
            txtIpEndAddress.Text = endIpa;

            // 検索結果の一覧
            this.LViewMacList.DataContext = MainWindow.macTable;
            this.LViewMacListDisp();
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            // The range is saved before it is validated, so even a rejected range is remembered
            // and persisted.
            string startIpa = txtIpStartAddress.Text;
            string endIpa = txtIpEndAddress.Text;

            // 入力IPアドレスを保存する
            macSearchIpSave(startIpa, endIpa);

            macSearchSub(startIpa, endIpa);
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            _macAddress = this.selMacAddress;
            _ipAddress = this.selIpAddress;

            // Mac Address CHECCK
            if (TELRARA900UtilityTool.Utility.Utility.Instance.macAddressCheck(_macAddress, string.Empty))
            {
                // Set to 1 only if the selected MAC passes macAddressCheck with no separator;
                // otherwise the window stays open.
                _macGetStatus = 1;
                this.Close();
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void LViewMacListDisp()
        {
        }

        private void LViewMacList_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // SelectedIndex is used directly as a row index into macTable, which holds only while
            // the list shows the table's rows in their stored order.
            int rowNo = this.LViewMacList.SelectedIndex;

            if (rowNo == -1)
            {
                // With no row selected, both values are cleared so OK cannot reuse an earlier
                // click.
                this.selMacAddress = string.Empty;
                this.selIpAddress = string.Empty;
                return;
            }

            // テーブルからデータを取得する
            DataRow selectRow = MainWindow.macTable.Rows[rowNo];
            this.selMacAddress = (string)selectRow["MacAddress"];
            this.selIpAddress = (string)selectRow["Ipa"];
        }

        private void macSearchIpSave(string startIpa, string endIpa) 
        {
            // アドレスを保存する
            MainWindow.strMacSearchStartIpAddres = startIpa;
            MainWindow.strMacSearchEndIpAddres = endIpa;
            CydeRio.Properties.Settings.Default.MACSEARCH_STARTIP = startIpa;
            CydeRio.Properties.Settings.Default.MACSEARCH_ENDIP = endIpa;
            // Writes the user settings so the range is kept after a restart.
            CydeRio.Properties.Settings.Default.Save();
        }

        private delegate void messageDelegate();

        private  void macSearchSub( string startIpa, string endIpa) 
        {
            string getAddress = startIpa;

            byte[] ipasttA = new byte[4];
            byte[] ipaendA = new byte[4];

            byte[] macAddress = new byte[6];
            string err = string.Empty;

            // IPアドレスの変換ができない場合はエラー終了
            if (!TELRARA900UtilityTool.Utility.Utility.Instance.ipV4AddressCheck(startIpa) ||
               !TELRARA900UtilityTool.Utility.ParseAddress.Instance.ipAddressGet(startIpa, ref ipasttA))
            {
                return;
            }

            // IPアドレスの変換ができない場合はエラー終了
            if (!TELRARA900UtilityTool.Utility.Utility.Instance.ipV4AddressCheck(endIpa) ||
               !TELRARA900UtilityTool.Utility.ParseAddress.Instance.ipAddressGet(endIpa, ref ipaendA))
            {
                return;
            }

            // 開始アドレス終了アドレスのネットワーク範囲に誤りがないか
            for (int iLoop = 0; iLoop < 3; iLoop++)
            {
                if (ipasttA[iLoop] != ipaendA[iLoop])
                {
                    MessageBox.Show(CydeRio.Properties.Resources.dmsg0401 + System.Environment.NewLine +
                                     CydeRio.Properties.Resources.dmsg0402, CydeRio.Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
            }

            // 検索結果抽出用データテーブルの初期化
            MacAddressTable.Instance.macTableInit(MainWindow.macTable);

            // 検索結果格納
            byte preEndAddress = ipaendA[3];        // 終了IPアドレスの最大値をプリセット
            // The next statement replaces this array: rotateAddress then refers to ipasttA itself,
            // so the increments below also change ipasttA.
            byte[] rotateAddress = new byte[4];     // 検索開始IPアドレスを巡回させる用の変数

            // 検索開始
            rotateAddress = ipasttA;

            while (true)
            {
                // If the current bytes cannot be formatted as a string, the address is skipped but
                // the loop still advances.
                if (TELRARA900UtilityTool.Utility.ParseAddress.Instance.ipAddressSet(rotateAddress, ref getAddress))
                {
                    // A new array is built for each address. Slot 1 starts with the previous
                    // address's MAC bytes and is trusted only when threadStatus is true.
                    object[] args = new object[]{
                        getAddress,
                        macAddress,
                        err                
                    };

                    // The worker must start before waitDispOn, whose ShowDialog blocks until the
                    // worker closes the dialog, so each address finishes before the next one
                    // begins.
                    thread = new Thread(macSearchExecute);
                    thread.Start(args);

                    // メッセージボックス呼び出し
                    waitDispOn(CydeRio.Properties.Resources.msg0202);

                    // 返却パラメータの取得
                    macAddress = (byte[])args[1];
                    err = (string)args[2];

                    // 返信結果のチェック
                    if (threadStatus)
                    {
                        string safemac = string.Empty;
                        if (TELRARA900UtilityTool.Utility.ParseAddress.Instance.macAddressSet(macAddress, ref safemac))
                        {
                            // Appends the hit, which the list view shows through its binding. The
                            // mouse handler later reads the MacAddress and Ipa columns back.
                            MacAddressTable.Instance.macTableAdd(MainWindow.macTable, safemac, getAddress);
                        }
                    }
                    else
                    {
                        Console.WriteLine("MAC address Cannot get!!");
                    }
                    thread = null;

                }
                // The stop test runs after the query, so the end address itself is scanned. The
                // byte increment wraps from 255 to 0, so a start of .200 and an end of .10 scans
                // .200 to .255, then .0 to .10.
                if (rotateAddress[3] == preEndAddress)
                {
                    // 終了アドレスに達した
                    break;
                }
                else
                {
                    // IPアドレスをRotate
                    rotateAddress[3]++;
                }
            }
        }

        private void macSearchExecute(object args)
        {
            object[] argarray = (object[])args;
            string ip = (string)argarray[0];
            byte[] getMacAddress = (byte[])argarray[1];
            string err = string.Empty;

            // Reset before every query, so a failed or all-zero lookup is not mistaken for the
            // previous address's success.
            threadStatus = false;

            // Mac取得
            try
            {
                getMacAddress = TELRARA900UtilityTool.Utility.MacGet.Instance.getMacAddress(ip);

                string safemac = string.Empty;
                if (TELRARA900UtilityTool.Utility.ParseAddress.Instance.macAddressSet(getMacAddress, ref safemac))
                {
                    // An all-zero MAC counts as no answer and is not added.
                    if (safemac != "000000000000")
                    {
                        argarray[1] = getMacAddress;

                        threadStatus = true;
                    }
                }
            }
            catch (Exception e2)
            {
                err = e2.Message;
                argarray[2] = err;
            }

            // Always reached because every exception is caught, so the waiting UI thread is
            // released.
            waitDispOffByThread();
        }

        private void waitDispOn(string msg)
        {
            // 処理メッセージ表示
            MessageProc = new ProcessMessageWindow(msg);
            MessageProc.ShowDialog();
        }

        private void waitDispOffByThread()
        {
            try
            {
                // The dialog belongs to the UI thread, so the close is marshalled there; Invoke
                // waits until it has run.
                this.Dispatcher.Invoke(new messageDelegate(waitDispOff));
            }
            catch (Exception e1)
            {
                System.Console.WriteLine("waitDispOffByThread: " + e1.Message);
            }
        }

        private void waitDispOff()
        {
            try
            {
                // 処理メッセージクローズ
                MessageProc.Close();
            }
            catch (Exception e2)
            {
                System.Console.WriteLine("waitDispOff: " + e2.Message);
            }
        }
    }
}
