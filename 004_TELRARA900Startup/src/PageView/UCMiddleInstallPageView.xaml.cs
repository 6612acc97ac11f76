/*
 * Provides an install page control whose Next button raises a bubbling routed event, so a parent
 * element can handle the page transition. The parent subscribes through InstallToNext, and the
 * click handler raises the event up the element tree.
 */
using System.Windows;
using System.Windows.Controls;

namespace TELRARA900Startup.PageView
{
    /// <summary>
    /// UCMiddleInstallPageView.xaml の相互作用ロジック
    /// </summary>
    public partial class UCMiddleInstallPageView : UserControl
    {
        /// <summary>
        /// 次ページ遷移処理ルーティングイベント
        /// </summary>
        public static readonly RoutedEvent InstallToNextEvent =
            EventManager.RegisterRoutedEvent("InstallToNext", RoutingStrategy.Bubble,
                                          typeof(RoutedEventHandler),
                                            typeof(UCMiddleInstallPageView));

        /// <summary>
        /// 遷移させるための処理を親画面から登録するのに必要
        /// </summary>
        public event RoutedEventHandler InstallToNext
        {
            // Lets handlers be attached with +=; they are stored per element by AddHandler rather
            // than in a delegate field.
            add { AddHandler(InstallToNextEvent, value); }
            remove { RemoveHandler(InstallToNextEvent, value); }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public UCMiddleInstallPageView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 次へボタンクリックイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(UCMiddleInstallPageView.InstallToNextEvent);
            // The event bubbles from this control upward, so handlers registered for
            // InstallToNextEvent on ancestors run too.
            RaiseEvent(newEventArgs);
        }
    }
}
