namespace TELRARA900UtilityTool.UserControls
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// UCDateTimeRange.xaml の相互作用ロジック
    /// </summary>
    public partial class UCDateTimeRange : UserControl
    {
        /// <summary>
        /// Load Event
        /// </summary>
        public static readonly RoutedEvent DataGetEvent = EventManager.RegisterRoutedEvent(
        "DataGet", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(UCDateTimeRange));

        /// <summary>
        ///  Load Event Handler
        /// </summary>
        public event RoutedEventHandler DataGet
        {
            add { this.AddHandler(DataGetEvent, value); }
            remove { this.RemoveHandler(DataGetEvent, value); }
        }

        /// <summary>
        /// Clear Event
        /// </summary>
        public static readonly RoutedEvent DataClearEvent = EventManager.RegisterRoutedEvent(
        "DataClear", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(UCDateTimeRange));

        /// <summary>
        ///  Clear Event Handler
        /// </summary>
        public event RoutedEventHandler DataClear
        {
            add { this.AddHandler(DataClearEvent, value); }
            remove { this.RemoveHandler(DataClearEvent, value); }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public UCDateTimeRange()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Load Event Code（日時範囲はホストが TxtFrom / TxtTo から読む）
        /// </summary>
        private void btnLoad_Click(object sender, RoutedEventArgs e)
        {
            this.RaiseEvent(new RoutedEventArgs(DataGetEvent));
        }

        /// <summary>
        /// Clear Event Code
        /// </summary>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            this.RaiseEvent(new RoutedEventArgs(DataClearEvent));
        }
    }
}
