namespace TELRARA900UtilityTool.UserControls
{
    using System.Windows.Controls;

    /// <summary>
    /// UCServerConfigBroker.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UCServerConfigBroker : UserControl
    {

        /// <summary>
        /// 생성자
        /// </summary>
        public UCServerConfigBroker()
        {
            // The XAML declares only an empty Grid, so this panel currently shows nothing.
            InitializeComponent();
        }
    }
}
