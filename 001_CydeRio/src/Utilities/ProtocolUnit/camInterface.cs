/*
 * Talks to a network camera through the Protocol helper to read its identity, classify its model,
 * fetch its face-match data and change the server address it reports to. cameraMacAddressGet
 * drives the main path. It reads the camera's info text and lets CameraTypeCheck set the uniS2 and
 * x265 flags from the NAME= line. It then fetches an install ID, parses the MAC and calls
 * getInfoByCamera, which merges model-specific and common face data and saves them to a text file.
 * The flags and install ID live on the shared singleton.
 */
namespace CydeRio.Utilities.ProtocolUnit
{
    using System;
    using System.IO;
    using TELRARA900UtilityTool.Utility;
    using TELRARA900UtilityTool.Utility.ProtocolUnit;
    using CydeRio.Utilities.FileUnit;

    /// <summary>
    /// Holds the model flags and uniS2 install ID of the camera handled last. The constants fix
    /// where face data is written (a fixed folder) and where the two model name lists are read from
    /// (relative to the process working directory).
    /// </summary>
    class camInterface
    {
        /// <summary>
        /// Face Matchのカメラ名情報ファイルタイトル
        /// </summary>
        private const string FACE_CAMERA_TITLE = "NAME=";

        /// <summary>
        /// Face Match情報の共有フォルダ設定対象ディレクトリ
        /// </summary>
        private const string FACE_DATA_FILE_PATH = "C:/TELRARA900/tool/";

        /// <summary>
        /// Face Match情報の保存子フォルダ名（テキストファイル）
        /// </summary>
        private const string FACE_DATA_FILE_NAME = "facedata.txt";

        /// <summary>
        /// 対象カメラがuniS2のモデルの場合、ファイル検索先指定子フォルダ名
        /// </summary>
        private const string S2CAMERA_NAME_FILE_PATH = @"./";

        /// <summary>
        /// 対象カメラがuniS2のモデルの場合、ファイル指定  
        /// </summary>
        private const string S2CAMERA_NAME_FILE_NAME = @"s2CameraName.txt";

        /// <summary>
        /// 対象カメラがx265のモデルの場合、ファイル検索先指定子フォルダ名
        /// </summary>
        private const string XCAMERA_NAME_FILE_PATH = @"./";

        /// <summary>
        /// 対象カメラがx265のモデルの場合、ファイル指定  
        /// </summary>
        private const string XCAMERA_NAME_FILE_NAME = @"x265CameraName.txt";

        /// <summary>
        /// カメラインターフェースクラスインスタンスの取得
        /// </summary>
        /// <value>クラスインスタンス</value>
        private static camInterface instance;

        /// <summary>カメラがuniS2系か</summary>
        private bool _bS2Camera;

        /// <summary>カメラがx265系か</summary>
        private bool _bX265Camera;

        /// <summary>
        /// Created on first access; each camera handled through it overwrites the model flags and
        /// install ID left by the previous one.
        /// </summary>
        public static camInterface Instance
        {
            get
            {
                if (instance == null)
                {
                    /// <summary>クラスのインスタンス取得処理</summary>
                    instance = new camInterface();
                }
                return instance;
            }
        }

        /// <summary>S2スタンダードアプリケーションのインストールID</summary>
        private string _strS2InstallId = string.Empty;

        /// <summary>
        /// カメラ接続情報の整合チェック
        /// </summary>
        /// <param name="camIp">カメラIPアドレス</param>
        /// <param name="camPort">カメラポート番号</param>
        /// <param name="camUser">カメラユーザ名</param>
        /// <param name="camPswd">カメラパスワード</param>
        /// <param name="emsg">エラーメッセージ</param>
        /// <returns>確認結果</returns>
        public bool cameraConnectParameterCheck(string camIp, string camPort, string camUser, string camPswd, ref string emsg)
        {
            bool flag = false;

            // カメラIPの確認
            // カメラIP確認
            if (!Utility.Instance.ipV4AddressCheck(camIp))
            {
                // An address rejected by ipV4AddressCheck returns false without setting emsg, so
                // emsg keeps whatever text it already held.
                return flag;
            }

            // An empty user name and an empty password each return false with their own resource
            // message.
            if (camUser == "")
            {
                // カメラユーザ名設定エラー
                emsg = Properties.Resources.dmsg4203;
                flag = false;
                return flag;
            }

            if (camPswd == "")
            {
                // カメラパスワード設定エラー
                emsg = Properties.Resources.dmsg4204;
                flag = false;
                return flag;
            }
            return true;
        }

