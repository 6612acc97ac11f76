using System.Windows;
using System.Windows.Controls;

namespace TELRARA900Startup.PageView
{
    /// <summary>
    /// UCStartPageView.xaml の相互作用ロジック
    /// Step 1: this PC's IP address and role, the broker's IP address, and Next.
    /// </summary>
    public partial class UCStartPageView : UserControl
    {
        /// <summary>
        /// 次ページ遷移処理ルーティングイベント
        /// </summary>
        public static readonly RoutedEvent BtnNextClickEvent =
            EventManager.RegisterRoutedEvent("BtnNextClick", RoutingStrategy.Bubble,
                                          typeof(RoutedEventHandler),
                                            typeof(UCStartPageView));

        /// <summary>
        /// 遷移させるための処理を親画面から登録するのに必要
        /// </summary>
        public event RoutedEventHandler BtnNextClick
        {
            add { AddHandler(BtnNextClickEvent, value); }
            remove { RemoveHandler(BtnNextClickEvent, value); }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public UCStartPageView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 次へボタンクリックイベントハンドラ
        /// </summary>
        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            RaiseEvent(new RoutedEventArgs(UCStartPageView.BtnNextClickEvent));
        }
    }
}
