/*
 * Dialog that takes an IPv4 address and closes on OK only when the address is valid.
 */
using System.Windows;
using System.Windows.Controls;
namespace CydeRio.SubWindows
{
    /// <summary>
    /// Interaction logic for ManualInput.xaml
    /// </summary>
    public partial class ManualInput : Window
    {
        public string _inputData = string.Empty;

        public ManualInput()
        {
           this.InitializeComponent();
           txtIpAddress.Text = string.Empty;
           txtIpAddress.Focus();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Assigned before the check, so after a rejected OK it holds the rejected text; no
            // status flag is set.
            _inputData = txtIpAddress.Text;

            if (!TELRARA900UtilityTool.Utility.Utility.Instance.ipV4AddressCheck(_inputData))
            {
                txtIpAddress.Focus();
                return;
            }
            
            this.Close();
        }

     }
}
