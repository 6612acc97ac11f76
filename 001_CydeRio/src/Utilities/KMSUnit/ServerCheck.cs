/*
 * Checks face-match server and camera registrations against node and camera DataTables before they
 * are saved. faceMatchServerErrorCheck compares a server's settings with the node row that has the
 * same IP and returns a sum of mismatch flags. cameraFaceServerErrorCheck checks a camera's server
 * IP against two server IPs. The two count checks refuse a registration once the server limit, or
 * the overall or per-server camera limit, is reached. The methods hold no state and are reached
 * through the shared Instance; messages come back through the ref emsg argument.
 */
namespace CydeRio.Utilities.KMSUnit
{
    using System;
    using System.Data;
    using System.Linq;
    using CydeRio.Utilities.ProtocolUnit;
    using TELRARA900UtilityTool.Utility;

    /// <summary>
    /// SVCHK_UNCHECK, SVCHK_OK and SVCHK_ERR are what cameraFaceServerErrorCheck returns. The flags
    /// from SVCHK_BRKIPERR to SVCHK_FMMACERR are separate bits that faceMatchServerErrorCheck adds
    /// together. SVCHK_ERR and SVCHK_BRKIPERR therefore share the value 1 and must be read
    /// according to the method that returned them.
    /// </summary>
    class ServerCheck
    {
        /// <summary>FMサーバ情報確認戻り値（-1：未確認）</summary>
        public const int SVCHK_UNCHECK = -1;
        /// <summary>FMサーバ情報確認戻り値（０：OK）</summary>
        public const int SVCHK_OK = 0;
        /// <summary>FMサーバ情報確認戻り値（１：エラー）</summary>
        public const int SVCHK_ERR = 1;
        /// <summary>FMサーバ情報確認戻り値（１：ブローカIP不一致）</summary>
        public const int SVCHK_BRKIPERR = 0x0001;
        /// <summary>FMサーバ情報確認戻り値（２：ブローカMAC不一致）</summary>
        public const int SVCHK_BRKMACERR = 0x0002;
        /// <summary>FMサーバ情報確認戻り値（４：ブローカFACE_ID不一致）</summary>
        public const int SVCHK_FMIDERR = 0x0004;
        /// <summary>FMサーバ情報確認戻り値（８：NODE NO不一致）</summary>
        public const int SVCHK_NODENOERR = 0x0008;
        /// <summary>FMサーバ情報確認戻り値（１６：登録カメラのFMサーバIPなどエラー）</summary>
        public const int SVCHK_FMIPERR = 0x0010;
        /// <summary>FMサーバ情報確認戻り値（３２：メインFMサーバMACエラー）</summary>
        public const int SVCHK_FMMACERR = 0x0020;
        /// <summary>FMサーバ最大設定数</summary>
        public const int MAX_FMSERVER_NUM = 10;
        /// <summary>全カメラ最大設定数</summary>
        public const int MAX_ALLCAMERA_NUM = 200;
        /// <summary>FMカメラ最大設定数</summary>
        public const int MAX_FMCAMERA_NUM = 20;

        /// <summary>
        /// サーバ確認クラスインスタンスの取得
        /// </summary>
        /// <value>クラスインスタンス</value>
        private static ServerCheck instance;
        /// <summary>
        /// Created on first access and reused afterwards; the class has no instance fields, so
        /// every caller gets the same stateless object.
        /// </summary>
        public static ServerCheck Instance
        {
            get
            {
                if (instance == null)
                {
                    /// <summary>クラスのインスタンス取得処理</summary>
                    instance = new ServerCheck();
                }
                return instance;
            }
        }

