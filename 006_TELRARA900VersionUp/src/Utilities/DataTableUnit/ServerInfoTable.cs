///
/// @file ServerInfoTable.cs
/// @brief サーバー情報テーブルの操作に関する処理を提供するモジュールヘッダ
///        サーバー情報テーブルに対する各処理を提供します。
///
///------------------------------------------------------------------------------
/// 
using System;
using System.Collections.Generic;
using System.Windows;
using System.Diagnostics;
using System.Data;
using Npgsql;
using TELRARA900VersionUp.Utilities.DataBaseUnit;
using TELRARA900UtilityTool.Utility;
#if TELRARA900STARTUP
// Built into 004 too, where the tables are 004's MainWindow's.
using MainWindow = TELRARA900Startup.MainWindow;
#endif

namespace TELRARA900VersionUp.Utilities.DataTableUnit
{
    /// <summary>
    /// サーバー情報テーブル操作クラス
    /// </summary>
    /// 
    class ServerInfoTable
    {
        #region  Constant Value (Server Info Table)

        /// <summary> BasoicMsgポート番号 </summary>
        public const string SV_BASICMSG_IP = "basicMessageIp";
        /// <summary> Broker 管理ポート番号 </summary>
        public const string SV_BRK1MNG_IP = "brk1ManageIp";
        /// <summary> Broker 管理ポート番号 </summary>
        public const string SV_BRK1MNG_PORT = "brk1ManagePort";
        /// <summary> Broker 画像URI </summary>
        public const string SV_BRK1IMG_URI = "brk1ImageUri";
        /// <summary> Broker IPアドレス </summary>
        public const string SV_BRK1_IP = "brk1IpAddress";
        /// <summary> Broker MACアドレス </summary>
        public const string SV_BRK1_MAC = "brk1MacAddress";
        /// <summary> Broker ポート番号 </summary>
        public const string SV_BRK1_PORT = "brk1Port";
        /// <summary> Broker 管理ポート番号 </summary>
        public const string SV_BRK2MNG_IP = "brk2ManageIp";
        /// <summary> Broker 管理ポート番号 </summary>
        public const string SV_BRK2MNG_PORT = "brk2ManagePort";
        /// <summary> Broker 画像URI </summary>
        public const string SV_BRK2IMG_URI = "brk2ImageUri";
        /// <summary> Broker IPアドレス </summary>
        public const string SV_BRK2_IP = "brk2IpAddress";
        /// <summary> Broker MACアドレス </summary>
        public const string SV_BRK2_MAC = "brk2MacAddress";
        /// <summary> Broker ポート番号 </summary>
        public const string SV_BRK2_PORT = "brk2Port";
        /// <summary> サーバ画像URI </summary>
        public const string SV_IMG_URI = "imgUri";
        /// <summary> リアルタイムアラームIP </summary>
        public const string SV_RTALM_IP = "rtAlarmIp";
        /// <summary> ノード番号 </summary>
        public const string SV_NODENO = "nodeNo";
        /// <summary> PairFMIP </summary>
        public const string SV_PAIRFM_IP = "pairFmIp";
        /// <summary> サーバーIP </summary>
        public const string SV_SERVER_IP = "serverIp";
        /// <summary> サーバーMAC </summary>
        public const string SV_SERVER_MAC = "serverMac";
        /// <summary> サーバーID </summary>
        public const string SV_SERVER_ID = "serverId";

        /// <summary> 自発/応答ノード一覧テーブル(AliveId) </summary>
        public const string SV_ALIVE_ID  = "AliveId";
        /// <summary> 自発/応答ノード一覧テーブル(Node) </summary>
        public const string SV_NODE_TYPE = "Node";
        /// <summary> 自発/応答ノード一覧テーブル(NodeNo) </summary>
        public const string SV_NODE_NO   = "NodeNo";
        /// <summary> 自発/応答ノード一覧テーブル(IpAddress) </summary>
        public const string SV_IP_ADDRESS= "IpAddress";
        /// <summary> 自発/応答ノード一覧テーブル(PortNo) </summary>
        public const string SV_PORT_NO   = "PortNo";
        /// <summary> 自発/応答ノード一覧テーブル(MacAddress) </summary>
        public const string SV_MAC_ADDRESS = "MacAddress";

        #endregion

        #region  制御変数(Private Value)

        /// <summary> インスタンス </summary>
        private static ServerInfoTable instance;

        #endregion

        /// <summary>
        /// サーバー情報テーブルクラスのインスタンスを生成する
        /// </summary>
        public static ServerInfoTable Instance
        {
            // The first access creates the single shared instance and every later access returns
            // that same object. Creation takes no lock.
            get
            {
                if (instance == null)
                {
                    instance = new ServerInfoTable();
                }
                return instance;
            }
        }

