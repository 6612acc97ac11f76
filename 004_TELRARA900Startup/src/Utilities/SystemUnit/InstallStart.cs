using System;
using System.Data;
using System.IO;
using System.Text;
#if CYDERIO
// Built into 001 too, with 001's own file and table helpers.
using CydeRio.Utilities.FileUnit;
using xCommonTable = CydeRio.Utilities.DataTableUnit.DTableCommon;
#else
using TELRARA900VersionUp.Utilities.DataTableUnit;
using TELRARA900VersionUp.Utilities.FileUnit;
#endif
using TELRARA900UtilityTool.Utility;

namespace TELRARA900Startup.Utilities.SystemUnit
{
    /// <summary>
    /// Singleton, created on first access, that builds the install table from the list file and
    /// edits and restarts the local database server.
    /// </summary>
    class InstallStart
    {
        #region インスタンス生成

        private static InstallStart instance;
        public static InstallStart Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new InstallStart();
                }
                return instance;
            }
        }
        #endregion

        /// <summary>
        /// Adds the eight string columns and then hands the table to dTableInit. Any exception
        /// gives false with no message. A second call on the same table fails because the column
        /// names already exist.
        /// </summary>
        public bool installTableRegist(System.Data.DataTable dt)
        {
            bool ret = false;
            try
            {
                dt.Columns.Add(INSTALL_KIND, typeof(string));
                dt.Columns.Add(INSTALL_PROGRAM, typeof(string));
                dt.Columns.Add(INSTALL_OPTION, typeof(string));
                dt.Columns.Add(INSTALL_TITLE, typeof(string));
                dt.Columns.Add(INSTALL_SUBTITLE, typeof(string));
                dt.Columns.Add(INSTALL_STTMSG, typeof(string));
                dt.Columns.Add(INSTALL_ENDMSG, typeof(string));
                dt.Columns.Add(INSTALL_ERRMSG, typeof(string));

                installTableInit(dt);

                ret = true;

            }
            catch (System.Exception ex)
            {
            }

            return ret;

        }

        public void installTableInit(System.Data.DataTable dt)
        {
            xCommonTable.Instance.dTableInit(dt);
        }

        /// <summary>
        /// Reads ./installProgram.txt as UTF-8. A line starting with one of the INSTALL_MIDDLE,
        /// INSTALL_SYSTEM or INSTALL_ENVIRONMENT settings sets the section for the lines after it.
        /// Lines starting with INSTALL_CMT and empty lines are skipped. Header prefixes are tested
        /// before the comment prefix.
        /// </summary>
        public bool installTableSet(System.Data.DataTable dt, bool mFlag, string lang, string lang2, ref string emsg)
        {
            bool ret = false;
            System.IO.StreamReader sr = null;
            // -1 until the first header, so lines before any header fall to the default branch and
            // are added as middle entries.
            short type = -1;

            try
            {
                sr = new System.IO.StreamReader(INSTALL_FILE_PATH + INSTALL_FILE_NAME, System.Text.Encoding.UTF8);
                // Peek returns -1 at end of stream.
                while (sr.Peek() >= 0)
                {
                    string buf = sr.ReadLine();
                    if (buf != null)
                    {
                        if (buf.StartsWith(TELRARA900Startup.Properties.Settings.Default.INSTALL_MIDDLE))
                        {
                            type = INSTALL_TYPE_MIDDLE;
                        }
                        else if (buf.StartsWith(TELRARA900Startup.Properties.Settings.Default.INSTALL_SYSTEM))
                        {
                            type = INSTALL_TYPE_SYSTEM;
                        }
                        else if (buf.StartsWith(TELRARA900Startup.Properties.Settings.Default.INSTALL_ENVIRONMENT))
                        {
                            type = INSTALL_TYPE_ENVIRONMENT;
                        }
                        else if ((!buf.StartsWith(TELRARA900Startup.Properties.Settings.Default.INSTALL_CMT)) &&
                                 (buf != string.Empty))
                        {
                            // middle,system,environment
                            switch (type)
                            {
                                case INSTALL_TYPE_MIDDLE:
                                    {
                                        middleInstallTableSet(dt, buf, ref emsg);
                                        break;
                                    }
                                case INSTALL_TYPE_SYSTEM:
                                    {
                                        // lang and lang2 are passed by ref, so a swap made for one
                                        // line applies to every later line in this call. The
                                        // caller's own values are unchanged.
                                        systemInstallTableSet(dt, ref lang, ref lang2, buf, ref emsg);
                                        break;
                                    }
                                case INSTALL_TYPE_ENVIRONMENT:
                                    {
                                        sqlInstallTableSet(dt, mFlag, buf, ref emsg);
                                        break;
                                    }
                                default:
                                    {
                                        middleInstallTableSet(dt, buf, ref emsg);
                                        break;
                                    }
                            }
                        }
                    }
                }
                ret = true;
                sr.Close();
            }
            catch (System.Exception ex)
            {
                if (sr != null)
                {
                    sr.Close();
                }
            }

            return ret;
        }

        /// <summary>
        /// The special option form is used only when "postgresql" appears after position 0. A line
        /// that starts with it takes the plain path.
        /// </summary>
        private bool middleInstallTableSet(System.Data.DataTable dt, string buf, ref string emsg)
        {
            bool ret = false;

            string INSTALL_KIND = TELRARA900Startup.Properties.Settings.Default.INSTALL_MIDDLE;
            const string POSTGRE_NOPT = "postgresql";

            // オプション用の特別処理
            // postgresqlの場合のみ
            if (buf.IndexOf(POSTGRE_NOPT) > 0)
            {
                ret = installTableAdd_PostgreSQL(dt, INSTALL_KIND, buf, ref emsg);
            }
            else
            {
                ret = installTableAdd(dt, INSTALL_KIND, buf, ref emsg);
            }

            return ret;
        }

        /// <summary>
        /// In the system section only lines containing lang are added. Other lines are dropped but
        /// still count as success. An empty lang matches every line, because IndexOf("") is 0.
        /// </summary>
        private bool systemInstallTableSet(System.Data.DataTable dt, ref string lang, ref string lang2, string buf, ref string emsg)
        {
            bool ret = false;
            string INSTALL_KIND = TELRARA900Startup.Properties.Settings.Default.INSTALL_SYSTEM;

            try
            {
                // language用の特別処理
                if (buf.IndexOf(lang) >= 0)
                {
                    string[] rfs = buf.Split(new char[] { ',' });
                    string rfn = rfs[0];

                    // The first field is appended to the parent directory with no separator
                    // inserted.
                    string curDir = FileUtility.Instance.ParentDirectoryGet();

                    if (FileUtility.Instance.FileExist(curDir + rfn))
                    {
                        ret = installTableAdd(dt,
                                              INSTALL_KIND,
                                              buf,
                                              ref emsg);
                    }
                    else
                    {
                        // If the program for the current language is missing, the languages are
                        // swapped. Later system lines are then matched against the other language.
                        string tmp = lang;
                        lang = lang2;
                        lang2 = tmp;
                        ret = true;
                    }
                }
                else
                {
                    ret = true;
                }
            }
            catch(Exception ex)
            {
                emsg = ex.Message;
            }

            return ret;
        }

        /// <summary>
        /// In slave mode (mFlag false), environment lines containing the INSTALL_BROKER setting are
        /// skipped and reported as success. In master mode every line is added.
        /// </summary>
        private bool sqlInstallTableSet(System.Data.DataTable dt, bool mFlag, string buf, ref string emsg)
        {
            bool ret = false;

            string INSTALL_KIND = TELRARA900Startup.Properties.Settings.Default.INSTALL_ENVIRONMENT;

            if (mFlag == false)
            {
                string EXCLUSION_SQL = TELRARA900Startup.Properties.Settings.Default.INSTALL_BROKER;
                if (buf.IndexOf(EXCLUSION_SQL) < 0)
                {
                    ret = installTableAdd(dt, INSTALL_KIND, buf, ref emsg);
                }
                else
                {
                    ret = true;
                }
            }
            else
            {
                ret = installTableAdd(dt, INSTALL_KIND, buf, ref emsg);
            }

            return ret;
        }

        /// <summary>
        /// A line needs at least seven comma-separated fields in INSTALLNO_ order. Fewer fields
        /// throws, which gives false and sets emsg. Extra fields are ignored, and a field cannot
        /// contain a comma. Example: "/a/setup.exe,/S,T,S,start,end,err" gives Path "/a/setup.exe"
        /// and Option "/S".
        /// </summary>
        public bool installTableAdd(System.Data.DataTable dt,
                                    string kind,
                                    string buf,
                                    ref string emsg)
        {
            bool ret = false;

            try
            {
                string[] records = buf.Split(new char[] { ',' });

                DataRow newRec = dt.NewRow();
                newRec[INSTALL_KIND] = kind;
                newRec[INSTALL_PROGRAM] = records[INSTALLNO_PROGRAM];
                newRec[INSTALL_OPTION] = records[INSTALLNO_OPTION];
                newRec[INSTALL_TITLE] = records[INSTALLNO_TITLE];
                newRec[INSTALL_SUBTITLE] = records[INSTALLNO_SUBTITLE];
                newRec[INSTALL_STTMSG] = records[INSTALLNO_STTMSG];
                newRec[INSTALL_ENDMSG] = records[INSTALLNO_ENDMSG];
                newRec[INSTALL_ERRMSG] = records[INSTALLNO_ERRMSG];
                dt.Rows.Add(newRec);
                ret = true;
            }
            catch (Exception ex)
            {
                emsg = ex.Message;
            }

            return ret;
        }

        /// <summary>
        /// Same as installTableAdd, except the option field becomes a path relative to the working
        /// directory. Example: "/pg.opt" becomes "--optionfile ./pg.opt".
        /// </summary>
        public bool installTableAdd_PostgreSQL(System.Data.DataTable dt,
                                    string kind,
                                    string buf,
                                    ref string emsg)
        {
            bool ret = false;

            string parentDir = FileUtility.Instance.ParentDirectoryGet();

            try
            {
                string[] records = buf.Split(new char[] { ',' });

                DataRow newRec = dt.NewRow();
                newRec[INSTALL_KIND] = kind;
                newRec[INSTALL_PROGRAM] = records[INSTALLNO_PROGRAM];
                newRec[INSTALL_OPTION] = "--optionfile ." + (records[INSTALLNO_OPTION]);
                newRec[INSTALL_TITLE] = records[INSTALLNO_TITLE];
                newRec[INSTALL_SUBTITLE] = records[INSTALLNO_SUBTITLE];
                newRec[INSTALL_STTMSG] = records[INSTALLNO_STTMSG];
                newRec[INSTALL_ENDMSG] = records[INSTALLNO_ENDMSG];
                newRec[INSTALL_ERRMSG] = records[INSTALLNO_ERRMSG];
                dt.Rows.Add(newRec);
                ret = true;
            }
            catch (Exception ex)
            {
                emsg = ex.Message;
            }

            return ret;
        }

        /// <summary>
        /// Fails when seq is out of range or a cell is DBNull. Fields assigned before the failing
        /// cast keep their new values.
        /// </summary>
        public bool installTableGet(System.Data.DataTable dt,
                                    short seq,
                                    ref string kind,
                                    ref string path,
                                    ref string opt,
                                    ref string title,
                                    ref string subtitle,
                                    ref string sttmsg,
                                    ref string endmsg,
                                    ref string errmsg)
        {
            bool ret = false;

            try
            {
                DataRow rec = dt.Rows[seq];
                kind = (string)rec[INSTALL_KIND];
                path = (string)rec[INSTALL_PROGRAM];
                opt = (string)rec[INSTALL_OPTION];
                title = (string)rec[INSTALL_TITLE];
                subtitle = (string)rec[INSTALL_SUBTITLE];
                sttmsg = (string)rec[INSTALL_STTMSG];
                endmsg = (string)rec[INSTALL_ENDMSG];
                errmsg = (string)rec[INSTALL_ERRMSG];
                ret = true;
            }
            catch (Exception ex)
            {
            }

            return ret;
        }

        /// <summary>
        /// Prefixes "." so that "/x/setup.exe" resolves to "./x/setup.exe" under the working
        /// directory. The call blocks until the installer exits. True means the file existed, not
        /// that the installer succeeded.
        /// </summary>
        public bool ProgramInstall(string fname, string arg1, ref string emsg)
        {
            bool ret = false;

            string pDir = FileUtility.Instance.CurrentDirectoryGet();

            string instFileName = "." + fname;

            if (FileUtility.Instance.FileExist(instFileName))
            {
                if (arg1 == string.Empty)
                {
                    installStart(instFileName);
                    ret = true;
                }
                else
                {
                    installStart(instFileName, arg1);
                    ret = true;
                }
            }
            else
            {
                emsg = "Program not Found!";
            }
            return ret;
        }

        public void postgreProcConfigFileCopy(string confFile)
        {
            string CONFIG_FILE_PATH = POSTGRE_CONFIG_PATH + POSTGRE_PROC_CONFIG_FNAME;
            string FILE_BACK_PATH = POSTGRE_CONFIG_PATH + POSTGRE_PROC_CBFBAK_FNAME;
            string fileName = string.Empty;
            
            // The current postgresql.conf is backed up before it is overwritten. When there is no
            // current file, the new one is copied in without a backup.
            if (FileUtility.Instance.FileExist(CONFIG_FILE_PATH))
            {
                FileUtility.Instance.FileCopy(CONFIG_FILE_PATH, FILE_BACK_PATH);
                FileUtility.Instance.FileCopy(confFile, CONFIG_FILE_PATH);
            }
            else
            {
                FileUtility.Instance.FileCopy(confFile, CONFIG_FILE_PATH);
            }
        }

        public void postgreConfigAppend(string ipa)
        {
            string CONFIG_FILE_PATH = POSTGRE_CONFIG_PATH + POSTGRE_CONFIG_FNAME;
            string FILE_BACK_PATH = POSTGRE_CONFIG_PATH + POSTGRE_CNFBAK_FNAME;
            string buff = string.Empty;

            bool rename = false;

            if (FileUtility.Instance.FileExist(CONFIG_FILE_PATH))
            {
                if (FileUtility.Instance.FileRename(CONFIG_FILE_PATH, FILE_BACK_PATH))
                {
                    rename = true;

                    System.IO.StreamWriter sw = null;
                    System.IO.StreamReader sr = null;

                    try
                    {
                        sw = new System.IO.StreamWriter(CONFIG_FILE_PATH);
                        sr = new System.IO.StreamReader(FILE_BACK_PATH, System.Text.Encoding.UTF8);
                        while (sr.Peek() >= 0)
                        {
                            string str = sr.ReadLine();
                            if (str != null)
                            {
                                sw.WriteLine(str);
                                if (str.StartsWith(POSTGRE_CONFIG_CODE))
                                {
                                    byte[] ipd = new byte[4];

                                    if (ParseAddress.Instance.ipAddressGet(ipa, ref ipd))
                                    {
                                        ipd[3] = 1;
                                        if (ParseAddress.Instance.ipAddressSet(ipd, ref ipa))
                                        {
                                            buff = POSTGRE_CONFIG_ADD1 + ipa + POSTGRE_CONFIG_ADD2;
                                            sw.WriteLine(buff);
                                        }
                                    }
                                }
                            }
                        }
                        // Reached only when the copy finished, so the backup is kept. On an
                        // exception the flag stays true and the backup is renamed back.
                        rename = false;
                    }
                    catch (System.Exception ex)
                    {
                    }
                    finally
                    {
                        if (sw != null)
                        {
                            sw.Close();
                        }
                        if (sr != null)
                        {
                            sr.Close();
                        }
                    }
                }
            }
            if (rename)
            {
                FileUtility.Instance.FileRename(FILE_BACK_PATH, CONFIG_FILE_PATH);
            }
        }

        /// <summary>
        /// A check result of 0 starts the service, and 1 stops it, waits 5 s and starts it. Any
        /// other value leaves it as is. Every path then blocks the calling thread for 10 s, so a
        /// stop/start takes about 15 s.
        /// </summary>
        public void postgreRestart()
        {
            string serviceName = TELRARA900Startup.Properties.Settings.Default.POSTGRE_SVC_NAME;
            int ret = ServiceControl.Instance.ServiceStartCheck(serviceName);
            switch (ret)
            {
                case 0:
                    ServiceControl.Instance.ServiceStart(serviceName);
                    break;
                case 1:
                    ServiceControl.Instance.ServiceStop(serviceName);
                    System.Threading.Thread.Sleep(5000);
                    ServiceControl.Instance.ServiceStart(serviceName);
                    break;
                default:
                    break;
            }
            System.Threading.Thread.Sleep(10000);       // 停止/起動10 sec
        }

        private string progDirectoryGet()
        {
            string ret = FileUtility.Instance.ParentDirectoryGet();
            return ret;
        }

        private void installStart(string fname)
        {
            ProcessControl.Instance.ExtProcessStartWait(fname);
        }

        private void installStart(string fname,
                                  string arg1)
        {
            ProcessControl.Instance.ExtProcessStartWait(fname, arg1);
        }

        const string POSTGRE_CONFIG_FNAME = "pg_hba.conf";
        const string POSTGRE_CNFBAK_FNAME = "pg_hba.bak";

        /// <summary>
        /// Fixed data directory. If pg_hba.conf is not found there, the pg_hba edit is skipped.
        /// </summary>
        const string POSTGRE_CONFIG_PATH = @"C:/PostgreSQL/9.2/data/";
        const string POSTGRE_CONFIG_CODE = "# IPv4 local connections:";
        /// <summary>
        /// Joined with the address and ADD2, this makes one pg_hba line: type host, database all,
        /// user all, address/24, method md5.
        /// </summary>
        const string POSTGRE_CONFIG_ADD1 = "host    all             all             ";
        const string POSTGRE_CONFIG_ADD2 = "/24            md5";

        const string POSTGRE_PROC_CONFIG_FNAME = "postgresql.conf";
        const string POSTGRE_PROC_CBFBAK_FNAME = "postgresql.bak";

        public const string INSTALL_KIND = "Kind";
        public const string INSTALL_PROGRAM = "Path";
        public const string INSTALL_OPTION = "Option";
        public const string INSTALL_TITLE = "Title";
        public const string INSTALL_SUBTITLE = "SubTitle";
        public const string INSTALL_STTMSG = "SttMsg";
        public const string INSTALL_ENDMSG = "EndMsg";
        public const string INSTALL_ERRMSG = "ErrMsg";

        /// <summary>
        /// Field positions within a list-file line.
        /// </summary>
        public const short INSTALLNO_PROGRAM = 0;
        public const short INSTALLNO_OPTION = 1;
        public const short INSTALLNO_TITLE = 2;
        public const short INSTALLNO_SUBTITLE = 3;
        public const short INSTALLNO_STTMSG = 4;
        public const short INSTALLNO_ENDMSG = 5;
        public const short INSTALLNO_ERRMSG = 6;

        const short INSTALL_TYPE_MIDDLE = 1;
        const short INSTALL_TYPE_SYSTEM = 2;
        const short INSTALL_TYPE_ENVIRONMENT = 3;

        const string INSTALL_FILE_PATH = "./";
        const string INSTALL_FILE_NAME = "installProgram.txt";

    }
}
