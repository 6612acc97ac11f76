/*
 * Drives a WPF page that checks and recovers face-match MDDB indexes on the local server, logging
 * every step both on screen and to the log file. The constructor fills two hidden combo boxes, one
 * with MDDB config file names read from Postgres and one with index names from the in-memory check
 * result table. The check and recovery buttons then act on the selected pair. Each MDDB or
 * database operation runs on a new worker thread while the UI thread waits in a modal dialog. The
 * worker returns its result through a shared object array or the threadStatus field, then closes
 * the dialog through the dispatcher. Recovery is enabled only after a check reports NG.
 */
using TELRARA900UtilityTool.Properties;
using System;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using TELRARA900UtilityTool.Utility;
using TELRARA900UtilityTool.SubWindow;
using System.Data;

namespace TELRARA900UtilityTool.Page
{
    /// <summary>
    /// MddbCheckPage.xaml の相互作用ロジック
    /// </summary>
    public partial class MddbCheckPage : UserControl
    {
        #region --- 定数定義
        /// <summary>
        /// インデックス名 ： 全インデックス
        /// </summary>
        private const string INDEX_ALL = "All";
        /// <summary>
        /// インデックス名 ： インデックス名
        /// </summary>
        private const string MDDB_INDEX_NAME = "IndexName";
        /// <summary>
        /// チェック結果メッセージ ： 成功
        /// </summary>
        private const string msg0004 = "OK";
        /// <summary>
        /// チェック結果メッセージ ： 失敗
        /// </summary>
        private const string msg0005 = "NG";
        /// <summary>
        /// 結果メッセージ初期値
        /// </summary>
        private const string msg0006 = "--";
        /// <summary>
        /// 結果メッセージ初期値
        /// </summary>
        private const string msg0007 = "--";
        /// <summary>
        /// MDDBファイルパス
        /// </summary>
        private const string MDDB_FILE_PATH = "C:/TELRARA900/mddb";
        /// <summary>
        /// MDDB初期化ファイルパス
        /// </summary>
        private const string MDDB_INIFILE_PATH = "/init";
        /// <summary>
        /// MDDB_DB実体格納ディレクトリ
        /// </summary>
        private string[] MDDB_DB_PATH = { "/01_face", "/02_face" };
        #endregion

        /// <summary>
        /// スレッド
        /// </summary>
        private Thread thread;
        /// <summary>
        /// スレッド終了ステータス
        /// </summary>
        private bool threadStatus;
        /// <summary>
        /// ボタンコントロールデリゲート
        /// </summary>
        /// <param name="status"></param>
        private delegate void btnDelegate(bool status);
        /// <summary>
        /// ログ出力デリゲート
        /// </summary>
        /// <param name="text"></param>
        private delegate void logDelegate(string text);
        /// <summary>
        /// メッセージ表示デリゲート
        /// </summary>
        private delegate void messageDelegate();
        /// <summary>
        /// ダイアログ（待ち）
        /// </summary>
        private ProcMessageWindow MessageProc;
        /// <summary>
        /// Mddb選択完了フラグ
        /// </summary>
        private bool bMddb;
        /// <summary>
        /// Index選択完了フラグ
        /// </summary>
        private bool bIndex;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MddbCheckPage()
        {
            // Setup runs in a fixed order. The file name combo is filled before indexTableMake
            // because that method reads the selected file name. The index name combo is filled
            // only after the index table for that file has been built.
            InitializeComponent();
            //注意メッセージ初期表示
            tbkResult.Text = "------- << Notice >> ----------------------------" + Environment.NewLine +
                             "It applies only to the local server(127.0.0.1)." + Environment.NewLine +
                             "It can not be used only in Windows 64-bit OS." + Environment.NewLine + Environment.NewLine;
            ////MDDB復元ボタンを不許可に設定
            MddbRecoveryBtnCtrl(false);
            ////テーブル作成
            DtCheckResult.Instance.CheckResultTableRegist();
            // Runs the MddbIndex search after the check result table is registered and before the
            // index name table is registered.
            checkTableMake();
            DtCheckResult.Instance.IndexNameTableRegist();
            /*ファイル名コンボボックスの初期化*/
            bMddb = cbxMddbFileNameItemInitialize();
            /*インデックステーブルとインデックス名コンボボックスの初期化*/
            indexTableMake();
            // bIndex is true whenever the check result table could be read, even with no rows. An
            // empty combo then has no SelectedItem, which the try block below handles.
            bIndex = cbxIndexNameItemInitialize();
            /*コンボボックスを不可視に設定*/
            cbxIndexName.Visibility = Visibility.Hidden;
            // Both combos stay hidden. The selected values are shown through the viewIndexName and
            // viewMddbFileName labels instead, copied from the initial selection just below.
            cbxMddbFileName.Visibility = Visibility.Hidden;

            // bMddb is false when Postgres could not be reached or mddb_info could not be read.
            // bIndex is false when the check result table could not be read.
            if (bMddb && bIndex)
            {
                try
                {
                    // SelectedItem is null when a combo has no entries, so ToString throws a
                    // NullReferenceException here and the catch treats the case as no data.
                    viewIndexName.Content = cbxIndexName.SelectedItem.ToString();
                    viewMddbFileName.Content = cbxMddbFileName.SelectedItem.ToString();
                }
                catch (Exception ex)
                {
                    // The check button is disabled here for the life of the page, since
                    // MddbCheckBtnCtrl is called in this class only with false.
                    MddbCheckBtnCtrl(false);

                    logDataWrite("------- << Caution !! >> -----");
                    logDataWrite("Postgres Data is nothing !!");

                    System.Console.WriteLine("MddbCheckPage: " + ex.Message);
                }
            }
            else
            {
                // Reached when either list failed to load. The log attributes this to the Postgres
                // service not running.
                MddbCheckBtnCtrl(false);

                logDataWrite("------- << Caution !! >> -----");
                logDataWrite("Postgres Service is not runnning !!");
                logDataWrite("  If you want to use this Utility ,");
                logDataWrite("   please run the Postgres service and restart this utility tool.");
            }
            // A return of 1 from serviceRunningCheck is treated as the service running. Here it
            // only produces a warning, whereas both button handlers refuse to proceed in that
            // state.
            if (ServiceControl.Instance.serviceRunningCheck() == 1)
            {
                logDataWrite("------- << Caution !! >> -----");
                logDataWrite("TELRARA900 Service is runnning !!");
                logDataWrite("  Please Stop the service...");
            }
        }

