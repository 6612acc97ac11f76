using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Npgsql;
using System.IO;
using System.Windows.Controls.Primitives;

using CydeRio.Utilities;
using TELRARA900UtilityTool.Utility;
using TELRARA900UtilityTool.Utility.ProtocolUnit;
using CydeRio.Utilities.ProtocolUnit;
using CydeRio.Utilities.DataBaseUnit;

namespace CydeRio.SubWindows
{
    /// <summary>
    /// CameraAdd.xaml の相互作用ロジック
    /// </summary>
    public partial class CameraAdd : Window
    {
        /** カメラ設定結果  */
        public static int _cameraAddStatus = -1;

        #region 定数
        private const string SORT_KEY_GUID = "guid";
        private const string SORT_KEY_MAC = "mac_address";
        private const string SORT_KEY_IPA = "ip_address";
        private const int SORT_DIR_ASC = 1;                 // 昇順
        private const int SORT_DIR_DESC = 0;                // 降順

        /// <summary>
        /// The BRK connection string is built as OMM_CONNECT_SQL1 + host + ";" + OMM_CONNECT_SQL3,
        /// giving Server=host;Port=5432;...;Database=BRK;. That concatenation happens in
        /// cameraCamCountFromDB, with strBrIpAddress as the host.
        /// </summary>
        private const string OMM_CONNECT_SQL1 = "Server=";					// OMM接続文字、IP
        private const string OMM_LOCAL_SERVER = "127.0.0.1";                // OMMサーバーIP
        private const string OMM_CONNECT_SQL2 = "Port=5432;User Id=OMM_USER;Password=<password>;Database=OMM;";	// OMM接続文字、残り
        private const string OMM_CONNECT_SQL3 = "Port=5432;User Id=BRK_USER;Password=<password>;Database=BRK;";     // BRK

        private const int NO_LIMIT_CAMLIC = 100000;										// カメラライセンス無制限時設定値
        /// <summary>
        /// licenseCamCountFromDB returns this value, so cameraLicenseCheck refuses as soon as 200
        /// or more camera_info rows with delete_flg 0 exist.
        /// </summary>
        private const int LIMIT_CAMLIC = 200;											// カメラライセンス制限

        private const int DB2_DEF_CAMID = 1;                // カメラ情報ID
        private const int DB2_DEF_GUID = 2;                 // GUID
        private const int DB2_DEF_MACADR = 3;               // MACアドレス
        private const int DB2_DEF_IPADR = 4;                // IPアドレス
        private const int DB2_DEF_PORT = 5;                 // ポート番号
        private const int DB2_DEF_CAMUSER = 6;              // カメラ用ユーザID
        private const int DB2_DEF_CAMPASS = 7;              // カメラ用パスワード
        private const int DB2_DEF_DELFLG = 8;               // 削除フラグ
        private const int DB2_DEF_CUSER = 9;                // 作成ユーザ
        private const int DB2_DEF_CDATE = 10;               // 作成日時
        private const int DB2_DEF_UUSER = 11;               // 更新ユーザ
        private const int DB2_DEF_UDATE = 12;               // 更新日時

        //FACEPARM 定数
        private const string FACE_DATA_FILE_PATH = @"C:/TELRARA900/tool/";
        /// <summary>
        /// facepara.txt holds key=value lines read by getFaceParaFromFile. facedata.txt is
        /// overwritten by getInfoByCamera with the text read back from the camera and is parsed
        /// again by faceParmSaveAreaSet.
        /// </summary>
        private const string FACE_PARA_FILE_NAME = @"facepara.txt";
        private const string FACE_DATA_FILE_NAME = @"facedata.txt";
        private const string FACE_TEMP_FILE_NAME = @"facetemp.txt";
        private const string HTTP_URL = "http://";
        private const string PSS_FACETHUMB_URL = @"/admin/setup_kao_thumbnail.html";
        private const string PSS_S2_FACETHUMB_URL = @"/admin/setup_ext_software.html";
        /// <summary>
        /// These prefixes are matched with StartsWith against facedata.txt lines. The trailing
        /// comma keeps them apart: a FACEDETECTSENSE, line does not start with FACEDETECT, and a
        /// THUMB_ADDR, line does not start with THUMB,.
        /// </summary>
        private const string FACEPARAM_FACEDETECT = "FACEDETECT,";
        private const string FACEPARAM_FACEDETECTSENSE = "FACEDETECTSENSE,";
        private const string FACEPARAM_THUMB = "THUMB,";
        private const string FACEPARAM_THUMB_ADDR = "THUMB_ADDR,";
        private const string FACEPARAM_THUMB_PORT = "THUMB_PORT,";
        private const string FACEPARAM_THUMB_SERVICE = "THUMB_SERVICE,";
        private const string FACEPARAM_THUMB_ALGO = "THUMB_ALGO,";

        /// <summary>
        /// Line prefixes in facepara.txt. Matching is exact and case-sensitive, so the file must
        /// use these spellings, and the value is the rest of the line after the prefix.
        /// </summary>
        private const string strFaceDetSense 		= "facedetect_sense=";
        private const string strFaceAlgoId 			= "algorythm_id=";
        private const string strFaceThumbQuality 	= "thumbnai_quality=";

        /// <summary>
        /// Indices of the sensitivity combo entries. CbxSense_SelectionChanged maps them to the
        /// camera values 15, 8 and 1.
        /// </summary>
        private const int SENSE_HIGH = 0;
        private const int SENSE_MIDDLE = 1;
        private const int SENSE_LOW = 2;

        //Constant CameraAddForm
        private const int CAMERA_MODE_ADD = 0;
        /// <summary>
        /// Only CAMERA_MODE_ADD takes the add path in btnAdd_Click_Sub; every other mode, including
        /// 2, goes to cameraUpdateSub.
        /// </summary>
        private const int CAMERA_MODE_EDIT = 1;
        #endregion

        #region 変数
        /// <summary>
        /// Host of the BRK database used for every insert, update, link and licence query. An empty
        /// value blocks registration with dmsg4224.
        /// </summary>
        private string strBrIpAddress = string.Empty;
        /// <summary>
        /// The matching server currently chosen in cbxServerSel. cameraAssignToDB uses it to find
        /// the node to link.
        /// </summary>
        private string strFaceMatchingIp = string.Empty;
        /// <summary>
        /// Fixed at construction to the server the camera was opened with. cameraAssignUpdateToDB
        /// compares against it and cameraDeassignToDB unlinks from it.
        /// </summary>
        private string strBeforeFaceMatchingIp = string.Empty;
        private string strCameraIpAddress = string.Empty;
        private string strCameraMacAddress = string.Empty;

        private int intCameraMode = -1;
        /// <summary>
        /// -1 means no camera_info row is known. The add path fills it from the insert, and edit
        /// mode receives it from the caller.
        /// </summary>
        private long cameraInfoId = -1;
        private string cameraName = string.Empty;
        /// <summary>
        /// Both are set by cameraLicenseCheck: the allowed count and the current number of active
        /// camera rows.
        /// </summary>
        private int cameraNum;
        private int cameraChNum;

        /// <summary>
        /// Taken from the constructor arguments or from the last successful connect. They choose
        /// the Protocol command variant, the extra read in getInfoByCamera and the settings page
        /// URL, with S2 checked before X265.
        /// </summary>
        private bool bS2Camera = false;
        private bool bX265Camera = false;
        /// <summary>
        /// Becomes false after an empty THUMB value in facedata.txt or a failed set command; add
        /// and update then skip writing to the camera. A successful add or update sets it back to
        /// true.
        /// </summary>
        private bool bActivate = true;
        /// <summary>
        /// Install id passed to the S2 and X265 face-data reads.
        /// </summary>
        private string strS2Installid = string.Empty;
        /// <summary>
        /// True while the rBtnGenetec type is selected. GUID box 6 is then built from the MAC
        /// instead of the IP, and IP edits clear it.
        /// </summary>
        private bool bGuidGen = false;

        //FACEPARM VAR
        //Parameter
        private string strFaceSense = "";
        private string strFaceDetection = "";

        //System
        private string strFaceDetectionSv = "";
        /// <summary>
        /// Values parsed from facedata.txt, one per FACEPARAM_ prefix, with quotes removed through
        /// quoteDelBuf.
        /// </summary>
        private string strFaceServIPSv = "";
        private string strFaceServPortSv = "";
        private string strFaceThumbServiceSv = "";
        private string strFaceAlgoIdSv = "";
        private string strFaceBaseDetSv = "";
        private string strFaceSenseSv = "";

        /// <summary>
        /// Sent as the thumbnail service path in every set command; no file changes it.
        /// </summary>
        private string faceThumbService 			= "/ffss/ext/ctl_if0101/receive";
        /// <summary>
        /// Loaded from facepara.txt. faceDetSense is overwritten with strFaceSense just before each
        /// set command, while the other two are sent as loaded.
        /// </summary>
        private string faceDetSense = string.Empty;
        private string faceAlgoId = string.Empty;
        private string faceThumbQuality = string.Empty;
        
        /// <summary>
        /// Private copies of the caller's tables: nodes for the server list and links, the edited
        /// camera's row, and every camera_info row for the duplicate checks.
        /// </summary>
        DataTable nodetbl;
        DataTable cameratbl;
        DataTable cameraAllTable;

        /// <summary>
        /// Each *Sub call starts one worker, blocks on the progress window until the worker closes
        /// it, and then clears this field, so two workers never run at once.
        /// </summary>
        Thread thread = null;
        /// <summary>
        /// Written by the worker threads and read by the UI thread after the progress window has
        /// closed.
        /// </summary>
        bool threadStatus = false;
        /// <summary>
        /// The progress window currently shown by waitDispOn, which waitDispOff closes.
        /// </summary>
        ProcessMessageWindow MessageProc;
        #endregion

        #region　デリゲート
        /// <summary>
        /// Signature used to marshal waitDispOff onto the UI thread.
        /// </summary>
        private delegate void messageDelegate();
        #endregion

