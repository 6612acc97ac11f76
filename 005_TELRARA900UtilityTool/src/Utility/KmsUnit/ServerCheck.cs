/*
 * Checks face-match server and camera settings against rows of a node table and against fixed
 * limits, returning error codes or pass/fail flags, with a message through a ref string.
 * faceMatchServerErrorCheck finds the node row whose IPA equals the given face-match IP. It then
 * compares that row's AliveID and NodeTypeNo, plus the broker IP and MAC and the face-match IP,
 * with the parameter values, adding one flag per mismatch. The count checks treat NodeType=1 rows
 * as servers and compare row counts with the MAX_ constants. Apart from the lazily created
 * singleton, the checks keep no state and read only the tables passed in.
 */
using System;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;
using System.Windows;
using MddbLib;
using System.Data;

namespace TELRARA900UtilityTool.Utility.KmsUnit
{
    class ServerCheck
    {
        private static ServerCheck instance;
        /// <summary>
        /// Created on first access and shared by every caller afterwards.
        /// </summary>
        public static ServerCheck Instance {
            get
            {
                if (instance == null)
                {
                    instance = new ServerCheck();
                }
                return instance;
            }
        }

        /* Constant definition */
        public const int SVCHK_UNCHECK = -1;
        /// <summary>
        /// The error values from 2 up are distinct powers of two that faceMatchServerErrorCheck
        /// adds together, so a sum such as 16 + 8 = 24 means both a face-match IP mismatch and a
        /// node number mismatch. SVCHK_ERR and SVCHK_BRKIPERR share the value 1, and the broker IP
        /// check adds SVCHK_ERR.
        /// </summary>
        public const int SVCHK_OK = 0;
        public const int SVCHK_ERR = 1;
        public const int SVCHK_BRKIPERR = 1;
        public const int SVCHK_BRKMACERR = 2;
        public const int SVCHK_FMIDERR = 4;
        public const int SVCHK_NODENOERR = 8;
        public const int SVCHK_FMIPERR = 16;
        public const int SVCHK_FMMACERR = 32;

        /// <summary>
        /// Limits used by the count checks; a count equal to the limit already fails.
        /// </summary>
        public const int MAX_FMSERVER_NUM = 10;
        public const int MAX_ALLCAMERA_NUM = 200;
        public const int MAX_FMCAMERA_NUM = 20;

