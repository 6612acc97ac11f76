/*
 * Lets the user register a new terminal, or edit an existing one, in a PostgreSQL database reached
 * at the address passed as brkIpa. Which IP, port and MAC fields are shown and checked depends on
 * the chosen terminal type. The constructor builds a type table from two settings, fills the combo
 * box and selects the passed type. In edit mode it also fills the fields from the matching row of
 * a copy of the caller's DataTable, which supplies seqTerminal for the update. Saving validates
 * the fields, fills in a default port, computes a division number and inserts or updates through
 * DbTerminalInfo. A MAC lookup by IP runs on a worker thread while a modal wait window holds the
 * UI thread until the worker closes it.
 */
using System;
using System.Data;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using CydeRio.Properties;
using CydeRio.Utilities;
using TELRARA900UtilityTool.Utility;
using CydeRio.Utilities.DataBaseUnit;

namespace CydeRio.SubWindows
{
	public partial class TerminalAdd : Window
	{
        /// <summary>
        /// Signature of waitDispOff, so the worker thread can run the closing of the wait window on
        /// the UI thread through Dispatcher.Invoke.
        /// </summary>
        delegate void messageDelegate();

        /// <summary>
        /// Has two roles: the length of each MAC text box (two characters, so six boxes give a
        /// twelve-character MAC), and, multiplied by three, offset 6 of the last three-character
        /// group of a type code.
        /// </summary>
        private const int DIVISION_BASE = 2;
        private const int TERM_MODE_ADD = 0;
        /// <summary>
        /// Compared against intTerminalMode; any mode other than TERM_MODE_EDIT takes the insert
        /// path when saving.
        /// </summary>
        private const int TERM_MODE_EDIT = 1;

        #region Terminal Type
        /// <summary>
        /// Type codes are nine characters, read as three groups: characters 0-2, 3-5 and 6-8. The
        /// TERM_ constants hold codes whose middle group is NOVERSION, the form that every
        /// comparison here builds. For example, "200320002" becomes "200" + "000" + "002" =
        /// "200000002", which equals TERM_ASM200. Several constants share a value, so comparisons
        /// cannot tell those apart.
        /// </summary>
        private const string ASM970 = "970";
        private const string ASC970 = "970";
        private const string ASM200 = "200";
        private const string ASM300 = "300";
        private const string GSC = "000";
        private const string NOVERSION = "000";
        private const string ASM970V10 = "100";
        private const string ASM970V11 = "110";
        private const string ASC970V10 = "100";
        private const string ASC970V11 = "110";
        private const string ASM200V2 = "220";
        private const string ASM200V3 = "320";
        private const string ASM300V1 = "100";
        private const string GSCV052 = "052";
        private const string DESK = "000";
        private const string CENTER = "001";
        private const string P2P = "002";
        private const string TERM_ASM970 = "970000000";
        private const string TERM_ASC970 = "970000001";
        private const string TERM_ASM200 = "200000002";
        private const string TERM_ASM300 = "300000002";
        private const string TERM_GSCDESK = "000000000";
        private const string TERM_GSCCENTER = "000000001";
        private const string TERM_DEFAULT_TYPE_MELBETEC = "200320002";
        private const string TERM_DEFAULT_TYPE_GSC = "000052000";
        #endregion

        #region Terminal Port
        /// <summary>
        /// Default ports written into txtPort when a type is selected, or when the port is left
        /// empty at save time.
        /// </summary>
        private const string TERM_PORT_MELBETEC = "1818";
        private const string TERM_PORT_GSC = "9090";
        #endregion

        /// <summary>
        /// Private copy of the caller's terminal table, searched in edit mode for the row being
        /// edited.
        /// </summary>
        private DataTable termtbl;
        /// <summary>
        /// Row 0 holds type codes and row 1 the combo labels; the combo's item index indexes both
        /// rows. An empty code marks a separator item that cannot stay selected.
        /// </summary>
        private String[][] cmbTypeTbl;         // TerminalType Combo Table

        private string strBrIpAddress = string.Empty;
        /// <summary>
        /// Stays -1 until the constructor sets the mode; cmbTerminalType_SelectionChanged ignores
        /// events while it is -1.
        /// </summary>
        private int intTerminalMode = -1;
        /// <summary>
        /// Combo index of the type whose fields are shown, or -1 when the type is not in the combo
        /// table or the separator was picked.
        /// </summary>
        private int intTerminalSelect = -1;
        /// <summary>
        /// Seq of the row matched in edit mode, passed to terminalInfoUpdate; stays -1 when no row
        /// matched the client.
        /// </summary>
        private int seqTerminal = -1;
        /// <summary>
        /// Worker started by macSearchSub; set back to null once its results have been read.
        /// </summary>
        private Thread thread = null;
        /// <summary>
        /// Written by the worker in macSearchExecute and read by macSearchSub after the wait window
        /// closes; true only when a MAC other than all zeros was obtained.
        /// </summary>
        private bool threadStatus = false;
        /// <summary>
        /// Wait window shown modally by waitDispOn and closed from the worker through
        /// waitDispOffByThread.
        /// </summary>
        private ProcessMessageWindow MessageProc;
        /// <summary>
        /// This is static, so it is shared by every TerminalAdd window. It is reset to -1 for each
        /// new dialog and set to 0 after a save that succeeded.
        /// </summary>
        public static int _status = -1;

