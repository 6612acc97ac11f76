/*
 * Code-behind for a title user control whose constructor only loads its XAML layout and adds no
 * logic.
 */
using System.Windows;
using System.Windows.Controls;

namespace TELRARA900UtilityTool.UserControls
{
    /// <summary>
    /// UCTitleLogInformation.xaml の相互作用ロジック
    /// </summary>
    public partial class UCTitleLogInformation : UserControl
    {
        public UCTitleLogInformation()
        {
            InitializeComponent();
        }
    }
}