        /// <summary>
        /// FaceMatchServerの障害チェック（シェル動作環境用）
        /// </summary>
        /// <param name="setBrokerIp">IPA valueA</param>
        /// <param name="setBrokerMac">LKM valueA</param>
        /// <param name="brkIp">BRKIP valueA</param>
        /// <param name="brkMac">BKMAC valueA</param>
        /// <param name="faceId">FACEID valueA</param>
        /// <param name="nodeNo">NODENO valueA</param>
        /// <param name="fmIp">FMIP valueA</param>
        /// <param name="fmMac">FMMAC valueA</param>
        /// <returns>エラーCode</returns>
        public int faceMatchServerErrorCheck(DataTable nodeTbl, string setFaceIp, string setBrokerIp, string setBrokerMac, string brkIp, string brkMac, string faceId, string nodeNo, string fmIp, string fmMac, ref string emsg)
        {
            // Set once a row with the face-match IP and a nonzero NodeType is found; stays false
            // if no row qualifies.
            bool flag = false;
            int result_code = 0;

            foreach (DataRow wRow in nodeTbl.Rows)
            {
                string wIPValue = (String)wRow["IPA"];
                // IPs are compared through Utility.ipV4AddressSameCheck rather than by string
                // equality; rows whose IPA does not match are skipped.
                if (!Utility.Instance.ipV4AddressSameCheck(setFaceIp, wIPValue))
                {
                    continue;
                }

                // These casts need AliveID as Int64 and NodeType as Int16 in the table; a DBNull
                // or any other type throws InvalidCastException, which is not caught here.
                long wAliveStatValue = (long)wRow["AliveID"];
                Int16 wNodeTypeValue = (Int16)wRow["NodeType"];
                // A matching row with NodeType 0 is passed over, and the search goes on to later
                // rows.
                if (wNodeTypeValue != 0)
                {
                    flag = true;
                    Int16 wNodeTypeNoValue = (Int16)wRow["NodeTypeNo"];
                    // fmIp is compared with setFaceIp, the same value that selected this row, so
                    // this flag is added only when the parameter IP differs from the monitored
                    // one.
                    if (!Utility.Instance.ipV4AddressSameCheck(setFaceIp, fmIp))
                    {
                        result_code += SVCHK_FMIPERR;
                        // Each failing check assigns emsg afresh, so after several mismatches emsg
                        // holds only the text of the last one, while result_code holds all their
                        // flags.
                        emsg = "Face Match IP Address Illeagal." + Environment.NewLine;
                        emsg += " alive_monitoring_info[" + setFaceIp + "]" + Environment.NewLine;
                        emsg += " parameter_info[" + fmIp + "]" + Environment.NewLine;
                    }

                    if (!Utility.Instance.ipV4AddressSameCheck(setBrokerIp, brkIp))
                    {
                        result_code += SVCHK_ERR;
                        emsg = "Broker IP Address Illeagal." + Environment.NewLine;
                        emsg += " alive_monitoring_info[" + setBrokerIp + "]" + Environment.NewLine;
                        emsg += " parameter_info[" + brkIp + "]" + Environment.NewLine;
                    }

                    // MAC addresses are compared as exact strings, so a difference in letter case
                    // or separators counts as a mismatch.
                    if (setBrokerMac != brkMac)
                    {
                        result_code += SVCHK_BRKMACERR;
                        emsg = "Broker MAC Address Illeagal." + Environment.NewLine;
                        emsg += " parameter_info[" + setBrokerMac + "]" + Environment.NewLine;
                        emsg += " parameter_info[" + brkMac + "]" + Environment.NewLine;
                    }

                    // Convert.ToInt64 here and Convert.ToInt16 below throw on text that is not a
                    // number or is out of range; nothing here catches it.
                    if (wAliveStatValue != Convert.ToInt64(faceId))
                    {
                        result_code += SVCHK_FMIDERR;
                        emsg = "Server ID Illeagal." + Environment.NewLine;
                        emsg += " alive_monitoring_info[" + wAliveStatValue.ToString() + "]" + Environment.NewLine;
                        emsg += " parameter_info[" + faceId + "]" + Environment.NewLine;
                    }

                    if (wNodeTypeNoValue != Convert.ToInt16(nodeNo))
                    {
                        result_code += SVCHK_NODENOERR;
                        emsg = "Node no Illeagal." + Environment.NewLine;
                        emsg += " alive_monitoring_info[" + wNodeTypeNoValue.ToString() + "]" + Environment.NewLine;
                        emsg += " parameter_info[" + nodeNo + "]" + Environment.NewLine;
                    }

                    // Only the first qualifying row is checked.
                    break;
                }
            }

            // With no qualifying row, the result is replaced by SVCHK_FMIPERR (16) only if fmIp
            // differs as text from setFaceIp; if they are equal, the method returns 0 even though
            // no row was found.
            if (flag == false && setFaceIp != fmIp)
            {
                // server stats not fined error
                result_code = SVCHK_FMIPERR;
                emsg = "Not find Server." + Environment.NewLine;
            }
            return result_code;
        }

        /// <summary>
        /// カメラFaceMatchエラーチェック
        /// </summary>
        /// <param name="fmIp">FMIP</param>
        /// <param name="serverIp">SERVERIP</param>
        /// <param name="serverIp2">SERVERIP2</param>
        /// <returns>エラーCode</returns>
        public int cameraFaceServerErrorCheck(string fmIp, string serverIp, string serverIp2) 
        {
            int error_code = SVCHK_UNCHECK;
            // An empty fmIp passes, as does an exact text match with either server IP; anything
            // else gives SVCHK_ERR (1), so SVCHK_UNCHECK is never returned.
            if (fmIp == serverIp || fmIp == serverIp2 || fmIp == string.Empty)
            {
                error_code = SVCHK_OK;
            }
            else
            {
                error_code = SVCHK_ERR;
            }

            return error_code;
        }