        public TerminalAdd(DataTable terminalTable, string brkIpa, string termType, string clientIp, string clientMac, int mode)
		{
			this.InitializeComponent();

            _status = -1;
            strBrIpAddress = brkIpa;
            // Set before the combo is filled and selected, because setting SelectedIndex raises
            // cmbTerminalType_SelectionChanged, which does nothing while intTerminalMode is -1.
            intTerminalMode = mode;

            termtbl = new DataTable();
            // DataTable.Copy copies both schema and rows, so later searches don't read the
            // caller's table; the empty table made just above is replaced.
            termtbl = terminalTable.Copy();

            // Must run before cmbTerminalTypeInitialize and cmbTerminalTypeChange, which both
            // index cmbTypeTbl.
            cmbtblRegist();
            if (intTerminalMode == (int)TERM_MODE_EDIT)
            {
                // Only the captions change in edit mode; the button handlers themselves branch on
                // intTerminalMode.
                btnAdd.Content = Properties.Resources.msg0101;
                btnAddClose.Content = Properties.Resources.msg0164;
            }

            cmbTerminalTypeInitialize();
            // If termType is one of the combo's codes, fields are set up by index. Otherwise the
            // combo stays unselected and the fields are set from the code itself, so a type the
            // current settings don't list still shows and fills its fields.
            intTerminalSelect = cmbTerminalTypeChange(termType);
            if(intTerminalSelect != -1)
            {
                // In edit mode this runs after the selection, so the port stored in the matching
                // row replaces the default that the selection handler wrote.
                terminalWindowSet(intTerminalSelect, clientIp, clientMac);
            }else 
            {
                terminalWindowSet(termType, clientIp, clientMac);
            }
        }

        /// <summary>
        /// Builds cmbTypeTbl from two settings. With both on it holds the four ASM codes, an empty
        /// separator entry and the two GSC codes. With only TERM_TYPE_ASM it holds the four ASM
        /// codes; with only TERM_TYPE_GENETEC, the two GSC codes. Each code list and its label list
        /// must keep the same length and order.
        /// </summary>
        private void cmbtblRegist()
        {
            bool useASM = Settings.Default.TERM_TYPE_ASM;
            bool useGenetec = Settings.Default.TERM_TYPE_GENETEC;

            if ((useASM == true) && (useGenetec == true))
            {
                cmbTypeTbl = new string[2][] {
                                                new string[]{"970110000","970110001",TERM_DEFAULT_TYPE_MELBETEC,"300100002","","000052001",TERM_DEFAULT_TYPE_GSC}, 
                                                new string[]{Properties.Resources.msg5014, Properties.Resources.msg5013, Properties.Resources.msg5012, Properties.Resources.msg5031, "---------------------------", Properties.Resources.msg5023, Properties.Resources.msg5024}};
            }
            else if ((useASM == true) && (useGenetec == false))
            {
                cmbTypeTbl = new string[2][] {
                                                new string[]{"970110000","970110001",TERM_DEFAULT_TYPE_MELBETEC,"300100002"}, 
                                                new string[]{Properties.Resources.msg5014, Properties.Resources.msg5013, Properties.Resources.msg5012, Properties.Resources.msg5031}};
            }
            else 
            {
                if (useGenetec == true)
                {
                    cmbTypeTbl = new string[2][] {
                                                    new string[]{"000052001",TERM_DEFAULT_TYPE_GSC}, 
                                                    new string[]{Properties.Resources.msg5023, Properties.Resources.msg5024}};
                }
            }
        }

        private void cmbTerminalTypeInitialize()
        {
            // Only the label row goes into the combo; the matching code is looked up later by
            // SelectedIndex in cmbTypeTbl[0].
            string[] tblTerminalType = cmbTypeTbl[1];

            cmbTerminalType.Items.Clear();

            // Bind Data to S/C Type ComboBox
            foreach (String item in tblTerminalType)
            {
                cmbTerminalType.Items.Add(item);
            }
        }

        /// <summary>
        /// Selects the first entry in cmbTypeTbl[0] equal to type, or clears the selection with -1
        /// when nothing matches; setting SelectedIndex raises SelectionChanged when the index
        /// differs. The returned index lets callers choose between the two terminalWindowSet
        /// overloads.
        /// </summary>
        private int cmbTerminalTypeChange(string type)
        {
            int selIdx = -1;
            int idx = 0;
            foreach (string tblType in cmbTypeTbl[0])
            {
                if (tblType == type)
                {
                    selIdx = idx;
                    break;
                }
                idx++;
            }
            cmbTerminalType.SelectedIndex = selIdx;
            return selIdx;
        }

        private void ServerPageReDraw()
        {
            ViewControl.Instance.DoEvents();
        }

