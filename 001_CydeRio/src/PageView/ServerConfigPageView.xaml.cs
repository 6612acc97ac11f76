using System;
using System.Data;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;
using Npgsql;

using CydeRio.MapView;
using CydeRio.SubWindows;
using CydeRio.UserControls;
using CydeRio.Utilities.DataBaseUnit;
using CydeRio.Utilities.DataTableUnit;
using CydeRio.Utilities.KMSUnit;

namespace CydeRio.PageView
{
    /// <summary>
    /// ServerConfigPageView.xaml の相互作用ロジック
    /// The server chosen in UCServerSelect is the broker: its BRK tables make the system tree, the
    /// panel of the selected node shows it, and Add / Edit open the dialogs with the tables and
    /// reload them afterwards.
    /// </summary>
    public partial class ServerConfigPageView : UserControl
    {
        /// <summary>
        /// The last argument of FaceMatchAdd, CameraAdd and TerminalAdd chooses between adding a
        /// new entry and editing an existing one.
        /// </summary>
        private const int MODE_ADD = 0;
        private const int MODE_EDIT = 1;
        /// <summary>
        /// The type a new terminal starts with, as in TerminalAdd (ASM200 V3 P2P).
        /// </summary>
        private const string TERM_DEFAULT_TYPE = "200320002";

        /// <summary>
        /// These tables are created once and refilled in place by systemTableLoad, so the panels
        /// bound to their DefaultView keep pointing at the same tables.
        /// </summary>
        private DataTable nodeTable = new DataTable();
        private DataTable cameraInfoTable = new DataTable();
        private DataTable terminalTable = new DataTable();
        private DataTable nodeErrorTable = new DataTable();

        private string strBrkIpAddress = string.Empty;
        /// <summary>
        /// The broker's address as BRK registers it (its NodeType 0 row), which the dialogs look it up by.
        /// </summary>
        private string strBrkNodeIpAddress = string.Empty;
        private string strBrkMacAddress = string.Empty;
        private string strFmMacAddress = string.Empty;

        /// <summary>
        /// Server list: item 0 opens ManualInput, then this PC's IPv4 addresses; the first is
        /// selected and Connect loads it.
        /// </summary>
        public ServerConfigPageView()
        {
            InitializeComponent();
            // Columns must exist before systemTableLoad adds rows, and this runs once because
            // adding a column name a second time throws DuplicateNameException.
            DtSystemTable.Instance.systemTableRegist(nodeTable, cameraInfoTable, terminalTable);
            DtNodeErrorTable.Instance.nodeErrorTableRegist(nodeErrorTable);

            ComboBox cbx = ucServerSelect.cbxServerSel;
            // Item 0 opens ManualInput and is never a server address, so ConnectServer only acts
            // on index 1 and above.
            cbx.Items.Add(Properties.Resources.msg0134);
            foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (adapter.OperationalStatus == OperationalStatus.Up)
                {
                    foreach (UnicastIPAddressInformation info in adapter.GetIPProperties().UnicastAddresses)
                    {
                        if (info.Address.AddressFamily == AddressFamily.InterNetwork)
                        {
                            cbx.Items.Add(info.Address.ToString());
                        }
                    }
                }
            }
            // If no adapter is up with an IPv4 address, nothing is selected and nothing loads
            // until the user picks or types a server.
            if (cbx.Items.Count > 1)
            {
                cbx.SelectedIndex = 1;
            }
        }

        private void ucServerSelect_ConnectServer(object sender, RoutedEventArgs e)
        {
            // Index 0 is ManualInput and -1 means nothing is selected, so neither one starts a
            // load.
            if (ucServerSelect.cbxServerSel.SelectedIndex < 1)
            {
                return;
            }
            strBrkIpAddress = ucServerSelect.cbxServerSel.SelectedItem.ToString();
            systemDataReload();
        }

