/*
 * Registers a broker node and a face server node in the broker database and reports the outcome
 * through a return value and an emsg text. The flow loads all nodes, checks or inserts the broker,
 * reserves a free node number, inserts the face node, then updates the server info and parameter
 * tables. A step that fails after an insert deletes the node rows this call inserted. Updates
 * already made to the server info or parameter tables are not undone here.
 */
using System;
using System.Data;
using System.Windows;
using TELRARA900VersionUp.Utilities.DataTableUnit;
using TELRARA900VersionUp.Utilities.DataBaseUnit;


namespace TELRARA900VersionUp.Utilities.SystemUnit
{
    class ServerConfiguration
    {
        private static ServerConfiguration instance;
        public static ServerConfiguration Instance
        {
            get
            {
                if (instance == null) instance = new ServerConfiguration();
                return instance;
            }
        }
        /// <summary>
        /// When mFlag is true the broker is created here and must not exist yet. When it is false
        /// the broker must already exist and only the face node is added. emsg holds the error that
        /// ended the call, and on success it may still hold the duplicate-address warning.
        /// </summary>
        public bool serverConfigurationSet(string brokerIp, string brokerMac, string faceIp,string faceMac,bool mFlag,ref string emsg)
        {
            bool rtc = false;
            Int64 brkAliveId = -1;
            Int64 fmAliveId = -1;
            Int16 fmNoAlloc = -1;
            

            // Used only to check the broker and pick a free node number; it is never written back.
            DataTable srvtable = new DataTable();
            //
            //      Nodeデータの初期化
            //
            ServerInfoTable.Instance.nodeTableRegist(srvtable);

            //
            //      NODE load from DBTable
            //
            if (nodeAllDataLoadFromDb(brokerIp, ref srvtable) == false)
            {
                emsg = "Database access Error(4101)!!";
                return rtc;
            }

            //
            //      Brokerノードチェックとノード情報読み込み
            //
            if (mFlag == true)
            {
                // A broker row found in setup mode ends the call before any write.
                if (ServerInfoTable.Instance.brokerNodeExistCheck(srvtable, ref brkAliveId) == true)
                {
                    emsg = "Broker is already set!";
                    return rtc;
                }
                // The insert sets brkAliveId, which every later rollback uses.
                if (nodeInfoSetToDB(brokerIp, ref brkAliveId, brokerIp, "80", 0, 1, 0, 0) == false)
                {
                    emsg = "Database access Error(4102)!!";
                    return rtc;
                }
            }
            else
            {
                // Without a broker row the call stops with nothing written.
                if (ServerInfoTable.Instance.brokerNodeExistCheck(srvtable, ref brkAliveId) == false)
                {
                    emsg = "Broker is no data!";
                    return rtc;
                }
            }

            //
            //      未設定番号の取得
            //
            if (ServerInfoTable.Instance.fmNodeNoReserve(srvtable, ref fmNoAlloc) == false)
            {
                // When mFlag is false, brkAliveId is the id of the existing broker, not one added
                // here, so it is only rolled back when mFlag is true.
                if (mFlag == true) nodeInfoRoleDB(brkAliveId);
                emsg = "Database access Error(4103)!!";
                return rtc;
            }
            // A duplicated face address only sets a warning in emsg, and the call goes on. Success
            // then returns true with this text still in emsg, while a later failure replaces it.
            // The check runs after the number reservation, so a reservation failure is reported
            // first.
            if (ServerInfoTable.Instance.fmNodeIpCheck(srvtable, faceIp) == false)
            {
                emsg = "Warning: Face Matching Server IP address is duplicated !";
            }

            // fmAliveId stays -1 if this insert fails, so only a broker inserted in setup mode has
            // to be deleted.
            if (nodeInfoSetToDB(brokerIp, ref fmAliveId, faceIp, "80", 1, fmNoAlloc, 0, 0) == false)
            {
                if (mFlag == true) nodeInfoRoleDB(brkAliveId);
                emsg = "Database access Error(4104)!!";
                return rtc;
            }

            if (mFlag == true)
            {
                // From here on, any failure in setup mode deletes both inserted nodes.
                if (ServerInfoTable.Instance.brokerServerInfoTableUpdate(brokerIp, brokerMac, faceIp, faceMac, brkAliveId, 1) == false)
                {
                    nodeInfoRoleDB(brkAliveId);
                    nodeInfoRoleDB(fmAliveId);
                    emsg = "Data access Error(4105)!!";
                    return rtc;
                }

                if (ServerInfoTable.Instance.faceServerInfoTableUpdate(brokerIp, brokerMac, faceIp, faceMac, fmAliveId, fmNoAlloc) == false)
                {
                    nodeInfoRoleDB(brkAliveId);
                    nodeInfoRoleDB(fmAliveId);
                    emsg = "Data access Error(4106)!!";
                    return rtc;
                }

                // The || skips the face parameter update once the broker update fails.
                if ((parameterInfoUpdateToDB(brokerIp, 0) == false) || (parameterInfoUpdateToDB(faceIp, 1) == false))
                {
                    nodeInfoRoleDB(brkAliveId);
                    nodeInfoRoleDB(fmAliveId);
                    emsg = "Data access Error(4107)!!";
                    return rtc;
                }
            }
            else 
            {
                // Only the face node was inserted in this branch, so only it is deleted on
                // failure.
                if (ServerInfoTable.Instance.faceServerInfoTableUpdate(brokerIp, brokerMac, faceIp, faceMac, fmAliveId, fmNoAlloc) == false)
                {
                    nodeInfoRoleDB(fmAliveId);
                    emsg = "Data access Error(4108)!!";
                    return rtc;
                }
                if (parameterInfoUpdateToDB(faceIp, 1) == false)
                {
                    nodeInfoRoleDB(fmAliveId);
                    emsg = "Data access Error(4109)!!";
                    return rtc;
                }
            }

            rtc = true;
            return rtc;
        }
        //*************************************************
        //
        //              Database
        //
        //*************************************************
        private bool nodeAllDataLoadFromDb(string brokerIp,ref DataTable dtable)
        {
            bool rtc = ServerInfoTable.Instance.nodeTableSetFromDb(brokerIp, ref dtable);
            return rtc;
        }
        /// <summary>
        /// Deletes the node with that id. An id of -1 was never assigned and is skipped with true.
        /// Callers ignore the result.
        /// </summary>
        private bool nodeInfoRoleDB(Int64 aliveid)
        {
            bool rtc = true;

            if (aliveid != -1)
            {
                if (nodeInfoDeleteFromDB(aliveid) == false)
                {
                    rtc = false;
                }
            }
            return rtc;
        }
        /// <summary>
        /// aliveid is passed by ref so the database layer can return the new node's id.
        /// </summary>
        private bool nodeInfoSetToDB(string brkIp, ref Int64 aliveid, 
                                    string ipa, string port,
                                    Int16 type, Int16 no, Int16 brno, Int16 redun)
        {
            bool rtc = DbServerInfo.Instance.aliveMonitoringInfoSet(brkIp, ref aliveid, ipa, port, type, no, brno, redun);
            return rtc;
        }

        private bool nodeInfoUpdateToDB(Int64 aliveid,
                                        string ipa, string port,
                                        Int16 type,Int16 no,Int16 brno,Int16 redun)
        {
            string brkIp = MainWindow.strBrokerIpAddress;
            
            bool rtc = DbServerInfo.Instance.aliveMonitoringInfoUpdate(brkIp,aliveid,
                                                                        ipa,port,
                                                                        type,no,brno,redun);
            return rtc;
        }
        private bool nodeInfoDeleteFromDB(Int64 aliveid)
        {
            // Deletes go to the broker in MainWindow.strBrokerIpAddress, not the brokerIp given to
            // serverConfigurationSet, so rollbacks reach the inserted rows only when both name the
            // same broker.
            string brkIp = MainWindow.strBrokerIpAddress;

            bool rtc = DbServerInfo.Instance.aliveMonitoringInfoDelete(brkIp,aliveid);
            return rtc;
        }

        /// <summary>
        /// The caller passes 0 for the broker and 1 for the face node.
        /// </summary>
        private bool parameterInfoUpdateToDB(string connIp, Int16 node)
        {
            bool rtc = ServerInfoTable.Instance.serverInfoUpdateToDB(connIp, node);
            return rtc;
        }


    }
}