        /// <summary>
        /// 渡されたDataTableにサーバー情報テーブルのカラムを設定する
        /// </summary>
        /// <param name="dt">DataTable</param>
        public void serverInfoTableRegist(DataTable dt)
        {
            dt.Columns.Add(SV_BASICMSG_IP, typeof(string));
            dt.Columns.Add(SV_BRK1MNG_IP, typeof(string));
            dt.Columns.Add(SV_BRK1MNG_PORT, typeof(string));
            dt.Columns.Add(SV_BRK1IMG_URI, typeof(string));
            dt.Columns.Add(SV_BRK1_IP, typeof(string));
            dt.Columns.Add(SV_BRK1_MAC, typeof(string));
            dt.Columns.Add(SV_BRK1_PORT, typeof(string));
            dt.Columns.Add(SV_BRK2MNG_IP, typeof(string));
            dt.Columns.Add(SV_BRK2MNG_PORT, typeof(string));
            dt.Columns.Add(SV_BRK2IMG_URI, typeof(string));
            dt.Columns.Add(SV_BRK2_IP, typeof(string));
            dt.Columns.Add(SV_BRK2_MAC, typeof(string));
            dt.Columns.Add(SV_BRK2_PORT, typeof(string));
            dt.Columns.Add(SV_IMG_URI, typeof(string));
            dt.Columns.Add(SV_RTALM_IP, typeof(string));
            dt.Columns.Add(SV_NODENO, typeof(string));
            dt.Columns.Add(SV_PAIRFM_IP, typeof(string));
            dt.Columns.Add(SV_SERVER_IP, typeof(string));
            dt.Columns.Add(SV_SERVER_MAC, typeof(string));
            dt.Columns.Add(SV_SERVER_ID, typeof(string));
        }

        /// <summary>
        /// 渡されたDataTableにサーバー情報テーブルを初期化する
        /// </summary>
        /// <param name="node">Broker/FM判定フラグ</param>
        public void serverInfoTableInit(short node)
        {
            // A node value of 0 selects the broker table. Any other value, not only 1, selects the
            // face-matching table.
            if (node == 0)
            {
                serverInfoTableInitsub(MainWindow.brkServerInfoTable);
            }
            else
            {
                serverInfoTableInitsub(MainWindow.fmServerInfoTable);
            }
        }

        /// <summary>
        /// 渡されたDataTableにサーバー情報テーブルを初期化する
        /// </summary>
        /// <param name="dTable">DataTable</param>
        private void serverInfoTableInitsub(DataTable dTable)
        {
            if (dTable != null)
            {
                try
                {
                    // Select() returns a separate array of the rows, so rows can be removed from
                    // dTable.Rows without changing the collection being walked. Removing rows
                    // while enumerating Rows directly would throw.
                    DataRow[] rows = dTable.Select();
                    Array.ForEach(rows, row => dTable.Rows.Remove(row));
                    rows = null;
                }
                catch (Exception ex)
                {
                    // Errors are only written to debug output, so the caller cannot tell whether
                    // the table was emptied. A null table is skipped without any message.
                    Debug.WriteLine("DataTable Remove Error.. " + ex.Message);
                }
            }
        }

        /// <summary>
        /// 渡されたデータ行にサーバー情報テーブルの初期化をする
        /// </summary>
        /// <param name="dr">データ行</param>
        public void serverInfoTableDataInit(DataRow dr)
        {
            // These defaults (20001 for management ports, 80 for service ports, loopback for the
            // pair address) match the values the update methods write later. A row that is never
            // updated still has usable port values.
            dr[SV_BASICMSG_IP] = string.Empty;
            dr[SV_BRK1MNG_IP] = string.Empty;
            dr[SV_BRK1MNG_PORT] = "20001";
            dr[SV_BRK1IMG_URI] = string.Empty;
            dr[SV_BRK1_IP] = string.Empty;
            dr[SV_BRK1_MAC] = string.Empty;
            dr[SV_BRK1_PORT] = "80";
            dr[SV_BRK2MNG_IP] = string.Empty;
            dr[SV_BRK2MNG_PORT] = "20001";
            dr[SV_BRK2IMG_URI] = string.Empty;
            dr[SV_BRK2_IP] = string.Empty;
            dr[SV_BRK2_MAC] = string.Empty;
            dr[SV_BRK2_PORT] = "80";
            dr[SV_IMG_URI] = string.Empty;
            dr[SV_RTALM_IP] = string.Empty;
            dr[SV_NODENO] = string.Empty;
            dr[SV_PAIRFM_IP] = "127.0.0.1";
            dr[SV_SERVER_IP] = string.Empty;
            dr[SV_SERVER_MAC] = string.Empty;
            dr[SV_SERVER_ID] = string.Empty;
        }

        /// <summary>
        /// 渡されたDataTableにサーバー情報テーブルのデータを追加する
        /// </summary>
        /// <param name="dt">DataTable</param>
        public void serverInfoTableAdd(DataTable dt)
        {
            // サーバー情報テーブル値セット
            DataRow newRow = dt.NewRow();
            // The row is filled with defaults before Rows.Add, so it never appears in the table
            // with unset columns.
            serverInfoTableDataInit(newRow);
            dt.Rows.Add(newRow);
        }