        /// <summary>
        /// Clears the MAC boxes, then fills them by one of three routes chosen from the selected
        /// type. TERM_ASM970 opens the MacGet dialog. Other types open MacSellect, which also
        /// writes back the chosen IP, when txtHost fails the IPv4 check; otherwise they look the
        /// MAC up from txtHost with macSearchSub. Every route splits the returned MAC into six
        /// two-character parts, so it needs at least twelve characters.
        /// </summary>
        private void btnMacSearch_Click(object sender, RoutedEventArgs e)
        {
            string mac = string.Empty;
            string ipa = string.Empty;
            txtMac1.Text = mac;
            txtMac2.Text = mac;
            txtMac3.Text = mac;
            txtMac4.Text = mac;
            txtMac5.Text = mac;
            txtMac6.Text = mac;

            // With no type selected the boxes stay cleared and nothing is searched.
            if (cmbTerminalType.SelectedIndex == -1)
            {
                return;
            }

            string str = cmbTypeTbl[0][cmbTerminalType.SelectedIndex];
            // For example, "970110000" becomes "970" + "000" + "000" = "970000000", which is
            // TERM_ASM970.
            string type = str.Substring(0, 3) + NOVERSION + str.Substring(DIVISION_BASE*3, 3);

            if (type == TERM_ASM970)
            {
                MacGet obj = new MacGet();
                obj.ShowDialog();
                if (obj._macGetStatus == (int)SearchStatus.OnSuccess)
                {
                    mac  = obj._macAddress;
                    txtMac1.Text = mac.Substring(0, 2);
                    txtMac2.Text = mac.Substring(2, 2);
                    txtMac3.Text = mac.Substring(4, 2);
                    txtMac4.Text = mac.Substring(6, 2);
                    txtMac5.Text = mac.Substring(8, 2);
                    txtMac6.Text = mac.Substring(10, 2);
                }
            }
            else
            {
                // MacSellect is started with two empty arguments and its result is used only when
                // _macGetStatus equals SearchStatus.OnSuccess.
                if (Utility.Instance.ipV4AddressCheck(txtHost.Text, false) == false)
                {
                    MacSellect obj = new MacSellect(string.Empty, string.Empty);
                    obj.ShowDialog();
                    if (obj._macGetStatus == (int)SearchStatus.OnSuccess)
                    {
                        mac  = obj._macAddress;
                        ipa = obj._ipAddress;
                        txtMac1.Text = mac.Substring(0, 2);
                        txtMac2.Text = mac.Substring(2, 2);
                        txtMac3.Text = mac.Substring(4, 2);
                        txtMac4.Text = mac.Substring(6, 2);
                        txtMac5.Text = mac.Substring(8, 2);
                        txtMac6.Text = mac.Substring(10, 2);
                        txtHost.Text = ipa;
                    }
                }
                else
                {
                    // macSearchSub blocks behind a modal wait window and returns an empty string
                    // on any failure, which is why the result is tested before splitting.
                    mac = macSearchSub(txtHost.Text);
                    if (mac != string.Empty)
                    {
                        txtMac1.Text = mac.Substring(0, 2);
                        txtMac2.Text = mac.Substring(2, 2);
                        txtMac3.Text = mac.Substring(4, 2);
                        txtMac4.Text = mac.Substring(6, 2);
                        txtMac5.Text = mac.Substring(8, 2);
                        txtMac6.Text = mac.Substring(10, 2);
                    }
                }
            }
        }

        /// <summary>
        /// The result is discarded here; only btnAddClose_Click uses it, to decide whether to
        /// close.
        /// </summary>
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            btnAdd_Click_Sub(sender, e);
        }

