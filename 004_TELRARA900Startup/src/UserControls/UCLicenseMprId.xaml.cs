using System.Windows.Controls;

namespace TELRARA900Startup.UserControls
{
    /// <summary>
    /// UCLicenseMprId.xaml の相互作用ロジック
    /// Shows this PC's MPR ID, which the registration keys are issued for.
    /// </summary>
    public partial class UCLicenseMprId : UserControl
    {
        public UCLicenseMprId()
        {
            InitializeComponent();
        }
    }
}
