/*
 * Loads the broker's PostgreSQL data into in-memory tables, draws it as a broker → face-match
 * server → camera tree, and on request checks each face-match server and camera. The load button
 * fills nodeTable, cameraInfoTable and serverLinkTable through database queries. Each query runs
 * on a worker thread while the UI thread waits behind a modal progress window, and nodeTreeView
 * then turns the tables into TreeViewItems. The check button walks the built tree, gets each
 * node's kind and address from its header text, queries the server's database or contacts the
 * camera, and records failed ids in nodeErrorTable and cameraErrorTable. Results often pass
 * between methods through shared fields, so the order of calls in the two button handlers matters.
 */
using TELRARA900UtilityTool.SubWindow;
using TELRARA900UtilityTool.UserControls;
using TELRARA900UtilityTool.Utility;
using TELRARA900UtilityTool.Utility.DataTableUnit;
using TELRARA900UtilityTool.Utility.KmsUnit;
using TELRARA900UtilityTool.Utility.ProtocolUnit;
using Npgsql;
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using TELRARA900UtilityTool.Properties;

namespace TELRARA900UtilityTool.Page
{
    /// <summary>
    /// ServerConfigPage.xaml の相互作用ロジック
    /// </summary>
    public partial class ServerConfigPage : System.Windows.Controls.UserControl
    {
        #region 定数定義

        /// <summary>
        /// サーバノードファイル保存パス
        /// </summary>
        public const string SERVER_NODE_FILE_PATH = "./";
        
        /// <summary>
        /// ブローカノードファイル名
        /// </summary>
        public const string BROKER_NODE_FILE_NAME = "brokerServerNode.txt";
        
        /// <summary>
        /// 顔照合ノードファイル名
        /// </summary>
        public const string FM_NODE_FILE_NAME = "fmServerNode.txt";

        /// <summary>
        /// 顔パラメータファイルパス
        /// </summary>
        private const string FACE_DATA_FILE_PATH = "C:/TELRARA900/tool/";

        /// <summary>
        /// 顔パラメータファイル名
        /// </summary>
        private const string FACE_DATA_FILE_NAME = "facedata.txt";

        /// <summary>
        /// 文字列定数
        /// </summary>
        private const string OMM_CONNECT_SQL1 = "Server=";
        private const string OMM_LOCAL_SERVER = "127.0.0.1";
        /// <summary>
        /// A connection string is built as OMM_CONNECT_SQL1 + host + ";" + one of these suffixes.
        /// OMM_CONNECT_SQL2 is used when a face-match server's own database is queried.
        /// OMM_CONNECT_SQL3 is used for the broker's database and is returned by
        /// brokerDataBaseSelect.
        /// </summary>
        private const string OMM_CONNECT_SQL2 = "Port=5432;User Id=OMM_USER;Password=OMM_USER_PASS;Database=OMM;";
        private const string OMM_CONNECT_SQL3 = "Port=5432;User Id=BRK_USER;Password=BRK_USER_PASS;Database=BRK;";

        /// <summary>
        /// ノードテーブルカラム定数
        /// </summary>
        private const int DB_NODE_ALIVEID = 0;
        /// <summary>
        /// Positions of nodeTable's columns, in the order nodeTableRegist adds them; rows are read
        /// and written by these indexes, so reordering or inserting columns there shifts every
        /// access. The Error column at index 7 has no constant and is reached by name.
        /// </summary>
        private const int DB_NODE_IPA = 1;
        private const int DB_NODE_PORT = 2;
        private const int DB_NODE_TYPE = 3;
        private const int DB_NODE_TYPENO = 4;
        private const int DB_NODE_TYPEBRNO = 5;
        private const int DB_NODE_REDUN = 6;
        /// <summary>
        /// node_type values: 0 marks a broker row and 1 a face-match server row. nodeDataLoadFromDB
        /// writes them into its query text, and nodeTreeView uses them to decide which tree level a
        /// row belongs to.
        /// </summary>
        private const short DB_DEF_BROKER_NODE = 0;
        private const short DB_DEF_FM_NODE = 1;
        /// <summary>
        /// server_state values kept in the Redun column: 0 for the active node and 1 for the
        /// standby node, as compared by nodeBrokerSearch and nodeFaceMatchMaxCheck.
        /// </summary>
        private const short DB_DEF_REDCY_ACT = 0;
        private const short DB_DEF_REDCY_STB = 1;

        /// <summary>
        /// サーバカメラ紐付テーブルカラム定数
        /// </summary>
        private const int DB_LINK_SERVEID = 0;
        /// <summary>
        /// Positions of serverLinkTable's columns, matching the order serverLinkTableRegist adds
        /// them.
        /// </summary>
        private const int DB_LINK_ALIVEID = 1;
        private const int DB_LINK_CAMINFID = 2;

        /// <summary>
        /// カメラ情報テーブルカラム定数
        /// </summary>
        private const int DB_CAMINF_CAMINFID = 0;
        /// <summary>
        /// Positions of the eight cameraInfoTable columns filled straight from camera_info,
        /// matching the order in cameraInfoTableRegist; the link columns and flags after CamPass
        /// are reached by name.
        /// </summary>
        private const int DB_CAMINF_CAMID = 1;
        private const int DB_CAMINF_GUID = 2;
        private const int DB_CAMINF_MAC = 3;
        private const int DB_CAMINF_IPA = 4;
        private const int DB_CAMINF_PORT = 5;
        private const int DB_CAMINF_USER = 6;
        private const int DB_CAMINF_PASS = 7;
        private const int SORT_DIR_ASC = 1;
        private const int SORT_DIR_DESC = 0;

        /// <summary>
        /// 顔照合サーバ最大稼動数
        /// </summary>
        private const short DEF_MAX_FMNODE_NUM = 10;

        /// <summary>
        /// 顔認証パラメータ文字列定数
        /// </summary>
        private const string FACEPARAM_FACEDETECT = "FACEDETECT,";
        /// <summary>
        /// Each key ends in a comma, which keeps the StartsWith tests in faceParmSaveAreaSet apart.
        /// A line starting FACEDETECTSENSE, does not start with FACEDETECT, because its eleventh
        /// character is S, not a comma. THUMB, and THUMB_ADDR, differ the same way, as do
        /// THUMB_ADDR, and THUMB_ADDR2,, so the order of the tests does not matter.
        /// </summary>
        private const string FACEPARAM_FACEDETECTSENSE = "FACEDETECTSENSE,";
        private const string FACEPARAM_THUMB = "THUMB,";
        private const string FACEPARAM_THUMB_ADDR = "THUMB_ADDR,";
        private const string FACEPARAM_THUMB_PORT = "THUMB_PORT,";
        private const string FACEPARAM_THUMB_SERVICE = "THUMB_SERVICE,";
        private const string FACEPARAM_THUMB_ADDR2 = "THUMB_ADDR2,";
        private const string FACEPARAM_THUMB_PORT2 = "THUMB_PORT2,";
        private const string FACEPARAM_THUMB_SERVICE2 = "THUMB_SERVICE2,";
        private const string FACEPARAM_THUMB_ALGO = "THUMB_ALGO,";

        /// <summary>
        /// 端末機器型番定義
        /// </summary>
        private const int TERM_ASM200 = 2;
        private const int TERM_ASC970 = 1;
        private const int TERM_ASM970 = 0;
        private const int TERM_ASM200_V2 = 6;
        private const int TERM_ASC970_V2 = 5;
        private const int TERM_ASM970_V2 = 4;

        /// <summary>
        /// ツリー項目マージン
        /// </summary>
        private const int MARGIN = 0;

        /// <summary>
        /// スレッド用メッセージ表示デリゲート
        /// </summary>
        private delegate void messageDelegate();
        #endregion

        #region 変数
        /// <summary>
        /// ボタンIP入力欄のテキスト
        /// </summary>
        private String strBrkIpAddress;
        /// <summary>
        /// Each button handler reloads strBrkIpAddress and strFmIpAddress from settings.
        /// nodeItemCheck then overwrites strFmIpAddress with an address parsed from a tree header
        /// or looked up for a camera, and faceMatchServerCheck may replace it again with the
        /// address the server reports.
        /// </summary>
        private String strFmIpAddress;
        private String strBrkMacAddress;
        private String strFmMacAddress;
        /// <summary>
        /// Number of camera rows read by the last cameraInfoDataLoadFromDB; set to 0 when the node
        /// query fails.
        /// </summary>
        private short cameraCount;
        /// <summary>
        /// Connection details of the camera being checked. nodeItemCheck copies them from its
        /// cameraInfoTable row on the UI thread, and cameraConnectSet reads them on the worker
        /// thread.
        /// </summary>
        private String strCameraIpAddress;
        private String strCameraPort;
        private String strCameraMacAddress;
        /// <summary>
        /// Set from the reply of the camera MAC step in cameraConnectSet, on failure as well as on
        /// success.
        /// </summary>
        private bool bS2Camera;

        /// <summary>
        /// スレッド保管域
        /// </summary>
        private System.Threading.Thread thread;
        /// <summary>
        /// Result flag shared by the worker threads of the no-argument loaders and read by their
        /// *sub callers once the progress window closes. Each worker sets it to false before
        /// querying, so a true left by an earlier query is not reported for a later one. Loads run
        /// one after another, because each caller waits on the modal window before it returns.
        /// </summary>
        private bool threadStatus;

        /// <summary>
        /// 待ち時間表示用ウィンドウ
        /// </summary>
        private ProcMessageWindow MessageProc;

        /// <summary>
        /// データテーブル
        /// </summary>
        private DataTable brokerTable;
        /// <summary>
        /// Working tables. nodeTable holds broker and face-match rows, cameraInfoTable holds every
        /// camera plus the node it is linked to, and serverLinkTable holds one node's link rows at
        /// a time. nodeErrorTable and cameraErrorTable hold only ids; an id present there is what
        /// gives a node or camera its error icon.
        /// </summary>
        private DataTable nodeTable;
        private DataTable serverLinkTable;
        private DataTable cameraInfoTable;
        private DataTable camAssignTable;
        private DataTable nodeErrorTable;
        private DataTable cameraErrorTable;

        #endregion

        #region 内部変数
        /// <summary>
        /// Header labels from the resources. They are written into the tree items' text blocks and
        /// later searched for in that text by SelectedItemKindGet, so the displayed label also
        /// serves as the key for the node's kind.
        /// </summary>
        private String brokerHeader = Properties.Resources.msg0300;
        private String facematchHeader = Properties.Resources.msg0301;
        private String cameraHeader = Properties.Resources.msg0302;
        private String noCameraHeader = Properties.Resources.msg0303;
        private String terminalHeader = Properties.Resources.msg0304;
        private String clientHeader = Properties.Resources.msg0305;

        /// <summary>
        /// カメラADMIN ユーザ
        /// </summary>
        private string strCameraUser = "admin";

        /// <summary>
        /// カメラADMIN パスワード
        /// </summary>
        private string strCameraPass = "12345";

        /// <summary>
        /// シリコンVISIONカメラ連携ID
        /// </summary>
        private string strS2Installid = String.Empty;

        /// <summary>
        /// カメラ顔認証パラメータ保存域
        /// </summary>
        private string strFaceDetectionSv = "";
        /// <summary>
        /// Values read from the face parameter file by faceParmSaveAreaSet, each unquoted through
        /// quoteDelBuf. faceParmSaveAreaInit clears them before every read, so a key missing from
        /// the file reads as empty rather than as the previous camera's value.
        /// </summary>
        private string strFaceServIPSv = "";
        private string strFaceServPortSv = "";
        private string strFaceThumbServiceSv = "";
        private string strFaceServ2IPSv = "";
        private string strFaceServ2PortSv = "";
        private string strFaceThumbService2Sv = "";
        private string strFaceAlgoIdSv = "";
        private string strFaceBaseDetSv = "";
        private string strFaceSenseSv = "";

