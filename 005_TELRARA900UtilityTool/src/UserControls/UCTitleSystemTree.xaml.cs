/*
 * Code-behind for a title user control; the constructor only loads the XAML layout, with no other
 * behavior.
 */
using System.Windows;
using System.Windows.Controls;

namespace TELRARA900UtilityTool.UserControls
{
    /// <summary>
    /// UCTitleSystemTree.xaml の相互作用ロジック
    /// </summary>
    public partial class UCTitleSystemTree : UserControl
    {
        public UCTitleSystemTree()
        {
            InitializeComponent();
        }
    }
}
