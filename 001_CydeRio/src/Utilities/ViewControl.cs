using System.Windows.Threading;

namespace CydeRio.Utilities
{
    /// <summary>
    /// 画面制御クラス(Singletonパターン)
    /// </summary>
    class ViewControl
    {
        private static ViewControl instance;
        public static ViewControl Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ViewControl();
                }
                return instance;
            }
        }

        /// <summary>
        /// Lets the dispatcher process what is queued for the UI thread (redraws included) before
        /// returning, so a window can repaint in the middle of a long handler.
        /// </summary>
        public void DoEvents()
        {
            DispatcherFrame frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background,
                new DispatcherOperationCallback(ExitFrame), frame);
            Dispatcher.PushFrame(frame);
        }

        private object ExitFrame(object frame)
        {
            ((DispatcherFrame)frame).Continue = false;
            return null;
        }
    }

    /// <summary>
    /// MACアドレス検索結果 (MacGet / MacSellect の _macGetStatus)
    /// </summary>
    enum SearchStatus
    {
        OnSuccess = 1
    }
}
