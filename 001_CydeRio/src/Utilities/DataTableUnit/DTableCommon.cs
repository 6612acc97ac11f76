/*
 * Offers one shared instance, created on first use, that removes every row from a DataTable and
 * ignores any error while doing so.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Data;

namespace CydeRio.Utilities.DataTableUnit
{
    /// <summary>
    /// DataTable共通操作ユニット
    /// </summary>
    class DTableCommon
    {
        /// <summary>
        /// インスタンスマネージャー
        /// </summary>
        private static DTableCommon instance = null;

        /// <summary>
        /// インスタンスゲッター
        /// </summary>
        public static DTableCommon Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DTableCommon();
                }
                return instance;
            }
        }

        /// <summary>
        /// DataTableの初期化（行の削除）
        /// </summary>
        /// <param name="dTable"></param>
        public void dTableInit(DataTable dTable)
        {
            // A null table is left alone.
            if (dTable != null)
            {
                DataRow[] rows = null;
                try
                {
                    // Select() with no filter copies the current rows into an array first, so rows
                    // can be removed from the collection while that array is walked; any exception
                    // is swallowed, so the method never throws.
                    rows = dTable.Select();

                    Array.ForEach(rows, (row) => { dTable.Rows.Remove(row); });
                }
                catch
                {
                    // 行がなければ、エラー　何もしない
                }
                rows = null;
            }
        }

        /// <summary>
        /// DataTableエラー処理（処理なし）
        /// </summary>
        /// <param name="errmsg">エラーメッセージ</param>
        public void dTableError(string errmsg)
        {
        }
    }
}
