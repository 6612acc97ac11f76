/*
 * Holds only the default constructor, which loads the XAML layout. The control has no behaviour of
 * its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;


namespace CydeRio.UserControls
{
    /// <summary>
    /// UCServerConfigTerminal.xaml の相互作用ロジック
    /// </summary>
    public partial class UCServerConfigTerminal : UserControl
    {
        public UCServerConfigTerminal()
        {
            InitializeComponent();
        }
    }
}
