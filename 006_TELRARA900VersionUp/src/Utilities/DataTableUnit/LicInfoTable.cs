using System;
using System.Linq;
using System.Data;
#if TELRARA900STARTUP
// Built into 004 too, where the tables are 004's MainWindow's.
using MainWindow = TELRARA900Startup.MainWindow;
#endif

namespace TELRARA900VersionUp.Utilities.DataTableUnit
{
    /// <summary>
    /// Column definitions and helpers for the two in-memory tables MainWindow.licTable and
    /// MainWindow.licInfoTable. The Add methods always write to those static tables, whatever table
    /// was passed to Regist.
    /// </summary>
    class LicInfoTable
    {
        // 実体
        private static LicInfoTable instance;

        /// <summary>
        /// シングルトン
        /// </summary>
        public static LicInfoTable Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LicInfoTable();
                }
                return instance;
            }
        }

        #region テーブルデータ取得用定数定義

        // 認証キー情報
        public const string LIC_REG_KEY = "RegKey";                   // 認証キー 
        public const string LIC_MODEL_NAME = "ModelName";             // 型式名
        public const string LIC_ACT_STS = "ActSts";                   // アクティベーション状態
        public const string LIC_REG_NO = "RegNum";                    // 登録可能数
        public const string LIC_ACT_FLAG = "ActFlag";                 // Trueでアクティベート可能

        // 顔照合使用ライセンス情報
        public const string LIC_INF_SEQ = "Seq";                    // INDEX
        public const string LIC_INF_KEY = "LicenseKey";             // ライセンスキー
        public const string LIC_INF_KEYSTATE = "LicenseKeyState";   // ライセンスキー状態
        public const string LIC_INF_PRODUCT = "Product";            // ライセンスを発行したプロダクト
        public const string LIC_INF_NAME = "LicenseName";           // ライセンス名
        public const string LIC_INF_CHNUM = "ChNumber";             // 発行数
        public const string LIC_INF_EXPDATE = "ExpirationDate";     // 有効期限
        public const string LIC_INF_CRUSER = "CreateUser";          // レコード作成者
        public const string LIC_INF_CRDATE = "CreateDateTime";      // レコード作成日時
        public const string LIC_INF_UPUSER = "UpdateUser";          // レコード更新者
        public const string LIC_INF_UPDATE = "UpdateDateTime";      // レコード更新日時

        #endregion // テーブルデータ取得用定数定義

        #region メソッド

        /// <summary>
        /// 商品情報テーブル定義関数
        /// </summary>
        /// <param name="dt">テーブル変数の参照</param>
        public void licTableRegist(DataTable dt)
        {
            // The column names double as keys for row access and for the filter in
            // ucLicenseTabChangeEnable, so renaming a constant changes both.
            dt.Columns.Add(LIC_REG_KEY, typeof(string));      // 認証キー
            dt.Columns.Add(LIC_MODEL_NAME, typeof(string));   // 型式名
            dt.Columns.Add(LIC_ACT_STS, typeof(string));      // アクティベーション状態
            // The registrable count is kept as a string, not a number, so sorting or comparing it
            // is textual.
            dt.Columns.Add(LIC_REG_NO, typeof(string));       // 登録数
            dt.Columns.Add(LIC_ACT_FLAG, typeof(bool));      // アクティベート可能フラグ

            // 内容を初期化する。
            this.licTableInit(dt);
            
        }

        /// <summary>
        /// 顔照合使用ライセンスライセンス情報テーブル定義関数
        /// </summary>
        /// <param name="dt">テーブル変数の参照</param>
        public void licInfoTableRegist(DataTable dt)
        {
            // テーブル定義、左端から右に向かって設定する
            dt.Columns.Add(LIC_INF_SEQ, typeof(int));             // INDEX
            dt.Columns.Add(LIC_INF_KEY, typeof(string));          // ライセンスキー
            dt.Columns.Add(LIC_INF_KEYSTATE, typeof(short));      // ライセンスキー状態
            dt.Columns.Add(LIC_INF_PRODUCT, typeof(string));      // ライセンスを発行したプロダクト
            dt.Columns.Add(LIC_INF_NAME, typeof(string));         // ライセンス名
            dt.Columns.Add(LIC_INF_CHNUM, typeof(short));         // 発行数
            dt.Columns.Add(LIC_INF_EXPDATE, typeof(DateTime));    // 有効期限
            dt.Columns.Add(LIC_INF_CRUSER, typeof(string));       // レコード作成者
            dt.Columns.Add(LIC_INF_CRDATE, typeof(DateTime));     // レコード作成日時
            dt.Columns.Add(LIC_INF_UPUSER, typeof(string));       // レコード更新者
            dt.Columns.Add(LIC_INF_UPDATE, typeof(DateTime));     // レコード更新日時

            // 内容を初期化する。
            this.licInfoTableInit(dt);

        }

        /// <summary>
        /// 商品情報テーブルイニシャル関数
        /// </summary>
        /// <param name="dt">テーブル変数の参照</param>
        public void licTableInit(DataTable dt)
        {
            this.commonTableInit(dt);
        }

        /// <summary>
        /// 顔照合使用ライセンスライセンス情報テーブルイニシャル関数
        /// </summary>
        /// <param name="dt">テーブル変数の参照</param>
        public void licInfoTableInit(DataTable dt)
        {
            this.commonTableInit(dt);
        }

        private void commonTableInit(DataTable dTable)
        {
            // Both tables reset through the same xCommonTable routine, so they reset the same way.
            xCommonTable.Instance.dTableInit(dTable);
        }

        /// <summary>
        /// 商品情報テーブル データ追加関数
        /// </summary>
        /// <param name="key">商品キー</param>
        /// <param name="name">モデル名</param>
        /// <param name="sts">アクティベーション状態</param>
        /// <param name="regno">登録数</param>
        /// <param name="flag">フラグ</param>
        public void licenseTableAdd(string key, string name, string sts, string regno, bool flag)
        {
            DataRow row = MainWindow.licTable.NewRow();

            row[LIC_REG_KEY] = key;
            row[LIC_MODEL_NAME] = name;
            row[LIC_ACT_STS] = sts;
            row[LIC_REG_NO] = regno;
            row[LIC_ACT_FLAG] = flag;

            MainWindow.licTable.Rows.Add(row);
        }

        /// <summary>
        /// 顔照合使用ライセンスライセンス情報テーブル データ追加関数
        /// </summary>
        /// <param name="seq">INDEX</param>
        /// <param name="key">ライセンスキー</param>
        /// <param name="keystate">ライセンスキー状態</param>
        /// <param name="product">ライセンスを発行したプロダクト</param>
        /// <param name="name">ライセンス名</param>
        /// <param name="chnum">発行数</param>
        /// <param name="expdate">有効期限</param>
        /// <param name="cuser">レコード作成者</param>
        /// <param name="cdate">レコード作成日時</param>
        /// <param name="upuser">レコード更新者</param>
        /// <param name="update">レコード更新日時</param>
        public void licenseInfoTableAdd(int seq,
                                    string key, short keystate, string product, string name, short chnum,
                                    string expdate, string cuser, string cdate, string upuser, string update)
        {
            DataRow row = MainWindow.licInfoTable.NewRow();
            
            row[LIC_INF_SEQ] = seq;
            row[LIC_INF_KEY] = key;
            row[LIC_INF_KEYSTATE] = keystate;
            row[LIC_INF_PRODUCT] = product;
            row[LIC_INF_NAME] = name;
            row[LIC_INF_CHNUM] = chnum;
            // Empty strings leave the column DBNull. Non-empty date text is converted by DataTable
            // to DateTime and throws if it cannot be parsed. A null argument is not empty, so it
            // is passed through to the assignment.
            if (expdate != string.Empty)
            {
                row[LIC_INF_EXPDATE] = expdate;
            }
            if (cuser != string.Empty)
            {
                row[LIC_INF_CRUSER] = cuser;
            }
            if (cdate != string.Empty)
            {
                row[LIC_INF_CRDATE] = cdate;
            }
            if (upuser != string.Empty)
            {
                row[LIC_INF_UPUSER] = upuser;
            }
            if (update != string.Empty)
            {
                row[LIC_INF_UPDATE] = update;
            }

            MainWindow.licInfoTable.Rows.Add(row);
        }

        /// <summary>
        /// ライセンスタブ内で未認証ならタブ変更不可とする
        /// </summary>
        /// <returns></returns>
        public bool ucLicenseTabChangeEnable()
        {
            bool en = true;

            // 事前に使われたくないキーを選択する
            DataRow[] rows = MainWindow.licTable.Select("ActFlag = false");
            if (rows.Length > 0)
            {
                en = false;
            }
            return en;
        }

        #endregion // メソッド
    }
}
