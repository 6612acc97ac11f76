/*
 * Turns a local DateTime into UTC text that DbServerInfo embeds in its SQL as datetime values.
 */
using System;

namespace TELRARA900UtilityTool.Utility
{
    /*
     * @file    UtilityDtimeConvert.cs
     * @brief   日付関連変換処理クラス
     * @note    ユーティリティツールのみで使用するための簡素化した汎用クラスのため、元ソースが分からない場合は触らないこと
    */
    class DtimeConvert
    {
        #region インスタンスパターン
        static DtimeConvert instance;
        public static DtimeConvert Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DtimeConvert();
                }
                return instance;
            }
        }
        #endregion

        //  ローカル時間からUTCに変換して、文字列で返す
        public string ConvertLocalToUtcDatetime(DateTime dtimelocal)
        {
            // Treats the value as this machine's local time: 14:05:09 at UTC+9 becomes 05:05:09
            // UTC, formatted yyyy-MM-dd HH:mm:ss with a 24-hour clock, no fractions and no zone
            // marker.
            TimeZoneInfo jst = TimeZoneInfo.Local;
            DateTime dtimeutc = TimeZoneInfo.ConvertTimeToUtc(dtimelocal, jst);
            string convertUtc = dtimeutc.ToString("yyyy-MM-dd HH:mm:ss");
            return convertUtc;
        }

    }
}
