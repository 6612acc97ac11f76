/*
 * Shows a processing message that blinks once a second and closes itself after five minutes,
 * unless processMsgBoxClose is called first. A WinForms timer ticks every INTERVAL_TIME ms. Each
 * tick flips cnt between 0 and 1 to show or hide the label, and adds the interval to timecnt until
 * it passes LIMIT_TIME.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace TELRARA900UtilityTool.SubWindow
{
    /// <summary>
    /// ProcMessageWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class ProcMessageWindow : Window
    {
        private const int INTERVAL_TIME = 1000;
        private const int LIMIT_TIME = 300000;

        private System.Windows.Forms.Timer timer;
        private string dispMessage = string.Empty;
        private short cnt;
        private int timecnt;

        public ProcMessageWindow(string message)
        {
            InitializeComponent();

            dispMessage = message;
            lblProcessStatus.Content = dispMessage;

            // 1Sec
            timerStart();
        }

        private void timerStart()
        {
            cnt = 0;
            timecnt = 0;

            timer = new System.Windows.Forms.Timer();
            //イベントハンドラの追加
            timer.Enabled = true;                      //Timer を有効にする
            timer.Interval = INTERVAL_TIME;            //タイマーの間隔を 1 秒
            timer.Tick += new EventHandler(timer_Tick);//イベントの追加
            timer.Start();
        }

        private void timerStop()
        {
            timer.Stop();
        }


        /// <summary>
        /// Alternates between 0 and 1: 0 gives 1, and 1 gives 0.
        /// </summary>
        private short plusCount(short count)
        {
            short retval = count;
            retval++;
            retval %= 2;

            return retval;
        }

        private void timer_Tick(object sender, EventArgs e)
        { 
            cnt = plusCount(cnt);
            timecnt += INTERVAL_TIME;

            // With 1000 ms ticks and a 300000 ms limit, ticks 1-300 blink and the 301st closes the
            // window. The first tick sets cnt to 1, so the message is hidden first.
            if (timecnt <= LIMIT_TIME)
            {
                string msg = dispMessage;

                if (cnt == 0)
                {
                    lblProcessStatus.Content = msg;
                }
                else
                {
                    lblProcessStatus.Content = string.Empty;
                }
            }
            else
            {
                processMsgBoxClose();
            }
        }

        /// <summary>
        /// Public so the caller can stop the timer and close the window when its processing ends.
        /// </summary>
        public void processMsgBoxClose()
        {
            timerStop();
            Close();
        }



    }
}
