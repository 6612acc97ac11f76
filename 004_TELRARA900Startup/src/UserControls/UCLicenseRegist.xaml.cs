using System.Windows;
using System.Windows.Controls;

namespace TELRARA900Startup.UserControls
{
    /// <summary>
    /// UCLicenseRegist.xaml の相互作用ロジック
    /// The four blocks of a registration key and the Add / Modify / Delete buttons of the list.
    /// </summary>
    public partial class UCLicenseRegist : UserControl
    {
        /// <summary>
        /// Bubbling routed events let the page that hosts this control handle all three buttons
        /// without reaching into the control's children.
        /// </summary>
        public static readonly RoutedEvent BtnLicenseAddClickEvent = EventManager.RegisterRoutedEvent("BtnLicenseAddClick", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(UCLicenseRegist));
        public static readonly RoutedEvent BtnLicenseModClickEvent = EventManager.RegisterRoutedEvent("BtnLicenseModClick", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(UCLicenseRegist));
        public static readonly RoutedEvent BtnLicenseDelClickEvent = EventManager.RegisterRoutedEvent("BtnLicenseDelClick", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(UCLicenseRegist));
        /// <summary>
        /// CLR wrapper, so XAML and code can attach handlers to the routed event by name.
        /// </summary>
        public event RoutedEventHandler BtnLicenseAddClick
        {
            add { AddHandler(BtnLicenseAddClickEvent, value); }
            remove { RemoveHandler(BtnLicenseAddClickEvent, value); }
        }
        public event RoutedEventHandler BtnLicenseModClick
        {
            add { AddHandler(BtnLicenseModClickEvent, value); }
            remove { RemoveHandler(BtnLicenseModClickEvent, value); }
        }
        public event RoutedEventHandler BtnLicenseDelClick
        {
            add { AddHandler(BtnLicenseDelClickEvent, value); }
            remove { RemoveHandler(BtnLicenseDelClickEvent, value); }
        }

        public UCLicenseRegist()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Add is offered once all four blocks are typed in full; the page turns it off again
        /// when it fills the blocks from the list.
        /// </summary>
        private void txtRegistrationKey_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Every block must be exactly four characters; three or five in any block leaves Add
            // disabled. Modify and Delete are not touched here.
            btnLicenseAdd.IsEnabled = txtRegistrationKey1.Text.Length == 4 && txtRegistrationKey2.Text.Length == 4
                                    && txtRegistrationKey3.Text.Length == 4 && txtRegistrationKey4.Text.Length == 4;
        }

        private void btnLicenseAdd_Click(object sender, RoutedEventArgs e)
        {
            // The args carry only the routed event, not the key text, so a handler has to read the
            // four blocks from this control.
            RaiseEvent(new RoutedEventArgs(UCLicenseRegist.BtnLicenseAddClickEvent));
        }

        private void btnLicenseMod_Click(object sender, RoutedEventArgs e)
        {
            RaiseEvent(new RoutedEventArgs(UCLicenseRegist.BtnLicenseModClickEvent));
        }

        private void btnLicenseDel_Click(object sender, RoutedEventArgs e)
        {
            RaiseEvent(new RoutedEventArgs(UCLicenseRegist.BtnLicenseDelClickEvent));
        }
    }
}