        /// <summary>
        ///  カメラ情報保存パスの確認
        ///  ディレクトリが存在しなければ作成する
        /// </summary>
        /// <param name="dirPath">ディレクトリパス</param>
        public void cameraInfoSavePathCheck(string dirPath)
        {
            // カメラ共有フォルダ設定が存在しなければ作成する
            if (!FileUtility.Instance.DirectoryCheck(FACE_DATA_FILE_PATH))
            {
                // Creates the fixed face-data folder when FileUtility reports it missing, so the
                // StreamWriter in getInfoByCamera has a folder to write into.
                FileUtility.Instance.DirectoryMake(FACE_DATA_FILE_PATH);
            }
        }

        /// <summary>
        /// カメラがuniS2系か確認
        /// </summary>
        /// <param name="buf">カメラから得られた情報文字列</param>
        /// <returns>確認結果</returns>
        public bool CameraTypeCheck(string buf)
        {
            bool rc = false;
            bool recx = false;

            // Both flags are cleared first, so a buffer without a NAME= line leaves the camera
            // classified as neither model and the method returns false.
            _bS2Camera = false;
            _bX265Camera = false;
            StringReader mr;
            string line, cname = string.Empty;

            mr = new StringReader(buf);

            while (true)
            {
                if ((line = mr.ReadLine()) == null)
                {
                    break;
                }
                // Only the first line starting with NAME= is used. The rest of that line becomes
                // cname, which is matched against each name list that exists.
                if (line.StartsWith(FACE_CAMERA_TITLE))
                {
                    cname = line.Substring(FACE_CAMERA_TITLE.Length);
                    if (uniS2CameraFileCheck())
                    {
                        rc = uniS2CameraNameCheck(cname);
                    }
                    if (XCameraFileCheck())
                    {
                        recx = XCameraNameCheck(cname);
                    }

                    // When the x265 list matches, the uniS2 result is cleared, so at most one flag
                    // ends up true. The return value is the uniS2 result after this rule.
                    if (recx)
                    {
                        // X265とS2の優先は、X265とする。
                        // 運用を考え、X265とS2は、同時接続が必ず発生するので、
                        // X265の指定が優先される
                        rc = false;
                    }

                    _bS2Camera = rc;
                    _bX265Camera = recx;
                    break;
                }
            }
            return rc;
        }

        /// <summary>
        /// カメラのファイルが存在すれば、カメラ名を探す
        /// 対象カメラ指定ファイル存在確認
        /// </summary>
        /// <returns></returns>
        public bool XCameraFileCheck()
        {
            bool rc = false;

            // True when the x265 name list exists under the working directory; CameraTypeCheck
            // reads that list only in this case.
            if (FileUtility.Instance.FileExist(XCAMERA_NAME_FILE_PATH + XCAMERA_NAME_FILE_NAME))
            {
                rc = true;
            }
            return rc;
        }

        /// <summary>
        /// 対象カメラ指定ファイルとカメラ名の照合
        /// </summary>
        /// <param name="camName">カメラ名</param>
        /// <returns>確認結果</returns>
        public bool XCameraNameCheck(string camName)
        {
            bool flag = false;
            try
            {
                // Each list line is tested with StartsWith(camName), so a line passes when it
                // begins with the camera name. A camera reporting ABC matches a line ABC-100, and
                // an empty camName matches the first line.
                StreamReader sReader = new StreamReader(XCAMERA_NAME_FILE_PATH + XCAMERA_NAME_FILE_NAME, false);

                while (true)
                {
                    string instr = sReader.ReadLine();
                    if (instr == null)
                    {
                        break;
                    }
                    if (instr.StartsWith(camName))
                    {   // 指定されたカメラ名で始まっている
                        flag = true;
                        break;
                    }
                }
                sReader.Close();

            }
            catch
            {
            }
            // Any exception while opening or reading the list is swallowed, and the result found
            // so far is returned.
            return flag;
        }

