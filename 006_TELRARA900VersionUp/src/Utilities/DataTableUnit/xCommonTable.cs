///
/// @file xCommonTable.cs
/// @brief FSTT_STATUS_INFO関連テーブルの操作に関する処理を提供するモジュールヘッダ
///
///------------------------------------------------------------------------------
///
using System;
using System.Collections.Generic;
using System.Windows;
using System.Diagnostics;
using System.Data;

namespace TELRARA900VersionUp.Utilities.DataTableUnit
{
    /// <summary>
    /// FSTT_STATUS_INFO関連テーブル
    /// </summary>
    class xCommonTable
    {
        #region 制御変数(Private Value)
        /// <summary> インスタンス </summary>
        private static xCommonTable instance;
        #endregion

        #region プロパティ宣言

        /// <summary>
        /// FSTT_STATUS_INFO関連テーブル用のインスタンスを生成し返却する
        /// </summary>
        public static xCommonTable Instance
        {
            // The first access creates the single shared instance, and every later access returns
            // that same object. Creation takes no lock.
            get
            {
                if (instance == null)
                {
                    instance = new xCommonTable();
                }
                return instance;
            }
        }
        #endregion

        #region 参照
        /// <summary>
        /// FSTT_STATUS_INFO関連テーブルを初期化する
        /// </summary>
        /// <param name="dTable">FSTT_STATUS_INFO関連テーブル</param>
        /// <returns></returns>
        public void dTableInit(DataTable dTable)
        {
            if (dTable != null)
            {
                try
                {
                    // Select() with no filter returns a separate array holding every row. Rows can
                    // then be removed from dTable.Rows while this array is walked. Removing rows
                    // while enumerating Rows directly would throw.
                    DataRow[] rows = dTable.Select();
                    Array.ForEach(rows, row => dTable.Rows.Remove(row));
                    rows = null;
                }
                catch (Exception ex)
                {
                    // A failure is only written to debug output, and the method returns nothing,
                    // so the caller cannot tell whether the table was emptied. A null table is
                    // skipped without any message.
                    Debug.WriteLine("DataTable Remove Error.. " + ex.Message);
                }
            }
        }

        /// <summary>
        /// FSTT_STATUS_INFO関連テーブルのエラー処理(処理なし)
        /// </summary>
        /// <param name="errmsg">エラーメッセージ</param>
        /// <returns></returns>
        public void dTableError(string errmsg)
        {
        }

        #endregion

    }
}
