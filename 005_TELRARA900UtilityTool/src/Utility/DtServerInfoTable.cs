/*
 * Builds and fills two in-memory DataTables. The first is a server settings table of twenty string
 * columns describing broker and face server addresses. The second is a node table listing
 * monitored nodes with their alive id, type, number, IP, port and MAC. The update and database
 * push methods work only on the first row, so a row must exist before they can return true;
 * serverInfoTableAdd makes one with defaults. Node rows come from a database's alive-monitoring
 * query and can be filtered by MAC or IP, which opens a PostgreSQL connection to each candidate
 * node. fmNodeNoReserve then picks a free face-matching node number from a loaded node table.
 */
using System;
using System.Data;
using Npgsql;

namespace TELRARA900UtilityTool.Utility
{
    /// <summary>
    /// Has no per-instance data besides the static singleton; every table is passed in by the
    /// caller, so the instance only gives shared access to these helpers.
    /// </summary>
    internal class DtServerInfoTable
    {
        #region Server Info Table Column Max Lengh Define
        /// <summary>
        /// Column names of the server settings table. serverInfoTableRegist creates every one of
        /// them as a string column, so ports, node number and server id are stored as text.
        /// </summary>
        public const string SV_BASICMSG_IP = "basicMessageIp";
        public const string SV_BRK1MNG_IP = "brk1ManageIp";
        public const string SV_BRK1MNG_PORT = "brk1ManagePort";
        public const string SV_BRK1IMG_URI = "brk1ImageUri";
        public const string SV_BRK1_IP = "brk1IpAddress";
        public const string SV_BRK1_MAC = "brk1MacAddress";
        public const string SV_BRK1_PORT = "brk1Port";
        public const string SV_BRK2MNG_IP = "brk2ManageIp";
        public const string SV_BRK2MNG_PORT = "brk2ManagePort";
        public const string SV_BRK2IMG_URI = "brk2ImageUri";
        public const string SV_BRK2_IP = "brk2IpAddress";
        public const string SV_BRK2_MAC = "brk2MacAddress";
        public const string SV_BRK2_PORT = "brk2Port";
        public const string SV_IMG_URI = "imgUri";
        public const string SV_RTALM_IP = "rtAlarmIp";
        public const string SV_NODENO = "nodeNo";
        public const string SV_PAIRFM_IP = "pairFmIp";
        public const string SV_SERVER_IP = "serverIp";
        public const string SV_SERVER_MAC = "serverMac";
        public const string SV_SERVER_ID = "serverId";
        #endregion

        #region Node Table Column Max Lengh Define
        /// <summary>
        /// Column names of the node table. The Node column holds the node type, where 0 marks a
        /// broker. The MAC and IP filters connect as OMM for any nonzero type, and fmNodeNoReserve
        /// treats 1 as face matching.
        /// </summary>
        public const string SV_ALIVE_ID = "AliveId";
        public const string SV_NODE_TYPE = "Node";
        public const string SV_NODE_NO = "NodeNo";
        public const string SV_IP_ADDRESS = "IpAddress";
        public const string SV_PORT_NO = "PortNo";
        public const string SV_MAC_ADDRESS = "MacAddress";
        #endregion

