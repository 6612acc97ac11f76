/*
 * Tracks check and recovery results per index in an in-memory DataTable keyed by the pair of
 * config file name and index name. A second one-column table lists the index names of one config
 * file. CheckResultTableRegist builds the columns and must run before any other method on the
 * result table. Rows are added with CheckResultTableAdd, changed through
 * CheckResultTableUpdateCommon and its wrappers, and read back as ID strings, flags or a copied
 * name table. Updates and ID reads act on the first row whose config and index both match.
 */
using System;
using System.Data;

namespace TELRARA900UtilityTool.Utility
{
    class DtCheckResult
    {
        private static DtCheckResult instance;
        public static DtCheckResult Instance 
        {
            get
            {
                if (instance == null)
                {
                    instance = new DtCheckResult();
                }
                return instance;
            }
        }

        //define
        public const string DF_CONFIG_FILE      = "ConfigFile";
        public const string DF_INDEX_NAME       = "IndexName";
        public const string DF_CHECK_RESULT     = "CheckResult";
        public const string DF_ATTRIBUTE        = "Attribute";
        public const string DF_RELATION         = "Relation";
        public const string DF_MULTI_INDEX      = "MultiIndex";
        public const string DF_CURRENT_INDEX    = "CurrentIndex";
        public const string DF_MDX              = "Mdx";
        public const string DF_CACHE            = "Cache";
        public const string DF_FV               = "Fv";
        public const string DF_RECOVER_RESULT   = "RecoverResult";
        public const string DF_TOPDATA_ID       = "TopDataId";
        public const string DF_LASTDATA_ID      = "LastDataId";
        public const string DF_TMEMDATA_ID      = "topDataIDMem";

        /// <summary>
        /// Result codes for CheckResult and RecoverResult: -1 means not yet done, 0 OK and 1 NG.
        /// Rows start at -1.
        /// </summary>
        public const int DF_RESULT_NOT  = (-1);
        public const int DF_RESULT_OK   = (0);
        public const int DF_RESULT_NG   = (1);
        /// <summary>
        /// Flag values for the Attribute to Fv columns. Rows start with every flag at 1.
        /// </summary>
        public const int DF_AVAILABLE   = 1;
        public const int DF_NON_AVAILABLE   = 0;

        /// <summary>
        /// Marks a top or last data ID as not used. CheckResultTableIdGet refuses to return an ID
        /// pair holding it.
        /// </summary>
        public const ulong DF_NOTUSED_DATA = UInt64.MaxValue;   // 18446744073709551615

        /// <summary>
        /// Both are null until their Regist method runs.
        /// </summary>
        private System.Data.DataTable CheckResultTable;
        private System.Data.DataTable IndexNameTable;


        /// <summary>
        /// 구조 생성
        /// </summary>
        public void CheckResultTableRegist()
        {
            CheckResultTable = new System.Data.DataTable();
            CheckResultTable.Columns.Add(DF_CONFIG_FILE,typeof(System.String));
            CheckResultTable.Columns.Add(DF_INDEX_NAME,typeof(System.String));
            // Result and flag columns are Int32 and the three ID columns UInt64, so readers cast
            // them to int and ulong.
            CheckResultTable.Columns.Add(DF_CHECK_RESULT, typeof(System.Int32));
            CheckResultTable.Columns.Add(DF_ATTRIBUTE, typeof(System.Int32));
            CheckResultTable.Columns.Add(DF_RELATION, typeof(System.Int32));
            CheckResultTable.Columns.Add(DF_MULTI_INDEX, typeof(System.Int32));
            CheckResultTable.Columns.Add(DF_CURRENT_INDEX, typeof(System.Int32));
            CheckResultTable.Columns.Add(DF_MDX, typeof(System.Int32));
            CheckResultTable.Columns.Add(DF_CACHE, typeof(System.Int32));
            CheckResultTable.Columns.Add(DF_FV, typeof(System.Int32));
            CheckResultTable.Columns.Add(DF_RECOVER_RESULT, typeof(System.Int32));
            CheckResultTable.Columns.Add(DF_TOPDATA_ID, typeof(System.UInt64));
            CheckResultTable.Columns.Add(DF_LASTDATA_ID, typeof(System.UInt64));
            CheckResultTable.Columns.Add(DF_TMEMDATA_ID, typeof(System.UInt64));
            CheckResultTableInit();
        }

