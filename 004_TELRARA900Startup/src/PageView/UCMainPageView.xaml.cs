/*
 * Builds the main page control and, once its XAML-defined step text blocks exist, adds a resource
 * string on a new line under each of the three step labels.
 */
using System.Windows.Controls;
using TELRARA900Startup.Properties;

namespace TELRARA900Startup.PageView
{
    /// <summary>
    /// UCMainPageView.xaml の相互作用ロジック
    /// </summary>
    public partial class UCMainPageView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public UCMainPageView()
        {
            InitializeComponent();

            // Must follow InitializeComponent, because the step text blocks are only created
            // there; each call appends the text again.
            stepLabelDisp();
        }

        /// <summary>
        /// ステップラベルの文言表示
        /// </summary>
        private void stepLabelDisp()
        {
            // アイコン文言追加
            txtStep1.Text += System.Environment.NewLine + " " + Properties.Resources.stpMsg00011;
            txtStep2.Text += System.Environment.NewLine + " " + Properties.Resources.stpMsg00021;
            txtStep3.Text += System.Environment.NewLine + " " + Properties.Resources.stpMsg00031;
        }
    }
}
