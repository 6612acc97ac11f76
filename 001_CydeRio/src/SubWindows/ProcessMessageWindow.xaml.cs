using System;
using System.Windows;
using System.Windows.Controls;

namespace CydeRio.SubWindows
{
    /// <summary>
    /// Interaction logic for ProcessMessageWindow.xaml
    /// </summary>
    public partial class ProcessMessageWindow : Window
    {
        const int INTERVAL_TIME = 1000;
        /// <summary>
        /// With one-second ticks, timecnt passes this on the 301st tick, so the window closes
        /// itself about five minutes after opening.
        /// </summary>
        const int LIMIT_TIME = 300000;

        // ダイアログ表示メッセージを格納する変数
        private string dispMessage = string.Empty;

        // 点滅用カウンタ
        private short cnt;
        /// <summary>
        /// Milliseconds elapsed, advanced by one interval per tick.
        /// </summary>
        private int timecnt;

        // 点滅用タイマー (System.Windows.Formsと.TimerのSystem.Windows.Threading.Timerがぶつかる。フルパス指定)
        private System.Windows.Forms.Timer timer;

        public ProcessMessageWindow(string message)
        {
            this.InitializeComponent();

            dispMessage = message;
            lblProcessStatus.Content = dispMessage;

            // タイマー処理
            timerStart();
        }

        /// <summary>
        /// The form the wizards (004, 006) call; they pass false for both flags, which nothing
        /// reads, and get the same blinking window.
        /// </summary>
        public ProcessMessageWindow(string message, bool flag1, bool flag2)
            : this(message)
        {
        }

        /// <summary>
        /// タイマースタート
        /// </summary>
        private void timerStart()
        {
            // A Windows Forms timer ticks on the UI thread, so timer_Tick can update the label
            // directly.
            cnt = 0;
            timecnt = 0;
            // インスタンス生成
            timer = new System.Windows.Forms.Timer();
            // Timerを有効にする。
            this.timer.Enabled = true;
            // Intervalを1000ms(1秒)に設定する。
            this.timer.Interval = INTERVAL_TIME;
            // Tickイベント
            this.timer.Tick += new EventHandler(timer_Tick);
            // Timer処理を開始する。
            this.timer.Start();
        }

        /// <summary>
        /// タイマーストップ
        /// </summary>
        private void timerStop()
        {
            timer.Stop();
        }

        /// <summary>
        /// カウントプラス
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        private short plusCount(short count)
        {
            short rst = count;

            rst++;
            // Toggles between 0 and 1. Starting from 0, the first tick blanks the label and the
            // second shows it again.
            rst = (short)(rst % 2);

            return rst;
        }

        /// <summary>
        /// 点滅処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer_Tick(object sender, EventArgs e)
        {
            cnt = plusCount(cnt);
            timecnt = timecnt + INTERVAL_TIME;

            if (timecnt <= LIMIT_TIME)
            {
                string meg = dispMessage;
                if (cnt == 0)
                {
                    lblProcessStatus.Content = meg;
                }
                else
                {
                    lblProcessStatus.Content = string.Empty;
                }
            }
            else
            {
                // Closing here ends the caller's ShowDialog, just as a close from waitDispOff
                // does.
                processMsgBoxClose();
            }
        }

        /// <summary>
        /// ウィンドウメッセージ終了
        /// </summary>
        public void processMsgBoxClose()
        {
            // The timer is stopped before closing so no further tick runs against a closed window.
            timerStop();
            this.Close();
        }
    }
}