        /// <summary>
        /// 対象カメラがuniS2のモデルの場合、ファイルが存在すれば、カメラ名を探す
        /// 対象カメラ指定ファイル存在確認
        /// </summary>
        /// <returns></returns>
        public bool uniS2CameraFileCheck()
        {
            bool rc = false;

            if (FileUtility.Instance.FileExist(S2CAMERA_NAME_FILE_PATH + S2CAMERA_NAME_FILE_NAME))
            {
                rc = true;
            }
            return rc;
        }

        /// <summary>
        /// 対象カメラ指定ファイルとカメラ名の照合
        /// </summary>
        /// <param name="camName">カメラ名</param>
        /// <returns>確認結果</returns>
        public bool uniS2CameraNameCheck(string camName)
        {
            bool flag = false;
            try
            {
                // Same prefix match as XCameraNameCheck, but against the uniS2 list; a read
                // failure yields false.
                StreamReader sReader = new StreamReader(S2CAMERA_NAME_FILE_PATH + S2CAMERA_NAME_FILE_NAME, false);

                while (true)
                {
                    string instr = sReader.ReadLine();
                    if (instr == null)
                    {
                        break;
                    }
                    if (instr.StartsWith(camName))
                    {   // 指定されたカメラ名で始まっている
                        flag = true;
                        break;
                    }
                }
                sReader.Close();

            }
            catch
            {
            }
            return flag;
        }

        /// <summary>
        /// カメラMACアドレスの取得
        /// </summary>
        /// <param name="camIp">カメラIP</param>
        /// <param name="camPort">カメラポート番号</param>
        /// <param name="camUser">カメラユーザ名</param>
        /// <param name="camPswd">カメラパスワード</param>
        /// <param name="camMac">カメラMACアドレス</param>
        /// <param name="buffer">カメラ情報</param>
        /// <param name="s2flag">カメラ情報uniS2フラグ</param>
        /// <param name="s2id">カメラ情報uniS2ID</param>
        /// <param name="emsg">エラーメッセージ</param>
        /// <returns>取得結果</returns>
        public bool cameraMacAddressGet(string camIp, string camPort, string camUser, string camPswd, ref string camMac, ref string buffer, ref bool s2flag, ref string s2id, ref bool x265flag, ref string emsg)
        {
            bool rc = false;
            string catchg = string.Empty;
            string m1 = string.Empty, m2 = string.Empty, m3 = string.Empty;
            string m4 = string.Empty, m5 = string.Empty, m6 = string.Empty;

            int ret;
            _strS2InstallId = string.Empty;
            _bS2Camera = false;

            // The camera's info text is fetched first. An empty reply returns false with a fixed
            // English message, before any output argument is set.
            catchg = getInfo(camUser, camPswd, camIp, camPort);
            if (catchg == string.Empty)
            {
                // 情報取得失敗
                emsg = "Cannot get Camera information.";
                return rc;
            }

            CameraTypeCheck(catchg);
            // Both models get the install ID through the uniS2 request, and the same ID is later
            // passed to the x265 face-data request. A failure there only writes into emsg and does
            // not stop the method.
            if ((_bS2Camera) || (_bX265Camera))
            {
                _strS2InstallId = uniS2GetInstallId(camUser, camPswd, camIp, camPort, ref emsg);
            }
            s2flag = _bS2Camera;
            s2id = _strS2InstallId;
            x265flag = _bX265Camera;

            ret = catchg.IndexOf("MAC=");

            // A missing MAC= marker returns false with two resource messages joined by a newline;
            // camMac and buffer are not set.
            if (ret == -1)
            {
                // カメラMAC情報取得エラー
                emsg = Properties.Resources.dmsg4205;
                emsg += Environment.NewLine + Properties.Resources.dmsg4206;
                return rc;
            }

            // The MAC is read as six two-character groups at offsets 0, 3, 6, 9, 12 and 15 after
            // MAC=, skipping one separator between groups. For example, MAC=00:11:22:33:44:55
            // gives 001122334455. At least 17 characters must follow MAC=, otherwise Substring
            // throws ArgumentOutOfRangeException.
            ret += 4;
            m1 = catchg.Substring(ret + 0, 2);
            m2 = catchg.Substring(ret + 3, 2);
            m3 = catchg.Substring(ret + 6, 2);
            m4 = catchg.Substring(ret + 9, 2);
            m5 = catchg.Substring(ret + 12, 2);
            m6 = catchg.Substring(ret + 15, 2);
            camMac = m1 + m2 + m3 + m4 + m5 + m6;

            // 取得終了

            string errCode2 = string.Empty;
            string buffs = getInfoByCamera(camUser, camPswd, camIp, camPort, _bS2Camera, _strS2InstallId, _bX265Camera, ref errCode2);
            // An empty result returns false. Only codes 401 and 404 produce a message (E401 or
            // E404); any other code leaves emsg as it was, including text written by the install
            // ID request.
            if (buffs == string.Empty)
            {
                if (errCode2 == "401")
                {
                    emsg = "E" + errCode2;
                    return rc;
                }
                else if (errCode2 == "404")
                {
                    emsg = "E" + errCode2;
                    return rc;
                }
            }
            else
            {
                // buffer receives the merged face data and true is returned; camMac and the model
                // outputs were already set above.
                buffer = buffs;
                rc = true;
            }
            return rc;
        }