        /// <summary>
        /// ブローカ情報保存域
        /// </summary>
        private String _strBrkIpAddress = String.Empty;
        /// <summary>
        /// The underscored fields hold what the databases report about themselves, as opposed to
        /// addresses taken from settings or the tree. The broker IP and MAC are written both by
        /// serverDataLoadFromDB (from broker_1 rows on a face-match server) and by
        /// brokerDataLoadFromDB, so they hold the result of whichever query ran last.
        /// </summary>
        private String _strBrkPortNo = String.Empty;
        private String _strBrkMacAddress = String.Empty;

        /// <summary>
        /// 顔照合サーバ情報保存域
        /// </summary>
        private String _strFaceIpAddress = String.Empty;
        /// <summary>
        /// Filled by serverDataLoadFromDB from a face-match server's parameter_info. A key absent
        /// from a later result leaves the earlier value in place.
        /// </summary>
        private String _strFacePortNo = String.Empty;
        private String _strFaceMacAddress = String.Empty;
        private String _strFaceId = String.Empty;
        private String _strNodeNo = String.Empty;

        /// <summary>
        /// メッセージ送受領域
        /// </summary>
        private long aliveId = -1;
        #endregion

        public ServerConfigPage()
        {
            InitializeComponent();
            // Every loader adds rows to tables whose columns dataTableInit creates, so this must
            // run before any load.
            dataTableInit();
        }

        #region 顔照合サーバ定義情報読込
        /// <summary>
        /// 顔照合定義情報読込ボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ucBtnLoad_Click(object sender, RoutedEventArgs e)
        {
            // 監視アドレス
            strBrkIpAddress = Settings.Default.BROKER_IP;
            // Both addresses are re-read from settings on each click, discarding any address a
            // previous check left in the fields.
            strFmIpAddress = Settings.Default.FACE_IP;

            // Only the broker address is validated. An invalid one ends the click with no message
            // and leaves the tree as it was.
            if (!Utility.Utility.Instance.ipV4AddressCheck(strBrkIpAddress))
            {
                return;
            }

            // ノード状態保持テーブル初期化
            nodeErrorTableInit();

            // カメラ状態保持テーブル初期化
            cameraErrorTableInit();

            // システム情報を表示
            nodeDataLoadCommon();
            // nodeTreeView reads the tables nodeDataLoadCommon just filled and the error tables
            // that were just reinitialized, so icons reflect the fresh load rather than an earlier
            // check.
            nodeTreeView();


        }
        #endregion

        #region システム状態確認
        /// <summary>
        /// システム状態確認ボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ucBtnCheck_Click(object sender, RoutedEventArgs e)
        {
            // 監視アドレス
            strBrkIpAddress = Settings.Default.BROKER_IP;
            strFmIpAddress = Settings.Default.FACE_IP;

            // Same guard as the load button. The check walks the tree from the last load and does
            // not query the broker's database again.
            if (!Utility.Utility.Instance.ipV4AddressCheck(strBrkIpAddress))
            {
                return;
            }

            //  情報のクリア
            checkLogClear();
            // Lines written with timef false carry no timestamp. The one-argument checkLogWrite
            // calls used as separators below add one.
            checkLogWrite("----- << Start the system state checking. >> -----", false);
            checkLogWrite("", false);

            // ノード状態保持テーブル初期化
            nodeErrorTableInit();

            // カメラ状態保持テーブル初期化
            cameraErrorTableInit();

            // 全ノードを一巡し、ノード情報をチェックする
            // 
            // ブローカー
            //    ＋--顔照合１
            //          ＋--カメラＩＤ1
            //          ＋--カメラＩＤ2
            //                   :
            //    ＋--顔照合２
            //          ＋--カメラＩＤ5
            //                   :  
            //          
            foreach (TreeViewItem bItem in ucSystemTreeView.treeSystemView.Items)
            {
                // ブローカノード取得
                checkLogWrite("");
                checkLogWrite("---- Broker Server Check", false);
                // Headers are StackPanels built by the tree view methods, with the icon at index 0
                // and the text block at index 1. The text has the form label [address], and
                // nodeItemCheck parses exactly this text; a header laid out differently makes
                // these casts throw.
                StackPanel itemPanel = (StackPanel)bItem.Header;
                TextBlock ipTextBlock = (TextBlock)itemPanel.Children[1];
                string stritem = ipTextBlock.Text;
                // The broker is only logged at this level: its MAC comes from settings and no
                // connection check is made for it.
                strBrkMacAddress = Settings.Default.BROKER_MAC;
                checkLogWrite(stritem + " MAC[" + strBrkMacAddress + "]", false);
                checkLogWrite("", false);

                // Second-level items are the face-match servers and, when present, the
                // unassigned-camera group added by noCameraTreeView. If that group's header is
                // classified as kind 5, nodeItemCheck clears strFmIpAddress for it.
                foreach (TreeViewItem fmItem in bItem.Items)
                {
                    // 顔照合ノード取得
                    checkLogWrite("");
                    checkLogWrite("---- Face Match Server Check", false);
                    StackPanel itemPanel2 = (StackPanel)fmItem.Header;
                    TextBlock ipTextBlock2 = (TextBlock)itemPanel2.Children[1];
                    string stritem2 = ipTextBlock2.Text;
                    checkLogWrite(stritem2, false);
                    string emsg = String.Empty;
                    // nodeItemCheck writes its failure text, or nothing, into emsg and records the
                    // outcome in the error tables through the face-match or camera path.
                    nodeItemCheck(stritem2, ref emsg);
                    checkLogWrite(emsg, false);

                    foreach (TreeViewItem cItem in fmItem.Items)
                    {
                        // カメラノード取得
                        checkLogWrite("");
                        checkLogWrite("------ Camera Check", false);
                        StackPanel itemPanel3 = (StackPanel)cItem.Header;
                        TextBlock ipTextBlock3 = (TextBlock)itemPanel3.Children[1];
                        string stritem3 = ipTextBlock3.Text;
                        checkLogWrite(stritem2 + " -- " + stritem3, false);
                        emsg = String.Empty;
                        // Cameras are checked one at a time. Each check runs on a worker thread
                        // while the modal progress window holds this loop.
                        nodeItemCheck(stritem3, ref emsg);
                        checkLogWrite(emsg, false);

                    }

                }

            }

            // Rebuilding the tree after the walk lets the ids added to the error tables during the
            // check switch their icons to the error variants.
            checkLogWrite("----- << End the system state checking. >> -----", false);

            // システム情報を表示
            nodeTreeView(); 
        }
        #endregion

        #region ノードデータ情報を構築
        /// <summary>
        /// ノードデータ情報を構築
        /// </summary>
        private void nodeDataLoadCommon()
        {
            // Reinitializes nodeTable through DtCommon before the query; nodeDataLoadFromDB only
            // adds rows.
            nodeTableInit();

            // DBからノード情報を取得（対象画面はブローカー）
            if (nodeDataLoadFromDBsub())
            {
                // 正常時はブローカIPアドレス（接続）を保存する
                Settings.Default.BROKER_IP = strBrkIpAddress;
                // The broker address is saved to settings only after a successful node query.
                Settings.Default.Save();

                // 続いて、カメラ情報を取得（対象画面はブローカー）
                cameraInfoTableInit();
                // The return value is not used, so the linking below runs whether or not the
                // camera query succeeded.
                cameraInfoDataLoadFromDBsub();

                // ノードで紐付いているカメラを検索する
                foreach (DataRow nRow in nodeTable.Rows)
                {
                    // Links are fetched node by node. serverLinkTable is reinitialized for each
                    // node, so after the loop it holds only the last node's links.
                    long aliveid = (long)nRow[DB_NODE_ALIVEID];

                    serverLinkTableInit();
                    if (serverLinkedInfoLoadFromDBsub(aliveid))
                    {
                        foreach (DataRow sRow in serverLinkTable.Rows)
                        {
                            long _camid = (long)sRow[DB_LINK_CAMINFID];
                            long _sid = (long)sRow[DB_LINK_SERVEID];

                            // Stamps the node's alive id and link id onto the linked camera row. A
                            // camera linked to two nodes ends with the later node's id in
                            // nodeTable order. A camera with no link keeps the -1 set at load,
                            // which places it in the unassigned group.
                            DataRow[] cRow = cameraInfoTable.Select("CamInfoId = " + _camid.ToString());
                            if (cRow.Length > 0)
                            {
                                cRow[0]["ServerLinkId"] = _sid;
                                cRow[0]["AliveId"] = aliveid;
                            }
                        }
                    }

                }// foreach

                // ブローカーエントリがない場合（異常終了） 
                if (brokerDataLoadFromDBsub())
                {
                    // An empty value for any of the three broker_1 keys counts as no broker. The
                    // method returns after the message, but the tables stay filled, so the caller
                    // still builds the tree from them.
                    if ((_strBrkIpAddress == String.Empty) || (_strBrkPortNo == String.Empty) || (_strBrkMacAddress == String.Empty))
                    {
                        MessageBox.Show("Broker Not Registered!!(dummy)");
                        return;
                    }

                }
                else
                {
                    MessageBox.Show("Broker Not Registered!!(dummy2)");
                    return;
                }

            }
            else
            {
                // A failed node query reinitializes both tables and zeroes the camera count before
                // the tree is built.
                nodeTableInit();
                cameraInfoTableInit();
                cameraCount = 0;
            }
        }
        #endregion

        #region システムビュー構築・表示
        /// <summary>
        /// システムビュー（ノードツリー）を構築、表示する
        /// </summary>
        private void nodeTreeView()
        {
            // The tree is rebuilt from the tables on every call; no item is reused between calls.
            ucSystemTreeView.treeSystemView.Items.Clear();

            TreeViewItem brokerTreeItem = new TreeViewItem();
            // setBrokerAliveId is assigned for every row, broker or not, so it is still -1 only
            // when nodeTable has no rows. In that case only the broker error item is shown.
            long setBrokerAliveId = -1;
            foreach (DataRow nRow in nodeTable.Rows)
            {
                short tp = (short) nRow[DB_NODE_TYPE];
                string ipa = (string)nRow[DB_NODE_IPA];
                setBrokerAliveId = (long) nRow[DB_NODE_ALIVEID];
                // nodeDataLoadFromDB queries brokers before face-match servers, so broker rows
                // come first in nodeTable.
                if (tp == DB_DEF_BROKER_NODE)
                {
                    brokerTreeView(setBrokerAliveId, ipa, brokerTreeItem);
                }
            }
            
            if(setBrokerAliveId == -1)
            {
                brokerTreeErrorView(brokerTreeItem);
                return;
            }

            // Face-match servers are numbered by their position among face-match rows, which is
            // node_no ascending. With two face-match rows the labels read label1 and label2,
            // whatever their node_no values are.
            int fmCnt = 0;
            short tp2;
            string ipa2;
            long setFmAliveId;
            foreach (DataRow nRow in nodeTable.Rows)
            {
                tp2 = (short)nRow[DB_NODE_TYPE];
                ipa2 = (string)nRow[DB_NODE_IPA];
                setFmAliveId = (long)nRow[DB_NODE_ALIVEID];
                if (tp2 == DB_DEF_FM_NODE)
                {
                    fmCnt++;
                    faceMatchTreeView(setFmAliveId, ipa2, fmCnt, brokerTreeItem);
                }

            }// foreach

            // 未接続カメラの処理
            DataRow[] unAssignedRow = cameraInfoTable.Select("AliveId = -1");
            // Cameras whose AliveId is still -1 matched no server link during the load. They are
            // grouped under a separate item beneath the broker.
            if (unAssignedRow.Length > 0)
            {
                noCameraTreeView(unAssignedRow, brokerTreeItem);
            }

            return;

        }