        private static DtServerInfoTable instance = null;
        /// <summary>
        /// Created on the first read of Instance and reused for every later call.
        /// </summary>
        public static DtServerInfoTable Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DtServerInfoTable();
                }
                return (instance);
            }
        }
        
        /// <summary>
        /// Adds the columns in the numbered order below. Calling it twice on the same table throws,
        /// because DataColumnCollection.Add rejects a name that already exists.
        /// </summary>
        public void serverInfoTableRegist(DataTable dt)
        {
            //0.BasicMsg Ip
            dt.Columns.Add(SV_BASICMSG_IP, typeof(string));
            //1.BROKER1 관리 IP
            dt.Columns.Add(SV_BRK1MNG_IP, typeof(string));
            //2.BROKER1 관리 PORT
            dt.Columns.Add(SV_BRK1MNG_PORT, typeof(string));
            //3.BROKER1 이미지 URI
            dt.Columns.Add(SV_BRK1IMG_URI, typeof(string));
            //4.BROKER1 IP ADRESS
            dt.Columns.Add(SV_BRK1_IP, typeof(string));
            //5.BROKER1 MAC ADRESS
            dt.Columns.Add(SV_BRK1_MAC, typeof(string));
            //6.BROKER1 PORT
            dt.Columns.Add(SV_BRK1_PORT, typeof(string));
            //7.BROKER2 관리 IP
            dt.Columns.Add(SV_BRK2MNG_IP, typeof(string));
            //8.BROKER2 관리 PORT
            dt.Columns.Add(SV_BRK2MNG_PORT, typeof(string));
            //9.BROKER2 이미지 URI
            dt.Columns.Add(SV_BRK2IMG_URI, typeof(string));
            //10.BROKER2 IP ADRESS
            dt.Columns.Add(SV_BRK2_IP, typeof(string));
            //11.BROKER2 MAC ADRESS
            dt.Columns.Add(SV_BRK2_MAC, typeof(string));
            //12.BROKER2 PORT
            dt.Columns.Add(SV_BRK2_PORT, typeof(string));
            //13.EVT SERVER 이미지 URI
            dt.Columns.Add(SV_IMG_URI, typeof(string));
            //14.EVT SERVER 실시간 입장알람 notify IP
            dt.Columns.Add(SV_RTALM_IP, typeof(string));
            //15.노드번호
            dt.Columns.Add(SV_NODENO, typeof(string));
            //16.페어매칭 IP
            dt.Columns.Add(SV_PAIRFM_IP, typeof(string));
            //17.페이스 서버 통신 IP
            dt.Columns.Add(SV_SERVER_IP, typeof(string));
            //18.페이스 서버 맥어드레스
            dt.Columns.Add(SV_SERVER_MAC, typeof(string));
           //19.페이스 서버 아이디
            dt.Columns.Add(SV_SERVER_ID, typeof(string));
        }

        //서버 정보 table 초기화
        private void serverInfoTableInit(DataTable dTable)
        {
            if (dTable != null)
            {
                try
                {
                    // Select with no filter returns an array of the rows, so removing each one
                    // from Rows does not alter the collection being enumerated. Any exception is
                    // swallowed.
                    DataRow[] dataRows = dTable.Select();
                    Array.ForEach(dataRows, row => dTable.Rows.Remove(row));
                }
                catch (Exception)
                {
                }
            }
        }


        //서버 정보 table의 row 초기화
        public void serverInfoTableDataInit(DataRow dr)
        {
            // Default values: most fields are empty, management ports are 20001, broker ports are
            // 80 and pair matching points to loopback. The broker and face update methods later
            // overwrite every one of these columns.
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

        //서버 정보 table data 추가
        public void serverInfoTableAdd(DataTable dt)
        {
            // NewRow gives a row with this table's schema. The columns from serverInfoTableRegist
            // must already exist, or the named assignments in serverInfoTableDataInit throw.
            DataRow dr = dt.NewRow();

            serverInfoTableDataInit(dr);
            dt.Rows.Add(dr);
        }

        //서버 정보 table data 설정
        private bool serverInfoTableSet(string brokerIp, string brokerMac, string faceIp, string faceMac, long iServerId, short iNodeNo, DataTable dt)
        {
            // Writes face and broker values into the first row only. It uses faceIp for the
            // BasicMsg, event image, alarm and server fields, and brokerIp for both broker slots.
            bool bRet = false;

            try
            {

                foreach (DataRow dRow in dt.Rows)
                {
                    //0.BasicMsg Ip
                    dRow[SV_BASICMSG_IP] = faceIp;
                    //1.BROKER1 관리 IP
                    dRow[SV_BRK1MNG_IP] = brokerIp;
                    //2.BROKER1 관리 PORT
                    dRow[SV_BRK1MNG_PORT] = "20001";
                    //3.BROKER1 이미지 URI
                    dRow[SV_BRK1IMG_URI] = "http://" + brokerIp + ":80";
                    //4.BROKER1 IP ADRESS
                    dRow[SV_BRK1_IP] = brokerIp;
                    //5.BROKER1 MAC ADRESS
                    dRow[SV_BRK1_MAC] = brokerMac;
                    //6.BROKER1 PORT
                    dRow[SV_BRK1_PORT] = "80";
                    //7.BROKER2 관리 IP
                    dRow[SV_BRK2MNG_IP] = brokerIp;
                    //8.BROKER2 관리 PORT
                    dRow[SV_BRK2MNG_PORT] = "20001";
                    //9.BROKER2 이미지 URI
                    dRow[SV_BRK2IMG_URI] = "http://" + brokerIp + ":80";
                    //10.BROKER2 IP ADRESS
                    dRow[SV_BRK2_IP] = brokerIp;
                    //11.BROKER2 MAC ADRESS
                    dRow[SV_BRK2_MAC] = brokerMac;
                    //12.BROKER2 PORT
                    dRow[SV_BRK2_PORT] = "80";
                    //13.EVT SERVER 이미지 URI
                    dRow[SV_IMG_URI] = "http://" + faceIp + ":80";
                    //14.EVT SERVER 실시간 입장알람 notify IP
                    dRow[SV_RTALM_IP] = faceIp;
                    //15.노드번호
                    dRow[SV_NODENO] = iNodeNo.ToString();
                    //16.페어매칭 IP
                    dRow[SV_PAIRFM_IP] = "127.0.0.1";
                    //17.페이스 서버 통신 IP
                    dRow[SV_SERVER_IP] = faceIp;
                    //18.페이스 서버 맥어드레스
                    dRow[SV_SERVER_MAC] = faceMac;
                    //19.페이스 서버 아이디
                    dRow[SV_SERVER_ID] = iServerId;

                    // True only once a row was fully written. An empty table, or an assignment
                    // that throws, leaves the result false.
                    bRet = true;
                    break;
                }
            }
            catch (Exception ex)
            {
                // Failures are only written to the console; the method then returns false and the
                // row may be partly written.
                Console.WriteLine("serverInfoTableSet: " + ex.Message);
            }

            return bRet;
        }

        //broker 서버 정보 table data 업데이트
        public bool brokerServerInfoTableUpdate(string brokerIp, string brokerMac, string faceIp, string faceMac, long iServerId, short iNodeNo, DataTable dt)
        {
            // Broker-only layout: the broker's IP and MAC fill both broker slots and also the
            // BasicMsg, event image and face server fields. The realtime alarm IP is left empty,
            // and faceIp and faceMac are not read.
            bool bRet = false;

            try
            {
                
                // Only the first row is written because of the break. A table with no rows returns
                // false with nothing changed.
                foreach (DataRow dRow in dt.Rows)
                {
                    //0.BasicMsg Ip
                    dRow[SV_BASICMSG_IP] = brokerIp;
                    //1.BROKER1 관리 IP
                    dRow[SV_BRK1MNG_IP] = brokerIp;
                    //2.BROKER1 관리 PORT
                    dRow[SV_BRK1MNG_PORT] = "20001";
                    //3.BROKER1 이미지 URI
                    dRow[SV_BRK1IMG_URI] = "http://" + brokerIp + ":80";
                    //4.BROKER1 IP ADRESS
                    dRow[SV_BRK1_IP] = brokerIp;
                    //5.BROKER1 MAC ADRESS
                    dRow[SV_BRK1_MAC] = brokerMac;
                    //6.BROKER1 PORT
                    dRow[SV_BRK1_PORT] = "80";
                    //7.BROKER2 관리 IP
                    dRow[SV_BRK2MNG_IP] = brokerIp;
                    //8.BROKER2 관리 PORT
                    dRow[SV_BRK2MNG_PORT] = "20001";
                    //9.BROKER2 이미지 URI
                    dRow[SV_BRK2IMG_URI] = "http://" + brokerIp + ":80";
                    //10.BROKER2 IP ADRESS
                    dRow[SV_BRK2_IP] = brokerIp;
                    //11.BROKER2 MAC ADRESS
                    dRow[SV_BRK2_MAC] = brokerMac;
                    //12.BROKER2 PORT
                    dRow[SV_BRK2_PORT] = "80";
                    //13.EVT SERVER 이미지 URI
                    dRow[SV_IMG_URI] = "http://" + brokerIp + ":80";
                    //14.EVT SERVER 실시간 입장알람 notify IP dummy
                    dRow[SV_RTALM_IP] = string.Empty;
                    //15.노드번호
                    dRow[SV_NODENO] = iNodeNo.ToString();
                    //16.페어매칭 IP
                    dRow[SV_PAIRFM_IP] = "127.0.0.1";
                    //17.페이스 서버 통신 IP
                    dRow[SV_SERVER_IP] = brokerIp;
                    //18.페이스 서버 맥어드레스
                    dRow[SV_SERVER_MAC] = brokerMac;
                    //19.페이스 서버 아이디
                    dRow[SV_SERVER_ID] = iServerId.ToString();

                    // The server id is stored with ToString, since the column is a string column.
                    bRet = true;
                    break;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("brokerServerInfoTableUpdate: " + ex.Message);
            }

            return bRet;
        }

        //face 서버 정보 table data 업데이트
        public bool faceServerInfoTableUpdate(string brokerIp, string brokerMac, string faceIp, string faceMac, long iServerId, short iNodeNo, DataTable dt)
        {
            // Face layout: broker 1 gets the given broker's address, and broker 2 is filled with
            // fixed loopback placeholder values. The face server's IP and MAC fill the BasicMsg,
            // event image, alarm and server fields.
            bool bRet = false;

            try
            {

                // Same first-row-only pattern as the broker update: zero rows gives false.
                foreach (DataRow dRow in dt.Rows)
                {
                    //0.BasicMsg Ip
                    dRow[SV_BASICMSG_IP] = faceIp;
                    //1.BROKER1 관리 IP
                    dRow[SV_BRK1MNG_IP] = brokerIp;
                    //2.BROKER1 관리 PORT
                    dRow[SV_BRK1MNG_PORT] = "20001";
                    //3.BROKER1 이미지 URI
                    dRow[SV_BRK1IMG_URI] = "http://" + brokerIp + ":80";
                    //4.BROKER1 IP ADRESS
                    dRow[SV_BRK1_IP] = brokerIp;
                    //5.BROKER1 MAC ADRESS
                    dRow[SV_BRK1_MAC] = brokerMac;
                    //6.BROKER1 PORT
                    dRow[SV_BRK1_PORT] = "80";
                    //7.BROKER2 관리 IP - loopback 으로 dummy 
                    dRow[SV_BRK2MNG_IP] = "127.0.0.1";
                    //8.BROKER2 관리 PORT - loopback 으로 dummy
                    dRow[SV_BRK2MNG_PORT] = "20001";
                    //9.BROKER2 이미지 URI
                    dRow[SV_BRK2IMG_URI] = "http://127.0.0.1:80";
                    //10.BROKER2 IP ADRESS
                    dRow[SV_BRK2_IP] = "127.0.0.1";
                    //11.BROKER2 MAC ADRESS
                    dRow[SV_BRK2_MAC] = "112233445566";
                    //12.BROKER2 PORT
                    dRow[SV_BRK2_PORT] = "80";
                    //13.EVT SERVER 이미지 URI
                    dRow[SV_IMG_URI] = "http://" + faceIp + ":80";
                    //14.EVT SERVER 실시간 입장알람 notify IP
                    dRow[SV_RTALM_IP] = faceIp;
                    //15.노드번호
                    dRow[SV_NODENO] = iNodeNo.ToString();
                    //16.페어매칭 IP
                    dRow[SV_PAIRFM_IP] = "127.0.0.1";
                    //17.페이스 서버 통신 IP
                    dRow[SV_SERVER_IP] = faceIp;
                    //18.페이스 서버 맥어드레스
                    dRow[SV_SERVER_MAC] = faceMac;
                    //19.페이스 서버 아이디
                    dRow[SV_SERVER_ID] = iServerId.ToString();

                    bRet = true;
                    break;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("faceServerInfoTableUpdate: " + ex.Message);
            }

            return bRet;
        }


        //서버 정보를 DB에 업데이트
        public bool serverInfoUpdateToDB(string connIp, DataTable dt)
        {
            // Always takes the broker path. The face path, which sends broker 1 IP and MAC, is the
            // separate faceServerInfoUpdateToDB.
            bool bRet = brokerServerInfoUpdateToDB(connIp, dt);

            return bRet;
        }

        //Broker서버 정보를 DB에 업데이트
        public bool brokerServerInfoUpdateToDB(string connIp, DataTable serverTable)
        {
            bool bRet = false;
            string ServerIp = string.Empty;
            string ServerMac = string.Empty;
            string BasicMsgIp = string.Empty;
            string EvtSrvMac = string.Empty;
            string sBasicId = string.Empty;
            string sNodeNo = string.Empty;
            string sBrk1Port = string.Empty;
            string sBrk1MngPort = string.Empty;

            try
            {
                // Reads the first row only. A cast to string throws if a cell holds DBNull; that
                // is caught and leaves bRet false, so no database call is made.
                foreach (DataRow dRow in serverTable.Rows)
                {
                    ServerIp = (string)dRow[SV_SERVER_IP];
                    ServerMac = (string)dRow[SV_SERVER_MAC];
                    // The BasicMsg IP and event server MAC are not read from their own columns;
                    // they are copied from the server IP and MAC.
                    BasicMsgIp = ServerIp;
                    EvtSrvMac = ServerMac;

                    sBasicId = (string)dRow[SV_SERVER_ID];
                    sNodeNo = (string)dRow[SV_NODE_NO];
                    sBrk1MngPort = (string)dRow[SV_BRK1MNG_PORT];
                    sBrk1Port = (string)dRow[SV_BRK1_PORT];


                    bRet = true;
                    break;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("brokerServerInfoUpdateToDB: " + ex.Message);
            }


            // The database update runs only when a row was read, and its result becomes the return
            // value.
            if (bRet)
            {
                // The string values read above are handed to DbServerInfo as they are.
                bRet = DbServerInfo.Instance.parameterInfoUpdateForBroker(connIp, ServerIp, ServerMac, BasicMsgIp, EvtSrvMac, sBasicId, sNodeNo, sBrk1MngPort, sBrk1Port);
            }

            return bRet;
        }

        //Face서버 정보를 DB에 업데이트
        public bool faceServerInfoUpdateToDB(string connIp, DataTable serverTable)
        {
            bool bRet = false;
            string Brk1Ip = string.Empty;
            string Brk1Mac = string.Empty;
            string EventSrvIp = string.Empty;
            string EvtSrvMac = string.Empty;
            string sBasicId = string.Empty;
            string sNodeNo = string.Empty;
            string sBrk1Port = string.Empty;
            string sBrk1MngPort = string.Empty;

            try
            {
                // Takes broker 1's address and the face server's address, passed on as the event
                // server, from the first row. Failure handling is the same as in the broker
                // variant.
                foreach (DataRow dRow in serverTable.Rows)
                {
                    Brk1Ip = (string)dRow[SV_BRK1_IP];
                    Brk1Mac = (string)dRow[SV_BRK1_MAC];
                    EventSrvIp = (string)dRow[SV_SERVER_IP];
                    EvtSrvMac = (string)dRow[SV_SERVER_MAC];

                    sBasicId = (string)dRow[SV_SERVER_ID];
                    sNodeNo = (string)dRow[SV_NODE_NO];
                    sBrk1MngPort = (string)dRow[SV_BRK1MNG_PORT];
                    sBrk1Port = (string)dRow[SV_BRK1_PORT];

                    bRet = true;
                    break;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("faceServerInfoUpdateToDB: " + ex.Message);
            }

            if (bRet)
            {
                // Called only after a row was read; its result is returned directly.
                bRet = DbServerInfo.Instance.parameterInfoUpdateForFaceMatch(connIp, Brk1Ip, Brk1Mac, EventSrvIp, EvtSrvMac, sBasicId, sNodeNo, sBrk1MngPort, sBrk1Port);
            }

            return bRet;
        }

        #region Node Table
        /// <summary>
        /// Alive id is long, node type and number are short, and the rest are strings. The casts in
        /// the node methods below depend on exactly these types. Existing rows are cleared
        /// afterwards.
        /// </summary>
        public void nodeTableRegist(DataTable dt)
        {
            dt.Columns.Add(SV_ALIVE_ID, typeof(long));
            dt.Columns.Add(SV_NODE_TYPE, typeof(short));
            dt.Columns.Add(SV_NODE_NO, typeof(short));
            dt.Columns.Add(SV_IP_ADDRESS, typeof(string));
            dt.Columns.Add(SV_PORT_NO, typeof(string));
            dt.Columns.Add(SV_MAC_ADDRESS, typeof(string));
            nodeTableInit(dt);
        }

        public void nodeTableInit(DataTable dt)
        {
            if (dt != null)
            {
                try
                {
                    // Select returns an array copy of the rows, so removing them from Rows does
                    // not disturb the enumeration. Exceptions are ignored.
                    DataRow[] dataRows = dt.Select();
                    Array.ForEach(dataRows, row => dt.Rows.Remove(row));
                }
                catch (Exception)
                {
                }
            }

        }

        public void nodeTableDataInit(DataRow dr)
        {
        }

        /// <summary>
        /// Probes every node row by connecting to that node's own PostgreSQL database and reading
        /// its MAC. On an exact string match with mac, a copy of the row is appended to dt, without
        /// the alive id. Unreachable nodes and failed MAC reads are skipped, and the result is
        /// always true.
        /// </summary>
        private bool nodeTableSetByMac(string mac, DataTable dtTemp, ref DataTable dt)
        {
            bool bRet = true;
            string sIp;
            string sType;
            NpgsqlConnection conn = null;
            string sMacAddress = string.Empty;
            string sIpAddress = string.Empty;
            string sPortNo = string.Empty;
            short sNodeType = 0;
            short sNodeNo = 0;
            DataRow dRow;

            foreach (DataRow dr in dtTemp.Rows)
            {
                sIp = (string)dr[SV_IP_ADDRESS];
                sType = "BRK";
                // Type 0 connects as BRK, and any other type connects as OMM.
                if ((short)dr[SV_NODE_TYPE] != 0)
                {
                    sType = "OMM";
                }

                // Reset for each node, so a failed connect or read cannot reuse the previous
                // node's connection or MAC in the comparison.
                conn = null;
                sMacAddress = string.Empty;
                if(DbConnect.Instance.ConnectPostgre(sIp, sType, ref conn))
                {
                    if(DbServerInfo.Instance.macAddressGetFromDb(conn, ref sMacAddress))
                    {
                        if(mac == sMacAddress)
                        {
                            sIpAddress = (string)dr[SV_IP_ADDRESS];
                            sPortNo = (string)dr[SV_PORT_NO];
                            sNodeType = (short)dr[SV_NODE_TYPE];
                            sNodeNo = (short)dr[SV_NODE_NO];

                            dRow = dt.NewRow();
                            dRow[SV_IP_ADDRESS] = sIpAddress;
                            dRow[SV_PORT_NO] = sPortNo;
                            dRow[SV_NODE_TYPE] = sNodeType;
                            dRow[SV_NODE_NO] = sNodeNo;
                            dRow[SV_MAC_ADDRESS] = mac;
                            dt.Rows.Add(dRow);
                        }
                    }
                    // Each successful connection is closed before the next node is tried.
                    DbConnect.Instance.ClosePostgre(conn);
                }
            }

            return bRet;
        }

        /// <summary>
        /// Probes only rows whose IP matches checkIp according to ipV4AddressSameCheck. For each
        /// reachable node whose MAC read succeeds, it appends a row carrying the alive id and the
        /// MAC fetched from that node; no MAC comparison is made. Always returns true.
        /// </summary>
        private bool nodeTableSetByIp(string checkIp, DataTable dtTemp, ref DataTable dt)
        {
            bool bRet = true;
            string sIp;
            string sType;
            NpgsqlConnection conn = null;
            string sMacAddress = string.Empty;
            long alvieId = 0;
            string portNo = string.Empty;
            short sType2 = 0;
            short sNodeNo = 0;
            DataRow dRow;

            foreach (DataRow dr in dtTemp.Rows)
            {
                sIp = (string)dr[SV_IP_ADDRESS];
                // The comparison is delegated entirely to Utility.ipV4AddressSameCheck, so what
                // counts as the same address is decided there.
                if(Utility.Instance.ipV4AddressSameCheck(checkIp, sIp))
                {
                    sType = "BRK";
                    if ((short)dr[SV_NODE_TYPE] != 0)
                    {
                        sType = "OMM";
                    }

                    conn = null;
                    sMacAddress = string.Empty;
                    if (DbConnect.Instance.ConnectPostgre(sIp, sType, ref conn))
                    {
                        if (DbServerInfo.Instance.macAddressGetFromDb(conn, ref sMacAddress))
                        {
                            alvieId = (long)dr[SV_ALIVE_ID];
                            portNo = (string)dr[SV_PORT_NO];
                            sType2 = (short)dr[SV_NODE_TYPE];
                            sNodeNo = (short)dr[SV_NODE_NO];

                            dRow = dt.NewRow();
                            dRow[SV_ALIVE_ID] = alvieId;
                            dRow[SV_IP_ADDRESS] = sIp;
                            dRow[SV_PORT_NO] = portNo;
                            dRow[SV_NODE_TYPE] = sType2;
                            dRow[SV_NODE_NO] = sNodeNo;
                            dRow[SV_MAC_ADDRESS] = sMacAddress;
                            dt.Rows.Add(dRow);
                        }
                        // Closed only after a successful connect, once the MAC read has been
                        // tried.
                        DbConnect.Instance.ClosePostgre(conn);
                    }
                }
            }

            return bRet;
        }
        #endregion

        #region NodeTable Set(DB)
        /// <summary>
        /// Connects to dbIpa as BRK and turns each reader record into a node row. The reader
        /// columns are taken by position: 0 alive id (long), 1 IP and 2 port (strings), 3 node type
        /// and 4 node number (short). Rows are appended to dt.
        /// </summary>
        public bool nodeTableSetFromDb(string dbIpa, ref DataTable dt)
        {
            bool bRet = false;
            string type = "BRK";
            NpgsqlConnection conn = null;
            NpgsqlDataReader rdr = null;

                if (DbConnect.Instance.ConnectPostgre(dbIpa, type, ref conn))
                {
                    if (DbServerInfo.Instance.aliveMonitoringInfoGet(conn, ref rdr))
                    {
                        while (rdr.Read())
                        {
                            long aliveId = (long)rdr[0];
                            string ipAddress = (string)rdr[1];
                            string portNo = (string)rdr[2];
                            short nodeType = (short)rdr[3];
                            short nodeNo = (short)rdr[4];

                            DataRow dRow = dt.NewRow();
                            dRow[SV_ALIVE_ID] = aliveId;
                            dRow[SV_IP_ADDRESS] = ipAddress;
                            dRow[SV_PORT_NO] = portNo;
                            dRow[SV_NODE_TYPE] = nodeType;
                            dRow[SV_NODE_NO] = nodeNo;
                            // MAC is left empty here; the MAC and IP filters fill it from each
                            // node's own database.
                            dRow[SV_MAC_ADDRESS] = string.Empty;
                            dt.Rows.Add(dRow);
                        }
                        // True means the query succeeded, even if it returned zero records.
                        bRet = true;
                    }
                    DbConnect.Instance.ClosePostgre(conn);
                }

            return bRet;
        }

        public bool nodeTableSetFromDbByMac(bool masterFlag, string dbIpa, string mac, ref DataTable dt)
        {
            bool bRet = false;
            DataTable dtTemp = new DataTable();

            // Clone copies the columns but no rows. The database rows land in this scratch table,
            // and dt receives only the rows that pass the MAC filter, appended to what it already
            // holds.
            dtTemp = dt.Clone();

            if (nodeTableSetFromDb(dbIpa, ref dtTemp))
            {
                // The filter's result is ignored. A true return means the database read worked,
                // not that any node matched.
                nodeTableSetByMac(mac, dtTemp, ref dt);
                bRet = true;
            }
            return bRet;
        }

        public bool nodeTableSetFromDbByIp(string dbIpa, string ipa, ref DataTable dt)
        {
            bool bRet = false;
            DataTable dtTemp = new DataTable();

            // Same scratch-table pattern as the MAC variant, with the IP filter applied instead.
            dtTemp = dt.Clone();

            if (nodeTableSetFromDb(dbIpa, ref dtTemp))
            {
                nodeTableSetByIp(ipa, dtTemp, ref dt);
                bRet = true;
            }
            return bRet;
        }

        /// <summary>
        /// Finds the first node of type 0 and returns its alive id in aid. When none exists, aid is
        /// left untouched and false is returned.
        /// </summary>
        public bool brokerNodeExistCheck(DataTable dt, ref long aid)
        {
            bool bRet = false;

            foreach (DataRow dRow in dt.Rows)
            {
                if ((short)dRow[SV_NODE_TYPE] == 0)
                {
                    aid = (long)dRow[SV_ALIVE_ID];
                    bRet = true;
                    break;
                }
            }
            return bRet;
        }


        //FaceServer 의 노드번호값을 예약함 - 과거 eventserver
        public bool fmNodeNoReserve(DataTable nodeTable, ref short nodeNo)
        {
            bool bRet = false;
            short nNodeNo = -1;
            short nNodeMinNum = -1;
            short nNodeMaxNum = -1;
            DataRow[] drTemp = null;
            string querystr = string.Empty;

            DataTable dtNodeTable = new DataTable();
            // Scratch table that receives only face-matching node numbers, so the MIN, MAX and
            // equality filters below never see broker rows.
            dtNodeTable = nodeTable.Clone();

            // Picks a number in this order: 1 when no face-matching node exists; one below the
            // lowest when the lowest is above 1; the first gap between lowest and highest;
            // otherwise one above the highest.
            querystr = "Node = 1";  // 0 : broker  , 1 : FM
            drTemp = nodeTable.Select(querystr);

            foreach (DataRow dRow in drTemp)
            {
                DataRow dr = dtNodeTable.NewRow();
                dr[SV_NODE_NO] = dRow[SV_NODE_NO];
                dtNodeTable.Rows.Add(dr);
            }

            // With no face-matching nodes the first number, 1, is reserved at once.
            if (drTemp.Length <= 0)
            {
                nodeNo = 1;
                return true;
            }

            // Select with an aggregate expression returns the rows whose NodeNo equals the column
            // maximum; any one of them gives the value.
            querystr = "NodeNo = MAX(NodeNo)";
            drTemp = dtNodeTable.Select(querystr);
            foreach (DataRow dRow in drTemp)
            {
                nNodeMaxNum = (short)dRow[SV_NODE_NO];
            }

            querystr = "NodeNo = MIN(NodeNo)";
            drTemp = dtNodeTable.Select(querystr);
            foreach (DataRow dRow in drTemp)
            {
                nNodeMinNum = (short)dRow[SV_NODE_NO];
            }

            // Example: existing numbers {3,5} give 2, even though 1 is also unused.
            if (nNodeMinNum > 1)
            {
                nNodeNo = (short)(nNodeMinNum - 1);
                nodeNo = nNodeNo;
                return true;
            }

            // Example: {1,2,4} checks 2 and then 3; 3 is absent, so it is chosen. Setting nNodeNo
            // to the maximum ends the loop after the increment, and nodeNo keeps the chosen gap.
            for (nNodeNo = (short)(nNodeMinNum + 1); nNodeNo < nNodeMaxNum; nNodeNo++)
            {
                querystr = "NodeNo = " + nNodeNo.ToString();
                drTemp = dtNodeTable.Select(querystr);
                if (drTemp.Length == 0)
                {
                    nodeNo = nNodeNo;
                    nNodeNo = nNodeMaxNum;
                    bRet = true;
                }
            }

            if (bRet)
            {
                return true;
            }

            // With no gap, for example {1,2,3}, this gives 4. The short cast wraps, so a maximum
            // of 32767 becomes -32768; the positive check then fails and false is returned with
            // nodeNo unchanged.
            nNodeNo = (short)(nNodeMaxNum + 1);
            if (nNodeNo > 0)
            {
                nodeNo = nNodeNo;
                return true;
            }

            return bRet;
        }

        public bool fmNodeNoGet(DataTable dtable, string faceIp, ref short iNodeNo)
        {
            bool bRet = false;

            return bRet;
        }
        #endregion
    }
}