        /// <summary>
        /// Face Matchサーバ情報確認
        /// </summary>
        /// <param name="nodeTbl">ノード情報テーブル</param>
        /// <param name="setFaceIp">設定対象FMサーバIP</param>
        /// <param name="setBrokerIp">設定対象FMサーバが指定しているブローカIP</param>
        /// <param name="setBrokerMac">設定対象FMサーバが指定しているブローカMAC</param>
        /// <param name="brkIp">グローバルブローカIP</param>
        /// <param name="brkMac">グローバルブローカMAC</param>
        /// <param name="faceId">システムFACE_ID</param>
        /// <param name="nodeNo">ノード番号</param>
        /// <param name="fmIp">カメラ情報で設定されているサーバIP</param>
        /// <param name="fmMac">カメラ情報で設定されているサーバMAC</param>
        /// <returns>確認結果</returns>
        public int faceMatchServerErrorCheck(DataTable nodeTbl, string setFaceIp, string setBrokerIp, string setBrokerMac,
            string brkIp, string brkMac, string faceId, string nodeNo, string fmIp, string fmMac)
        {
            bool            findFlag = false;
            int             errCode = 0;
            
            string          ipa;
            long            aliveId;
            short           nType, nTypeNo;

            // Only rows whose IPA matches setFaceIp by ipV4AddressSameCheck are examined. IPA must
            // be a string, AliveID an Int64, and NodeType and NodeTypeNo Int16 columns. The casts
            // unbox exactly and throw InvalidCastException on any other type or on DBNull.
            foreach (DataRow row in nodeTbl.Rows)
            {
                ipa      = (string)row["IPA"];
                if (Utility.Instance.ipV4AddressSameCheck(setFaceIp, ipa))
                {
                    findFlag = true;
                    aliveId  = (long)row["AliveID"];
                    nType    = (short)row["NodeType"];
                    // A matching row with NodeType 0 still counts as found but is not compared, so
                    // if only such a row matches, the method returns 0.
                    if (nType == 0)
                    {
                        continue;
                    }
                    nTypeNo  = (short)row["NodeTypeNo"];
                    // カメラ情報で設定されているFMサーバIP以外は登録不可
                    // カメラ情報で設定されているFMサーバMAC以外は登録不可
                    // 設定後変更されていると影響を受けるのでエラー処理を残しておく
                    if (!Utility.Instance.ipV4AddressSameCheck(setFaceIp, fmIp))
                    {
                        // Each mismatch adds its own flag, so the caller can tell which fields
                        // differ. For example, a broker IP mismatch plus a node number mismatch
                        // gives 1 + 8 = 9.
                        errCode += SVCHK_FMIPERR;
                    }
                    if (!Utility.Instance.ipV4AddressSameCheck(setBrokerIp, brkIp))
                    {
                        errCode += SVCHK_BRKIPERR;
                    }
                    if (setBrokerMac != brkMac)
                    {
                        errCode += SVCHK_BRKMACERR;
                    }
                    // faceId and nodeNo are converted on each matching row. Convert throws
                    // FormatException for non-numeric text and OverflowException when the value is
                    // out of range; a null string converts to 0.
                    if (aliveId != Convert.ToInt64(faceId))
                    {
                        errCode += SVCHK_FMIDERR;
                    }
                    if (nTypeNo != Convert.ToInt16(nodeNo))
                    {
                        errCode += SVCHK_NODENOERR;
                    }
                }
            }

            // When no row has setFaceIp, only the IP is checked, by plain string comparison
            // against the camera's server IP. A mismatch replaces the result with SVCHK_FMIPERR
            // (16); otherwise 0 is returned.
            if (!findFlag && (setFaceIp != fmIp))
            {
                errCode = SVCHK_FMIPERR;
            }
            return errCode;
        }

        /// <summary>
        ///　カメラ情報で設定しているFMサーバIPの確認
        /// </summary>
        /// <param name="fmIp">カメラ情報FMサーバ設定IP</param>
        /// <param name="serverIp">サーバIP</param>
        /// <param name="serverIp2">サーバIP2</param>
        /// <returns></returns>
        public int cameraFaceServerErrorCheck(string fmIp, string serverIp, string serverIp2)
        {
            int errCode = SVCHK_UNCHECK;

            // Uses exact string equality, so the same address written differently counts as
            // SVCHK_ERR. An empty fmIp is accepted as SVCHK_OK, and the initial SVCHK_UNCHECK is
            // always overwritten.
            if ((fmIp == serverIp) ||
                (fmIp == serverIp2) ||
                (fmIp == string.Empty))
            {
                errCode = SVCHK_OK;
            }
            else
            {
                errCode = SVCHK_ERR;
            }

            return errCode;
        }