        /// <summary>
        /// 渡されたDataTableにサーバー情報をセットする
        /// </summary>
        /// <param name="brokerIp">Broker IPアドレス</param>
        /// <param name="brokerMac">Broker MACアドレス</param>
        /// <param name="faceIp">顔照合 IPアドレス</param>
        /// <param name="faceMac">顔照合 MACアドレス</param>
        /// <param name="iServerId">サーバーID</param>
        /// <param name="iNodeNo">ノード番号</param>
        /// <param name="dt">DataTable</param>
        /// <returns>true:正常 / false:異常</returns>
        private bool serverInfoTableSet(string brokerIp, string brokerMac, string faceIp, string faceMac, long iServerId, Int16 iNodeNo, DataTable dt)
        {
            bool result = false;
            try
            {
                // Only the first row is written, because the loop breaks at once. An empty table
                // leaves result false.
                foreach (DataRow dRow in dt.Rows)
                {
                    dRow[SV_BASICMSG_IP] = faceIp;
                    dRow[SV_BRK1MNG_IP] = brokerIp;
                    dRow[SV_BRK1MNG_PORT] = "20001";
                    dRow[SV_BRK1IMG_URI] = "http://" + brokerIp + ":80";
                    dRow[SV_BRK1_IP] = brokerIp;
                    dRow[SV_BRK1_MAC] = brokerMac;
                    dRow[SV_BRK1_PORT] = "80";
                    dRow[SV_BRK2MNG_IP] = brokerIp;
                    dRow[SV_BRK2MNG_PORT] = "20001";
                    dRow[SV_BRK2IMG_URI] = "http://" + brokerIp + ":80";
                    dRow[SV_BRK2_IP] = brokerIp;
                    dRow[SV_BRK2_MAC] = brokerMac;
                    dRow[SV_BRK2_PORT] = "80";
                    dRow[SV_IMG_URI] = "http://" + faceIp + ":80";
                    dRow[SV_RTALM_IP] = faceIp;
                    dRow[SV_NODENO] = iNodeNo.ToString();
                    dRow[SV_PAIRFM_IP] = "127.0.0.1";
                    dRow[SV_SERVER_IP] = faceIp;
                    dRow[SV_SERVER_MAC] = faceMac;
                    dRow[SV_SERVER_ID] = iServerId;
                    result = true;
                    break;
                }
            }
            catch (Exception ex)
            {

            }
            return result;
        }

        /// <summary>
        /// 渡されたDataTableにサーバー(Broker)情報をセットする
        /// </summary>
        /// <param name="brokerIp">Broker IPアドレス</param>
        /// <param name="brokerMac">Broker MACアドレス</param>
        /// <param name="faceIp">顔照合 IPアドレス</param>
        /// <param name="faceMac">顔照合 MACアドレス</param>
        /// <param name="iServerId">サーバーID</param>
        /// <param name="iNodeNo">ノード番号</param>
        /// <returns>true:正常 / false:異常</returns>
        public bool brokerServerInfoTableUpdate(string brokerIp, string brokerMac, string faceIp, string faceMac, long iServerId, Int16 iNodeNo)
        {
            bool result = false;
            try
            {
                // Only the first row of the broker table is written. The broker takes both broker
                // slots, and the server IP and MAC are the broker's own. An empty table returns
                // false and changes nothing.
                foreach (DataRow dRow in MainWindow.brkServerInfoTable.Rows)
                {
                    dRow[SV_BASICMSG_IP] = brokerIp;
                    dRow[SV_BRK1MNG_IP] = brokerIp;
                    dRow[SV_BRK1MNG_PORT] = "20001";
                    dRow[SV_BRK1IMG_URI] = "http://" + brokerIp + ":80";
                    dRow[SV_BRK1_IP] = brokerIp;
                    dRow[SV_BRK1_MAC] = brokerMac;
                    dRow[SV_BRK1_PORT] = "80";
                    dRow[SV_BRK2MNG_IP] = brokerIp;
                    dRow[SV_BRK2MNG_PORT] = "20001";
                    dRow[SV_BRK2IMG_URI] = "http://" + brokerIp + ":80";
                    dRow[SV_BRK2_IP] = brokerIp;
                    dRow[SV_BRK2_MAC] = brokerMac;
                    dRow[SV_BRK2_PORT] = "80";
                    dRow[SV_IMG_URI] = "http://" + brokerIp + ":80";
                    // The broker row leaves the real-time alarm address empty. The face-matching
                    // row sets it to the face IP.
                    dRow[SV_RTALM_IP] = string.Empty;
                    dRow[SV_NODENO] = iNodeNo.ToString();
                    dRow[SV_PAIRFM_IP] = "127.0.0.1";
                    dRow[SV_SERVER_IP] = brokerIp;
                    dRow[SV_SERVER_MAC] = brokerMac;
                    dRow[SV_SERVER_ID] = iServerId.ToString();
                    result = true;
                    break;
                }
            }
            catch (Exception ex)
            {

            }
            return result;
        }

