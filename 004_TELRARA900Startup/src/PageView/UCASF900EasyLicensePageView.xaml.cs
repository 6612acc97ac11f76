/*
 * Runs a license page where keys are typed in four boxes, checked, and held in two shared tables
 * on MainWindow: licTable feeds the list view with dashed keys, and licInfoTable holds dash-free
 * keys with the values later written to the license_info table of the local PostgreSQL database.
 * The constructor fills licTable from the database, unless the debug page flag is set, and shows
 * the MPRID and license totals. Add, Modify and Delete keep both tables in step by matching the
 * dash-free key. Register checks which key combinations are allowed, stamps and inserts pending
 * rows, marks the list activated and sets the PPS service start mode. Finish can then exit the
 * process or restart Windows through WMI.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using TELRARA900VersionUp.Utilities.DataBaseUnit;
using TELRARA900VersionUp.Utilities.DataTableUnit;
using TELRARA900VersionUp.Utilities.KMSUnit;
using TELRARA900UtilityTool.Utility;
using TELRARA900Startup.Utilities.SystemUnit;

using Npgsql;
using System.Management;

namespace TELRARA900Startup.PageView
{
    /// <summary>
    /// UCASF900EasyLicensePageView.xaml の相互作用ロジック
    /// </summary>
    public partial class UCASF900EasyLicensePageView : UserControl
    {
        //イベント
        public static readonly RoutedEvent TELRARA900EasyLicenseToReturnEvent = EventManager.RegisterRoutedEvent("TELRARA900EasyLicenseToReturn", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(UCASF900EasyLicensePageView));
        public static readonly RoutedEvent TELRARA900EasyLicenseToNextEvent = EventManager.RegisterRoutedEvent("TELRARA900EasyLicenseToNext", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(UCASF900EasyLicensePageView));
        public static readonly RoutedEvent TELRARA900EasyLicenseToBackEvent = EventManager.RegisterRoutedEvent("TELRARA900EasyLicenseToBack", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(UCASF900EasyLicensePageView));
        /// <summary>
        /// Each CLR event wrapper forwards to AddHandler and RemoveHandler on its registered
        /// RoutedEvent. These events bubble, so an ancestor element can handle them as well as a
        /// direct subscriber.
        /// </summary>
        public event RoutedEventHandler TELRARA900EasyLicenseToReturn
        {
            add { AddHandler(TELRARA900EasyLicenseToReturnEvent,  value); }
            remove { RemoveHandler(TELRARA900EasyLicenseToReturnEvent, value); }
        }
        public event RoutedEventHandler TELRARA900EasyLicenseToNext
        {
            add { AddHandler(TELRARA900EasyLicenseToNextEvent, value); }
            remove { RemoveHandler(TELRARA900EasyLicenseToNextEvent, value); }
        }
        public event RoutedEventHandler TELRARA900EasyLicenseToBack
        {
            add { AddHandler(TELRARA900EasyLicenseToBackEvent, value); }
            remove { RemoveHandler(TELRARA900EasyLicenseToBackEvent, value); }
        }

        //Const
        private const string LOCAL_IP_ADDR = "127.0.0.1";
        private const string LIC_LOCAL_FILE_PATH = "./";
        private const string LIC_LOCAL_FILE_NAME = "iproasf";
        private const int CAMERA_STD_MAXNUM = 4;
        /// <summary>
        /// Limits the camera count that ASFE901 and ASFE904 add-on keys may add up to during
        /// Register. It also sizes the array that holds their keys. Each add-on adds at least one
        /// camera, so no more than this many keys can be stored.
        /// </summary>
        private const int CAMERA_OPT_MAXNUM = 16;
        /// <summary>
        /// Written as ExpirationDate for every key that is not the demo base license. It uses the
        /// same yyyy-MM-dd HH:mm:ss text layout as the converted timestamps.
        /// </summary>
        private const string strNoLimitDate = "2030-12-31 23:59:00";

        /// <summary>
        /// Stored in dstCode by GetLicenseInformation and then passed to CreateMPRIDInfo. The
        /// constructor therefore has to run GetLicenseInformation before GetMprIdInformation.
        /// </summary>
        private const string LIC_DST_CODE = "06";

        /// <summary>
        /// These model codes reach LicenseKeyManage only through the single getModelCodeCopy call
        /// in GetLicenseInformation. Each W variant has its own code.
        /// </summary>
        private const string LIC_TELRARA900 = "0801";
        private const string LIC_ASFE901 = "0811";
        private const string LIC_ASFE904 = "0812";
        private const string LIC_ASMF900 = "9999";
        private const string LIC_TELRARA900W = "0802";
        private const string LIC_ASFE901W = "0813";
        private const string LIC_ASFE904W = "0814";
        private const string LIC_ASFE9000 = "0831";
        private const string LIC_ASFE9001 = "0832";
        private const string LIC_ASFE9005 = "0833";
        private const string LIC_ASFE9010 = "0834";
        private const string LIC_ASFE9150 = "0835";
        private const string LIC_ASFE9000W = "0821";
        private const string LIC_ASFE9001W = "0822";
        private const string LIC_ASFE9005W = "0823";
        private const string LIC_ASFE9010W = "0824";
        private const string LIC_ASFE9150W = "0825";

        /// <summary>
        /// Text that AllStsActivated writes into ActSts when a row becomes active.
        /// </summary>
        private const string LIC_ACTIVATED = "Activated";
        /// <summary>
        /// licenseRegKeyCheck runs its duplicate scan for any value other than this one. Add passes
        /// REGKEY_CHK_WITHDUP and Modify passes this value.
        /// </summary>
        private const string REGKEY_CHK_WITHOUTDUP = "1";
        private const string REGKEY_CHK_WITHDUP = "2";


        //Local work area
        private string _RegistrationNo;

        /// <summary>
        /// Result of the last licenseRegKeyCheck run by Add or Modify. It is read only by Add,
        /// right after being set.
        /// </summary>
        private bool _chkRegistKey;

        /// <summary>
        /// Set by licenseRegKeyCheck only when the integrity check passes. Add and Modify copy it
        /// into the row's ModelName, so validation must run before they write the row.
        /// </summary>
        private string ModelName;

        /// <summary>
        /// GetLicenseInformation fills these fields through assignments written inside its argument
        /// list. After that each field equals its matching LIC_ constant.
        /// </summary>
        private string ModelCodeTelrara900 = string.Empty;
        private string ModelCodeAsfe901 = string.Empty;
        private string ModelCodeAsfe904 = string.Empty;
        private string ModelCodeAsmf900 = string.Empty;
        private string ModelCodeTelrara900W = string.Empty;
        private string ModelCodeAsfe901W = string.Empty;
        private string ModelCodeAsfe904W = string.Empty;

        //Easy activation Modelcode
        private string ModelCodeAsfe9000 = string.Empty;
        /// <summary>
        /// These easy-activation codes are assigned in the same getModelCodeCopy call as the codes
        /// above.
        /// </summary>
        private string ModelCodeAsfe9001 = string.Empty;
        private string ModelCodeAsfe9005 = string.Empty;
        private string ModelCodeAsfe9010 = string.Empty;
        private string ModelCodeAsfe9150 = string.Empty;
        private string ModelCodeAsfe9000W = string.Empty;
        private string ModelCodeAsfe9001W = string.Empty;
        private string ModelCodeAsfe9005W = string.Empty;
        private string ModelCodeAsfe9010W = string.Empty;
        private string ModelCodeAsfe9150W = string.Empty;
        //ライセンスキー管理変数

        private string telrara900RegKey = string.Empty;
        /// <summary>
        /// Filled from LicenseKeyManage.MACaddressInfo in GetMprIdInformation and used as
        /// CreateUser and UpdateUser for each stamped info row. It stays empty if the MAC lookup
        /// fails.
        /// </summary>
        private string macAddr = string.Empty;
        /// <summary>
        /// Set to LIC_DST_CODE in GetLicenseInformation and passed to CreateMPRIDInfo.
        /// </summary>
        private string dstCode = string.Empty;

        //[ライセンス登録画面]       
        private int licenseLviewSelectNo = -1;

        /// <summary>
        /// Copied once at construction. When true, the constructor skips the database load and
        /// enables the page at once.
        /// </summary>
        private bool DBG_PAGEDSP = MainWindow.DBG_PAGEDSP;

        //Constructor
        public UCASF900EasyLicensePageView()
        {
            // InitializeComponent must come first because every later step touches the named
            // controls. GetLicenseInformation must run before GetMprIdInformation because it sets
            // dstCode.
            InitializeComponent();

            //プロダクトNo取得
            GetLicenseInformation();
            //MAC,MPRID取得
            GetMprIdInformation();
            //EasyLicense登録時の登録キーの構造テーブル作成
            EasyLicenseTableRegist();

            // Binding to the shared licTable means rows added, changed or removed by the handlers
            // below appear in the list without any refresh call.
            LviewLicenseList.DataContext = MainWindow.licTable;

            //ライセンスリストビュー表示
            if (!DBG_PAGEDSP)
            {
                // Reads license_info into the shared tables. Failure is only logged, and enabling
                // the page is left to btnLoad_Click.
                LViewLicenseListDisp();
            }
            else
            {
                // In debug page mode, nothing is read from the database and the entry control and
                // list are enabled directly.
                EasyLicensePageEnable(true);
            }

            //[ライセンス新規登録]

            //[登録ボタン]
            ucLicenseRegist.btnLicenseMod.IsEnabled = false;
            // All list buttons and Register start disabled. Register is enabled later by
            // SetupRegisterButton once an unactivated row exists.
            ucLicenseRegist.btnLicenseDel.IsEnabled = false;
            ucLicenseRegist.btnLicenseAdd.IsEnabled = false;
            btnRegister.IsEnabled = false;

            // Shows the camera and ID totals for whatever rows are in licTable now. With an empty
            // table the camera total reads 0 and the ID line is hidden.
            licInfoView();

        }

        //ページの有効無効
        //Parameter : true=有効 false=無効
        private void EasyLicensePageEnable(bool status)
        {
            // Turns the key entry control and the license list on or off together.
            ucLicenseRegist.IsEnabled = status;
            LviewLicenseList.IsEnabled = status;
        }

        //ライセンスー覧取得ボタンクリック時の処理
        private void btnLoad_Click(object sender, RoutedEventArgs e)
        {
            // Reloads from the database and then shows the completion message. The message appears
            // even when the load failed, because LViewLicenseListDisp only logs a failure.
            LViewLicenseListDisp();
            MessageBox.Show(Properties.Resources.msg00046, Properties.Resources.msg00032, MessageBoxButton.OK);

            EasyLicensePageEnable(true);
        }

        //登録ボタンクリック時の処理
        private void btnRegister_Click(object sender, RoutedEventArgs e)
        {
            // Anything other than OK in this confirmation returns before any table or database
            // change.
            MessageBoxResult dmsg = MessageBox.Show(Properties.Resources.dmsg3001
                + Environment.NewLine + Properties.Resources.dmsg3002
                + Environment.NewLine + Properties.Resources.dmsg3003,
                Properties.Resources.dmsg0020, MessageBoxButton.OKCancel, MessageBoxImage.Asterisk, MessageBoxResult.OK);
            if (dmsg != MessageBoxResult.OK)
            {
                return;
            }

            //事前チェック
            int ret_telrara_logic = 0;      //TELRARA900 / ASFE901 / ASFE904 チェック結果
            // There are two check groups. The _logic pair covers base and camera add-on keys, and
            // the _table pair covers the ASFE9000 ID family. Only the message strings decide
            // whether Register stops; the numeric codes are just recorded.
            int ret_telrara_table = 0;      //ASFE9000系 チェック結果
            string msgbox_txt = string.Empty;
            string msgbox_telrara_logic = string.Empty;
            string msgbox_telrara_table = string.Empty;

            string TELRARA900RegKey = string.Empty;
            short TELRARA900Count = 0;
            // Holds the keys of the add-on rows that fit under CAMERA_OPT_MAXNUM. Every slot
            // starts as an empty string.
            string[] TELRARAEx901RegKey = new string[CAMERA_OPT_MAXNUM];
            for (short i = 0; i < CAMERA_OPT_MAXNUM; i++)
            {
                TELRARAEx901RegKey[i] = string.Empty;
            }
            // TELRARAEx901Idx is the next free slot. TELRARAEx901MaxNum is the running camera
            // total of the accepted add-ons.
            short TELRARAEx901Idx = 0;
            short TELRARAEx901MaxNum = 0;

            string ASFE9000RegKey = string.Empty;

            //TELRARA900 チェック
            foreach (DataRow row in MainWindow.licTable.Rows)
            {
                // The prefix test also matches WV-TELRARA900W, so a list holding both the base key
                // and its W variant counts as two base keys. A cast on a DBNull ModelName would
                // throw here, and nothing in this method catches it.
                string modelName = (string)row["ModelName"];
                if (modelName != null && modelName.StartsWith("WV-TELRARA900"))
                {
                    // On the second base key the loop stops with dmsg3207. The first key found
                    // stays in TELRARA900RegKey.
                    if (!string.IsNullOrEmpty(TELRARA900RegKey))
                    {
                        ret_telrara_logic = -1;
                        msgbox_telrara_logic = Properties.Resources.dmsg3207;
                        break;
                    }
                    TELRARA900RegKey = (string)row["RegKey"];
                    // The value 4 only marks that a base key was found. The add-on check then
                    // tests it against 0.
                    TELRARA900Count = 4;
                }
            }

            // The add-on and ID-family checks run only when the base-key check found no duplicate.
            // A duplicate base key shows its message alone.
            if (ret_telrara_logic == 0)
            {
                //TELRARA900 + ASFE901 / ASFE904 チェック
                short nCnt = 0;
                foreach (DataRow row in MainWindow.licTable.Rows)
                {
                    string modelName = (string)row["ModelName"];
                    if (modelName != null)
                    {
                        // WV-ASFE901 is also a prefix of WV-ASFE9010, so that ID add-on is
                        // excluded by name. WV-ASFE9001, WV-ASFE9005 and WV-ASFE9150 do not share
                        // the prefix. The W variants match the plain prefixes.
                        if ((modelName.StartsWith("WV-ASFE901") && !modelName.StartsWith("WV-ASFE9010"))
                            || modelName.StartsWith("WV-ASFE904"))
                        {
                            // Camera add-ons need an TELRARA900 base key in the list.
                            if (TELRARA900Count == 0)
                            {
                                // The first add-on found before any base key ends this loop. The
                                // ID-family checks below still run.
                                ret_telrara_logic = -4;
                                msgbox_telrara_logic = Properties.Resources.dmsg3210;
                                break;
                            }
                            if (modelName.StartsWith("WV-ASFE901"))
                            {
                                // ASFE901 adds one camera and ASFE904 adds four.
                                nCnt = 1;
                            }
                            else if (modelName.StartsWith("WV-ASFE904"))
                            {
                                nCnt = 4;
                            }
                            // With four ASFE904 rows the total is 16. A fifth add-on of either
                            // kind gives 16 + 1 > 16 and sets dmsg3208. The row that would
                            // overflow is not stored, but the loop continues, so a later row that
                            // still fits is counted.
                            if (CAMERA_OPT_MAXNUM < TELRARAEx901MaxNum + nCnt)
                            {
                                ret_telrara_logic = -2;
                                msgbox_telrara_logic = Properties.Resources.dmsg3208;
                            }
                            else
                            {
                                // Stores the key, adds the cameras and moves to the next slot. For
                                // example, ASFE904 then ASFE901 leaves a total of 5 and an index
                                // of 2.
                                TELRARAEx901RegKey[TELRARAEx901Idx] = (string)row["RegKey"];
                                TELRARAEx901MaxNum += nCnt;
                                TELRARAEx901Idx++;
                            }
                        }
                    }
                }

                //ASFE9000 チェック
                foreach (DataRow row in MainWindow.licTable.Rows)
                {
                    // The prefix test also matches WV-ASFE9000W. A second match stops with
                    // dmsg3217. A match without a base key stops with dmsg3219.
                    string modelName = (string)row["ModelName"];
                    if (modelName != null && modelName.StartsWith("WV-ASFE9000"))
                    {
                        // Only one ASFE9000 ID base key is allowed, and it needs an TELRARA900 base
                        // key.
                        if (!string.IsNullOrEmpty(ASFE9000RegKey))
                        {
                            ret_telrara_table = -1;
                            msgbox_telrara_table = Properties.Resources.dmsg3217;
                            break;
                        }
                        // Compared with string.Empty rather than null. TELRARA900RegKey starts
                        // empty and is only ever given a row's RegKey.
                        if (TELRARA900RegKey != string.Empty)
                        {
                            ASFE9000RegKey = (string)row["RegKey"];
                        }
                        else
                        {
                            ret_telrara_table = -4;
                            msgbox_telrara_table = Properties.Resources.dmsg3219;
                            break;
                        }
                    }
                }

                //ASFE9000 + ASFE9001 / ASFE9005 / ASFE9010 / ASFE9150 チェック
                if (ret_telrara_table == 0)
                {
                    // This runs only if the ASFE9000 check passed. When no ASFE9000 key was
                    // accepted, the first ID add-on row (9001, 9005, 9010 or 9150) stops with
                    // dmsg3218.
                    foreach (DataRow row in MainWindow.licTable.Rows)
                    {
                        // ASFE9000RegKey does not change inside this loop. When an ASFE9000 key
                        // exists, the loop visits every row and does nothing.
                        if (ASFE9000RegKey == string.Empty)
                        {
                            string modelName = (string)row["ModelName"];
                            if (modelName != null)
                            {
                                if (modelName.StartsWith("WV-ASFE9001") || modelName.StartsWith("WV-ASFE9005")
                                    || modelName.StartsWith("WV-ASFE9010") || modelName.StartsWith("WV-ASFE9150"))
                                {
                                    ret_telrara_table = -4;
                                    msgbox_telrara_table = Properties.Resources.dmsg3218;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            //チェック結果メッセージ生成
            if ((msgbox_telrara_logic != string.Empty) || (msgbox_telrara_table != string.Empty))
            {
                // Builds the message with the base and add-on text first and the ID-family text
                // second, joined by a newline when both are set. Any message stops Register before
                // any row is stamped or inserted.
                msgbox_txt = string.Empty;
                if (msgbox_telrara_logic != string.Empty)
                {
                    msgbox_txt += msgbox_telrara_logic;
                    if (msgbox_telrara_table != string.Empty) msgbox_txt += Environment.NewLine;
                }
                if (msgbox_telrara_table != string.Empty)
                {
                    msgbox_txt += msgbox_telrara_table;
                }

                // Returns after the warning. licTable, licInfoTable and the database are left as
                // they were.
                MessageBox.Show(msgbox_txt, Properties.Resources.dmsg0030,
                                    System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                return;
            }

            //ライセンスキー保存
            bool ret = RegistLicense();
            if (ret)
            {
                //PostgreのライセンスInfoテーブルに情報をINSERTする
                string ip_addr = LOCAL_IP_ADDR;
                // Connects to the OMM database on the local host. If the connection fails, the
                // stamped rows keep state 2, nothing is activated, and the method returns after
                // dmsg0202.
                string dbname = "OMM";
                NpgsqlConnection conn = null;
                if (DbConnect.Instance.ConnectPostgre(ip_addr, dbname, ref conn) == false)
                {
                    MessageBox.Show(Properties.Resources.dmsg0202, Properties.Resources.dmsg0040,
                                    MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }

                //SQL文発行
                try
                {
                    foreach (DataRow dr in MainWindow.licInfoTable.Rows)
                    {
                        // Only rows stamped 2 by RegistLicense are inserted. Rows loaded from the
                        // database keep their stored state and are skipped.
                        if ((short)dr["LicenseKeyState"] == 2)
                        {
                            // Writes license_key_state 1 for every key except the demo base
                            // license, which is stored with 0.
                            short LicenseKeyState = 0;
                            if((string)dr["LicenseName"] != "Demo-base license")
                            {
                                LicenseKeyState = 1;
                            }

                            string sqlInsert = string.Empty;
                            // The column names, including ch_numbar, are used as they stand. The
                            // key, product, name and user texts go in as Npgsql parameters. The
                            // channel count and the three timestamps are placed directly into the
                            // SQL text.
                            sqlInsert = "INSERT INTO license_info (license_key, license_key_state, product, license_name, ch_numbar, expiration_date, create_user, create_datetime, update_user, update_datetime) ";
                            sqlInsert += "values( ";
                            sqlInsert += "@license_key,";
                            sqlInsert += LicenseKeyState + ",";
                            sqlInsert += "@product,";
                            sqlInsert += "@license_name,";
                            sqlInsert += dr["ChNumber"] + ",";
                            // Each DateTime is formatted as yyyy-MM-dd HH:mm:ss and quoted. For
                            // example, an expiry of 5 Jun 2025 at 14:03 becomes '2025-06-05
                            // 14:03:00'.
                            DateTime rel_time = (DateTime)dr["ExpirationDate"];
                            string rel_time_str = rel_time.ToString("yyyy-MM-dd HH:mm:ss");
                            sqlInsert += "'" + rel_time_str + "',";
                            sqlInsert += "@create_user,";
                            rel_time = (DateTime)dr["CreateDateTime"];
                            rel_time_str = rel_time.ToString("yyyy-MM-dd HH:mm:ss");
                            sqlInsert += "'" + rel_time_str + "',";
                            sqlInsert += "@update_user,";
                            rel_time = (DateTime)dr["UpdateDateTime"];
                            rel_time_str = rel_time.ToString("yyyy-MM-dd HH:mm:ss");
                            sqlInsert += "'" + rel_time_str + "'";
                            sqlInsert += ");";

                            // A new command is built for each pending row on the one shared
                            // connection. All inserts use the same connection.
                            NpgsqlCommand myCommand = new NpgsqlCommand(sqlInsert, conn);
                            myCommand.Parameters.AddWithValue("@license_key", dr["LicenseKey"].ToString());
                            myCommand.Parameters.AddWithValue("@product", dr["Product"].ToString());
                            myCommand.Parameters.AddWithValue("@license_name", dr["LicenseName"].ToString());
                            myCommand.Parameters.AddWithValue("@create_user", dr["CreateUser"].ToString());
                            myCommand.Parameters.AddWithValue("@update_user", dr["UpdateUser"].ToString());
                            // ExecuteNonQuery returns the number of affected rows, which is 1 for
                            // a successful single-row insert. The count is only written to the
                            // console.
                            int nColumns = myCommand.ExecuteNonQuery();
                            Console.WriteLine("It was added {0} lines in table license_info", nColumns);
                            // Marks the row as saved so that a later Register click in the same
                            // session does not insert it again. If an insert throws, the rows
                            // after it keep state 2 and the catch below leaves the method.
                            dr["LicenseKeyState"] = 1;
                        }

                    }
                }
                catch (Exception e2)
                {
                    MessageBox.Show(Properties.Resources.dmsg0202 + Environment.NewLine + e2.Message, Properties.Resources.dmsg0040, MessageBoxButton.OK, MessageBoxImage.Hand);
                    Console.WriteLine("Error DB Insert failed");
                    return;
                }
                finally
                {

                    // The finally block closes the connection on success and also after the catch
                    // block has shown its message and returned.
                    conn.Close();
                }

                //Active化
                AllStsActivated();


                //サービス起動によるPPSの動作(rulファイル搬送)の確認
                PpsServiceStartCheck();

                //ボタンの有効無効処理
                ucLicenseRegist.btnLicenseAdd.IsEnabled = false;
                // By now AllStsActivated has made every pending row active and
                // PpsServiceStartCheck has set the service mode. The entry buttons and Register
                // are turned off, and Register stays off because no unactivated row remains.
                ucLicenseRegist.btnLicenseMod.IsEnabled = false;
                ucLicenseRegist.btnLicenseDel.IsEnabled = false;
                btnRegister.IsEnabled = false;
                //[ライセンス登録キー]
                licRegKeyInit();

                // The success message appears only after the inserts, activation and service
                // change have all run without an exception escaping.
                MessageBox.Show(Properties.Resources.dmsg0101, Properties.Resources.dmsg0010, MessageBoxButton.OK, MessageBoxImage.Asterisk);

            }
        }

        //サービス起動によるPPSの動作(rulファイル搬送)の確認
        private void PpsServiceStartCheck()
        {
            // Scans every licTable row, activated or not, so a matching key already in the list
            // keeps the PPS service on automatic start.
            string regKey = string.Empty;
            string appRegKey = string.Empty;
            string licenseName = string.Empty;
            short chNumber = 0;

            // Starts false, so a list with no matching key switches the service to demand start.
            bool flgPPS = false;

            foreach (DataRow row in MainWindow.licTable.Rows)
            {
                regKey = (string)row["RegKey"];
                // Keys in licTable have the form XXXX-XXXX-XXXX-XXXX. Taking four characters at 0,
                // 5, 10 and 15 removes the dashes; for example, ABCD-EFGH-IJKL-MNOP becomes
                // ABCDEFGHIJKLMNOP. A key shorter than 19 characters makes Substring throw, and
                // this method does not catch it.
                appRegKey = regKey.Substring(0, 4) + regKey.Substring(5, 4) + regKey.Substring(10, 4) + regKey.Substring(15, 4);
                if (LicenseKeyManage.Instance.GetLicenseNameFromRegsirationKey(appRegKey, ref licenseName, ref chNumber) == true)
                {
                    Console.WriteLine("licenseName=" + licenseName);

                    // The TELRARA900_PPS service is set to start automatically only if some key in the
                    // list decodes to the ASFE9000 license name from the settings; otherwise it is
                    // set to start on demand.
                    if (licenseName == Properties.Settings.Default.ASFE9000_LIC_NAME)
                    {
                        // Once set, the flag stays true for the rest of the scan, because later
                        // rows can only set it again.
                        flgPPS = true;
                    }
                }
            }

            //TELRARA900_PPSサービスの自動起動化または手動化
            if (flgPPS == true)
            {
                // Either branch passes the service name TELRARA900_PPS to ServiceControl.
                ServiceControl.Instance.ServiceChangeToAuto("TELRARA900_PPS");
            }
            else
            {
                ServiceControl.Instance.ServiceChangeToDemand("TELRARA900_PPS");
            }
        }

        //ライセンスリストビュー　リストボタン　追加
        private void ucBtnLicenseAdd_Click(object sender, RoutedEventArgs e)
        {
            // If any of the four boxes is empty, the click returns without a message.
            if (string.IsNullOrEmpty(ucLicenseRegist.txtRegistrationKey1.Text)
            || string.IsNullOrEmpty(ucLicenseRegist.txtRegistrationKey2.Text)
            || string.IsNullOrEmpty(ucLicenseRegist.txtRegistrationKey3.Text)
            || string.IsNullOrEmpty(ucLicenseRegist.txtRegistrationKey4.Text))
            {
                return;
            }

            // The four boxes are joined with no dashes, which is the form licenseRegKeyCheck and
            // licInfoTable expect.
            string licRegKey = ucLicenseRegist.txtRegistrationKey1.Text
                                + ucLicenseRegist.txtRegistrationKey2.Text
                                + ucLicenseRegist.txtRegistrationKey3.Text
                                + ucLicenseRegist.txtRegistrationKey4.Text;

            // Runs the duplicate scan against licTable and then the key decode and integrity
            // checks. On success, ModelName and _RegistrationNo are set for the new row.
            if (licenseRegKeyCheck(licRegKey, REGKEY_CHK_WITHDUP))
            {
                _chkRegistKey = true;
            }
            else
            {
                licRegKeyInit();
                _chkRegistKey = false;
            }


            // Any failed check, including a duplicate, leaves both tables unchanged. The boxes
            // have already been cleared.
            if (!_chkRegistKey)
            {
                return;
            }


            if (string.IsNullOrEmpty(ucLicenseRegist.txtRegistrationKey1.Text)
                    || string.IsNullOrEmpty(ucLicenseRegist.txtRegistrationKey2.Text)
                    || string.IsNullOrEmpty(ucLicenseRegist.txtRegistrationKey3.Text)
                    || string.IsNullOrEmpty(ucLicenseRegist.txtRegistrationKey4.Text))
            {
                return;
            }

            //登録キー構造データの追加
            DataRow newRow = MainWindow.licTable.NewRow();
            // licTable stores the key with dashes and licInfoTable stores it without. Delete,
            // Modify and RegistLicense match rows by removing the dashes from the licTable form.
            newRow["RegKey"] = ucLicenseRegist.txtRegistrationKey1.Text
                                    + "-" + ucLicenseRegist.txtRegistrationKey2.Text
                                    + "-" + ucLicenseRegist.txtRegistrationKey3.Text
                                    + "-" + ucLicenseRegist.txtRegistrationKey4.Text;
            // Both values come from the licenseRegKeyCheck call just above.
            newRow["ModelName"] = ModelName;
            newRow["ActSts"] = "";                  //Actsts:アクティブ化状態　＝　非アクティブ
            newRow["ActFlag"] = false;              //ActFlag　アクティブ状態フラグ　非アクティブ
            newRow["RegNum"] = _RegistrationNo;
            MainWindow.licTable.Rows.Add(newRow);

            //ライセンスInfo構造データの追加
            DataRow newInfoRow = MainWindow.licInfoTable.NewRow();
            // The info row gets only the key and a not-yet-registered state here. Product, name,
            // expiry, users and times are filled by RegistLicense when Register is clicked.
            newInfoRow["LicenseKey"] = ucLicenseRegist.txtRegistrationKey1.Text
                                        + ucLicenseRegist.txtRegistrationKey2.Text
                                        + ucLicenseRegist.txtRegistrationKey3.Text
                                        + ucLicenseRegist.txtRegistrationKey4.Text;
            newInfoRow["LicenseKeyState"] = false;
            MainWindow.licInfoTable.Rows.Add(newInfoRow);


            // Clears the boxes and refocuses, then recomputes the totals with the new row
            // included.
            licRegKeyInit();

            // カメラ接続終了ライセンス（SAクライアント、カメラライセンス）
            licInfoView();

            // The new row has ActFlag false, so SetupRegisterButton enables Register.
            SetupRegisterButton();

        }

        /// <summary>
        /// Adds camera and ID counts by exact model name for every licTable row, whatever its
        /// activation state. For example, TELRARA900 + ASFE904 + ASFE901 gives 4 + 4 + 1 = 9
        /// cameras, and ASFE9000 + ASFE9005 gives 1000 + 5000 = 6000 IDs.
        /// </summary>
        private void licInfoView()
        {
            int iCamLicense = 0;
            int iidLicense = 0;

            string modelname = string.Empty;

            try
            {
                // An exception, such as a non-string ModelName, is logged. The totals counted up
                // to that row are still displayed.
                foreach (DataRow row in MainWindow.licTable.Rows)
                {
                    modelname = (string)row["ModelName"];
            

                    // Matching here is by exact equality, unlike the prefix tests in
                    // btnRegister_Click. A model name with any other suffix adds nothing.
                    if (modelname == "WV-TELRARA900" || modelname == "WV-TELRARA900W")               //基本ライセンス
                    {
                        iCamLicense += 4;
                    }
                    else if (modelname == "WV-ASFE901" || modelname == "WV-ASFE901W")        //カメラ接続追加ライセンス（追加1）
                    {
                        iCamLicense += 1;
                    }
                    else if (modelname == "WV-ASFE904" || modelname == "WV-ASFE904W")        //カメラ接続追加ライセンス（追加4）
                    {
                        iCamLicense += 4;
                    }
                    else if (modelname == "WV-ASFE9000" || modelname == "WV-ASFE9000W")           //CL-1000基本ライセンス
                    {
                        // The ASFE9000 base and the ASFE9001 add-on both add 1000.
                        iidLicense += 1000;
                    }
                    else if (modelname == "WV-ASFE9001" || modelname == "WV-ASFE9001W")           //CL-1000追加ライセンス
                    {
                        iidLicense += 1000;                                                       //CL／ID追加ライセンス（+1000）
                    }
                    else if (modelname == "WV-ASFE9005" || modelname == "WV-ASFE9005W")           //CL-5000追加ライセンス
                    {
                        iidLicense += 5000;                                                       //CL／ID追加ライセンス（+5000）
                    }
                    else if (modelname == "WV-ASFE9010" || modelname == "WV-ASFE9010W")           //CL-10000追加ライセンス
                    {
                        iidLicense += 10000;                                                      //CL／ID追加ライセンス（+10000）
                    }
                    else if (modelname == "WV-ASFE9150" || modelname == "WV-ASFE9150W")           //CL-150000追加ライセンス
                    {
                        iidLicense += 150000;                                                     //CL／ID追加ライセンス（+150000）
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

            // The camera line is always shown, even at 0. The ID line appears only when at least
            // one ID-family key is present.
            lblCamLicense.Visibility = Visibility.Visible;
            tbkCamLicense.Text = iCamLicense.ToString();
            // Zero ID licenses hides the label and empties the count text.
            if (0 == iidLicense)
            {
                lblIdLicense.Visibility = Visibility.Hidden;
                tbkIdLicense.Text = string.Empty;
            }
            else
            {
                lblIdLicense.Visibility = Visibility.Visible;
                tbkIdLicense.Text = iidLicense.ToString();
            }
        }

        //ライセンスリストビュー　リストボタン　変更
        private void ucBtnLicenseMod_Click(object sender, RoutedEventArgs e)
        {
            // There is no empty-box test here. The joined text goes straight to validation, which
            // returns false for a key it cannot decode.
            string licRegKey = ucLicenseRegist.txtRegistrationKey1.Text
                                + ucLicenseRegist.txtRegistrationKey2.Text
                                + ucLicenseRegist.txtRegistrationKey3.Text
                                + ucLicenseRegist.txtRegistrationKey4.Text;

            // Uses the no-duplicate mode, so the edited key is not compared with the other rows.
            // It only has to decode and pass the integrity check.
            if (licenseRegKeyCheck(licRegKey, REGKEY_CHK_WITHOUTDUP))
            {
                _chkRegistKey = true;
            }
            else
            {
                _chkRegistKey = false;
                return;
            }


            // The list's SelectedIndex is used directly as the licTable row index. With nothing
            // selected, Rows[-1] throws, and the catch shows dmsg0205 with nothing changed.
            try
            {
                //選択したアイテムで登録キーを更新する
                DataRow dr = MainWindow.licTable.Rows[LviewLicenseList.SelectedIndex];
                // The licInfoTable row of the old key (found as Delete finds it) takes the new key.
                string oldRegKey = ((string)dr["RegKey"]).Replace("-", "");
                foreach (DataRow row in MainWindow.licInfoTable.Rows)
                {
                    if ((string)row["LicenseKey"] == oldRegKey)
                    {
                        row["LicenseKey"] = licRegKey;
                        break;
                    }
                }
                // The list row gets the dashed new key plus the model name and registration number
                // from the validation just run. ActFlag and ActSts are not changed.
                dr["RegKey"] = ucLicenseRegist.txtRegistrationKey1.Text
                                    + "-" + ucLicenseRegist.txtRegistrationKey2.Text
                                    + "-" + ucLicenseRegist.txtRegistrationKey3.Text
                                    + "-" + ucLicenseRegist.txtRegistrationKey4.Text;
                dr["ModelName"] = ModelName;
                dr["RegNum"] = _RegistrationNo;

                licRegKeyInit();


                ucLicenseRegist.btnLicenseAdd.IsEnabled = false;
                ucLicenseRegist.btnLicenseDel.IsEnabled = false;
                ucLicenseRegist.btnLicenseMod.IsEnabled = false;

                // Resets the selection tracker so the next click on the list is handled as a fresh
                // selection.
                licenseLviewSelectNo = -1;
                LviewLicenseList.SelectedIndex = licenseLviewSelectNo;

                // カメラ接続終了ライセンス
                licInfoView();

            }
            catch (Exception err)
            {
                // Any exception from the row update is shown with dmsg0205. Changes made before
                // the exception remain.
                MessageBox.Show(Properties.Resources.dmsg0205 + Environment.NewLine + err.Message, Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        //ライセンスリストビュー　リストボタン　削除
        private void ucBtnLicenseDel_Click(object sender, RoutedEventArgs e)
        {
            // With no row selected, the click does nothing, not even clearing the boxes.
            DataRowView drView = (DataRowView)LviewLicenseList.SelectedItem;
            if (drView == null)
            {
                return;
            }

            // Only unactivated rows are removed. For an activated row, both tables stay as they
            // are, but the boxes are still cleared and the totals refreshed.
            bool actflg = (bool)drView.Row["ActFlag"];
            if (actflg == false)
            {
                string RegKey = (string)drView.Row["RegKey"];

                // Removes the dashes from the selected key so it can match LicenseKey in
                // licInfoTable. Only the first matching info row is deleted.
                string appRegKey = RegKey.Substring(0, 4) + RegKey.Substring(5, 4) + RegKey.Substring(10, 4) + RegKey.Substring(15, 4);
                string keyRowRegKey = string.Empty;
                foreach (DataRow row in MainWindow.licInfoTable.Rows)
                {
                    keyRowRegKey = (string)row["LicenseKey"];
                    if (keyRowRegKey == appRegKey)
                    {
                        // The info row goes through DataRow.Delete. The list row below is removed
                        // by its position in licTable, which must match the list view's order.
                        row.Delete();
                        break;
                    }
                }

                //ライセンスリストビューから選択したアイテムを削除
                MainWindow.licTable.Rows.RemoveAt(LviewLicenseList.SelectedIndex);

                //ボタンの有効無効処理
                ucLicenseRegist.btnLicenseMod.IsEnabled = false;
                ucLicenseRegist.btnLicenseDel.IsEnabled = false;

                // Clears the list selection and the tracker so the next click is handled as a new
                // selection.
                licenseLviewSelectNo = -1;
                LviewLicenseList.SelectedIndex = licenseLviewSelectNo;
            }
            drView = null;

            // Runs for both activated and unactivated rows: clears the boxes, recounts the totals
            // and recalculates Register.
            licRegKeyInit();
            licInfoView();
            // Register is disabled once the deletion leaves no row with ActFlag false.
            SetupRegisterButton();
        }

        //ライセンスリストから選択した時の処理
        private void LviewLicenseList_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // licenseLviewSelectNo holds the row last opened in the boxes, or -1. Three cases
            // follow: nothing was open, a different row was clicked, or the same row was clicked
            // again.
            DataRow dr;
            bool actflg = false;

            MessageBoxResult dmsg;
            // A click on empty list space gives -1. That is recorded and nothing else changes.
            int currentNo = LviewLicenseList.SelectedIndex;

            if(currentNo == -1)
            {
                licenseLviewSelectNo = currentNo;
                return;
            }

            try
            {
                // From no open row: an unactivated row is loaded for editing, and an activated row
                // only clears the boxes.
                if (licenseLviewSelectNo == -1)                 //リストを選択したいない状態から
                {
                    dr = MainWindow.licTable.Rows[currentNo];
                    actflg = (bool)dr["ActFlag"];

                    if (actflg == false)                        //リストから選択した登録キーが非アクティブ
                    {
                        // An enabled Add button is treated as a key entry in progress. The user
                        // must agree to drop it before the boxes are overwritten.
                        if (ucLicenseRegist.btnLicenseAdd.IsEnabled == true)    //登録中か
                        {
                            dmsg = MessageBox.Show(Properties.Resources.dmsg3203
                            + Environment.NewLine + Properties.Resources.dmsg3204,
                            Properties.Resources.dmsg0030, MessageBoxButton.YesNo, MessageBoxImage.Exclamation);
                            // Declining leaves the tracker at -1 and the boxes as typed. The
                            // list's own selection still shows the clicked row.
                            if (dmsg == MessageBoxResult.No)
                            {
                                return;
                            }
                            //登録キー入力欄クリア
                            Console.WriteLine("--- Add cancel! ---");
                        }

                        //LviewSelLicenseRegkeySet
                        LviewSelLicenseRegkeySet(dr);
                        // An unactivated row's key is split into the four boxes. Modify and Delete
                        // are turned on and Add is turned off.
                        ucLicenseRegist.btnLicenseAdd.IsEnabled = false;
                        ucLicenseRegist.btnLicenseMod.IsEnabled = true;
                        ucLicenseRegist.btnLicenseDel.IsEnabled = true;
                    }
                    else                      //リストから選択した登録キーがアクティブ
                    {
                        if (ucLicenseRegist.btnLicenseAdd.IsEnabled == true)    //登録中か
                        {
                            dmsg = MessageBox.Show(Properties.Resources.dmsg3203
                            + Environment.NewLine + Properties.Resources.dmsg3204,
                            Properties.Resources.dmsg0030, MessageBoxButton.YesNo, MessageBoxImage.Exclamation);
                            if (dmsg == MessageBoxResult.No)
                            {
                                return;
                            }

                            //登録キー入力欄クリア
                            Console.WriteLine("--- Add cancel! ---");
                        }

                        // An activated key cannot be edited here, so the boxes are cleared and all
                        // three buttons are turned off.
                        LviewSelLicenseRegkeyClear();
                        ucLicenseRegist.btnLicenseAdd.IsEnabled = false;
                        ucLicenseRegist.btnLicenseMod.IsEnabled = false;
                        ucLicenseRegist.btnLicenseDel.IsEnabled = false;
                    }

                    // Records the row now open, so clicking the same row again takes the
                    // toggle-off branch.
                    licenseLviewSelectNo = currentNo;
                }
                else if (currentNo != licenseLviewSelectNo)                   //リストを選択している状態から違うキーを選択した場合
                {
                    // Switching directly to another row runs the same active and inactive handling
                    // as the first case.
                    dr = MainWindow.licTable.Rows[currentNo];
                    actflg = (bool)dr["ActFlag"];

                    if (actflg == false)                        //リストから選択した登録キーが非アクティブ
                    {
                        if (ucLicenseRegist.btnLicenseAdd.IsEnabled == true)    //登録中か
                        {
                            dmsg = MessageBox.Show(Properties.Resources.dmsg3203
                            + Environment.NewLine + Properties.Resources.dmsg3204,
                            Properties.Resources.dmsg0030, MessageBoxButton.YesNo, MessageBoxImage.Exclamation);
                            if (dmsg == MessageBoxResult.No)
                            {
                                // Unlike the first case, declining here resets the tracker to -1,
                                // so the next click is handled as a fresh selection.
                                licenseLviewSelectNo = -1;
                                return;
                            }

                            //登録キー入力欄クリア
                            Console.WriteLine("--- Add cancel! ---");
                        }

                        //LviewSelLicenseRegkeySet
                        LviewSelLicenseRegkeySet(dr);
                        ucLicenseRegist.btnLicenseAdd.IsEnabled = false;
                        ucLicenseRegist.btnLicenseMod.IsEnabled = true;
                        ucLicenseRegist.btnLicenseDel.IsEnabled = true;
                    }
                    else                      //リストから選択した登録キーがアクティブ
                    {
                        if (ucLicenseRegist.btnLicenseAdd.IsEnabled == true)    //登録中か
                        {
                            dmsg = MessageBox.Show(Properties.Resources.dmsg3203
                            + Environment.NewLine + Properties.Resources.dmsg3204,
                            Properties.Resources.dmsg0030, MessageBoxButton.YesNo, MessageBoxImage.Exclamation);
                            if (dmsg == MessageBoxResult.No)
                            {
                                licenseLviewSelectNo = -1;
                                return;
                            }

                            //登録キー入力欄クリア
                            Console.WriteLine("--- Add cancel! ---");
                        }

                        LviewSelLicenseRegkeyClear();
                        ucLicenseRegist.btnLicenseAdd.IsEnabled = false;
                        ucLicenseRegist.btnLicenseMod.IsEnabled = false;
                        ucLicenseRegist.btnLicenseDel.IsEnabled = false;
                    }

                    licenseLviewSelectNo = currentNo;
                }
                else                //リストを選択している状態から同じキーを選択した場合			
                {
                    // Clicking the open row again closes it: the boxes are cleared, buttons turned
                    // off, and both the list selection and the tracker reset to -1.
                    dr = MainWindow.licTable.Rows[currentNo];
                    actflg = (bool)dr["ActFlag"];

                    LviewSelLicenseRegkeyClear();
                    ucLicenseRegist.btnLicenseAdd.IsEnabled = false;
                    ucLicenseRegist.btnLicenseMod.IsEnabled = false;
                    ucLicenseRegist.btnLicenseDel.IsEnabled = false;
                    LviewLicenseList.SelectedIndex = -1;
                    licenseLviewSelectNo = -1;
                }

                // dr was assigned on every path that reaches this point, so the log line can read
                // its key.
                Console.WriteLine("[idx:" + currentNo.ToString() + "]");
                Console.WriteLine(" Regkey:" + dr["RegKey"]);
            }
            catch (Exception err)
            {
                // Exceptions such as a non-bool ActFlag or a key without three dashes are shown in
                // a warning. The tracker keeps whatever value it had.
                MessageBox.Show(err.Message, Properties.Resources.dmsg0030,
                    MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
        }

        //テーブル構造体内の全レコードのActStsを無効からアクティブ(Activated)に変更する
        private void AllStsActivated()
        {
            // Any exception is swallowed, and rows not yet updated stay unactivated.
            try
            {
                // A DataTable filter expression that collects every row whose ActFlag is false.
                DataRow[] foundRow = MainWindow.licTable.Select("ActFlag = false");
                if (foundRow.Length > 0)
                {
                    foreach (DataRow row in foundRow)
                    {
                        row["ActSts"] = LIC_ACTIVATED;
                        // Setting ActFlag to true removes the row from the set that
                        // SetupRegisterButton and licenseRegistCount treat as pending.
                        row["ActFlag"] = true;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Matches each unactivated licTable key to its licInfoTable row and fills that row for
        /// insertion. It makes no database call and returns true on its only path.
        /// </summary>
        private bool RegistLicense()
        {
            string regKey = string.Empty;
            string appRegKey = string.Empty;
            string subRegKey = string.Empty;
            string licenseName = string.Empty;
            // One timestamp, converted to UTC text, is shared by every row stamped in this call,
            // so create and update times are identical.
            DateTime now = DateTime.Now;
            string now_str = DtimeConvert.Instance.ConvertLocalToUtcDatetime(now);

            //License登録キー構造テーブルから登録キーを取得しライセンスキー管理クラスへ渡して
            //ライセンスの適合性を確認を行う。
            foreach (DataRow row in MainWindow.licTable.Rows)
            {
                // Rows that are already activated are skipped, so keys loaded from the database
                // are not stamped again.
                if (!(bool)row["ActFlag"])
                {
                    regKey = (string)row["RegKey"];
                    // Removes the dashes to match licInfoTable's LicenseKey. For example,
                    // ABCD-EFGH-IJKL-MNOP becomes ABCDEFGHIJKLMNOP.
                    appRegKey = regKey.Substring(0, 4) + regKey.Substring(5, 4) + regKey.Substring(10, 4) + regKey.Substring(15, 4);
                    subRegKey = string.Empty;

                    //License登録キー情報テーブルから登録キーを比較し、ActivatedとProduct,licence値を格納する
                    foreach (DataRow row2 in MainWindow.licInfoTable.Rows)
                    {
                        subRegKey = (string)row2["LicenseKey"];
                        if (appRegKey == subRegKey)
                        {
                            // State 2 marks the row for the insert loop in btnRegister_Click. That
                            // loop then sets the state to 1 for each row it inserts.
                            row2["LicenseKeyState"] = 2;
                            row2["Product"] = row["ModelName"];
                            short chNumber = 0;
                            // If the key decodes, the license name and channel count from the key
                            // replace the row's values. Otherwise the row keeps what it had.
                            if (LicenseKeyManage.Instance.GetLicenseNameFromRegsirationKey(appRegKey, ref licenseName, ref chNumber) == true)
                            {
                                row2["LicenseName"] = licenseName;
                                row2["ChNumber"] = chNumber;
                            }

                            // The demo base license expires 90 days after the current local time,
                            // converted to UTC text. Every other license gets strNoLimitDate.
                            if ("Demo-base license" == (string)row2["LicenseName"])
                            {
                                row2["ExpirationDate"] = DtimeConvert.Instance.ConvertLocalToUtcDatetime(DateTime.Now.AddDays(90));
                            }
                            else
                            {
                                row2["ExpirationDate"] = strNoLimitDate;
                            }
                            // The MAC address read at construction is recorded as both creator and
                            // updater. It is empty if the lookup failed.
                            row2["CreateUser"] = macAddr;
                            row2["CreateDateTime"] = now_str;
                            row2["UpdateUser"] = macAddr;
                            row2["UpdateDateTime"] = now_str;

                            // Stops at the first info row with the same key, so a duplicate info
                            // row would stay unstamped.
                            break;
                        }
                    }

                }

            }
            return true;
        }

        private void SetupRegisterButton()
        {
            try
            {
                // Register is enabled exactly when at least one row has ActFlag false. An empty
                // table disables it.
                DataRow[] foundRow = MainWindow.licTable.Select("ActFlag = false");
                if (foundRow.Length > 0)
                {
                    btnRegister.IsEnabled = true;
                }
                else
                {
                    btnRegister.IsEnabled = false;
                }
            }
            catch
            {
                // If the filter throws, Register is disabled.
                btnRegister.IsEnabled = false;
            }
        }


        //登録キー欄初期化
        private void licRegKeyInit()
        {
            ucLicenseRegist.txtRegistrationKey1.Text = string.Empty;
            ucLicenseRegist.txtRegistrationKey2.Text = string.Empty;
            ucLicenseRegist.txtRegistrationKey3.Text = string.Empty;
            ucLicenseRegist.txtRegistrationKey4.Text = string.Empty;
            // Returns focus to the first box so the next key can be typed straight away.
            ucLicenseRegist.txtRegistrationKey1.Focus();
        }

        //リストから選択した
        private void LviewSelLicenseRegkeySet(DataRow dr)
        {
            // Expects the dashed XXXX-XXXX-XXXX-XXXX form kept in licTable.
            string selecteRegKey = (string)dr["RegKey"];
            // A key with fewer than three dashes leaves too few parts. Indexing them then throws,
            // and the list click handler reports the error.
            string[] regKeyTextBlock = selecteRegKey.Split('-');
            ucLicenseRegist.txtRegistrationKey1.Text = regKeyTextBlock[0];
            ucLicenseRegist.txtRegistrationKey2.Text = regKeyTextBlock[1];
            ucLicenseRegist.txtRegistrationKey3.Text = regKeyTextBlock[2];
            ucLicenseRegist.txtRegistrationKey4.Text = regKeyTextBlock[3];
        }

        //リストから選択した
        private void LviewSelLicenseRegkeyClear()
        {
            licRegKeyInit();
        }

        //登録キーのバリテーションチェック
        private bool licenseRegKeyCheck(string strRegistKey, string chkmethod)
        {
            // strRegistKey is the dash-free key. The method returns true only when the duplicate
            // scan, if it runs, finds no match, the key decodes, and the integrity check passes.
            bool ret = false;

            string RegistrationNo = string.Empty;
            string dateTime = string.Empty;
            string ModelCode = string.Empty;
            string Hash = string.Empty;

            //重複チェック省略
            if (chkmethod != REGKEY_CHK_WITHOUTDUP)
            {
                // Each stored dashed key has its dashes removed before comparison. An equal key
                // shows dmsg3205, clears the boxes and returns false.
                foreach (DataRow dr in MainWindow.licTable.Rows)
                {
                    string tableRegKey = (string)dr["RegKey"];
                    string tableAppRegKey = tableRegKey.Substring(0, 4) + tableRegKey.Substring(5, 4) + tableRegKey.Substring(10, 4) + tableRegKey.Substring(15, 4); ;
                    if (strRegistKey == tableAppRegKey)
                    {
                        MessageBox.Show(Properties.Resources.dmsg3205,
                            Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        licRegKeyInit();
                        ret = false;
                        return ret;
                    }
                }
            }

            bool tableFlg = false;
            int iprodId = 0;

            // Splits the key into a registration number, model code, date and hash. If this fails,
            // the method returns false without any message.
            if (LicenseKeyManage.Instance.GetCheckRegistKeyInfo(strRegistKey,
                ref RegistrationNo,
                ref ModelCode,
                ref dateTime,
                ref Hash) == true)
            {
                // _RegistrationNo is updated even if the integrity check below then fails. Add and
                // Modify only use it after a true result.
                _RegistrationNo = RegistrationNo;

                string ModelName_wk = string.Empty;
                // The model code and hash must agree. On success the returned model name becomes
                // ModelName. tableFlg and iprodId are not used afterwards.
                if (LicenseKeyManage.Instance.CheckRegistKeyIntegrity(
                    ModelCode,
                    Hash,
                    ref tableFlg,
                    ref iprodId,
                    ref ModelName_wk))
                {
                    ret = true;
                    ModelName = ModelName_wk;
                }
                else
                {
                    MessageBox.Show(Properties.Resources.dmsg3206,
                        Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
            }

            return ret;
        }

        //Postgreからライセンス一覧を読み込む
        private void LViewLicenseListDisp()
        {
            // A false result is only logged. The list keeps whatever rows it already had.
            if (!licenseLoadFromDB())
            {
                Console.WriteLine("licenseLoadFromDB()....Err");
            }
        }

        //PostgreからライセンスInfoテーブルを検索し内容をクラス内の構造体にセットする
        private bool licenseLoadFromDB()
        {
            // Returns true whenever the connection succeeded, even if the info read returned
            // false. An exception is swallowed and leaves the result false.
            bool ret = false;

            string ip_addr = LOCAL_IP_ADDR;
            string dbname = "OMM";
            NpgsqlConnection conn = null;
            try
            {
                //サーバーハンドル取得
                if (DbConnect.Instance.ConnectPostgre(ip_addr, dbname, ref conn))
                {
                    NpgsqlDataReader dr = null;

                    //INFOテーブル読込み
                    if (DbLicenseInfo.Instance.licenseInfoGet(conn, ref dr))
                    {
                        licenseDataSet(dr);
                    }
                    // ret is set after the read attempt, but a failed read still counts as success
                    // here.
                    ret = true;
                }
            }
            catch (Exception)
            {

            }
            finally
            {
                //サーバーハンドルクローズ
                if (conn != null)
                {
                    // The connection is closed through DbConnect in the finally block whenever it
                    // was opened, including after an exception.
                    DbConnect.Instance.ClosePostgre(conn);
                }
            }

            return ret;
        }

        private void EasyLicenseTableRegist()
        {
        }

        //Postgreライセンス登録キー情報テーブルから抽出したレコードデータを構造体リストへ格納する
        private bool licenseDataSet(NpgsqlDataReader dr)
        {
            // Reads license_info rows in order. Every row goes to LicInfoTable, and rows with
            // state 1 whose key decodes also go to licTable. Returns false after showing dmsg0205
            // if any read or cast throws.
            bool ret = false;

            try
            {
                // A 1-based sequence number given to licenseInfoTableAdd for each row read.
                int i = 1;
                while (dr.Read())
                {
                    //ライセンスInfoDB
                    string LicenseKey;
                    // Columns are read by position: 1 key, 2 state, 3 product, 4 name and 5
                    // channel count. A NULL key becomes an empty string, while NULL in the other
                    // columns makes the cast throw.
                    if (dr.IsDBNull(1))
                    {
                        LicenseKey = string.Empty;
                    }
                    else
                    {
                        LicenseKey = (string)dr.GetValue(1);
                    }
                    // Stored as a short. State 1 marks a key that was inserted as registered.
                    short LicenseKeyState = (short)dr.GetValue(2);
                    string Product = (string)dr.GetValue(3);
                    string LicenseName = (string)dr.GetValue(4);
                    short ChNumber = (short)dr.GetValue(5);
                    // The expiry, user and time fields are passed as empty strings. Rows loaded
                    // this way are not inserted again, because their state is not 2.
                    LicInfoTable.Instance.licenseInfoTableAdd(i, LicenseKey, LicenseKeyState, Product, LicenseName, ChNumber, "", "", "", "", "");

                    //作成した登録キーが有効かどうかを確認し、
                    string venderCode = string.Empty;
                    string subKey = string.Empty;
                    string modelCode = string.Empty;
                    string hash = string.Empty;
                    string modelName = string.Empty;
                    // Only state-1 rows whose key decodes are listed. Other rows are kept in the
                    // info table but not shown.
                    if (LicenseKeyState == 1 &&
                        LicenseKeyManage.Instance.GetCheckRegistKeyInfo(LicenseKey,
                        ref venderCode,
                        ref modelCode,
                        ref subKey,
                        ref hash) == true)
                    {
                        // Puts the dashes back for display. For example, ABCDEFGHIJKLMNOP becomes
                        // ABCD-EFGH-IJKL-MNOP. A key shorter than 16 characters throws and ends
                        // the load.
                        string regKey = LicenseKey.Substring(0, 4) + "-" + LicenseKey.Substring(4, 4) + "-" + LicenseKey.Substring(8, 4) + "-" + LicenseKey.Substring(12, 4);

                        string prodNo = string.Empty;
                        LicenseKeyManage.Instance.GetProductNoFromModelCode(modelCode, ref prodNo);
                        DataRow newRow = MainWindow.licTable.NewRow();
                        newRow["RegKey"] = regKey;
                        LicenseKeyManage.Instance.GetProductNoFromModelCode(modelCode, ref prodNo);
                        newRow["ModelName"] = Product;
                        // The stored state is used as the activation flag, so loaded keys count as
                        // already activated.
                        newRow["ActFlag"] = LicenseKeyState;
                        newRow["Actsts"] = Properties.Resources.stpMsg03010;
                        MainWindow.licTable.Rows.Add(newRow);
                    }
                    i++;
                }

                ret = true;
            }
            catch (Exception e)
            {
                MessageBox.Show(Properties.Resources.dmsg0205 + Environment.NewLine + e.Message, Properties.Resources.dmsg0040,
                                        MessageBoxButton.OK, MessageBoxImage.Hand);
            }

            return ret;
        }

        private bool licenseRegistCount()
        {
            // Returns true only when the list has at least one row and every row is activated. For
            // example, 0 rows gives false, and 3 rows with one unactivated gives false.
            bool ret = false;
            short regCnt = 0;
            short nRegCnt = 0;

            foreach (var drw in MainWindow.licTable.Rows)
            {
                regCnt++;
                if (!(bool)((DataRow)drw)["ActFlag"])
                {
                    nRegCnt++;
                }
            }

            if ((regCnt != 0) && (nRegCnt == 0))
            {
                ret = true;
            }

            return ret;
        }

        private void GetLicenseInformation()
        {
            //プロダクトNo取得
            telrara900RegKey = string.Empty;


            // Each argument is an assignment expression. The field receives the constant and the
            // same value is passed on, so dstCode is set before GetMprIdInformation runs.
            LicenseKeyManage.Instance.getModelCodeCopy(
                    dstCode = LIC_DST_CODE,
                    ModelCodeTelrara900 = LIC_TELRARA900,
                    ModelCodeAsfe901 = LIC_ASFE901,
                    ModelCodeAsfe904 = LIC_ASFE904,
                    ModelCodeAsmf900 = LIC_ASMF900,
                    ModelCodeTelrara900W = LIC_TELRARA900W,
                    ModelCodeAsfe901W = LIC_ASFE901W,
                    ModelCodeAsfe904W = LIC_ASFE904W,
                    ModelCodeAsfe9000 = LIC_ASFE9000,
                    ModelCodeAsfe9001 = LIC_ASFE9001,
                    ModelCodeAsfe9005 = LIC_ASFE9005,
                    ModelCodeAsfe9010 = LIC_ASFE9010,
                    ModelCodeAsfe9150 = LIC_ASFE9150,
                    ModelCodeAsfe9000W = LIC_ASFE9000W,
                    ModelCodeAsfe9001W = LIC_ASFE9001W,
                    ModelCodeAsfe9005W = LIC_ASFE9005W,
                    ModelCodeAsfe9010W = LIC_ASFE9010W,
                    ModelCodeAsfe9150W = LIC_ASFE9150W);
        }

        //MAC、MPRＩＤを表示する
        private void GetMprIdInformation()
        {
            string mprId = string.Empty;

            // If the MAC lookup or the MPRID build fails, mprId stays empty and an empty box is
            // shown. macAddr keeps whatever was read.
            if (LicenseKeyManage.Instance.getMACaddressByPc())
            {//NIC情報を取得
                macAddr = LicenseKeyManage.Instance.MACaddressInfo;
                //mprId作成
                if (LicenseKeyManage.Instance.CreateMPRIDInfo(macAddr, dstCode))
                {
                    mprId = LicenseKeyManage.Instance.MPRIDInfo;
                }
            }
            // The MPRID is shown in the ucLicenseMprId control.
            ucLicenseMprId.txtMPRID.Text = mprId;
        }

        //完了ボタンクリック時の処理
        private void btnFinish_Click(object sender, RoutedEventArgs e)
        {

            // With an empty list or any unactivated key, the user is first asked to confirm
            // continuing. Cancel returns to the page.
            if(!licenseRegistCount())
            {
                MessageBoxResult dmsg = MessageBox.Show(Properties.Resources.stpMsg03011
                + Environment.NewLine + Properties.Resources.stpMsg03012,
                Properties.Resources.dmsg0020, MessageBoxButton.OKCancel, MessageBoxImage.Asterisk, MessageBoxResult.OK);
                if (dmsg != MessageBoxResult.OK)
                {
                    return;
                }

            }
            // OK restarts Windows. Cancel ends the process with exit code 0 without restarting.
            MessageBoxResult dmsg2 = MessageBox.Show(Properties.Resources.stpMsg03013
                + Environment.NewLine + Properties.Resources.stpMsg03014,
                Properties.Resources.dmsg0020, MessageBoxButton.OKCancel, MessageBoxImage.Asterisk, MessageBoxResult.OK);
            if (dmsg2 != MessageBoxResult.OK)
            {
                // Environment.Exit ends the process, so the return below is never reached.
                Environment.Exit(0);
                return;
            }

            RestartPC();
        }

        private void RestartPC()
        {
            // Impersonation and EnablePrivileges let the WMI call use the caller's shutdown
            // privilege, which Win32Shutdown needs.
            ConnectionOptions connOptions = new ConnectionOptions();
            connOptions.Impersonation = ImpersonationLevel.Impersonate;
            connOptions.EnablePrivileges = true;
            // Connects to the root\CIMV2 WMI namespace on the local machine. A failed Connect
            // throws, and nothing here catches it.
            ManagementScope managementScope = new ManagementScope(@"\ROOT\CIMV2",connOptions);
            managementScope.Connect();
            ObjectQuery objectQuery = new ObjectQuery("select * from Win32_OperatingSystem");
            ManagementObjectSearcher managementObjectSearcher = new ManagementObjectSearcher(managementScope, objectQuery);
            // Calls Win32Shutdown on each operating system instance the query returns, normally
            // just the running one.
            foreach (ManagementObject managementObject in managementObjectSearcher.Get())
            {
                ManagementBaseObject inParam = managementObject.GetMethodParameters("Win32Shutdown");
                inParam["Flags"] = 2;//2:再起動
                inParam["Reserved"] = 0;//Reserved must be zero
                managementObject.InvokeMethod("Win32Shutdown", inParam, null);
                managementObject.Dispose();
            }
            managementObjectSearcher.Dispose();
        }

    }
}
