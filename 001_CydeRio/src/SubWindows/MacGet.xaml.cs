/*
 * Lets the user either type a colon-separated MAC address or look one up from an IPv4 address, and
 * returns it as a 12-character string in _macAddress with _macGetStatus set to 1. A lookup runs
 * getMacAddress on a worker thread while the UI thread blocks in a modal ProcessMessageWindow. The
 * worker writes its result into a shared object array and the threadStatus flag, then closes that
 * dialog through the Dispatcher so the UI thread can resume and read them. The order matters:
 * start the thread, show the dialog, then read the array.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Threading;

namespace CydeRio.SubWindows
{
    /// <summary>
    /// Interaction logic for MacGet.xaml
    /// </summary>
    public partial class MacGet : Window
    {
        /// <summary>
        /// Filled only by btnOK_Click, with the separators removed; the caller should read it only
        /// when _macGetStatus is 1.
        /// </summary>
        public string _macAddress = string.Empty;
        public int _macGetStatus = -1;

        private Thread thread;
        /// <summary>
        /// Written by the worker thread and read by the UI thread only after the modal wait dialog
        /// has closed.
        /// </summary>
        private bool threadStatus;

        // 処理メッセージ用インスタンス
        private ProcessMessageWindow MessageProc;

        public MacGet()
        {
            this.InitializeComponent();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            string strmac = txtMacAddress.Text;

            if (TELRARA900UtilityTool.Utility.Utility.Instance.macAddressCheck(strmac, ":"))
            {
                // Takes the two characters at offsets 0, 3, 6, 9, 12 and 15 and skips the
                // separators, so "AA:BB:CC:DD:EE:FF" becomes "AABBCCDDEEFF". When the check fails,
                // the window stays open and shows no message.
                _macAddress = strmac.Substring(0, 2) + strmac.Substring(3, 2) +
                                strmac.Substring(6, 2) + strmac.Substring(9, 2) +
                                strmac.Substring(12, 2) + strmac.Substring(15, 2);

                _macGetStatus = 1;
                this.Close();
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            string ipaddress = txtIpAddress.Text;


            macSearchSub(ipaddress);
        }

        private void macSearchSub(string ip)
        {
            byte[] ipaddress = new byte[4];
            byte[] macAddress = new byte[6];
            string err = string.Empty;

            // IPアドレスの変換ができない場合はエラー終了
            if (!TELRARA900UtilityTool.Utility.Utility.Instance.ipV4AddressCheck(ip) ||
               !TELRARA900UtilityTool.Utility.ParseAddress.Instance.ipAddressGet(ip, ref ipaddress))
            {
                return;
            }

            // Shared with the worker: slot 1 receives the MAC bytes and slot 2 the exception
            // message, so the results are read back from this array, not from the locals passed
            // in.
            object[] args = new object[]{
                ip,
                macAddress,
                err                
            };

            // The thread is started before the dialog is shown because ShowDialog blocks this
            // method until the worker closes the dialog.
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
                // Puts a colon after every two characters, so "AABBCCDDEEFF" is shown as
                // "AA:BB:CC:DD:EE:FF".
                if (TELRARA900UtilityTool.Utility.ParseAddress.Instance.macAddressSet(macAddress, ref safemac))
                {
                    // アドレスを文字列に設定する
                    txtMacAddress.Text = safemac.Substring(0, 2) + ':' + safemac.Substring(2, 2) + ':' +
                                         safemac.Substring(4, 2) + ':' + safemac.Substring(6, 2) + ':' +
                                         safemac.Substring(8, 2) + ':' + safemac.Substring(10, 2);
                }
            }
            else
            {
                Console.WriteLine("MAC address Cannot get!!");
            }

            thread = null;
        }

        private void macSearchExecute(object args)
        {
            object[] argarray = (object[])args;
            string ip = (string)argarray[0];
            byte[] getMacAddress = (byte[])argarray[1];
            string err = string.Empty;

            // Cleared first, so an exception or an all-zero address leaves the lookup reported as
            // failed.
            threadStatus = false;
            
            // Mac取得
            try
            {
                getMacAddress = TELRARA900UtilityTool.Utility.MacGet.Instance.getMacAddress(ip);

                string safemac = string.Empty;
                if (TELRARA900UtilityTool.Utility.ParseAddress.Instance.macAddressSet(getMacAddress, ref safemac))
                {
                    // An all-zero MAC is treated as no answer and is not returned.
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

            // Reached after success and after any caught exception, so the dialog the UI thread
            // waits on is closed either way.
            waitDispOffByThread();
        }

        private void waitDispOn(string msg)
        {
            // 処理メッセージ表示
            MessageProc = new ProcessMessageWindow(msg);
            MessageProc.ShowDialog();
        }

        private delegate void messageDelegate();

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