        /// <summary>
        /// MDDBチェックボタン押下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnMddbCheck_Click(object sender, RoutedEventArgs e)
        {
            // While the service is running, the check logs a caution, opens procControlWindow
            // modally and returns without touching any result. Any other return value lets the
            // check continue.
            if (ServiceControl.Instance.serviceRunningCheck() == 1)
            {
                logDataWrite("------- << Caution !! >> -----");
                logDataWrite("TELRARA900 Service is runnning !!");
                logDataWrite("  Please Stop the service...");
                new procControlWindow().ShowDialog();
                return;
            }
            logDataWrite("------- << Face Match MDDB data check Start >> -------");
            ///MDDB復元ボタンを不許可に設定
            MddbRecoveryBtnCtrl(false);

            logDataWrite("Check Start ...");

            //コンボボックスが選択状態でないならば処理をバイパス
            if (!CheckCbxSelected())
            {
                // CheckCbxSelected failed because a combo has no selection or the index does not
                // belong to the chosen file. The result labels keep their previous values.
                logDataWrite("  ComboBox Illeagal Selected!!");
                return;
            }
            /*チェック結果を初期化*/
            CheckResultInit();
            /*復旧結果を初期化*/
            RecoveryResultInit();
            /*チェック結果テーブルの初期化*/
            DtCheckResult.Instance.CheckResultTableDataInit();
            /*Indexのデータベース整合性をチェック*/
            string result = string.Empty;
            // Both SelectedItem values are non-null here, because CheckCbxSelected already
            // required SelectedIndex != -1 for each combo.
            string idxname = cbxIndexName.SelectedItem.ToString();
            string fname = cbxMddbFileName.SelectedItem.ToString();
            // mddbIndexCheckStart returns true only when every index it checked passed. On NG,
            // result is what mddbIndexCheckSub writes to the log.
            if (mddbIndexCheckStart(idxname, fname, ref result))
            {
                CheckResultSet(true);
                logDataWrite("MDDB Check Completed....OK");
            }
            else
            {
                CheckResultSet(false);
                // Only an NG check enables recovery. A selection change, a new check or an MDDB
                // index initialization disables it again.
                MddbRecoveryBtnCtrl(true);
                logDataWrite("MDDB Check Completed....NG");
            }


            // The separator is skipped on the early returns above, so those attempts end without a
            // separator line.
            logDataSeparate();
        }
        /// <summary>
        /// MDDB復旧ボタン押下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnMddbRecovery_Click(object sender, RoutedEventArgs e)
        {
            // Same service guard as the check button: while the service is running, recovery does
            // nothing except log and show procControlWindow.
            if (ServiceControl.Instance.serviceRunningCheck() == 1)
            {
                logDataWrite("------- << Caution !! >> -----");
                logDataWrite("TELRARA900 Service is runnning !!");
                logDataWrite("  Please Stop the service...");
                new procControlWindow().ShowDialog();
                return;
            }
            logDataWrite("Recovery Start ...");

            //コンボボックスが選択状態でないならば処理をバイパス
            if (!CheckCbxSelected())
            {
                logDataWrite("  ComboBox Illeagal Selected!!");
                return;
            }
            string idxname = cbxIndexName.SelectedItem.ToString();
            string fname = cbxMddbFileName.SelectedItem.ToString();
            string result = string.Empty;
            // For a single index, -1 means it was never checked or is already recovered. For
            // "All", the value is the one left by the last index processed in
            // mddbIndexRecoveryStart.
            int status = mddbIndexRecoveryStart(idxname, fname, ref result);  //復元完了したら0、復元失敗は1、スキップは-1を返す.
            string emsg = string.Empty;

            // After a successful recovery, the tmp_receive_info, tmp_receive_info_process_history
            // and regist_work tables are cleared before the index info is reloaded. If the
            // clearing fails, the method returns at once, so no reload happens and no separator is
            // written.
            if (status == 0)    //0:(復元完了)
            {
                ////tmpのデータ削除
                if (!tmpDataBaseDelete(ref emsg))
                {
                    // emsg holds one line for each table that failed, appended by
                    // tmpDataBaseDeleteExecute.
                    System.Windows.MessageBox.Show("Failed: Delete tmp_receive_info/tmp_receive_info_process_history/regist_work !!" + System.Environment.NewLine + emsg, "RDB Initialize",
                                       MessageBoxButton.OK, MessageBoxImage.Stop);
                    logDataWrite("   ( " + emsg + ")");
                    logDataWrite("MDDB Recovery Failed");
                    return;
                }
                // mddbインデックス情報の更新
                mddbIndexInfoReloadStart(idxname, fname);

                // The return value of mddbIndexInfoReloadStart is not consulted. Success is
                // reported once the tmp tables are cleared, and the reload's outcome appears only
                // in the lines it logs.
                logDataWrite("MDDB Recovery Completed....Success");
                RecoveryResultSet(true);
                // The check label goes back to "--" and the recovery label shows OK. The recovery
                // button is left as it was.
                CheckResultInit();
            }
            else if (status == 1)   //1:(復元失敗)
            {
                // Status 1 means mddbIndexRecoverySub returned false for the last index processed.
                // The user is then offered a full MDDB initialization.
                RecoveryResultSet(false);
                logDataWrite("Could not recover a database(MDDB).");
                // MessageBoxResult.Yes is passed as the default result, so pressing Enter in this
                // dialog chooses to initialize.
                MessageBoxResult mbr = MessageBox.Show("Do you want to initialize the MDDB database?", "Warning",
                                       MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes);
                if (mbr == MessageBoxResult.Yes)
                {
                    // Initialization runs three steps in order and stops at the first failure:
                    // delete the face MD data and reinitialize the MDDB index, clear the tmp
                    // tables, then reset the top mem ID in mddb_info for the selected index.
                    logDataWrite(" -MDDB Initialize Start");
                    //faceMdDataのデータ削除
                    emsg = string.Empty;
                    if (!faceDataBaseDelete(ref emsg))
                    {
                        System.Windows.MessageBox.Show("Failed: MDDB Initialize !!" + System.Environment.NewLine + emsg, "MDDB Initialize",
                                       MessageBoxButton.OK, MessageBoxImage.Stop);
                        logDataWrite(" -MDDB initialize Failed!!");
                        logDataWrite("   ( " + emsg + ")");
                        logDataWrite("MDDB Recovery Failed");
                        return;
                    }
                    ////tmpのデータ削除
                    if (!tmpDataBaseDelete(ref emsg))
                    {
                        System.Windows.MessageBox.Show("Failed: Delete tmp_receive_info/tmp_receive_info_process_history/regist_work !!" + System.Environment.NewLine + emsg, "RDB Initialize",
                                           MessageBoxButton.OK, MessageBoxImage.Stop);
                        logDataWrite(" -MDDB initialize Failed!!");
                        logDataWrite("   ( " + emsg + ")");
                        logDataWrite("MDDB Recovery Failed");
                        return;
                    }
                    ////mddb_infoを変更初期化
	                if (!mddbIndexInfoInitStart(idxname, fname))
	                {
                        // mddbIndexInfoInitStart returns true if at least one index had its info
                        // initialized, so reaching this branch means none did.
                        System.Windows.MessageBox.Show("Failed: mddb Index initialize !!", "MDDB Index Initialize",
                                       MessageBoxButton.OK, MessageBoxImage.Stop);
                        logDataWrite(" -MDDB Initialize Failed!!");
                        logDataWrite("   (MDDB Index Initialize Failed)");
                        logDataWrite("MDDB Recovery Failed");
                        return;

	                }
                    ////MDDBリカバリ処理復旧結果成功を出力
                    logDataWrite(" -MDDB Initialize Completed");
                    logDataWrite("MDDB Recovery Completed");
                    RecoveryResultSet(true);
                    CheckResultInit();
                }
                else
                {
                    // Declining leaves the NG recovery label and the recovery button unchanged, so
                    // the user can try again.
                    logDataWrite("MDDB Initialize Cancelled");
                    ////操作不要（初期化キャンセル）
                }
            }
            // The separator is written after the 0, 1 and -1 outcomes alike, but not after any of
            // the early returns above.
            logDataSeparate();
        }
        /// <summary>
        /// ResultClearボタン押下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnResultClear_Click(object sender, RoutedEventArgs e)
        {
            // Only the on-screen log is cleared. Lines already written to the log file through
            // LogWrite stay there.
            tbkResult.Text = string.Empty;
        }
        /// <summary>
        /// インデックス名選択
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbxIndexName_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            /*MDDB 復元ボタンを不許可*/
            MddbRecoveryBtnCtrl(false);
            // Any selection change invalidates the last check, so recovery is disabled first. When
            // the selection is cleared (SelectedIndex -1), the result labels are left as they are.
            int selIndex = cbxIndexName.SelectedIndex;
            if (selIndex == -1)
            {
                return;
            }
            /* チェック、結果ステータスを初期化 */
            CheckResultInit();
            RecoveryResultInit();
        }
        /// <summary>
        /// MDDBファイル名選択
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbxMddbFileName_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            /*MDDB 復元ボタンを不許可*/
            MddbRecoveryBtnCtrl(false);
            // Mirrors cbxIndexName_SelectionChanged for the file name combo.
            int selIndex = cbxMddbFileName.SelectedIndex;
            if (selIndex == -1)
            {
                return;
            }
            /* チェック、結果ステータスを初期化 */
            CheckResultInit();
            RecoveryResultInit();
        }
        #region --- 処理ブロック
        /// <summary>
        /// チェックボタンコントロール
        /// </summary>
        /// <param name="status"></param>
        private void MddbCheckBtnCtrl(bool status)
        {
            // In this class it is called only with false, from the constructor, when the lists
            // could not be loaded or held no data.
            btnMddbCheck.IsEnabled = status;
        }
        /// <summary>
        /// 復元ボタンコントロール
        /// </summary>
        /// <param name="status"></param>
        private void MddbRecoveryBtnCtrl(bool status)
        {
            // Enabled only after an NG check. Disabled at construction, at the start of each
            // check, on either combo's selection change and after MDDB index initialization.
            btnMddbRecovery.IsEnabled = status;
        }
        /// <summary>
        /// コンボボックスファイル名初期化
        /// </summary>
        /// <returns></returns>
        private bool cbxMddbFileNameItemInitialize()
        {
            // Items are loaded before the first entry is selected. The returned flag reflects only
            // whether loading succeeded, not whether any item exists.
            bool status = cbxItemMddbFileNameInit();
            cbxMddbFileNameSelectInitialize();
            return status;
        }
        /// <summary>
        /// コンボボックスインデックス名初期化
        /// </summary>
        /// <returns></returns>
        private bool cbxIndexNameItemInitialize()
        {
            bool status = cbxItemIndexNameInit();
            cbxIndexNameSelectInitialize();
            return status;
        }
        /// <summary>
        /// コンボボックスインデックス名内容の初期化
        /// </summary>
        /// <returns></returns>
        private bool cbxItemIndexNameInit()
        {
            // check stays false only when the check result table cannot be read. A successful read
            // with zero rows returns true with an empty combo.
            bool check = false;
            //コンボボックスのアイテムをクリア
            cbxIndexName.Items.Clear();
            //メモリ上のDBから一覧を取得
            DataTable dt = new DataTable();
            if (DtCheckResult.Instance.GetIndexNameFromCheckResultTable(ref dt))
            {
                //アイテムをロードし直す
                foreach (DataRow row in dt.Rows)
                {
                    // Every row must hold a string in the IndexName column; a DBNull value would
                    // make this cast throw InvalidCastException.
                    string IndexName = (string)row[MDDB_INDEX_NAME];
                    cbxIndexName.Items.Add(IndexName);
                }
                check = true;
            }
            return check;
        }
        /// <summary>
        /// コンボボックスファイル名内容の初期化
        /// </summary>
        /// <returns></returns>
        private bool cbxItemMddbFileNameInit()
        {
            // Returns true only when the connection opened and one of the two mddb_info queries
            // succeeded. The result can still be true with zero rows.
            bool check = false;
            //コンボボックスのアイテムをクリア
            cbxMddbFileName.Items.Clear();
            //Mddbfileの値を取得
            Npgsql.NpgsqlConnection cn = null;
            Npgsql.NpgsqlDataReader dr = null;
            // The connection opened here is closed on both paths: after a read failure and after
            // all rows are read.
            if (DbConnect.Instance.ConnectPostgre("MM", ref cn))
            {
                // ConfigFilePathGetV3 is tried first. Because && short-circuits, ConfigFilePathGet
                // runs only when that fails, and the read counts as failed only when both return
                // false.
                if (!DbMddbInfo.Instance.ConfigFilePathGetV3(cn, ref dr)
                    && !DbMddbInfo.Instance.ConfigFilePathGet(cn, ref dr))
                {
                    logDataWrite("--- << Database Read failed : mddb_info >> ---");
                    DbConnect.Instance.ClosePostgre(cn);
                    return check;
                }

                // Only the first column of each row is used, read as a string and added in the
                // order the reader returns the rows.
                while (dr.Read())
                {
                    //アイテムを追加
                    String MddbName = dr.GetString(0);
                    cbxMddbFileName.Items.Add(MddbName);
                }
                DbConnect.Instance.ClosePostgre(cn);
                check = true;
            }
            else
            {
                logDataWrite("--- << Database Connect failed >> ---");
            }
            return check;
        }
        /// <summary>
        /// コンボボックスインデックス名表示初期化
        /// </summary>
        private void cbxIndexNameSelectInitialize()
        {
            cbxIndexName.SelectedIndex = 0;
        }
        /// <summary>
        /// コンボボックスファイル名表示初期化
        /// </summary>
        private void cbxMddbFileNameSelectInitialize()
        {
            cbxMddbFileName.SelectedIndex = 0;
        }
        /// <summary>
        /// コンボボックス選択状態確認
        /// </summary>
        /// <returns></returns>
        private bool CheckCbxSelected()
        {
            // A pair is valid only when both combos have a selection and the index belongs to the
            // chosen config file.
            bool status = false;
            int idxnum = cbxIndexName.SelectedIndex;
            int fnum = cbxMddbFileName.SelectedIndex;
            if ((idxnum != -1) && (fnum != -1))
            {
                string idxname = cbxIndexName.SelectedItem.ToString();
                string fname = cbxMddbFileName.SelectedItem.ToString();
                string dname = FileAccess.Instance.dirNameGet(fname);
                // The index name must equal the file's directory name, as returned by
                // FileAccess.dirNameGet, followed by a backslash and "face". Example: if
                // dirNameGet returns D, only the index D\face passes. The comparison is ordinal
                // and case-sensitive.
                if ((dname + "\\face") == idxname)
                {
                    status = true;
                }
            }
            return status;
        }
        /// <summary>
        /// インデックス名の数字をセット
        /// </summary>
        /// <param name="ipa"></param>
        /// <returns></returns>
        private int cbxIndexNameSelItemGetFromName(string ipa)
        {
            // Linear search over the combo items. Returns the zero-based position of the first
            // item equal to ipa, or -1 when ipa is empty or absent. Example: for items A, B, C and
            // ipa B, count reaches 1 and 1 is returned.
            int result = -1;
            if (ipa != string.Empty)
            {
                int count = 0;
                foreach (string item in cbxIndexName.Items)	//コンボボックスに入っている文字列を全部比較して同じものが見つかったら、その行数を返却する
                {
                    if (ipa == item)
                    {
                        result = count;
                        break;
                    }
                    count++;
                }
            }
            return result;
        }
        /// <summary>
        /// ファイル名の数字をセット
        /// </summary>
        /// <param name="ipa"></param>
        /// <returns></returns>
        private int cbxMddbFileNameSelItemGetFromName(string ipa)
        {
            // Same search as cbxIndexNameSelItemGetFromName, applied to the file name combo.
            int result = -1;
            if (ipa != string.Empty)
            {
                int count = 0;
                foreach (string item in cbxMddbFileName.Items)	//コンボボックスに入っている文字列を全部比較して同じものが見つかったら、その行数を返却する
                {
                    if (ipa == item)
                    {
                        result = count;
                        break;
                    }
                    count++;
                }
            }
            return result;
        }
        /// <summary>
        /// チェック結果初期化
        /// </summary>
        private void CheckResultInit()
        {
            // "--" marks the check result as unknown until CheckResultSet writes OK or NG.
            lblMddbCheckResultStatus.Content = msg0006;
        }
        /// <summary>
        /// チェック結果設定
        /// </summary>
        /// <param name="status"></param>
        private void CheckResultSet(bool status)
        {
            if (status)
            {
                lblMddbCheckResultStatus.Content = msg0004;
            }
            else
            {
                lblMddbCheckResultStatus.Content = msg0005;
            }
        }
        /// <summary>
        /// MDDB復元結果初期化
        /// </summary>
        private void RecoveryResultInit()
        {
            // "--" marks the recovery result as unknown until RecoveryResultSet writes OK or NG.
            lblMddbRecoveryResultStatus.Content = msg0006;
        }
        /// <summary>
        /// 復元結果設定
        /// </summary>
        /// <param name="status"></param>
        private void RecoveryResultSet(bool status)
        {
            if (status)
            {
                lblMddbRecoveryResultStatus.Content = msg0004;
            }
            else
            {
                lblMddbRecoveryResultStatus.Content = msg0005;
            }
        }
        /// <summary>
        /// ログファイル出力（ファイル出力＋ステータス画面出力）
        /// </summary>
        /// <param name="data"></param>
        private void logDataWrite(string data)
        {
            // Must run on the UI thread because it updates tbkResult. Worker threads reach it
            // through Dispatcher.Invoke with logDelegate. On screen, lines end with "\r\n"
            // whatever Environment.NewLine is.
            tbkResult.Text += data + "\r\n";
            tbkResult.ScrollToEnd();

            //LogFileWrite
            LogWrite.Instance.LogWriteData(data);
        }
        private void logDataSeparate()
        {
            logDataWrite("---------------------------------------");
        }
        #endregion
        #region --- MDDB cmd execute ブロック　(DB操作はスレッド別スレッドで行う:DBアクセスのルールのため)

        private void indexTableMake()
        {
            // With no file selected, there is no config file to build the index name table from,
            // so the build is skipped.
            if (cbxMddbFileName.SelectedIndex == -1)
            {
                return;
            }
            string fname = cbxMddbFileName.SelectedItem.ToString();
            DtCheckResult.Instance.IndexNamaTableMake(fname);
        }
        /// <summary>
        /// tmp関連データベースのレコード削除
        /// 更新系はスレッドでやる!! DBアクセスのルールのため
        /// </summary>
        /// <param name="emsg"></param>
        /// <returns></returns>
        private bool tmpDataBaseDelete(ref string emsg)
        {
            // ParameterizedThreadStart cannot return a value, so args[0] and args[1] carry status
            // and emsg in and out. waitDispOn blocks in a modal dialog until the worker closes it,
            // so the reads below happen after the worker has stored its results.
            bool status = false;
            object[] args = new object[2];
            args[0] = status;
            args[1] = emsg;
            thread = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(tmpDataBaseDeleteExecute));
            thread.Start(args);
            //ダイアログ
            waitDispOn(TELRARA900UtilityTool.Properties.Resources.msg0200);

            // The worker wrote the final status and the accumulated messages back into this same
            // array before closing the dialog.
            emsg = (string)args[1];
            status = (bool)args[0];
            thread = null;
            return status;
        }
        /// <summary>
        /// tmp関連データベースのレコード削除(スレッド)
        /// </summary>
        /// <param name="args"></param>
        private void tmpDataBaseDeleteExecute(object args)
        {
            // The incoming status is ignored and reset to true. Each failure sets it to false and
            // appends a message, so all three tables are attempted even after one fails.
            object[] targs = (object[])args;
            bool status = (bool)targs[0];
            string emsg = (string)targs[1];

            //パラメタデフォルトセット
            status = true;

            string msg = string.Empty;
            // tmp_receive_infoデータ削除実行
            if (!DbTmpReceiveInfo.Instance.DeleteDb(ref msg))
            {
                // Failures are logged through Dispatcher.Invoke because this code runs on the
                // worker thread and logDataWrite updates a UI control.
                status = false;
                // Example: if tmp_receive_info fails with m1 and regist_work fails with m2, emsg
                // ends as m1, newline, m2, newline.
                emsg = emsg + msg + Environment.NewLine;
                //ログデータ出力
                this.Dispatcher.Invoke(new logDelegate(logDataWrite), " -- Initialize failed(tmp_received_info)");
            }
            // tmp_receive_info_process_history 
            if (!DbTmpReceiveInfoProcessHistory.Instance.DeleteDb(ref msg))
            {
                status = false;
                emsg = emsg + msg + Environment.NewLine;
                //ログデータ出力
                this.Dispatcher.Invoke(new logDelegate(logDataWrite), " -- Initialize failed(tmp_received_info_process_history)");
            }

            // regist_work 
            if (!DbRegistWork.Instance.DeleteDb(ref msg))
            {
                status = false;
                emsg = emsg + msg + Environment.NewLine;
                //ログデータ出力
                this.Dispatcher.Invoke(new logDelegate(logDataWrite), " -- Initialize failed(regist_work)");
            }

            //戻し
            targs[0] = status;
            targs[1] = emsg;

            // This must stay last. Closing the dialog lets the UI thread read targs, so the
            // results have to be stored before it.
            waitDispOffByThread();
        }
        /// <summary>
        /// face_mddata データの削除とMDDBインデックスの初期化
        /// 更新系はスレッドでやる!! DBアクセスのルールのため
        /// </summary>
        /// <param name="emsg"></param>
        /// <returns></returns>
        private bool faceDataBaseDelete(ref string emsg)
        {
            // Two threaded steps run one after the other, each with its own wait dialog. The index
            // is reinitialized only if the data deletion succeeded, and emsg returns the message
            // of whichever step failed.
            bool status = false;

            //DBデータ削除実行(face_mddata関連)
            if (!faceDataAllDelete(ref emsg))
            {
                return status;
            }

            //mddb の indexを初期化
            if (!faceDataInitialize(ref emsg))
            {
                return status;
            }

            return true;
        }
        /// <summary>
        /// face関連データベースのレコード全削除
        /// </summary>
        /// <param name="emsg"></param>
        /// <returns></returns>
        private bool faceDataAllDelete(ref string emsg)
        {
            // Same array hand-off as tmpDataBaseDelete: status in args[0], emsg in args[1], read
            // back after the wait dialog closes.
            bool status = false;

            object[] args = new object[2];
            args[0] = status;
            args[1] = emsg;
            thread = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(faceDataAllDeleteExecute));
            thread.Start(args);
            //ダイアログ
            waitDispOn(TELRARA900UtilityTool.Properties.Resources.msg0200);

            emsg = (string)args[1];
            status = (bool)args[0];
            thread = null;
            return status;
        }
        /// <summary>
        /// face関連データベースのレコード全削除(スレッド)
        /// </summary>
        /// <param name="args"></param>
        private void faceDataAllDeleteExecute(object args)
        {
            // The incoming status is overwritten. emsg is first used as the error output of
            // DeleteDb, then replaced below.
            object[] targs = (object[])args;
            bool status = (bool)targs[0];
            string emsg = (string)targs[1];

            status = false;

            //DB削除
            if (!DbFaceMdData.Instance.DeleteDb(ref emsg))
            {
                // On failure, the text DeleteDb left in emsg is replaced by this fixed message.
                emsg = "Failed: Initialize face_md_data_related_info";
                //ログデータ出力
                this.Dispatcher.Invoke(new logDelegate(logDataWrite), " -- Initialize failed(face_md_data_related_info)");
            }
            else
            {
                // On success emsg is cleared, so a successful step hands back an empty message.
                emsg = string.Empty;
                status = true;
            }

            targs[1] = emsg;
            targs[0] = status;

            waitDispOffByThread();
        }
        /// <summary>
        /// MDDBインデックスの初期化
        /// </summary>
        /// <param name="emsg"></param>
        /// <returns></returns>
        private bool faceDataInitialize(ref string emsg)
        {
            bool status = false;

            object[] args = new object[2];
            args[0] = status;
            args[1] = emsg;
            thread = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(faceDataInitializeExecute));
            thread.Start(args);
            //ダイアログ
            waitDispOn(TELRARA900UtilityTool.Properties.Resources.msg0200);

            emsg = (string)args[1];
            status = (bool)args[0];
            thread = null;
            return status;
        }
        /// <summary>
        /// MDDBインデックスの初期化(スレッド)
        /// </summary>
        /// <param name="args"></param>
        private void faceDataInitializeExecute(object args)
        {
            // Same hand-off as the other workers. emsg is passed to MddbIndexInitialize, which may
            // fill it.
            object[] targs = (object[])args;
            bool status = (bool)targs[0];
            string emsg = (string)targs[1];

            LogWrite.Instance.LogWriteData(" -mddb index Initialize start ");
            //MDDB 初期化
            int retmddb = MddbIndex.Instance.MddbIndexInitialize(ref emsg);
            // A return of 0 means success. A return of 1 or any other value counts as failure.
            switch (retmddb)
            {
                case 0:
                    status = true;
                    LogWrite.Instance.LogWriteData(" -mddb index Initialize success ");

                    break;
                case 1:
                default:
                    status = false;
                    LogWrite.Instance.LogWriteData(" -mddb index Initialize failed ");
                    break;
            }

            //ボタンのコントロール
            this.Dispatcher.Invoke(new btnDelegate(MddbRecoveryBtnCtrl), false);
            // Whatever the outcome, the recovery button is disabled on the UI thread and
            // CheckResultTableRecoveredAll(0) is applied to the check result table.
            DtCheckResult.Instance.CheckResultTableRecoveredAll(0);

            // emsg goes back to faceDataInitialize with whatever MddbIndexInitialize left in it.
            targs[1] = emsg;
            targs[0] = status;

            waitDispOffByThread();
        }
        /// <summary>
        /// インデックスチェック開始()
        /// 
        /// </summary>
        /// <param name="indexname"></param>
        /// <param name="filename"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        private bool mddbIndexCheckStart(string indexname, string filename, ref string result)
        {
            // status starts true and only a failed index sets it to false. If the check result
            // table cannot be read for "All", no index is checked and true is returned.
            bool status = true;
            string checkindexname = string.Empty;
            if (indexname == INDEX_ALL)
            {
                DataTable dt = new DataTable();
                if (DtCheckResult.Instance.GetIndexNameFromCheckResultTable(ref dt))
                {
                    //アイテムをロードし直す
                    foreach (DataRow row in dt.Rows)
                    {
                        checkindexname = (string)row[MDDB_INDEX_NAME];
                        // Checking continues after an NG, so every index is logged, and one NG
                        // makes the overall result false.
                        if (mddbIndexCheckSub(checkindexname, filename, ref result) == false)
                        {
                            status = false;
                        }
                    }
                }
            }
            else
            {
                checkindexname = indexname;
                if (mddbIndexCheckSub(checkindexname, filename, ref result) == false)
                {
                    status = false;
                }
            }
            return status;
        }
        /// <summary>
        /// インデックスチェック実施下請け
        /// </summary>
        /// <param name="idxname"></param>
        /// <param name="filename"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        private bool mddbIndexCheckSub(string idxname, string filename, ref string result)
        {

            // Logs a header naming the config file and the index, runs the threaded check, then
            // logs OK, or NG followed by result.
            string msg = "MDDB Check.........";
            logDataWrite(msg);
            msg = "            Configfile[" + filename + "]";
            logDataWrite(msg);
            msg = "            Index[" + idxname + "]";
            logDataWrite(msg);

            bool status = mddbIndexCheck(idxname, filename, ref result);
            if (status == true)
            {
                msg = "            　   [OK]";
                logDataWrite(msg);
            }
            else if (status == false)
            {
                msg = "            　   [NG]";
                logDataWrite(msg);
                logDataWrite(result);
            }
            return status;
        }
        /// <summary>
        /// インデックスの復元スタート()
        /// 
        /// </summary>
        /// <param name="indexname"></param>
        /// <param name="filename"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        private int mddbIndexRecoveryStart(string indexname, string filename, ref string result)
        {
            // Each index is skipped when unchecked or already recovered; otherwise it is
            // recovered. After a successful recovery, the face MD data in the ID range recorded
            // for that index is deleted. For "All", status is overwritten on every row. Example: A
            // recovers (0), then B is skipped (-1), so -1 is returned.
            int status = -1;
            string checkindexname = string.Empty;          
            if (indexname == INDEX_ALL)
            {
                DataTable dt = new DataTable();
                if (DtCheckResult.Instance.GetIndexNameFromCheckResultTable(ref dt))
                {
                    //アイテムをロードし直す
                    foreach (DataRow row in dt.Rows)
                    {
                        checkindexname = (string)row[MDDB_INDEX_NAME];
                        // CheckIndexChecked false means the check result table holds no check for
                        // this index and file.
                        if (DtCheckResult.Instance.CheckIndexChecked(checkindexname, filename) == false)
                        {
                            logDataWrite("    Skip[" + checkindexname + "] ... Not checked");
                            status = -1;
                        }
                        else if (DtCheckResult.Instance.CheckIndexRecovered(checkindexname, filename) == false)
                        {
                            // CheckIndexRecovered false is logged as "already recovered", so true
                            // means recovery is still pending.
                            logDataWrite("    Skip[" + checkindexname + "] ... Already recovered");
                            status = -1;
                        }
                        else if (mddbIndexRecoverySub(checkindexname, filename, ref result) == false)
                        {
                            // Failure sets status to 1 but the loop continues, and a later row can
                            // overwrite that value.
                            status = 1;
                        }
                        else
                        {
                            string startid = string.Empty;
                            string endid = string.Empty;
                            // The start and end IDs come from the check result table. When none
                            // are found the deletion is skipped and status is still 0.
                            if (DtCheckResult.Instance.CheckResultTableIdGet(checkindexname, filename, ref startid, ref endid))
                            {
                                logDataWrite("    New ID [start(" + startid + ")]-->[end(" + endid + ")]");
                                // A failed deletion is only logged and leaves status at 0.
                                if (!DbFaceMdData.Instance.DeleteDbByID(startid, endid))
                                {
                                    logDataWrite(" -face_md_data_related_info delete failed [" + startid + ")]-->[end(" + endid + ")]");
                                }
                            }
                            status = 0;
                        }
                    }//復元終わり
                }

            }
            else
            {
                checkindexname = indexname;
                if (DtCheckResult.Instance.CheckIndexChecked(checkindexname, filename) == false)    //対象が未チェック
                {
                        logDataWrite("    Skip[" + checkindexname + "] ... Not checked");
                        status = -1;
                }
                else if (DtCheckResult.Instance.CheckIndexRecovered(checkindexname, filename) == false)     //すでに復元済み
                {
                        logDataWrite("    Skip[" + checkindexname + "] ... Already recovered");
                        status = -1;
                }
                else if (mddbIndexRecoverySub(checkindexname, filename, ref result) == false)
                {
                    status = 1;
                }
                else
                {
                    string startid = string.Empty;
                    string endid = string.Empty;
                    if (DtCheckResult.Instance.CheckResultTableIdGet(checkindexname, filename, ref startid, ref endid))
                    {
                        logDataWrite("    New ID [start(" + startid + ")]-->[end(" + endid + ")]");
                        // In the single-index branch, the result of DeleteDbByID is not examined.
                        DbFaceMdData.Instance.DeleteDbByID(startid, endid);
                    }
                    status = 0;
                }
            }
            return status;
        }
        /// <summary>
        /// インデックスの復元を実施(下請け)
        /// </summary>
        /// <param name="idxname"></param>
        /// <param name="filename"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        private bool mddbIndexRecoverySub(string idxname, string filename, ref string result)
        {
            // Logs a header naming the config file and the index, runs the threaded recovery, then
            // logs OK, or NG followed by result.
            string msg = "MDDB Recovery.........";
            logDataWrite(msg);
            msg = "            Configfile[" + filename + "]";
            logDataWrite(msg);
            msg = "            Index[" + idxname + "]";
            logDataWrite(msg);

            bool status = mddbIndexRecovery(idxname, filename, ref result);
            if (status == true)
            {
                msg = "            　   [OK]";
                logDataWrite(msg);
            }
            else if (status == false)
            {
                msg = "            　   [NG]";
                logDataWrite(msg);
                logDataWrite(result);
            }
            return status;
        }
        /// <summary>
        /// インデックス情報更新()
        /// 
        /// </summary>
        /// <param name="indexname"></param>
        /// <param name="filename"></param>
        /// <returns></returns>
        private bool mddbIndexInfoReloadStart(string indexname, string filename)
        {
            // Returns true when at least one reload succeeded. For "All", every index is reloaded
            // even after a failure.
            bool status = false;
            string checkindexname = string.Empty;
            if (indexname == INDEX_ALL)
            {
                DataTable dt = new DataTable();
                if (DtCheckResult.Instance.GetIndexNameFromCheckResultTable(ref dt))
                {
                    //アイテムをロードし直す
                    foreach (DataRow row in dt.Rows)
                    {
                        checkindexname = (string)row[MDDB_INDEX_NAME];
                        if (mddbIndexInfoReload(checkindexname, filename))
                        {
                            status = true;
                        }
                    }
                }
            }
            else
            {
                checkindexname = indexname;
                if (mddbIndexInfoReload(checkindexname, filename))
                {
                    status = true;
                }
            }
            return status;
        }
        /// <summary>
        /// インデックス情報初期化
        /// </summary>
        /// <param name="indexname"></param>
        /// <param name="filename"></param>
        /// <returns></returns>
        private bool mddbIndexInfoInitStart(string indexname, string filename)
        {
            // Returns true when at least one index was initialized. For "All", every index is
            // processed even after a failure.
            bool status = false;
            string checkindexname = string.Empty;
            if (indexname == INDEX_ALL)
            {
                DataTable dt = new DataTable();
                if (DtCheckResult.Instance.GetIndexNameFromCheckResultTable(ref dt))
                {
                    //アイテムをロードし直す
                    foreach (DataRow row in dt.Rows)
                    {
                        checkindexname = (string)row[MDDB_INDEX_NAME];
                        if (mddbIndexInfoInit(checkindexname, filename))
                        {
                            status = true;
                        }
                    }
                }
            }
            else
            {
                checkindexname = indexname;
                if (mddbIndexInfoInit(checkindexname, filename))
                {
                    status = true;
                }

            }
            return status;
        }
        /// <summary>
        /// インデックスのチェック()
        /// スレッドで処理する場合：デリゲート処理が必要
        /// </summary>
        /// <param name="indexname"></param>
        /// <param name="filename"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        private bool mddbIndexCheck(string indexname, string filename, ref string result)
        {
            // The worker reports through the shared threadStatus field rather than through args.
            // waitDispOn blocks until the worker closes the dialog, and by then threadStatus holds
            // the worker's outcome.
            bool status = false;

            object[] args = new object[3];
            args[0] = indexname;
            args[1] = filename;
            args[2] = result;
            thread = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(mddbIndexCheckExecute));
            thread.Start(args);　　//スレッド用メソッドの引数をセット

            waitDispOn("Please Wait.....");
            thread = null;

            // threadStatus is a single field shared by all four workers, so it is read here only
            // after this worker has finished and closed the dialog.
            if (threadStatus == true)
            {
                status = true;
            }

            return status;
        }
        /// <summary>
        /// インデックスの復元()
        /// スレッドで処理する場合：デリゲート処理が必要
        /// </summary>
        /// <param name="indexname"></param>
        /// <param name="filename"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        private bool mddbIndexRecovery(string indexname, string filename, ref string result)
        {
            // Same thread and wait-dialog pattern as mddbIndexCheck, running
            // mddbIndexRecoveryExecute.
            bool status = false;

            object[] args = new object[3];
            args[0] = indexname;
            args[1] = filename;
            args[2] = result;
            thread = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(mddbIndexRecoveryExecute));
            thread.Start(args);　　//スレッド用メソッドの引数をセット

            waitDispOn("Please Wait.....");
            thread = null;

            if (threadStatus == true)
            {
                status = true;
            }

            return status;
        }
        /// <summary>
        /// インデックス情報の更新
        /// </summary>
        /// <param name="indexname"></param>
        /// <param name="filename"></param>
        /// <returns></returns>
        private bool mddbIndexInfoReload(string indexname, string filename)
        {
            // Same thread and wait-dialog pattern, running mddbIndexInfoReloadExecute with two
            // arguments.
            bool status = false;

            object[] args = new object[2];
            args[0] = indexname;
            args[1] = filename;
            thread = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(mddbIndexInfoReloadExecute));
            thread.Start(args);

            waitDispOn("Please Wait.....");
            thread = null;

            if (threadStatus == true)
            {
                status = true;
            }

            return status;
        }
        /// <summary>
        /// インデックス情報の初期化
        /// </summary>
        /// <param name="indexname"></param>
        /// <param name="filename"></param>
        /// <returns></returns>
        private bool mddbIndexInfoInit(string indexname, string filename)
        {
            // Same thread and wait-dialog pattern, running mddbIndexInfoInitExecute with two
            // arguments.
            bool status = false;

            object[] args = new object[2];
            args[0] = indexname;
            args[1] = filename;
            thread = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(mddbIndexInfoInitExecute));
            thread.Start(args);

            waitDispOn("Please Wait.....");
            thread = null;

            if (threadStatus == true)
            {
                status = true;
            }

            return status;
        }
        /// <summary>
        /// インデックスのチェック(スレッド)
        /// </summary>
        /// <param name="args"></param>
        private void mddbIndexCheckExecute(object args)
        {
            object[] targs = (object[])args;
            string indexname = (string)targs[0];
            string filename = (string)targs[1];
            string result = (string)targs[2];
            // threadStatus is reset before the call, so an exception or a false from
            // MddbIndexCheck leaves it false.
            threadStatus = false;
            try
            {
                // MDDB index検証実施
                if (MddbInterface.Instance.MddbIndexCheck(indexname, filename))
                {
                    threadStatus = true;
                }
            }
            catch (Exception e)
            {
                LogWrite.Instance.LogWriteData("mddbIndexCheckExecute: " + e.Message);
                // The exception is logged to the file, and result is set to empty before it is
                // written back to targs[2].
                result = string.Empty;
            }
            targs[2] = result;
            waitDispOffByThread();
        }
        /// <summary>
        /// インデックスの復元を実施(スレッド)
        /// </summary>
        /// <param name="args"></param>
        private void mddbIndexRecoveryExecute(object args)
        {
            object[] targs = (object[])args;
            string indexname = (string)targs[0];
            string filename = (string)targs[1];
            string result = (string)targs[2];
            threadStatus = false;
            try
            {
                // MDDB index復旧実施
                if (MddbInterface.Instance.MddbIndexRecovery(indexname, filename))
                {
                    threadStatus = true;
                }
            }
            catch (Exception e)
            {
                LogWrite.Instance.LogWriteData("mddbIndexRecoveryExecute: " + e.Message);
                result = string.Empty;
            }
            targs[2] = result;
            waitDispOffByThread();
        }
        /// <summary>
        /// インデックス情報更新(スレッド)
        /// </summary>
        /// <param name="args"></param>
        private void mddbIndexInfoReloadExecute(object args)
        {
            object[] targs = (object[])args;
            string indexname = (string)targs[0];
            string filename = (string)targs[1];
            threadStatus = false;
            try
            {
                // threadStatus is set true below whenever no exception occurs, so a false from
                // MddbIndexInfo is only logged and still counts as success for the caller.
                if (MddbInterface.Instance.MddbIndexInfo(indexname, filename))
                {
                    string topmemid = string.Empty;
                    // When the info query succeeds, the top mem ID recorded in the check result
                    // table for this index and file is logged on the UI thread and written to
                    // mddb_info for the file.
                    if (DtCheckResult.Instance.CheckResultTableTopMemIdGet(indexname, filename, ref topmemid))
                    {
                        this.Dispatcher.Invoke(new logDelegate(logDataWrite), "    New Top Mem ID [" + topmemid + "]");
                        DbMddbInfo.Instance.UpdateTopmemID(filename, topmemid);
                    }
                }
                else
                {
                    LogWrite.Instance.LogWriteData("mddbIndexReloadExecute: failed");
                }
                threadStatus = true;
            }
            catch (Exception e)
            {
                LogWrite.Instance.LogWriteData("mddbIndexReloadExecute: " + e.Message);
            }
            waitDispOffByThread();
        }
        /// <summary>
        /// インデックス情報初期化(スレッド)
        /// </summary>
        /// <param name="args"></param>
        private void mddbIndexInfoInitExecute(object args)
        {
            object[] targs = (object[])args;
            string indexname = (string)targs[0];
            string filename = (string)targs[1];
            threadStatus = false;
            try
            {
                // Unlike the reload worker, success here requires MddbIndexInfo to return true.
                if (MddbInterface.Instance.MddbIndexInfo(indexname, filename))
                {
                    string topmemid = string.Empty;
                    this.Dispatcher.Invoke(new logDelegate(logDataWrite), "    Top Mem ID Initialize");
                    // The top mem ID in mddb_info for this file is overwritten with an empty
                    // string.
                    DbMddbInfo.Instance.UpdateTopmemID(filename, topmemid);
                    threadStatus = true;
                }
                else
                {
                    LogWrite.Instance.LogWriteData("mddbIndexInitExecute: failed");
                }
            }
            catch (Exception e)
            {
                LogWrite.Instance.LogWriteData("mddbIndexInitExecute: " + e.Message);
            }
            waitDispOffByThread();
        }
        /// <summary>
        /// 待ち
        /// </summary>
        /// <param name="msg"></param>
        private void waitDispOn(string msg)
        {
            // MessageProc is assigned before ShowDialog because the close request from the worker
            // targets this field. ShowDialog keeps the UI thread in a nested message loop until
            // waitDispOff closes the window.
            MessageProc = new ProcMessageWindow(msg);
            MessageProc.ShowDialog();
        }
        /// <summary>
        /// 待ちオフ(念のためスレッドで投げることを想定)
        /// </summary>
        private void waitDispOffByThread()
        {
            try
            {
                // Dispatcher.Invoke runs waitDispOff on the UI thread and waits for it, so the
                // window is closed by the thread that owns it.
                this.Dispatcher.Invoke(new messageDelegate(waitDispOff));
            }
            catch (Exception e)
            {
                Console.WriteLine("waitDispOffByThread: " + e.Message);
            }
        }
        /// <summary>
        /// 待ちオフ
        /// </summary>
        private void waitDispOff()
        {
            try
            {
                // Exceptions from Close, such as a NullReferenceException when no dialog was ever
                // created, are written to the console and ignored.
                MessageProc.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine("waitDispOff: " + e.Message);
            }
        }

        private void checkTableMake()
        {
            // Asks MddbIndex to search for indexes. The constructor calls this right after the
            // check result table is registered.
            MddbIndex.Instance.MddbIndexSearch();
        }
        #endregion
    }

}
