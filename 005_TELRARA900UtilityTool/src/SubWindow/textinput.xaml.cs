/*
 * Dialog for entering an IPv4 address in four boxes, one per octet. charCheckIp3 cleans up each
 * edit, and focus moves to the next box once an octet has three characters or a dot is typed. OK
 * joins the boxes with dots and checks the result with ipV4AddressCheck. A valid result is stored
 * in inputData and the dialog closes; otherwise the dialog stays open. Closing it any other way
 * leaves inputData empty, which callers can treat as a cancel.
 */
using TELRARA900UtilityTool.Properties;
using TELRARA900UtilityTool.Utility;
using System;
using System.Windows;
using System.Windows.Controls;

namespace TELRARA900UtilityTool.SubWindow
{
    /// <summary>
    /// textinput.xaml の相互作用ロジック
    /// </summary>
    public partial class textinput : Window
    {
        public string inputData
        {
            get { return _inputData; }
            set { _inputData = value; }

        }

        /// <summary>
        /// Empty until a valid address is confirmed with OK.
        /// </summary>
        private string _inputData = string.Empty;

        public textinput()
        {
            InitializeComponent();
            ipAddressInitialize();
            txtIpAddress1.Focus();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            string inputIp = ipAddressGet();
            string ipNw = string.Empty;

            // Empty boxes still produce a dotted string such as "..."; ipV4AddressCheck alone
            // decides whether it is valid.
            if (!Utility.Utility.Instance.ipV4AddressCheck(inputIp))
            {
                MessageBox.Show("IP Address Illeagal", Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            _inputData = ipAddressGet();
            Close();
        }

        private void ipAddressInitialize()
        {
            txtIpAddress1.Text = string.Empty;
            txtIpAddress2.Text = string.Empty;
            txtIpAddress3.Text = string.Empty;
            txtIpAddress4.Text = string.Empty;
        }

        private string ipAddressGet()
        {
            string inputIp = string.Empty;
            string cn = ".";

            inputIp = txtIpAddress1.Text + cn +
                    txtIpAddress2.Text + cn +
                    txtIpAddress3.Text + cn +
                    txtIpAddress4.Text;

            return inputIp;
        }


        private void txtIpa1_Changed(object sender, TextChangedEventArgs e)
        {
            txtIpa_Changed(sender, e);
        }

        private void txtIpa2_Changed(object sender, TextChangedEventArgs e)
        {
            txtIpa_Changed(sender, e);
        }

        private void txtIpa3_Changed(object sender, TextChangedEventArgs e)
        {
            txtIpa_Changed(sender, e);
        }

        private void txtIpa4_Changed(object sender, TextChangedEventArgs e)
        {
            txtIpa_Changed(sender, e);
        }

        /// <summary>
        /// Cleans one octet's text before passing it to charCheck10. A typed dot is removed and
        /// next is set to 0 to ask for a focus move. Otherwise, a single leading zero is dropped
        /// when more characters follow ("012" becomes "12", "007" becomes "07"), and text longer
        /// than three characters is cut to its first three.
        /// </summary>
        private static string charCheckIp3(string input, ref short next)
        {
            string txt = string.Empty;
            int ipp = input.IndexOf(".");
            if (ipp >= 0)
            {
                // This removes the typed dot wherever it was placed.
                txt = input.Remove(ipp, 1);
                next = 0;
            }
            else
            {
                int tmp = input.IndexOf("0");
                if (tmp == 0 && input.Length > 1)
                {
                    txt = input.Substring(1, input.Length - 1);
                }
                else
                {
                    if (input.Length > 3)
                    {
                        txt = input.Substring(0, 3);
                    }
                    else
                    {
                        txt = input;
                    }
                }
            }
            return Utility.Utility.Instance.charCheck10(txt);
        }

        private void txtIpa_Changed(object sender, TextChangedEventArgs e)
        {
            TextBox txtChg = (TextBox)sender;

            if (!string.IsNullOrEmpty(txtChg.Text))
            {
                short next = -1;
                string txtChkTbl = charCheckIp3(txtChg.Text, ref next);
                if (!string.IsNullOrEmpty(txtChkTbl))
                {
                    if (txtChg.Text != txtChkTbl)
                    {
                        // Replacing the text would move the caret, so the caret is moved back by
                        // the number of removed characters: "1234" with the caret at 4 becomes
                        // "123" with the caret at 3. Setting Text raises TextChanged again, which
                        // re-checks the already cleaned text.
                        int p = txtChg.CaretIndex;
                        p -= (txtChg.Text.Length - txtChkTbl.Length);
                        txtChg.Text = txtChkTbl;
                        txtChg.CaretIndex = Math.Max(0, p);
                    }
                }
                else
                {
                    // An empty check result clears the box.
                    txtChg.Text = txtChkTbl;
                }

                // The fourth box has no next box, so a full last octet keeps the focus.
                if ((txtChkTbl != null && txtChkTbl.Length == 3) || next == 0)
                {
                    if (txtChg == txtIpAddress1)
                    {
                        txtIpAddress2.Focus();
                        return;
                    }
                    else if (txtChg == txtIpAddress2)
                    {
                        txtIpAddress3.Focus();
                        return;
                    }
                    else if (txtChg == txtIpAddress3)
                    {
                        txtIpAddress4.Focus();
                        return;
                    }
                }
            }
        }
    }
}
