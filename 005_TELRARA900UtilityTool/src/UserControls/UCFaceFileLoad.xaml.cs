namespace TELRARA900UtilityTool.UserControls
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// UCFaceFileLoad.xaml の相互作用ロジック
    /// </summary>
    public partial class UCFaceFileLoad : UserControl
    {
        /// <summary>
        /// Export Event
        /// </summary>
        public static readonly RoutedEvent DataExportEvent = EventManager.RegisterRoutedEvent(
        "DataExport", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(UCFaceFileLoad));

        /// <summary>
        ///  Export Event Handler
        /// </summary>
        public event RoutedEventHandler DataExport
        {
            add { this.AddHandler(DataExportEvent, value); }
            remove { this.RemoveHandler(DataExportEvent, value); }
        }

        /// <summary>
        /// Import Event
        /// </summary>
        public static readonly RoutedEvent DataImportEvent = EventManager.RegisterRoutedEvent(
        "DataImport", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(UCFaceFileLoad));

        /// <summary>
        ///  Import Event Handler
        /// </summary>
        public event RoutedEventHandler DataImport
        {
            add { this.AddHandler(DataImportEvent, value); }
            remove { this.RemoveHandler(DataImportEvent, value); }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public UCFaceFileLoad()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Export Event Code
        /// </summary>
        private void ExportButton_Click(object sender, RoutedEventArgs e)
        {
            this.RaiseEvent(new RoutedEventArgs(DataExportEvent));
        }

        /// <summary>
        /// Import Event Code
        /// </summary>
        private void ImportButton_Click(object sender, RoutedEventArgs e)
        {
            this.RaiseEvent(new RoutedEventArgs(DataImportEvent));
        }
    }
}