        /// <summary>
        /// Indexname을 title에 갖는 Table Init 
        /// </summary>
        public void CheckResultTableInit()
        {
            DtCommon.Instance.dTableInit(CheckResultTable);
        }

        /// <summary>
        /// Checked & Recovered 결과를 Data결과, Result를 -1
        /// </summary>
        public void CheckResultTableDataInit()
        {
            // Resets the results of every row to their Add defaults while keeping the config and
            // index names, so the same list can be checked again.
            foreach(DataRow drow in CheckResultTable.Rows)
            {
                drow[DF_CHECK_RESULT] = DF_RESULT_NOT;
                drow[DF_ATTRIBUTE] = DF_AVAILABLE;
                drow[DF_RELATION] = DF_AVAILABLE;
                drow[DF_MULTI_INDEX] = DF_AVAILABLE;
                drow[DF_CURRENT_INDEX] = DF_AVAILABLE;
                drow[DF_MDX] = DF_AVAILABLE;
                drow[DF_CACHE] = DF_AVAILABLE;
                drow[DF_FV] = DF_AVAILABLE;
                drow[DF_RECOVER_RESULT] = DF_RESULT_NOT;
                // The int 0 is converted to the column's UInt64 when stored, which is why the
                // (ulong) casts in the ID getters succeed.
                drow[DF_TOPDATA_ID] = 0;
                drow[DF_LASTDATA_ID] = 0;
                drow[DF_TMEMDATA_ID] = 0;
            }
        }

        /// <summary>
        /// check 결과 data를 add하는 method
        /// </summary> 
        public void CheckResultTableAdd(string idxname ,string configname)
        {
            // topDataIDMem starts at 0 here until CheckResultTableUpdate64 sets it.
            DataRow drow = CheckResultTable.NewRow();
            drow[DF_CONFIG_FILE] = configname;
            drow[DF_INDEX_NAME] = idxname;
            drow[DF_CHECK_RESULT] = DF_RESULT_NOT;          //check default : -1
            drow[DF_ATTRIBUTE] = DF_AVAILABLE;
            drow[DF_RELATION] = DF_AVAILABLE;
            drow[DF_MULTI_INDEX] = DF_AVAILABLE;
            drow[DF_CURRENT_INDEX] = DF_AVAILABLE;
            drow[DF_MDX] = DF_AVAILABLE;
            drow[DF_CACHE] = DF_AVAILABLE;
            drow[DF_FV] = DF_AVAILABLE;
            drow[DF_RECOVER_RESULT] = DF_RESULT_NOT;        //recover default : -1
            drow[DF_TOPDATA_ID] = 0;                        //topDataID
            drow[DF_LASTDATA_ID] = 0;                       //lastDataID
            drow[DF_TMEMDATA_ID] = 0;                       //topDataIDMem

            string CheckResultLog = "-- CheckResultTable-- idx[" + idxname + "] config["+configname+"]";
            LogWrite.Instance.LogWriteData(CheckResultLog);
            // Rows are appended without a duplicate check. A second row with the same config and
            // index is never reached by updates or ID reads, which stop at the first match.
            CheckResultTable.Rows.Add(drow);
        }
        /// <summary>
        /// Copies index names into dt in row order, starting at dt[0]. dt must have room for every
        /// row. Otherwise the out-of-range error is caught, logged to the console and false is
        /// returned, with the names written so far left in place.
        /// </summary>
        public bool ReadMddbPath(ref string[] dt)
        {
            bool ret = false;
            try
            {
                short no = 0;
                foreach (DataRow drow in CheckResultTable.Rows)
                {
                    dt[no] = (string)drow[DF_INDEX_NAME];
                    no++;
                }
                ret = true;
            }
            catch(Exception e)
            {
                Console.WriteLine("ReadMddbPath: " + e.Message);
            }
            return ret;
        }
        
