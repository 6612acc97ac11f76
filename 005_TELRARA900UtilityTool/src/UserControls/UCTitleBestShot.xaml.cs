/*
 * Code-behind for a title user control; the constructor only loads the XAML layout, with no other
 * behavior.
 */
using System.Windows;
using System.Windows.Controls;

namespace TELRARA900UtilityTool.UserControls
{
    /// <summary>
    /// UCTitleBestShot.xaml の相互作用ロジック
    /// </summary>
    public partial class UCTitleBestShot : UserControl
    {
        public UCTitleBestShot()
        {
            InitializeComponent();
        }
    }
}
