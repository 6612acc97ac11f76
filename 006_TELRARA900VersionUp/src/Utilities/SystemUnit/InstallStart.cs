/*
 * Reads a program list from installProgram.txt into a DataTable, runs listed installers and waits
 * for each, edits the PostgreSQL pg_hba.conf file and restarts its service, and registers broker
 * and face server nodes in the database. The table methods need installTableRegist to add the
 * columns before installTableSet fills rows and installTableGet reads them back by index. Each row
 * carries the section mode that was active when its line was read. Node registration inserts node
 * records through DbServerInfo and deletes the ones it inserted when a later step fails.
 */
using System;
using System.Data;
using System.Windows;
using TELRARA900VersionUp.Utilities.DataTableUnit;
using TELRARA900VersionUp.Utilities.DataBaseUnit;
using TELRARA900VersionUp.Utilities.FileUnit;
using TELRARA900VersionUp.Utilities.KMSUnit;
using TELRARA900UtilityTool.Utility;

namespace TELRARA900VersionUp.Utilities.SystemUnit
{
    class InstallStart
    {
        /// <summary>
        /// Column names of the install table. installTableRegist creates them, and installTableAdd
        /// and installTableGet index rows by them, so renaming one affects all three.
        /// </summary>
        public const string INSTALL_MODE = "Mode";
        public const string INSTALL_PROGRAM = "Path";
        public const string INSTALL_OPTION = "Option";
        public const string INSTALL_TITLE = "Title";
        public const string INSTALL_SUBTITLE = "SubTitle";
        public const string INSTALL_STTMSG = "SttMsg";
        public const string INSTALL_ENDMSG = "EndMsg";
        public const string INSTALL_ERRMSG = "ErrMsg";

        /// <summary>
        /// Positions of the comma-separated fields in one data line of installProgram.txt.
        /// installTableAdd reads fields 0 to 6, so every data line needs at least seven fields.
        /// </summary>
        public const Int16 INSTALLNO_PROGRAM = 0;
        public const Int16 INSTALLNO_OPTION = 1;
        public const Int16 INSTALLNO_TITLE = 2;
        public const Int16 INSTALLNO_SUBTITLE = 3;
        public const Int16 INSTALLNO_STTMSG = 4;
        public const Int16 INSTALLNO_ENDMSG = 5;
        public const Int16 INSTALLNO_ERRMSG = 6;

        /// <summary>
        /// Section codes stored in the Mode column. installTableSet picks one when a line starts
        /// with the matching settings prefix, and it starts at -1 before any section header is
        /// seen.
        /// </summary>
        private const Int16 INSTALLMODE_MIDDLE = 1;
        private const Int16 INSTALLMODE_SYSTEM = 2;
        private const Int16 INSTALLMODE_ENVIRONMENT = 3;
        private const Int16 INSTALLMODE_APPLICATION = 4;
        private const Int16 INSTALLMODE_SERVICE = 5;
        private const Int16 INSTALLMODE_CONFIG = 6;
        private const Int16 INSTALLMODE_SCHEDULER = 7;
        private const Int16 INSTALLMODE_MDDB = 8;
        private const Int16 INSTALLMODE_RDB = 9;

        /// <summary>
        /// Parts used to edit pg_hba.conf: the file and backup names in the data directory, the
        /// marker line after which a rule is inserted, and the two strings written on either side
        /// of the address in that rule.
        /// </summary>
        private const string POSTGRE_CONFIG_FNAME = "pg_hba.conf";
        private const string POSTGRE_CNFBAK_FNAME = "pg_hba.bak";
        private const string POSTGRE_CONFIG_PATH = "C:/PostgreSQL/9.2/data/";
        private const string POSTGRE_CONFIG_CODE = "# IPv4 local connections:";
        private const string POSTGRE_CONFIG_ADD1 = "host    all             all             ";
        private const string POSTGRE_CONFIG_ADD2 = "/24            md5";

        /// <summary>
        /// The install list is opened relative to the current working directory.
        /// </summary>
        private const string INSTALL_FILE_PATH = "./";
        private const string INSTALL_FILE_NAME = "installProgram.txt";


        /// <summary>
        /// Created on first access and reused afterwards; the instance keeps no state between
        /// calls.
        /// </summary>
        private static InstallStart instance;
        public static InstallStart Instance
        {
            get
            {
                if (instance == null) instance = new InstallStart();
                return instance;
            }
        }

