/*
 * Gathers MDDB configuration paths from the PostgreSQL "MM" database into the DtCheckResult table,
 * and resets MDDB data directories from an init copy. MddbIndexSearch tries ConfigFilePathGetV3
 * first, falls back to ConfigFilePathGet, and then adds each returned row's name and path.
 * MddbIndexInitialize reads the stored paths back from DtCheckResult and renames each path's
 * parent directory with a timestamp suffix. It then copies the matching folder under init into
 * that place.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Windows;
using System.Linq;
using MddbLib;
using System.Runtime.InteropServices;
using Npgsql;

namespace TELRARA900UtilityTool.Utility
{
    class MddbIndex
    {
        public const string INDEX_FILE_PATH = "\\face";

        const string MDDB_FILE_PATH = "C:/TELRARA900/mddb";
        const string MDDB_INIFILE_PATH = "/init";

        private string[] MDDB_DB_PATH = { "/01_face", "/02_face" };

        private static MddbIndex instance;
        public static MddbIndex Instance {
            get
            {
                if(instance == null)
                {
                    instance = new MddbIndex();
                }
                return instance;
            }
        }

        public void MddbIndexSearch()
        {
            NpgsqlConnection wConnection = null;
            NpgsqlDataReader wDataReader = null;

            if (DbConnect.Instance.ConnectPostgre("MM", ref wConnection))
            {
                if (!DbMddbInfo.Instance.ConfigFilePathGetV3(wConnection, ref wDataReader))
                {
                    if (!DbMddbInfo.Instance.ConfigFilePathGet(wConnection, ref wDataReader))
                    {
                        return;
                    }
                }

                // Column 0 of each row is the path and column 1 the name; they are passed to
                // CheckResultTableAdd in the order name, path.
                while (wDataReader.Read())
                {
                    String mddb_path = wDataReader.GetString(0);
                    String mddb_name = wDataReader.GetString(1);
                    DtCheckResult.Instance.CheckResultTableAdd(mddb_name, mddb_path);
                }

                DbConnect.Instance.ClosePostgre(wConnection);
            }
        }

        public Int32 MddbIndexInitialize(ref string msg)
        {
            DateTime dt = DateTime.Now;
            // One suffix, "_" plus yyyyMMddHHmmss, is shared by every directory renamed in this
            // call.
            string writedatetime = "_" + dt.ToString("yyyyMMddHHmmss");
            // Stays -1 when no path is read or the first slot is null, so callers can tell that
            // nothing was done.
            Int32 result = -1;
            msg = string.Empty;
            //V4.0.0
            const int MDDB_DB_MAX = 10;

            // Holds up to 10 paths; slots left null mark the end, and the loop below stops at the
            // first null.
            string[] mddbpath = new string[MDDB_DB_MAX];
            for (short i = 0; i < MDDB_DB_MAX; i++)
            {
                mddbpath[i] = null;
            }

            if (!DtCheckResult.Instance.ReadMddbPath(ref mddbpath))
            {
                msg = " -- mddb path nothing.";
                logFileWrite(msg);
            }
            else
            {
                //バックアップフォルダの作成
                
                foreach(string s in mddbpath)
                {
                    if(s == null)
                    {
                        break;
                    }
                    string parentPath = FileAccess.Instance.parentDirectoryGet(s);
                    result = FileAccess.Instance.dirRename(parentPath, writedatetime, ref msg);

                    // A dirRename result of 0 triggers the copy from init. A result of 1 returns 1
                    // at once without handling later paths. Any other value becomes 0, and that
                    // path is skipped without a copy.
                    switch (result)
                    {
                        case 0:
                            {
                                string from = FileAccess.Instance.parentDirectoryGet(parentPath) + "/init/" + FileAccess.Instance.childDirectoryGet(parentPath);
                                FileAccess.Instance.dirCopy(from, parentPath);
                            }
                            break;
                        case 1:
                            return result;
                        default:
                            result = 0;
                            break;

                    }
                }
            }

            return result;
        }

        #region Function
        private void logFileWrite(string msg)
        {
            LogWrite.Instance.LogWriteData(msg);
        }
        #endregion
    }
}
