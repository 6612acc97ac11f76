using System.Windows.Controls;

namespace TELRARA900Startup.UserControls
{
    /// <summary>
    /// UCServerIpEnter.xaml の相互作用ロジック
    /// The broker's IP address, read when this PC is a face matching server.
    /// </summary>
    public partial class UCServerIpEnter : UserControl
    {
        public UCServerIpEnter()
        {
            InitializeComponent();
        }
    }
}
