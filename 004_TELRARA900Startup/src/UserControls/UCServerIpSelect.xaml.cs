using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows.Controls;

namespace TELRARA900Startup.UserControls
{
    /// <summary>
    /// UCServerIpSelect.xaml の相互作用ロジック
    /// The IPv4 addresses of this PC's working network cards.
    /// </summary>
    public partial class UCServerIpSelect : UserControl
    {
        public UCServerIpSelect()
        {
            InitializeComponent();

            // The same addresses that ServerInformation looks up the MAC address for.
            foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (adapter.OperationalStatus == OperationalStatus.Up)
                {
                    foreach (UnicastIPAddressInformation info in adapter.GetIPProperties().UnicastAddresses)
                    {
                        if (info.Address.AddressFamily == AddressFamily.InterNetwork)
                        {
                            cbxServerSel.Items.Add(info.Address.ToString());
                        }
                    }
                }
            }
            cbxServerSel.SelectedIndex = 0;
        }
    }
}
