/*
 * Registers the broker and face-matching server nodes in the broker's database, then updates the
 * related server and parameter records through ServerInfoTable and DbServerInfo.
 * serverConfigurationSet runs the steps in order and stops at the first failure. Before it stops,
 * it deletes the node rows it inserted in that call, so a failed setup leaves no half-registered
 * node. The rollback deletes use MainWindow.strBrokerIpAddress, so that global must already hold
 * the broker address before this runs.
 */
using System.Data;
using Npgsql;
using TELRARA900VersionUp.Utilities.DataBaseUnit;
using TELRARA900VersionUp.Utilities.DataTableUnit;

namespace TELRARA900Startup.Utilities.SystemUnit
{
    class ServerConfiguration
    {
        #region インスタンス生成

        private static ServerConfiguration instance;
        public static ServerConfiguration Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ServerConfiguration();
                }
                return instance;
            }
        }
        #endregion

        /// <summary>
        /// With mFlag true (master), a new broker node is added and then the face node. With mFlag
        /// false (slave), the broker node must already exist and only the face node is added. False
        /// always comes with an error text in emsg, while true may still carry the duplicate-IP
        /// warning in emsg.
        /// </summary>
        public bool serverConfigurationSet(string brokerIp, string brokerMac, string faceIp,
                                      string faceMac, bool mFlag, ref string emsg)
        {
            bool ret = false;

            // -1 means no node row is known yet, and nodeInfoRoleDB skips the delete for it.
            long brokerAliveid = -1;
            long faceAliveid = -1;
            short fno = -1;

            DataTable nodeDb = new DataTable();
            ServerInfoTable.Instance.nodeTableRegist(nodeDb);

            // nodeを下記テーブルに読み込む
            if (!nodeAllDataLoadFromDb(brokerIp, ref nodeDb))
            {
                emsg = "Database access Error(4101)!!";
                return ret;
            }

            // Brokeテーブルへ登録確認
            if (mFlag)
            {
                // In master mode an existing broker row is an error, so only a fresh setup creates
                // it.
                if (ServerInfoTable.Instance.brokerNodeExistCheck(nodeDb, ref brokerAliveid))
                {
                    emsg = "Broker is already set!";
                    return ret;
                }
                else
                {
                    // Broker node row with port "80", type 0 and number 1. brokerAliveid is passed
                    // by ref and is later used to delete this row on rollback.
                    if (!nodeInfoSetToDB(brokerIp, ref brokerAliveid,
                        brokerIp, "80", 0, 1, 0, 0))
                    {
                        emsg = "Database access Error(4102)!!";
                        return ret;
                    }

                }

            }
            // Brokeテーブルへ登録確認
            else
            {
                if (!ServerInfoTable.Instance.brokerNodeExistCheck(nodeDb, ref brokerAliveid))
                {
                    emsg = "Broker is no data!";
                    return ret;
                }
            }

            // Face Matching
            if (!ServerInfoTable.Instance.fmNodeNoReserve(nodeDb, ref fno))
            {
                if (mFlag)
                {
                    // The broker row is deleted only in master mode, because only then was it
                    // created in this call. In slave mode brokerAliveid came from the existing
                    // row, which must stay.
                    nodeInfoRoleDB(brokerAliveid);
                }
                emsg = "Database access Error(4103)!!";
                return ret;
            }

            if (!ServerInfoTable.Instance.fmNodeIpCheck(nodeDb, faceIp))
            {
                // Only a warning: emsg is set but setup continues, so a later success returns true
                // with this text still in emsg.
                emsg = "Warning: Face Matching Server IP address is duplicated !";
            }

            // Face node row with port "80", type 1 and the number fno reserved above.
            if (!nodeInfoSetToDB(brokerIp, ref faceAliveid,
                 faceIp, "80", 1, fno, 0, 0))
            {
                if (mFlag)
                {
                    nodeInfoRoleDB(brokerAliveid);
                }
                emsg = "Database access Error(4104)!!";
                return ret;
            }

            if (mFlag)
            {
                if (!ServerInfoTable.Instance.brokerServerInfoTableUpdate(brokerIp, brokerMac,
                                                    faceIp, faceMac, brokerAliveid, 1))
                {
                    nodeInfoRoleDB(brokerAliveid);
                    nodeInfoRoleDB(faceAliveid);
                    emsg = "Data access Error(4105)!!";
                    return ret;
                }


                if (!ServerInfoTable.Instance.faceServerInfoTableUpdate(brokerIp, brokerMac,
                                                faceIp, faceMac, faceAliveid, fno))
                {
                    nodeInfoRoleDB(brokerAliveid);
                    nodeInfoRoleDB(faceAliveid);
                    emsg = "Data access Error(4106)!!";
                    return ret;
                }



                // || stops at the first failure, so the face parameters are not updated when the
                // broker update fails.
                if (!parameterInfoUpdateToDB(brokerIp, 0) || !parameterInfoUpdateToDB(faceIp, 1))
                {
                    nodeInfoRoleDB(brokerAliveid);
                    nodeInfoRoleDB(faceAliveid);

                    emsg = "Data access Error(4107)!!";
                    return ret;
                }
            }
            else
            {
                if (!ServerInfoTable.Instance.faceServerInfoTableUpdate(brokerIp, brokerMac,
                                                faceIp, faceMac, faceAliveid, fno))
                {
                    // The slave rollback removes only the face row. The broker row was not created
                    // by this call.
                    nodeInfoRoleDB(faceAliveid);
                    emsg = "Data access Error(4108)!!";
                    return ret;
                }


                if (!parameterInfoUpdateToDB(faceIp, 1))
                {
                    nodeInfoRoleDB(faceAliveid);
                    emsg = "Data access Error(4109)!!";
                    return ret;
                }
            }
            ret = true;
            return ret;
        }

        #region private

        private bool nodeAllDataLoadFromDb(string brokerIp, ref DataTable dtable)
        {
            bool ret = ServerInfoTable.Instance.nodeTableSetFromDb(brokerIp, ref dtable);
            return ret;
        }

        private bool nodeInfoRoleDB(long aliveid)
        {
            bool ret = true;
            if (aliveid != -1)
            {
                if (!nodeInfoDeleteFromDB(aliveid))
                {
                    ret = false;
                }
            }
            return ret;
        }

        private bool nodeInfoSetToDB(string brkIp, ref long aliveid,
             string ipa, string port, short type, short no, short brno, short redun)
        {
            bool ret = DbServerInfo.Instance.aliveMonitoringInfoSet(brkIp, ref aliveid,
                    ipa, port, type, no, brno, redun);

            return ret;
        }

        private bool nodeInfoUpdateToDB(long aliveid, string ipa, string port,
                                        short type, short no, short brno, short redun)
        {
            // Uses the global broker address rather than a parameter, as nodeInfoDeleteFromDB
            // does.
            string brkip = MainWindow.strBrokerIpAddress;
            bool ret = DbServerInfo.Instance.aliveMonitoringInfoUpdate(brkip, aliveid,
                    ipa, port, type, no, brno, redun);

            return ret;
        }

        private bool nodeInfoDeleteFromDB(long aliveid)
        {
            string brkip = MainWindow.strBrokerIpAddress;
            bool ret = DbServerInfo.Instance.aliveMonitoringInfoDelete(brkip, aliveid);

            return ret;

        }

        private bool parameterInfoUpdateToDB(string connIp, short node)
        {
            bool ret = ServerInfoTable.Instance.serverInfoUpdateToDB(connIp, node);

            return ret;
        }


        #endregion
    }
}