        /// <summary>
        /// カメラ設定
        /// </summary>
        /// <param name="nodeTable">FMテーブル 登録画面のFMプルダウン設定用</param>
        /// <param name="cameraTable">camera_info-camera_info_linkの情報</param>
        /// <param name="cameraInfoTable">camera_info(全件)の情報</param>
        /// <param name="brkIpa">カメラグループID</param>
        /// <param name="fmIpa">SMのIPアドレス</param>
        /// <param name="camIpa">カメラのIPアドレス</param>
        /// <param name="camMac">カメラのMACアドレス</param>
        /// <param name="cid">camera_info-camera_info_linkにて保持していたカメラ情報ID</param>
        /// <param name="s2Flag">カメラ情報-追加ソフト状態コード保持フラグ</param>
        /// <param name="s2id">カメラ情報-追加ソフトインストールID</param>
        /// <param name="x265Flag">カメラ情報-X265状態コード保持フラグ</param>
        /// <param name="mode">カメラ設定画面モード ADD/EDIT</param>
        public CameraAdd(DataTable nodeTable, DataTable cameraTable, DataTable cameraInfoTable, 
                         string brkIpa, string fmIpa, string camIpa, string camMac, long cid, 
                         bool s2Flag, string s2id, bool x265Flag, bool bGenetec, int mode)
        {
            InitializeComponent();
            // The field is static, so every instance shares it and it outlives the window. It is
            // reset to -1 on each opening and set to 0 by both add buttons after any attempt,
            // whether or not that attempt succeeded.
            _cameraAddStatus = (-1);
            // Add mode starts from the cleared form; the camera-type handlers below set their own blocks.
            if (mode == CAMERA_MODE_ADD) cameraInformationInit();

            cameraInfoId = cid;
            // This runs before strFaceMatchingIp is assigned. When an entry matches fmIpa, its
            // SelectionChanged handler already writes strFaceMatchingIp and txtServerIPA, and the
            // lines below then set the field to fmIpa as passed.
            cbxServerSelItemSet(nodeTable, fmIpa);
            // カメラグループID保持
            strBrIpAddress = brkIpa;
            // strBeforeFaceMatchingIp keeps the opening server so that cameraAssignUpdateToDB can
            // move the link if the user picks another server.
            strFaceMatchingIp = fmIpa;
            strBeforeFaceMatchingIp = fmIpa;

            strCameraIpAddress = camIpa;
            bS2Camera = s2Flag;
            strS2Installid = s2id;
            //追加ソフトインストールID保持
            Protocol.Instance.strInstallId = s2id;
            bX265Camera = x265Flag;

            cameraNameSet(string.Empty);

            strCameraMacAddress = camMac;
            intCameraMode = mode;
            nodetbl = new DataTable();
            // Copy gives this window its own snapshots, so later changes to the caller's tables
            // are not seen here.
            nodetbl = nodeTable.Copy();
            cameratbl = new DataTable();
            cameratbl = cameraTable.Copy();
            cameraAllTable = cameraInfoTable.Copy();

            // The boolean result is not checked; a missing or unreadable file already falls back
            // to built-in defaults inside getFaceParaFromFile.
            getFaceParaFromFile(FACE_DATA_FILE_PATH + FACE_PARA_FILE_NAME);

            // Only CameraSelectVisibleDataSet makes this button visible again, for the
            // database-only layout.
            btnMacInput.Visibility = Visibility.Hidden;
            CameraSetOnlyButtonCheck();
            bool oldFlg = Properties.Settings.Default.CAMERA_TYPE_ASM;                  //旧型式流用対象カメラ（機種）を指定（ASM200, ASM200J）
            bool genFlg = Properties.Settings.Default.CAMERA_TYPE_GENETEC;              //Genetec品扱い対象カメラ（機種）を指定（ASC970,TELRARA900VT)
            bGuidGen = bGenetec;

            // Checking a radio button here fires its Checked handler, which sets bGuidGen and
            // rewrites GUID boxes 2, 4 and 6, so bGuidGen is taken from bGenetec before this
            // point. When both settings flags are false, no branch runs and no type is checked.
            if (oldFlg && genFlg)
            {
                //両方使用可能の場合は、DB/引数の受入指定に基づいて設定
                rBtnASM200.Visibility = Visibility.Visible;
                rBtnASC970.Visibility = Visibility.Visible;
                rBtnASM200.IsEnabled = true;
                rBtnASC970.IsEnabled = true;
                rBtnGenetec.Visibility = Visibility.Visible;
                rBtnGenetec.IsEnabled = true;
                if (bGuidGen == false)
                {
                    rBtnASM200.IsChecked = true;
                }
                else
                {
                    rBtnGenetec.IsChecked = true;
                }
            }
            else if (!oldFlg && genFlg)
            { 
                //Genetec品扱い以外固定する場合 
                if (bGuidGen == false)
                {
                    // When only the second setting is on and bGuidGen is false, the first two
                    // types are shown but locked with rBtnASM200 checked, leaving rBtnGenetec as
                    // the only other choice. When bGuidGen is true, all three are hidden and
                    // rBtnGenetec is checked.
                    rBtnASM200.Visibility = Visibility.Visible;
                    rBtnASC970.Visibility = Visibility.Visible;
                    rBtnASM200.IsEnabled = false;
                    rBtnASC970.IsEnabled = false;
                    rBtnGenetec.Visibility = Visibility.Visible;
                    rBtnGenetec.IsEnabled = true;
                    rBtnASM200.IsChecked = true;
                }
                else
                {
                    rBtnASM200.Visibility = Visibility.Hidden;
                    rBtnASC970.Visibility = Visibility.Hidden;
                    rBtnASM200.IsEnabled = false;
                    rBtnASC970.IsEnabled = false;
                    rBtnGenetec.Visibility = Visibility.Hidden;
                    rBtnGenetec.IsEnabled = false;
                    rBtnGenetec.IsChecked = true;
                }
            }
            else if (oldFlg && !genFlg) //旧型式カメラを使用する場合
            {
                //旧型式使用可能の場合は、DBの受入指定に基づいて設定
                rBtnASM200.Visibility = Visibility.Visible;
                // When only the first setting is on, both first types can be chosen. rBtnGenetec
                // appears only when the caller passed bGenetec true, and then it is shown checked
                // but disabled.
                rBtnASC970.Visibility = Visibility.Visible;
                rBtnASM200.IsEnabled = true;
                rBtnASC970.IsEnabled = true;
                if (bGuidGen == false)
                {
                    rBtnGenetec.Visibility = Visibility.Hidden;
                    rBtnGenetec.IsEnabled = false;
                    rBtnASM200.IsChecked = true;
                }
                else
                {
                    rBtnGenetec.Visibility = Visibility.Visible;
                    rBtnGenetec.IsEnabled = false;
                    rBtnGenetec.IsChecked = true;
                }
            }

            // Mode 2 is labelled and filled exactly like edit mode.
            if (intCameraMode == CAMERA_MODE_EDIT || intCameraMode == 2)
            {
                btnAdd.Content = Properties.Resources.msg0101;
                btnAddClose.Content = Properties.Resources.msg0164;

                // Assigning the IP fires txtCameraIpa_Changed, which empties tbkGetMacAddr and
                // recomputes txtGuid6. The MAC and the stored GUID are therefore set after this
                // line; set earlier, they would be wiped or overwritten.
                txtCameraIPA.Text = camIpa;
                // MAC　ASMの場合　数字4桁間隔 MAC　GENETEC数字2桁間隔
                string wk_mac = camMac.Substring(0, 2) + ":" + camMac.Substring(2, 2) + ":" + camMac.Substring(4, 2) + ":"
                              + camMac.Substring(6, 2) + ":" + camMac.Substring(8, 2) + ":" + camMac.Substring(10, 2);
                // wk_mac joins the six two-character pairs of camMac with colons, so pairs p1..p6
                // become p1:p2:p3:p4:p5:p6. camMac must hold at least 12 characters, because these
                // Substring calls are outside the try block.
                tbkGetMacAddr.Text = wk_mac;
                try
                {
                    // Only the first row of cameratbl is read. An empty table, a missing column or
                    // a DBNull cell throws into the catch, which only logs, so the fields after
                    // the failing one keep their earlier values.
                    DataRow w = cameratbl.Rows[0];
                    txtCameraPort.Text = (string)w["CamPort"];
                    txtUser.Text = (string)w["CamUser"];
                    txtPassword.Password = (string)w["CamPass"];
                    string guid = (string)w["Guid"];
                    // Running after the IP assignment, guidSetText replaces the box 6 value that
                    // txtCameraIpa_Changed derived from the IP with the stored GUID.
                    guidSetText(guid);

                    //DB値をセット
                    bool faceDet = (bool)w["FaceDet"];
                    if (faceDet == true)
                    {
                        strFaceDetection = "1";
                        RadioEnable.IsChecked = true;
                        RadioDisable.IsChecked = false;
                    }
                    else
                    {
                        strFaceDetection = "0";
                        RadioEnable.IsChecked = false;
                        RadioDisable.IsChecked = true;
                    }
                    string faceSens = (string)w["FaceSense"];
                    // CbxSense_SelectionSet turns any stored value other than 15, 8 or 1 into low
                    // sensitivity with value 1.
                    CbxSense_SelectionSet(faceSens);
                    // The stored face server replaces whatever the server-list selection put in
                    // txtServerIPA.
                    txtServerIPA.Text = (string)w["FaceServer"];
                    txtServerPort.Text = (string)w["FacePort"];
                }
                catch (Exception ec)
                {
                    // SQL結果取得
                    Console.WriteLine("CameraAddWindow: " + ec.Message);
                }
            }
            else
            {
                // In add mode the buttons get the add captions; the fields were already reset by
                // cameraInformationInit at the top.
                btnAdd.Content = Properties.Resources.msg0105;
                btnAddClose.Content = Properties.Resources.msg0160;
            }

            txtCameraIPA.Focus();
        }

        /// <summary>
        /// Called immediately before the result message boxes in the add and update paths.
        /// </summary>
        private void ServerPageReDraw()
        {
            ViewControl.Instance.DoEvents();
        }

        private bool getFaceParaFromFile(string filePath)
        {
            // Each line is matched against the three key= prefixes and the rest of the line is
            // kept. Unmatched lines are ignored, and a key repeated later in the file overwrites
            // the earlier value; for example, a line algorythm_id=3 leaves faceAlgoId as 3.
            bool status = false;
            StreamReader sr = null;
            try
            {
                sr = new StreamReader(filePath, Encoding.UTF8);
                string buf = string.Empty;
                while (sr.Peek() >= 0)
                {
                    buf = sr.ReadLine();
                    if (buf != null)
                    {
                        if (buf.StartsWith(strFaceDetSense))
                        {
                            faceDetSense = buf.Substring(strFaceDetSense.Length);
                        }
                        else if (buf.StartsWith(strFaceAlgoId))
                        {
                            faceAlgoId = buf.Substring(strFaceAlgoId.Length);
                        }
                        else if (buf.StartsWith(strFaceThumbQuality))
                        {
                            faceThumbQuality = buf.Substring(strFaceThumbQuality.Length);
                        }
                    }
                }
                sr.Close();
            }
            catch
            {
                if (sr != null)
                {
                    sr.Close();
                }

                // Any exception, including a missing file, replaces all three values with 1, 2 and
                // 1, so the method then returns true. Values read before the failure are
                // discarded.
                faceDetSense		 = "1";
                faceAlgoId			 = "2";
                faceThumbQuality	 = "1";
            }

            // A file that opens but lacks a key leaves that value empty and returns false.
            // faceAlgoId or faceThumbQuality is then sent to the camera empty.
            if (faceDetSense != string.Empty && faceAlgoId != string.Empty && faceThumbQuality != string.Empty)
            {
                status = true;
            }

            return status;
        }

