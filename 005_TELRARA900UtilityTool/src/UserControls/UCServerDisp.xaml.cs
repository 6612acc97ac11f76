namespace TELRARA900UtilityTool.UserControls
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// UCServerDisp.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UCServerDisp : UserControl
    {
        /// <summary>
        /// 생성자
        /// </summary>
        public UCServerDisp()
        {
            InitializeComponent();
            // Read once at construction, so a later change to the BROKER_IP setting is not shown
            // until a new instance is made.
            this.txtBrokerIp.Text = Properties.Settings.Default.BROKER_IP;
        }

        /// <summary>
        /// Load Event
        /// </summary>
        public static readonly RoutedEvent TreeDataGetEvent = EventManager.RegisterRoutedEvent(
        "TreeDataGet", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(UCServerDisp));

        /// <summary>
        ///  Load Event Handler
        /// </summary>
        public event RoutedEventHandler TreeDataGet
        {
            // Routed through the element's handler store, so the hosting window can also listen
            // with AddHandler on a parent element.
            add { this.AddHandler(TreeDataGetEvent, value); }
            remove { this.RemoveHandler(TreeDataGetEvent, value); }
        }

        /// <summary>
        /// Load Event Code
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">RoutedEventArgs</param>
        private void btnLoad_Click(object sender, RoutedEventArgs e)
        {
            RoutedEventArgs eventArgs = new RoutedEventArgs(TreeDataGetEvent);
            // Bubbles up from this control, so a handler on the hosting window receives it. The
            // args carry no data; listeners must read what they need themselves.
            this.RaiseEvent(eventArgs);
        }
    }
}
