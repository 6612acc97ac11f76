/*
 * Dialog that accepts a MAC address typed as hex digits with no separator. It filters the text as
 * it changes and reports success by setting _inputStatus to 0.
 */
using System;
using System.Windows;
using System.Windows.Controls;
namespace CydeRio.SubWindows
{
    /// <summary>
    /// Interaction logic for MacInput.xaml
    /// </summary>
    public partial class MacInput : Window
    {
        public string _inputData = string.Empty;
        /// <summary>
        /// Stays -1 unless OK passes validation. _inputData is assigned before the check, so it may
        /// hold rejected text, and only this flag tells the caller the input is valid.
        /// </summary>
        public short _inputStatus =  -1;

        public MacInput()
        {
           this.InitializeComponent();
           txtMacAddress.Text = string.Empty;
           _inputStatus = -1;
           txtMacAddress.Focus();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            _inputData = txtMacAddress.Text;

            if (!TELRARA900UtilityTool.Utility.Utility.Instance.macAddressCheck(_inputData,string.Empty))
            {
                txtMacAddress.Focus();
                return;
            }

            _inputStatus = 0;

            this.Close();
        }

        private void txtMacAddress_TextChanged(object sender, TextChangedEventArgs e)
        {
            string freeWordChk = string.Empty;
            TextBox txtbx = (TextBox)sender;

            // テキストボックスで変更された場合
            if (!string.IsNullOrEmpty(txtbx.Text))
            {
                // 文字チェック実施
                freeWordChk = TELRARA900UtilityTool.Utility.Utility.Instance.charCheck16(txtbx.Text);  //16進文字

                // An empty filter result empties the box, and the TextChanged that this raises
                // stops at the IsNullOrEmpty test.
                if (!string.IsNullOrEmpty(freeWordChk))
                {
                    if (txtbx.Text != freeWordChk)
                    {
                        try
                        {
                            // Moves the caret left by the number of characters the filter removed.
                            // For example, if a 5-character text with the caret at 5 filters down
                            // to 4 characters, the caret ends at 4.
                            int TmpIndex = txtbx.CaretIndex;
                            TmpIndex -= txtbx.Text.Length - freeWordChk.Length;
                            // テキストボックスの文字と異なった場合
                            txtbx.Text = freeWordChk;
                            txtbx.CaretIndex = TmpIndex;
                        }
                        catch (Exception e1)
                        {
                            // Any exception from replacing the text or setting the caret is shown
                            // in a warning box instead of being thrown.
                            MessageBox.Show(e1.Message, CydeRio.Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                    }
                }
                else
                {
                    // テキストボックスの文字と異なった場合
                    txtbx.Text = freeWordChk;
                }
            }
        }
    }
}
