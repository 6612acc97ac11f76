namespace TELRARA900UtilityTool.UserControls
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// UCServerSelect.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UCServerSelect : UserControl
    {
        /// <summary>
        /// Load Event
        /// </summary>
        public static readonly RoutedEvent DataGetEvent = EventManager.RegisterRoutedEvent(
        "DataGet", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(UCServerSelect));

        /// <summary>
        ///  Load Event Handler
        /// </summary>
        public event RoutedEventHandler DataGet
        {
            // Each event here is a bubbling routed event, so one handler on an ancestor can serve
            // Load and both broker events.
            add { this.AddHandler(DataGetEvent, value); }
            remove { this.RemoveHandler(DataGetEvent, value); }
        }

        /// <summary>
        /// BrokerChecked Event
        /// </summary>
        public static readonly RoutedEvent BrokerCheckedEvent = EventManager.RegisterRoutedEvent(
        "BrokerChecked", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(UCServerSelect));

        /// <summary>
        ///  BrokerChecked Event Handler
        /// </summary>
        public event RoutedEventHandler BrokerChecked
        {
            add { this.AddHandler(BrokerCheckedEvent, value); }
            remove { this.RemoveHandler(BrokerCheckedEvent, value); }
        }

        /// <summary>
        /// BrokerUnchecked Event
        /// </summary>
        public static readonly RoutedEvent BrokerUncheckedEvent = EventManager.RegisterRoutedEvent(
        "BrokerUnchecked", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(UCServerSelect));

        /// <summary>
        ///  BrokerUnchecked Event Handler
        /// </summary>
        public event RoutedEventHandler BrokerUnchecked
        {
            add { this.AddHandler(BrokerUncheckedEvent, value); }
            remove { this.RemoveHandler(BrokerUncheckedEvent, value); }
        }

        /// <summary>
        /// 생성자
        /// </summary>
        public UCServerSelect()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Load Event Code
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">RoutedEventArgs</param>
        private void btnLoad_Click(object sender, RoutedEventArgs e)
        {
            RoutedEventArgs eventArgs = new RoutedEventArgs(DataGetEvent);
            // Bubbles to the host with no payload, so the host must read ServerIpText itself.
            // Nothing checks that the address is filled in or valid before raising.
            this.RaiseEvent(eventArgs);
        }

        /// <summary>
        /// cbBroker_checked Event Code
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">RoutedEventArgs</param>
        private void cbBroker_checked(object sender, RoutedEventArgs e)
        {
            RoutedEventArgs eventArgs = new RoutedEventArgs(BrokerCheckedEvent);
            // Raised by the CheckBox Checked event, including when IsChecked is set in code. The
            // host sees a state change, not only a user click.
            this.RaiseEvent(eventArgs);
        }

        /// <summary>
        /// cbBroker_unchecked Event Code
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">RoutedEventArgs</param>
        private void cbBroker_unchecked(object sender, RoutedEventArgs e)
        {
            RoutedEventArgs eventArgs = new RoutedEventArgs(BrokerUncheckedEvent);
            // Kept as a separate event from BrokerChecked, so a host tracking the broker state
            // must subscribe to both.
            this.RaiseEvent(eventArgs);
        }
    }
}