        /// <summary>
        /// ブローカー構成不正表示ビューを構築、表示する
        /// </summary>
        /// <param name="brokerItem"></param>
        private void brokerTreeErrorView(TreeViewItem brokerItem)
        {
            // ノード情報を作成
            StackPanel panel = new StackPanel();
            panel.Orientation = Orientation.Horizontal;
            panel.Margin = new Thickness(MARGIN, MARGIN, MARGIN, MARGIN);
            // 画像のソースのアドレスを指定
            Image brokerImage = new Image();
            // The error icon is always used here, and the header carries no [address] because no
            // node row exists to supply one.
            brokerImage.Source = new BitmapImage(new Uri(@"../Images/icon_broker_err.png", UriKind.Relative));
            brokerImage.Width = 24.0D;
            brokerImage.Height = 24.0D;
            panel.Children.Add(brokerImage);
            TextBlock parentDataBlock = new TextBlock()
            {
                Text = brokerHeader,
                FontSize = 12,
            };
            panel.Children.Add(parentDataBlock);
            brokerItem.Header = panel;
            brokerItem.IsExpanded = true;
            brokerItem.Foreground = Brushes.Aquamarine;

            //ブローカノードを登録する
            ucSystemTreeView.treeSystemView.Items.Add(brokerItem);
        }

        /// <summary>
        /// ブローカ情報表示ビューを構築、表示する
        /// </summary>
        /// <param name="aid"></param>
        /// <param name="ipa"></param>
        /// <param name="brokerItem"></param>
        private void brokerTreeView(long aid, string ipa, TreeViewItem brokerItem)
        {
            // ノード情報を作成
            StackPanel panel = new StackPanel();
            panel.Orientation = Orientation.Horizontal;
            panel.Margin = new Thickness(MARGIN, MARGIN, MARGIN, MARGIN);
            // 画像のソースのアドレスを指定
            Image brokerImage = new Image();
            // nodeErrorCheck looks the alive id up in nodeErrorTable; a hit selects the error
            // icon.
            if (!nodeErrorCheck(aid))
            {
                brokerImage.Source = new BitmapImage(new Uri(@"../Images/icon_broker.png", UriKind.Relative));
            }
            else
            {
                brokerImage.Source = new BitmapImage(new Uri(@"../Images/icon_broker_err.png", UriKind.Relative));
            }
            brokerImage.Width = 24.0D;
            brokerImage.Height = 24.0D;
            panel.Children.Add(brokerImage);
            TextBlock parentDataBlock = new TextBlock()
            {
                Text = brokerHeader + " [" + ipa + "]",
                FontSize = 12,
            };
            // The text block must stay the second child of the panel, because ucBtnCheck_Click
            // reads Children[1] to get the label and address back.
            panel.Children.Add(parentDataBlock);
            // The TreeViewItem passed in from nodeTreeView becomes the root, and face-match items
            // and the unassigned group are added beneath it later.
            brokerItem.Header = panel;
            brokerItem.IsExpanded = true;
            brokerItem.Foreground = Brushes.Aquamarine;

            //ブローカノードを登録する
            ucSystemTreeView.treeSystemView.Items.Add(brokerItem);
        }

        /// <summary>
        /// 顔照合情報表示ビューを構築、表示する
        /// </summary>
        /// <param name="aid"></param>
        /// <param name="ipa"></param>
        /// <param name="fmcnt"></param>
        /// <param name="brokerItem"></param>
        private void faceMatchTreeView(long aid, string ipa, int fmcnt, TreeViewItem brokerItem)
        {
            // 顔照合ノード情報を作成
            TreeViewItem fmTreeItem = new TreeViewItem();
            StackPanel panel = new StackPanel();
            panel.Orientation = Orientation.Horizontal;
            panel.Margin = new Thickness(MARGIN, MARGIN, MARGIN, MARGIN);
            // 画像のソースのアドレスを指定
            Image brokerImage2 = new Image();
            if (!nodeErrorCheck(aid))
            {
                brokerImage2.Source = new BitmapImage(new Uri(@"../Images/icon_fm.png", UriKind.Relative));
            }
            else
            {
                brokerImage2.Source = new BitmapImage(new Uri(@"../Images/icon_fm_err.png", UriKind.Relative));
            }
            brokerImage2.Width = 24.0D;
            brokerImage2.Height = 24.0D;
            panel.Children.Add(brokerImage2);
            // The label is header + running number + " [" + address + "]". nodeItemCheck takes the
            // address from between the first '[' and the last character.
            TextBlock fmDataBlock = new TextBlock()
            {
                Text = facematchHeader + fmcnt.ToString() + " [" + ipa + "]",
                FontSize = 12,
            };
            panel.Children.Add(fmDataBlock);
            fmTreeItem.Header = panel;
            fmTreeItem.IsExpanded = true;
            fmTreeItem.Foreground = Brushes.Yellow;
            brokerItem.Items.Add(fmTreeItem);

            // 顔照合サーバにぶら下がるカメラを表示する(指定したノードのカメラを検索し表示する）
            int camCnt = 0;
            // Cameras are selected by the AliveId stamped in nodeDataLoadCommon and renumbered
            // from 1 under every server, so two servers can each show a camera 1.
            DataRow[] camRows = cameraInfoTable.Select("AliveId = " + aid.ToString());
            if (camRows.Length > 0)
            {
                foreach (DataRow cRow in camRows)
                {
                    camCnt++;
                    long _cid = (long)cRow[DB_CAMINF_CAMINFID];
                    string _ipa = (string)cRow[DB_CAMINF_IPA];
                    cameraTreeView(_cid, camCnt, _ipa, fmTreeItem);
                }
            }

            return;
        }


        /// <summary>
        /// カメラ情報表示ビューを構築、表示する
        /// </summary>
        /// <param name="camId"></param>
        /// <param name="camCnt"></param>
        /// <param name="camIpa"></param>
        /// <param name="parentItem"></param>
        private void cameraTreeView(long camId, int camCnt, string camIpa, TreeViewItem parentItem)
        {
            // カメラビュー作成
            TreeViewItem cmTreeItem = new TreeViewItem();
            StackPanel panel = new StackPanel();
            panel.Orientation = Orientation.Horizontal;
            panel.Margin = new Thickness(MARGIN, MARGIN, MARGIN, MARGIN);
            // 画像のソースのアドレスを指定
            Image camimage = new Image();

            // Camera status comes from cameraErrorTable, keyed by CamInfoId. cameraErrorSet finds
            // that id by address, marking the first camera row whose address matches.
            if (!cameraErrorCheck(camId))
            {
                camimage.Source = new BitmapImage(new Uri(@"../Images/t_camera_01.png", UriKind.Relative));
            }
            else
            {
                camimage.Source = new BitmapImage(new Uri(@"../Images/t_camera_not_01.png", UriKind.Relative));
            }
            camimage.Width = 24.0D;
            camimage.Height = 24.0D;
            panel.Children.Add(camimage);
            TextBlock camDataBlock = new TextBlock()
            {
                Text = cameraHeader + camCnt.ToString() + " [" + camIpa + "]",
                FontSize = 12,
            };
            panel.Children.Add(camDataBlock);
            cmTreeItem.Header = panel;
            cmTreeItem.IsExpanded = true; 
            cmTreeItem.Foreground = Brushes.White;
            parentItem.Items.Add(cmTreeItem);
            return;

        }

        /// <summary>
        /// 未接続カメラ情報表示ビューを構築、表示する
        /// </summary>
        /// <param name="unAssignedRows"></param>
        /// <param name="brokerItem"></param>
        private void noCameraTreeView(DataRow[] unAssignedRows, TreeViewItem brokerItem)
        {
            // 顔照合ノード情報を作成
            TreeViewItem fmTreeItem = new TreeViewItem();
            StackPanel panel = new StackPanel();
            panel.Orientation = Orientation.Horizontal;
            panel.Margin = new Thickness(MARGIN, MARGIN, MARGIN, MARGIN);
            // 画像のソースのアドレスを指定
            Image brokerImage2 = new Image();
            // The group item always uses the normal camera icon; only its children reflect
            // cameraErrorTable.
            brokerImage2.Source = new BitmapImage(new Uri(@"../Images/t_camera_01.png", UriKind.Relative));
            brokerImage2.Width = 24.0D;
            brokerImage2.Height = 24.0D;

            panel.Children.Add(brokerImage2);
            // The group label has no [address]. SelectedItemKindGet classifies it by the noCamera
            // header, and case 5 does no parsing.
            TextBlock fmDataBlock = new TextBlock()
            {
                Text = noCameraHeader,
                FontSize = 12,
            };
            panel.Children.Add(fmDataBlock);
            fmTreeItem.Header = panel;
            fmTreeItem.IsExpanded = true;
            fmTreeItem.Foreground = Brushes.Yellow;
            brokerItem.Items.Add(fmTreeItem);

            int camCnt = 0;
            foreach (DataRow ctRow in unAssignedRows)
            {
                // Unassigned cameras are numbered 1..n in cameraInfoTable order, which is guid
                // ascending from the camera query.
                camCnt++;
                long _cid = (long)ctRow[DB_CAMINF_CAMINFID];
                string _ipa = (string)ctRow[DB_CAMINF_IPA];
                unCameraTreeView(_cid, camCnt, _ipa, fmTreeItem);
            }
            return;
        }

        /// <summary>
        /// 未接続カメラ情報表示ビューを構築、表示する
        /// </summary>
        /// <param name="camId"></param>
        /// <param name="camCnt"></param>
        /// <param name="camIpa"></param>
        /// <param name="parentItem"></param>
        private void unCameraTreeView(long camId, int camCnt, string camIpa, TreeViewItem parentItem)
        {
            // カメラビュー作成
            TreeViewItem cmTreeItem = new TreeViewItem();
            // Builds the same item as cameraTreeView, with the icon chosen by cameraErrorCheck and
            // the same label format.
            StackPanel panel = new StackPanel();
            panel.Orientation = Orientation.Horizontal;
            panel.Margin = new Thickness(MARGIN, MARGIN, MARGIN, MARGIN);
            // 画像のソースのアドレスを指定
            Image camimage = new Image();
            if (!cameraErrorCheck(camId))
            {
                camimage.Source = new BitmapImage(new Uri(@"../Images/t_camera_01.png", UriKind.Relative));
            }
            else
            {
                camimage.Source = new BitmapImage(new Uri(@"../Images/t_camera_not_01.png", UriKind.Relative));
            }
            camimage.Width = 24.0D;
            camimage.Height = 24.0D;
            panel.Children.Add(camimage);
            TextBlock camDataBlock = new TextBlock()
            {
                Text = cameraHeader + camCnt.ToString() + " [" + camIpa + "]",
                FontSize = 12,
            };
            panel.Children.Add(camDataBlock);
            cmTreeItem.Header = panel;
            cmTreeItem.IsExpanded = true;
            cmTreeItem.Foreground = Brushes.White;
            parentItem.Items.Add(cmTreeItem);
            return;

        }