        /// <summary>
        /// カメラから情報を取得する
        /// </summary>
        /// <param name="camUser">カメラユーザ名</param>
        /// <param name="camPswd">カメラパスワード</param>
        /// <param name="camIp">カメラIP</param>
        /// <param name="camPort">カメラポート番号</param>
        /// <returns>カメラから得られた情報文字列</returns>
        private string getInfo(string camUser, string camPswd, string camIp, string camPort)
        {
            // This and the other small private methods forward to the Protocol singleton. Callers
            // treat an empty string as failure.
            return Protocol.Instance.GetInfo(camUser, camPswd, camIp, camPort);
        }

        /// <summary>
        /// カメラ機器タイプによって情報を取得する
        /// </summary>
        /// <param name="camUser">カメラユーザ名</param>
        /// <param name="camPassword">カメラパスワード</param>
        /// <param name="cameraIPA">カメラIP</param>
        /// <param name="portNo">カメラポート番号</param>
        /// <param name="bS2Camera">カメラ情報uniS2フラグ</param>
        /// <param name="S2InstallId">カメラ情報uniS2ID</param>
        /// <param name="errCode">エラーコード</param>
        /// <returns>カメラから得られた情報文字列</returns>
        private string getInfoByCamera(string camUser, string camPassword, string cameraIPA, string portNo, bool bS2Camera, string S2InstallId, bool bX265Camera, ref string errCode)
        {
            string dataAll = string.Empty;
            // The common face data is fetched first. An empty result ends the method at once, with
            // no model-specific request and no file written.
            dataAll = getFaceData(camUser, camPassword, cameraIPA, portNo, ref errCode);

            if (dataAll != "")
            {
                string s2da, x265da;
                // For uniS2 the result is the S2 data followed by the common data, or the common
                // data alone when the S2 request returns empty. errCode holds the code from the
                // most recent request.
                if (bS2Camera)
                {
                    s2da = dataAll;

                    dataAll = getFaceDataS2(camUser, camPassword, cameraIPA, portNo, S2InstallId, ref errCode);
                    if (dataAll == "")
                    {
                        dataAll = s2da;
                    }
                    else
                    {
                        dataAll += s2da;
                    }
                }
                else if(bX265Camera)
                {
                    // x265 data is merged the same way, using the install ID obtained earlier.
                    // uniS2 is checked first, though CameraTypeCheck never leaves both flags true.
                    x265da = dataAll;
                    dataAll = getFaceDataX265(camUser, camPassword, cameraIPA, portNo, S2InstallId,ref errCode);
                    if (dataAll == "")
                    {
                        dataAll = x265da;
                    }
                    else
                    {
                        dataAll += x265da;
                    }
                }

                //カメラの共有フォルダ設定ファイル
                string path = FACE_DATA_FILE_PATH;
                // The folder is ensured first because StreamWriter does not create directories.
                // The file is then overwritten with the merged text plus a line break.
                cameraInfoSavePathCheck(path);

                // テキストファイル書き出し
                StreamWriter sw = new StreamWriter(FACE_DATA_FILE_PATH + FACE_DATA_FILE_NAME, false);
                sw.WriteLine(dataAll.Substring(0));
                sw.Close();
            }
            return dataAll;
        }