        /// <summary>
        /// Sets column item of the first row matching both names and stops, and a missing row
        /// changes nothing. item must be a column name such as DF_MDX, and an unknown name throws
        /// out of this method uncaught.
        /// </summary>
        public void CheckResultTableUpdateCommon(string idxname, string cfgname, string item, int value)
        {
            foreach (DataRow drow in CheckResultTable.Rows)
            {
                if (cfgname == (string)drow[DF_CONFIG_FILE] && idxname == (string)drow[DF_INDEX_NAME])
                {
                    drow[item] = value;
                    break;
                }
            }
        }
        /// <summary>
        /// Same as CheckResultTableUpdateCommon but for the UInt64 ID columns, such as
        /// DF_TOPDATA_ID.
        /// </summary>
        public void CheckResultTableUpdateCommon64(string idxname, string cfgname, string item, ulong value)
        {
            foreach (DataRow drow in CheckResultTable.Rows)
            {
                if (cfgname == (string)drow[DF_CONFIG_FILE] && idxname == (string)drow[DF_INDEX_NAME])
                {
                    drow[item] = value;
                    break;
                }
            }
        }
        public void CheckResultTableUpdate(string idxname, string cfgname, string item, int value)
        {
            CheckResultTableUpdateCommon(idxname, cfgname, item, value);
        }

        public void CheckResultTableUpdate64(string idxname, string cfgname, string item, ulong value)
        {

            CheckResultTableUpdateCommon64(idxname, cfgname, item, value);
        }
        /// <summary>
        /// Stores a DF_RESULT_* code as the check result, e.g. DF_RESULT_NG after a failed check.
        /// </summary>
        public void CheckResultTableChecked(string idxname, string cfgname, int value)
        {
            string item = DF_CHECK_RESULT;
            CheckResultTableUpdateCommon(idxname, cfgname, item, value);
        }
        /// <summary>
        /// Stores a DF_RESULT_* code as the recover result.
        /// </summary>
        public void CheckResultTableRecovered(string idxname, string cfgname, int value)
        {
            string item = DF_RECOVER_RESULT;
            CheckResultTableUpdateCommon(idxname, cfgname, item, value);
        }

        public void CheckResultTableRecoveredAll(int value)
        {
            string item = DF_RECOVER_RESULT;

            // Each row's own names are passed back to CheckResultTableUpdateCommon, which picks
            // the first matching row. So when two rows share a pair, only the first gets the
            // value.
            foreach (DataRow drow in CheckResultTable.Rows)
            {
                string tmpidx = (string)drow[DF_INDEX_NAME];
                string tmpcfg = (string)drow[DF_CONFIG_FILE];
                CheckResultTableUpdateCommon(tmpidx, tmpcfg, item, value);
            }
        }

        // Id  Get : 
        public bool CheckResultTableIdGet(string idxname, string cfgname, ref string topid, ref string lastid)
        {
            bool ret = false;
            foreach (DataRow drow in CheckResultTable.Rows)
            {
                string tmpcfgname = (string)drow[DF_CONFIG_FILE];
                string tmpidxname = (string)drow[DF_INDEX_NAME];
                if (cfgname == tmpcfgname && idxname == tmpidxname)
                {
                    // For example, top 100 and last 250 give "100" and "250". A fresh row gives
                    // "0" and "0" with true.
                    ulong id = (ulong)drow[DF_TOPDATA_ID];
                    ulong lastId = (ulong)drow[DF_LASTDATA_ID];
                    // If either ID is DF_NOTUSED_DATA, the refs stay unchanged and false is
                    // returned. The search ends at the first matching row in both cases.
                    if (id != DF_NOTUSED_DATA && lastId != DF_NOTUSED_DATA)
                    {
                        topid = id.ToString();
                        lastid = lastId.ToString();
                        ret = true;
                        break;
                    }
                    else
                    {
                        logFileWrite("ID is Notused data...");
                    }
                    break;
                }
            }
            // Also false when no row matches, in which case topid and lastid are untouched.
            return ret;
        }