        //*********************************************************
        //
        //      install program info table
        //
        //*********************************************************
        public bool installTableRegist(DataTable dt)
        {
            bool rtc = false;

            try
            {
                // Adding a column name that already exists throws DuplicateNameException, so
                // calling this twice on one table ends in the empty catch and returns false.
                dt.Columns.Add(InstallStart.INSTALL_MODE, typeof(Int16));
                dt.Columns.Add(InstallStart.INSTALL_PROGRAM, typeof(string));
                dt.Columns.Add(InstallStart.INSTALL_OPTION, typeof(string));
                dt.Columns.Add(InstallStart.INSTALL_TITLE, typeof(string));
                dt.Columns.Add(InstallStart.INSTALL_SUBTITLE, typeof(string));
                dt.Columns.Add(InstallStart.INSTALL_STTMSG, typeof(string));
                dt.Columns.Add(InstallStart.INSTALL_ENDMSG, typeof(string));
                dt.Columns.Add(InstallStart.INSTALL_ERRMSG, typeof(string));

                // Runs only after every column exists, through the same xCommonTable.dTableInit
                // step that installTableInit exposes.
                installTableInit(dt);

                rtc = true;
            }
            catch (Exception ex)
            {
            }
            return rtc;
        }
        public void installTableInit(DataTable dt)
        {
            xCommonTable.Instance.dTableInit(dt);
        }

