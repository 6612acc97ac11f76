/*
 * Talks to a network camera through the Protocol singleton to read its MAC address and its
 * face-detection data. cameraMacAddressGet drives the flow. It fetches the camera's information
 * text, decides from the first NAME= line whether the model counts as S2, fetches an install id
 * for S2 models, and cuts the MAC address out of the MAC= field. It then calls getInfoByCamera,
 * which gets the standard face data, adds the S2 data when it applies, and overwrites facedata.txt
 * with the result. The S2 flag and install id are kept in instance fields that cameraMacAddressGet
 * resets on each call. updateFaceDataServerIp sends a server-address update down the S2 or
 * standard route, depending on the flag given to it.
 */
using System;
using System.IO;
using TELRARA900UtilityTool.Properties;

namespace TELRARA900UtilityTool.Utility.ProtocolUnit
{
    class camInterface
    {
        #region private define
        /// <summary>
        /// The information text carries the model name on a line that starts with this prefix;
        /// everything after it is taken as the device name.
        /// </summary>
        const string FACE_CAMERA_TITLE = "NAME=";
        /// <summary>
        /// An absolute path, so the face-data file lands in the same place whatever the working
        /// directory is.
        /// </summary>
        const string FACE_DATA_FILE_PATH = @"C:/TELRARA900/tool/";		// FaceDatafile path
        const string FACE_DATA_FILE_NAME = "facedata.txt";			// FaceDatafile Name

        // S2カメラ名リストファイル
        private const string S2CAMERA_NAME_FILE_PATH = "./";				// S2Cameraファイルパス
        private const string S2CAMERA_NAME_FILE_NAME = "s2CameraName.txt";	// S2Cameraファイル名
        #endregion

        #region 変数定義
        /// <summary>
        /// Written only by cameraMacAddressGet, which clears both fields first, so neither one
        /// carries a result over from an earlier camera.
        /// </summary>
        private string _strS2InstallId = string.Empty;
        private Boolean _bS2Camera;
        #endregion

        #region singleton
        static camInterface instance = null;