        /// <summary>
        /// Reads the tables from BRK and rebuilds the tree; no node is selected afterwards.
        /// </summary>
        private void systemDataReload()
        {
            string emsg = string.Empty;
            // Even when loading fails, the tree is rebuilt from whatever the tables hold, which is
            // empty after a failed connection.
            if (!DtSystemTable.Instance.systemTableLoad(strBrkIpAddress, nodeTable, cameraInfoTable, terminalTable, ref strBrkMacAddress, ref emsg))
            {
                MessageBox.Show(emsg, Properties.Resources.dmsg0040, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            // NodeType 0 is the broker row; without one, the address that was connected to stands
            // in as the broker's address.
            DataRow[] brkRows = nodeTable.Select("NodeType = 0");
            strBrkNodeIpAddress = (brkRows.Length > 0) ? (string)brkRows[0]["IPA"] : strBrkIpAddress;
            ucSystemTreeView.treeViewSet(nodeTable, cameraInfoTable, terminalTable);
            nodePanelSet();
        }

        private void ucSystemTreeView_TreeViewSelect(object sender, RoutedEventArgs e)
        {
            nodePanelSet();
        }

        /// <summary>
        /// Shows the panel of the selected node's kind, filled from its row.
        /// </summary>
        private void nodePanelSet()
        {
            MappingNodeTreeItem node = ucSystemTreeView.SelectedNode;
            // When nothing is selected, -1 hides every panel and matches no case.
            int kind = (node == null) ? -1 : node.NodeKind;
            ucBroker.Visibility = (kind == 0) ? Visibility.Visible : Visibility.Collapsed;
            ucFm.Visibility = (kind == 1) ? Visibility.Visible : Visibility.Collapsed;
            ucCamera.Visibility = (kind == 2) ? Visibility.Visible : Visibility.Collapsed;
            ucTerminal.Visibility = (kind == 3) ? Visibility.Visible : Visibility.Collapsed;
            ucClient.Visibility = (kind == 4) ? Visibility.Visible : Visibility.Collapsed;
            switch (kind)
            {
                case 0:
                    nodeInfoSet(ucBroker.ucNodeInfo, node, strBrkMacAddress);
                    ucBroker.LViewNodeList.DisplayMemberPath = "IPA";
                    ucBroker.LViewNodeList.ItemsSource = nodeTable.DefaultView;
                    ucBroker.LViewCameraList.DisplayMemberPath = "CamIpa";
                    ucBroker.LViewCameraList.ItemsSource = cameraInfoTable.DefaultView;
                    break;
                case 1:
                    // This is cleared first so that a failed connection shows an empty MAC instead
                    // of the previously shown server's MAC.
                    strFmMacAddress = string.Empty;
                    NpgsqlConnection conn = null;
                    // The face match server's MAC comes from that server's own OMM database, not
                    // from BRK.
                    if (DbConnect.Instance.ConnectPostgre(node.NodeIPA, "OMM", ref conn, true))
                    {
                        DbParameterInfo.Instance.macAddressGetFromDb(conn, ref strFmMacAddress);
                        DbConnect.Instance.ClosePostgre(conn);
                    }
                    nodeInfoSet(ucFm.ucNodeInfo, node, strFmMacAddress);
                    ucFm.LViewAssignCameraList.DisplayMemberPath = "CamIpa";
                    // This shows only the cameras whose AliveId is this server's, sorted by
                    // CamIpa; unlinked cameras carry -1 and never appear.
                    ucFm.LViewAssignCameraList.ItemsSource = new DataView(cameraInfoTable, "AliveId = " + node.NodeAliveId, "CamIpa", DataViewRowState.CurrentRows);
                    break;
                case 2:
                    // The camera node's IPA must match a CamIpa row, because cameraRowGet takes
                    // element [0] of the result.
                    DataRow cRow = cameraRowGet(node);
                    ucCamera.tbkCameraIPA.Text = (string)cRow["CamIpa"];
                    ucCamera.tbkCameraPort.Text = (string)cRow["CamPort"];
                    ucCamera.tbkUser.Text = (string)cRow["CamUser"];
                    ucCamera.txtPassword.Password = (string)cRow["CamPass"];
                    ucCamera.tbkGetMacAddr.Text = (string)cRow["Mac"];
                    ucCamera.tbkGuid.Text = (string)cRow["Guid"];
                    break;
                case 3:
                    ucTerminal.LViewTerminalList.DisplayMemberPath = "Remarks";
                    ucTerminal.LViewTerminalList.ItemsSource = terminalTable.DefaultView;
                    break;
                case 4:
                    // For a terminal node, NodeAliveId holds that terminal's Seq.
                    DataRow tRow = terminalTable.Select("Seq = " + node.NodeAliveId)[0];
                    ucClient.ucTerminalInfo.txtTerminalType.Text = DtTerminalInfo.Instance.terminalTypeToItem((string)tRow["Type"]);
                    ucClient.ucTerminalInfo.txtRemarks.Text = (string)tRow["Remarks"];
                    ucClient.ucTerminalInfo.txtIpAddress.Text = (string)tRow["Host"];
                    ucClient.ucTerminalInfo.txtPortNo.Text = (string)tRow["Port"];
                    ucClient.ucTerminalInfo.txtMac.Text = (string)tRow["Mac"];
                    break;
            }
        }

        private void nodeInfoSet(UCFmNodeInformation info, MappingNodeTreeItem node, string mac)
        {
            DataRow nRow = nodeTable.Select("AliveID = " + node.NodeAliveId)[0];
            info.tbkNode.Text = nRow["NodeTypeNo"].ToString();
            info.tbkIpAddress.Text = (string)nRow["IPA"];
            info.tbkPortNo.Text = (string)nRow["Port"];
            info.tbkMac.Text = mac;
        }

        private DataRow cameraRowGet(MappingNodeTreeItem node)
        {
            return cameraInfoTable.Select("CamIpa = '" + node.NodeIPA + "'")[0];
        }

        /// <summary>
        /// Add on the broker registers a face match server, on a face match server a camera linked
        /// to it, on the terminal group a terminal; ServerCheck's limits come first.
        /// </summary>
        private void ucSystemTreeView_TreeViewAdd(object sender, RoutedEventArgs e)
        {
            MappingNodeTreeItem node = ucSystemTreeView.SelectedNode;
            string emsg = string.Empty;
            int kind = (node == null) ? -1 : node.NodeKind;
            // ServerCheck runs only for the matching kind; when it refuses, it fills emsg and
            // control falls to the else branch, which shows that message.
            if (kind == 0 && ServerCheck.Instance.faceMatchServerNumberCheck(nodeTable, ref emsg))
            {
                new FaceMatchAdd(nodeTable, cameraInfoTable, nodeErrorTable, strBrkNodeIpAddress, strBrkMacAddress,
                                 string.Empty, string.Empty, MODE_ADD).ShowDialog();
            }
            else if (kind == 1 && ServerCheck.Instance.RegistCameraNumberCheck(nodeTable, cameraInfoTable, null, node.NodeIPA, ref emsg))
            {
                // Clone gives an empty table with the camera columns, so the dialog starts with no
                // camera row, and -1 stands for no CamInfoId.
                new CameraAdd(nodeTable, cameraInfoTable.Clone(), cameraInfoTable, strBrkNodeIpAddress, node.NodeIPA,
                              string.Empty, string.Empty, -1, false, string.Empty, false, false, MODE_ADD).ShowDialog();
            }
            else if (kind == 3)
            {
                new TerminalAdd(terminalTable, strBrkNodeIpAddress, TERM_DEFAULT_TYPE, string.Empty, string.Empty, MODE_ADD).ShowDialog();
            }
            else
            {
                // Kinds with no Add, or no selection, leave emsg empty, so this returns silently
                // without reloading.
                if (emsg != string.Empty)
                {
                    MessageBox.Show(emsg, Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Warning);
                }
                return;
            }
            // ShowDialog blocks until the dialog closes, so the reload sees whatever the dialog
            // saved, and it happens even if the dialog was cancelled.
            systemDataReload();
        }

        /// <summary>
        /// Delete on a terminal flags its terminal_info row: by MAC, or by host for the kinds stored
        /// without one. The code holds no delete for the other nodes.
        /// </summary>
        private void ucSystemTreeView_TreeViewDelete(object sender, RoutedEventArgs e)
        {
            MappingNodeTreeItem node = ucSystemTreeView.SelectedNode;
            // Only kind 4, a single terminal, can be deleted here.
            if (node == null || node.NodeKind != 4)
            {
                return;
            }
            DataRow tRow = terminalTable.Select("Seq = " + node.NodeAliveId)[0];
            string emsg = string.Empty;
            NpgsqlConnection conn = null;
            if (!DbConnect.Instance.ConnectPostgre(strBrkIpAddress, "BRK", ref conn, true))
            {
                MessageBox.Show(Properties.Resources.dmsg0201, Properties.Resources.dmsg0040, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // Convert.ToString in systemTableLoad turns a NULL MAC into an empty string, so those
            // rows are deleted by host.
            bool ret = ((string)tRow["Mac"] == string.Empty)
                ? DbTerminalInfo.Instance.terminalInfoDeleteByIp(conn, (string)tRow["Type"], (string)tRow["Host"], ref emsg)
                : DbTerminalInfo.Instance.terminalInfoDelete(conn, (string)tRow["Type"], (string)tRow["Mac"], ref emsg);
            // The connection is closed before any message box, so it is not held open while the
            // user reads the message.
            DbConnect.Instance.ClosePostgre(conn);
            if (!ret)
            {
                MessageBox.Show(emsg, Properties.Resources.dmsg0040, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            systemDataReload();
        }

        private void ucBroker_BrokerEdit(object sender, RoutedEventArgs e)
        {
            new BrokerUpdate(nodeTable, cameraInfoTable, nodeErrorTable, strBrkNodeIpAddress, strBrkMacAddress).ShowDialog();
            systemDataReload();
        }

        private void ucFm_FaceMatchEdit(object sender, RoutedEventArgs e)
        {
            // strFmMacAddress is the value nodePanelSet read when this server's panel was shown.
            new FaceMatchAdd(nodeTable, cameraInfoTable, nodeErrorTable, strBrkNodeIpAddress, strBrkMacAddress,
                             ucSystemTreeView.SelectedNode.NodeIPA, strFmMacAddress, MODE_EDIT).ShowDialog();
            systemDataReload();
        }

        /// <summary>
        /// The camera's own row goes as the camera table; its server is the node it is linked to.
        /// A GUID whose second block is GENETEC_GUID2 was made as a Genetec camera's.
        /// </summary>
        private void ucCamera_CameraEdit(object sender, RoutedEventArgs e)
        {
            MappingNodeTreeItem node = ucSystemTreeView.SelectedNode;
            DataRow cRow = cameraRowGet(node);
            // The dialog gets a one-row copy with the same schema, separate from the row in
            // cameraInfoTable.
            DataTable cameraTable = cameraInfoTable.Clone();
            cameraTable.ImportRow(cRow);
            // A camera's NodeAliveId is its linked server's AliveID; an unlinked camera has -1,
            // matches nothing here, and gets an empty server IPA.
            DataRow[] fmRows = nodeTable.Select("AliveID = " + node.NodeAliveId);
            string fmIpa = (fmRows.Length > 0) ? (string)fmRows[0]["IPA"] : string.Empty;
            string guid = (string)cRow["Guid"];
            // Checking that Length is greater than 8 guards Substring(3, 5), which reads
            // characters 3 through 7.
            bool bGenetec = guid.Length > 8 && guid.Substring(3, 5) == Properties.Settings.Default.GENETEC_GUID2;
            new CameraAdd(nodeTable, cameraTable, cameraInfoTable, strBrkNodeIpAddress, fmIpa, node.NodeIPA, (string)cRow["Mac"],
                          (long)cRow["CamInfoId"], false, string.Empty, false, bGenetec, MODE_EDIT).ShowDialog();
            systemDataReload();
        }

        private void ucClient_ClientEdit(object sender, RoutedEventArgs e)
        {
            // Editing starts from the terminal's stored Type, Host and Mac.
            DataRow tRow = terminalTable.Select("Seq = " + ucSystemTreeView.SelectedNode.NodeAliveId)[0];
            new TerminalAdd(terminalTable, strBrkNodeIpAddress, (string)tRow["Type"], (string)tRow["Host"], (string)tRow["Mac"], MODE_EDIT).ShowDialog();
            systemDataReload();
        }
    }
}
