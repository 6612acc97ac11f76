using System;
using System.Globalization;

namespace TELRARA900UtilityTool.Utility
{
    /// <summary>
    /// 日時範囲の入力値とDBのUTC日時の変換
    /// </summary>
    static class DateTimeUtil
    {
        // 日時範囲の初期値（現在時刻、yyyy/MM/dd HH:mm）
        public static string GetRangeDateTimeNow()
        {
            // InvariantCulture keeps '/' and ':' literal; under the current culture '/' would
            // become that culture's date separator.
            return DateTime.Now.ToString("yyyy/MM/dd HH:mm", CultureInfo.InvariantCulture);
        }

        // UTC -> ローカル
        public static DateTime ConvUTCToLocalDateTime(DateTime utc)
        {
            // SpecifyKind only relabels the value and keeps its ticks, so a value parsed as Local
            // or Unspecified is treated as UTC instead of being rejected.
            return TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(utc, DateTimeKind.Utc), TimeZoneInfo.Local);
        }

        public static DateTime ConvUTCToLocalDateTime(string utc)
        {
            // DateTime.Parse follows the current culture's formats.
            return ConvUTCToLocalDateTime(DateTime.Parse(utc));
        }

        // ローカル -> UTC
        public static DateTime ConvLocalToUTCDateTime(string local)
        {
            // Unspecified kind lets ConvertTimeToUtc apply the local zone. A local time that falls
            // in a daylight-saving gap throws.
            return TimeZoneInfo.ConvertTimeToUtc(DateTime.SpecifyKind(DateTime.Parse(local), DateTimeKind.Unspecified), TimeZoneInfo.Local);
        }

        // UTC (yyyy-MM-ddTHH:mm:ss.fff) -> ローカル
        public static DateTime LocalDateTime(string utc)
        {
            // The input needs exactly three fraction digits and a literal 'T'; anything else
            // throws FormatException.
            return ConvUTCToLocalDateTime(DateTime.ParseExact(utc, "yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture));
        }
    }
}
