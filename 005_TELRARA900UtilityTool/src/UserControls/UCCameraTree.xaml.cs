/*
 * Camera tree user control whose code-behind only loads its XAML layout and has no logic of its
 * own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace TELRARA900UtilityTool.UserControls
{
    /// <summary>
    /// UCCameraTree.xaml の相互作用ロジック
    /// </summary>
    public partial class UCCameraTree : System.Windows.Controls.UserControl
    {
        
        public UCCameraTree()
        {
            InitializeComponent();
        }

        
    }
}