        /// <summary>
        /// 取得したカメラ情報を設定ファイルとして取得する
        /// </summary>
        /// <param name="camUser">カメラユーザ名</param>
        /// <param name="camPswd">カメラパスワード</param>
        /// <param name="camIp">カメラIP</param>
        /// <param name="camPort">カメラポート番号</param>
        /// <param name="errCode">エラーコード</param>
        /// <returns>カメラから得られた情報文字列</returns>
        private string getFaceData(string camUser, string camPswd, string camIp, string camPort, ref string errCode)
        {
            return Protocol.Instance.GetFaceData(camUser, camPswd, camIp, camPort, ref errCode);
        }

        /// <summary>
        /// カメラIP/ポート番号の変更
        /// </summary>
        /// <param name="camUser">カメラユーザ名</param>
        /// <param name="camPswd">カメラパスワード</param>
        /// <param name="camIp">カメラIP</param>
        /// <param name="camPort">カメラポート番号</param>
        /// <param name="s2Flag">カメラ情報uniS2フラグ</param>
        /// <param name="s2Id">カメラ情報uniS2ID</param>
        /// <param name="serverIp">変更するサーバIP</param>
        /// <param name="serverPort">変更するサーバポート番号</param>
        /// <param name="emsg">エラーメッセージ</param>
        /// <returns>変更結果</returns>
        public bool updateFaceDataServerIp(string camUser, string camPswd, string camIp, string camPort, bool s2Flag, string s2Id, string serverIp, string serverPort, ref string emsg)
        {
            bool rc = false;
            // The uniS2 flag picks the request. x265 and all other cameras take the non-uniS2
            // request, and the result and emsg come straight from Protocol.
            if (s2Flag)
            {
                /// <returns>変更結果 uniS2</returns>
                rc = Protocol.Instance.UpdateFaceDataS2ServerIp(camUser, camPswd, camIp, camPort, serverIp, serverPort, ref emsg);
            }
            else
            {
                /// <returns>変更結果 uniS2以外</returns>
                rc = Protocol.Instance.UpdateFaceDataServerIp(camUser, camPswd, camIp, camPort, serverIp, serverPort, ref emsg);
            }
            return rc;
        }

        /// <summary>
        /// カメラがuniS2の場合のインストールID取得
        /// </summary>
        /// <param name="strUser">カメラユーザ名</param>
        /// <param name="strPassword">カメラパスワード</param>
        /// <param name="strIpAddr">カメラIP</param>
        /// <param name="strPortno">カメラポート番号</param>
        /// <param name="strErrCode">エラーメッセージ</param>
        /// <returns>取得したSID</returns>
        private string uniS2GetInstallId(string strUser, string strPassword, string strIpAddr, string strPortno, ref string strErrCode)
        {
            // Used for both uniS2 and x265 cameras. strErrCode is the caller's emsg, so any
            // message from this request ends up there.
            return Protocol.Instance.GetInstallIdS2(strUser, strPassword, strIpAddr, strPortno, ref strErrCode);
        }

        /// <summary>
        /// 取得したカメラ情報を設定ファイルとして取得する（uniS2）
        /// </summary>
        /// <param name="camUser">カメラユーザ名</param>
        /// <param name="camPswd">カメラパスワード</param>
        /// <param name="camIp">カメラIP</param>
        /// <param name="camPort">カメラポート番号</param>
        /// <param name="installId">インストールID</param>
        /// <param name="errCode">エラーコード</param>
        /// <returns>カメラから得られた情報文字列</returns>
        private string getFaceDataS2(string camUser, string camPswd, string camIp, string camPort, string installId, ref string errCode)
        {
            return Protocol.Instance.GetFaceDataS2(camUser, camPswd, camIp, camPort, installId, ref errCode);
        }

        /// <summary>
        /// 取得したカメラ情報を設定ファイルとして取得する（X265）
        /// </summary>
        /// <param name="camUser">カメラユーザ名</param>
        /// <param name="camPswd">カメラパスワード</param>
        /// <param name="camIp">カメラIP</param>
        /// <param name="camPort">カメラポート番号</param>
        /// <param name="installId">インストールID</param>
        /// <param name="errCode">エラーコード</param>
        /// <returns>カメラから得られた情報文字列</returns>
        private string getFaceDataX265(string camUser, string camPswd, string camIp, string camPort, string installId, ref string errCode)
        {
            // installId is the value fetched through uniS2GetInstallId, even though the camera is
            // an x265 model.
            return Protocol.Instance.GetFaceDataX265(camUser, camPswd, camIp, camPort, installId, ref errCode);
        }

    }
}