        private void btnMacInput_Click(object sender, RoutedEventArgs e)
        {
            MacInput mi = new MacInput();
            mi.ShowDialog();

            // Any value other than -1 counts as a confirmed entry, and the text is read from the
            // dialog's txtMacAddress box.
            if (mi._inputStatus != -1)
            {
                // tmpMac must hold at least 12 characters without separators. The pairs at offsets
                // 0, 2, 4, 6, 8 and 10 are joined with colons.
                string tmpMac = mi.txtMacAddress.Text;
                // MAC　ASMの場合　数字4桁間隔 MAC　GENETEC数字2桁間隔
                string wk_mac = tmpMac.Substring(0, 2) + ":" + tmpMac.Substring(2, 2) + ":" + tmpMac.Substring(4, 2) + ":"
                                + tmpMac.Substring(6, 2) + ":" + tmpMac.Substring(8, 2) + ":" + tmpMac.Substring(10, 2);
                // Writing tbkGetMacAddr fires tbkGetMacAddr_TextChanged, which rebuilds GUID box 6
                // from the MAC when rBtnGenetec is checked.
                tbkGetMacAddr.Text = wk_mac;
            }

        }
        private void btnConnect_Click(object sender, RoutedEventArgs e)
        {
            //カメラ情報
            string camIp = txtCameraIPA.Text;
            string camPort = txtCameraPort.Text;
            // An empty port becomes 80 both on screen and for this call, so later add and update
            // steps read 80 from the box too.
            if (camPort == string.Empty)
            {
                txtCameraPort.Text = "80";
                camPort = "80";
            }
            string camUser = txtUser.Text;
            string camPswd = txtPassword.Password;

            //カメラ情報チェック
            string emsg = string.Empty;
            // camInterface checks the four connection values and supplies the message text; when
            // it fails, nothing is cleared and the camera is not contacted.
            if (!cameraConnectParameterCheck(camIp, camPort, camUser, camPswd, ref emsg))
            {
                MessageBox.Show(emsg, Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // The status label and name are cleared before the slow lookup, so an old success
            // message is not left on screen if the lookup fails.
            cameraConnectStatusClear();

            //カメラMacアドレス取得
            string buf1 = string.Empty;
            string buf2 = string.Empty;
            bool b2s = false;
            string s2id = string.Empty;
            bool b265 = false;
            // cameraMacAddressGet runs the camera query on a worker behind a progress window. On
            // success it returns, through the ref arguments, the bare MAC, a response buffer, the
            // S2 and X265 flags and the install id.
            if (cameraMacAddressGet(camIp, camPort, camUser, camPswd, ref buf1, ref buf2, ref b2s, ref s2id, ref b265, ref emsg) == false)
            {
                // On failure the face panel is reset to low sensitivity, port 80 and no server,
                // and painted disabled, before the error appears. The MAC box is not touched on
                // this path.
                faceParmDisableDisp();
                MessageBox.Show(emsg, Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            // The camera type flags and install id now follow this camera, so later command
            // variants and the settings URL match the last successful connect. Protocol.Instance
            // is handed the same install id.
            bS2Camera = b2s;
            strS2Installid = s2id;
            bX265Camera = b265;
            Protocol.Instance.strInstallId = s2id;
            // MAC　ASMの場合　数字4桁間隔 MAC　GENETEC数字2桁間隔
            string wk_mac = buf1.Substring(0, 2) + ":" + buf1.Substring(2, 2) + ":" + buf1.Substring(4, 2) + ":"
                                + buf1.Substring(6, 2) + ":" + buf1.Substring(8, 2) + ":" + buf1.Substring(10, 2);
            // Same colon formatting as in the constructor. The assignment also fires the MAC
            // handler that rebuilds GUID box 6 for the rBtnGenetec type.
            tbkGetMacAddr.Text = wk_mac;
            // faceParmGet paints the face panel enabled and fills it from facedata.txt. If that
            // file has no THUMB value, the panel is switched to its inactive state instead.
            faceParmGet(buf2);
            cameraConnectStatusSet(Properties.Resources.msg4016);
        }
        private void faceParmDisableDisp()
        {
            // Index 2 is SENSE_LOW, so the combo's SelectionChanged handler sets strFaceSense to
            // 1.
            CbxSense.SelectedIndex = 2;
            txtServerIPA.Text = string.Empty;
            txtServerPort.Text = "80";
            faceParmDisable();
        }
        private void btnCameraURL_Click(object sender, RoutedEventArgs e)
        {
            if (txtCameraIPA.Text == string.Empty)
            {
                MessageBox.Show(Properties.Resources.dmsg4221, Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // The URL is HTTP_URL plus the camera IP, an optional :port and a page path. S2 or
            // X265 cameras get PSS_S2_FACETHUMB_URL and all others get PSS_FACETHUMB_URL, based on
            // the flags from the constructor or the last connect.
            string url = HTTP_URL + txtCameraIPA.Text;
            if (txtCameraPort.Text != string.Empty)
            {
                url = url + ":" + txtCameraPort.Text;
            }

            if (bS2Camera || bX265Camera)
            {
                url = url + PSS_S2_FACETHUMB_URL;
            }
            else
            {
                url = url + PSS_FACETHUMB_URL;
            }
            ProcessControl.Instance.WebProcessStart(url);
            Console.WriteLine(System.DateTime.Now.ToString("HH:mm:ss.fff") + string.Format(" URL: ", new object[] { }) + url);
        }
        private void btnCameraSetOnly_Click(object sender, RoutedEventArgs e)
        {
            // This set-only path checks only the connection fields, skips the GUID and licence
            // checks, and never writes to the database.
            cameraConnectStatusClear();

            if (!cameraParmCheckWithoutRegist())
            {
                return;
            }

            string camIp = txtCameraIPA.Text;
            string camPort = txtCameraPort.Text;
            string camUser = txtUser.Text;
            string camPswd = txtPassword.Password;
            //FACEPARM COMMAND
            if (cameraFaceSetByCGI(camIp, camPort, camUser, camPswd) == false)
            {
                return;
            }
            // Reached only when cameraFaceSetByCGI returned true, meaning the set command returned
            // data and the settings were read back.
            cameraConnectStatusSet(Properties.Resources.msg4016);
            MessageBox.Show(Properties.Resources.dmsg0101, Properties.Resources.dmsg0010, MessageBoxButton.OK, MessageBoxImage.Information);
        }
        private void btnAddClose_Click(object sender, RoutedEventArgs e)
        {
            // The window closes only when the add or update succeeded. _cameraAddStatus becomes 0
            // either way, so the value marks that an attempt was made, not that it succeeded.
            bool status = btnAdd_Click_Sub(sender, e);
            _cameraAddStatus = 0;

            if (status == true)
            {
                this.Close();
            }
        }
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            btnAdd_Click_Sub(sender, e);
            _cameraAddStatus = 0;
        }
        private bool btnAdd_Click_Sub(object sender, RoutedEventArgs e)
        {
            bool status = false;
            // Any mode other than add, including 2, is handled as an update of the row identified
            // by cameraInfoId.
            if (intCameraMode == CAMERA_MODE_ADD)
            {
                status = cameraAddSub(sender, e);
            }
            else
            {
                status = cameraUpdateSub(sender, e);
            }
            return status;
        }

        private bool cameraAddressCheck(long passCid, ref string emsg)
        {
            bool status = false;
            string camIp = txtCameraIPA.Text;
            string camMac = tbkGetMacAddr.Text;

            // The MAC must be in colon form as shown in tbkGetMacAddr. macAddressCheck with
            // separator ':' must pass before the Substring calls below rely on the colon
            // positions.
            if (Utility.Instance.macAddressCheck(camMac, ":", false) == false)
            {
                emsg = Properties.Resources.dmsg0304;
                return status;
            }
            // The pairs at offsets 0, 3, 6, 9, 12 and 15 are taken and the colons skipped, so
            // p1:p2:p3:p4:p5:p6 becomes p1p2p3p4p5p6, the bare form compared with the Mac column.
            string strMac = camMac.Substring(0, 2) + camMac.Substring(3, 2) + camMac.Substring(6, 2)
                          + camMac.Substring(9, 2) + camMac.Substring(12, 2) + camMac.Substring(15, 2);

            long cid;
            string tmpCamIp;
            string tmpMac;

            //既存確認
            foreach (DataRow tblrow in cameraAllTable.Rows)
            {
                // Every row of the camera_info snapshot is checked. A row whose id equals passCid
                // is the camera being edited and never counts as a clash; in add mode passCid is
                // -1, so any row with the same IP or MAC rejects the entry.
                cid = (long)tblrow["CamInfoId"];
                tmpCamIp = (string)tblrow["CamIpa"];
                tmpMac = (string)tblrow["Mac"];

                //CamIp
                if (Utility.Instance.ipV4AddressSameCheck(tmpCamIp, camIp))
                {
                    // An IP match with another camera rejects with dmsg4229. An IP match with the
                    // edited camera moves on to the next row without checking that row's MAC.
                    if (passCid != cid)
                    {
                        emsg = Properties.Resources.dmsg4229;
                        return status;
                    }
                    else
                    {
                        //カメラ編集画面で、もし現カメラ情報とIpが同じだったら、
                        //カメラ情報が存在しないものとする
                        continue;
                    }
                }
                //MAC
                if (tmpMac == strMac)
                {
                    // The MAC comparison is exact string equality with the stored Mac column, so
                    // letter case must match.
                    if (passCid != cid)
                    {
                        emsg = Properties.Resources.dmsg4207;
                        return status;
                    }
                    else
                    {
                        //カメラ編集画面で、もし現カメラ情報とMacが同じだったら、
                        //カメラ情報が存在しないものとする
                        continue;
                    }
                }
            }

            status = true;
            return status;
        }

        private bool cameraAddSub(object sender, RoutedEventArgs e)
        {
            bool status = false;

            string emsg = string.Empty;
            // With passCid -1, no existing row is exempt from the duplicate IP and MAC check.
            if (cameraAddressCheck(-1, ref emsg) == false)
            {
                MessageBox.Show(emsg, Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Warning);
                return status;
            }

            //DB登録と、カメラ端末設定
            if (cameraSetCheck() == true)
            {
                //CGIコマンド発行コントロール、IPアドレスのみを対象とする
                if (RadioEnable.IsChecked == true)
                {
                    // When face detection is on, the server IP is checked here; if it fails, this
                    // method returns without a message of its own.
                    if (Utility.Instance.ipV4AddressCheck(txtServerIPA.Text) == false)
                    {
                        return status;
                    }
                }

                cameraConnectStatusClear();

                string camIp = txtCameraIPA.Text;
                string camPort = txtCameraPort.Text;
                string camUser = txtUser.Text;
                string camPswd = txtPassword.Password;
                // bActivate is false only after an inactive face function was read or a set
                // command failed. In that case the camera is skipped and only the database record
                // is saved.
                if (bActivate == true)
                {
                    if (cameraParmCheck() == false)
                    {
                        return status;
                    }

                    // The database registration below runs whether or not this camera write
                    // succeeded. A failed write marks the face area inactive only when
                    // cameraFaceSetByCGI cleared bActivate, which it does after an empty set
                    // response but not after its missing-server warning.
                    if (cameraFaceSetByCGI(camIp, camPort, camUser, camPswd) == false)
                    {
                        if (bActivate == false)
                        {
                            faceActivate(false);
                        }
                    }
                    else
                    {
                        cameraConnectStatusSet(Properties.Resources.msg4016);
                    }

                    emsg = string.Empty;
                    // cameraRegistToDB inserts the camera_info row and stores the new id in
                    // cameraInfoId. cameraAssignToDB then links that id to the selected matching
                    // server, and its result is not checked.
                    if (cameraRegistToDB(ref emsg) == true)
                    {
                        cameraAssignToDB();
                    }
                    else
                    {
                        ServerPageReDraw();
                        MessageBox.Show(emsg, Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Warning);
                        return status;
                    }
                }
                else
                {
                    if (cameraParmCheck() == false)
                    {
                        return status;
                    }

                    //DB登録
                    emsg = string.Empty;
                    if (cameraRegistToDB(ref emsg) == true)
                    {
                        cameraAssignToDB();
                    }
                    else
                    {
                        ServerPageReDraw();
                        MessageBox.Show(emsg, Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Warning);
                        return status;
                    }
                }
            }
            else
            {
                // Without camera setting, the form must still pass cameraParmCheck, including the
                // GUID length and licence checks, before the database-only insert.
                if (cameraParmCheck() == false)
                {
                    return status;
                }

                // An empty database host stops here with two messages joined on separate lines.
                if (strBrIpAddress == string.Empty)
                {
                    MessageBox.Show(Properties.Resources.dmsg4213 + Environment.NewLine + Properties.Resources.dmsg4224, Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return status;
                }

                //DB登録
                emsg = string.Empty;
                if (cameraRegistToDB(ref emsg) == true)
                {
                    cameraAssignToDB();
                }
                else
                {
                    ServerPageReDraw();
                    MessageBox.Show(emsg, Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return status;
                }
            }
            status = true;
            ServerPageReDraw();
            MessageBox.Show(Properties.Resources.dmsg0102, Properties.Resources.dmsg0010, MessageBoxButton.OK, MessageBoxImage.Information);

            // On success the form is cleared for the next camera. cameraInformationInit runs
            // faceParmInit with the current bActivate; bActivate is then set true and faceParmInit
            // runs again, so the panel ends active with low sensitivity. The window stays open.
            cameraInformationInit();
            bActivate = true;
            faceParmInit();
            return status;
        }
        private bool cameraUpdateSub(object sender, RoutedEventArgs e)
        {
            bool status = false;

            string emsg = string.Empty;
            // The edited camera's own id is exempt from the duplicate check, so keeping its
            // current IP and MAC is allowed.
            if (cameraAddressCheck(cameraInfoId, ref emsg) == false)
            {
                MessageBox.Show(emsg, Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Warning);
                return status;
            }

            //DB登録と、カメラ端末設定
            if (cameraSetCheck() == true)
            {
                //CGIコマンド発行コントロール、IPアドレスのみを対象とする
                if (RadioEnable.IsChecked == true)
                {
                    if (Utility.Instance.ipV4AddressCheck(txtServerIPA.Text) == false)
                    {
                        return status;
                    }
                }

                cameraConnectStatusClear();

                string camIp = txtCameraIPA.Text;
                string camPort = txtCameraPort.Text;
                string camUser = txtUser.Text;
                string camPswd = txtPassword.Password;
                if (bActivate == true)
                { 
                    if (cameraParmCheck() == false)
                    {
                        return status;
                    }

                    //FACEPARM COMMAND
                    if (cameraFaceSetByCGI(camIp, camPort, camUser, camPswd) == false)
                    {
                        if (bActivate == false)
                        {
                            faceActivate(false);
                        }
                    }
                    else
                    {
                        cameraConnectStatusSet(Properties.Resources.msg4016);
                    }

                    //DB登録
                    emsg = string.Empty;
                    // cameraRegistUpdateToDB rewrites the row for cameraInfoId.
                    // cameraAssignUpdateToDB then relinks only when the matching server changed or
                    // no server was set when the window opened.
                    if (cameraRegistUpdateToDB(ref emsg) == true)
                    {
                        cameraAssignUpdateToDB();
                    }
                    else
                    {
                        ServerPageReDraw();
                        MessageBox.Show(emsg, Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Warning);
                        return status;
                    }
                }
                else
                {
                    if (cameraParmCheck() == false)
                    {
                        return status;
                    }

                    //DB登録
                    emsg = string.Empty;
                    if (cameraRegistUpdateToDB(ref emsg) == true)
                    {
                        cameraAssignUpdateToDB();
                    }
                    else
                    {
                        ServerPageReDraw();
                        MessageBox.Show(emsg, Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Warning);
                        return status;
                    }
                }
            }
            else
            {
                if (cameraParmCheck() == false)
                {
                    return status;
                }

                if (strBrIpAddress == string.Empty)
                {
                    MessageBox.Show(Properties.Resources.dmsg4213 + Environment.NewLine + Properties.Resources.dmsg4224, Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return status;
                }

                //DB登録
                emsg = string.Empty;
                if (cameraRegistUpdateToDB(ref emsg) == true)
                {
                    cameraAssignUpdateToDB();
                }
                else
                {
                    ServerPageReDraw();
                    MessageBox.Show(emsg, Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return status;
                }
            }
            status = true;
            // Unlike the add path, the form is not reset, but bActivate is restored so the next
            // attempt writes to the camera again.
            bActivate = true;
            ServerPageReDraw();
            MessageBox.Show(Properties.Resources.dmsg0104, Properties.Resources.dmsg0010, MessageBoxButton.OK, MessageBoxImage.Information);
            return status;
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private string quoteDelBuf(string buf)
        {
            // Applied to each value read from facedata.txt before it is stored in the saved
            // fields.
            return Utility.Instance.quoteDelBuf(buf);
        }

        private void faceActivate(bool actv)
        {
            if (actv == true)
            {
                // The inactive state shows the msg4014 label and disables the set-only button; the
                // active state clears the label and re-enables it. Both states empty the server IP
                // box.
                LblFaceActivate.Content = String.Empty;
            }
            else
            {
                LblFaceActivate.Content = Properties.Resources.msg4014;
            }

            btnCameraSetOnly.IsEnabled = actv;
            txtServerIPA.Text = string.Empty;
        }

        private void faceParmSaveAreaInit()
        {
            // Every saved value is emptied first, so a key missing from facedata.txt reads as
            // empty instead of keeping the previous camera's value.
            this.strFaceDetectionSv 	= "";
            this.strFaceServIPSv 		= "";
            this.strFaceServPortSv 		= "";
            this.strFaceThumbServiceSv 	= "";
            this.strFaceAlgoIdSv 		= "";
            this.strFaceBaseDetSv 		= "";
            this.strFaceSenseSv 		= "";
        }
        private void faceParmSaveAreaSet()
        {
            faceParmSaveAreaInit();

            StreamReader sr = null;
            try
            {
                //カメラから取得した値で表示エリアを初期化
                sr = new StreamReader(FACE_DATA_FILE_PATH + FACE_DATA_FILE_NAME, Encoding.UTF8);
                string buf = string.Empty;
                // A key that appears twice keeps its last value. When getInfoByCamera puts S2 or
                // X265 data before the base data, base lines win for any key the two share.
                while (sr.Peek() >= 0)
                {
                    buf = sr.ReadLine();
                    if (buf != null)
                    {
                        if (buf.StartsWith(FACEPARAM_FACEDETECT))
                        {
                            strFaceBaseDetSv = quoteDelBuf(buf.Substring(FACEPARAM_FACEDETECT.Length));
                        }
                        else if (buf.StartsWith(FACEPARAM_FACEDETECTSENSE))
                        {
                            strFaceSenseSv = quoteDelBuf(buf.Substring(FACEPARAM_FACEDETECTSENSE.Length));
                        }
                        else if (buf.StartsWith(FACEPARAM_THUMB))
                        {
                            strFaceDetectionSv = quoteDelBuf(buf.Substring(FACEPARAM_THUMB.Length));
                        }
                        else if (buf.StartsWith(FACEPARAM_THUMB_ADDR))
                        {
                            strFaceServIPSv = quoteDelBuf(buf.Substring(FACEPARAM_THUMB_ADDR.Length));
                        }
                        else if (buf.StartsWith(FACEPARAM_THUMB_PORT))
                        {
                            strFaceServPortSv = quoteDelBuf(buf.Substring(FACEPARAM_THUMB_PORT.Length));
                        }
                        else if (buf.StartsWith(FACEPARAM_THUMB_SERVICE))
                        {
                            strFaceThumbServiceSv = quoteDelBuf(buf.Substring(FACEPARAM_THUMB_SERVICE.Length));
                        }
                        else if (buf.StartsWith(FACEPARAM_THUMB_ALGO))
                        {
                            strFaceAlgoIdSv = quoteDelBuf(buf.Substring(FACEPARAM_THUMB_ALGO.Length));
                        }
                    }
                }
                // Logs every parsed value in one line to the console.
                Console.WriteLine("FaceDet[" + strFaceBaseDetSv + "]FaceSense[" + strFaceSenseSv + "]Thumb[" + strFaceDetectionSv +
                                  "]ThumbIP[" + strFaceServIPSv + "]ThumbPort[" + strFaceServPortSv +
                                  "]ThumbService[" + strFaceThumbServiceSv + "]ThumbAlgo[" + strFaceAlgoIdSv + "]");
            }
            catch (Exception e)
            {
                // A missing or unreadable file is only logged. The saved values stay empty, which
                // faceParmGet treats as an inactive face function.
                Console.WriteLine("faceParmGet:" + e.Message);
            }
            finally
            {
                if (sr != null)
                {
                    sr.Close();
                }
            }
        }
        private void faceParmInit()
        {
            // With bActivate true the panel is marked active and sensitivity reset to low (value
            // 1); otherwise it is marked inactive. Both paths then clear the connect status and
            // paint the face area with the disabled background.
            if (bActivate == true)
            {
                faceActivate(true);
                CbxSense_SelectionSet("1");
            }
            else
            {
                faceActivate(false);
            }
            cameraConnectStatusClear();
            faceParmDisable();
        }
        private void faceParmAreaEnable(bool status)
        {
        }
        private void faceParmDisable()
        {
            faceParmAreaEnable(false);
            // faceParmDisable and faceParmEnable use these two backgrounds, and
            // CameraSettingDisable and CameraSettingEnable use the same pair for the camera-select
            // border.
            brdFaceParm.Background = new SolidColorBrush(Color.FromArgb(255, 85, 0, 0));
        }
        private void faceParmEnable()
        {
            faceParmAreaEnable(true);
            brdFaceParm.Background = new SolidColorBrush(Color.FromArgb(255, 56, 55, 55));
        }
        private void faceParmGet(string resData)
        {
            // The panel is painted enabled first; if the saved data turns out inactive,
            // faceParmInit repaints it disabled.
            faceParmEnable();

            // The saved values are refilled from facedata.txt on disk, so the file must already
            // hold this camera's data; getInfoByCamera writes it just before calling here.
            faceParmSaveAreaSet();

            // An empty THUMB value, from a missing or blank line in facedata.txt, marks the face
            // function inactive until a later add or update succeeds.
            if (strFaceDetectionSv == string.Empty)
            {
                bActivate = false; 
                faceParmInit();
                return;
            }

            // Detection is shown as on only when FACEDETECT is 1 or 2 and THUMB is 1. Any other
            // combination selects the disable radio and leaves the server fields unchanged.
            if (strFaceBaseDetSv == "1" || strFaceBaseDetSv == "2")
            {
                if (strFaceDetectionSv == "1")
                {
                    strFaceDetection = "1";
                    RadioEnable.IsChecked = true;
                    // Camera sensitivities 15, 8 and 1 map to the high, middle and low combo
                    // entries. Any other value is rewritten to 1 and shown as low; for example, a
                    // saved 5 becomes low with value 1.
                    switch (strFaceSenseSv)
                    {
                        case "15":
                            CbxSense.SelectedIndex = SENSE_HIGH;
                            break;
                        case "8":
                            CbxSense.SelectedIndex = SENSE_MIDDLE;
                            break;
                        case "1":
                            CbxSense.SelectedIndex = SENSE_LOW;
                            break;
                        default:
                            strFaceSenseSv = "1";
                            CbxSense.SelectedIndex = SENSE_LOW;
                            break;
                    }
                    strFaceSense = strFaceSenseSv;

                    // The thumbnail server address and port read from the camera replace what was
                    // in the server fields.
                    txtServerIPA.Text = strFaceServIPSv;
                    txtServerPort.Text = strFaceServPortSv;
                }
                else
                {
                    strFaceDetection = "0";
                    RadioDisable.IsChecked = true; 
                }
            }
            else
            {
                strFaceDetection = "0";
                RadioDisable.IsChecked = true;
            }
        }

        private void cameraInformationInit()
        {
            // The entry fields are reset to an empty IP, port 80, empty credentials and an empty
            // MAC. Clearing the IP and MAC also fires their change handlers.
            cameraIpaSetText(string.Empty);
            cameraPortSetText("80");
            cameraUserSetText("");
            cameraPasswordSetText("");
            cameraMacAddressSetText(string.Empty);
            // guidSetText splits this fixed text into the six GUID boxes by the same offsets it
            // uses for any 36-character GUID.
            guidSetText("00000000-0000-0000-0000-            ");
            faceParmInit();
        }
        private void cameraIpaSetText(string value)
        {
            txtCameraIPA.Text = value;
        }
        private void cameraPortSetText(string value)
        {
            txtCameraPort.Text = value;
        }
        private void cameraUserSetText(string value)
        {
            txtUser.Text = value;
        }
        private void cameraPasswordSetText(string value)
        {
            txtPassword.Password = value;
        }
        private void cameraMacAddressSetText(string value)
        {
            tbkGetMacAddr.Text = value;
        }

        private void guidSetText(string guid)
        {
            // An empty GUID blanks all six boxes. Any other value must be at least 36 characters
            // in 8-4-4-4-12 layout, because fixed Substring offsets are used.
            if (guid == string.Empty)
            {
                txtGuid1.Text = guid;
                txtGuid2.Text = guid;
                txtGuid3.Text = guid;
                txtGuid4.Text = guid;
                txtGuid5.Text = guid;
                txtGuid6.Text = guid;
                return;
            }

            // The first 8-character group is split over two boxes of 3 and 5 characters, and the
            // dashes at offsets 8, 13, 18 and 23 are skipped. For example,
            // 12345678-9abc-def0-1234-56789abcdef0 fills 123, 45678, 9abc, def0, 1234 and
            // 56789abcdef0.
            txtGuid1.Text = guid.Substring(0, 3);
            txtGuid2.Text = guid.Substring(3, 5);
            txtGuid3.Text = guid.Substring(9, 4);
            txtGuid4.Text = guid.Substring(14, 4);
            txtGuid5.Text = guid.Substring(19, 4);
            txtGuid6.Text = guid.Substring(24, 12);
        }
        private string guidGetText()
        {
            // The boxes are joined without a dash between the first two, the reverse of
            // guidSetText. With full boxes the result is 36 characters, and characters 24 to 35
            // are box 6.
            return txtGuid1.Text + txtGuid2.Text + "-" + txtGuid3.Text + "-" + txtGuid4.Text + "-"
                 + txtGuid5.Text + "-" + txtGuid6.Text;
        }

        //戻り値はファイル書き込み完了時のバッファ
        //カメラへの接続チェック。成功するとパラメータファイルに情報を記憶
        private string getInfoByCamera(string camUser, string camPassword, string cameraIPA, string portNo, ref string errCode)
        {
            string buf = string.Empty;
            // The base face data is always read first. An empty result skips the extra reads, the
            // file write and the panel refresh, and is returned as the failure signal.
            buf = GetFaceDataSub(camUser, camPassword, cameraIPA, portNo, ref errCode);
            if (buf != "")
            {
                // S2 is tried before X265, so a camera flagged as both gets only the S2 read.
                if (bS2Camera == true)
                {
                    string buf1 = buf;
                    buf = GetFaceDataS2Sub(camUser, camPassword, cameraIPA, portNo, strS2Installid, ref errCode);
                    if (buf == "")
                    {
                        buf = buf1;
                    }
                    else
                    {
                        // buf holds the S2 response at this point, so appending buf1 puts the base
                        // data after it. If the S2 read returned nothing, the base data alone is
                        // kept.
                        buf += buf1;
                    }
                }
                else if (bX265Camera == true)
                {
                    string buf2 = buf;
                    buf = GetFaceDataX265Sub(camUser, camPassword, cameraIPA, portNo, strS2Installid, ref errCode);
                    if (buf == "")
                    {
                        buf = buf2;
                    }
                    else
                    {
                        buf += buf2;
                    }
                }

                //パラメータファイルがない場合generate
                camInterface.Instance.cameraInfoSavePathCheck(FACE_DATA_FILE_PATH);

                //バッファをパラメータファイルに記憶
                StreamWriter sw = new StreamWriter(FACE_DATA_FILE_PATH + FACE_DATA_FILE_NAME, false);
                // The file is overwritten (append false) on every successful read, so it holds
                // only the latest camera's data. faceParmGet below reads this file, so the write
                // must finish first.
                sw.WriteLine(buf.Substring(0));
                sw.Close();

                //画面上、カメラ情報エリアのみ有効
                faceParmGet(buf);
            }
            // An empty string means the base read failed.
            return buf;
        }

        private bool uniS2CameraCheck(string buf)
        {
            // Delegates the camera type check on a response buffer to camInterface.
            return camInterface.Instance.CameraTypeCheck(buf);
        }

        private string uniS2GetInstallId(string strUser, string strPassword, string strIpAddr, string strPortno, ref string strErrCode)
        {
            string strRtn = string.Empty;
            string strCgiRtn = string.Empty;

            strRtn = GetInstallIdS2Sub(strUser, strPassword, strIpAddr, strPortno, ref strErrCode);
            return strRtn;
        }

        private bool cameraFaceSetByCGI(string cameraIPA, string portNo, string camUser, string camPassword)
        {
            bool status = false;

            string strFaceDet = ""; //for Flow Chart
            string strFaceServIP = ""; //for Flow Chart
            string strFaceServPort = ""; //for Flow Chart

            // The values sent come from the current form state: strFaceDetection from the radios
            // or the last read-back, and the server IP and port from the text boxes.
            strFaceDet = strFaceDetection;
            strFaceServIP = txtServerIPA.Text;
            strFaceServPort = txtServerPort.Text;
            // faceDetSense, first loaded from facepara.txt, is replaced here by the combo-driven
            // strFaceSense. faceAlgoId and faceThumbQuality are still sent as loaded from the
            // file.
            faceDetSense = strFaceSense;

            // With detection on, an empty server IP or port stops before any camera call, and
            // bActivate is left unchanged on this path.
            if (strFaceDet == "1")
            {
                if (strFaceServIP == "" || strFaceServPort == "")
                {
                    MessageBox.Show(Properties.Resources.dmsg4215, Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return status;
                }
            }

            //ALWAYS OFF Superdynamic
            string strSD = @"0";
            // SuperDynamic is written as 0 on every run, before the face command. Its outcome is
            // only logged, so a failure there does not stop the face setting.
            SetSuperDynamicSub(camUser, camPassword, cameraIPA, portNo, strSD);

            string saveBuf = string.Empty;
            string errCode = string.Empty;

            //Set Command
            if (bS2Camera)
            {
                // One set command variant is sent, chosen by the type flags with S2 first. All
                // three receive the same eleven values.
                saveBuf = SetFaceDataS2Sub(camUser, camPassword, cameraIPA, portNo,
                                           strFaceDet, strFaceServIP, strFaceServPort, faceThumbService, faceDetSense, faceAlgoId, faceThumbQuality,
                                           ref errCode);
            }
            else if (bX265Camera)
            {
                saveBuf = SetFaceDataX265Sub(camUser, camPassword, cameraIPA, portNo,
                                         strFaceDet, strFaceServIP, strFaceServPort, faceThumbService, faceDetSense, faceAlgoId, faceThumbQuality,
                                         ref errCode);
            }
            else
            {
                saveBuf = SetFaceDataSub(camUser, camPassword, cameraIPA, portNo,
                                         strFaceDet, strFaceServIP, strFaceServPort, faceThumbService, faceDetSense, faceAlgoId, faceThumbQuality,
                                         ref errCode);
            }

            // A non-empty set response counts as success. The camera is then read again so that
            // facedata.txt and the panel show what it now holds; the read-back result is stored
            // but not checked.
            if (saveBuf != "")
            {
                //Get Command
                string strErrCode = string.Empty;
                saveBuf = getInfoByCamera(camUser, camPassword, cameraIPA, portNo, ref strErrCode);
            }
            else
            {
                // When the set call gave no error text, dmsg4216 is shown instead. The failure
                // also clears bActivate, which the add and update paths use to mark the face area
                // inactive.
                if (errCode == string.Empty)
                {
                    errCode = Properties.Resources.dmsg4216;
                }
                MessageBox.Show(errCode, Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Warning);

                bActivate = false;

                return status;
            }
            return true;
        }
        private bool cameraParmCheck()
        {
            // The full check used before database writes: connection fields, GUID box lengths and
            // the licence count.
            return cameraParmCheckCommon(true, true);
        }
        private bool cameraParmCheckWithoutRegist()
        {
            // Used by the set-only button, which writes only to the camera, so the GUID and
            // licence checks are skipped.
            return cameraParmCheckCommon(true, false);
        }
        private bool cameraParmCheckCommon(bool bCamera, bool bDB)
        {
            bool status = false;
            string camIp = txtCameraIPA.Text;
            string camPort = txtCameraPort.Text;
            string camUser = txtUser.Text;
            string camPswd = txtPassword.Password;
            string tstGuid = guidGetText();


            // All four connection values must be non-empty. This checks presence only, not format.
            if (camUser == "" || camPswd == "" || camIp == "" || camPort == "")
            {
                MessageBox.Show(Properties.Resources.dmsg4213 + Environment.NewLine + Properties.Resources.dmsg4214, Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Warning);
                return status;
            }

            if (bDB == true)
            {
                // Only boxes 1, 2 and 6 are length-checked, against 3, 5 and 12 characters. The
                // licence check that follows is the only step here that reaches the database.
                if (txtGuid1.Text.Length < 3 || txtGuid2.Text.Length < 5 || txtGuid6.Text.Length < 12)
                {
                    MessageBox.Show(Properties.Resources.dmsg4212 + Environment.NewLine + Properties.Resources.dmsg4214, Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return status;
                }

                //カメラライセンスチェック
                if (cameraLicenseCheck() == false)
                {
                    return status;
                }
            }

            status = true;
            return status;
        }
        //GUID系
        private void rBtnASM200_Checked(object sender, RoutedEventArgs e)
        {
            // For this type, the first two GUID boxes are read-only, boxes 2 and 4 get zero text,
            // and box 6 is rebuilt from the camera IP.
            bGuidGen = false;
            txtGuid1.IsReadOnly = true;
            txtGuid2.IsReadOnly = true;
            txtGuid2.Text = "00000";
            txtGuid4.Text = "0000";
            cameraIpToGuid6(txtCameraIPA.Text);
        }

        private void rBtnASC970_Checked(object sender, RoutedEventArgs e)
        {
            bGuidGen = false;
            // Same as rBtnASM200_Checked, except that the first two GUID boxes stay editable.
            txtGuid1.IsReadOnly = false;
            txtGuid2.IsReadOnly = false;
            txtGuid2.Text = "00000";
            txtGuid4.Text = "0000";
            cameraIpToGuid6(txtCameraIPA.Text);
        }

        private void rBtnGenetec_Checked(object sender, RoutedEventArgs e)
        {
            // bGuidGen true switches box 6 to the MAC-based form. Boxes 2 and 4 come from
            // application settings, box 6 is rebuilt from the current MAC text, and
            // txtCameraIpa_Changed then stops deriving box 6 from the IP.
            bGuidGen = true;
            txtGuid1.IsReadOnly = false;
            txtGuid2.IsReadOnly = false;
            txtGuid2.Text = Properties.Settings.Default.GENETEC_GUID2;
            txtGuid4.Text = Properties.Settings.Default.GENETEC_GUID4;

            string tmpMac = tbkGetMacAddr.Text;
            cameraMacToGuid6(tmpMac);
        }

        private void cbxServerSel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index -1 occurs after Items.Clear or when nothing is selected, and it leaves
            // strFaceMatchingIp and the server box untouched.
            if (cbxServerSel.SelectedIndex == -1)
            {
                return;
            }

            string serverName = cbxServerSel.SelectedItem.ToString();
            // cbxServerSelItemSet builds items as FM<n>:<ip>, so the part after the colon is the
            // server IP. For example, FM2:ip yields ip, which becomes both the link target and the
            // face server address in txtServerIPA.
            string[] splitName = serverName.Split(new Char[] { ':' });
            strFaceMatchingIp = splitName[1];
            txtServerIPA.Text = strFaceMatchingIp;
        }
        private void CbxSense_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Keeps strFaceSense in step with the combo: high 15, middle 8, low 1. Any other
            // index, including -1, falls back to 1.
            switch (CbxSense.SelectedIndex)
            {
                case SENSE_HIGH:
                    strFaceSense = "15";
                    break;
                case SENSE_MIDDLE:
                    strFaceSense = "8";
                    break;
                case SENSE_LOW:
                    strFaceSense = "1";
                    break;
                default:
                    strFaceSense = "1";
                    break;
            }
        }
        private void CbxSense_SelectionSet(string value)
        {
            // Sets both the combo and strFaceSense directly, because choosing an index that is
            // already selected raises no SelectionChanged. Unknown values become low with value 1.
            switch (value)
            {
                case "15":
                    CbxSense.SelectedIndex = SENSE_HIGH;
                    strFaceSense = value;
                    break;
                case "8":
                    CbxSense.SelectedIndex = SENSE_MIDDLE;
                    strFaceSense = value;
                    break;
                case "1":
                    CbxSense.SelectedIndex = SENSE_LOW;
                    strFaceSense = value;
                    break;
                default:
                    CbxSense.SelectedIndex = SENSE_LOW;
                    strFaceSense = "1";
                    break;
            }
        }
        private void cbxServerSelItemSet(DataTable nodeTable, string selIp)
        {
            string tmpHead = "FM";

            // Nodes with NodeType 0 are skipped and the rest are numbered from 1 in table order.
            // For types 0, 1, 1 with the selected IP in the third row, the items are FM1:<second
            // ip> and FM2:<third ip>, and index 1 is selected.
            cbxServerSel.Items.Clear();
            int idx = -1;
            int cnt = 0;

            short viewNodeType;
            string viewIplist = string.Empty;
            foreach (DataRow tblrow in nodeTable.Rows)
            {
                viewNodeType = (short)tblrow["NodeType"];
                viewIplist = (string)tblrow["IPA"];
                if (viewNodeType != 0)
                {
                    if (Utility.Instance.ipV4AddressSameCheck(selIp, viewIplist))
                    {
                        idx = cnt;
                    }
                    cnt++;
                    string appendServerName = tmpHead + cnt + ":" + viewIplist;
                    cbxServerSel.Items.Add(appendServerName);	// 表示領域にデータを設定                                        
                }
            }
            if (idx != -1)
            {
                // Setting SelectedIndex raises cbxServerSel_SelectionChanged, which writes
                // strFaceMatchingIp and txtServerIPA. With no match nothing is selected and both
                // stay as they were.
                cbxServerSel.SelectedIndex = idx;          // 現在選択中の表示ノードを表示                               
            }
        }

        private void cbxCameraSet_Checked(object sender, RoutedEventArgs e)
        {
            // All four check box handlers do the same two steps: lay out the panels for the new
            // combination, then update the set-only button.
            cameraSettingStatusControl();
            CameraSetOnlyButtonCheck();
        }

        private void cbxCameraSet_Unchecked(object sender, RoutedEventArgs e)
        {
            cameraSettingStatusControl();
            CameraSetOnlyButtonCheck();
        }

        private void cbxDatabaseSet_Checked(object sender, RoutedEventArgs e)
        {
            cameraSettingStatusControl();
            CameraSetOnlyButtonCheck();
        }

        private void cbxDatabaseSet_Unchecked(object sender, RoutedEventArgs e)
        {
            cameraSettingStatusControl();
            CameraSetOnlyButtonCheck();
        }

        private void CameraSetOnlyButtonCheck()
        {
            try
            {
                // The set-only button appears only for camera setting without database setting. An
                // indeterminate (null) database box is not false, so it hides the button.
                if (cbxCameraSet.IsChecked == true)
                {
                    if (cbxDatabaseSet.IsChecked == false)
                    {
                        btnCameraSetOnly.Visibility = Visibility.Visible;
                        return;
                    }
                }
                btnCameraSetOnly.Visibility = Visibility.Hidden;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }
        private bool cameraSetCheck()
        {
            bool status = false;
            try
            {
                // IsChecked is a nullable bool, so only an explicit true counts; null and false
                // both give false.
                if (cbxCameraSet.IsChecked == true)
                {
                    status = true;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            return status;
        }
        private bool dataBaseSetCheck()
        {
            bool status = false;
            try
            {
                if (cbxDatabaseSet.IsChecked == true)
                {
                    status = true;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            return status;
        }

        private void cameraSettingStatusControl()
        {
            bool cameraSet = false;
            bool dbSet = false;
            try
            {
                // The four combinations choose the layout. Both boxes show the connect and add
                // buttons, the face panel and the GUID; camera only shows connect and the face
                // panel; database only shows manual MAC entry, the add buttons and the GUID;
                // neither hides the actions and paints the border disabled.
                if (cameraSetCheck() == true)
                {
                    cameraSet = true;
                }
                if (dataBaseSetCheck() == true)
                {
                    dbSet = true;
                }

                if (cameraSet == true && dbSet == true)
                {
                    CameraSettingEnable();
                    CameraSelectVisibleAll();
                    FaceParmVisible();
                    GuidInfoVisible();
                }
                else if (cameraSet == true && dbSet == false)
                {
                    CameraSettingEnable();
                    CameraSelectVisibleConnect();
                    FaceParmVisible();
                    GuidInfoHidden();
                }
                else if (cameraSet == false && dbSet == true)
                {
                    CameraSettingEnable();
                    CameraSelectVisibleDataSet();
                    FaceParmHidden();
                    GuidInfoVisible();
                }
                else
                {
                    CameraSettingDisable();
                    CameraSelectVisibleNothing();
                    FaceParmHidden();
                    GuidInfoHidden();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        private void CameraSettingEnable()
        {
            brdCameraSelect.Background = new SolidColorBrush(Color.FromArgb(255, 56, 55, 55));
        }
        private void CameraSettingDisable()
        {
            brdCameraSelect.Background = new SolidColorBrush(Color.FromArgb(255, 85, 0, 0));
        }

        private void CameraSelectVisibleNothing()
        {
            brdCameraSelect.Visibility = Visibility.Visible;
            lblCameraConnectStatus.Visibility = Visibility.Hidden;
            btnConnect.Visibility = Visibility.Hidden;
            btnMacInput.Visibility = Visibility.Hidden;
            btnAdd.Visibility = Visibility.Hidden;
            btnAddClose.Visibility = Visibility.Hidden;
        }
        private void CameraSelectVisibleAll()
        {
            brdCameraSelect.Visibility = Visibility.Visible;
            lblCameraConnectStatus.Visibility = Visibility.Visible;
            btnConnect.Visibility = Visibility.Visible;
            btnMacInput.Visibility = Visibility.Hidden;
            btnAdd.Visibility = Visibility.Visible;
            btnAddClose.Visibility = Visibility.Visible;
        }
        private void CameraSelectVisibleConnect()
        {
            brdCameraSelect.Visibility = Visibility.Visible;
            lblCameraConnectStatus.Visibility = Visibility.Visible;
            btnConnect.Visibility = Visibility.Visible;
            btnMacInput.Visibility = Visibility.Hidden;
            btnAdd.Visibility = Visibility.Hidden;
            btnAddClose.Visibility = Visibility.Hidden;
        }
        private void CameraSelectVisibleDataSet()
        {
            brdCameraSelect.Visibility = Visibility.Visible;
            lblCameraConnectStatus.Visibility = Visibility.Hidden;
            btnConnect.Visibility = Visibility.Hidden;
            btnMacInput.Visibility = Visibility.Visible;
            btnAdd.Visibility = Visibility.Visible;
            btnAddClose.Visibility = Visibility.Visible;
        }
        private void CameraSelectHidden()
        {
            brdCameraSelect.Visibility = Visibility.Hidden;
            btnAdd.Visibility = Visibility.Hidden;
            btnAddClose.Visibility = Visibility.Hidden;
        }
        private void FaceParmVisible()
        {
            lblCameraSetting.Visibility = Visibility.Visible;
            brdFaceParm.Visibility = Visibility.Visible;
        }
        private void FaceParmHidden()
        {
            lblCameraSetting.Visibility = Visibility.Hidden;
            brdFaceParm.Visibility = Visibility.Hidden;
        }
        private void GuidInfoVisible()
        {
            lblGuid.Visibility = Visibility.Visible;
            lblGuid2.Visibility = Visibility.Visible;
            lblGuid3.Visibility = Visibility.Visible;
            lblGuid4.Visibility = Visibility.Visible;
            lblGuid5.Visibility = Visibility.Visible;
            txtGuid1.Visibility = Visibility.Visible;
            txtGuid2.Visibility = Visibility.Visible;
            txtGuid3.Visibility = Visibility.Visible;
            txtGuid4.Visibility = Visibility.Visible;
            txtGuid5.Visibility = Visibility.Visible;
            txtGuid6.Visibility = Visibility.Visible;
            // The type radio buttons shown depend on the same two settings read in the
            // constructor. When only the second setting is on, the type is fixed and no radio is
            // shown.
            bool oldflg = Properties.Settings.Default.CAMERA_TYPE_ASM;
            bool genflg = Properties.Settings.Default.CAMERA_TYPE_GENETEC;
            if (oldflg && genflg)
            {
                lblSelectType.Visibility = Visibility.Visible;
                rBtnASM200.Visibility = Visibility.Visible;
                rBtnASC970.Visibility = Visibility.Visible;
                rBtnGenetec.Visibility = Visibility.Visible;
            }
            else if (oldflg && !genflg)
            {
                lblSelectType.Visibility = Visibility.Visible;
                rBtnASM200.Visibility = Visibility.Visible;
                rBtnASC970.Visibility = Visibility.Visible;
                rBtnGenetec.Visibility = Visibility.Hidden;
            }
            else if (!oldflg && genflg)
            {
                lblSelectType.Visibility = Visibility.Hidden;
                rBtnASM200.Visibility = Visibility.Hidden;
                rBtnASC970.Visibility = Visibility.Hidden;
                rBtnGenetec.Visibility = Visibility.Hidden;
            }
            else if (!oldflg && !genflg)
            {
                lblSelectType.Visibility = Visibility.Hidden;
                rBtnASM200.Visibility = Visibility.Hidden;
                rBtnASC970.Visibility = Visibility.Hidden;
                rBtnGenetec.Visibility = Visibility.Hidden;
            }
        }

        private void GuidInfoHidden()
        {
            lblGuid.Visibility = Visibility.Hidden;
            lblGuid2.Visibility = Visibility.Hidden;
            lblGuid3.Visibility = Visibility.Hidden;
            lblGuid4.Visibility = Visibility.Hidden;
            lblGuid5.Visibility = Visibility.Hidden;
            txtGuid1.Visibility = Visibility.Hidden;
            txtGuid2.Visibility = Visibility.Hidden;
            txtGuid3.Visibility = Visibility.Hidden;
            txtGuid4.Visibility = Visibility.Hidden;
            txtGuid5.Visibility = Visibility.Hidden;
            txtGuid6.Visibility = Visibility.Hidden;
            lblSelectType.Visibility = Visibility.Hidden;
            rBtnASM200.Visibility = Visibility.Hidden;
            rBtnASC970.Visibility = Visibility.Hidden;
            rBtnGenetec.Visibility = Visibility.Hidden;
        }

        private void txtCameraIpa_Changed(object sender, TextChangedEventArgs e)
        {
            // Any IP edit invalidates the connection result: the status is cleared and the MAC box
            // emptied, which in turn fires tbkGetMacAddr_TextChanged.
            cameraConnectStatusClear();
            //IP変更に合わせてMACも消す
            tbkGetMacAddr.Text = string.Empty;
            //Genetec扱いの場合はIPからGUID6を作成しない
            if (bGuidGen != true)
            {
                // For the IP-based types, the text is filtered by ipV4AddressInputCheck and then
                // box 6 is rebuilt from it. For the rBtnGenetec type, box 6 is cleared instead
                // until a MAC arrives.
                ipV4AddressInputCheck(sender, e);

                TextBox tb = (TextBox)sender;
                string ipa = tb.Text;
                cameraIpToGuid6(ipa);
            }
            else
            {
                txtGuid6.Text = string.Empty;
            }
        }
        private void cameraIpToGuid6(string ipa)
        {
            byte[] ipbuf = new byte[4];
            // An address that fails either check empties box 6, so a partly typed IP leaves it
            // blank.
            if (Utility.Instance.ipV4AddressCheck(ipa, false) == false ||
                ParseAddress.Instance.ipAddressGet(ipa, ref ipbuf) == false)
            {
                txtGuid6.Text = string.Empty;
                return;
            }
            string tmpIpa = string.Empty;
            for (int i = 0; i < 4; i++)
            {
                // Each octet is zero-padded to three digits and the four are joined, giving the 12
                // characters box 6 must hold; octets 10, 1, 20 and 3 give 010001020003.
                tmpIpa += String.Format("{0:d3}", ipbuf[i]);
            }
            txtGuid6.Text = tmpIpa;

        }
        private void txtServerIpa_Changed(object sender, TextChangedEventArgs e)
        {
            // The server box gets the same character filter. The result of the address check on
            // the next lines is discarded.
            ipV4AddressInputCheck(sender, e);

            TextBox tb = (TextBox)sender;
            string ipa = tb.Text;
            Utility.Instance.ipV4AddressCheck(ipa, false);
        }

        private void ipV4AddressInputCheck(object sender, TextChangedEventArgs e)
        { 
            //ipアドレス入力用の制限チェック
            TextBox tb = (TextBox)sender;
            if (!string.IsNullOrEmpty(tb.Text))
            {
                // When the charCheckIp result differs from the box text, the box is rewritten with
                // it; when the result is empty, the box is emptied.
                string buf = Utility.Instance.charCheckIp(tb.Text);
                if (!string.IsNullOrEmpty(buf))
                {
                    if (tb.Text != buf)
                    {
                        try
                        {
                            int curPos = tb.CaretIndex;
                            // The caret moves back by the number of characters removed; for
                            // example, with the caret at 8 and a result one character shorter, it
                            // ends at 7. Rewriting Text raises TextChanged again and re-enters
                            // this handler.
                            curPos -= tb.Text.Length - buf.Length;
                            tb.Text = buf;
                            tb.CaretIndex = curPos;
                        }
                        catch (Exception ec)
                        {
                            MessageBox.Show(ec.Message, Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                    }
                }
                else
                {
                    // An empty filter result clears the box.
                    tb.Text = buf;
                }
            }

        }

        private void tbkGetMacAddr_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Only the rBtnGenetec type derives box 6 from the MAC; the other types keep the
            // IP-based value.
            if (rBtnGenetec.IsChecked == true)
            {
                TextBox tb = (TextBox)sender;
                string mac = tb.Text;
                cameraMacToGuid6(mac);
            }
        }
        private void txtGuid6_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (rBtnGenetec.IsChecked == true) //Genetec扱いの場合のみGUID6の文字チェックを行う
            {
                TextBox tb = (TextBox)sender;
                // Under the rBtnGenetec type, box 6 passes through charCheck16Low on every change,
                // and the assignment raises this handler again.
                string guid = Utility.Instance.charCheck16Low(tb.Text);
                txtGuid6.Text = guid;
            }
        }

        private void cameraMacToGuid6(string mac)
        {
            string[] setMacAddress = new string[6];
            try
            {
                // macAddressGet splits the MAC into six parts, and joining them gives a
                // 12-character box 6 in the same unseparated form stored in the Mac column. A
                // parse failure or an exception empties box 6.
                if (ParseAddress.Instance.macAddressGet(mac, ref setMacAddress))
                {
                    //GUID 6  USE ALL MAC ADDRESS HEX=Same as DB
                    string mac6 = setMacAddress[0] + setMacAddress[1] + setMacAddress[2]
                                + setMacAddress[3] + setMacAddress[4] + setMacAddress[5];
                    txtGuid6.Text = mac6;
                }
                else
                {
                    txtGuid6.Text = string.Empty;
                }
            }
            catch
            {
                txtGuid6.Text = string.Empty;
            }
        }

        private void connectAuthErrorInit()
        {
            txtUser.Focus();
        }

        private void connectErrorInit()
        {
            txtCameraIPA.Focus();
        }

        private bool cameraConnectParameterCheck(string camIp, string camPort, string camUser, string camPswd, ref string emsg)
        {
            return camInterface.Instance.cameraConnectParameterCheck(camIp, camPort, camUser, camPswd, ref emsg);
        }


        private void cameraConnectStatusClear()
        {
            // cameraName is reset before the name box is rewritten, so both the status label and
            // the name box end up empty.
            cameraConnectStatusSet(string.Empty);
            cameraName = string.Empty;
            cameraNameSet(cameraName);
        }
        private void cameraConnectStatusSet(string msg)
        {
            lblCameraConnectStatus.Content = msg;
            cameraNameSet(cameraName);
        }
        private void cameraNameSet(string camname)
        {
            txtCameraName.Text = camname;
        }
        private bool cameraMacAddressGet(string camIp, string camPort, string camUser, string camPswd, ref string camMac, ref string buffer, ref bool s2flag, ref string s2id, ref bool x265flag, ref string emsg)
        {
            // Arguments and results share one array by position: 0-3 connection values, 4 MAC, 5
            // error text, 6 buffer, 7 S2 flag, 8 install id, 9 X265 flag.
            // cameraMacAddressGetExecute reads and writes the same slots.
            object[] setData = new object[10];
            bool status = false;
            setData[0] = camIp;
            setData[1] = camPort;
            setData[2] = camUser;
            setData[3] = camPswd;
            setData[4] = camMac;
            setData[5] = emsg;
            setData[6] = buffer;
            setData[7] = s2flag;
            setData[8] = s2id;
            setData[9] = x265flag;
            thread = new System.Threading.Thread(new ParameterizedThreadStart(cameraMacAddressGetExecute));
            thread.Start((object)setData);
            // waitDispOn shows the progress window modally, blocking this method while the
            // dispatcher keeps running. The worker closes the window through waitDispOffByThread,
            // and only after that are the array slots read here.
            waitDispOn(Properties.Resources.msg0200);

            // スレッドを終了する
            thread = null;
            // On true, the ref outputs are copied back from the array. Otherwise only the error
            // text is returned, and the other ref arguments keep their input values.
            if (threadStatus == true)
            {
                camMac = (string)setData[4];
                buffer = (string)setData[6];
                s2flag = (bool)setData[7];
                s2id = (string)setData[8];
                x265flag = (bool)setData[9];

                status = true;
            }
            else
            {
                emsg = (string)setData[5];
            }
            return status;
        }
        private void cameraMacAddressGetExecute(object args)
        {
            object[] status = (object[])args;
            string camIp = (string)status[0];
            string camPort = (string)status[1];
            string camUser = (string)status[2];
            string camPswd = (string)status[3];
            string camMac = (string)status[4];
            string emsg = (string)status[5];
            string buffer = (string)status[6];
            bool s2flag = (bool)status[7];
            string s2id = (string)status[8];
            bool x265flag = (bool)status[9];

            // threadStatus starts false here so that a failed lookup leaves it false for
            // cameraMacAddressGet to see.
            threadStatus = false;
            if (camInterface.Instance.cameraMacAddressGet(camIp, camPort, camUser, camPswd, ref camMac, ref buffer, ref s2flag, ref s2id, ref x265flag, ref emsg))
            {
                status[4] = camMac;
                status[6] = buffer;
                status[7] = s2flag;
                status[8] = s2id;
                status[9] = x265flag;
                threadStatus = true;
            }
            else
            {
                status[5] = emsg;
            }
            // Closing the progress window is the last step on both paths. Without it, the modal
            // window, and the UI method waiting on it, would never return.
            waitDispOffByThread();
        }

        private string GetFaceDataSub(string strUser, string strPassword, string strIpAddr, string strPortno, ref string strErrCode)
        {
            string strRtn = string.Empty;

            // Slots 0-3 hold the connection values, 4 the error text and 5 the returned data.
            // Success is judged by the returned text, since GetFaceDataExecute sets threadStatus
            // true whether or not data came back.
            object[] setData = new object[6];

            setData[0] = strUser;
            setData[1] = strPassword;
            setData[2] = strIpAddr;
            setData[3] = strPortno;
            setData[4] = strErrCode;
            setData[5] = string.Empty;

            thread = new System.Threading.Thread(new ParameterizedThreadStart(GetFaceDataExecute));
            thread.Start((object)setData);
            waitDispOn(Properties.Resources.msg0201);

            // スレッドを終了する
            thread = null;

            strErrCode = (string)setData[4];

            if (threadStatus == true)
            {
                strRtn = (string)setData[5];
            }
            return strRtn;
        }

        private void SetSuperDynamicSub(string strUser, string strPassword, string strIpAddr, string strPortno, string strSd)
        {
            string strTmp = string.Empty;


            object[] setData = new object[6];

            setData[0] = strUser;
            setData[1] = strPassword;
            setData[2] = strIpAddr;
            setData[3] = strPortno;
            setData[4] = strSd;
            setData[5] = "";

            thread = new System.Threading.Thread(new ParameterizedThreadStart(SetSuperDynamicExecute));
            thread.Start((object)setData);
            waitDispOn(Properties.Resources.msg0201);

            // スレッドを終了する
            thread = null;

            // Slot 5 carries the error text, which is always written to the console, empty or not;
            // nothing is returned to the caller.
            string tmp = (string)setData[5];
            Console.WriteLine("SuperDynamic Set error: " + tmp);
        }

        private string SetFaceDataSub(string strUser, string strPassword, string strIpAddr, string strPortno,
                                string strFaceDet, string strFaceServIP, string strFaceServPort,
                                string strFaceThumbService, string strFaceDetSense, string strFaceAlgoId, string strFaceThumbQuality,
                                ref string emsg)
        {
            string strRtn = string.Empty;

            // This layout is shared with SetFaceDataExecute: 0-3 connection values, 4-10 the seven
            // face settings in argument order, 11 returned data, 12 error text. The S2 and X265
            // variants use it too.
            object[] setData = new object[13];

            setData[0] = strUser;	// username
            setData[1] = strPassword;	// password
            setData[2] = strIpAddr;		// IP address
            setData[3] = strPortno;		// portno
            setData[4] = strFaceDet;
            setData[5] = strFaceServIP;
            setData[6] = strFaceServPort;
            setData[7] = strFaceThumbService;
            setData[8] = strFaceDetSense;
            setData[9] = strFaceAlgoId;
            setData[10] = strFaceThumbQuality;
            setData[11] = string.Empty;
            setData[12] = emsg;

            thread = new System.Threading.Thread(new ParameterizedThreadStart(SetFaceDataExecute));
            thread.Start((object)setData);
            waitDispOn(Properties.Resources.msg0201);

            // スレッドを終了する
            thread = null;

            // The error text is copied back even on success. Callers treat an empty return as
            // failure.
            emsg = (string)setData[12];

            if (threadStatus == true)
            {
                strRtn = (string)setData[11];
            }

            return strRtn;
        }
        private string GetInstallIdS2Sub(string strUser, string strPassword, string strIpAddr, string strPortno, ref string strErrCode)
        {
            string strRtn = string.Empty;

            // Same six-slot layout as GetFaceDataSub, with slot 5 receiving the install id text.
            object[] setData = new object[6];

            setData[0] = strUser;
            setData[1] = strPassword;
            setData[2] = strIpAddr;
            setData[3] = strPortno;
            setData[4] = strErrCode;
            setData[5] = string.Empty;

            thread = new System.Threading.Thread(new ParameterizedThreadStart(GetInstallIdS2Execute));
            thread.Start((object)setData);
            waitDispOn(Properties.Resources.msg0201);

            // スレッドを終了する
            thread = null;

            strErrCode = (string)setData[4];

            if (threadStatus == true)
            {
                strRtn = (string)setData[5];
            }

            return strRtn;
        }

        private string GetFaceDataS2Sub(string strUser, string strPassword, string strIpAddr, string strPortno, string strS2InstallId, ref string strErrCode)
        {
            string strRtn = string.Empty;

            // Seven slots: the install id sits at 4, so the error text moves to 5 and the returned
            // data to 6. GetFaceDataX265Sub uses the same layout.
            object[] setData = new object[7];

            setData[0] = strUser;
            setData[1] = strPassword;
            setData[2] = strIpAddr;
            setData[3] = strPortno;
            setData[4] = strS2InstallId;
            setData[5] = strErrCode;
            setData[6] = string.Empty;

            thread = new System.Threading.Thread(new ParameterizedThreadStart(GetFaceDataS2Execute));
            thread.Start((object)setData);
            waitDispOn(Properties.Resources.msg0201);

            // スレッドを終了する
            thread = null;

            strErrCode = (string)setData[5];

            if (threadStatus == true)
            {
                strRtn = (string)setData[6];
            }

            return strRtn;
        }

        private string SetFaceDataS2Sub(string strUser, string strPassword, string strIpAddr, string strPortno,
                                string strFaceDet, string strFaceServIP, string strFaceServPort,
                                string strFaceThumbService, string strFaceDetSense, string strFaceAlgoId, string strFaceThumbQuality,
                                ref string emsg)
        {
            string strRtn = string.Empty;

            // Identical to SetFaceDataSub except that the worker calls Protocol's S2 setter.
            object[] setData = new object[13];

            setData[0] = strUser;	// username
            setData[1] = strPassword;	// password
            setData[2] = strIpAddr;		// IP address
            setData[3] = strPortno;		// portno
            setData[4] = strFaceDet;
            setData[5] = strFaceServIP;
            setData[6] = strFaceServPort;
            setData[7] = strFaceThumbService;
            setData[8] = strFaceDetSense;
            setData[9] = strFaceAlgoId;
            setData[10] = strFaceThumbQuality;
            setData[11] = string.Empty;
            setData[12] = emsg;

            thread = new System.Threading.Thread(new ParameterizedThreadStart(SetFaceDataS2Execute));
            thread.Start((object)setData);
            waitDispOn(Properties.Resources.msg0201);

            // スレッドを終了する
            thread = null;

            emsg = (string)setData[12];

            if (threadStatus == true)
            {
                strRtn = (string)setData[11];
            }

            return strRtn;
        }


        private string GetFaceDataX265Sub(string strUser, string strPassword, string strIpAddr, string strPortno, string strS2InstallId, ref string strErrCode)
        {
            string strRtn = string.Empty;

            // Same layout as GetFaceDataS2Sub; only the Protocol call made by the worker differs.
            object[] setData = new object[7];

            setData[0] = strUser;
            setData[1] = strPassword;
            setData[2] = strIpAddr;
            setData[3] = strPortno;
            setData[4] = strS2InstallId;
            setData[5] = strErrCode;
            setData[6] = string.Empty;

            thread = new System.Threading.Thread(new ParameterizedThreadStart(GetFaceDataX265Execute));
            thread.Start((object)setData);
            waitDispOn(Properties.Resources.msg0201);

            // スレッドを終了する
            thread = null;

            strErrCode = (string)setData[5];

            if (threadStatus == true)
            {
                strRtn = (string)setData[6];
            }

            return strRtn;
        }

        private string SetFaceDataX265Sub(string strUser, string strPassword, string strIpAddr, string strPortno,
                                string strFaceDet, string strFaceServIP, string strFaceServPort,
                                string strFaceThumbService, string strFaceDetSense, string strFaceAlgoId, string strFaceThumbQuality,
                                ref string emsg)
        {
            string strRtn = string.Empty;

            // Same 13-slot layout as SetFaceDataSub, used with the X265 setter.
            object[] setData = new object[13];

            setData[0] = strUser;	// username
            setData[1] = strPassword;	// password
            setData[2] = strIpAddr;		// IP address
            setData[3] = strPortno;		// portno
            setData[4] = strFaceDet;
            setData[5] = strFaceServIP;
            setData[6] = strFaceServPort;
            setData[7] = strFaceThumbService;
            setData[8] = strFaceDetSense;
            setData[9] = strFaceAlgoId;
            setData[10] = strFaceThumbQuality;
            setData[11] = string.Empty;
            setData[12] = emsg;

            thread = new System.Threading.Thread(new ParameterizedThreadStart(SetFaceDataX265Execute));
            thread.Start((object)setData);
            waitDispOn(Properties.Resources.msg0201);

            // スレッドを終了する
            thread = null;

            emsg = (string)setData[12];

            if (threadStatus == true)
            {
                strRtn = (string)setData[11];
            }

            return strRtn;
        }

        private void GetInfoExecute(object args)
        {
            object[] status = (object[])args;
            string strUser = (string)status[0];
            string strPassword = (string)status[1];
            string strIpAddr = (string)status[2];
            string strPort = (string)status[3];
            string strErrCode = (string)status[4];

            // GetInfo's return value is stored as the error text in slot 4. threadStatus is then
            // set true unconditionally and the progress window closed.
            strErrCode = Protocol.Instance.GetInfo(strUser, strPassword, strIpAddr, strPort);
            status[4] = strErrCode;

            threadStatus = true;
            waitDispOffByThread();
        }

        private void GetFaceDataExecute(object args)
        {
            object[] status = (object[])args;
            string strUser = (string)status[0];
            string strPassword = (string)status[1];
            string strIpAddr = (string)status[2];
            string strPort = (string)status[3];
            string strErrCode = (string)status[4];
            string strRtn = (string)status[5];

            // The Protocol call runs on this worker thread; its return value and error text go
            // back into slots 5 and 4 for GetFaceDataSub.
            strRtn = Protocol.Instance.GetFaceData(strUser, strPassword, strIpAddr, strPort, ref strErrCode);

            status[4] = strErrCode;
            status[5] = strRtn;

            threadStatus = true;
            waitDispOffByThread();

        }

        private void SetSuperDynamicExecute(object args)
        {
            object[] status = (object[])args;
            string strUser = (string)status[0];
            string strPassword = (string)status[1];
            string strIpAddr = (string)status[2];
            string strPort = (string)status[3];
            string strSd = (string)status[4];
            string strErrCode = "";

            // The error text starts empty instead of being read from the array, and slot 5 is its
            // only output.
            Protocol.Instance.SetSuperDynamic(strUser, strPassword, strIpAddr, strPort, strSd, ref strErrCode);

            status[5] = strErrCode;

            threadStatus = true;
            waitDispOffByThread();

        }

        private void SetFaceDataExecute(object args)
        {
            object[] status = (object[])args;
            string strUser = (string)status[0];
            string strPassword = (string)status[1];
            string strIpAddr = (string)status[2];
            string strPort = (string)status[3];

            string strFaceDet = (string)status[4];
            string strFaceServIP = (string)status[5];
            string strFaceServPort = (string)status[6];
            string strFaceThumbService = (string)status[7];
            string strFaceDetSense = (string)status[8];
            string strFaceAlgoId = (string)status[9];
            string strFaceThumbQuality = (string)status[10];
            string strRtn = (string)status[11];
            string strErrCode = (string)status[12];

            // The camera's response to the set command goes to slot 11, which the UI thread reads
            // after the progress window closes.
            strRtn = Protocol.Instance.SetFaceData(strUser, strPassword, strIpAddr, strPort,
                                                   strFaceDet, strFaceServIP, strFaceServPort, strFaceThumbService, strFaceDetSense, strFaceAlgoId, strFaceThumbQuality,
                                                   ref strErrCode);

            status[11] = strRtn;
            status[12] = strErrCode;

            threadStatus = true;
            waitDispOffByThread();

        }

        private void GetInstallIdS2Execute(object args)
        {
            object[] status = (object[])args;
            string strUser = (string)status[0];
            string strPassword = (string)status[1];
            string strIpAddr = (string)status[2];
            string strPort = (string)status[3];
            string strErrCode = (string)status[4];
            string strRtn = (string)status[5];

            // The install id text goes to slot 5 and the error text to slot 4.
            strRtn = Protocol.Instance.GetInstallIdS2(strUser, strPassword, strIpAddr, strPort, ref strErrCode);

            status[4] = strErrCode;
            status[5] = strRtn;

            threadStatus = true;
            waitDispOffByThread();

        }

        private void GetFaceDataS2Execute(object args)
        {
            object[] status = (object[])args;
            string strUser = (string)status[0];
            string strPassword = (string)status[1];
            string strIpAddr = (string)status[2];
            string strPort = (string)status[3];
            string strInstallId = (string)status[4];
            string strErrCode = (string)status[5];
            string strRtn = (string)status[6];

            // Slots 5 and 6 receive the error text and the S2 face data, matching
            // GetFaceDataS2Sub.
            strRtn = Protocol.Instance.GetFaceDataS2(strUser, strPassword, strIpAddr, strPort, strInstallId, ref strErrCode);

            status[5] = strErrCode;
            status[6] = strRtn;

            threadStatus = true;
            waitDispOffByThread();


        }
        private void GetFaceDataX265Execute(object args)
        {
            object[] status = (object[])args;
            string strUser = (string)status[0];
            string strPassword = (string)status[1];
            string strIpAddr = (string)status[2];
            string strPort = (string)status[3];
            string strInstallId = (string)status[4];
            string strErrCode = (string)status[5];
            string strRtn = (string)status[6];

            // Same slot use as the S2 read, with the X265 query.
            strRtn = Protocol.Instance.GetFaceDataX265(strUser, strPassword, strIpAddr, strPort, strInstallId, ref strErrCode);

            status[5] = strErrCode;
            status[6] = strRtn;

            threadStatus = true;
            waitDispOffByThread();


        }

        private void SetFaceDataS2Execute(object args)
        {
            object[] status = (object[])args;
            string strUser = (string)status[0];
            string strPassword = (string)status[1];
            string strIpAddr = (string)status[2];
            string strPort = (string)status[3];

            string strFaceDet = (string)status[4];
            string strFaceServIP = (string)status[5];
            string strFaceServPort = (string)status[6];
            string strFaceThumbService = (string)status[7];
            string strFaceDetSense = (string)status[8];
            string strFaceAlgoId = (string)status[9];
            string strFaceThumbQuality = (string)status[10];
            string strRtn = (string)status[11];
            string strErrCode = (string)status[12];

            // Same slot use as SetFaceDataExecute, with the S2 setter.
            strRtn = Protocol.Instance.SetFaceDataS2(strUser, strPassword, strIpAddr, strPort,
                                                   strFaceDet, strFaceServIP, strFaceServPort, strFaceThumbService, strFaceDetSense, strFaceAlgoId, strFaceThumbQuality,
                                                   ref strErrCode);

            status[11] = strRtn;
            status[12] = strErrCode;

            threadStatus = true;
            waitDispOffByThread();


        }

        private void SetFaceDataX265Execute(object args)
        {
            object[] status = (object[])args;
            string strUser = (string)status[0];
            string strPassword = (string)status[1];
            string strIpAddr = (string)status[2];
            string strPort = (string)status[3];

            string strFaceDet = (string)status[4];
            string strFaceServIP = (string)status[5];
            string strFaceServPort = (string)status[6];
            string strFaceThumbService = (string)status[7];
            string strFaceDetSense = (string)status[8];
            string strFaceAlgoId = (string)status[9];
            string strFaceThumbQuality = (string)status[10];
            string strRtn = (string)status[11];
            string strErrCode = (string)status[12];

            // Same slot use as SetFaceDataExecute, with the X265 setter.
            strRtn = Protocol.Instance.SetFaceDataX265(strUser, strPassword, strIpAddr, strPort,
                                                   strFaceDet, strFaceServIP, strFaceServPort, strFaceThumbService, strFaceDetSense, strFaceAlgoId, strFaceThumbQuality,
                                                   ref strErrCode);

            status[11] = strRtn;
            status[12] = strErrCode;

            threadStatus = true;
            waitDispOffByThread();


        }

        ///カメラライセンスチェック
        ///※DBからライセンス情報は取得せず、常に200を設定する
        private bool cameraLicenseCheck()
        {
            // Compares the fixed limit with the count of active camera_info rows; a count equal to
            // or above the limit rejects. With 199 rows one more camera passes, with 200 none
            // does, and updates go through the same check, so edits are refused as well once the
            // limit is reached.
            bool status = false;
            cameraNum = licenseCamCountFromDB();
            cameraChNum = cameraCamCountFromDB();

            if (cameraChNum >= cameraNum)
            {
                MessageBox.Show(Properties.Resources.dmsg4227 + Environment.NewLine + Properties.Resources.dmsg4228, Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Warning);
                return status;
            }
            status = true;
            return status;
        }
        private int licenseCamCountFromDB()
        {
            // The limit is the LIMIT_CAMLIC constant; no database value is read.
            int cellCount = LIMIT_CAMLIC;

            return cellCount;
        }
        private int cameraCamCountFromDB()
        {
            int cellCount = 0;

            // With no database host, a warning is shown and 0 returned, which lets the licence
            // comparison pass.
            if (strBrIpAddress == string.Empty)
            {
                MessageBox.Show(Properties.Resources.dmsg4224, Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Warning);
                return cellCount;
            }

            // Builds Server=<host>; followed by the fixed BRK port, user and database part of
            // OMM_CONNECT_SQL3.
            string connectSql = OMM_CONNECT_SQL1 + strBrIpAddress + ";" + OMM_CONNECT_SQL3;
            NpgsqlConnection connection = new NpgsqlConnection(connectSql);
            try
            {
                // If the connection cannot be opened, an error is shown and 0 is returned, so the
                // licence comparison passes in this case too.
                connection.Open();
            }
            catch (Exception ec)
            {
                MessageBox.Show(Properties.Resources.dmsg0205 + Environment.NewLine + ec.Message, Properties.Resources.dmsg0040, MessageBoxButton.OK, MessageBoxImage.Error);
                return cellCount;
            }
            try
            {
                // Rows with delete_flg 0 are counted one by one through a data reader. A query
                // error shows a message and returns the count reached so far.
                string strSelectSql = "select * from camera_info where delete_flg = 0";
                NpgsqlCommand cmd = new NpgsqlCommand(strSelectSql, connection);
                NpgsqlDataReader dr = cmd.ExecuteReader();

                //カメラライセンス＝現在設定できるカメラ端末最大数
                while (dr.Read())
                {
                    cellCount++;
                }
            }
            catch (Exception ec)
            {
                MessageBox.Show(Properties.Resources.dmsg0205 + Environment.NewLine + ec.Message, Properties.Resources.dmsg0040, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                // Runs after both a successful count and a failed query.
                connection.Close();
            }
            return cellCount;
        }
        private bool cameraRegistToDB(ref string emsg)
        {
            bool status = false;
            // cameraInfoId is reset first, so it holds an id only when the insert below supplies
            // one; cameraAssignToDB skips linking while it is -1.
            cameraInfoId = -1;

            string camIp = txtCameraIPA.Text;
            string camPort = txtCameraPort.Text;
            string camUser = txtUser.Text;
            string camPswd = txtPassword.Password;
            // These checks mirror cameraParmCheck but put the message in emsg for the caller to
            // show. Only GUID boxes 1, 2 and 6 are length-checked.
            if (txtGuid1.Text.Length < 3 || txtGuid2.Text.Length < 5 || txtGuid6.Text.Length < 12)
            {
                emsg = Properties.Resources.dmsg4212 + Environment.NewLine + Properties.Resources.dmsg4214; ;
                return status;
            }

            if (camUser == "" || camPswd == "" || camIp == "" || camPort == "")
            {
                emsg = Properties.Resources.dmsg4213 + Environment.NewLine + Properties.Resources.dmsg4214;
                return status;
            }

            if (strBrIpAddress == string.Empty)
            {
                emsg = Properties.Resources.dmsg4224;
                return status;
            }

            string camMac = tbkGetMacAddr.Text;
            // The MAC must be in colon form, because the Substring offsets below assume colons at
            // positions 2, 5, 8, 11 and 14.
            if (Utility.Instance.macAddressCheck(camMac, ":", false) == false)
            {
                emsg = Properties.Resources.dmsg0304;
                return status;
            }

            NpgsqlConnection connection = null;
            if (!DbConnect.Instance.ConnectPostgre(strBrIpAddress, "BRK", ref connection, true))
            {
                emsg = Properties.Resources.dmsg0201;
                return status;
            }

            // guidGetText joins the six boxes into the 36-character form that is stored.
            string guid = this.guidGetText();
            string userid = guid.Substring(24, 12);
            long camInfoId = 0;
            // Builds the same bare 12-character MAC as cameraAddressCheck.
            string mac = camMac.Substring(0, 2) + camMac.Substring(3, 2) + camMac.Substring(6, 2) + camMac.Substring(9, 2) + camMac.Substring(12, 2) + camMac.Substring(15, 2);
            // The id argument is 0, and the new id comes back through ref cameraInfoId. The
            // connection is closed afterwards whatever the result.
            if (DbCameraInfo.Instance.cameraInfoInsert(connection, camInfoId, guid, mac, camIp, camPort, camUser, camPswd, ref cameraInfoId, ref emsg))
            {
                status = true;
            }
            DbConnect.Instance.ClosePostgre(connection);

            return status;
        }

        private bool cameraRegistUpdateToDB(ref string emsg)
        {
            bool status = false;

            string camIp = txtCameraIPA.Text;
            string camPort = txtCameraPort.Text;
            string camUser = txtUser.Text;
            string camPswd = txtPassword.Password;

            if (txtGuid1.Text.Length < 3 || txtGuid2.Text.Length < 5 || txtGuid6.Text.Length < 12)
            {
                emsg = Properties.Resources.dmsg4212 + Environment.NewLine + Properties.Resources.dmsg4214; ;
                return status;
            }

            if (camUser == "" || camPswd == "" || camIp == "" || camPort == "")
            {
                emsg = Properties.Resources.dmsg4213 + Environment.NewLine + Properties.Resources.dmsg4214;
                return status;
            }

            if (strBrIpAddress == string.Empty)
            {
                emsg = Properties.Resources.dmsg4224;
                return status;
            }

            string camMac = tbkGetMacAddr.Text;
            if (Utility.Instance.macAddressCheck(camMac, ":", false) == false)
            {
                emsg = Properties.Resources.dmsg0304;
                return status;
            }

            NpgsqlConnection connection = null;
            if (!DbConnect.Instance.ConnectPostgre(strBrIpAddress, "BRK", ref connection, true))
            {
                emsg = Properties.Resources.dmsg0201;
                return status;
            }
            string guid = this.guidGetText();
            // The row is identified by the id given at construction; its GUID, MAC, IP, port and
            // credentials are rewritten from the form.
            long camInfoId = cameraInfoId;
            string mac = camMac.Substring(0, 2) + camMac.Substring(3, 2) + camMac.Substring(6, 2) + camMac.Substring(9, 2) + camMac.Substring(12, 2) + camMac.Substring(15, 2);
            if (DbCameraInfo.Instance.cameraInfoUpdate(connection, camInfoId, guid, mac, camIp, camPort, camUser, camPswd, ref emsg))
            {
                status = true;
            }
            DbConnect.Instance.ClosePostgre(connection);

            return status;
        }

        private bool cameraDeassignToDB()
        {
            bool status = false;

            //消去すべき処理データ無しの場合は、そのまま帰す
            if (cameraInfoId == -1)
            {
                // -1 means no camera row is known, so there is nothing to unlink and false is
                // returned.
                return status;
            }

            long dbAliveId = -1;
            long tmpAliveId;
            String iplist;
            short nodeType;

            foreach (DataRow tblrow in nodetbl.Rows)
            {
                tmpAliveId = (long)tblrow["AliveID"];
                iplist = (string)tblrow["IPA"];
                nodeType = (short)tblrow["NodeType"];

                // Only NodeType 1 nodes are link targets. The first whose IP matches the server
                // the window opened with supplies the AliveID, and no match returns false without
                // a message.
                if (nodeType == 1 && 
                    Utility.Instance.ipV4AddressSameCheck(iplist, strBeforeFaceMatchingIp))
                {
                    dbAliveId = tmpAliveId;
                    break;
                }
            }
            if (dbAliveId == -1)
            {
                return status;
            }


            NpgsqlConnection connection = null;
            if (!DbConnect.Instance.ConnectPostgre(strBrIpAddress, "BRK", ref connection, true))
            {
                MessageBox.Show(Properties.Resources.dmsg0201, Properties.Resources.dmsg0040, MessageBoxButton.OK, MessageBoxImage.Error);
                return status;
            }
            string emsg = string.Empty;
            // Deletes the camera_info_link row that pairs that node with this camera. A failure is
            // shown as an error, and the connection is closed either way.
            if (!DbCameraInfoLink.Instance.cameraInfoLinkDelete(connection, dbAliveId, cameraInfoId, ref emsg))
            {
                MessageBox.Show(emsg, Properties.Resources.dmsg0040, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else
            {
                status = true;
            }
            DbConnect.Instance.ClosePostgre(connection);

            return status;
        }

        private bool cameraAssignToDB()
        {
            bool status = false;

            //割当すべきデータ無しの場合は、そのまま帰す
            if (cameraInfoId == -1)
            {
                return status;
            }

            long dbAliveId = -1;
            long tmpAliveId;
            String iplist;
            short nodeType;

            // Same search as in cameraDeassignToDB, but against the currently selected
            // matching-server IP.
            foreach (DataRow tblrow in nodetbl.Rows)
            {
                tmpAliveId = (long)tblrow["AliveID"];
                iplist = (string)tblrow["IPA"];
                nodeType = (short)tblrow["NodeType"];

                if (nodeType == 1 &&
                    Utility.Instance.ipV4AddressSameCheck(iplist, strFaceMatchingIp))
                {
                    dbAliveId = tmpAliveId;
                    break;
                }
            }
            if (dbAliveId == -1)
            {
                return status;
            }


            NpgsqlConnection connection = null;
            if (!DbConnect.Instance.ConnectPostgre(strBrIpAddress, "BRK", ref connection, true))
            {
                MessageBox.Show(Properties.Resources.dmsg0201, Properties.Resources.dmsg0040, MessageBoxButton.OK, MessageBoxImage.Error);
                return status;
            }
            string emsg = string.Empty;
            // Inserts the link row for the chosen node and this camera id; a failure is shown as
            // an error.
            if (!DbCameraInfoLink.Instance.cameraInfoLinkInsert(connection, dbAliveId, cameraInfoId, ref emsg))
            {
                MessageBox.Show(emsg, Properties.Resources.dmsg0040, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else
            {
                status = true;
            }
            DbConnect.Instance.ClosePostgre(connection);

            return status;
        }

        private void cameraAssignUpdateToDB()
        {

            // A camera opened with no matching server only needs a new link.
            if (strBeforeFaceMatchingIp == string.Empty)
            {
                cameraAssignToDB();
                return;
            }

            // A changed server is unlinked from the old node and then linked to the new one. An
            // unchanged string does nothing, keeping the existing link; the comparison is plain
            // text equality.
            if (strBeforeFaceMatchingIp != strFaceMatchingIp)
            {
                cameraDeassignToDB();
                cameraAssignToDB();
            }

        }

        /// <summary>
        /// 処理中メッセージダイアログ表示を表示する
        /// </summary>
        /// <param name="msg">表示するメッセージ</param>
        private void waitDispOn(string msg)
        {
            // A new progress window is created for each call and kept in MessageProc so that
            // waitDispOff can close it. ShowDialog returns once it is closed.
            MessageProc = new ProcessMessageWindow(msg);
            MessageProc.ShowDialog();
        }
        private void waitDispOffByThread()
        {
            try
            {
                // Dispatcher.Invoke runs waitDispOff on the UI thread, because the progress window
                // belongs to that thread and the worker cannot close it directly. Errors are only
                // logged.
                this.Dispatcher.Invoke(new messageDelegate(waitDispOff));
            }
            catch (Exception e)
            {
                Console.WriteLine("waitDispOffByThread: " + e.Message);
            }
        }

        private void waitDispOff()
        {
            try
            {
                // Errors from Close are only logged.
                MessageProc.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine("waitDispOff: " + e.Message);
            }
        }
        private void rBtnFaceOn_Checked(object sender, RoutedEventArgs e)
        {
            // These handlers keep strFaceDetection, the on/off value sent to the camera, in step
            // with the face radio buttons: 1 for on, 0 for off.
            strFaceDetection = "1";
        }

        private void rBtnFaceOff_Checked(object sender, RoutedEventArgs e)
        {
            strFaceDetection = "0";
        }
    }
}