        /// <summary>
        /// 渡されたDataTableにサーバー(Face)情報をセットする
        /// </summary>
        /// <param name="brokerIp">Broker IPアドレス</param>
        /// <param name="brokerMac">Broker MACアドレス</param>
        /// <param name="faceIp">顔照合 IPアドレス</param>
        /// <param name="faceMac">顔照合 MACアドレス</param>
        /// <param name="iServerId">サーバーID</param>
        /// <param name="iNodeNo">ノード番号</param>
        /// <returns>true:正常 / false:異常</returns>
        public bool faceServerInfoTableUpdate(string brokerIp, string brokerMac, string faceIp, string faceMac, long iServerId, Int16 iNodeNo)
        {
            bool result = false;
            try
            {
                    // Only the first row of the face-matching table is written. An empty table
                    // returns false.
                    foreach (DataRow dRow in MainWindow.fmServerInfoTable.Rows)
                {
                    dRow[SV_BASICMSG_IP] = faceIp;
                    dRow[SV_BRK1MNG_IP] = brokerIp;
                    dRow[SV_BRK1MNG_PORT] = "20001";
                    dRow[SV_BRK1IMG_URI] = "http://" + brokerIp + ":80";
                    dRow[SV_BRK1_IP] = brokerIp;
                    dRow[SV_BRK1_MAC] = brokerMac;
                    dRow[SV_BRK1_PORT] = "80";
                    // Broker slot 2 is filled with fixed loopback values here rather than a second
                    // broker. Only slot 1 carries the real broker address.
                    dRow[SV_BRK2MNG_IP] = "127.0.0.1";
                    dRow[SV_BRK2MNG_PORT] = "20001";
                    dRow[SV_BRK2IMG_URI] = "http://127.0.0.1:80";
                    dRow[SV_BRK2_IP] = "127.0.0.1";
                    dRow[SV_BRK2_MAC] = "112233445566";
                    dRow[SV_BRK2_PORT] = "80";
                    dRow[SV_IMG_URI] = "http://" + faceIp + ":80";
                    dRow[SV_RTALM_IP] = faceIp;
                    dRow[SV_NODENO] = iNodeNo.ToString();
                    dRow[SV_PAIRFM_IP] = "127.0.0.1";
                    dRow[SV_SERVER_IP] = faceIp;
                    dRow[SV_SERVER_MAC] = faceMac;
                    dRow[SV_SERVER_ID] = iServerId.ToString();
                    result = true;
                    break;
                }
            }
            catch (Exception ex)
            {

            }
            return result;
        }


        /// <summary>
        /// サーバー情報テーブルのパラメータ情報をDBに反映させる
        /// </summary>
        /// <param name="connIp">DB接続用IPアドレス</param>
        /// <param name="node">Broker/FM判定フラグ</param>
        /// <returns>true:正常 / false:異常</returns>
        public bool serverInfoUpdateToDB(string connIp, short node)
        {
            bool result = false;
            // The same 0 / non-zero rule as serverInfoTableInit decides which table and which
            // database routine are used.
            if (node == 0)
            {
                result = brokerServerInfoUpdateToDB(connIp, MainWindow.brkServerInfoTable);
            }
            else
            {
                result = faceServerInfoUpdateToDB(connIp, MainWindow.fmServerInfoTable);
            }
            return result;
        }

        /// <summary>
        /// サーバー情報テーブル(Broker)のパラメータ情報をDBに反映させる
        /// </summary>
        /// <param name="connIp">DB接続用IPアドレス</param>
        /// <param name="serverTable">サーバー一覧テーブル</param>
        /// <returns>true:正常 / false:異常</returns>
        public bool brokerServerInfoUpdateToDB(string connIp, DataTable serverTable)
        {
            bool result = false;
            string brokerIp = string.Empty;
            string brokerMac = string.Empty;
            string faceIp = string.Empty;
            string faceMac = string.Empty;
            string iServerId = string.Empty;
            string iNodeNo = string.Empty;
            string brkManagePort = string.Empty;
            string brkServicePort = string.Empty;
            try
            {
                // Every column is read by a string cast. A DBNull or a missing column throws, and
                // the empty catch leaves result false, so the database write is skipped.
                foreach (DataRow dRow in serverTable.Rows)
                {
                    // On a broker row, the server IP and MAC are passed both as the broker values
                    // and as the face values.
                    brokerIp = (string)dRow[SV_SERVER_IP];
                    brokerMac = (string)dRow[SV_SERVER_MAC];
                    faceIp = (string)dRow[SV_SERVER_IP];
                    faceMac = (string)dRow[SV_SERVER_MAC];
                    iServerId = (string)dRow[SV_SERVER_ID];
                    iNodeNo = (string)dRow[SV_NODE_NO];
                    brkManagePort = (string)dRow[SV_BRK1MNG_PORT];
                    brkServicePort = (string)dRow[SV_BRK1_PORT];
                    result = true;
                    break;
                }
            }
            catch (Exception ex)
            {

            }
            // The database is written only after every value has been read from the first row
            // without error.
            if (result)
            {
                result = DbServerInfo.Instance.parameterInfoUpdateForBroker(connIp, brokerIp, brokerMac, faceIp, faceMac, iServerId, iNodeNo, brkManagePort, brkServicePort);
            }
            return result;
        }

