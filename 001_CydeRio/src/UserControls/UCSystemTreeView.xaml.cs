/*
 * Builds a WPF tree of the system's nodes from three DataTables and tells the host about user
 * actions through bubbling routed events. treeViewSet clears the tree and rebuilds it with the
 * broker at the root; under the broker come the face match servers with their cameras, any
 * unassigned cameras, and a terminal group. Every node is made by treeItemAdd, which stores a
 * MappingNodeTreeItem in the item's Tag. SelectedNode reads that Tag back, and the raised events
 * carry no data, so handlers of TreeViewSelect, TreeViewAdd or TreeViewDelete must read
 * SelectedNode to learn which node is meant.
 */
using System.Data;
using System.Windows;
using System.Windows.Controls;
using CydeRio.MapView;
using CydeRio.Utilities;

namespace CydeRio.UserControls
{
    /// <summary>
    /// UCSystemTreeView.xaml 
    /// UCSystemTreeView.xaml에 대한 상호 작용 논리
    ///     
    /// 좌측 시스템트리.
    /// </summary>
    public partial class UCSystemTreeView : UserControl
    {
        #region [전역변수]        

        /// <summary>
        /// These headers come from resources and serve as label prefixes: treeViewSet and
        /// cameraItemAdd append a running number and the address in brackets.
        /// </summary>
        string brokerHeader = Properties.Resources.msg0300; //브로커
        string facematchHeader = Properties.Resources.msg0301; //페이스매치서버
        string cameraHeader = Properties.Resources.msg0302; //카메라
        string noCameraHeader = Properties.Resources.msg0303; //무카메라
        string terminalHeader = Properties.Resources.msg0304; //안면인증단말        
        string clientHeader = Properties.Resources.msg0305; //안면인증클라이언트

        #endregion
                

        #region [초기화]
        /// <summary>
        /// 초기화
        /// </summary>
        public UCSystemTreeView()
        {
            InitializeComponent();
        }

        #endregion


        /// <summary>
        /// 트리노드 선택시 (이벤트처리): bubbles TreeViewSelect so the host shows the selected node.
        /// </summary>
        private void TreeSystemView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // The event arguments hold no node, so a handler has to read SelectedNode to find out
            // what was selected.
            RaiseEvent(new RoutedEventArgs(UCSystemTreeView.TreeViewSelectEvent));
        }

        /// <summary>
        /// The MappingNodeTreeItem of the selected node (null when none): kind 0 broker, 1 face match
        /// server, 2 camera, 3 the terminal group, 4 a terminal, -1 the group of unassigned cameras.
        /// </summary>
        internal MappingNodeTreeItem SelectedNode
        {
            get
            {
                TreeViewItem item = treeSystemView.SelectedItem as TreeViewItem;
                // Returns null when nothing is selected or when the selected item's Tag is not a
                // MappingNodeTreeItem; every item built by treeItemAdd has one.
                return (item == null) ? null : item.Tag as MappingNodeTreeItem;
            }
        }

        /// <summary>
        /// Builds the system tree: the broker; under it each face match server with the cameras linked to
        /// it, the cameras linked to none, and the terminal group with each terminal. A node's
        /// AliveId is its alive_monitoring_info id (a camera's that of its server, a terminal's its seq).
        /// </summary>
        public void treeViewSet(DataTable nodeTable, DataTable cameraInfoTable, DataTable terminalTable)
        {
            // Clearing first makes each call replace the tree instead of appending to it.
            treeSystemView.Items.Clear();
            DataRow[] brokers = nodeTable.Select("NodeType = 0");
            // Every other node hangs under the broker, so with no broker row the tree stays empty
            // even when servers, cameras or terminals exist.
            if (brokers.Length == 0)
            {
                return;
            }
            // Only the first broker row is used when the table holds several.
            string brkIpa = (string)brokers[0]["IPA"];
            string brkAid = brokers[0]["AliveID"].ToString();
            ItemCollection brokerItems = treeItemAdd(treeSystemView.Items, new MappingNodeTreeItem(0, brkIpa, brkAid, string.Empty),
                                                     brokerHeader + " [" + brkIpa + "]");
            foreach (DataRow fRow in nodeTable.Select("NodeType = 1"))
            {
                string fmIpa = (string)fRow["IPA"];
                // The camera filter is built by concatenating the server's AliveID, so AliveID 5
                // gives "AliveId = 5" and selects the cameras whose AliveId equals 5.
                cameraItemAdd(treeItemAdd(brokerItems, new MappingNodeTreeItem(1, fmIpa, fRow["AliveID"].ToString(), string.Empty),
                                          facematchHeader + fRow["NodeTypeNo"] + " [" + fmIpa + "]"),
                              cameraInfoTable.Select("AliveId = " + fRow["AliveID"]));
            }
            // An AliveId of -1 marks cameras linked to no server. Their group node has kind -1 and
            // empty strings, and it is only added when at least one such camera exists.
            DataRow[] unAssigned = cameraInfoTable.Select("AliveId = -1");
            if (unAssigned.Length > 0)
            {
                cameraItemAdd(treeItemAdd(brokerItems, new MappingNodeTreeItem(-1, string.Empty, string.Empty, string.Empty), noCameraHeader), unAssigned);
            }
            // The terminal group node reuses the broker's IPA and AliveID as its own values.
            ItemCollection terminalItems = treeItemAdd(brokerItems, new MappingNodeTreeItem(3, brkIpa, brkAid, string.Empty), terminalHeader);
            // Terminal numbering starts at 1 on every rebuild and does not depend on Seq; the
            // third row is labelled with the client header followed by 3.
            int termCnt = 0;
            foreach (DataRow tRow in terminalTable.Rows)
            {
                string host = (string)tRow["Host"];
                string mac = (string)tRow["Mac"];
                termCnt++;
                treeItemAdd(terminalItems, new MappingNodeTreeItem(4, host, tRow["Seq"].ToString(), mac),
                            clientHeader + termCnt + " [" + ((host != string.Empty) ? host : mac) + "]");
            }
        }