        /// <summary>
        /// Face match Server数チェック
        /// </summary>
        /// <returns>正常:true　エラー:false</returns>
        public bool faceMatchServerNumberCheck(DataTable nodeTbl, ref string emsg)
        {
            bool reserve = false;

            // Counts NodeType 1 rows as face-match servers; with MAX_FMSERVER_NUM at 10, 9 servers
            // pass and 10 fail with resource message dmsg6103, and emsg is left unchanged on
            // success.
            DataRow[] wRows = nodeTbl.Select("NodeType=1");
            int ServerCount = wRows.Length;
            if (ServerCount < MAX_FMSERVER_NUM)
            {
                reserve = true;
            }
            else
            {
                emsg = Properties.Resources.dmsg6103;
            }

            return reserve;
        }


        /// <summary>
        /// Face match Camera数チェック(カメラユーティリティ)
        /// </summary>
        /// <returns>正常:true　エラー:false</returns>
        public bool faceMatchCameraNumberCHeck(DataTable cameraInfoTable, ref string emsg) 
        {
            bool reserve = false;

            return reserve;
        }


        /// <summary>
        /// Brokerに登録できるカメラ数のチェック
        /// </summary>
        /// <returns>正常:true　エラー:false</returns>
        public bool BrokerCameraNumberCHeck(DataTable cameraInfoTable, ref string emsg)
        {
            bool reserve = false;

            return reserve;
        }

        /// <summary>
        /// Blokerに設定できるカメラ数のチェック
        /// </summary>
        /// <returns>正常:true　エラー:false</returns>
        public bool RegistCameraNumberCheck(DataTable nodeTable, DataTable camTable, DataTable camLinkTable, string ipa, ref string emsg)
        {
            bool result = false;

            //Broker全体の設定カメラ数
            int intCammax = 0;
            // Every row of camTable counts toward the broker-wide total; 200 or more rows fail at
            // once with dmsg4228.
            foreach (DataRow r in camTable.Rows)
            {
                intCammax++;
            }

            if (intCammax >= MAX_ALLCAMERA_NUM)
            {
                emsg = Properties.Resources.dmsg4228;
                return result;
            }

            //ノードテーブルからIPAで紐付くサーバのAliveIDを調べる
            long i64AliveId = (long)(-1);
            // Only NodeType 1 rows are considered; the first whose IPA matches ipa supplies the
            // AliveID, and -1 marks that none matched.
            foreach (DataRow r in nodeTable.Rows)
            {
                Int16 wNodeType = (Int16)r["NodeType"];
                if (wNodeType != 1)
                {
                    //サーバのみ
                    continue;
                }
                string wIp = (string)r["IPA"];
                if (Utility.Instance.ipV4AddressSameCheck(wIp, ipa))
                {
                    i64AliveId = (long)r["AliveID"];
                    break;
                }
            }
            if (i64AliveId == (long)(-1))
            {
                // When no server matches, emsg joins two resource messages with a newline.
                emsg = Properties.Resources.dmsg4228 + Environment.NewLine + Properties.Resources.dmsg6021;
                return result;
            }

            //IPに該当するサーバに設定するカメラのテーブルからカウントする
            DataRow[] wRows = camTable.Select("AliveID=" + i64AliveId.ToString());
            // Counts the camTable rows whose AliveID equals the server's; with MAX_FMCAMERA_NUM at
            // 20, 19 rows pass and 20 fail.
            int intFmcammtx = wRows.Length;
            if (intFmcammtx >= MAX_FMCAMERA_NUM)
            {
                emsg = Properties.Resources.dmsg4228;
                return result;
            }

            result = true;
            return result;
        }
    }
}
