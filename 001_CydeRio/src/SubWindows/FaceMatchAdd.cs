/*
 * Runs a WPF dialog that registers a new face matching server, or edits an existing one, under the
 * MDS server passed in by the parent window. The constructor keeps copies of the parent's node and
 * camera tables and the addresses. The confirm button checks the IP and MAC, looks for an IP clash
 * in the node copy, then writes an alive-monitoring row and parameter info through database
 * singletons, undoing the row if the second write fails. In edit mode it then sends the new server
 * IP to each camera row tied to that server. Each slow step runs on a worker thread while the UI
 * thread waits in a modal progress window that the worker closes through the Dispatcher, with
 * results passed back through a shared object array and the threadStatus field.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

using CydeRio.Utilities;
using CydeRio.Utilities.DataBaseUnit;
using CydeRio.Utilities.DataTableUnit;
using CydeRio.Utilities.ProtocolUnit;
using TELRARA900UtilityTool.Utility;

using CydeRio.Properties;

namespace CydeRio.SubWindows
{
    /// <summary>
    /// FaceMatchAdd.xaml の相互作用ロジック
    /// </summary>
    public partial class FaceMatchAdd : Window
    {
        /// <summary>
        /// Broker address used as the database connection target for every insert, update and
        /// delete, and matched against NodeType 0 rows to find the broker's AliveID.
        /// </summary>
        private string strBrIpAddress = string.Empty;       // MDSサーバーのIP address
        /// <summary>
        /// Broker MAC, passed unchanged to the server info check and to the parameter info write.
        /// </summary>
        private string strBrMacAddress = string.Empty;      // MDSサーバーのMAC address

        /// <summary>
        /// In edit mode this is the server's address before editing. It is used to find its row in
        /// nodetbl, to skip that row in the clash check and to restore the row if a later write
        /// fails.
        /// </summary>
        private string strFmIpAddress = string.Empty;       // 更新対象のface matchingサーバーのIP address
        /// <summary>
        /// Original MAC in the same 12-character form that the constructor splits into pairs. It is
        /// compared with the typed MAC to decide whether an update is needed at all.
        /// </summary>
        private string strFmMacAddress = string.Empty;      // 更新対象のface matchingサーバーのMAC address

        /// <summary>
        /// Mode value for registering a new server. btnAdd_Click then runs the clash check with
        /// AliveID -1 and inserts a new row.
        /// </summary>
        private const int NODE_MODE_ADD = 0;                // ノード追加モード
        /// <summary>
        /// Mode value for editing. The constructor fills the form and relabels the button, and
        /// btnAdd_Click updates the existing row and its cameras.
        /// </summary>
        private const int NODE_MODE_EDIT = 1;               // ノード編集モード
        /// <summary>
        /// Stays -1 until the constructor stores the caller's mode. Any value other than 0 or 1
        /// makes the confirm button do no work and just close the window.
        /// </summary>
        private int intNodeMode = -1;                       //　このwindowのノードモード
        // 0: 追加モード(default)、1: 編集モード

        private string strS2Installid = string.Empty;       // camera のS2 install ID
        /// <summary>
        /// Overwritten with the flag read from each camera. After a loop over several cameras it
        /// holds the value from the last camera that succeeded.
        /// </summary>
        private bool bS2Camera;                             // camera のS2 フラグ
        /// <summary>
        /// Set from the caller's copy of the X265 flag after each camera call. Like the S2 fields,
        /// the last camera processed decides the value.
        /// </summary>
        private bool bX265Camera;                           // commera X265 flag

        /// <summary>
        /// Parameterless delegate used to marshal waitDispOff onto the UI thread through
        /// Dispatcher.Invoke.
        /// </summary>
        private delegate void messageDelegate();            // 別スレッド用メッセージ出力delegate

        /// <summary>
        /// Private copy of the parent's node table. All ID, node number and IP clash lookups read
        /// this copy, so database writes made here are not reflected in it while the window is
        /// open.
        /// </summary>
        private DataTable nodetbl;          // dbtableよりコピーしたノードテーブル
        /// <summary>
        /// Private copy of the camera table. Rows whose AliveId equals the edited server's AliveID
        /// are the cameras re-pointed in edit mode.
        /// </summary>
        private DataTable camtbl;           // dbtableよりコピーしたカメラテーブル

        /// <summary>
        /// Public so the parent can read it after the window closes. It gets the error table's
        /// columns but none of its rows.
        /// </summary>
        public DataTable errtbl;            // エラーテーブル、dbtableと共通
        // 更新したチェックボックスの有無確認およびmain windowへ受け渡し

        /// <summary>
        /// 別スレッド処理用変数
        /// </summary>
        private Thread thread;
        /// <summary>
        /// Result flag shared by every worker thread. The UI thread reads it right after the modal
        /// wait window returns, so only one worker may run at a time.
        /// </summary>
        private bool threadStatus = false;

        /// <summary>
        /// The current modal progress window. waitDispOn replaces it on each call, and waitDispOff
        /// closes whichever instance is stored here.
        /// </summary>
        private ProcessMessageWindow MessageProc;           // 処理中メッセージWindow

        /// <summary>
        /// 構造: FaceMatchAddクラスのインスタンスを生成
        /// 機能: FaceMatchAddクラスのようなnewの機能
        /// </summary>
        /// <param name="nodeTable">親ウィンドウのDataTableを引き渡し</param>
        /// <param name="cameraInfoTable">親ウィンドウのDataTableを引き渡し</param>
        /// <param name="nodeErrorTable">親ウィンドウのDataTableを引き渡し</param>
        /// <param name="brkIpa">親ウィンドウのブローカーアドレス</param>
        /// <param name="brkMac">親ウィンドウのブローカーMACアドレス</param>
        /// <param name="fmIpa">親ウィンドウのface matchingサーバーIPアドレス</param>
        /// <param name="fmMac">親ウィンドウのface matchingサーバーMACアドレス</param>
        public FaceMatchAdd(DataTable nodeTable, DataTable cameraInfoTable, DataTable nodeErrorTable,
                                string brkIpa, string brkMac, string fmIpa, string fmMac, int mode)
        {
            // Must run first so the named controls (txtHost, txtMac1–6, btnAdd) exist before the
            // edit-mode branch writes to them.
            InitializeComponent();

            // 親ウィンドウのブローカー情報などを引き継ぐ
            this.strBrIpAddress = brkIpa;
            // The broker pair is stored in both modes. Both the add path and the update path need
            // it for the database calls.
            this.strBrMacAddress = brkMac;

            this.strFmIpAddress = fmIpa;
            // In add mode the parent may pass empty values here. They are only read on edit-mode
            // paths and by faceMatchingCameraUpdate.
            this.strFmMacAddress = fmMac;

            // Stored so btnAdd_Click can choose between the insert path and the update path.
            this.intNodeMode = mode;

            // 親windowから受け取ったDataTableのコピーを作成する
            this.nodetbl = new DataTable();
            // Copy takes both schema and rows, so reads and selects here never touch the parent's
            // table.
            this.nodetbl = nodeTable.Copy();

            this.camtbl = new DataTable();
            // Copied the same way. faceMatchingCameraUpdate walks these rows when the server IP
            // changes.
            this.camtbl = cameraInfoTable.Copy();

            this.errtbl = new DataTable();
            // Clone takes only the columns, so the window starts with an empty error table of the
            // same shape as the parent's.
            this.errtbl = nodeErrorTable.Clone();
            // Runs the shared table setup on the fresh clone before anything is recorded in it.
            DTableCommon.Instance.dTableInit(this.errtbl);

            // 編集モード時には、選択された情報を保持するサーバー情報を画面にセット
            if (mode == NODE_MODE_EDIT)
            {
                // Pre-fills the host box with the stored address so the user edits the current
                // value rather than retyping it.
                this.txtHost.Text = this.strFmIpAddress;

                // mac address のデータはDB内では0埋めされていない
                //  ':' なしのフォーマットになっているのでMac addressのチェックをして取り出す
                if (Utility.Instance.macAddressCheck(this.strFmMacAddress, string.Empty, false))
                {
                    // The stored MAC is split into six two-character pairs in order, for example
                    // "98d331fc3a5e" becomes 98, d3, 31, fc, 3a, 5e. Substring throws if the value
                    // is shorter than 12 characters, so these lines depend on the check above
                    // accepting it.
                    this.txtMac1.Text = this.strFmMacAddress.Substring(0, 2);
                    this.txtMac2.Text = this.strFmMacAddress.Substring(2, 2);
                    this.txtMac3.Text = this.strFmMacAddress.Substring(4, 2);
                    this.txtMac4.Text = this.strFmMacAddress.Substring(6, 2);
                    this.txtMac5.Text = this.strFmMacAddress.Substring(8, 2);
                    this.txtMac6.Text = this.strFmMacAddress.Substring(10, 2);
                }

                // 追加確定ボタンを”更新確定“に変更する
                this.btnAdd.Content = Properties.Resources.msg0101;

            }

            // ifaddressのTextBoxを選択状態にしておく
            this.txtHost.Focus();
        }

        /// <summary>
        /// ServerPage再描画
        /// </summary>
        private void ServerPageReDraw()
        {
            // 画面の再描画処理
            ViewControl.Instance.DoEvents();
        }

        /// <summary>
        /// ＭＡＣアドレスセットボタン処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnMacSearch_Click(object sender, RoutedEventArgs e)
        {
            // Holds the 12-character MAC from either source. An empty value means nothing was
            // found.
            string strMac12 = string.Empty;
            string strIpAddress = string.Empty;

            // 画面上のアドレスを一時的にクリアしておく
            this.txtMac1.Text = String.Empty;
            this.txtMac2.Text = String.Empty;
            this.txtMac3.Text = String.Empty;
            this.txtMac4.Text = String.Empty;
            this.txtMac5.Text = String.Empty;
            this.txtMac6.Text = String.Empty;

            // IPアドレスのフォーマットチェック
            if (!Utility.Instance.ipV4AddressCheck(this.txtHost.Text, false))
            {
                // IPアドレスが正しくない場合、特殊なモードでＭＡＣアドレスセレクトウインドウを表示
                MacSellect macList = new MacSellect(string.Empty, string.Empty);
                // The selector window is modal and is opened with empty IP and MAC. Its public
                // fields are read only after it closes.
                macList.ShowDialog();

                // ＭＡＣアドレスの取得ボタンが押された場合の処理
                if (macList._macGetStatus == 1)
                {
                    // A status of 1 means the user picked an entry, so both the MAC and the IP
                    // come from the selector and overwrite the host box. Any other status leaves
                    // all six MAC boxes empty.
                    strMac12 = macList._macAddress;
                    strIpAddress = macList._ipAddress;

                    // 取得したＭＡＣアドレスをフォーマットに従って画面へ入力
                    this.txtMac1.Text = strMac12.Substring(0, 2);
                    this.txtMac2.Text = strMac12.Substring(2, 2);
                    this.txtMac3.Text = strMac12.Substring(4, 2);
                    this.txtMac4.Text = strMac12.Substring(6, 2);
                    this.txtMac5.Text = strMac12.Substring(8, 2);
                    this.txtMac6.Text = strMac12.Substring(10, 2);

                    this.txtHost.Text = strIpAddress;
                }
            }
            else
            {
                // IPアドレスは正常な場合の処理
                // IPアドレスをもとに指定HOSTのＭＡＣアドレスを取得する
                strMac12 = this.macSearchSub(this.txtHost.Text);

                // MACアドレスが取得できた場合は画面に表示
                if(strMac12 != string.Empty)
                {
                    // Same two-character split as in the constructor. It runs only when
                    // macSearchSub returned a non-empty string, so a failed lookup leaves the
                    // boxes cleared.
                    this.txtMac1.Text = strMac12.Substring(0, 2);
                    this.txtMac2.Text = strMac12.Substring(2, 2);
                    this.txtMac3.Text = strMac12.Substring(4, 2);
                    this.txtMac4.Text = strMac12.Substring(6, 2);
                    this.txtMac5.Text = strMac12.Substring(8, 2);
                    this.txtMac6.Text = strMac12.Substring(10, 2);
                }
            }
        }

        /// <summary>
        /// 設定確定ボタン処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            // Values are taken from the form once, so the checks and writes below all see the same
            // snapshot even if the boxes change.
            string hostIp = txtHost.Text;
            string hostPort = txtPort.Text;
            // Joins the six boxes into a bare string with no separators, for example
            // 98+D3+31+FC+3A+5E gives "98D331FC3A5E". This is the form compared with
            // strFmMacAddress and passed to the database.
            string hostMac = txtMac1.Text + txtMac2.Text + txtMac3.Text + txtMac4.Text + txtMac5.Text + txtMac6.Text;

            string emsg = string.Empty;

            // IPアドレスのフォーマットチェック
            if (!Utility.Instance.ipV4AddressCheck(hostIp))
            {
                // Bad input ends the handler without a message box here and without closing the
                // window, so the user can correct it.
                return;
            }

            // Macアドレスのフォーマットが正しいかどうかチェック
            // true: 制御可能なアドレスかを判断する
            if (!Utility.Instance.macAddressCheck(hostMac, string.Empty, true))
            {
                // The third argument true additionally asks whether the address is usable for
                // control. Failure again leaves the window open.
                return;
            }

            // Order in add mode: clash check, then insert. The insert path runs only when no other
            // live node in nodetbl shares the IP.
            if (this.intNodeMode == NODE_MODE_ADD)
            {
                // 新規のFace matchingサーバ追加の場合の処理

                // ノード情報からIPa同一確認
                if (!faceMatchingIpSameCheck(-1, hostIp, ref emsg))
                {
                    // A clash is a warning and keeps the window open. Failed writes below use the
                    // error icon instead.
                    MessageBox.Show(emsg,
                            Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                // Face matchingサーバのFace matchingサーバリストへの登録処理
                if (!faceMatchingNodeAdd(hostIp, hostPort, hostMac, ref emsg))
                {
                    // Gives the screen a chance to repaint after the worker and its modal window
                    // finish, before the error box blocks again.
                    this.ServerPageReDraw();

                    MessageBox.Show(emsg, Properties.Resources.dmsg0040, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // Reached only when the insert and parameter write both succeed. The window then
                // closes below.
                MessageBox.Show(Properties.Resources.dmsg0102, Properties.Resources.dmsg0010, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else if (this.intNodeMode == NODE_MODE_EDIT)
            {
                // 編集モードでの処理
            
                // 他のノードのIPa同一確認                
                if (!otherNodeIpSameCheck(this.strFmIpAddress, hostIp, ref emsg))
                {
                    // Same warning handling as add mode. Here the check skips the row that belongs
                    // to the server being edited.
                    MessageBox.Show(emsg,
                            Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                // Face matchingサーバ情報の更新
                if (!faceMatchingNodeUpdate(hostIp, hostPort, hostMac, ref emsg))
                {
                    // Node update failure stops before any camera is touched, so cameras keep
                    // pointing at the old address.
                    this.ServerPageReDraw();

                    MessageBox.Show(emsg, Properties.Resources.dmsg0040, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // Face matchingサーバに登録されているカメラ情報の更新
                if (!faceMatchingCameraUpdate(hostIp, ref emsg))
                {
                    // Camera update failures are reported, but unlike the earlier steps this
                    // branch falls through and the window still closes.
                    this.ServerPageReDraw();

                    MessageBox.Show(emsg, Properties.Resources.dmsg0040, MessageBoxButton.OK, MessageBoxImage.Error);
                }
                else
                {
                    this.ServerPageReDraw();

                    // The success message is built from two resource strings joined by a line
                    // break.
                    MessageBox.Show(Properties.Resources.dmsg0104 + Environment.NewLine + Properties.Resources.dmsg6015, Properties.Resources.dmsg0010, MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }

            // 実処理終了後に Window を閉じる
            this.Close();
        }

        /// <summary>
        /// ノード情報からIPa同一確認
        /// </summary>
        /// <param name="aid">編集対象のノードID:新規登録時は -1 設定</param>
        /// <param name="updateFmIp">変更対象のIPアドレス</param>
        /// <param name="emsg">エラーメッセージ処理用変数</param>
        /// <returns> 有無</returns>
        private bool faceMatchingIpSameCheck(long aid, string updateFmIp, ref string emsg)
        {
            // Starts as true, so an empty node table means no clash.
            bool bRes = true;

            // Every node type is scanned here, not only face matching rows, so an IP already used
            // by the broker or any other node is rejected.
            foreach (DataRow row in this.nodetbl.Rows)
            {
                // The IPA and AliveID columns are cast directly, so a DBNull in either column
                // throws.
                string iPa = (string)row["IPA"];

                // Comparison goes through ipV4AddressSameCheck rather than string equality, so its
                // own rules for equal addresses apply.
                if (Utility.Instance.ipV4AddressSameCheck(updateFmIp, iPa))
                {
                    // 編集対象と登録対象が同じ場合はエラーにしない
                    long tableAliveId = (long)row["AliveID"];

                    // A match is ignored when it is the row being edited (aid) or a row with
                    // AliveID -1. In add mode aid is -1, so any matching row with a real ID is a
                    // clash.
                    if (aid != tableAliveId && tableAliveId != -1)
                    {
                        emsg = Properties.Resources.dmsg6022;
                        bRes = false;
                        break;
                    }
                }
            }
            // Stops at the first clash with emsg set. Otherwise emsg is left as the caller passed
            // it.
            return bRes;
        }

        /// <summary>
        /// Face matchingノードのみIPa同一確認
        /// 編集時の確認処理
        /// Face matchingノードのIPaは対象外
        /// </summary>
        /// <param name="fmIp">更新対象となる従来のIPアドレス</param>
        /// <param name="updateFmIp">変更対象のIPアドレス</param>
        /// <param name="emsg">エラーメッセージ処理用変数</param>
        /// <returns>確認結果</returns>
        private bool otherNodeIpSameCheck(string fmIp, string updateFmIp, ref string emsg)
        {
            // The initial false is always replaced by the result of faceMatchingIpSameCheck below.
            bool bRes = false;
            long faceNodeId = -1;

            // Only face matching rows (NodeType 1) are searched to identify which row is being
            // edited.
            DataRow[] result = this.nodetbl.Select("NodeType=1");

            foreach (DataRow row in result)
            {
                string iPa = (string)row["IPA"];

                if (Utility.Instance.ipV4AddressSameCheck(fmIp, iPa))
                {
                    // Takes the AliveID of the first face matching row whose IP equals the address
                    // before editing.
                    faceNodeId = (long)row["AliveID"];
                    break;
                }
            }

            // 他ノードのIPaチェックはAliveIDを編集対象ノードに変更後にface matchingのチェック処理にて行う
            bRes = faceMatchingIpSameCheck(faceNodeId, updateFmIp, ref emsg);

            // If no row matched, faceNodeId stays -1 and the check behaves exactly like add mode,
            // so the server's own old row would count as a clash if the IP is unchanged.
            return bRes;
        }

        /// <summary>
        /// Face matchingサーバのFace matchingサーバリストへの登録処理
        /// </summary>
        /// <param name="fmIp">追加対象となるFace matchingサーバのIPアドレス</param>
        /// <param name="fmPort">追加対象となるFace matchingサーバのPort</param>
        /// <param name="fmMac">追加対象となるFace matchingサーバのMACアドレス</param>
        /// <param name="emsg">エラーメッセージ処理用変数</param>
        /// <returns>成功: true、失敗: false</returns>
        private bool faceMatchingNodeAdd(string fmIp, string fmPort, string fmMac, ref string emsg)
        {
            // False is returned as is when the server info check fails.
            bool bRes = false;
            string brkIp = this.strBrIpAddress;
            string brkMac = this.strBrMacAddress;

            // Checks the broker pair and the new server pair together. On failure emsg is built
            // from three resource strings.
            if (!this.serverInfoCheck(brkIp, brkMac, fmIp, fmMac))
            {
                emsg = Properties.Resources.msg0137 + " " + Properties.Resources.msg0105 + Environment.NewLine + Properties.Resources.msg0124;
                return bRes;
            }

            // Decides whether the new server is the master.
            bool bMaster = false;

            // brokerIP と faceIp が同一(brkserverを追加したPCにUIを起動させている場合)であった場合、
            // 追加するFace matchingサーバがMasterと判断する
            if (Utility.Instance.ipV4AddressSameCheck(brkIp, fmIp))
            {
                // The server counts as master when its IP matches the broker IP by
                // ipV4AddressSameCheck.
                bMaster = true;
            }

            // Runs the registration on a worker thread. The result and emsg come back from
            // serverConfigurationSetSub.
            bRes = this.serverConfigurationSetSub(brkIp, brkMac, fmIp, fmMac, bMaster, ref emsg);
            return bRes;
        }

        /// <summary>
        /// Face matchingサーバのFace matchingサーバリストへの登録処理
        /// </summary>
        /// <param name="updateIp">更新対象となるFace matchingサーバのIPアドレス</param>
        /// <param name="updatePort">更新対象となるFace matchingサーバのPort</param>
        /// <param name="updateMac">更新対象となるFace matchingサーバのMACアドレス</param>
        /// <param name="emsg">エラーメッセージ処理用変数</param>
        /// <returns>成功: true、失敗: false</returns>
        private bool faceMatchingNodeUpdate(string updateIp, string updatePort, string updateMac, ref string emsg)
        {
            // Default result for the failure paths below.
            bool bRes = false;

            // 前回値と更新値が同じであればそのまま終了する
            if (updateIp == this.strFmIpAddress && updateMac == this.strFmMacAddress)
            {
                bRes = true;

                return bRes;
            }

            // Broker pair, old server pair and new server pair are all handed on so the worker can
            // find the row and also undo the change.
            string brkIp = this.strBrIpAddress;
            string brkMac = this.strBrMacAddress;

            // The old values identify the existing row. The update parameters carry the new
            // values.
            string fmIp = this.strFmIpAddress;
            string fmMac = this.strFmMacAddress;

            // Only the new pair is checked against the broker pair.
            if (!this.serverInfoCheck(brkIp, brkMac, updateIp, updateMac))
            {
                emsg = Properties.Resources.msg0137 + " " + Properties.Resources.msg0101 + Environment.NewLine + Properties.Resources.msg0124;
                return bRes;
            }

            // An update that would give the server the broker's IP is refused. Add mode instead
            // treats that case as a master server.
            if(Utility.Instance.ipV4AddressSameCheck(brkIp, updateIp))
            {
                // 更新後のIPアドレスがBrokerと同一になるパターンは不許可とする
                emsg = Properties.Resources.dmsg6017 + Environment.NewLine + Properties.Resources.dmsg6018;

                return bRes;
            }

            // Runs the update on a worker thread and returns its result and message.
            bRes = this.serverConfigurationUpdateSub(brkIp, brkMac, fmIp, fmMac, updateIp, updateMac, ref emsg);

            return bRes;
        }

        /// <summary>
        /// 本来は別クラスで持っているメソッドの転用
        /// </summary>
        /// <param name="brkIp"></param>
        /// <param name="brkMac"></param>
        /// <param name="fmIp"></param>
        /// <param name="fmMac"></param>
        /// <returns></returns>
        private bool serverInfoCheck(string brkIp, string brkMac, string fmIp, string fmMac)
        {
            // Thin pass-through to the shared utility check with the same argument order.
            bool bRes = Utility.Instance.serverInfoCheck(brkIp, brkMac, fmIp, fmMac);

            return bRes;
        }

        /// <summary>
        /// Face matchingサーバのFace matchingサーバリストへの登録処理
        /// </summary>
        /// <param name="brokerIp">MDSサーバーのIPアドレス</param>
        /// <param name="brokerMac">MDSサーバーのMACアドレス</param>
        /// <param name="fmIp">追加対象となるFace matchingサーバのIPアドレス</param>
        /// <param name="fmMac">追加対象となるFace matchingサーバのMACアドレス</param>
        /// <param name="bMaster">追加対象となるサーバがMasterかどうか</param>
        /// <param name="emsg">エラーメッセージ処理用変数</param>
        /// <returns>成功: true、失敗: false</returns>
        private bool serverConfigurationSetSub(string brokerIp, string brokerMac, string fmIp, string fmMac, bool bMaster,
                                                ref string emsg)
        {
            // Slot 5 carries emsg in and out. The worker overwrites it and this method reads it
            // back after the wait window closes.
            object[] args = new object[6] { brokerIp, brokerMac, fmIp, fmMac, bMaster, emsg };
            string procMessage = Properties.Resources.msg0137 + " Add...";

            // A new thread object is created per call and stored in the shared field. It is
            // cleared again before returning.
            thread = new Thread(serverConfigurationSetExecute);
            thread.Start((object)args);
            // Blocks here in ShowDialog until the worker calls waitDispOffByThread. Reading args
            // and threadStatus is only valid after this returns.
            waitDispOn(procMessage);

            // Read after the modal wait, when the worker has already written its result.
            bool bRes = this.threadStatus;
            emsg = (string)args[5];

            // Clears the shared reference so the next operation starts with a fresh thread.
            thread = null;

            return bRes;
        }

        /// <summary>
        /// Face matchingサーバのFace matchingサーバリストへの登録処理
        /// </summary>
        /// <param name="args"></param>
        private void serverConfigurationSetExecute(object args)
        {
            // Runs on the worker thread. The slot order must match the array built in
            // serverConfigurationSetSub.
            object[] items = (object[])args;

            string brokerIp = (string)items[0];
            string brokerMac = (string)items[1];
            string fmIp = (string)items[2];
            string fmMac = (string)items[3];
            bool bMaster = (bool)items[4];
            // Local copy of the caller's message. The result goes back through items[5], because a
            // ref parameter cannot cross threads.
            string emsg = (string)items[5];

            bool bRes = false;

            bRes = this.serverConfigurationSet(brokerIp, brokerMac, fmIp, fmMac, bMaster, ref emsg);

            // The message and status are written before the wait window is closed, so the UI
            // thread sees them once ShowDialog returns.
            items[5] = emsg;
            // Assigned unconditionally, so a stale value from an earlier operation is replaced.
            this.threadStatus = bRes;

            // Must be the last step. Closing the window releases the blocked UI thread.
            this.waitDispOffByThread();
        }

        /// <summary>
        /// Face matchingサーバのFace matchingサーバリストへの登録処理
        /// </summary>
        /// <param name="brokerIp">MDSサーバーのIPアドレス</param>
        /// <param name="brokerMac">MDSサーバーのMACアドレス</param>
        /// <param name="faceIp">追加対象となるFace matchingサーバのIPアドレス</param>
        /// <param name="faceMac">追加対象となるFace matchingサーバのMACアドレス</param>
        /// <param name="mFlag">追加対象となるサーバがMasterかどうか</param>
        /// <param name="emsg">エラーメッセージ処理用変数</param>
        /// <returns>成功: true、失敗: false</returns>
        private bool serverConfigurationSet(string brokerIp, string brokerMac, string faceIp, string faceMac, bool mFlag,
                                            ref string emsg)
        {
            // Each failure path returns false with emsg set, except the parameter info failure,
            // which leaves emsg as the DB layer set it.
            bool bRes = false;

            // Stays -1 if no broker row matches. That value is the not-found signal checked below.
            long brokerId = -1;

            long faceId = -1;
            short nodeNo = -1;
            DataRow[] result = null;

            // 登録先のBrokerのIDを確認
            result = this.nodetbl.Select("NodeType=0");

            // Looks for the first NodeType 0 row whose IP equals the broker IP.
            foreach (DataRow row in result)
            {
                string iPa = (string)row["IPA"];

                if (Utility.Instance.ipV4AddressSameCheck(brokerIp, iPa))
                {
                    brokerId = (long)row["AliveID"];
                    break;
                }
            }
            // Without the broker's AliveID the parameter info cannot be written, so the method
            // stops before any database change.
            if (brokerId == -1)
            {
                emsg = Properties.Resources.dmsg6112;
                return bRes;
            }

            // Face matchingにセットするノード番号を予約する
            if (!this.nodeNoReserve(this.nodetbl, ref nodeNo))
            {
                // No free node number was available, so nothing has been written yet.
                emsg = Properties.Resources.dmsg6012;
                return bRes;
            }

            // Face matchingのAliveMonitorテーブルにデータ追加
            if (!this.fmNodeSetToDB(brokerIp, ref faceId, faceIp, "80", 1,
                                        nodeNo, 0, 0))
            {
                // The insert fills faceId by ref. The fixed arguments are the port string "80",
                // node type 1, the reserved number, and 0 for the last two values.
                emsg = Properties.Resources.dmsg6013;
                return bRes;
            }

            // parameterinfoテーブルにデータ設定
            if (!this.fmParameteInfoUpdateToDB(faceIp, brokerIp, brokerMac, brokerId, faceIp, faceMac, faceId, nodeNo, ref emsg))
            {
                // parameterinfoテーブルにデータ設定失敗の場合、追加したFaceIP情報を削除する
                this.fmNodeDeleteFromDB(brokerIp, faceId);

                // The insert is undone using the faceId it returned. fmNodeDeleteFromDB skips the
                // delete when faceId is still -1.
                return bRes;
            }

            // 上記の全処理が通れば成功
            bRes = true;

            // True only when the broker lookup, number reservation, insert and parameter write all
            // succeeded.
            return bRes;
        }

        /// <summary>
        /// Face matchingノードテーブルへのレコード追加
        /// </summary>
        /// <param name="brkIp">MDSサーバーのIPアドレス</param>
        /// <param name="aliveid">更新されたID情報</param>
        /// <param name="ipa">Face matchingに追加するIPアドレス</param>
        /// <param name="port">Face matchingに追加するPort</param>
        /// <param name="type">Face matchingに追加するノード種別</param>
        /// <param name="no">Face matchingに追加するノード番号</param>
        /// <param name="brno">Face matchingに追加するブローカーアナウンス冗長化システム番号</param>
        /// <param name="redun">Face matchingに追加するブローカー冗長化の有無情報</param>
        /// <returns>false: 失敗</returns>
        private bool fmNodeSetToDB(string brkIp, ref long aliveid, string ipa, string port, short type, short no,
                            short brno, short redun)
        {
            // Pass-through to the database singleton. aliveid receives the ID assigned to the new
            // row.
            bool bRes = DbAliveMonitoringInfo.Instance.aliveMonitoringInfoSet(brkIp, ref aliveid, ipa, port, type, no, brno, redun);

            return bRes;
        }

        /// <summary>
        /// Face matchingノードテーブルへの情報更新
        /// </summary>
        /// <param name="brkIp">MDSサーバーのIPアドレス</param>
        /// <param name="aliveid">変更前の更新対象となるID情報</param>
        /// <param name="ipa">Face matchingに更新設定をするIPアドレス</param>
        /// <param name="port">Face matchingに更新設定をするPort</param>
        /// <param name="type">Face matchingに更新設定をするノード種別</param>
        /// <param name="no">Face matchingに更新設定をするノード番号</param>
        /// <returns>false: 失敗</returns>
        private bool fmNodeUpdateToDB(string brkIp, long aliveid, string ipa, string port, short type, short no)
        {
            // Pass-through that rewrites the row with the given AliveID. It is also used to write
            // the old values back after a failure.
            bool bRes = DbAliveMonitoringInfo.Instance.aliveMonitoringInfoUpdate(brkIp, aliveid, ipa, port, type, no);

            return bRes;
        }

        /// <summary>
        /// Face matchingノードテーブルからのレコード削除
        /// </summary>
        /// <param name="brkIp">MDSサーバーのIPアドレス</param>
        /// <param name="aid">Face matchingノードテーブルのID情報</param>
        /// <returns></returns>
        private bool fmNodeDeleteFromDB(string brkIp, long aid)
        {
            // AliveIDが -1 は削除処理をせずtrueを返す
            if (aid == -1)
            {
                // AliveID -1 means no row was created, so there is nothing to remove and the
                // result counts as success.
                return true;
            }

            // Deletes the row by AliveID, connecting through the broker address.
            bool bRes = DbAliveMonitoringInfo.Instance.aliveMonitoringInfoDelete(brkIp, aid);

            return bRes;
        }

        /// <summary>
        /// Face matchingサーバのFace matchingサーバリストへの更新
        /// </summary>
        /// <param name="brkIp">MDSサーバーのIPアドレス</param>
        /// <param name="brkMac">MDSサーバーのMACアドレス</param>
        /// <param name="fmIp">更新前の対象となるFace matchingサーバのIPアドレス</param>
        /// <param name="fmMac">更新前の対象となるFace matchingサーバのMACアドレス</param>
        /// <param name="updateIp">更新対象となるFace matchingサーバのIPアドレス</param>
        /// <param name="updateMac">更新対象となるFace matchingサーバのMACアドレス</param>
        /// <param name="emsg">エラーメッセージ処理用変数</param>
        /// <returns>成功: true、失敗: false</returns>
        private bool serverConfigurationUpdateSub(string brkIp, string brkMac, string fmIp, string fmMac, string updateIp, string updateMac,
                                                    ref string emsg)
        {
            // Slot 6 is the message slot here, not 5 as in the add path. Reads after the wait must
            // use index 6.
            object[] args = new object[7] { brkIp, brkMac, fmIp, fmMac, updateIp, updateMac, emsg };
            string procMessage = Properties.Resources.msg0137 + " Update...";

            // Same worker-and-modal-wait pattern as serverConfigurationSetSub, sharing the thread
            // and threadStatus fields.
            thread = new Thread(serverConfigurationUpdateExecute);
            thread.Start((object)args);
            // Blocks until the worker closes the progress window.
            waitDispOn(procMessage);

            // Both the result and the message are read only after the modal window has closed.
            bool bRes = this.threadStatus;
            emsg = (string)args[6];

            thread = null;

            return bRes;
        }

        /// <summary>
        /// Face matchingサーバのFace matchingサーバリストへの更新
        /// </summary>
        /// <param name="args"></param>
        private void serverConfigurationUpdateExecute(object args)
        {
            // Runs on the worker thread. The indices follow the array in
            // serverConfigurationUpdateSub.
            object[] items = (object[])args;

            string brkIp = (string)items[0];
            string brkMac = (string)items[1];
            string oldFmIp = (string)items[2];
            string oldFmMac = (string)items[3];
            string updateIp = (string)items[4];
            string updateMac = (string)items[5];
            // The local message is written back to items[6] after the update.
            string emsg = (string)items[6];
            bool bRes = false;

            // All database work happens here, off the UI thread.
            bRes = this.serverConfigurationUpdate(brkIp, brkMac, oldFmIp, oldFmMac, updateIp, updateMac, ref emsg);

            // Written back before the window is closed, so the waiting UI thread sees it.
            items[6] = emsg;

            // Assigned on both success and failure, so no earlier result is left behind.
            this.threadStatus = bRes;

            // Releases the UI thread waiting in waitDispOn.
            this.waitDispOffByThread();
        }

        /// <summary>
        /// Face matchingサーバのFace matchingサーバリストへの更新
        /// </summary>
        /// <param name="brkIp">MDSサーバーのIPアドレス</param>
        /// <param name="brkMac">MDSサーバーのMACアドレス</param>
        /// <param name="fmIp">更新前の対象となるFace matchingサーバのIPアドレス</param>
        /// <param name="fmMac">更新前の対象となるFace matchingサーバのMACアドレス</param>
        /// <param name="updateIp">更新対象となるFace matchingサーバのIPアドレス</param>
        /// <param name="updateMac">更新対象となるFace matchingサーバのMACアドレス</param>
        /// <param name="emsg">エラーメッセージ処理用変数</param>
        /// <returns>成功: true、失敗: false</returns>
        private bool serverConfigurationUpdate(string brkIp, string brkMac, string fmIp, string fmMac, string updateIp, string updateMac,
                                                ref string emsg)
        {
            // False is kept on every early return below.
            bool bRes = false;

            long brokerId = -1;
            long faceId = -1;
            short nodeNo = -1;
            DataRow[] result = null;

            // IPaからBrokerのIDを取得する
            result = this.nodetbl.Select("NodeType=0");

            // First NodeType 0 row matching the broker IP supplies brokerId.
            foreach (DataRow row in result)
            {
                string iPa = (string)row["IPA"];

                if (Utility.Instance.ipV4AddressSameCheck(brkIp, iPa))
                {
                    brokerId = (long)row["AliveID"];
                    break;
                }
            }

            // IPaから更新Face matchingサーバのIDを取得する
            result = this.nodetbl.Select("NodeType=1");

            // The row is found by the old IP, because nodetbl is a copy taken before editing and
            // still holds the previous address.
            foreach (DataRow row in result)
            {
                string iPa = (string)row["IPA"];

                if (Utility.Instance.ipV4AddressSameCheck(fmIp, iPa))
                {
                    faceId = (long)row["AliveID"];
                    // Kept so the updated row and parameter info reuse the server's existing node
                    // number instead of reserving a new one.
                    nodeNo = (short)row["NodeTypeNo"];

                    break;
                }
            }

            // All three IDs must be found. Any -1 stops the update before anything is written.
            if (brokerId == -1 || faceId == -1 || nodeNo == -1)
            {
                // The message joins two resource strings with a slash, since any of the three
                // lookups may be the one that failed.
                emsg = Properties.Resources.dmsg6111 + "/" + Properties.Resources.dmsg6112;
                return bRes;
            }

            // Face matchingのAliveMonitorテーブルのデータ更新
            if (!this.fmNodeUpdateToDB(brkIp, faceId, updateIp, "80", 1, nodeNo))
            {
                // Failure here leaves the database unchanged, so there is nothing to undo.
                emsg = Properties.Resources.dmsg6014;
                return bRes;
            }

            // parameterinfoテーブルにデータ設定
            if (!this.fmParameteInfoUpdateToDB(fmIp, brkIp, brkMac, brokerId, updateIp, updateMac, faceId, nodeNo, ref emsg))
            {
                // parameterinfoテーブルにデータ設定失敗の場合、FaceIP情報を更新前に戻す
                this.fmNodeUpdateToDB(brkIp, faceId, fmIp, "80", 1, nodeNo);

                // Before returning, the row is written back with the old IP and the same node
                // number, so the table matches the parameter info that was not changed.
                return bRes;
            }

            // 上記の全処理が通れば成功
            bRes = true;

            return bRes;
        }

        /// <summary>
        /// parameterinfoテーブル更新
        /// </summary>
        /// <param name="connIp">接続先のIPアドレス</param>
        /// <param name="brokerIp">DB取得結果のブローカーのIPアドレス</param>
        /// <param name="brokerMac">DB取得結果のブローカーのMACアドレス</param>
        /// <param name="brokerId">DB取得結果のブローカーのノードID</param>
        /// <param name="faceIp">DB取得結果のFaceのIPアドレス</param>
        /// <param name="faceMac">DB取得結果のFaceのMACアドレス</param>
        /// <param name="faceId">DB取得結果のFaceのノードID</param>
        /// <param name="nodeNo">DB取得情報によるノード番号の情報</param>
        /// <param name="emsg">エラーメッセージ処理用変数</param>
        /// <returns>成功: true、失敗: false</returns>
        private bool fmParameteInfoUpdateToDB(string connIp, string brokerIp, string brokerMac, long brokerId, string faceIp, string faceMac, long faceId,
                                                short nodeNo, ref string emsg)
        {
            // Pass-through to the database singleton. Its connection target is connIp: the new
            // server IP when adding and the old server IP when updating.
            bool bRes = DbParameterInfo.Instance.parameterInfoUpdateForFaceMatch(connIp, brokerIp, brokerMac, brokerId, faceIp, faceMac, faceId, nodeNo, ref emsg);

            return bRes;
        }

        /// <summary>
        /// Face matchingノード番号確認
        /// </summary>
        /// <param name="table">DataifServer</param>
        /// <param name="nodeNo">DB取得後のある場合はノード番号情報、ない場合は新規に払い出す</param>
        /// <returns></returns>
        private bool nodeNoReserve(DataTable table, ref short nodeNo)
        {
            // False is returned only when every candidate number is used up.
            bool bRes = false;

            short num = -1;
            short minNo = -1;
            short maxNo = -1;
            DataRow[] result = null;

            // Face matchingノードのみを選別する
            DataTable fmnodeTable = new DataTable();
            // Clone gives an empty table with nodetbl's columns, filled below with face matching
            // rows only.
            fmnodeTable = this.nodetbl.Clone();

            // The rows are selected from this.nodetbl, not from the table parameter.
            result = this.nodetbl.Select("NodeType = 1");

            // Only the four columns used below are copied into the filtered table.
            foreach (DataRow row in result)
            {
                long aliveID = (long)row["AliveID"];
                short nodeType = (short)row["NodeType"];
                short nodeTypeNo = (short)row["NodeTypeNo"];
                string iPa = (string)row["IPA"];

                DataRow nrow = fmnodeTable.NewRow();

                nrow["AliveID"] = aliveID;
                nrow["NodeType"] = nodeType;
                nrow["NodeTypeNo"] = nodeTypeNo;
                nrow["IPA"] = iPa;

                fmnodeTable.Rows.Add(nrow);
            }

            // 管理対象ノードにFace matchingノードがない場合は1番をセットして検索終了とする
            if (result.Length <= 0)
            {
                nodeNo = (short)1;
                return true;
            }

            // Selects the row or rows holding the largest node number. The loop keeps the last
            // value, and all rows share it.
            result = fmnodeTable.Select("NodeTypeNo=MAX(NodeTypeNo)");

            // After this loop, maxNo holds the highest number in use.
            foreach (DataRow row in result)
            {
                maxNo = (short)row["NodeTypeNo"];
            }

            // Same approach for the smallest number in use.
            result = fmnodeTable.Select("NodeTypeNo=MIN(NodeTypeNo)");

            foreach (DataRow row in result)
            {
                minNo = (short)row["NodeTypeNo"];
            }

            // MIN(NodeNo) > 1 なら MIN(NodeNo) - 1 を返却
            if (minNo > 1)
            {
                // A free slot below the minimum is used first. For example, numbers {3,4} give 2.
                num = (short)(minNo - 1);
                nodeNo = (short)num;

                return true;
            }
            else
            {
                // 1. MIN(NodeNo)とMAX(NodeNo)の間に空き番号があればその番号を使う
                num = (short)(minNo + 1);

                // MAX(NodeNo)になるまでループ処理
                for (; num < maxNo; num++)
                {
                    // Scans upward from min+1 for the first gap. For example, numbers {1,2,4}
                    // check 2 (taken) and then 3 (free), so 3 is returned.
                    result = fmnodeTable.Select("NodeTypeNo=" + num.ToString());

                    if (result.Length <= 0)
                    {
                        // The first missing number between min and max is returned.
                        nodeNo = (short)num;
                        bRes = true;
                        return true;
                    }
                }

                // 2.存在しない場合はMAX()+1がありえる
                num = (short)(maxNo + 1);

                // With no gap, max+1 is used. For example, {1,2} gives 3. If max is
                // short.MaxValue, the short cast wraps negative, this test fails, and the method
                // returns false.
                if (num > 0)
                {
                    nodeNo = (short)num;
                    return true;
                }
            }

            // 3. 番号を払い出せない場合は不可

            return bRes;
        }

        /// <summary>
        /// Face matchingサーバのカメラのBroker IPを更新する
        /// </summary>
        /// <param name="updateIp">更新対象となるFace matchingサーバのIPアドレス</param>
        /// <param name="emsg">エラーメッセージ処理用変数</param>
        /// <returns>成功: true、失敗: false</returns>
        private bool faceMatchingCameraUpdate(string updateIp, ref string emsg)
        {
            // Default result, replaced by true on the no-change path or on full success.
            bool bRes = false;

            short errcnt = 0;
            string fmip = this.strFmIpAddress;
            long fmid = -1;

            // Plain string comparison. Cameras are touched only when the new text differs from the
            // original address.
            if (fmip != updateIp)
            {
                DataRow[] result = null;

                // IPaからface matchingサーバのIDを取得する
                result = this.nodetbl.Select("NodeType=1");

                // Looks up the server's AliveID by its old IP in the unchanged nodetbl copy.
                foreach (DataRow row in result)
                {
                    string iPa = (string)row["IPA"];

                    if (Utility.Instance.ipV4AddressSameCheck(fmip, iPa))
                    {
                        fmid = (long)row["AliveID"];
                        break;
                    }
                }

                // Without the server's ID no camera can be matched. This fixed English message is
                // the only one here not taken from resources.
                if (fmid == -1)
                {
                    emsg = "DataTable(node) error";
                    return bRes;
                }

                // Counts only this server's cameras, so the progress text reads Cam1, Cam2 and so
                // on in table order.
                short camCount = 0;
                foreach (DataRow row in this.camtbl.Rows)
                {
                    // Every camera row is read, and the AliveId column is cast directly to long.
                    long aliveID = (long)row["AliveId"];

                    // Only cameras whose AliveId matches the edited server are updated.
                    if (aliveID == fmid)
                    {
                        long camInfoId = (long)row["CamInfoId"];
                        string camIpa = (string)row["CamIpa"];
                        string camPort = (string)row["CamPort"];
                        string camUser = (string)row["CamUser"];
                        string camPass = (string)row["CamPass"];

                        string mac = string.Empty;
                        string buffer = string.Empty;

                        bool camS2flag = false;
                        string camS2id = string.Empty;

                        bool camX265Flag = false;

                        emsg = string.Empty;

                        // Incremented before use, so the first camera is numbered 1.
                        ++camCount;

                        string doingMsg = string.Empty;
                        // For example, the second matching camera shows "Cam2 updating..." in the
                        // wait window.
                        doingMsg = doingMsg + "Cam" + camCount.ToString() + " updating...";

                        // Each camera gets its own worker thread and modal wait, one after
                        // another. errcnt is passed by ref, so failures add up across all cameras.
                        if (this.cameraUpdateSub(camIpa, camPort, camUser, camPass, ref mac, ref buffer, ref camS2flag, ref camS2id,
                                                    ref camX265Flag, ref emsg, ref errcnt, updateIp, doingMsg))
                        {
                            // The fields are overwritten on each successful call, so the last
                            // camera's values remain.
                            this.bS2Camera = camS2flag;
                            this.strS2Installid = camS2id;
                            this.bX265Camera = camX265Flag;
                        }
                    }
                }

                // Any camera failure makes the whole step fail with a generic message, even when
                // other cameras were updated.
                if (errcnt > 0)
                {
                    emsg = Properties.Resources.msg0903 + " " + Properties.Resources.msg0101 + Environment.NewLine + Properties.Resources.msg0124;
                    return bRes;
                }

                // Reached only when every matching camera succeeded, or when no camera rows
                // matched.
                bRes = true;
            }
            else
            {
                // 変更無し
                bRes = true;
            }

            return bRes;
        }

        /// <summary>
        /// Face matchingサーバのカメラのBroker IPを更新する
        /// </summary>
        /// <param name="ipa"></param>
        /// <param name="port"></param>
        /// <param name="user"></param>
        /// <param name="pass"></param>
        /// <param name="mac"></param>
        /// <param name="buffer"></param>
        /// <param name="s2flag"></param>
        /// <param name="s2id"></param>
        /// <param name="x265flag"></param>
        /// <param name="emsg"></param>
        /// <param name="errcnt"></param>
        /// <param name="updateIp"></param>
        /// <param name="doingMessage"></param>
        /// <returns></returns>
        private bool cameraUpdateSub(string ipa, string port, string user, string pass, ref string mac, ref string buffer, ref bool s2flag, ref string s2id,
                                    ref bool x265flag, ref string emsg, ref short errcnt, string updateIp,
                                    string doingMessage)
        {
            // The result returned is threadStatus, not this local value.
            bool bRes = false;

            // Slot map: 4 and 5 are the MAC and buffer, 6 and 7 the S2 values, 8 emsg, 9 errcnt,
            // 10 a flag, 11 the new server IP, 12 the X265 flag.
            object[] args = new object[13] { ipa, port, user, pass, mac, buffer, s2flag, s2id, emsg, errcnt, bRes, updateIp, x265flag };

            // Shares the thread field and threadStatus with every other worker in this window.
            thread = new Thread(cameraUpdateExecute);
            thread.Start((object)args);
            // Blocks until cameraUpdateExecute closes the progress window.
            waitDispOn(doingMessage);

            // The S2 values and the error count come back through slots 6, 7 and 9 written by the
            // worker.
            s2flag = (bool)args[6];
            s2id = (string)args[7];
            // The worker starts from the caller's count and increments it, so the value read here
            // includes earlier cameras' failures.
            errcnt = (short)args[9];
            x265flag = (bool)args[12];

            // The caller decides success through errcnt, because the worker stores true in
            // threadStatus whether the camera steps failed or not.
            bRes = this.threadStatus;

            thread = null;

            return bRes;
        }

        /// <summary>
        /// カメラサーバー設定変更処理スレッド
        /// </summary>
        private void cameraUpdateExecute(object args)
        {
            // Runs on the worker thread. The casts follow the slot order built in cameraUpdateSub.
            object[] items = (object[])args;

            // 処理用変数初期化
            string ipa = (string)items[0];
            string port = (string)items[1];
            string user = (string)items[2];
            string pass = (string)items[3];

            string mac = (string)items[4];
            string buffer = (string)items[5];

            bool s2flag = (bool)items[6];
            string s2id = (string)items[7];
            string emsg = (string)items[8];

            short errcnt = (short)items[9];
            bool errflag = (bool)items[10];
            string updateIp = (string)items[11];
            bool x265flag = (bool)items[12];

            // First reads the camera's MAC, S2 and X265 details. The server IP update runs only if
            // that read succeeds.
            if (this.cameraMacAddressGet(ipa, port, user, pass, ref mac, ref buffer, ref s2flag, ref s2id,
                                            ref x265flag,  ref emsg))
            {
                // Written from the worker thread into the window's fields before the UI thread
                // resumes.
                this.bS2Camera = s2flag;
                this.strS2Installid = s2id;

                // カメラの特殊部分を切り替え
                if (!this.updateFaceDataServerIp(ipa, port, user, pass, s2flag, s2id, updateIp, ref emsg))
                {
                    // Each camera adds at most one to the count: either the read fails or the IP
                    // update fails.
                    ++errcnt;
                }
            }
            else
            {
                // A failed read counts as an error, and the IP update is skipped for this camera.
                ++errcnt;
            }

            // Results are written into the shared array before the wait window is closed, so the
            // UI thread reads the final values.
            items[4] = mac;
            items[5] = buffer;
            items[6] = s2flag;
            items[7] = s2id;
            items[8] = emsg;
            items[9] = errcnt;

            // Set to true whether the camera steps succeeded or not. Failures travel only through
            // errcnt.
            threadStatus = true;

            // Closing the window releases cameraUpdateSub.
            waitDispOffByThread();
        }

        /// <summary>
        /// 本来であればカメラInterface.cs内に実装が望ましいメソッド転用
        /// 指定カメラのMACを取得します
        /// </summary>
        /// <param name="ipa">IPアドレス</param>
        /// <param name="port">ポート</param>
        /// <param name="user">ユーザ名</param>
        /// <param name="pass">パスワード</param>
        /// <param name="mac">カメラのMacアドレス</param>
        /// <param name="buffer">フォーマットが保たれたままの電文が返却される</param>
        /// <param name="s2flag">カメラのS2情報を抑制するフラグ</param>
        /// <param name="s2id">カメラのシリアル情報</param>
        /// <param name="emsg">エラーメッセージ処理用変数</param>
        /// <returns>失敗: false</returns>
        private bool cameraMacAddressGet(string ipa, string port, string user, string pass, ref string mac, ref string buffer, ref bool s2flag,
                                            ref string s2id, ref bool x265flag, ref string emsg)
        {
            // Pass-through to the camera interface singleton. The argument order matches its
            // parameters exactly.
            bool bRes = camInterface.Instance.cameraMacAddressGet(ipa, port, user, pass, ref mac, ref buffer, ref s2flag, ref s2id, ref x265flag, ref emsg);
            return bRes;
        }

        /// <summary>
        /// 本来であればカメラInterface.cs内に実装が望ましいメソッド転用
        /// 指定カメラのFace matchingサーバのカメラのBroker IPを更新する
        /// </summary>
        /// <param name="ipa"></param>
        /// <param name="port"></param>
        /// <param name="user"></param>
        /// <param name="pass"></param>
        /// <param name="s2flag"></param>
        /// <param name="s2id"></param>
        /// <param name="updateIp"></param>
        /// <param name="emsg"></param>
        /// <returns></returns>
        private bool updateFaceDataServerIp(string ipa, string port, string user, string pass, bool s2flag, string s2id, string updateIp,
                                                ref string emsg)
        {
            // The camera interface takes user and password before IP and port, which differs from
            // this method's own order. The fixed "80" is passed as the last port value.
            bool bRes = camInterface.Instance.updateFaceDataServerIp(user, pass, ipa, port, s2flag, s2id, updateIp, "80", ref emsg);
            return bRes;
        }

        /// <summary>
        /// IPアドレスからMACアドレスを取り出す
        /// </summary>
        /// <param name="ipa"></param>
        /// <returns></returns>
        private string macSearchSub(string ipa)
        {
            // The ip buffer is filled by ipAddressGet as part of the validation below.
            byte[] ip          = new byte[4];
            byte[] mac         = new byte[6];
            string strMac12    = string.Empty;
            string strMac20    = string.Empty;

            // ipアドレスのフォーマットチェック
            if (!Utility.Instance.ipV4AddressCheck(ipa) ||
                !ParseAddress.Instance.ipAddressGet(ipa, ref ip))
            {
                // On an invalid address the empty string is returned. btnMacSearch_Click treats
                // that as no MAC found.
                return strMac20;
            }

            //  MACアドレスの確認処理は別スレッドで行う
            object[] args = new object[] { ipa, mac, strMac12 };
            // The lookup runs on a worker so the UI thread can show the progress window while it
            // waits.
            thread = new Thread(macSearchExecute);
            thread.Start((object)args);
            this.waitDispOn(Properties.Resources.msg0202);

            // Slot 1 holds the byte array the worker stored, and slot 2 holds an exception message
            // if one was caught.
            mac = (byte[])args[1];
            strMac12 = (string)args[2];

            // True only when the worker got a MAC that converted to a non-zero string.
            if (this.threadStatus)
            {
                // 取得したバイナリデータをStringに変換する
                // ex)  uint8_t mac[6] = {0x98, 0xD3, 0x31, 0xFC, 0x3A, 0x5E}; –> "98d331fc3a5e"
                ParseAddress.Instance.macAddressSet(mac, ref strMac20);
            }
            else
            {
                // On failure only a console line is written and the empty string is returned.
                Console.WriteLine("MAC address Cannot get!!");
            }

            thread = null;

            // The returned MAC comes from converting the bytes here, not from slot 2.
            return strMac20;
        }

        /// <summary>
        /// ＭＡＣアドレス取得処理スレッド
        /// ノンブロッキングソケットでのMAC ADDRESS処理を別スレッドで動かす
        /// </summary>
        private void macSearchExecute(object args)
        {
            // Runs on the worker thread. Slot 0 is the IP and slot 1 the byte array.
            object[] items = (object[])args;

            string ipa = (string)items[0];
            byte[] mac = (byte[])items[1];

            string emsg = string.Empty;

            // スレッド結果格納用の変数初期化 falseはスレッド処理実行中
            threadStatus = false;

            // Reset to false first, because threadStatus is shared and a true left by an earlier
            // operation would otherwise count as success.
            try
            {
                // MacGetクラスのgetMacAddressメソッドを呼び出す
                mac = TELRARA900UtilityTool.Utility.MacGet.Instance.getMacAddress(ipa);

                // 帰ってきたMacアドレスをStringに変換する （ex.uint8_t mac[6] = {0x98, 0xD3, 0x31, 0xFC, 0x3A, 0x5E} -> "98d331fc3a5e"）
                string strMac12 = string.Empty;
                // The result counts only if conversion succeeds and the text is not all zeros.
                // Otherwise threadStatus stays false.
                if (ParseAddress.Instance.macAddressSet(mac, ref strMac12) &&
                     strMac12 != "000000000000")
                {
                    // The new array is stored back in the shared slot, since assigning the local
                    // variable alone would not reach the caller.
                    items[1] = mac;

                    // スレッド処理正常終了状態の判定用
                    threadStatus = true;
                }
            }
            catch (Exception ex)
            {
                // Any exception from the lookup is caught. Its message goes to slot 2 and
                // threadStatus stays false.
                emsg = ex.Message;
                items[2] = emsg;
            }

            // 処理の終わった別スレッドのUI処理を行うメソッド
            this.waitDispOffByThread();
        }

        /// <summary>
        /// 処理中メッセージ表示開始
        /// </summary>
        private void waitDispOn(string msg)
        {
            // A new window is created per wait, and MessageProc points at it so waitDispOff can
            // close it.
            MessageProc = new ProcessMessageWindow(msg);
            // ShowDialog blocks the caller but keeps the UI thread processing messages. This lets
            // Dispatcher.Invoke from the worker run waitDispOff and end the wait.
            MessageProc.ShowDialog();
        }

        /// <summary>
        /// 別スレッドから参照できる共通のwindow close処理
        /// </summary>
        private void waitDispOffByThread()
        {
            try
            {
                // WPF windows can only be touched on their owning thread, so the close is
                // marshalled. Invoke waits until waitDispOff has run.
                this.Dispatcher.Invoke(new messageDelegate(waitDispOff), new object[0]);
            }
            catch (Exception ex)
            {
                Console.WriteLine("waitDispOffByThread: " + ex.Message);
            }
        }

        /// <summary>
        /// 処理中メッセージ表示終了
        /// </summary>
        private void waitDispOff()
        {
            // 処理中メッセージ表示終了
            try
            {
                // Runs on the UI thread. Any exception from Close is logged to the console instead
                // of reaching the worker.
                MessageProc.Close();
            }
            catch (Exception ex)
            {
                Console.WriteLine("waitDispOff: " + ex.Message);
            }
        }

        /// <summary>
        /// ＴｅｘｔＢｏｘの入力値が16進数かどうかをチェックし全て大文字に変換
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txt_Changed(object sender, TextChangedEventArgs e)
        {
            // The cast assumes the handler is attached only to TextBox controls.
            TextBox textBox = (TextBox)sender;

            // An empty box is left alone, so clearing a box does not trigger any rewrite or focus
            // change.
            if (!string.IsNullOrEmpty(textBox.Text))
            {
                // テキストが16進数だけで指定された桁数になっているかチェック
                string text = charCheck2(textBox.Text);

                if (!string.IsNullOrEmpty(text))
                {
                    if (textBox.Text != text)
                    {
                        // The caret moves back by the number of characters removed. For example,
                        // typing "3C5" with the caret at 3 leaves "3C" with the caret at 3 − 1 =
                        // 2.
                        int cIndex = textBox.CaretIndex;
                        // Must be computed before Text is reassigned, while the old length is
                        // still available.
                        cIndex -= (textBox.Text.Length - text.Length);

                        textBox.Text = text;
                        textBox.CaretIndex = cIndex;
                    }
                }
                else
                {
                    // When the check returns an empty or null value, the box is set to that value.
                    textBox.Text = text;
                }

                // A full two-character pair moves focus to the next MAC box. txtMac6 and other
                // boxes have no next box, so focus stays.
                if (text != null && text.Length == 2)
                {
                    // Setting Text above raises TextChanged again, but the nested call only
                    // rewrites the box when its result differs from the current text.
                    if (textBox == this.txtMac1)
                    {
                        this.txtMac2.Focus();
                    }
                    else if (textBox == this.txtMac2)
                    {
                        this.txtMac3.Focus();
                    }
                    else if (textBox == this.txtMac3)
                    {
                        this.txtMac4.Focus();
                    }
                    else if (textBox == this.txtMac4)
                    {
                        this.txtMac5.Focus();
                    }
                    else if (textBox == this.txtMac5)
                    {
                        this.txtMac6.Focus();
                    }
                }
            }
        }

        /// <summary>
        /// 入力文字列の長さをチェックする
        ///“3C5A36113C39”など長さが２以上場合はその最初の２つを検出し
        ///確認処理（charCheck16）を行う。
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        private string charCheck2(string input)
        {
            string strSrc = string.Empty;

            // Only the first two characters are kept. For example, "3C5A36113C39" becomes "3C",
            // and the rest is dropped.
            if (input.Length > 2)
            {
                strSrc = input.Substring(0, 2);
            }
            else
            {
                strSrc = input;
            }

            // The final hex check and any rewriting of the two characters are left to charCheck16.
            return Utility.Instance.charCheck16(strSrc);
        }
    }
}