        /// <summary>
        /// ツリー項目の種別ごとの処理
        /// </summary>
        /// <param name="item"></param>
        /// <param name="emsg"></param>
        private void nodeItemCheck(string item, ref string emsg)
        {
            // The kind comes from which header text the item contains. Kinds -1, 0, 3 and 4 leave
            // emsg and the error tables untouched.
            int selItem = SelectedItemKindGet(item);

            int start = -1;
            switch (selItem)
            {
                case 0: 
                    break;
                case 1:
                    // Takes the text between the first '[' and the last character, which the tree
                    // builds as ']'. For the 7-character item X [abc], start is 2 and Substring(3,
                    // 7 - 2 - 2) returns abc.
                    start = item.IndexOf("[");
                    strFmIpAddress = item.Substring(start + 1, item.Length - start - 2);

                    // 顔照合サーバに接続し、情報収集を行う
                    faceMatchServerCheck(ref emsg);

                    break;
                case 2:
                    start = item.IndexOf("[");
                    // Same parsing for a camera item. The camera's row is then found by comparing
                    // addresses, not ids, so the first row whose address matches is used.
                    strCameraIpAddress = item.Substring(start + 1, item.Length - start - 2);

                    // カメラが属している顔照合サーバのIPアドレスを取得しプロパティに保持する
                    foreach (DataRow cRow in cameraInfoTable.Rows)
                    {
                        string _ipa = (string)cRow[DB_CAMINF_IPA];

                        if (Utility.Utility.Instance.ipV4AddressSameCheck(_ipa, strCameraIpAddress))
                        {
                            // カメラ情報を取得
                            strCameraMacAddress = (string)cRow[DB_CAMINF_MAC];
                            // The database values replace the current user and password fields. If
                            // no row matches, all camera fields keep whatever the previous camera
                            // check stored.
                            strCameraPort = (string)cRow[DB_CAMINF_PORT];
                            strCameraUser = (string)cRow[DB_CAMINF_USER];
                            strCameraPass = (string)cRow[DB_CAMINF_PASS];

                            // 顔照合サーバの情報を取得
                            long _aliveid = (long)cRow["AliveId"];
                            // The owning server is found by the AliveId stamped during the load.
                            // An unassigned camera carries -1, matches no node row and gets an
                            // empty face-match address.
                            DataRow[] arow = nodeTable.Select("AliveID = " + _aliveid.ToString());
                            if (arow.Length > 0)
                            {
                                foreach (DataRow aRow in arow)
                                {
                                    // If several node rows match, the first one supplies the
                                    // address.
                                    strFmIpAddress = (string)aRow[DB_NODE_IPA];
                                    break;
                                }

                            }
                            else
                            {
                                strFmIpAddress = String.Empty;
                            }
                            break;
                        }

                    }

                    // カメラに接続し、情報収集を行う
                    cameraConnectSetSub(ref emsg);

                    break;
                case 3:
                    break;
                case 4:
                    break;
                case 5:
                    // The unassigned group has no server of its own, so the face-match address is
                    // cleared.
                    strFmIpAddress = String.Empty;
                    break;
                default:
                    break;
            }
            return;
        }

        /// <summary>
        /// ツリーの選択要素に反応し、設定項目ヘッダを返却します
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private int SelectedItemKindGet(string item)
        {
            int rKind = -1;
            // Headers are tested in a fixed order and the first one found wins, so a text
            // containing several header strings is classified by the earliest test.
            if (item.IndexOf(brokerHeader) != -1)
            {
                rKind = 0;

             }else if (item.IndexOf(facematchHeader) != -1)
            {
                rKind = 1;

            }else if (item.IndexOf(cameraHeader) != -1)
            {
                rKind = 2;

            }else if (item.IndexOf(terminalHeader) != -1)
            {
                rKind = 3;

            }else if (item.IndexOf(clientHeader) != -1)
            {
                rKind = 4;
            }else if (item.IndexOf(noCameraHeader) != -1)
            {
                rKind = 5;
            }
            // -1 means none of the six header texts appears in the item.
            return rKind;
        }
        #endregion

        #region ノード情報チェック
        /// <summary>
        /// 顔照合情報情報チェック
        /// </summary>
        /// <param name="emsg"></param>
        private void faceMatchServerCheck(ref string emsg)
        {
            /**
             * 本来であれば、本端末で使用するサーバについてはｗｅｂサーバ・ＤＢなどへ
             * の接続情報を保持しておき都度それを選択させるようにすべきだが、開通・
             * メンテナンス用として使用される状態において大半サーバは固定なのでハー
             * ドコード
             * ※もしくはＯＳにおける設定から取得
             * 
             */

            // 監視対象サーバー（稼動）データをDBから取得
            if (serverDataLoadFromDBsub(System.Convert.ToInt32(Settings.Default.DBCONTO),ref emsg))
            {
                // 顔認証側の情報を指定して情報取得
                int rt = ServerCheck.Instance.faceMatchServerErrorCheck(nodeTable, strFmIpAddress, strBrkIpAddress, 
                    strBrkMacAddress, _strBrkIpAddress, _strBrkMacAddress, 
                    _strFaceId, _strNodeNo, _strFaceIpAddress, _strFaceMacAddress, ref emsg);
                // The database read above uses the DBCONTO setting as its connection timeout, and
                // a value of 0 adds no timeout clause. A non-zero result from the comparison marks
                // as failed the face-match row whose address equals strFmIpAddress.
                if (rt != 0)
                {
                    nodeErrorSet(strFmIpAddress, DB_DEF_FM_NODE);
                }
                else
                {
                    // On success, the address and MAC the server reported are adopted, and the
                    // error mark for that address is removed.
                    strFmIpAddress = _strFaceIpAddress;
                    strFmMacAddress = _strFaceMacAddress;
                    nodeErrorReset(strFmIpAddress, DB_DEF_FM_NODE);

                }

            }else
            {
                // DB取得おタイムアウトした場合
                strFmMacAddress = String.Empty;
                // A failed database read counts as a node failure and clears the remembered
                // face-match MAC.
                nodeErrorSet(strFmIpAddress, DB_DEF_FM_NODE);

            }

            return;
        }
        #endregion

        #region カメラ接続 
        /// <summary>
        /// カメラ情報チェック
        /// </summary>
        private void cameraConnectSetSub(ref string emsg)
        {
            // emsg goes to the worker in an object array, because a ref parameter cannot be passed
            // through ParameterizedThreadStart. The worker writes its result back into slot 0.
            object[] args = new object[] { emsg };
            thread = new System.Threading.Thread(cameraConnectSetExecute);
            thread.Start(args);
            // ShowDialog blocks here until the worker closes the window; slot 0 is then read back
            // into emsg.
            waitDispOn(Properties.Resources.msg0200);
            emsg = (string)args[0];
            thread = null;
            return;
        }
        private void cameraConnectSetExecute(object args)
        {
            object[] args2 = (object[])args;
            string emsg = (string)args2[0];

            cameraConnectSet(ref emsg);

            args2[0] = emsg;
            // Closing the window through the dispatcher is the worker's last step, and it is what
            // releases the UI thread waiting in waitDispOn.
            waitDispOffByThread();
            return;
        }

        /// <summary>
        /// カメラ情報チェック
        /// </summary>
        /// <param name="emsg"></param>
        private void cameraConnectSet(ref string emsg)
        {
            string camip = strCameraIpAddress;
            string camport = strCameraPort;
            // A camera row with no port falls back to 80.
            if (camport == String.Empty)
            {
                camport = "80";
            }
            string camuser = strCameraUser;
            string campasw = strCameraPass;

            // camerrflg counts failures. The camera's error mark is removed only if it is still 0
            // at the end.
            int camerrflg = 0;

            //　カメラアクセスパラメータチェック
            if (!cameraConnectParameterCheck(camip, camport, camuser, campasw, ref emsg))
            {
                // Each early return leaves the camera marked as failed and skips the steps after
                // it.
                emsg = " Camera parameter error." + System.Environment.NewLine + "  " + emsg + System.Environment.NewLine;
                cameraErrorSet(camip);
                camerrflg++;
                return;
            }

            // カメラからMACアドレスを取得する
            string ccam_mac = String.Empty;
            string rbuffer = String.Empty;
            bool rs2cameraflg = false;
            string rs2instabidl = String.Empty;
            if (!cameraMacAddressGet(camip, camport, camuser, campasw, ref ccam_mac, ref rbuffer, ref rs2cameraflg, ref rs2instabidl, ref emsg))
            {

                // カメラからＭＡＣアドレスが取得できなかった場合は異常とする
                emsg = " Camera MAC Address cannot get." + System.Environment.NewLine + "  " + emsg + System.Environment.NewLine;
                // bS2Camera is updated before returning, so it reflects this camera's reply even
                // on failure.
                bS2Camera = rs2cameraflg;
                cameraErrorSet(camip);
                camerrflg++;
                return;
            }

            //シリコンVision接続保持
            bS2Camera = rs2cameraflg;
            // The install id is also stored in the Protocol singleton, where other code using
            // Protocol can read it after this check.
            strS2Installid = rs2instabidl;
            Protocol.Instance.strInstallId = rs2instabidl;
            // カメラから取得した顔認証パラメータ（facedata.txt）を保存域へ読込
            faceParmSaveAreaSet();

            // カメラから取得したMACアドレスと保存されているMACアドレスを比較する
            string cccam_mac = ccam_mac;
            // Face parameters are re-read from the file after the MAC step, so the comparison
            // below uses the file's content at that moment. The stored MAC is first checked for a
            // valid form, and only a valid one is compared with the MAC the camera returned.
            if (Utility.Utility.Instance.macAddressCheck(strCameraMacAddress, "", false))
            {
                // An ordinal string comparison: the same MAC written with different letter case or
                // separators counts as different.
                if (cccam_mac != strCameraMacAddress)
                {
                    // These branches replace emsg, while the face-parameter branch below appends
                    // to it, so a MAC problem and a face-server problem can both be reported.
                    emsg = " Camera MAC Address different" + System.Environment.NewLine + "  " + emsg + System.Environment.NewLine;
                    emsg += "  " + strCameraMacAddress + " --> " + ccam_mac;
                    cameraErrorSet(camip);
                    camerrflg++;
                }

            }
            else
            {
                emsg = " Camera MAC Address Illeagal value." + System.Environment.NewLine + "  " + strCameraMacAddress + System.Environment.NewLine;
                cameraErrorSet(camip);
                camerrflg++;
            }
            // Compares the face-match server address with the one or two addresses from the face
            // parameter file. It runs even after a MAC mismatch, and a non-zero result returns
            // early.
            if( ServerCheck.Instance.cameraFaceServerErrorCheck((string)strFmIpAddress, (string)strFaceServIPSv, (string)strFaceServ2IPSv) != 0)
            {
                // カメラの保持している顔照合サーバ情報と保存されている情報を比較する
                emsg += " Camera Face Parameter Illeagal." + System.Environment.NewLine;
                emsg += "  send IP [" + strFaceServIPSv + "]" + System.Environment.NewLine;
                if(strFaceServ2IPSv != String.Empty)
                {
                    emsg += "  send IP2[" + strFaceServ2IPSv + "]" + System.Environment.NewLine;
                }
                cameraErrorSet(camip);
                camerrflg++;
                return;
            }
            // A camera that fails both the MAC and the face check gets two rows in
            // cameraErrorTable. cameraErrorTableDel deletes every matching row, so a later clean
            // check still clears it.
            if (camerrflg==0)
            {
                cameraErrorReSet(camip);
            }
            return;
        }

        /// <summary>
        /// カメラアクセスパラメータチェック
        /// </summary>
        /// <param name="camIp"></param>
        /// <param name="camPort"></param>
        /// <param name="camUser"></param>
        /// <param name="camPswd"></param>
        /// <returns></returns>
        private bool cameraConnectParameterCheck(string camIp, string camPort, string camUser, string camPswd, ref string emsg)
        {
            // Passes straight through to camInterface, where the parameter rules are applied.
            return camInterface.Instance.cameraConnectParameterCheck(camIp, camPort, camUser, camPswd, ref emsg);
        }


        /// <summary>
        /// カメラからＭＡＣアドレスを取得する
        /// </summary>
        /// <param name="camIp"></param>
        /// <param name="camPort"></param>
        /// <param name="camUser"></param>
        /// <param name="camPswd"></param>
        /// <param name="camMac"></param>
        /// <param name="emsg"></param>
        /// <returns></returns>
        private bool cameraMacAddressGet(string camIp, string camPort, string camUser, string camPswd, ref string camMac, ref string buffer, ref bool s2flag, ref string s2id, ref string emsg)
        {
            bool rt = false;
            // Besides the MAC, returns the camera's raw reply in buffer, plus the S2 flag and
            // install id.
            rt = camInterface.Instance.cameraMacAddressGet(camIp, camPort, camUser, camPswd, ref camMac, ref buffer, ref s2flag, ref s2id, ref emsg);
            return rt;
        }
        #endregion
        #region ユーティリティ（本来はAPI化）
        /// <summary>
        ///  定義情報のセットアップ
        /// </summary>
        /// <param name="buf"></param>
        /// <returns></returns>
        private String quoteDelBuf(String buf)
        {
            return Utility.Utility.Instance.quoteDelBuf(buf);
        }