        /// <summary>
        /// Numbering restarts at 1 in each call, so cameras are counted separately under each
        /// server and under the unassigned group.
        /// </summary>
        private void cameraItemAdd(ItemCollection items, DataRow[] camRows)
        {
            int camCnt = 0;
            foreach (DataRow cRow in camRows)
            {
                string camIpa = (string)cRow["CamIpa"];
                camCnt++;
                // The camera's own AliveId is stored, which equals its server's id because of the
                // filter, or -1 for unassigned cameras.
                treeItemAdd(items, new MappingNodeTreeItem(2, camIpa, cRow["AliveId"].ToString(), (string)cRow["Mac"]),
                            cameraHeader + camCnt + " [" + camIpa + "]");
            }
        }

        /// <summary>
        /// Returns the new item's child collection so callers can nest children directly.
        /// IsExpanded makes the whole tree open as it is built.
        /// </summary>
        private ItemCollection treeItemAdd(ItemCollection items, MappingNodeTreeItem node, string header)
        {
            StackPanel panel = new StackPanel() { Orientation = Orientation.Horizontal };
            panel.Children.Add(new Image() { Source = node.Icon, Width = 24.0D, Height = 24.0D });
            panel.Children.Add(new TextBlock() { Text = header, FontSize = 12 });
            TreeViewItem item = new TreeViewItem() { Header = panel, Tag = node, IsExpanded = true };
            items.Add(item);
            return item.Items;
        }


        #region [등록버튼]
        /// <summary>
        /// Raised when the selected tree node changes; the host reads SelectedNode.
        /// </summary>
        public static readonly RoutedEvent TreeViewSelectEvent = EventManager.RegisterRoutedEvent("TreeViewSelect", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(UCSystemTreeView));
        /// <summary>
        /// A CLR event wrapper over the routed event, so XAML and code can attach handlers with the
        /// usual syntax, and ancestors receive the event through bubbling.
        /// </summary>
        public event RoutedEventHandler TreeViewSelect
        {
            add
            {
                AddHandler(TreeViewSelectEvent, value);
            }
            remove
            {
                RemoveHandler(TreeViewSelectEvent, value);
            }
        }
        


		private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            // Raised with empty arguments, so the host decides what to add on its own.
            RoutedEventArgs args = new RoutedEventArgs(UCSystemTreeView.TreeViewAddEvent);
            RaiseEvent(args);
        }

        #endregion

        #region [등록버튼 이벤트처리]

        public static readonly RoutedEvent TreeViewAddEvent = EventManager.RegisterRoutedEvent("TreeViewAdd", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(UCSystemTreeView));
        public event RoutedEventHandler TreeViewAdd
        {
            add
            {
                AddHandler(TreeViewAddEvent, value);
            }
            remove
            {
                RemoveHandler(TreeViewAddEvent, value);
            }
        }

        #endregion



        #region [삭제버튼]
        public static readonly RoutedEvent TreeViewDeleteEvent = EventManager.RegisterRoutedEvent("TreeViewDelete", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(UCSystemTreeView));
        public event RoutedEventHandler TreeViewDelete
        {
            add
            {
                AddHandler(TreeViewDeleteEvent, value);
            }
            remove
            {
                RemoveHandler(TreeViewDeleteEvent, value);
            }
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            // Like the add button, this passes no node, so the host has to consult SelectedNode
            // before deleting anything.
            RoutedEventArgs args = new RoutedEventArgs(UCSystemTreeView.TreeViewDeleteEvent);
            RaiseEvent(args);
        }

        #endregion


    }
}
