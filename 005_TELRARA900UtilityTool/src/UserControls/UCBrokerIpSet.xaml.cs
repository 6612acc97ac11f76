/*
 * Lets the user choose or enter the broker IP address stored in Settings.Default.BROKER_IP. The
 * combo box has a prompt item at index 0 and, once an address is saved, that address at index 1.
 * Choosing the prompt opens the textinput dialog; a confirmed address is saved and the list is
 * rebuilt. Choosing the saved address saves it again.
 */
using TELRARA900UtilityTool.Properties;
using TELRARA900UtilityTool.SubWindow;
using TELRARA900UtilityTool.Utility;
using System.Windows;
using System.Windows.Controls;

namespace TELRARA900UtilityTool.UserControls
{
    /// <summary>
    /// UCBrokerIpSet.xaml の相互作用ロジック
    /// </summary>
    public partial class UCBrokerIpSet : System.Windows.Controls.UserControl
    {
        public UCBrokerIpSet()
        {
            InitializeComponent();

            this.cbxServerSelInit();
        }

        private void cbxServerSelInit()
        {
            cbxServerSel.Items.Clear();

            string msg0134 = Properties.Resources.msg0134;

            //ComboBoxにアイテム追加--------
            cbxServerSel.Items.Add(msg0134);
            //-------------------------------
            if (Settings.Default.BROKER_IP != string.Empty)
            {
                msg0134 = Settings.Default.BROKER_IP;
                //----------------------
                cbxServerSel.Items.Add(msg0134);
                // Selecting the saved address raises SelectionChanged, which takes the index-1
                // branch and saves the same value again.
                cbxServerSel.SelectedIndex = 1;
            }
        }

        private void cbxServerSel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string strSel = string.Empty;
            textinput text;

            int index = cbxServerSel.SelectedIndex;

            if (index == -1) return;
            if (index == 0)
            {
                text = new textinput();
                text.ShowDialog();
                strSel = text.inputData;
                // An empty result means the dialog closed without a valid address; the selection
                // is cleared so the prompt can be chosen again.
                if (strSel == string.Empty)
                {
                    cbxServerSel.SelectedIndex = -1;
                    return;
                }
                Settings.Default.BROKER_IP = strSel;
                Settings.Default.Save();
                cbxServerSelInit();
                return;
            }
            else
            {
                strSel = cbxServerSel.SelectedItem.ToString();
                Settings.Default.BROKER_IP = strSel;
                Settings.Default.Save();
            }
        }
    }
}
