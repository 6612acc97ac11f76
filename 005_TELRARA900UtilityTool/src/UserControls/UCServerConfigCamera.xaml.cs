namespace TELRARA900UtilityTool.UserControls
{
    using System.Windows.Controls;

    /// <summary>
    /// UCServerConfigCamera.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UCServerConfigCamera : UserControl
    {
        /// <summary>
        /// 생성자
        /// </summary>
        public UCServerConfigCamera()
        {
            // The XAML declares only an empty Grid, so this panel currently shows nothing.
            InitializeComponent();
        }
    }
}
