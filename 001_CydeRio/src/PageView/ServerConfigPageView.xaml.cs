using System.Windows.Controls;

namespace CydeRio.PageView
{
    /// <summary>
    /// ServerConfigPageView.xaml の相互作用ロジック
    /// MainWindow's first tab hosts it; its content is written by a later change (issue 8).
    /// </summary>
    public partial class ServerConfigPageView : UserControl
    {
        public ServerConfigPageView()
        {
            InitializeComponent();
        }
    }
}