        // Id memory  Get : 
        public bool CheckResultTableTopMemIdGet(string idxname, string cfgname, ref string topmemId)
        {
            // Returns the topDataIDMem value as text for the first matching row. It returns false
            // and leaves topmemId unchanged when no row matches.
            bool ret = false;
            foreach (DataRow drow in CheckResultTable.Rows)
            {
                string tmpcfgname = (string)drow[DF_CONFIG_FILE];
                string tmpidxname = (string)drow[DF_INDEX_NAME];
                if (cfgname == tmpcfgname && idxname == tmpidxname)
                {
                    // A row straight from CheckResultTableAdd holds 0 there.
                    ulong id = (ulong)drow[DF_TMEMDATA_ID];
                    topmemId = id.ToString();
                    ret = true;
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// True unless some matching row still has CheckResult -1, so a pair that is not in the
        /// table also counts as checked. Every row is scanned.
        /// </summary>
        public bool CheckIndexChecked(string idxname ,string cfgname)
        {
            bool ret = true;

            foreach (DataRow drow in CheckResultTable.Rows)
            {
                string tmpcfgname = (string)drow[DF_CONFIG_FILE];
                string tmpidxname = (string)drow[DF_INDEX_NAME];
                if (cfgname == tmpcfgname && idxname == tmpidxname && DF_RESULT_NOT == (int)drow[DF_CHECK_RESULT])
                {
                    ret = false;
                }
            }
            return ret;   
        }

        /// <summary>
        /// Returns false only when a matching row has RecoverResult DF_RESULT_OK. A pair not in the
        /// table, or one at -1 or NG, gives true.
        /// </summary>
        public bool CheckIndexRecovered(string idxname, string cfgname)
        {
            bool ret = true;

            foreach (DataRow drow in CheckResultTable.Rows)
            {
                string tmpcfgname = (string)drow[DF_CONFIG_FILE];
                string tmpidxname = (string)drow[DF_INDEX_NAME];
                if (cfgname == tmpcfgname && idxname == tmpidxname && (int)drow[DF_RECOVER_RESULT] == DF_RESULT_OK)
                {
                    ret = false;
                }
            }
            return ret;
        }

        /// <summary>
        /// Builds the one-column name list and must run before IndexNamaTableMake.
        /// </summary>
        public void IndexNameTableRegist()
        {
            IndexNameTable = new System.Data.DataTable();
            IndexNameTable.Columns.Add(DF_INDEX_NAME, typeof(System.String));
            IndexNameTableInit();
        }
        public void IndexNameTableInit()
        {
            DtCommon.Instance.dTableInit(IndexNameTable);
        }
        
        /// <summary>
        /// Clears the name list and refills it, in row order, with the index names of every result
        /// row for cfgname. If IndexNameTableRegist has not run, each add fails and is only printed
        /// to the console.
        /// </summary>
        public void IndexNamaTableMake(string cfgname)
        {
            IndexNameTableInit();
            foreach (DataRow drow in CheckResultTable.Rows)
            {
                string tmpcfgname = (string)drow[DF_CONFIG_FILE];
                if (cfgname == tmpcfgname)
                {
                    try
                    {
                        string tmpidxname = (string)drow[DF_INDEX_NAME];
                        DataRow newRow = IndexNameTable.NewRow();
                        newRow[DF_INDEX_NAME] = tmpidxname;
                        IndexNameTable.Rows.Add(newRow);
                        Console.WriteLine("IndexNamaTableMake[index_name]: " + tmpidxname);
                    }
                    catch (System.Exception e)
                    {
                        Console.WriteLine("IndexNamaTableMake: " + e.Message);
                    }
                }
            }
        }
        /// <summary>
        /// Hands out a copy so callers cannot change IndexNameTable. True is returned on both
        /// paths, and when the copy throws, for example before IndexNameTableRegist, idxtbl keeps
        /// its old value.
        /// </summary>
        public bool GetIndexNameFromCheckResultTable(ref System.Data.DataTable idxtbl)
        {
            try
            {
                idxtbl = IndexNameTable.Copy();
            }
            catch
            {
                return true;
            }
            return true;
        }

        private void logFileWrite(string msg)
        {
            LogWrite.Instance.LogWriteData(msg);
        }
    }
}