        /// <summary>
        /// 顔認証パラメータ保存域初期化
        /// </summary>
        private void faceParmSaveAreaInit()
        {
            strFaceDetectionSv = "";
            strFaceServIPSv = "";
            strFaceServPortSv = "";
            strFaceThumbServiceSv = "";
            strFaceAlgoIdSv = "";
            strFaceBaseDetSv = "";
            strFaceSenseSv = "";
            strFaceServ2IPSv = "";
            strFaceServ2PortSv = "";
            strFaceThumbService2Sv = "";
            return;
        }

        /// <summary>
        /// 顔認証パラメータ保存域ファイルからセット
        /// </summary>
        private void faceParmSaveAreaSet()
        {

            // Because the fields are cleared first, a failure to open or read the file leaves
            // every value empty, and the camera check then compares against empty addresses.
            faceParmSaveAreaInit();

            // パラメータ保存ファイルから読込
            // 所在 C:\TELRARA900\tool 
            // 名称 facedata.txt
            StreamReader bufss = null;
            try
            {
                // The file is read as UTF-8 from a fixed absolute path. A missing file throws into
                // the catch below.
                bufss = new StreamReader(FACE_DATA_FILE_PATH + FACE_DATA_FILE_NAME, System.Text.Encoding.UTF8);

                string aline;
                // Peek returns -1 at end of stream.
                while (bufss.Peek() >= 0)
                {
                    aline = bufss.ReadLine();
                    if (aline != null)
                    {
                        // Each line is KEY,value. The key and its comma are cut off and the rest
                        // is unquoted. A key seen twice keeps its last value, and lines with other
                        // keys are ignored.
                        if (aline.StartsWith(FACEPARAM_FACEDETECT))
                        {
                            strFaceBaseDetSv = quoteDelBuf(aline.Substring(FACEPARAM_FACEDETECT.Length));
                        }
                        else if (aline.StartsWith(FACEPARAM_FACEDETECTSENSE))
                        {
                            strFaceSenseSv = quoteDelBuf(aline.Substring(FACEPARAM_FACEDETECTSENSE.Length));
                        }
                        else if (aline.StartsWith(FACEPARAM_THUMB))
                        {
                            strFaceDetectionSv = quoteDelBuf(aline.Substring(FACEPARAM_THUMB.Length));
                        }
                        else if (aline.StartsWith(FACEPARAM_THUMB_ADDR))
                        {
                            strFaceServIPSv = quoteDelBuf(aline.Substring(FACEPARAM_THUMB_ADDR.Length));
                        }
                        else if (aline.StartsWith(FACEPARAM_THUMB_PORT))
                        {
                            strFaceServPortSv = quoteDelBuf(aline.Substring(FACEPARAM_THUMB_PORT.Length));
                        }
                        else if (aline.StartsWith(FACEPARAM_THUMB_SERVICE))
                        {
                            strFaceThumbServiceSv = quoteDelBuf(aline.Substring(FACEPARAM_THUMB_SERVICE.Length));
                        }
                        else if (aline.StartsWith(FACEPARAM_THUMB_ADDR2))
                        {
                            strFaceServ2IPSv = quoteDelBuf(aline.Substring(FACEPARAM_THUMB_ADDR2.Length));
                        }
                        else if (aline.StartsWith(FACEPARAM_THUMB_PORT2))
                        {
                            strFaceServ2PortSv = quoteDelBuf(aline.Substring(FACEPARAM_THUMB_PORT2.Length));
                        }
                        else if (aline.StartsWith(FACEPARAM_THUMB_SERVICE2))
                        {
                            strFaceThumbService2Sv = quoteDelBuf(aline.Substring(FACEPARAM_THUMB_SERVICE2.Length));
                        }
                        else if (aline.StartsWith(FACEPARAM_THUMB_ALGO))
                        {
                            strFaceAlgoIdSv = quoteDelBuf(aline.Substring(FACEPARAM_THUMB_ALGO.Length));
                        }
                    }
                }
                // The console trace leaves out the second-server entries.
                Console.WriteLine("FaceDet[" + strFaceBaseDetSv +
                    "]FaceSense[" + strFaceSenseSv +
                    "]Thumb[" + strFaceDetectionSv +
                    "]ThumbIP[" + strFaceServIPSv +
                    "]ThumbPort[" + strFaceServPortSv +
                    "]ThumbService[" + strFaceThumbServiceSv +
                    "]ThumbAlgo[" + strFaceAlgoIdSv + "]");

            }catch( Exception e)
            {
                // Open and read errors are only written to the console, so callers cannot tell a
                // missing file from one that lacks these keys.
                Console.WriteLine("faceParmGet:" + e.Message);
            }
            finally
            {
                if (bufss != null)
                {
                    // The reader is closed whether or not parsing failed.
                    bufss.Close();
                }
            }

            return;
        }

        #endregion

        #region データテーブル

        #region データテーブルユーティリティ
        /// <summary>
        /// データテーブル初期化
        /// </summary>
        private void dataTableInit()
        {
            // Creates each table's columns once; the *Init methods called later reinitialize these
            // same tables instead of creating new ones.
            brokerTableRegist();
            nodeTableRegist();
            nodeErrorTableRegist();
            cameraInfoTableRegist();
            cameraErrorTableRegist();
            serverLinkTableRegist();
            camAssignTableRegist();
            return;
        }
        #endregion

        #region ブローカ情報テーブル
        /// <summary>
        ///  ブローカ情報テーブル作成
        /// </summary>
        private void brokerTableRegist()
        {

            brokerTable = new DataTable();
            brokerTable.Columns.Add("Item1", typeof(String));           // 項目１
            brokerTable.Columns.Add("Item2", typeof(String));           // 項目２
            brokerTable.Columns.Add("Contents", typeof(String));        // 内容

            brokerTableInit();
            return;
        }

        /// <summary>
        /// ブローカ情報テーブル初期化
        /// </summary>
        private void brokerTableInit()
        {
            // Every table here is reinitialized through the shared DtCommon helper.
            DtCommon.Instance.dTableInit(brokerTable);
            return;

        }
        #endregion

        #region ノード情報テーブル

        /// <summary>
        /// ノード情報テーブル登録
        /// </summary>
        private void nodeTableRegist()
        {
            nodeTable = new DataTable();
            // This column order defines the DB_NODE_* indexes.
            nodeTable.Columns.Add("AliveID", typeof(Int64));        //Alive ID
            nodeTable.Columns.Add("IPA", typeof(String));           //IP Address
            nodeTable.Columns.Add("Port", typeof(String));          //Port No
            nodeTable.Columns.Add("NodeType", typeof(Int16));       //Node Type
            nodeTable.Columns.Add("NodeTypeNo", typeof(Int16));     //Node No
            nodeTable.Columns.Add("NodeTypeBrno", typeof(Int16));   //Node Br No
            nodeTable.Columns.Add("Redun", typeof(Int16));          //RedunState
            nodeTable.Columns.Add("Error", typeof(Int16));          //Error
            nodeTableInit();
            return;
        }
        /// <summary>
        /// ノード情報テーブル初期化
        /// </summary>
        private void nodeTableInit()
        {
            DtCommon.Instance.dTableInit(nodeTable);
            return;
        }

        /// <summary>
        /// ノードテーブルセット
        /// </summary>
        /// <param name="aliveid"></param>
        /// <param name="ipa"></param>
        /// <param name="port"></param>
        /// <param name="type"></param>
        /// <param name="no"></param>
        /// <param name="brno"></param>
        /// <param name="redun"></param>
        private void nodeTableSet(long aliveid, string ipa, string port, short type, short no, short brno, short redun)
        {
            DataRow nRow = nodeTable.NewRow();
            nRow[DB_NODE_ALIVEID] = aliveid;
            nRow[DB_NODE_IPA] = ipa;
            nRow[DB_NODE_PORT] = port;
            nRow[DB_NODE_TYPE] = type;
            nRow[DB_NODE_TYPENO] = no;
            nRow[DB_NODE_TYPEBRNO] = brno;
            nRow[DB_NODE_REDUN] = redun;

            // Error is written as 0 here. nodeDataLoadFromDB adds its rows directly and does not
            // set this column.
            nRow["Error"] = 0;
            nodeTable.Rows.Add(nRow);

            return;
        }

        /// <summary>
        /// ノードテーブル接続ノードタイプ検索
        /// </summary>
        /// <param name="nodetype"></param>
        /// <param name="aid"></param>
        /// <returns></returns>
        private bool nodeTypeGetFromNodeTable(ref short nodetype, long aid)
        {
            bool bRedun = false;
            // nodetype defaults to the broker value, so callers need the returned flag to tell a
            // broker row from an alive id that was not found.
            nodetype = DB_DEF_BROKER_NODE;
            foreach (DataRow nRow in nodeTable.Rows)
            {
                long _aliveid = (long)nRow[DB_NODE_ALIVEID];
                if (_aliveid == aid)
                {
                    long _redun = (short)nRow[DB_NODE_TYPE];
                    nodetype = (short)_redun;
                    bRedun = true;
                    break;
                }
            }

            return bRedun;
        }

        /// <summary>
        /// ノードテーブル冗長ノード検索（ブローカ）
        /// </summary>
        /// <param name="iRedun"></param>
        /// <returns></returns>
        private bool nodeBrokerSearch(short iRedun)
        {
            bool bRedun = false;
            foreach (DataRow nRow in nodeTable.Rows)
            {
                short _redunt = (short)nRow[DB_NODE_TYPE];
                // Returns true as soon as any broker row has the requested redundancy state.
                if (_redunt == DB_DEF_BROKER_NODE)
                {
                    short _redun = (short)nRow[DB_NODE_REDUN];
                    if (_redun == iRedun)
                    {
                        bRedun = true;
                        break;
                    }
                }

            }
            return bRedun;
        }

        /// <summary>
        /// ノードテーブル冗長ノード検索数（顔照合）
        /// </summary>
        /// <param name="iRedun"></param>
        /// <returns></returns>
        private bool nodeFaceMatchMaxCheck(short iRedun)
        {
            bool rt = false;
            short chkcnt = 0;
            // ノードテーブル参照(Key:冗長識別子)
            foreach (DataRow nRow in nodeTable.Rows)
            {
                short _redunt = (short)nRow[DB_NODE_TYPE];
                if (_redunt == DB_DEF_FM_NODE)
                {
                    short _redun = (short)nRow[DB_NODE_REDUN];
                    if (_redun == iRedun)
                    {
                        chkcnt++;
                    }
                }
            }
            // Counts face-match rows in the given redundancy state and returns true while the
            // count is below DEF_MAX_FMNODE_NUM: 9 matching rows give true, 10 give false.
            if (chkcnt < DEF_MAX_FMNODE_NUM)
            {
                rt = true;
            }
            return rt;
        }


        #endregion

        #region サーバ・カメラ紐付テーブル

        /// <summary>
        /// サーバカメラ紐付テーブル登録
        /// </summary>
        private void serverLinkTableRegist()
        {

            serverLinkTable = new System.Data.DataTable();

            // サーバ情報のキーを保持
            serverLinkTable.Columns.Add("ServerLinkId", typeof(Int64));       // サーバ紐付きID

            // 表示・判定情報(内部使用項目も含む）
            serverLinkTable.Columns.Add("AliveId", typeof(Int64));       // ALIVID
            // This column order defines the DB_LINK_* indexes.
            serverLinkTable.Columns.Add("CamInfoId", typeof(Int64));       // CamInfID

            serverLinkTableInit();
            return;
        }

        /// <summary>
        /// サーバカメラ紐付テーブル初期化
        /// </summary>
        private void serverLinkTableInit()
        {
            DtCommon.Instance.dTableInit(serverLinkTable);
            return;
        }