        /// <summary>
        /// サーバー情報テーブル(FM)のパラメータ情報をDBに反映させる
        /// </summary>
        /// <param name="connIp">DB接続用IPアドレス</param>
        /// <param name="serverTable">サーバー一覧テーブル</param>
        /// <returns>true:正常 / false:異常</returns>
        public bool faceServerInfoUpdateToDB(string connIp, DataTable serverTable)
        {
            bool result = false;
            string brokerIp = string.Empty;
            string brokerMac = string.Empty;
            string faceIp = string.Empty;
            string faceMac = string.Empty;
            string iServerId = string.Empty;
            string iNodeNo = string.Empty;
            string brkManagePort = string.Empty;
            string brkServicePort = string.Empty;
            try
            {
                foreach (DataRow dRow in serverTable.Rows)
                {
                    // On a face-matching row, the broker values come from broker slot 1 and the
                    // face values come from the server columns.
                    brokerIp = (string)dRow[SV_BRK1_IP];
                    brokerMac = (string)dRow[SV_BRK1_MAC];
                    faceIp = (string)dRow[SV_SERVER_IP];
                    faceMac = (string)dRow[SV_SERVER_MAC];
                    iServerId = (string)dRow[SV_SERVER_ID];
                    iNodeNo = (string)dRow[SV_NODE_NO];
                    brkManagePort = (string)dRow[SV_BRK1MNG_PORT];
                    brkServicePort = (string)dRow[SV_BRK1_PORT];
                    result = true;
                    break;
                }
            }
            catch (Exception ex)
            {

            }
            if (result)
            {
                result = DbServerInfo.Instance.parameterInfoUpdateForFaceMatch(connIp, brokerIp, brokerMac, faceIp, faceMac, iServerId, iNodeNo, brkManagePort, brkServicePort);
            }
            return result;
        }
        #region   自発/応答ノード一覧初期化設定関連

        /// <summary>
        /// 渡されたDataTableに対して、自発/応答ノード一覧テーブルのカラムを設定する
        /// </summary>
        /// <param name="dt">DataTable</param>
        public void nodeTableRegist(DataTable dt)
        {
            // SP-B10-45DS9-106_①Ver 監視画面のリアルタイム処理用通知範囲拡大
            dt.Columns.Add(SV_ALIVE_ID, typeof(long));
            // The column types (long, short, short) must match the casts used in the readers
            // below. Changing a type here breaks them with InvalidCastException.
            dt.Columns.Add(SV_NODE_TYPE, typeof(short));
            dt.Columns.Add(SV_NODE_NO, typeof(short));
            dt.Columns.Add(SV_IP_ADDRESS, typeof(string));
            dt.Columns.Add(SV_PORT_NO, typeof(string));
            // Calling this twice on the same table throws DuplicateNameException. Callers that
            // need a copy use Clone(), which already carries these columns.
            dt.Columns.Add(SV_MAC_ADDRESS, typeof(string));

            // 初期化
            nodeTableInit(dt);
        }

        /// <summary>
        /// 渡されたDataTableに対して、自発/応答ノード一覧テーブルを初期化する
        /// </summary>
        /// <param name="dt">DataTable</param>
        public void nodeTableInit(DataTable dt)
        {
            if (dt != null)
            {
                try
                {
                    // This takes a snapshot with Select() first, for the same reason as
                    // serverInfoTableInitsub: rows cannot be removed while Rows is being
                    // enumerated.
                    DataRow[] rows = dt.Select();
                    Array.ForEach(rows, row => dt.Rows.Remove(row));
                    rows = null;
                }
                catch (Exception ex)
                {
                    Debug.WriteLine("DataTable Remove Error.. " + ex.Message);
                }
            }
        }