        /// <summary>
        /// Fills dt from the install list one line at a time. A header line sets the current mode,
        /// comment and empty lines are skipped, and every other line becomes a row through
        /// middleInstallTableSet or nodeInstallTableSet, with mFlag passed on to the latter. The
        /// method returns true once the file is read to the end, even if some lines were rejected,
        /// and emsg then holds the message of the last rejected line. A missing or unreadable file
        /// returns false and leaves emsg unchanged.
        /// </summary>
        public bool installTableSet(DataTable dt, bool mFlag,string lang,ref string emsg)
        {
            bool rtc = false;
            string buf ="";
            Int16 mode = -1;

            System.IO.StreamReader fs = null;

            try
            {
                // The list is read as UTF-8.
                fs = new System.IO.StreamReader(INSTALL_FILE_PATH + INSTALL_FILE_NAME, System.Text.Encoding.UTF8);

                // Peek returns -1 at end of stream, so the loop stops after the last line.
                while (fs.Peek() >= 0)
                {
                    buf = fs.ReadLine();
                    if (buf != null)
                    {
                        // Header checks run in this order and the first prefix match wins. If one
                        // settings value is a prefix of another, the one tested earlier takes the
                        // line. A header line adds no row.
                        if (buf.StartsWith(Properties.Settings.Default.INSTALL_MIDDLE) == true) {
                            mode = INSTALLMODE_MIDDLE;
                            continue;
                        } else if (buf.StartsWith(Properties.Settings.Default.INSTALL_SYSTEM) == true) {
                            mode = INSTALLMODE_SYSTEM;
                            continue;
                        } else if (buf.StartsWith(Properties.Settings.Default.INSTALL_ENVIRONMENT) == true) {
                            mode = INSTALLMODE_ENVIRONMENT;
                            continue;
                        } else if (buf.StartsWith(Properties.Settings.Default.INSTALL_APPLICATION) == true) {
                            mode = INSTALLMODE_APPLICATION;
                            continue;
                        } else if (buf.StartsWith(Properties.Settings.Default.INSTALL_SERVICE) == true) {
                            mode = INSTALLMODE_SERVICE;
                            continue;
                        } else if (buf.StartsWith(Properties.Settings.Default.INSTALL_CONFIG) == true) {
                            mode = INSTALLMODE_CONFIG;
                            continue;
                        } else if (buf.StartsWith(Properties.Settings.Default.INSTALL_SCHEDULER) == true) {
                            mode = INSTALLMODE_SCHEDULER;
                            continue;
                        }else if (buf.StartsWith(Properties.Settings.Default.INSTALL_MDDB) == true) {
                            mode = INSTALLMODE_MDDB;
                            continue;
                        }else if (buf.StartsWith(Properties.Settings.Default.INSTALL_RDB) == true) {
                            mode = INSTALLMODE_RDB;
                            continue;
                        } else if (buf.StartsWith(Properties.Settings.Default.INSTALL_CMT)==true)  {
                            continue;
                        } else if (buf == String.Empty) {
                            continue;
                        } else {
                            // Lines in the ENVIRONMENT and SCHEDULER sections go through the
                            // broker filter in nodeInstallTableSet. Lines in every other section
                            // are added directly.
                            switch (mode)
                            {
                                case INSTALLMODE_APPLICATION:
                                case INSTALLMODE_SERVICE:
                                case INSTALLMODE_CONFIG:
                                case INSTALLMODE_MDDB:
                                case INSTALLMODE_RDB:
                                    middleInstallTableSet(mode, dt, buf, ref emsg);
                                    break;
                                case INSTALLMODE_ENVIRONMENT:
                                case INSTALLMODE_SCHEDULER:
                                    nodeInstallTableSet(mode,dt,mFlag,buf, ref emsg);
                                    break;
                                // This case covers MIDDLE, SYSTEM and any data line that comes
                                // before the first header. Such early lines are stored with Mode
                                // -1.
                                default:
                                    middleInstallTableSet(mode, dt, buf, ref emsg);
                                    break;
                            }
                        }
                    }

                }
                // Per-row results are not collected, so true means only that the whole file was
                // read.
                rtc = true;

                fs.Close();
            }
            catch (Exception ex)
            {
                // fs is still null if the file could not be opened, so the null check is needed
                // before Close.
                if (fs != null) fs.Close();
            }
            return rtc;
        }
        /// <summary>
        /// Adds the line unchanged. Keeping this path separate means only environment and scheduler
        /// lines pass through the broker filter.
        /// </summary>
        private bool middleInstallTableSet(Int16 mode,DataTable dt, string buf, ref string emsg)
        {
            bool rtc = false;

            rtc = installTableAdd(mode,dt, buf,ref emsg);

            return rtc;

        }
        /// <summary>
        /// When mFlag is false, any line that contains the INSTALL_BROKER settings string is
        /// skipped and counted as success. When mFlag is true, every line is added.
        /// </summary>
        private bool nodeInstallTableSet(Int16 mode,DataTable dt,bool mFlag,string buf,ref string emsg)
        {
            bool rtc = false;

            if (mFlag == false) {
                string brkIp = Properties.Settings.Default.INSTALL_BROKER;
                // IndexOf is a plain substring search, so the settings value matches anywhere in
                // the line, including inside another field.
                Int32 ipPos = buf.IndexOf(brkIp);
                if (ipPos < 0)
                {
                    rtc = installTableAdd(mode,dt, buf,ref emsg);
                } else {
                    rtc = true;
                }
            } else {
                rtc = installTableAdd(mode,dt, buf,ref emsg);
            }
            return rtc;
        }

        /// <summary>
        /// Splits on every comma with no quoting, so a field cannot contain a comma. Fields beyond
        /// the seventh are ignored. Fewer than seven throw IndexOutOfRangeException, which is
        /// caught into emsg, and no row is added. For example, "setup.exe,,T,S,a,b,c" gives Path
        /// setup.exe, an empty Option and Title T.
        /// </summary>
        public bool installTableAdd(Int16 mode, DataTable dt,string buf,ref string emsg)
        {
            bool rtc = false;

            try
            {
                string[] shp = buf.Split(',');
                // NewRow only builds the row. Nothing reaches dt until Rows.Add, so a short line
                // leaves the table unchanged.
                DataRow item = dt.NewRow();
                item[InstallStart.INSTALL_MODE] = mode;
                item[InstallStart.INSTALL_PROGRAM] = shp[InstallStart.INSTALLNO_PROGRAM];
                item[InstallStart.INSTALL_OPTION] = shp[InstallStart.INSTALLNO_OPTION];
                item[InstallStart.INSTALL_TITLE] = shp[InstallStart.INSTALLNO_TITLE];
                item[InstallStart.INSTALL_SUBTITLE] = shp[InstallStart.INSTALLNO_SUBTITLE];
                item[InstallStart.INSTALL_STTMSG] = shp[InstallStart.INSTALLNO_STTMSG];
                item[InstallStart.INSTALL_ENDMSG] = shp[InstallStart.INSTALLNO_ENDMSG];
                item[InstallStart.INSTALL_ERRMSG] = shp[InstallStart.INSTALLNO_ERRMSG];

                dt.Rows.Add(item);

                rtc = true;
            }
            catch (Exception ex)
            {
                // Each failure overwrites emsg, so installTableSet reports only the latest one.
                emsg = ex.Message;
            }
            return rtc;

        }