        /// <summary>
        /// Validates the selection, then inserts in add mode or updates in edit mode. No selection,
        /// or the separator entry, shows a warning and returns false. Types whose normalized code
        /// is TERM_ASC970 or TERM_GSCCENTER skip the six-box MAC check, since their MAC fields are
        /// hidden and empty. All other types need six two-character parts before the database is
        /// touched. Returns true only when the database call reports success.
        /// </summary>
        private bool btnAdd_Click_Sub(object sender, RoutedEventArgs e)
        {
            bool status = false;
            int idx = cmbTerminalType.SelectedIndex;
            string type = (idx == -1) ? string.Empty : cmbTypeTbl[0][idx];

            if (idx == -1 || type == "")
            {
                MessageBox.Show(Properties.Resources.dmsg5007, Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            else
            {
                // For example, "000052001" becomes "000000001", which equals TERM_GSCCENTER, so
                // the MAC check below is skipped.
                string str = type.Substring(0, 3) + NOVERSION + type.Substring(DIVISION_BASE*3, 3);

                if ((macAddressCheck() == false) && (str != TERM_ASC970) && (str != TERM_GSCCENTER))
                {
                    MessageBox.Show(Properties.Resources.dmsg5005, Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return status;
                }

                if (intTerminalMode != (int)TERM_MODE_EDIT)
                {
                    status = terminalSetToDB();
                    // The form is reset only in add mode after a save, so several terminals can be
                    // entered in a row. In edit mode the fields stay as entered.
                    if (status)
                    {
                        TerminalDispInit();
                    }
                }
                else
                {
                    status = terminalUpdateToDB();
                }
                if (status)
                {
                    // Static, so a caller can read it after ShowDialog returns. Once any save in
                    // this dialog succeeds it stays 0, even if a later save fails.
                    _status = 0;
                }
            }
            return status;
        }

        private void btnAddClose_Click(object sender, RoutedEventArgs e)
        {
            // The window closes only when the add or update succeeded.
            if (btnAdd_Click_Sub(sender, e))
            {
                Close();
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        /// <summary>
        /// Clears every input and reselects the default type: TERM_DEFAULT_TYPE_GSC when only the
        /// GSC setting is on, otherwise TERM_DEFAULT_TYPE_MELBETEC. If the default is already
        /// selected, SelectionChanged does not fire, so txtPort stays empty until
        /// terminalParameterCheck fills in the default at the next save.
        /// </summary>
        private void TerminalDispInit()
        {
            txtRemarks.Text = string.Empty;
            txtHost.Text = string.Empty;
            txtPort.Text = string.Empty;
            txtMac1.Text = string.Empty;
            txtMac2.Text = string.Empty;
            txtMac3.Text = string.Empty;
            txtMac4.Text = string.Empty;
            txtMac5.Text = string.Empty;
            txtMac6.Text = string.Empty;

            string type = TERM_DEFAULT_TYPE_MELBETEC;

            bool useASM = Settings.Default.TERM_TYPE_ASM;
            bool useGenetec = Settings.Default.TERM_TYPE_GENETEC;
            if ((useASM == false) && (useGenetec == true))
            {
                type = TERM_DEFAULT_TYPE_GSC;
            }

            // Same two-way path as the constructor; in add mode terminalWindowSet only adjusts
            // visibility and reads nothing from termtbl.
            intTerminalSelect = cmbTerminalTypeChange(type);
            if (intTerminalSelect != -1)
            {
                terminalWindowSet(intTerminalSelect, string.Empty, string.Empty);
            }
            else
            {
                terminalWindowSet(type, string.Empty, string.Empty);
            }
        }

        /// <summary>
        /// Maps a type code to the division value stored with the terminal. A first group other
        /// than "000" gives 3. For "000" the last group decides: "000" gives 3, "001" gives 0, and
        /// anything else keeps the starting value 1. Examples: "970110001" gives 3, "000052000"
        /// gives 3, "000052001" gives 0. The code needs at least nine characters or Substring
        /// throws.
        /// </summary>
        private int divisionGet(string type)
        {
            int division = 1;

            string str1 = type.Substring(0, 3);
            string str3 = type.Substring(DIVISION_BASE*3, 3);

            if (str1 == (string)GSC)
            {
                if (str3 == NOVERSION)
                {
                    division = 3;
                }
                else if (str3 == CENTER)      // GSC Center
                {
                    division = 0;
                }
            }
            else 
            {
                division = 3;
            }
            return division;
        }

        /// <summary>
        /// Checks the fields the selected type needs and returns false at the first failure.
        /// TERM_ASM970 and TERM_GSCDESK need a valid MAC; TERM_ASC970 and TERM_GSCCENTER need a
        /// valid IPv4 host; all other types need both. An empty port is not an error: the default
        /// is written to txtPort, but the port argument is a local copy, so callers must read
        /// txtPort.Text again. A type must be selected, since index -1 would throw.
        /// </summary>
        private bool terminalParameterCheck(string host, string port, string mac)
        {
            bool ret = false;
            int idx = cmbTerminalType.SelectedIndex;
            string type = cmbTypeTbl[0][idx];
            string str = type.Substring(0, 3) + NOVERSION + type.Substring(DIVISION_BASE*3, 3);
            if (str == TERM_ASM970 || str == TERM_GSCDESK)
            {
                if (Utility.Instance.macAddressCheck(mac, string.Empty, false) == false)
                {
                    return ret;
                }
            }
            else if (str == TERM_ASC970 || str == TERM_GSCCENTER)
            {
                if (Utility.Instance.ipV4AddressCheck(host, false) == false)
                {
                    return ret;
                }
                if (port == string.Empty)
                {
                    // For the IP-only types the default is TERM_PORT_GSC for the GSC center code
                    // and TERM_PORT_MELBETEC for the other.
                    port = TERM_PORT_MELBETEC;
                    if (str == TERM_GSCCENTER)
                    {
                        port = TERM_PORT_GSC;
                    }
                    txtPort.Text = port;
                }
            }
            else
            {
                if ((Utility.Instance.ipV4AddressCheck(host, false) == false) || (Utility.Instance.macAddressCheck(mac, string.Empty, false) == false))
                {
                    return ret;
                }
                if (port == string.Empty)
                {
                    port = TERM_PORT_MELBETEC;
                    txtPort.Text = port;
                }
            }
            return true;
        }

        /// <summary>
        /// Inserts the form as a new row in this order: validate and fill in the default port,
        /// reread the port, connect, insert, close. Each failure shows its own error and returns
        /// false. Once opened, the connection is closed on both the failure and the success path.
        /// dataState is always "0", and division comes from divisionGet of the full code.
        /// </summary>
        private bool terminalSetToDB()
        {
            bool ret = false;
            string errMessage = string.Empty;
            string mac = macAddressCombine();
            string host = txtHost.Text;
            string port = txtPort.Text;

            if (terminalParameterCheck(host, port, mac) == false)
            {
                MessageBox.Show(Properties.Resources.dmsg5006, Properties.Resources.dmsg0040, MessageBoxButton.OK, MessageBoxImage.Error);
                return ret;
            }

            // Picks up a default port that terminalParameterCheck may have written into txtPort;
            // the local copy is still empty at this point.
            port = txtPort.Text;

            Npgsql.NpgsqlConnection conn = null;
            if (DbConnect.Instance.ConnectPostgre(strBrIpAddress, "BRK", ref conn, true) == false)
            {
                MessageBox.Show(Properties.Resources.dmsg0201, Properties.Resources.dmsg0040, MessageBoxButton.OK, MessageBoxImage.Error);
                return ret;
            }

            string remarks = txtRemarks.Text;
            string dataState = "0";

            int idx = cmbTerminalType.SelectedIndex;
            string type = cmbTypeTbl[0][idx];
            // The full code, version group included, is stored as the type; divisionGet reads only
            // its first and last groups.
            string division = divisionGet(type).ToString();

            if (DbTerminalInfo.Instance.terminalInfoInsert(conn, type, mac, remarks, host, port, division, dataState, ref errMessage) == false)
            {
                DbConnect.Instance.ClosePostgre(conn);
                MessageBox.Show(errMessage, Properties.Resources.dmsg0040, MessageBoxButton.OK, MessageBoxImage.Error);
                return ret;
            }
            DbConnect.Instance.ClosePostgre(conn);

            MessageBox.Show(Properties.Resources.dmsg0102, Properties.Resources.dmsg0010, MessageBoxButton.OK, MessageBoxImage.Information);
            ret = true;
            return ret;

        }

        /// <summary>
        /// Same flow as terminalSetToDB, but updates the row identified by seqTerminal, which
        /// terminalInfoSet set when the dialog opened. After terminalParameterCheck it repeats the
        /// per-type checks on its own local port. That repeat is where the local port gets its
        /// default, since txtPort is not read back here.
        /// </summary>
        private bool terminalUpdateToDB()
        {
            bool ret = false;
            string errMessage = string.Empty;
            string mac = macAddressCombine();
            string host = txtHost.Text;
            string port = txtPort.Text;

            if (terminalParameterCheck(host, port, mac) == false)
            {
                MessageBox.Show(Properties.Resources.dmsg5006, Properties.Resources.dmsg0040, MessageBoxButton.OK, MessageBoxImage.Error);
                return ret;
            }

            int idx = cmbTerminalType.SelectedIndex;
            string type = cmbTypeTbl[0][idx];
            string str = type.Substring(0, 3) + NOVERSION + type.Substring(DIVISION_BASE*3, 3);
            if (str == TERM_ASM970 || str == TERM_GSCDESK)
            {
                if (Utility.Instance.macAddressCheck(mac, string.Empty, false) == false)
                {
                    return ret;
                }
            }
            else if (str == TERM_ASC970 || str == TERM_GSCCENTER)
            {
                if (Utility.Instance.ipV4AddressCheck(host, false) == false)
                {
                    return ret;
                }
                if (port == string.Empty)
                {
                    port = TERM_PORT_MELBETEC;
                    // In this branch str is never TERM_GSCCENTER, so the GSC port is never chosen
                    // here and the default stays TERM_PORT_MELBETEC.
                    if (str == TERM_GSCCENTER)
                    {
                        port = TERM_PORT_GSC;
                    }
                    txtPort.Text = port;
                }
            }
            else
            {
                if ((Utility.Instance.ipV4AddressCheck(host, false) == false) || (Utility.Instance.macAddressCheck(mac, string.Empty, false) == false))
                {
                    return ret;
                }
                if (port == string.Empty)
                {
                    port = TERM_PORT_MELBETEC;
                    if (str == TERM_GSCCENTER)
                    {
                        port = TERM_PORT_GSC;
                    }
                    txtPort.Text = port;
                }
            }

            Npgsql.NpgsqlConnection conn = null;
            if (DbConnect.Instance.ConnectPostgre(strBrIpAddress, "BRK", ref conn, true) == false)
            {
                MessageBox.Show(Properties.Resources.dmsg0201, Properties.Resources.dmsg0040, MessageBoxButton.OK, MessageBoxImage.Error);
                return ret;
            }

            string remarks = txtRemarks.Text;
            string dataState = "0";
            // Same division rule as the insert path.
            int statemtnIndex = divisionGet(type);
            string division = statemtnIndex.ToString();

            // seqTerminal is -1 when no row of termtbl matched the client when the dialog opened.
            if (DbTerminalInfo.Instance.terminalInfoUpdate(conn, type, mac, remarks, host, port, division, dataState, seqTerminal, ref errMessage) == false)
            {
                DbConnect.Instance.ClosePostgre(conn);
                MessageBox.Show(errMessage, Properties.Resources.dmsg0040, MessageBoxButton.OK, MessageBoxImage.Error);
                return ret;
            }

            DbConnect.Instance.ClosePostgre(conn);

            MessageBox.Show(Properties.Resources.dmsg0104, Properties.Resources.dmsg0010, MessageBoxButton.OK, MessageBoxImage.Information);
            ret = true;

            return ret;
        }

        /// <summary>
        /// Handles a change of type, whether by the user or by code, once the mode is set. Picking
        /// the separator clears the selection, which raises this handler again with index -1, and
        /// that call returns at once. Otherwise the port is reset to the default for the code's
        /// first group, TERM_PORT_GSC for "000" and TERM_PORT_MELBETEC otherwise, overwriting what
        /// was typed. Field visibility then follows the new type.
        /// </summary>
        private void cmbTerminalType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int selIdx;

            selIdx = cmbTerminalType.SelectedIndex;
            if (intTerminalMode == -1 || selIdx == -1)
            {
                return;
            }
            string strType = cmbTypeTbl[0][selIdx];
            if (strType == string.Empty)
            {
                cmbTerminalType.SelectedIndex = -1;
                return;
            }
            string division = strType.Substring(0, 3);
            if (division == GSC)
            {
                txtPort.Text = TERM_PORT_GSC;
            }
            else
            {
                txtPort.Text = TERM_PORT_MELBETEC;
            }

            terminalWindowDisp(selIdx);
        }

        /// <summary>
        /// Shows the fields for the combo entry at selIdx and, only in edit mode, loads the
        /// matching row from termtbl.
        /// </summary>
        private void terminalWindowSet(int selIdx, string clientIp, string clientMac)
        {
            terminalWindowDisp(selIdx);
            if (intTerminalMode == (int)TERM_MODE_EDIT)
            {
                terminalInfoSet(selIdx, clientIp, clientMac);
            }
        }

        private void terminalInfoSet(int selIdx, string clientIp,string clientMac)
        {
            string type = cmbTypeTbl[0][selIdx];
            terminalInfoSet(type, clientIp, clientMac);
        }

        /// <summary>
        /// The separator entry, with an empty code, clears the selection and intTerminalSelect
        /// instead of changing visibility. It must be caught here, because the nine-character
        /// parsing in the other overload would throw on an empty string.
        /// </summary>
        private void terminalWindowDisp(int idx)
        {
            string type = cmbTypeTbl[0][idx];
            if (type == "")
            {
                idx = -1;
                cmbTerminalType.SelectedIndex = idx;
                intTerminalSelect = idx;
                return;
            }
            terminalWindowDisp(idx, type);
        }

        /// <summary>
        /// Used when the type is not in the combo table: visibility is set from the code with index
        /// -1, and in edit mode the row is still loaded by code.
        /// </summary>
        private void terminalWindowSet(string type, string clientIp, string clientMac)
        {
            terminalWindowDisp(-1, type);
            if (intTerminalMode == (int)TERM_MODE_EDIT)
            {
                terminalInfoSet(type, clientIp, clientMac);
            }
        }

        /// <summary>
        /// Scans termtbl for the first row whose Type equals type and that matches the client,
        /// copying its values into the form and its Seq into seqTerminal. TERM_ASM200 and
        /// TERM_ASM300 rows match when either the IP or the MAC equals the client's. IP-only types
        /// match on IP; MAC-only types match on MAC and set only remarks and MAC. Other rows are
        /// passed over, leaving the form and seqTerminal unchanged. The casts assume Type, Host,
        /// Mac, Remarks and Port are strings and Seq is an int.
        /// </summary>
        private void terminalInfoSet(string type, string clientIp, string clientMac)
        {
            string tType;
            string str, host, port, mac, remarks;

            foreach (DataRow dr in termtbl.Rows)
            {
                tType = (string)dr["Type"];
                if (type == tType)
                {
                    str = tType.Substring(0, 3) + NOVERSION + tType.Substring(DIVISION_BASE*3, 3);
                    if (str == TERM_ASM200 || str == TERM_ASM300)
                    {
                        host = (string)dr["Host"];
                        port = TERM_PORT_MELBETEC;
                        mac = (string)dr["Mac"];
                        // The row is skipped only when both checks fail, so a row whose MAC
                        // matches is taken even when its host differs from clientIp.
                        if (Utility.Instance.ipV4AddressSameCheck(clientIp, host) == false &&  mac != clientMac)
                        {
                            continue;
                        }
                        else
                        {
                            seqTerminal = (int)dr["Seq"];
                            remarks = (string)dr["Remarks"];
                            // The row's stored Port replaces the default assigned above.
                            port = (string)dr["Port"];
                            txtRemarks.Text = remarks;
                            txtHost.Text = host;
                            txtPort.Text = port;
                            macAddressSet(mac);
                            break;
                        }
                    }
                    else if (str == TERM_ASC970 || str == TERM_GSCCENTER)
                    {
                        host = (string)dr["Host"];
                        port = TERM_PORT_MELBETEC;
                        if (str == TERM_GSCCENTER)
                        {
                            port = TERM_PORT_GSC;
                        }
                        if (Utility.Instance.ipV4AddressSameCheck(clientIp, host) == false)
                        {
                            continue;
                        }
                        else
                        {
                            seqTerminal = (int)dr["Seq"];
                            remarks = (string)dr["Remarks"];
                            port = (string)dr["Port"];
                            txtRemarks.Text = remarks;
                            txtHost.Text = host;
                            txtPort.Text = port;
                            break;
                        }
                    }
                    else if (str == TERM_ASM970 || str == TERM_GSCDESK)
                    {
                        mac  = (string)dr["Mac"];
                        // A plain string comparison, so clientMac must match the stored text
                        // exactly, including letter case.
                        if (mac == clientMac)
                        {
                            seqTerminal = (int)dr["Seq"];
                            remarks = (string)dr["Remarks"];
                            txtRemarks.Text = remarks;
                            macAddressSet(mac);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets which of the IP, port and MAC groups are visible for the normalized code and
        /// records idx in intTerminalSelect. ASM200 and ASM300 show all three groups. ASC970 and
        /// GSC center show IP and port. ASM970 and GSC desk show only MAC. An unknown code changes
        /// nothing, leaving the previous layout and intTerminalSelect.
        /// </summary>
        private void terminalWindowDisp(int idx, string type) 
        {
            string str = type.Substring(0, 3) + NOVERSION + type.Substring(DIVISION_BASE*3, 3);
            switch (str)
            {
                case TERM_ASM200:
                case TERM_ASM300:
                    intTerminalSelect = idx;
                    terminalIpDisp(true);
                    terminalPortDisp(true);
                    terminalMacDisp(true);
                    break;
                case TERM_ASC970:
                    intTerminalSelect = idx;
                    terminalIpDisp(true);
                    terminalPortDisp(true);
                    terminalMacDisp(false);
                    break;
                case TERM_ASM970:
                    intTerminalSelect = idx;
                    terminalIpDisp(false);
                    terminalPortDisp(false);
                    terminalMacDisp(true);
                    break;
                case TERM_GSCDESK:
                    intTerminalSelect = idx;
                    terminalIpDisp(false);
                    terminalPortDisp(false);
                    terminalMacDisp(true);
                    break;
                case TERM_GSCCENTER:
                    intTerminalSelect = idx;
                    terminalIpDisp(true);
                    terminalPortDisp(true);
                    terminalMacDisp(false);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Hiding also clears txtHost, so a type without an IP field saves an empty host.
        /// </summary>
        private void terminalIpDisp(bool disp)
        {
            if (disp == true)
            {
                lblIpAddress.Visibility = Visibility.Visible;
                txtHost.Visibility = Visibility.Visible;
            }
            else
            {
                lblIpAddress.Visibility = Visibility.Hidden;
                txtHost.Visibility = Visibility.Hidden;
                txtHost.Text = string.Empty;
            }

        }

        /// <summary>
        /// Unlike the IP and MAC helpers, hiding keeps txtPort's text, so the port is still passed
        /// to the database for MAC-only types.
        /// </summary>
        private void terminalPortDisp(bool disp)
        {
            if (disp == true)
            {
                lblPort.Visibility = Visibility.Visible;
                txtPort.Visibility = Visibility.Visible;
            }
            else
            {
                lblPort.Visibility = Visibility.Hidden;
                txtPort.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Toggles the MAC caption, the five lblMac labels, the six boxes and the search button
        /// together. Hiding clears the boxes, so macAddressCombine then returns an empty string.
        /// </summary>
        private void terminalMacDisp(bool disp)
        {
            if (disp == true)
            {
                lblMacAddress.Visibility = Visibility.Visible;
                lblMac1.Visibility = Visibility.Visible;
                lblMac2.Visibility = Visibility.Visible;
                lblMac3.Visibility = Visibility.Visible;
                lblMac4.Visibility = Visibility.Visible;
                lblMac5.Visibility = Visibility.Visible;
                txtMac1.Visibility = Visibility.Visible;
                txtMac2.Visibility = Visibility.Visible;
                txtMac3.Visibility = Visibility.Visible;
                txtMac4.Visibility = Visibility.Visible;
                txtMac5.Visibility = Visibility.Visible;
                txtMac6.Visibility = Visibility.Visible;
                btnMacSearch.Visibility = Visibility.Visible;
            }
            else
            {
                lblMacAddress.Visibility = Visibility.Hidden;
                lblMac1.Visibility = Visibility.Hidden;
                lblMac2.Visibility = Visibility.Hidden;
                lblMac3.Visibility = Visibility.Hidden;
                lblMac4.Visibility = Visibility.Hidden;
                lblMac5.Visibility = Visibility.Hidden;
                txtMac1.Visibility = Visibility.Hidden;
                txtMac2.Visibility = Visibility.Hidden;
                txtMac3.Visibility = Visibility.Hidden;
                txtMac4.Visibility = Visibility.Hidden;
                txtMac5.Visibility = Visibility.Hidden;
                txtMac6.Visibility = Visibility.Hidden;
                txtMac1.Text = string.Empty;
                txtMac2.Text = string.Empty;
                txtMac3.Text = string.Empty;
                txtMac4.Text = string.Empty;
                txtMac5.Text = string.Empty;
                txtMac6.Text = string.Empty;
                btnMacSearch.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// TextChanged handler whose focus chain runs from txtMac1 to txtMac6. The text is cut to
        /// two characters and passed through charCheck16. When that changes it, the new text is
        /// assigned and the caret moves back by the number of characters removed. Example: pasting
        /// "A1B" with the caret at 3 cuts the text to "A1"; if charCheck16 keeps it, the caret goes
        /// to 3 − (3 − 2) = 2. Assigning Text raises this handler again for the new value.
        /// </summary>
        private void txt_Changed(object sender, TextChangedEventArgs  e)
        {
            string text;
            TextBox tb = (TextBox)sender;
            if (string.IsNullOrEmpty(tb.Text) == false)
            {
                string chkText = charCheck2(tb.Text);
                if (string.IsNullOrEmpty(chkText) == false)
                {
                    if (tb.Text != chkText)
                    {
                        int caret = tb.CaretIndex;
                        caret -= (tb.Text.Length - chkText.Length);
 
                        tb.Text = chkText;
 
                        tb.CaretIndex = caret;
                    }
                }
                else
                {
                    // When charCheck16 returns null or empty, the box takes that value, so
                    // rejected input disappears.
                    tb.Text = chkText;
                }

                text = chkText;
                if (text != null)
                {
                    // Once a box holds two characters, focus moves to the next box; txtMac6 has no
                    // next box.
                    if (text.Length == DIVISION_BASE)
                    {
                        if (tb == txtMac1)
                        {
                            txtMac2.Focus();
                        }
                        else if (tb == txtMac2)
                        {
                            txtMac3.Focus();
                        }
                        else if (tb == txtMac3)
                        {
                            txtMac4.Focus();
                        }
                        else if (tb == txtMac4)
                        {
                            txtMac5.Focus();
                        }
                        else if (tb == txtMac5)
                        {
                            txtMac6.Focus();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keeps at most DIVISION_BASE leading characters, then lets Utility.charCheck16 filter
        /// them; for example "ABC" is cut to "AB" before filtering.
        /// </summary>
        private string charCheck2(string input)
        {
            string text;

            if (input.Length > DIVISION_BASE)
            {
                text = input.Substring(0, DIVISION_BASE);
            }
            else
            {
                text = input;
            }

            return Utility.Instance.charCheck16(text);
        }

        /// <summary>
        /// True only when all six boxes hold exactly two characters. Their content is not checked
        /// here; the joined value is checked in terminalParameterCheck.
        /// </summary>
        private bool macAddressCheck()
        {
            bool ret = false;

            if (!string.IsNullOrEmpty(txtMac1.Text) && txtMac1.Text.Length == DIVISION_BASE &&
                !string.IsNullOrEmpty(txtMac2.Text) && txtMac2.Text.Length == DIVISION_BASE &&
                !string.IsNullOrEmpty(txtMac3.Text) && txtMac3.Text.Length == DIVISION_BASE &&
                !string.IsNullOrEmpty(txtMac4.Text) && txtMac4.Text.Length == DIVISION_BASE &&
                !string.IsNullOrEmpty(txtMac5.Text) && txtMac5.Text.Length == DIVISION_BASE &&
                !string.IsNullOrEmpty(txtMac6.Text) && txtMac6.Text.Length == DIVISION_BASE)
            {
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// Joins the six boxes without separators, e.g. "AA","BB","CC","DD","EE","FF" gives
        /// "AABBCCDDEEFF"; empty boxes shorten the result.
        /// </summary>
        private string macAddressCombine()
        {
            string mac = txtMac1.Text + txtMac2.Text + txtMac3.Text + txtMac4.Text + txtMac5.Text + txtMac6.Text;
            return mac;
        }

        /// <summary>
        /// Splits a stored MAC into six two-character parts; it needs at least twelve characters or
        /// Substring throws ArgumentOutOfRangeException.
        /// </summary>
        private void macAddressSet(string mac)
        {
            txtMac1.Text = mac.Substring(0, 2);
            txtMac2.Text = mac.Substring(2, 2);
            txtMac3.Text = mac.Substring(4, 2);
            txtMac4.Text = mac.Substring(6, 2);
            txtMac5.Text = mac.Substring(8, 2);
            txtMac6.Text = mac.Substring(10, 2);

        }

        /// <summary>
        /// Looks up the MAC for ipa on a worker thread and returns it as text, or an empty string
        /// when the address is rejected or the lookup fails. The worker receives pArgs, an array
        /// shared by reference: it writes the bytes to pArgs[1] on success and the exception text
        /// to pArgs[2] on failure. waitDispOn blocks in ShowDialog until the worker closes the wait
        /// window, so the reads below run only after the worker has finished.
        /// </summary>
        private string macSearchSub(string ipa)
        {
            byte[] ipByte = new byte[4];
            byte[] macByte = new byte[6];
            string macError = string.Empty;
            string mac = string.Empty;

            // Both checks must pass: the one-argument IPv4 check and parsing into four bytes.
            if (Utility.Instance.ipV4AddressCheck(ipa) == false || ParseAddress.Instance.ipAddressGet(ipa, ref ipByte) == false)
            {
                return mac;
            }

            object[] pArgs = { ipa, macByte, macError };
            thread = new Thread(new ParameterizedThreadStart(macSearchExecute));
            thread.Start(pArgs);

            waitDispOn(Properties.Resources.msg0202);

            macByte = (byte[])pArgs[1];
            macError = (string)pArgs[2];

            
            // Success is decided by threadStatus, not pArgs[1], because after a failure pArgs[1]
            // still holds the initial zero-filled array.
            if (threadStatus == true)
            {
                ParseAddress.Instance.macAddressSet(macByte, ref mac);
            }
            else
            {
                System.Console.WriteLine("MAC address Cannot get!!");
            }

            thread = null;
            return mac;
        }

        /// <summary>
        /// Runs on the worker thread. Success needs a byte array that ParseAddress.macAddressSet
        /// converts and whose text is not "000000000000"; only then are the bytes stored and
        /// threadStatus set to true. An exception is caught and its message stored in pArgs[2]. In
        /// every case the wait window is closed at the end, which releases macSearchSub.
        /// </summary>
        private void macSearchExecute(object args)
        {
            object[] pArgs = (object[])args;            
            string ipa = (string)pArgs[0];
            byte[] macByte = (byte[])pArgs[1];
            string macError = string.Empty;

            // Reset before the try, so a failed lookup leaves it false even after an earlier
            // successful search.
            threadStatus = false;

            try
            {
                macByte = TELRARA900UtilityTool.Utility.MacGet.Instance.getMacAddress(ipa);
                string mac = string.Empty;
                if (ParseAddress.Instance.macAddressSet(macByte, ref mac) == true && mac != "000000000000")
                {
                    pArgs[1] = (byte[])macByte;
                    threadStatus = true;
                }
            }
            catch (System.Exception ex)
            {
                macError = ex.Message;
                pArgs[2] = (string)macError;
            }

            // Wait Message End
            waitDispOffByThread();
        }

        /// <summary>
        /// Holds the calling UI thread in ShowDialog's modal loop until waitDispOff closes the
        /// window; that loop still processes the worker's Dispatcher.Invoke call.
        /// </summary>
        private void waitDispOn(string msg)
        {
            MessageProc = new ProcessMessageWindow(msg);
            MessageProc.ShowDialog();
        }

        /// <summary>
        /// Called from the worker. Dispatcher.Invoke runs waitDispOff on the UI thread and waits
        /// for it; any exception is written to the console and swallowed.
        /// </summary>
        private void waitDispOffByThread()
        {
            try
            {
                this.Dispatcher.Invoke(new messageDelegate(waitDispOff));
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine("waitDispOffByThread: " + ex.Message);
            }
        }

        /// <summary>
        /// Any exception while closing is written to the console and swallowed.
        /// </summary>
        private void waitDispOff()
        {
            try
            {
                MessageProc.Close();
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine("waitDispOff: " + ex.Message);
            }
        }        
    }
}