        /// <summary>
        /// 渡されたデータ行に自発/応答ノード一覧テーブルの初期化をする
        /// </summary>
        /// <param name="dr">データ行</param>
        public void nodeTableDataInit(DataRow dr)
        {
        }
        /// <summary>
        /// 渡されたDataTableに対して、MACアドレスを元に自発/応答ノード一覧テーブルの値をセットする
        /// </summary>
        /// <param name="mac">MACアドレス</param>
        /// <param name="dtTemp">参照テーブル</param>
        /// <param name="dt">DataTable</param>
        /// <returns>true:正常終了 / false:異常発生</returns>
        private bool nodeTableSetByMac(string mac, DataTable dtTemp, ref DataTable dt)
        {
            bool result = true;
            string chkIp;
            string dbNo;
            NpgsqlConnection dbCon = null;
            string macAddress = string.Empty;
            string ipAddress;
            string portNo;
            short type;
            short nodeNo;
            foreach (DataRow dRow in dtTemp.Rows)
            {
                // ノード情報取得
                chkIp = (string)dRow[SV_IP_ADDRESS];
                dbNo = "BRK";
                // Node type 0 reads from the "BRK" database. Any other type reads from "OMM".
                if (0 != (short)dRow[SV_NODE_TYPE])
                {
                    dbNo = "OMM";
                }
                dbCon = null;
                macAddress = string.Empty;
                // Rows whose database cannot be reached or returns no MAC are skipped. They do not
                // change the result, which stays true.
                if (DbConnect.Instance.ConnectPostgre(chkIp, dbNo, ref dbCon))
                {
                    if (DbServerInfo.Instance.macAddressGetFromDb(dbCon, ref macAddress))
                    {
                        // The MAC is compared as an exact, case-sensitive string. A difference
                        // only in letter case or separators counts as a mismatch.
                        if (mac == macAddress)
                        {
                            // 自発/応答ノード一覧テーブルにセットする
                            ipAddress = (string)dRow[SV_IP_ADDRESS];
                            portNo = (string)dRow[SV_PORT_NO];
                            type = (short)dRow[SV_NODE_TYPE];
                            nodeNo = (short)dRow[SV_NODE_NO];
                            DataRow dRowNode = dt.NewRow();
                            dRowNode[SV_IP_ADDRESS] = ipAddress;
                            dRowNode[SV_PORT_NO] = portNo;
                            dRowNode[SV_NODE_TYPE] = type; 
                            dRowNode[SV_NODE_NO] = nodeNo;
                            dRowNode[SV_MAC_ADDRESS] = mac;
                            dRowNode[SV_ALIVE_ID] = dRow[SV_ALIVE_ID];
                            // Every row in dtTemp whose MAC matches is added, so duplicates in the
                            // source give duplicate rows here.
                            dt.Rows.Add(dRowNode);
                        }
                    }
                    DbConnect.Instance.ClosePostgre(dbCon);
                }
            }
            return result;
        }
        /// <summary>
        /// 渡されたDataTableに対して、IPアドレスを元に自発/応答ノード一覧テーブルの値をセットする
        /// </summary>
        /// <param name="checkIp">IPアドレス</param>
        /// <param name="dtTemp">参照テーブル</param>
        /// <param name="dt">DataTable</param>
        /// <returns>true:正常終了 / false:異常発生</returns>
        private bool nodeTableSetByIp(string checkIp, DataTable dtTemp, ref DataTable dt)
        {
            bool result = true;
            string chkIp;
            string dbNo;
            NpgsqlConnection dbCon = null;
            string macAddress = string.Empty;
            long aliveId;
            string ipAddress;
            string portNo;
            short type;
            short nodeNo;
            foreach (DataRow dRow in dtTemp.Rows)
            {
                chkIp = (string)dRow[SV_IP_ADDRESS];
                // Only rows whose address matches checkIp are looked up in their own database.
                // Every matching row is added.
                if (Utility.Instance.ipV4AddressSameCheck(checkIp, chkIp))
                {
                    // ノード情報取得
                    dbNo = "BRK";
                    if (0 != (short)dRow[SV_NODE_TYPE])
                    {
                        dbNo = "OMM";
                    }
                    dbCon = null;
                    macAddress = string.Empty;
                    if (DbConnect.Instance.ConnectPostgre(chkIp, dbNo, ref dbCon))
                    {
                        if (DbServerInfo.Instance.macAddressGetFromDb(dbCon, ref macAddress))
                        {
                            // 自発/応答ノード一覧テーブルにセットする
                            aliveId = (long)dRow[SV_ALIVE_ID];
                            ipAddress = (string)dRow[SV_IP_ADDRESS];
                            portNo = (string)dRow[SV_PORT_NO];
                            type = (short)dRow[SV_NODE_TYPE];
                            nodeNo = (short)dRow[SV_NODE_NO];
                            // SP-B10-45DS9-106_①Ver 監視画面のリアルタイム処理用通知範囲拡大
                            DataRow dRowNode = dt.NewRow();
                            dRowNode[SV_ALIVE_ID] = aliveId;                           
                            dRowNode[SV_IP_ADDRESS] = ipAddress;
                            dRowNode[SV_PORT_NO] = portNo;
                            dRowNode[SV_NODE_TYPE] = type;
                            dRowNode[SV_NODE_NO] = nodeNo;
                            // The MAC stored here is the one read from the node's own database,
                            // not one passed in by the caller.
                            dRowNode[SV_MAC_ADDRESS] = macAddress;
                            dt.Rows.Add(dRowNode);
                        }
                        DbConnect.Instance.ClosePostgre(dbCon);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 渡されたDataTableに対して、自発/応答ノード一覧テーブルの値をセットする
        /// </summary>
        /// <param name="dbIpa">DB収集ノードIP</param>
        /// <param name="dt">DataTable</param>
        /// <returns>true:正常終了 / false:異常発生</returns>
        public bool nodeTableSetFromDb(string dbIpa, ref DataTable dt)
        {
            bool result = false;
            string dbNode = "BRK";
            NpgsqlConnection dbCon = null;
            NpgsqlDataReader dbRdr = null;
            // SP-B10-45DS9-106_①Ver 監視画面のリアルタイム処理用通知範囲拡大
            long aliveId;
            string ipAddress;
            string portNo;
            short type;
            short node;
            // Only the node list from the "BRK" database at dbIpa is read. If the connection
            // fails, the method returns false and dt is unchanged.
            if (DbConnect.Instance.ConnectPostgre(dbIpa, dbNode, ref dbCon))
            {
                if (DbServerInfo.Instance.aliveMonitoringInfoGet(dbCon, ref dbRdr))
                {
                    while (dbRdr.Read())
                    {
                        // The reader columns are read by position. The query must return alive id
                        // (long), IP, port, node type (short) and node number (short) in that
                        // order. Any other type throws InvalidCastException.
                        aliveId = (long)dbRdr[0];
                        ipAddress = (string)dbRdr[1];
                        portNo = (string)dbRdr[2];
                        type = (short)dbRdr[3];
                        node = (short)dbRdr[4];
                        // SP-B10-45DS9-106_①Ver 監視画面のリアルタイム処理用通知範囲拡大
                        DataRow dRow = dt.NewRow();
                        dRow[SV_ALIVE_ID] = aliveId;
                        dRow[SV_IP_ADDRESS] = ipAddress;
                        dRow[SV_PORT_NO] = portNo;
                        dRow[SV_NODE_TYPE] = type;
                        dRow[SV_NODE_NO] = node;
                        // The MAC is left empty here. The ByMac and ByIp variants fill it in from
                        // each node's own database.
                        dRow[SV_MAC_ADDRESS] = string.Empty;
                        dt.Rows.Add(dRow);
                    }
                    // The result is true even when no rows are returned. Callers treat an empty
                    // list as success.
                    result = true;
                }
                // The connection is closed only when it was opened.
                DbConnect.Instance.ClosePostgre(dbCon);
            }
            return result;
        }

        /// <summary>
        /// MACアドレスを元に渡されたDataTableに対して、自発/応答ノード一覧テーブルの値をセットする
        /// </summary>
        /// <param name="masterFlag">マシンステータスフラグ</param>
        /// <param name="dbIpa">DB収集ノードIP</param>
        /// <param name="mac">MACアドレス</param>
        /// <param name="dt">DataTable</param>
        /// <returns>true:正常終了 / false:異常発生</returns>
        public bool nodeTableSetFromDbByMac(bool masterFlag, string dbIpa, string mac, ref DataTable dt)
        {
            // 結果用テンポラリ
            bool result = false;
            // 取得データ用テンポラリ作成
            DataTable dtTemp = new DataTable();
            // dtTemp gets dt's schema but none of its rows, so the nodes read from the database
            // stay apart from dt. Only the filtered rows are added to dt.
            dtTemp = dt.Clone();
            // The result reflects only the read of the node list. The result of the per-node MAC
            // filtering is ignored.
            if (nodeTableSetFromDb(dbIpa, ref dtTemp))
            {
                // 返された値を分析して自発/応答ノード一覧テーブルにセットする
                nodeTableSetByMac(mac, dtTemp, ref dt);
                // 結果セット
                result = true;  // 正常終了
            }
            return result;
        }

        /// <summary>
        /// IPアドレスを元に渡されたDataTableに対して、自発/応答ノード一覧テーブルの値をセットする
        /// </summary>
        /// <param name="masterFlag">マシンステータスフラグ</param>
        /// <param name="dbIpa">DB収集ノードIP</param>
        /// <param name="ipa">IPアドレス</param>
        /// <param name="dt">DataTable</param>
        /// <returns>true:正常終了 / false:異常発生</returns>
        public bool nodeTableSetFromDbByIp(bool masterFlag, string dbIpa, string ipa, ref DataTable dt)
        {
            // 結果用テンポラリ
            bool result = false;
            // 取得データ用テンポラリ作成
            DataTable dtTemp = new DataTable();
            // This uses the same temporary-copy pattern as the MAC variant, so only rows matching
            // ipa are added to dt.
            dtTemp = dt.Clone();
            if (nodeTableSetFromDb(dbIpa, ref dtTemp))
            {
                // 返された値を分析して自発/応答ノード一覧テーブルにセットする
                nodeTableSetByIp(ipa, dtTemp, ref dt);
                // 結果セット
                result = true;  // 正常終了
            }
            return result;
        }

        /// <summary>
        /// 渡された自発/応答ノード一覧テーブルに対して、Broker構築用ノード登録済み判定を返却する
        /// </summary>
        /// <param name="dt">DataTable</param>
        /// <param name="aid">Alive_ID</param>
        /// <returns>true:登録済み / false:未登録</returns>
        public bool brokerNodeExistCheck(DataTable dt, ref long aid)
        {
            bool result = false;
            foreach (DataRow dr in dt.Rows)
            {
                // The first row with node type 0 (broker) wins. When there is none, aid keeps the
                // value the caller passed in.
                if ((short)dr[SV_NODE_TYPE] == 0)
                {
                    aid = (long)dr[SV_ALIVE_ID];
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// 渡された自発/応答ノード一覧テーブルに対して、顔照合用空きノード番号を返却する
        /// 空きが無い場合には、最大値+1を返却する
        /// </summary>
        /// <param name="nodeTable">自発/応答ノード一覧テーブル</param>
        /// <param name="nodeNo">採番したノード番号</param>
        /// <returns>true:採番成功 / false:採番失敗</returns>
        public bool fmNodeNoReserve(DataTable nodeTable, ref Int16 nodeNo)
        {
            // The number is chosen in this order: 1 when there are no face nodes, then one below
            // the smallest number, then the lowest gap, then the largest number plus one.
            // Examples: used numbers 2,3,5 give 1; used 1,2,4 give 3; used 1,2,3 give 4.
            bool result = false;
            Int16 rsvNo = -1;
            Int16 minNodeNo = -1;
            Int16 maxNodeNo = -1;
            DataRow[] rows = null;
            string strWhere = string.Empty;
            DataTable nodeTableTemp = new DataTable();

            nodeTableTemp = nodeTable.Clone();

            // 顔照合ノードのみ抽出
            strWhere = "Node = 1";
            // The filter text depends on the node-type column being named "Node". Renaming
            // SV_NODE_TYPE requires changing it too.
            rows = nodeTable.Select(strWhere);

            foreach (var dr in rows)
            {
                DataRow drTbl = nodeTableTemp.NewRow();

                long aliveId = (long)dr[SV_ALIVE_ID];
                Int16 nodeType = (Int16)dr[SV_NODE_TYPE];
                Int16 nodeNum = (Int16)dr[SV_NODE_NO];
                string ip = (string)dr[SV_IP_ADDRESS];

                drTbl[SV_ALIVE_ID] = aliveId;
                drTbl[SV_NODE_TYPE] = nodeType;
                drTbl[SV_NODE_NO] = nodeNum;
                drTbl[SV_IP_ADDRESS] = ip;

                nodeTableTemp.Rows.Add(drTbl);
            }
            // With no face-matching nodes yet, this is a first build and number 1 is returned.
            if (rows.Length <= 0)
            {
                // 0の場合は初回構築が行われる為、構築用NodeNo:1を返却する
                nodeNo = (Int16)1;
                return true;
            }

            // 抽出データからNodeNo最大値取得
            strWhere = "NodeNo = MAX(NodeNo)";
            // MAX() in a DataTable filter is evaluated over the whole table. Several rows may
            // match, but they all carry the same value.
            rows = nodeTableTemp.Select(strWhere);
            foreach (var dr in rows)
            {
                maxNodeNo = (Int16)dr[SV_NODE_NO];
            }

            // 抽出データからNodeNo最小値取得
            strWhere = "NodeNo = MIN(NodeNo)";
            rows = nodeTableTemp.Select(strWhere);
            foreach (var dr in rows)
            {
                minNodeNo = (Int16)dr[SV_NODE_NO];
            }

            // NodeNo空き番確認(NodeNo:1が欠番の場合)
            if (minNodeNo > 1)
            {
                // When the smallest number is above 1, the number just below it is returned. For
                // example, a smallest number of 4 gives 3, not 1.
                rsvNo = (Int16)(minNodeNo - 1);
                nodeNo = rsvNo;
                return true;
            }

            // NodeNo空き番確認(最小値と最大値の間に欠番が存在する場合)
            rsvNo = (Int16)(minNodeNo + 1);
            // Each number between the minimum and the maximum is checked in turn, and the first
            // unused one is returned.
            while (rsvNo < maxNodeNo)
            {
                strWhere = "NodeNo = " + rsvNo.ToString();
                rows = nodeTableTemp.Select(strWhere);
                if (rows.Length > 0)
                {
                    // 該当ノード番号が使用中なので予約不可
                }
                else
                {
                    // 取得結果が0(見つからない)を満たすので予約可能
                    nodeNo = rsvNo;
                    result = true;
                    return true;
                }
                rsvNo += 1;
            }

            // NodeNo空き番確認(欠番が無ければ最大値+1を採番)
            rsvNo = (Int16)(maxNodeNo + 1);
            // When the largest number is 32767, adding 1 wraps to a negative Int16. This check
            // then fails, so the method returns false and nodeNo is unchanged.
            if (rsvNo > 0)
            {
                nodeNo = rsvNo;
                return true;
            }

            return result;
        }

        /// <summary>
        /// 渡された自発/応答ノード一覧テーブルに対して、顔照合の多重接続チェック
        /// </summary>
        /// <param name="nodeTable">自発/応答ノード一覧テーブル</param>
        /// <param name="faceIp">顔照合 IPアドレス</param>
        /// <returns>true:未登録 / false:登録済み</returns>
        public bool fmNodeIpCheck(DataTable nodeTable, string faceIp)
        {
            bool result = true;
            DataRow[] rows = null;
            string strWhere = string.Empty;

            // 顔照合ノードのみ抽出
            strWhere = "Node = 1";
            // Only face-matching nodes (Node = 1) are compared, so a broker at the same address
            // does not count.
            rows = nodeTable.Select(strWhere);

            foreach (var dr in rows)
            {
                long aliveId = (long)dr[SV_ALIVE_ID];
                Int16 nodeType = (Int16)dr[SV_NODE_TYPE];
                Int16 nodeNum = (Int16)dr[SV_NODE_NO];
                string ip = (string)dr[SV_IP_ADDRESS];
                // The first face node at the same IPv4 address makes the result false, meaning it
                // is already registered.
                if (Utility.Instance.ipV4AddressSameCheck(ip, faceIp))
                {
                    result = false;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// 顔照合のノード番号を取得する(常にfalseを返却する)
        /// </summary>
        /// <param name="dtable">DataTable</param>
        /// <param name="faceIp">FM IPアドレス</param>
        /// <param name="iNodeNo">NodeNo</param>
        /// <returns>false</returns>
        public bool fmNodeNoGet(DataTable dtable, string faceIp, ref Int16 iNodeNo)
        {
            // This always returns false and never changes iNodeNo.
            bool result = false;
            return result;
        }
        #endregion

    }
}