        /// <summary>
        /// FMサーバ登録数確認
        /// </summary>
        /// <param name="nodeTbl">ノード情報テーブル</param>
        /// <param name="emsg">エラーメッセージ</param>
        /// <returns>確認結果</returns>
        public bool faceMatchServerNumberCheck(DataTable nodeTbl, ref string emsg)
        {
            bool flag = false;
            DataRow[] drows;
            int serverNum;

            // Only NodeType 1 rows count as servers. With 9 registered the check passes and a
            // tenth may be added; with 10 it fails with dmsg6103. On success emsg is left
            // untouched.
            drows = nodeTbl.Select("NodeType=1");
            serverNum = drows.Length;

            if (serverNum < MAX_FMSERVER_NUM)
            {
                flag = true;
            }
            else
            {
                emsg = Properties.Resources.dmsg6103;
            }
            return flag;
        }

        /// <summary>
        /// FMカメラ登録数確認
        /// </summary>
        /// <param name="cameraInfoTable">カメラ情報テーブル</param>
        /// <param name="emsg">エラーメッセージ</param>
        /// <returns>確認結果</returns>
        public bool faceMatchCameraNumberCHeck(DataTable cameraInfoTable, ref string emsg)
        {
            bool flag = false;
            return flag;
        }

        /// <summary>
        /// ブローカカメラ登録数確認
        /// </summary>
        /// <param name="cameraInfoTable">カメラ情報テーブル</param>
        /// <param name="emsg">エラーメッセージ</param>
        /// <returns>確認結果</returns>
        public bool BrokerCameraNumberCHeck(DataTable cameraInfoTable, ref string emsg)
        {
            bool flag = false;
            return flag;
        }

        /// <summary>
        /// カメラ登録数確認
        /// </summary>
        /// <param name="nodeTable">ノード情報テーブル</param>
        /// <param name="camTable">カメラ情報テーブル</param>
        /// <param name="camLinkTable">カメラリンク情報テーブル</param>
        /// <param name="ipa">登録対象FMサーバ</param>
        /// <param name="emsg">エラーメッセージ</param>
        /// <returns>確認結果</returns>
        public bool RegistCameraNumberCheck(DataTable nodeTable, DataTable camTable, DataTable camLinkTable,
            string ipa, ref string emsg)
        {
            bool flag = false;
            long aliveID;
            int camNum;
            DataRow[] drows;
            string ipaF;
            short nType;

            // --------------------------------
            //  全カメラ数件数確認
            // --------------------------------
            camNum = camTable.Rows.Count;

            // Every row of camTable counts toward the overall limit: with 199 cameras one more
            // passes, with 200 registration fails.
            if (camNum >= MAX_ALLCAMERA_NUM)
            {
                // 登録エラー
                emsg = Properties.Resources.dmsg4228;
                return flag;
            }

            // 登録対象のFMサーバのAliveIDを取得する
            aliveID = -1;
            // Finds the AliveID of the first NodeType 1 row whose IPA matches ipa. The value -1
            // stays as the not-found marker.
            foreach (DataRow row in nodeTable.Rows)
            {
                nType = (short)row["NodeType"];
                if (nType == 1)
                {
                    ipaF = (string)row["IPA"];
                    if (Utility.Instance.ipV4AddressSameCheck(ipaF, ipa))
                    {
                        aliveID = (long)(row["AliveID"]);
                        break;
                    }
                }
            }
            // An unknown server IP yields the limit message followed by dmsg6021 on a new line.
            if (aliveID == -1)
            {
                emsg = Properties.Resources.dmsg4228 + Environment.NewLine + Properties.Resources.dmsg6021;
                return flag;
            }

            // --------------------------------
            //  FMカメラ数件数確認
            // --------------------------------
            drows = camTable.Select("AliveID=" + aliveID.ToString());
            // The filter needs an AliveID column in camTable. Cameras linked to that server are
            // counted: 19 passes, while 20 reaches MAX_FMCAMERA_NUM and fails.
            camNum = drows.Length;

            if (camNum >= MAX_FMCAMERA_NUM)
            {
                // 登録エラー
                emsg = Properties.Resources.dmsg4228;
                return flag;
            }

            flag = true;    // 最大数以内
            return flag;
        }
    }
}
