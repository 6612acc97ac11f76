/*
 * Window whose code-behind only closes it when the cancel button is clicked.
 */
using System.Windows;
using System.Windows.Controls;

namespace TELRARA900UtilityTool.SubWindow
{
    /// <summary>
    /// procControlWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class procControlWindow : Window
    {
        public procControlWindow()
        {
            InitializeComponent();
        }

        private void btnInputCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }


    }
}
