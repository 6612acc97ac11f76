/*
 * Code-behind for a panel whose text boxes send typed text through a shared utility check and
 * write the result back without moving the caret off the user's position.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;


using CydeRio.Utilities;
using TELRARA900UtilityTool.Utility;

namespace CydeRio.UserControls
{
    /// <summary>
    /// UCFmNodeInformation.xaml の相互作用ロジック
    /// </summary>
    public partial class UCFmNodeInformation : UserControl
    {
        public UCFmNodeInformation()
        {
            InitializeComponent();
        }

        private void cbxNode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
        private void txtCheckNumeric(object sender, TextChangedEventArgs e)
        {
            TextBox tb = (TextBox)sender;
            if (!String.IsNullOrEmpty(tb.Text))
            {
                string str = Utility.Instance.charCheck10(tb.Text);

                if (null != str && !String.IsNullOrEmpty(str))
                {
                    if (tb.Text != str)
                    {
                        // If the check shortens the text, the caret moves back by the number of
                        // characters dropped. For example, text of length 4 with the caret at 3
                        // that returns length 3 puts the caret at 2.
                        int tmpIdx = tb.CaretIndex;
                        tmpIdx -= tb.Text.Length - str.Length;
                        tb.Text = str;
                        tb.CaretIndex = tmpIdx;
                    }
                }
                else
                {
                    // A null or empty result from the check replaces the whole text.
                    tb.Text = str;
                }
            }
        }
    }
}
