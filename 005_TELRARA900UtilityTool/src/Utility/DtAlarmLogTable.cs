/*
 * Prepares an alarm log DataTable with five string columns and appends rows to it.
 * almLogTableRegist adds the columns and then passes the table to DtCommon.dTableInit.
 * almLogDataTableAdd fills a new row by the column constants, so the table must have been prepared
 * by almLogTableRegist first.
 */
using System;
using System.Data;
using System.Windows;

namespace TELRARA900UtilityTool.Utility
{
    /*
     * @file    UtilityDtable.cs
     * @brief   データテーブルクラス
     * @note    ユーティリティツールのみで使用するための簡素化した汎用クラスのため、元ソースが分からない場合は触らないこと
    */
    class DtAlarmLogTable
    {
        /// <summary>
        /// Column names shared by the column setup and the row filler; cells can be read back by
        /// these names.
        /// </summary>
        public const string ALMLOGTBL_NODENO          = "NodeNo";
        public const string ALMLOGTBL_IPADR           = "Ipa";
        public const string ALMLOGTBL_ALMID           = "AlarmId";
        public const string ALMLOGTBL_SEQ             = "Seq";
        public const string ALMLOGTBL_DATE            = "Dtime";


        #region インスタンスパターン
        static DtAlarmLogTable instance;
        public static DtAlarmLogTable Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DtAlarmLogTable();
                }
                return instance;
            }
        }
        #endregion

        //  アラームデータテーブル登録処理
        public void almLogTableRegist(DataTable dt)
        {
            // Calling this twice on one table throws DuplicateNameException, because a DataTable
            // rejects a second column with the same name.
            dt.Columns.Add(ALMLOGTBL_NODENO, typeof(string));
            dt.Columns.Add(ALMLOGTBL_IPADR, typeof(string));
            dt.Columns.Add(ALMLOGTBL_ALMID, typeof(string));
            dt.Columns.Add(ALMLOGTBL_SEQ, typeof(string));
            dt.Columns.Add(ALMLOGTBL_DATE, typeof(string));
            almLogDataTableInit(dt);
        }
        //  アラームデータテーブル初期化処理
        public void almLogDataTableInit(DataTable dt)
        {
            DtCommon.Instance.dTableInit(dt);
        }
        //  アラームデータテーブル追加処理
        public bool almLogDataTableAdd(DataTable dt, string nno, string ipa, string id, string seq, string dtime)
        {
            bool ret = false;
            try
            {
                // If a column is missing, the indexer throws ArgumentException, which is passed to
                // DtCommon.dTableError; the method then returns false without adding a row.
                DataRow row = dt.NewRow();
                {
                    row[ALMLOGTBL_NODENO]         = nno;
                    row[ALMLOGTBL_IPADR]          = ipa;
                    row[ALMLOGTBL_ALMID]          = id;
                    row[ALMLOGTBL_SEQ]            = seq;
                    row[ALMLOGTBL_DATE]           = dtime;
                }
                dt.Rows.Add(row);
                ret = true;
            }
            catch(Exception ex)
            {
                DtCommon.Instance.dTableError(ex.Message);
            }
            return ret;
        }
    }
}
