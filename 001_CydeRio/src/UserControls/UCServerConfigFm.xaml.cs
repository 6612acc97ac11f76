/*
 * Turns a click on its edit button into a bubbling FaceMatchEdit routed event that the containing
 * window handles.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace CydeRio.UserControls
{
    /// <summary>
    /// UCServerConfigFm.xaml の相互作用ロジック
    /// </summary>
    public partial class UCServerConfigFm : UserControl
    {
        /// <summary>
        /// Registered once per type. Ancestors subscribe through the wrapper below or through
        /// AddHandler.
        /// </summary>
        public static readonly RoutedEvent FaceMatchEditEvent = EventManager.RegisterRoutedEvent("FaceMatchEdit", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(UCServerConfigFm));

        public event RoutedEventHandler FaceMatchEdit
        {
            add { AddHandler(FaceMatchEditEvent, value); }
            remove { RemoveHandler(FaceMatchEditEvent, value); }
        }
        public UCServerConfigFm()
        {
            InitializeComponent();
        }

        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            RoutedEventArgs re = new RoutedEventArgs(UCServerConfigFm.FaceMatchEditEvent);
            RaiseEvent(re);
        }
    }
}