        /// <summary>
        /// Copies the row at index seq into the ref outputs. An index outside the table throws
        /// before any output is touched and returns false. Outputs are assigned one after another,
        /// so a cast failure partway through leaves the earlier outputs already set.
        /// </summary>
        public bool installTableGet(DataTable dt,Int16 seq,
                                    ref Int16 mode,
                                    ref string path,ref string opt,
                                    ref string title,ref string subtitle,
                                    ref string sttmsg,ref string endmsg,ref string errmsg)
        {
            bool rtc = false;
            try
            {
                DataRow item = dt.Rows[seq];

                // The casts need the stored types: Int16 for Mode and string for the rest. Rows
                // built by installTableAdd always meet this, but a DBNull value would throw and
                // return false.
                mode = (Int16)item[InstallStart.INSTALL_MODE];
                path = (string)item[InstallStart.INSTALL_PROGRAM];
                opt = (string)item[InstallStart.INSTALL_OPTION];
                title = (string)item[InstallStart.INSTALL_TITLE];
                subtitle = (string)item[InstallStart.INSTALL_SUBTITLE];
                sttmsg = (string)item[InstallStart.INSTALL_STTMSG];
                endmsg = (string)item[InstallStart.INSTALL_ENDMSG];
                errmsg = (string)item[InstallStart.INSTALL_ERRMSG];
                
                rtc = true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return rtc;
        }

        /// <summary>
        /// Runs fname and blocks until it exits. An empty arg1 runs it with no arguments. The
        /// result is true whenever the file exists, because the Boolean from ExtProcessStartWait is
        /// not used. A missing file returns false with the message in emsg.
        /// </summary>
        public bool ProgramInstall(string fname,string arg1,ref string emsg)
        {
            bool rtc = false;
            if (FileUtility.Instance.FileExist(fname))
            {
                if (arg1 == String.Empty)
                {
                    installStart(fname);
                    rtc = true;
                } else {
                    installStart(fname, arg1);
                    rtc = true;
                }
            } else {
                emsg = "Program not Found!";
            }
            return rtc;
        }

        /// <summary>
        /// Rewrites pg_hba.conf so that an md5 host rule for this PC's /24 network follows the "#
        /// IPv4 local connections:" line. The original is first renamed to pg_hba.bak and then read
        /// back from there.
        /// </summary>
        public void postgreConfigAppend()
        {
            string fpath = POSTGRE_CONFIG_PATH + POSTGRE_CONFIG_FNAME;
            string fcopy = POSTGRE_CONFIG_PATH + POSTGRE_CNFBAK_FNAME;
            string listdata = string.Empty;
            bool cpy = false;

            if (FileUtility.Instance.FileExist(fpath) == true)
            {
                // After this rename the original exists only as the backup, so any failure must
                // rename it back; cpy records that.
                if (FileUtility.Instance.FileRename(fpath, fcopy) == true)
                {
                    cpy = true;
                    System.IO.StreamWriter sw = null;
                    System.IO.StreamReader sr = null;

                    try
                    {
                        // A new pg_hba.conf is created at the original path while the backup is
                        // being read.
                        sw = new System.IO.StreamWriter(fpath);
                        sr = new System.IO.StreamReader(fcopy, System.Text.Encoding.UTF8);
                        while (sr.Peek() >= 0)
                        {
                            string buf = sr.ReadLine();
                            if (buf != null)
                            {
                                // Every original line is written back, so the rule is added after
                                // the marker, not in place of it.
                                sw.WriteLine(buf);
                                // Every line is tested, so a marker that appears twice gets the
                                // rule inserted twice. Running the method again on an edited file
                                // adds another copy.
                                if (buf.StartsWith(POSTGRE_CONFIG_CODE) == true)
                                {
                                    // If reading the network info, parsing or formatting fails,
                                    // the marker line is copied without a rule and copying goes
                                    // on.
                                    if (LicenseKeyManage.Instance.getNetworkInfoByPc() == true)
                                    {
                                        string ipaddr = LicenseKeyManage.Instance.IPaddressInfo;
                                        byte[] ipp = new Byte[4];
                                        if (ParseAddress.Instance.ipAddressGet(ipaddr, ref ipp) == true)
                                        {
                                            // Sets the fourth address byte to 1 to name the
                                            // subnet. For an IPv4 address a.b.c.d, ipp becomes
                                            // a.b.c.1, and the line written is POSTGRE_CONFIG_ADD1
                                            // + "a.b.c.1" + "/24            md5".
                                            ipp[3] = 1;
                                            if (ParseAddress.Instance.ipAddressSet(ipp, ref ipaddr) == true)
                                            {
                                                listdata = POSTGRE_CONFIG_ADD1 + ipaddr + POSTGRE_CONFIG_ADD2;
                                                sw.WriteLine(listdata);
                                            } else {
                                            }
                                        }
                                    } else {
                                    }
                                }
                            }

                        }
                        // Reached only when the whole file was copied without an exception. Any
                        // exception leaves cpy true, so the backup is renamed back below.
                        cpy = false;
                    }
                    catch (Exception ex)
                    {
                    }
                    finally
                    {
                        // Closing the writer flushes the new file before any rename below.
                        if (sw != null) sw.Close();
                        if (sr != null) sr.Close();
                    }
                }
            } else {
            }
            // Renames the backup back to the original name after a failed copy.
            if (cpy)
            {
                FileUtility.Instance.FileRename(fcopy, fpath);
            }

        }
        
        /// <summary>
        /// Takes the service name from settings. A stopped service is started, a running one is
        /// stopped and then started, and any other status code from ServiceStartCheck leaves the
        /// service alone.
        /// </summary>
        public void postgreRestart()
        {
            string svcname = Properties.Settings.Default.POSTGRE_SVC_NAME;
            Int32 rtc = ServiceControl.Instance.ServiceStartCheck(svcname);
            switch (rtc)
            {
                case 0: //service is stopped
                    ServiceControl.Instance.ServiceStart(svcname);
                    break;
                case 1: //service is started
                    ServiceControl.Instance.ServiceStop(svcname);
                    ServiceControl.Instance.ServiceStart(svcname);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Registers the broker (when mFlag is true) and one face server node, shows any failure in
        /// a MessageBox and returns false. The steps run in order: load the nodes, check or insert
        /// the broker, reserve a free node number, insert the face node, then update the server
        /// info and parameter tables. A failure after an insert deletes the nodes this call
        /// inserted.
        /// </summary>
        public bool serverConfigurationSet(string brokerIp, string brokerMac, string faceIp, string faceMac, bool mFlag)
        {
            bool rtc = false;
            Int64 brkAliveId = -1;
            Int64 fmAliveId = -1;
            Int16 fmNoAlloc = -1;
            

            // Holds the node list read from the broker database for this call only; it is never
            // written back.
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
                MessageBox.Show("Database access Error(4101)!!");
                return rtc;
            }

            //
            //      Brokerノードチェックとノード情報読み込み
            //
            if (mFlag == true)
            {
                // In setup mode an existing broker ends the call before anything is written.
                if (ServerInfoTable.Instance.brokerNodeExistCheck(srvtable, ref brkAliveId) == true)
                {
                    MessageBox.Show("Broker is already set!");
                    return rtc;
                }
                // Inserts the broker node. brkAliveId receives the new id, which later rollbacks
                // use.
                if (nodeInfoSetToDB(brokerIp, ref brkAliveId, brokerIp, "80", 0, 1, 0, 0) == false)
                {
                    MessageBox.Show("Database access Error(4102)!!");
                    return rtc;
                }
            } else {
                // The broker must already exist, and brkAliveId receives its id.
                if (ServerInfoTable.Instance.brokerNodeExistCheck(srvtable, ref brkAliveId) == false)
                {
                    MessageBox.Show("Broker is no data!");
                    return rtc;
                }
            }

            //
            //      未設定番号の取得
            //
            if (ServerInfoTable.Instance.fmNodeNoReserve(srvtable, ref fmNoAlloc) == false)
            {
                // Rollback removes only nodes added in this call. When mFlag is false, brkAliveId
                // holds the existing broker id, so that broker is kept.
                if (mFlag == true) nodeInfoRoleDB(brkAliveId);
                MessageBox.Show("Database access Error(4103)!!");
                return rtc;
            }

            // fmAliveId stays -1 if this insert fails, so only a broker inserted in setup mode has
            // to be deleted.
            if (nodeInfoSetToDB(brokerIp, ref fmAliveId, faceIp, "80", 1, fmNoAlloc, 0, 0) == false)
            {
                if (mFlag == true) nodeInfoRoleDB(brkAliveId);
                MessageBox.Show("Database access Error(4104)!!");
                return rtc;
            }

            if (mFlag == true)
            {
                // From here on, any failure in setup mode deletes both inserted nodes.
                if (ServerInfoTable.Instance.brokerServerInfoTableUpdate(brokerIp, brokerMac, faceIp, faceMac, brkAliveId, 1) == false)
                {
                    nodeInfoRoleDB(brkAliveId);
                    nodeInfoRoleDB(fmAliveId);
                    MessageBox.Show("Data access Error(4105)!!");
                    return rtc;
                }

                if (ServerInfoTable.Instance.faceServerInfoTableUpdate(brokerIp, brokerMac, faceIp, faceMac, fmAliveId, fmNoAlloc) == false)
                {
                    nodeInfoRoleDB(brkAliveId);
                    nodeInfoRoleDB(fmAliveId);
                    MessageBox.Show("Data access Error(4106)!!");
                    return rtc;
                }

                // The || stops at the first failure, so the face parameter update is skipped once
                // the broker update fails.
                if ((parameterInfoUpdateToDB(brokerIp, 0) == false) || (parameterInfoUpdateToDB(faceIp, 1) == false))
                {
                    nodeInfoRoleDB(brkAliveId);
                    nodeInfoRoleDB(fmAliveId);
                    MessageBox.Show("Data access Error(4107)!!");
                    return rtc;
                }
            } else {
                // Only the face node was inserted in this branch, so only fmAliveId is deleted on
                // failure.
                if (ServerInfoTable.Instance.faceServerInfoTableUpdate(brokerIp, brokerMac, faceIp, faceMac, fmAliveId, fmNoAlloc) == false)
                {
                    nodeInfoRoleDB(fmAliveId);
                    MessageBox.Show("Data access Error(4108)!!");
                    return rtc;
                }
                if (parameterInfoUpdateToDB(faceIp, 1) == false)
                {
                    nodeInfoRoleDB(fmAliveId);
                    MessageBox.Show("Data access Error(4109)!!");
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
            // Fills dtable with the node rows read through the broker at brokerIp.
            bool rtc = ServerInfoTable.Instance.nodeTableSetFromDb(brokerIp, ref dtable);
            return rtc;
        }
        /// <summary>
        /// Deletes one node by id. An id of -1 was never assigned and is skipped with true, so
        /// callers can pass ids that are still unset. Callers ignore the result.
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
        /// aliveid is passed by ref so the database layer can hand back the new node's id.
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
            // serverConfigurationSet. Rollbacks reach the inserted rows only when both name the
            // same broker.
            string brkIp = MainWindow.strBrokerIpAddress;

            bool rtc = DbServerInfo.Instance.aliveMonitoringInfoDelete(brkIp,aliveid);
            return rtc;
        }

        /// <summary>
        /// serverConfigurationSet passes 0 for the broker call and 1 for the face call.
        /// </summary>
        private bool parameterInfoUpdateToDB(string connIp, Int16 node)
        {
            bool rtc = ServerInfoTable.Instance.serverInfoUpdateToDB(connIp, node);
            return rtc;
        }

        //*************************************************
        //
        //              File
        //
        //*************************************************
        private string progDirectoryGet()
        {
            return FileUtility.Instance.ParentDirectoryGet();
        }

        /// <summary>
        /// Both overloads make the calling thread wait until the started program exits.
        /// </summary>
        private void installStart(string fname)
        {
            ProcessControl.Instance.ExtProcessStartWait(fname);
        }
        private void installStart(string fname, string arg1)
        {
            ProcessControl.Instance.ExtProcessStartWait(fname, arg1);
        }

    }
}