        #endregion

        #region カメラ情報テーブル
        /// <summary>
        ///  カメラ情報テーブル
        /// </summary>
        private void cameraInfoTableRegist()
        {

            cameraInfoTable = new DataTable();

            // カメラ情報のキーを保持
            cameraInfoTable.Columns.Add("CamInfoId", typeof(Int64));       // カメラ情報Id
            cameraInfoTable.Columns.Add("CamId", typeof(Int64));           // CamId
            cameraInfoTable.Columns.Add("Guid", typeof(String));           // GUID

            // カメラ情報を保持
            cameraInfoTable.Columns.Add("Mac", typeof(String));            // MACアドレス
            // The first eight columns mirror camera_info and line up with DB_CAMINF_*; the columns
            // after them are reached by name.
            cameraInfoTable.Columns.Add("CamIpa", typeof(String));         // カメラIPアドレス
            cameraInfoTable.Columns.Add("CamPort", typeof(String));        // カメラポート
            cameraInfoTable.Columns.Add("CamUser", typeof(String));        // カメラユーザ
            cameraInfoTable.Columns.Add("CamPass", typeof(String));        // カメラパスワード

            // 照合サーバ情報
            cameraInfoTable.Columns.Add("ServerLinkId", typeof(Int64));    // サーバ紐付けID
            // AliveId -1 means no server link was found, and nodeTreeView places such cameras in
            // the unassigned group.
            cameraInfoTable.Columns.Add("AliveId", typeof(Int64));         // AliveId

            // 表示・判定情報(内部使用項目も含む）
            cameraInfoTable.Columns.Add("bAssign", typeof(Boolean));       // 割り当て済み？(DB登録お済み）
            cameraInfoTable.Columns.Add("bAddReq", typeof(Boolean));       // サーバー追加要求ある際はtrue
            // cameraInfoDataLoadFromDB does not fill the Face* columns.
            cameraInfoTable.Columns.Add("FaceDet", typeof(Boolean));       // カメラ顔特徴抽出有無
            cameraInfoTable.Columns.Add("FaceSense", typeof(String));      // カメラ顔認証設定レベル
            cameraInfoTable.Columns.Add("FaceServer", typeof(String));     // カメラ顔認証サーバ
            cameraInfoTable.Columns.Add("FacePort", typeof(String));       // カメラ顔認証ポート

            cameraInfoTableInit();
            return;
        }


        /// <summary>
        /// カメラ情報初期化
        /// </summary>
        private void cameraInfoTableInit()
        {
            DtCommon.Instance.dTableInit(cameraInfoTable);
            return;

        }

         #endregion

        #region アサイン済みカメラ情報テーブル
        /// <summary>
        /// アサイン済みカメラ情報テーブル
        /// </summary>
        private void camAssignTableRegist()
        {

            camAssignTable = new DataTable();

            // カメラ情報のキーを保持
            camAssignTable.Columns.Add("CamInfoId", typeof(Int64));       // カメラ情報Id
            camAssignTable.Columns.Add("CamId", typeof(Int64));           // CamId
            camAssignTable.Columns.Add("Guid", typeof(String));           // GUID

            // カメラ情報を保持
            camAssignTable.Columns.Add("Mac", typeof(String));            // MACアドレス
            camAssignTable.Columns.Add("CamIpa", typeof(String));         // カメラIPアドレス

            camAssignTableInit();
            return;
        }


        /// <summary>
        /// アサイン済みカメラ情報初期化
        /// </summary>
        private void camAssignTableInit()
        {
            DtCommon.Instance.dTableInit(camAssignTable);

            return;
        }

        /// <summary>
        /// アサイン済みカメラ情報読込
        /// </summary>
        /// <returns></returns>
        private bool assignCameraDataLoad()
        {
            bool rt = false;
            try
            {
                foreach (DataRow cRow in cameraInfoTable.Rows)
                {
                    // The casts assume every column holds a value. A DBNull in any of them throws
                    // into the catch, which shows a message and returns false.
                    long _camInfoId = (long)cRow[DB_CAMINF_CAMINFID];
                    long _camId = (long)cRow[DB_CAMINF_CAMID];
                    string _guid = (string)cRow[DB_CAMINF_GUID];
                    string _mac = (string)cRow[DB_CAMINF_MAC];
                    string _camipa = (string)cRow[DB_CAMINF_IPA];
                    long _sid = (long)cRow["ServerLinkId"];
                    long _aid = (long)cRow["AliveId"];
                    bool _assign = (bool)cRow["bAssign"];
                    bool _addreq = (bool)cRow["bAddReq"];

                    // Only cameras flagged bAddReq are copied, and they are appended to whatever
                    // rows camAssignTable already holds.
                    if (_addreq)
                    {
                        DataRow nRow = camAssignTable.NewRow();
                        nRow["CamInfoId"] = _camInfoId;
                        nRow["CamId"] = _camId;
                        nRow["Guid"] = _guid;
                        nRow["Mac"] = _mac;
                        nRow["CamIpa"] = _camipa;
                        camAssignTable.Rows.Add(nRow);
                    }
                }
                rt = true;

            }catch( Exception ex)
            {
                MessageBox.Show(Properties.Resources.dmsg0205 + System.Environment.NewLine + ex.Message,
                            Properties.Resources.dmsg0040, MessageBoxButton.OK,
                            MessageBoxImage.Error);
            }

            return rt;
        }

        /// <summary>
        /// カメライベントデータリセット
        /// カメラをランク前のためリセット
        /// </summary>
        private void cameraInfoDataReload()
        {
            // Reset must run before Set, so that cameras with no link in serverLinkTable lose
            // their flags.
            cameraInfoDataReset();
            cameraInfoDataSet();
        }

        /// <summary>
        /// カメライベントデータリセット
        /// カメラをランク前のためリセット
        /// </summary>
        private void cameraInfoDataReset()
        {
            foreach (DataRow cRow in cameraInfoTable.Rows)
            {
                cRow["bAssign"] = false;
                cRow["bAddReq"] = false;
                // AliveId is left unchanged here.
                cRow["ServerLinkId"] = -1;
            }
        }

        /// <summary>
        /// カメライベントデータセット
        /// </summary>
        private void cameraInfoDataSet()
        {
            foreach (DataRow cRow in cameraInfoTable.Rows)
            {
                // ノードに割り当て済みか？
                long _getCamId = (long)cRow[DB_CAMINF_CAMINFID];
                // serverLinkTable holds one node's links at a time, so only cameras linked to that
                // node are flagged. The first matching link row supplies ServerLinkId.
                foreach (DataRow SRow in serverLinkTable.Rows)
                {
                    long _linkCamId = (long)SRow[DB_LINK_CAMINFID];
                    if (_getCamId == _linkCamId)
                    {
                        cRow["bAssign"] = true;
                        cRow["bAddReq"] = true;
                        cRow["ServerLinkId"] = SRow["ServerLinkId"];
                        break;
                    }
                }

            }
            return;
        }
        #endregion

        #region ノードエラー情報テーブル
        /// <summary>
        /// ノードエラー情報テーブル
        /// </summary>
        private void nodeErrorTableRegist()
        {
            nodeErrorTable = new DataTable();
            nodeErrorTable.Columns.Add("AliveID", typeof(Int64));       //Alive ID

            nodeErrorTableInit();
        }
        private void nodeErrorTableInit()
        {
            // The node error helpers below pass nodeErrorTable to DtNodeErrorTable on every call.
            DtNodeErrorTable.Instance.nodeErrorTableInit(nodeErrorTable);
        }
        private bool nodeErrorTableAdd(long aid)
        {
            return DtNodeErrorTable.Instance.nodeErrorTableAdd(nodeErrorTable, aid);
        }
        private bool nodeErrorTableDel(long aid)
        {
            return DtNodeErrorTable.Instance.nodeErrorTableDel(nodeErrorTable, aid);
        }
        private bool nodeErrorCheck(long aid)
        {
            return DtNodeErrorTable.Instance.nodeErrorCheck(nodeErrorTable, aid);
        }

        /// <summary>
        /// ノードエラー情報無効にする
        /// </summary>
        /// <param name="ipa"></param>
        /// <param name="nodeType"></param>
        private bool nodeErrorSet(string ipa, short nodeType)
        {
            // Marks the first node of the given type whose address matches, and returns false when
            // none matches.
            bool rt = false;
            foreach (DataRow nRow in nodeTable.Rows)
            {
                string _ipa = (string)nRow[DB_NODE_IPA];
                short _type = (short)nRow[DB_NODE_TYPE];
                if (nodeType == _type)
                {
                    if (Utility.Utility.Instance.ipV4AddressSameCheck(ipa, _ipa))
                    {
                        long _alive = (long) nRow[DB_NODE_ALIVEID];
                        rt = nodeErrorTableAdd(_alive);
                        break;
                    }
                }
            }
            return rt;
        }

        /// <summary>
        /// ノードエラー情報有効にする
        /// </summary>
        /// <param name="ipa"></param>
        /// <param name="nodeType"></param>
        private bool nodeErrorReset(string ipa, short nodeType)
        {
            bool rt = false;
            foreach (DataRow nRow in nodeTable.Rows)
            {
                string _ipa = (string)nRow[DB_NODE_IPA];
                short _type = (short)nRow[DB_NODE_TYPE];
                // As in nodeErrorSet, the first node of this type with this address is cleared.
                if (nodeType == _type && Utility.Utility.Instance.ipV4AddressSameCheck(ipa, _ipa))
                {
                    long _alive = (long)nRow[DB_NODE_ALIVEID];
                    rt = nodeErrorTableDel(_alive);
                    break;
                }
            }
            return rt;
        }
        #endregion

        #region カメラ状態情報テーブル
        /// <summary>
        /// カメラ状態情報テーブル
        /// </summary>
        private void cameraErrorTableRegist()
        {
            cameraErrorTable = new DataTable();

            // カメラ状態情報のインフォIDを保持
            cameraErrorTable.Columns.Add("CamInfoId", typeof(Int64));       // カメラ情報Id

            cameraErrorTableInit();
            return;
        }

        /// <summary>
        /// カメラエラーテーブル初期化
        /// </summary>
        private void cameraErrorTableInit()
        {
            DtCommon.Instance.dTableInit(cameraErrorTable);
        }