        public static camInterface Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new camInterface();
                }
                return instance;
            }
        }
        #endregion

        #region ChequeCamera connect parameter check

        // --------------------------------------------------------------------
        // chequeCamera IP有効性チェック
        //	パラメータ：ip
        //	戻り値：true / false
        // --------------------------------------------------------------------
        public bool cameraConnectParameterCheck( string camIp, string camPort, string camUser, string camPswd, ref string emsg ) {
            // The checks run in order: IP, then user name, then password. A bad IP returns false
            // without setting emsg, and only the empty string counts as a missing user or
            // password. camPort is not checked here.
            bool bRet = false;

            // 1.IP Address check
            if( !Utility.Instance.ipV4AddressCheck( camIp ) ) return bRet;

            // 2.User Name check
            if( camUser == "" ) {
                emsg = Resources.dmsg4203;
                return bRet;
            }

            // 3.User Password check
            if( camPswd == "" ) {
                emsg = Resources.dmsg4204;
                return bRet;
            }
            return true;
        }
        #endregion

        #region カメラ情報保存先ディレクトリ設定

        // --------------------------------------------------------------------
        // カメラ情報保存先ディレクトリ設定
        //	機能：	保存先ディレクトリの存在チェックと作成
        // --------------------------------------------------------------------
        public void cameraInfoSavePathCheck( string dirPath ) {
            // Creates the fixed face-data directory when dirCheck reports that it is absent.
            if( !FileAccess.Instance.dirCheck( FACE_DATA_FILE_PATH ) )
                FileAccess.Instance.dirMake( FACE_DATA_FILE_PATH );
        }
        #endregion

        #region S2カメラチェック

        // --------------------------------------------------------------------
        // S2カメラチェック
        //	抜き出したテキスト情報で実装する
        // --------------------------------------------------------------------
        public bool uniS2CameraCheck( string buf ) {
            // Only the first NAME= line decides the result. For example, "NAME=WV-SPN631" yields
            // the device name "WV-SPN631", which is true under the built-in list. Text with no
            // NAME= line returns false.
            bool bRet = false;
            string deviceName = string.Empty;

            StringReader rtfR = new StringReader( buf );
            while( true ) {
                string line = rtfR.ReadLine();
                if( line == null ) break;

                // カメラのデバイス名を取得
                if( !line.StartsWith( FACE_CAMERA_TITLE ) ) continue;
                deviceName = line.Substring( FACE_CAMERA_TITLE.Length );

                // カメラ名のファイルが存在しているか
                if( uniS2CameraFileCheck() ) {
                    // カメラ名リストからチェックする場合
                    bRet = uniS2CameraNameCheck( deviceName );
                } else {
                    // ＰＳＮチェックする場合：途中で更新がかかっても見落としやすいからよくないかも
                    switch( deviceName ) {
                        // Matching is exact and case-sensitive, so a name with trailing spaces or
                        // extra characters falls to false.
                        case "WV-SPN631":
                        case "WV-SPN611":
                        case "WV-SFR631L":
                        case "WV-SFR611L":
                        case "WV-SFR631LT":
                        case "WV-SFN631L":
                        case "WV-SFN611L":
                        case "WV-SFV631LT":
                        case "WV-SFV631L":
                        case "WV-SFV611L":
                        case "WV-SPN631H":
                        case "WV-SPN611H":
                        case "WV-SFN631LH":
                        case "WV-SFN611LH":
                        case "WV-SFV631LTH":
                        case "WV-SFV631LH":
                        case "WV-SFV611LH":
                        case "WV-SPN310":
                        case "WV-SPN311":
                        case "WV-SPN531":
                        case "WV-SPN310V":
                            bRet = true;
                            break;
                    }
                }
                // Leaves the loop after the first NAME= line, whether the model matched or not.
                break;
            }
            return bRet;
        }

        // --------------------------------------------------------------------
        // S2カメラリストファイルの有無をチェック
        // --------------------------------------------------------------------
        public bool uniS2CameraFileCheck() {
            bool bRet = false;

            if( FileAccess.Instance.fileExist( S2CAMERA_NAME_FILE_PATH + S2CAMERA_NAME_FILE_NAME ) ) bRet = true;
            return bRet;
        }

        // --------------------------------------------------------------------
        // S2カメラかをカメラリストからチェック
        // --------------------------------------------------------------------
        public bool uniS2CameraNameCheck( string camName ) {
            bool bRet = false;

            try {
                // The second argument turns off byte-order-mark detection, so the file is read as
                // UTF-8.
                StreamReader fileIn = new StreamReader( S2CAMERA_NAME_FILE_PATH + S2CAMERA_NAME_FILE_NAME, false );
                while( true ) {
                    string line = fileIn.ReadLine();
                    if( line == null ) break;

                    // This is a prefix test of each list line against the name. A list line
                    // "WV-SPN631H" therefore accepts the camera name "WV-SPN631", and an empty
                    // camera name matches the first line of any non-empty file.
                    if( !line.StartsWith( camName ) ) continue;
                    bRet = true;
                    break;
                }
                fileIn.Close();
            } catch { }
            return bRet;
        }
        #endregion

        #region ChequeCameraに接続してMACアドレスを取得

        // --------------------------------------------------------------------
        // ChequeCameraに接続してMACアドレスを取得
        // --------------------------------------------------------------------
        public bool cameraMacAddressGet(
                                        string camIp, string camPort, string camUser, string camPswd, 
                                        ref string camMac, ref string buffer, ref bool s2flag, ref string s2id, ref string emsg) {
            bool bRet = false;
            string get_buffer = string.Empty;
            string b1 = string.Empty;
            string b2 = string.Empty;
            string b3 = string.Empty;
            string b4 = string.Empty;
            string b5 = string.Empty;
            string b6 = string.Empty;
            int MacP = 0;

            // Reset before any network call, so an early return still leaves no S2 state from a
            // previous camera.
            _strS2InstallId = string.Empty;
            _bS2Camera = false;

            // MACアドレスを取得
            get_buffer = getInfo( camUser, camPswd, camIp, camPort );
            // When this returns early, s2flag, s2id and camMac are left as the caller passed them.
            if( get_buffer == string.Empty ) {
                emsg = "Cannot get Camera information.";
                return bRet;
            }
            _bS2Camera = uniS2CameraCheck( get_buffer );
            if( _bS2Camera ) {
                // Any error text from the install-id request is written to emsg, but the flow
                // continues, and later steps may overwrite emsg.
                _strS2InstallId = uniS2GetInstallId( camUser, camPswd, camIp, camPort, ref emsg );
            }
            s2flag = _bS2Camera;
            s2id = _strS2InstallId;

            // The MAC is expected as six two-character groups, each followed by one separator
            // character, that is, 17 characters after "MAC=". For example, "MAC=00:80:45:12:34:56"
            // gives camMac "008045123456". Separator characters are skipped, not checked. Fewer
            // than 17 characters make Substring throw ArgumentOutOfRangeException, which is not
            // caught here.
            MacP = get_buffer.IndexOf( "MAC=" );
            if( MacP == -1 ) {
                // MAC=が含まれていない
                emsg = Resources.dmsg4205 + Environment.NewLine + Resources.dmsg4206;
                return bRet;
            }
            MacP += 4;

            // save mac address
            b1 = get_buffer.Substring( MacP, 2 );
            b2 = get_buffer.Substring( MacP + 3, 2 );
            b3 = get_buffer.Substring( MacP + 6, 2 );
            b4 = get_buffer.Substring( MacP + 9, 2 );
            b5 = get_buffer.Substring( MacP + 12, 2 );
            b6 = get_buffer.Substring( MacP + 15, 2 );
            // camMac is set before the face data is fetched, so it is filled in even when this
            // method goes on to return false.
            camMac = b1 + b2 + b3 + b4 + b5 + b6;

            string errMsg = string.Empty;
            string getBuffer = getInfoByCamera( camUser, camPswd, camIp, camPort, _bS2Camera, _strS2InstallId, ref errMsg );
            // An empty face-data reply sets emsg to "E401" or "E404" for those codes only. Any
            // other code returns false with emsg unchanged. buffer is written only on success.
            if( getBuffer == string.Empty ) {
                // 400 BadRequest          : 仕様にないコマンド
                // 401 Unauthorized	       : ユーザ認証NG
                // 403 Forbidden           : コマンドを受け付けない設定状態（imageパス参照拒否設定）
                // 404 Not Found 	       : コマンド文字列にタイポがある。またはカメラのバージョンが古い
                // 500 Internal Server Error : CGI起動エラー。コマンドによっては拡張オプション。コマンドが受け付けられません。
                // 503 Service Unavailable : カメラのサービス停止
                if( errMsg == "401" ) {
                    emsg = "E" + errMsg;
                    return bRet;
                }
                if( errMsg == "404" ) {
                    emsg = "E" + errMsg;
                    return bRet;
                }
            } else {
                buffer = getBuffer;
                bRet = true;
            }
            return bRet;
        }
        #endregion

        #region CameraInformation

        // ------------------------------------------------------------
        // カメラ情報取得
        // ------------------------------------------------------------
        string getInfo( string camUser, string camPswd, string camIp, string camPort ) {
            return Protocol.Instance.GetInfo( camUser, camPswd, camIp, camPort );
        }

        // ------------------------------------------------------------
        // カメラ : S1/S2を判別して情報取得
        // ------------------------------------------------------------
        string getInfoByCamera( string camUser, string camPassword, string cameraIPA, string portNo, Boolean bS2Camera, string S2InstallId, ref string errCode ) {
            // The S2 data is only requested when the standard data came back non-empty. An empty
            // standard reply returns "" and leaves any existing facedata.txt untouched.
            string buffer = string.Empty;

            // スタンダード
            buffer = getFaceData( camUser, camPassword, cameraIPA, portNo, ref errCode );
            if( buffer != "" ) {
                if( bS2Camera ) {
                    // Advanceを加える
                    string orgBuffer = buffer;
                    // errCode may be overwritten by the S2 request even when its reply is empty
                    // and the standard text is kept.
                    buffer = getFaceDataS2( camUser, camPassword, cameraIPA, portNo, S2InstallId, ref errCode );
                    if( buffer == "" ) {
                        buffer = orgBuffer;
                    } else {
                        // standard は advance を含まない
                        buffer += orgBuffer;
                    }
                }
                // FaceDatafileの存在チェック
                cameraInfoSavePathCheck( FACE_DATA_FILE_PATH );
                //  facedata.txtファイルの新規作成（上書）
                StreamWriter fWrite = new StreamWriter(
                                                        FACE_DATA_FILE_PATH + FACE_DATA_FILE_NAME,
                                                        false);
                fWrite.WriteLine( buffer.Substring( 0 ) );
                fWrite.Close();
            }
            return buffer;
        }
        #endregion

        #region FDC FaceDetect config

        // ------------------------------------------------------------
        // カメラ : スタンダード
        // ------------------------------------------------------------
        string getFaceData( string camUser, string camPswd, string camIp, string camPort, ref string errCode ) {
            return Protocol.Instance.GetFaceData( camUser, camPswd, camIp, camPort, ref errCode );
        }

        // ------------------------------------------------------------
        // FDC FaceDetect設定書き込み
        // ------------------------------------------------------------
        public bool updateFaceDataServerIp( 
                                                string camUser, string camPswd, string camIp, string camPort, 
                                                Boolean s2Flag, string s2Id, 
                                                string serverIp, string serverPort, ref string emsg ) {
            bool result = false;
            // The choice of Protocol call depends on s2Flag alone; the result and emsg come
            // straight from that call.
            if( s2Flag ) {
                result = Protocol.Instance.UpdateFaceDataS2ServerIp( camUser, camPswd, camIp, camPort, serverIp, serverPort, ref emsg );
            } else {
                result = Protocol.Instance.UpdateFaceDataServerIp( camUser, camPswd, camIp, camPort, serverIp, serverPort, ref emsg );
            }
            return result;
        }
        #endregion

        #region S2カメラ対応 インストールＩＤ取得

        // ------------------------------------------------------------
        // S1/S2を判別し応じて取得
        //          [WV-SPN3/5**][WV-SPN6**][（WV-SFV2**）][（WV-SFV6**）][（WV-SFN2**）][（WV-SFN6**）][（WV-SFR6**）]
        //				S1：処理はスキップする
        //				S2：スタンダードを実行する、新規としてAdvanceも処理する
        // ------------------------------------------------------------
        string uniS2GetInstallId( string strUser, string strPassword, string strIpAddr, string strPortno, ref string strErrCode ) {
            // Thin wrapper; the install id and any error code come from
            // Protocol.Instance.GetInstallIdS2.
            return Protocol.Instance.GetInstallIdS2( strUser, strPassword, strIpAddr, strPortno, ref strErrCode );
        }

        // ------------------------------------------------------------
        // S1/S2を判別し応じて書き込み
        //          [WV-SPN531][WV-SPN611][WV-SPN611H][WV-SPN631][WV-SPN631H][WV-SPN632][WV-SPN632H][WV-SPN633][WV-SPN633H]
        //          [WV-SFR611L][WV-SFR631L][WV-SFR631LT]
        //          [WV-SFN611L][WV-SFN611LH][WV-SFN631L][WV-SFN631LH]
        //          [WV-SFV611L][WV-SFV611LH][WV-SFV631L][WV-SFV631LH][WV-SFV631LT][WV-SFV631LTH]
        // ------------------------------------------------------------
        string getFaceDataS2( string camUser, string camPswd, string camIp, string camPort, string installId, ref string errCode ) {
            return Protocol.Instance.GetFaceDataS2( camUser, camPswd, camIp, camPort, installId, ref errCode );
        }
        #endregion
    }
}
