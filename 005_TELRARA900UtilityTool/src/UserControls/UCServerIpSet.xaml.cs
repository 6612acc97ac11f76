namespace TELRARA900UtilityTool.UserControls
{
    using System.Windows.Controls;

    /// <summary>
    /// UCServerIpSet.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UCServerIpSet : UserControl
    {
        /// <summary>
        /// 생성자
        /// </summary>
        public UCServerIpSet()
        {
            // The XAML only names the labels and text blocks; this class sets no values in them.
            InitializeComponent();
        }
    }
}
