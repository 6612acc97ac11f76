/*
 * Turns a click on its edit button into a bubbling ClientEdit routed event, leaving the parent to
 * decide what editing does.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;


namespace CydeRio.UserControls
{
    /// <summary>
    /// UCServerConfigClient.xaml の相互作用ロジック
    /// </summary>
    public partial class UCServerConfigClient : UserControl
    {
        /// <summary>
        /// Because the strategy is Bubble, an ancestor receives this event even if it only
        /// registered a handler on itself.
        /// </summary>
        public static readonly RoutedEvent ClientEditEvent = EventManager.RegisterRoutedEvent("ClientEdit", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(UCServerConfigClient));

        public event RoutedEventHandler ClientEdit
        {
            add { AddHandler(ClientEditEvent, value); }
            remove { RemoveHandler(ClientEditEvent, value); }
        }
        public UCServerConfigClient()
        {
            InitializeComponent();
        }

        private void btnEdit_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            RoutedEventArgs re = new RoutedEventArgs(UCServerConfigClient.ClientEditEvent);
            RaiseEvent(re);
        }
    }
}
