/*
 * Switches between two overlapping list views with a pair of buttons and raises three bubbling
 * routed events so a containing window can react. The edit button raises one event. The node-list
 * and camera-list buttons first update the visuals and then raise their own event. The active
 * button is painted orange and the other grey.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

using CydeRio.Utilities;

namespace CydeRio.UserControls
{
    /// <summary>
    /// UCServerConfigBroker.xaml の相互作用ロジック
    /// </summary>
    public partial class UCServerConfigBroker : UserControl
    {
        /// <summary>
        /// Bubbling routed events travel up the element tree, so any ancestor can handle them
        /// through AddHandler or a XAML attribute without a reference to this control.
        /// </summary>
        public static readonly RoutedEvent BrokerEditEvent = EventManager.RegisterRoutedEvent("BrokerEdit", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(UCServerConfigBroker));
        public static readonly RoutedEvent BrokerNodeListEvent = EventManager.RegisterRoutedEvent("BrokerNodeList", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(UCServerConfigBroker));
        public static readonly RoutedEvent BrokerCameraListEvent = EventManager.RegisterRoutedEvent("BrokerCameraList", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(UCServerConfigBroker));

        /// <summary>
        /// CLR event wrappers let code use += and let XAML attach handlers to the routed events
        /// above.
        /// </summary>
        public event RoutedEventHandler BrokerEdit
        {
            add { AddHandler(BrokerEditEvent, value); }
            remove { RemoveHandler(BrokerEditEvent, value); }
        }
        public event RoutedEventHandler BrokerNodeList
        {
            add { AddHandler(BrokerNodeListEvent, value); }
            remove { RemoveHandler(BrokerNodeListEvent, value); }
        }
        public event RoutedEventHandler BrokerCameraList
        {
            add { AddHandler(BrokerCameraListEvent, value); }
            remove { RemoveHandler(BrokerCameraListEvent, value); }
        }
        public UCServerConfigBroker()
        {
            InitializeComponent();
        }

        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            RoutedEventArgs re = new RoutedEventArgs(UCServerConfigBroker.BrokerEditEvent);
            RaiseEvent(re);
        }

        private void btnNodeList_Click(object sender, RoutedEventArgs e)
        {
            // Hidden keeps its layout space, unlike Collapsed, so the two list views can share the
            // same area and swap without the layout shifting.
            LViewNodeList.Visibility = Visibility.Visible;
            LViewCameraList.Visibility = Visibility.Hidden;
            // A new brush is created on each click. Orange marks the active list and grey the
            // inactive one.
            btnNodeList.Background = new SolidColorBrush(Color.FromArgb(0xff, 0xff, 0x80, 0x00));
            btnCameraList.Background = new SolidColorBrush(Color.FromArgb(0xff, 0xaa, 0xaa, 0xaa));
            // Raised after the visual switch, so handlers already see the new list shown.
            RoutedEventArgs re = new RoutedEventArgs(UCServerConfigBroker.BrokerNodeListEvent);
            RaiseEvent(re);
        }

        private void btnCameraList_Click(object sender, RoutedEventArgs e)
        {
            // Mirror image of btnNodeList_Click, with the visibility and colours swapped.
            LViewNodeList.Visibility = Visibility.Hidden;
            LViewCameraList.Visibility = Visibility.Visible;
            btnNodeList.Background = new SolidColorBrush(Color.FromArgb(0xff, 0xaa, 0xaa, 0xaa));
            btnCameraList.Background = new SolidColorBrush(Color.FromArgb(0xff, 0xff, 0x80, 0x00));
            RoutedEventArgs re = new RoutedEventArgs(UCServerConfigBroker.BrokerCameraListEvent);
            RaiseEvent(re);
        }
    }
}