        /// <summary>
        /// カメラエラーテーブル登録
        /// </summary>
        /// <param name="cid"></param>
        /// <returns></returns>
        private bool cameraErrorTableAdd(long cid)
        {
            // The table has no key, so the same id can be added twice. cameraErrorCheck needs only
            // one row, and cameraErrorTableDel removes them all.
            bool rt = false;
            try
            {
                DataRow cRow = cameraErrorTable.NewRow();
                cRow["CamInfoId"] = cid;
                cameraErrorTable.Rows.Add(cRow);
                rt = true;
            }catch(Exception e)
            {
                Console.WriteLine("cameraErrorTableAdd: " + e.Message);
            }
            return rt;
        }
        /// <summary>
        /// カメラエラーテーブル削除
        /// </summary>
        /// <param name="cid"></param>
        /// <returns></returns>
        private bool cameraErrorTableDel(long cid)
        {
            bool rt = false;
            try
            {
                // Deleted rows are committed with AcceptChanges, so later Select calls no longer
                // find them. An id with no rows also counts as success. On an exception, pending
                // changes are rolled back and false is returned.
                DataRow[] cRow = cameraErrorTable.Select("CamInfoId=" + cid.ToString());
                if (cRow.Length > 0)
                {
                    foreach(DataRow wRow in cRow)
                    {
                        if(wRow.RowState != DataRowState.Deleted)
                        {
                            wRow.Delete();
                        }
                    }
                    cameraErrorTable.AcceptChanges();
                    rt = true;
                }
                else
                {
                    rt = true;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("cameraErrorTableDel: " + e.Message);
                cameraErrorTable.RejectChanges();
            }
            return rt;
        }

        private bool cameraErrorCheck(long cid)
        {
            bool rt = false;

            // Any row with the id marks the camera as failed.
            DataRow[] cRow = cameraErrorTable.Select("CamInfoId=" + cid.ToString());
            if(cRow.Length > 0)
            {
                rt = true;
            }

            return rt;
        }

        private bool cameraErrorSet(string ipa)
        {
            bool rt = false;
            // Marks the CamInfoId of the first camera row with this address; returns false when no
            // row matches.
            foreach (DataRow cRow in cameraInfoTable.Rows)
            {
                string _ipa = (string)cRow[DB_CAMINF_IPA];

                if (Utility.Utility.Instance.ipV4AddressSameCheck(ipa, _ipa))
                {
                    long _caminfo = (long)cRow[DB_CAMINF_CAMINFID];
                    rt= cameraErrorTableAdd(_caminfo);
                    break;
                }
            }
            return rt;
        }

        private bool cameraErrorReSet(string ipa)
        {
            bool rt = false;
            foreach (DataRow cRow in cameraInfoTable.Rows)
            {
                string _ipa = (string)cRow[DB_CAMINF_IPA];

                if (Utility.Utility.Instance.ipV4AddressSameCheck(ipa, _ipa))
                {
                    long _caminfo = (long)cRow[DB_CAMINF_CAMINFID];
                    rt = cameraErrorTableDel(_caminfo);
                    break;
                }
            }
            return rt;
        }

        #endregion

        #region DBアクセス

        /// <summary>
        /// プロパティより接続先データーベース名称を構築し返却する
        /// </summary>
        /// <returns></returns>
        private String brokerDataBaseSelect()
        {

            //敢えてここでは固定にしておく
            String dbSelect;
            // Always the broker database suffix, regardless of settings.
            dbSelect = OMM_CONNECT_SQL3;
            return dbSelect;

        }

        /// <summary>
        /// マスターサーバ判定
        /// </summary>
        /// <returns></returns>
        private bool masterServerCheck()
        {
            // TELRARA900ではブローカーからDB情報取得とする
            bool rt = false;
            // An exact string comparison, so the same address written in two different forms does
            // not match.
            if (Settings.Default.BROKER_IP != String.Empty && Settings.Default.BROKER_IP == Settings.Default.FACE_IP)
            {
                rt = true;
            }
            return rt;
        }

        /// <summary>
        /// DBサーバーから監視情報を取得（顔照合）
        /// </summary>
        private void serverDataLoadFromDBexecute(object args)
        {
            // Array layout shared with serverDataLoadFromDBsub: [0] address to connect to, [1]
            // emsg in and out, [2] success flag out, [3] timeout in.
            object[] args2 = (object[])args;
            string connIpa = (string)args2[0];
            string emsg = (string)args2[1];
            int timeout = (int)args2[3];

            threadStatus = false;
            if (serverDataLoadFromDB(connIpa, timeout, ref emsg))
            {
                threadStatus = true;
            }
            args2[1] = emsg;
            // The success flag is also copied into the array, and the caller reads the array slot
            // rather than the shared field.
            args2[2] = threadStatus;
            waitDispOffByThread();
            return;
        }
        private bool serverDataLoadFromDBsub(ref string emsg)
        {
            // Timeout 0 means no TimeOut clause is added to the connection string.
            return serverDataLoadFromDBsub(0, ref emsg);
        }
        /// <summary>
        /// DBサーバーから監視情報を取得（顔照合）
        /// </summary>
        private bool serverDataLoadFromDBsub(int tmout, ref string emsg)
        {
            bool rt = false;
            // Connects to strFmIpAddress as it stands at this call; the address is captured before
            // the worker starts.
            string connIpa = strFmIpAddress;
            object[] args = new object[] { connIpa, emsg, rt, tmout };

            thread = new System.Threading.Thread(serverDataLoadFromDBexecute);
            thread.Start(args);
            waitDispOn(Properties.Resources.msg0200);
            thread = null;
            emsg = (string)args[1];
            rt = (bool)args[2];
            // A read with no error text whose reported server address differs from the one
            // connected to yields a message, while the return value stays true. _strFaceIpAddress
            // holds this read's value or, if the key was absent, an earlier one.
            if( (emsg == String.Empty) && (connIpa != _strFaceIpAddress))
            {
                emsg = Properties.Resources.dmsg6021 + System.Environment.NewLine;
            }
            return rt;
        }
        private bool serverDataLoadFromDB(string connIp, int tmout, ref string emsg)
        {
            bool rt = false;
            string connSql = OMM_CONNECT_SQL1;
            // For host h the string becomes Server=h; followed by the face-match server suffix.
            connSql = connSql + connIp + ";" + OMM_CONNECT_SQL2;
            if (tmout > 0)
            {
                // With tmout 5 the string ends in TimeOut=5;, which Npgsql uses as the connection
                // timeout in seconds.
                connSql = connSql + "TimeOut=" + tmout + ";";
            }

            NpgsqlConnection conn = new NpgsqlConnection(connSql);

            string instSql = "SELECT key1, key2, value FROM parameter_info ";
            // Selects six key pairs from parameter_info. Rows may come back in any order, so each
            // is mapped by its keys below.
            instSql = instSql + "WHERE (key1 = 'server' AND key2 = 'ip_address')";

            instSql = instSql + " OR (key1 = 'server' AND key2 = 'mac_address')";

            instSql = instSql + " OR (key1 = 'server' AND key2 = 'id')";

            instSql = instSql + " OR (key1 = 'node' AND key2 = 'no')";

            instSql = instSql + " OR (key1 = 'broker_1' AND key2 = 'ip_address')";

            instSql = instSql + " OR (key1 = 'broker_1' AND key2 = 'mac_address')";

            instSql = instSql + ";";
            try
            {
                conn.Open();

                NpgsqlCommand command = new NpgsqlCommand(instSql, conn);
                NpgsqlDataReader dr = command.ExecuteReader();
                while (dr.Read())
                {
                    try
                    {
                        // A NULL in any column makes GetString throw, which ends the whole read
                        // with rt still false.
                        string key1 = dr.GetString(0);
                        string key2 = dr.GetString(1);
                        string val = dr.GetString(2);
                        if ((key1 == "server") && (key2 == "ip_address"))
                        {
                            _strFaceIpAddress = val;
                        }
                        else if ((key1 == "server") && (key2 == "mac_address"))
                        {
                            _strFaceMacAddress = val;
                        }
                        else if ((key1 == "server") && (key2 == "id"))
                        {
                            _strFaceId = val;
                        }
                        else if ((key1 == "node") && (key2 == "no"))
                        {
                            _strNodeNo = val;
                        }
                        else if ((key1 == "broker_1") && (key2 == "ip_address"))
                        {
                            _strBrkIpAddress = val;
                        }
                        else if ((key1 == "broker_1") && (key2 == "mac_address"))
                        {
                            _strBrkMacAddress = val;
                        }
                    }catch(Exception e)
                    {
                        emsg = Properties.Resources.dmsg0205 + System.Environment.NewLine + e.Message + System.Environment.NewLine;
                        conn.Close();
                        return rt;
                    }
                }
                // Success only means the query ran; none of the keys has to be present.
                rt = true;

            }catch( Exception e)
            {
                emsg = Properties.Resources.dmsg0205 + System.Environment.NewLine + e.Message + System.Environment.NewLine;
            }
            finally
            {
                conn.Close();
            }
            return rt;
        }

        /// <summary>
        /// ブローカー接続情報を取得
        /// </summary>
        private void brokerDataLoadFromDBexecute()
        {
            // Set to false before the query, so a failed query leaves false for the caller.
            threadStatus = false;
            if (brokerDataLoadFromDB())
            {
                threadStatus = true;
            }
            waitDispOffByThread();
            return;
        }
        private bool brokerDataLoadFromDBsub()
        {
            bool rt = false;
            thread = new System.Threading.Thread(brokerDataLoadFromDBexecute);
            thread.Start();
            // Waits behind the modal window, then reads threadStatus once the worker has closed
            // it.
            waitDispOn(Properties.Resources.msg0200);
            thread = null;
            if (threadStatus)
            {
                rt = true;
            }
            return rt;
        }
        private bool brokerDataLoadFromDB()
        {
            bool rt = false;
            string connSql = OMM_CONNECT_SQL1;
            // Connects to the broker's database at strBrkIpAddress.
            connSql = connSql + strBrkIpAddress + ";" + brokerDataBaseSelect();
            NpgsqlConnection conn = new NpgsqlConnection(connSql);
            string instSql = "select key1, key2, value from parameter_info ";
            instSql = instSql + "where (key1 = 'broker_1' and key2 = 'ip_address')";
            instSql = instSql + " or (key1 = 'broker_1' and key2 = 'port')";
            instSql = instSql + " or (key1 = 'broker_1' and key2 = 'mac_address')";
            instSql = instSql + ";";
            try
            {
                conn.Open();

                NpgsqlCommand command = new NpgsqlCommand(instSql, conn);
                NpgsqlDataReader dr = command.ExecuteReader();
                while (dr.Read())
                {
                    try
                    {
                        string key1 = dr.GetString(0);
                        string key2 = dr.GetString(1);
                        string val = dr.GetString(2);
                        if ((key1 == "broker_1") && (key2 == "ip_address"))
                        {
                            _strBrkIpAddress = val;
                        }
                        else if ((key1 == "broker_1") && (key2 == "port"))
                        {
                            _strBrkPortNo = val;
                        }
                        else if ((key1 == "broker_1") && (key2 == "mac_address"))
                        {
                            _strBrkMacAddress = val;
                        }
                    }
                    catch (Exception e)
                    {
                        // Unlike serverDataLoadFromDB, a bad row is reported and skipped, the read
                        // continues, and the method still returns true.
                        MessageBox.Show(Properties.Resources.dmsg0205 + System.Environment.NewLine + e.Message,
                            Properties.Resources.dmsg0040, MessageBoxButton.OK,
                            MessageBoxImage.Error);
                    }

                }
                rt = true;

            }
            catch (Exception e)
            {
                MessageBox.Show(Properties.Resources.dmsg0205 + System.Environment.NewLine + e.Message,
                            Properties.Resources.dmsg0040, MessageBoxButton.OK,
                            MessageBoxImage.Error);
            }
            finally
            {
                conn.Close();
            }
            return rt;
        }

        /// <summary>
        /// ノード情報を取得
        /// </summary>
        private void nodeDataLoadFromDBexecute()
        {
            threadStatus = false;
            if (nodeDataLoadFromDB())
            {
                threadStatus = true;
            }
            waitDispOffByThread();
            return;
        }
        private bool nodeDataLoadFromDBsub()
        {
            bool rt = false;
            thread = new System.Threading.Thread(nodeDataLoadFromDBexecute);
            thread.Start();
            waitDispOn(Properties.Resources.msg0200);
            thread = null;
            if (threadStatus)
            {
                rt = true;
            }
            return rt;
        }
        private bool nodeDataLoadFromDB()
        {
            bool rt = false;
            string connSql = OMM_CONNECT_SQL1;
            // An empty broker address stops before any connection is attempted.
            if (strBrkIpAddress == String.Empty)
            {
                // 連携失敗
                MessageBox.Show(Properties.Resources.dmsg4224,
                    Properties.Resources.dmsg0030, MessageBoxButton.OK,
                    MessageBoxImage.Exclamation);

                return rt;
            }

            connSql = connSql + strBrkIpAddress + ";" + brokerDataBaseSelect();
            NpgsqlConnection conn = new NpgsqlConnection(connSql);
            try
            {
                conn.Open();

            }
            catch (Exception e)
            {
                MessageBox.Show(Properties.Resources.dmsg0205 + System.Environment.NewLine + e.Message,
                            Properties.Resources.dmsg0040, MessageBoxButton.OK,
                            MessageBoxImage.Error);
                // A failed open returns false without reaching the queries.
                return rt;
            }

            try
            {
                string nodes = String.Empty;
                string instSql;
                // Both queries share this column list, read only rows with delete_flg 0, and sort
                // by node_no.
                string instSql1 = "select alive_monitoring_info_id, ip_address, port, node_type, node_no, node_br_no, server_state from alive_monitoring_info ";
                string instSql2 = "order by node_no asc;";

                // ブローカノードを取得
                nodes = String.Empty;
                instSql = instSql1;
                // Brokers are read first and face-match servers second, so broker rows precede
                // face-match rows in nodeTable.
                instSql = instSql + "where node_type = " + ((short)DB_DEF_BROKER_NODE).ToString();
                instSql = instSql + "  and delete_flg = 0  ";
                instSql = instSql + instSql2;
                NpgsqlCommand command = new NpgsqlCommand(instSql, conn);
                NpgsqlDataReader dr = command.ExecuteReader();
                while (dr.Read())
                {
                    long aliveid = dr.GetInt64(0);
                    string ipa = dr.GetString(1);
                    string port = dr.GetString(2);
                    short tp = dr.GetInt16(3);
                    short bano = dr.GetInt16(4);
                    short brno = dr.GetInt16(5);
                    short redun = dr.GetInt16(6);

                    // ノードテーブルセット
                    DataRow nRow = nodeTable.NewRow();
                    nRow[DB_NODE_ALIVEID] = aliveid;
                    nRow[DB_NODE_IPA] = ipa;
                    nRow[DB_NODE_PORT] = port;
                    nRow[DB_NODE_TYPE] = tp;
                    nRow[DB_NODE_TYPENO] = bano;
                    nRow[DB_NODE_TYPEBRNO] = brno;
                    nRow[DB_NODE_REDUN] = redun;
                    nodeTable.Rows.Add(nRow);

                    if (redun == DB_DEF_REDCY_ACT)
                    {
                        nodes = nodes + ipa + System.Environment.NewLine;
                    }

                }
                dr.Close();

                // 顔照合サーバノードを取得
                nodes = String.Empty;
                instSql = instSql1;
                instSql = instSql + "where node_type = " + ((short)DB_DEF_FM_NODE).ToString();
                instSql = instSql + "  and delete_flg = 0  ";
                instSql = instSql + instSql2;
                // A new reader is opened on the same connection. Npgsql allows one open reader per
                // connection, so the first reader is closed above.
                command = new NpgsqlCommand(instSql, conn);
                dr = command.ExecuteReader();
                while (dr.Read())
                {
                    long aliveid = dr.GetInt64(0);
                    string ipa = dr.GetString(1);
                    string port = dr.GetString(2);
                    short tp = dr.GetInt16(3);
                    short bano = dr.GetInt16(4);
                    short brno = dr.GetInt16(5);
                    short redun = dr.GetInt16(6);

                    // ノードテーブルセット
                    DataRow nRow = nodeTable.NewRow();
                    nRow[DB_NODE_ALIVEID] = aliveid;
                    nRow[DB_NODE_IPA] = ipa;
                    nRow[DB_NODE_PORT] = port;
                    nRow[DB_NODE_TYPE] = tp;
                    nRow[DB_NODE_TYPENO] = bano;
                    nRow[DB_NODE_TYPEBRNO] = brno;
                    nRow[DB_NODE_REDUN] = redun;
                    nodeTable.Rows.Add(nRow);

                    if (redun == DB_DEF_REDCY_ACT)
                    {
                        nodes = nodes + ipa + System.Environment.NewLine;
                    }

                }
                // rt is set only after both queries have been read.
                rt = true;

            }
            catch (Exception e)
            {
                MessageBox.Show(Properties.Resources.dmsg0205 + System.Environment.NewLine + e.Message,
                            Properties.Resources.dmsg0040, MessageBoxButton.OK,
                            MessageBoxImage.Error);
            }
            finally
            {
                conn.Close();
            }
            return rt;
        }

        /// <summary>
        /// カメラ情報を取得
        /// </summary>
        private void cameraInfoDataLoadFromDBexecute()
        {
            threadStatus = false;
            if (cameraInfoDataLoadFromDB())
            {
                threadStatus = true;
            }
            waitDispOffByThread();
            return;
        }
        private bool cameraInfoDataLoadFromDBsub()
        {
            bool rt = false;
            thread = new System.Threading.Thread(cameraInfoDataLoadFromDBexecute);
            thread.Start();
            waitDispOn(Properties.Resources.msg0200);
            thread = null;
            if (threadStatus)
            {
                rt = true;
            }
            return rt;
        }
        private bool cameraInfoDataLoadFromDB()
        {
            bool rt = false;

            // 監視対象データをDBから取得
            string connSql = OMM_CONNECT_SQL1;
            // Camera rows are read from the broker's database in guid order.
            connSql = connSql + strBrkIpAddress + ";" + brokerDataBaseSelect();
            NpgsqlConnection conn = new NpgsqlConnection(connSql);

            string instSql = "SELECT camera_info_id, camera_id, guid, mac_address, ip_address, port, camera_user, camera_password ";
            instSql = instSql + "FROM camera_info WHERE delete_flg=0 ";
            instSql = instSql + "ORDER BY guid ASC;";
            try
            {
                conn.Open();
                NpgsqlCommand command = new NpgsqlCommand(instSql, conn);
                NpgsqlDataReader dr = command.ExecuteReader();
                // cameraCount restarts at 0 for this read and counts each row as it is added.
                cameraCount = 0;
                while (dr.Read())
                {
                    long camInfoId = dr.GetInt64(0);
                    long camId = dr.GetInt64(1);
                    string camGuid = dr.GetString(2);
                    string camMac = dr.GetString(3);
                    string camIpa = dr.GetString(4);
                    string camPort = dr.GetString(5);
                    string camUser = dr.GetString(6);
                    string camPass = dr.GetString(7);

                    DataRow cRow = cameraInfoTable.NewRow();
                    cRow["CamInfoId"] = camInfoId;
                    cRow["CamId"] = camId;
                    cRow["Guid"] = camGuid;
                    cRow["Mac"] = camMac;
                    cRow["CamIpa"] = camIpa;
                    cRow["CamPort"] = camPort;
                    cRow["CamUser"] = camUser;
                    cRow["CamPass"] = camPass;
                    // -1 in both link columns means no server yet. nodeDataLoadCommon overwrites
                    // them for linked cameras.
                    cRow["ServerLinkId"] = -1;
                    cRow["AliveId"] = -1;
                    cRow["bAssign"] = false;
                    cRow["bAddReq"] = false;
                    cameraInfoTable.Rows.Add(cRow);
                    cameraCount++;
                }
                rt = true;

            }
            catch (Exception e)
            {
                MessageBox.Show(Properties.Resources.dmsg0205 + System.Environment.NewLine + e.Message,
                            Properties.Resources.dmsg0040, MessageBoxButton.OK,
                            MessageBoxImage.Error);
            }
            finally
            {
                conn.Close();
            }
            return rt;
        }


        /// <summary>
        /// ノードで紐付いているカメラ情報を取得
        /// </summary>
        private void serverLinkedInfoLoadFromDBexecute(object args)
        {
            object[] args2 = (object[])args;
            // A single-slot array carries the alive id to the worker.
            long aliveid = (long)args2[0];
            threadStatus = false;
            if(serverLinkedInfoLoadFromDB(aliveid))
            {
                threadStatus = true;
            }
            waitDispOffByThread();
            return;
        }
        private bool serverLinkedInfoLoadFromDBsub(long aliveid)
        {
            bool rt = false;
            object[] args = new object[] { aliveid };
            thread = new System.Threading.Thread(serverLinkedInfoLoadFromDBexecute);
            thread.Start(args);
            waitDispOn(Properties.Resources.msg0200);
            thread = null;

            if(threadStatus)
            {
                rt = true;
            }
            return rt;
        }
        private bool serverLinkedInfoLoadFromDB(long aliveid)
        {
            bool rt = false;
            // 監視対象データをDBから取得
            string connSql = OMM_CONNECT_SQL1;
            connSql = connSql + strBrkIpAddress + ";" + brokerDataBaseSelect();
            NpgsqlConnection conn = new NpgsqlConnection(connSql);

            string instSql = "select server_linked_camera_info_id, alive_monitoring_info_id, camera_info_id  from server_linked_camera_info ";
            // aliveid is a long, so the text added to the query holds only its digits and sign.
            instSql = instSql + "where alive_monitoring_info_id = " + Convert.ToString(aliveid) + " ";
            instSql = instSql + "and delete_flg = 0 ";
            instSql = instSql + "order by server_linked_camera_info_id ";
            instSql = instSql + "asc;";
            try
            {
                conn.Open();
                NpgsqlCommand command = new NpgsqlCommand(instSql, conn);
                NpgsqlDataReader dr = command.ExecuteReader();
                while (dr.Read())
                {
                    long serveId = dr.GetInt64(0);
                    long aliveId = dr.GetInt64(1);
                    long camInfoId = dr.GetInt64(2);

                    DataRow nRow = serverLinkTable.NewRow();
                    nRow[DB_LINK_SERVEID] = serveId;
                    nRow[DB_LINK_ALIVEID] = aliveId;
                    nRow[DB_LINK_CAMINFID] = camInfoId;
                    serverLinkTable.Rows.Add(nRow);
                }
                rt = true;

            }catch( Exception e)
            {
                MessageBox.Show(Properties.Resources.dmsg0205 + System.Environment.NewLine + e.Message,
                            Properties.Resources.dmsg0040, MessageBoxButton.OK,
                            MessageBoxImage.Error);
            }
            finally
            {
                conn.Close();
            }
            return rt;
        }

        #endregion

        #endregion

        #region ログ出力

        private void checkLogClear()
        {
            txtCheckLog.Text = String.Empty;
        }
        private void checkLogWrite(string msg)
        {
            // The one-argument form always adds a timestamp, so checkLogWrite("") writes a line
            // holding only the timestamp.
            checkLogWrite(msg, true);
        }

        private void checkLogWrite(string msg, bool timef)
        {
            string timeStamp = String.Empty;

            if (timef)
            {
                var dt = DateTime.Now;
                // The prefix uses the local clock in the pattern yyyy-MM-dd HH:mm:ss (24-hour), in
                // angle brackets, followed by a space.
                timeStamp = "<" + dt.ToString("yyyy-MM-dd HH:mm:ss") + "> ";
            }
            // Each line ends in CRLF, and the box scrolls so the newest line is visible.
            txtCheckLog.Text += timeStamp + msg + "\r\n";
            txtCheckLog.ScrollToEnd();

            return;
        }
        #endregion

        #region 待ち時間表示ウィンドウ表示・消去

        private void waitDispOn(string msg)
        {
            // ShowDialog runs a nested message loop and returns only when the window closes. This
            // is how the *sub callers wait for their worker while the UI keeps repainting.
            this.MessageProc = new ProcMessageWindow(msg);
            this.MessageProc.ShowDialog();
        }

        /// <summary>
        /// 待ち時間表示ウィンドウ消去（別スレッドからの呼び出し）
        /// </summary>
        private void waitDispOffByThread()
        {
            try
            {
                // Dispatcher.Invoke runs waitDispOff on the UI thread and blocks the worker until
                // it finishes. Errors here are only written to the console.
                Dispatcher.Invoke(new messageDelegate(waitDispOff));
            }catch( Exception e)
            {
                Console.WriteLine("waitDispOffByThread: " + e.Message);
            }
            return;
        }

        /// <summary>
        /// 待ち時間表示ウィンドウ消去
        /// </summary>
        private void waitDispOff()
        {
            try
            {
                // Closing the window ends the ShowDialog in waitDispOn and resumes the waiting
                // caller.
                MessageProc.Close();
            }catch(Exception e)
            {
                Console.WriteLine("waitDispOff: " + e.Message);
            }

            return;

        }

        #endregion

    }
}
