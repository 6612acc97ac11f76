using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using Npgsql;
using Xunit;

namespace TELRARA900.Tests
{
    // 005_TELRARA900UtilityTool: its pages are WPF, so these tests run the non-UI classes the pages
    // call (all internal, reached by reflection), in the order the pages call them.
    public partial class UtilityToolTests
    {
        static readonly Assembly Tool = Assembly.Load("TELRARA900UtilityTool");

        // The singleton Instance of TELRARA900UtilityTool.Utility.<cls>, or the type of a static class.
        static object Of(string cls)
        {
            Type t = Tool.GetType("TELRARA900UtilityTool.Utility." + cls, true);
            PropertyInfo p = t.GetProperty("Instance", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            return p == null ? (object)t : p.GetValue(null);
        }

        // Calls the overload that fits args; ref and out arguments come back in args.
        static object Call(object target, string method, params object[] args)
        {
            Type t = target as Type ?? target.GetType();
            MethodInfo m = t.GetMethods(BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Single(x => x.Name == method && Fits(x.GetParameters(), args));
            return m.Invoke(target is Type ? null : target, args);
        }

        static bool Fits(ParameterInfo[] ps, object[] args)
        {
            return ps.Length == args.Length && ps.Select((p, i) => args[i] == null
                || (p.ParameterType.IsByRef ? p.ParameterType.GetElementType() : p.ParameterType).IsInstanceOfType(args[i])).All(b => b);
        }

        static void Setting(string name, object value)
        {
            object settings = Tool.GetType("TELRARA900UtilityTool.Properties.Settings", true).GetProperty("Default").GetValue(null);
            settings.GetType().GetProperty(name).SetValue(settings, value);
        }

        static NpgsqlConnection Connect(string db)
        {
            object[] a = { db, null };
            Assert.True((bool)Call(Of("DbConnect"), "ConnectPostgre", a));
            return (NpgsqlConnection)a[1];
        }

        static List<object[]> Rows(NpgsqlDataReader dr)
        {
            var rows = new List<object[]>();
            using (dr)
            {
                while (dr.Read())
                {
                    object[] row = new object[dr.FieldCount];
                    dr.GetValues(row);
                    rows.Add(row);
                }
            }
            return rows;
        }

        static object Scalar(string db, string sql)
        {
            using (var conn = Connect(db))
            using (var cmd = new NpgsqlCommand(sql, conn))
                return cmd.ExecuteScalar();
        }

        // MainWindow reads this server's addresses from OMM parameter_info at start.
        [Fact]
        public void Address_lookup_reads_broker_server_and_mac_from_OMM_and_fails_without_the_mac_row()
        {
            TestEnv.Sql("OMM", "UPDATE parameter_info SET value = '127.0.0.2' WHERE key1 = 'broker_1' AND key2 = 'ip_address';"
                + "UPDATE parameter_info SET value = '127.0.0.3' WHERE key1 = 'server' AND key2 = 'ip_address';"
                + "UPDATE parameter_info SET value = '00:11:22:33:44:55' WHERE key1 = 'broker_1' AND key2 = 'mac_address'");
            object lookup = Tool.GetType("TELRARA900UtilityTool.Utility.DataBaseUnit.DbParameterInfo", true).GetProperty("Instance").GetValue(null);
            try
            {
                object[] a = { "", "", "" };
                Assert.True((bool)Call(lookup, "serverIpAddressGet", a));
                Assert.Equal(new object[] { "127.0.0.2", "127.0.0.3", "00:11:22:33:44:55" }, a);
                // The MAC lookup closes its reader, so the caller's connection takes the next command.
                using (var conn = Connect("OMM"))
                {
                    Call(lookup, "brokerMacGet", conn, "");
                    Assert.Equal(1, new NpgsqlCommand("SELECT 1", conn).ExecuteScalar());
                }
                TestEnv.Sql("OMM", "DELETE FROM parameter_info WHERE key1 = 'broker_1' AND key2 = 'mac_address'");
                Assert.False((bool)Call(lookup, "serverIpAddressGet", a));
            }
            finally
            {
                TestEnv.Sql("OMM", "DELETE FROM parameter_info WHERE key1 = 'broker_1' AND key2 = 'mac_address';"
                    + "INSERT INTO parameter_info VALUES ('broker_1', 'mac_address', '', now());"
                    + "UPDATE parameter_info SET value = '127.0.0.1' WHERE key2 = 'ip_address' AND key1 IN ('broker_1', 'server')");
            }
        }

        // The server and camera pages (005's Utility, also built into 001, 004 and 006) match
        // addresses through ipV4AddressSameCheck: an address that does not parse matches none.
        [Fact]
        public void Same_address_check_never_matches_an_unparsable_address()
        {
            object u = Of("Utility");
            Assert.True((bool)Call(u, "ipV4AddressSameCheck", "127.0.0.1", "127.0.0.1"));
            Assert.False((bool)Call(u, "ipV4AddressSameCheck", "127.0.0.1", "127.0.0.2"));
            Assert.False((bool)Call(u, "ipV4AddressSameCheck", "", "127.0.0.1"));
            Assert.False((bool)Call(u, "ipV4AddressSameCheck", "127.0.0.1", "camera"));
        }

        // The temporary-receive and alarm lists read OMM through npgsqlcmd, which turns
        // the local From/To range into UTC; rows are shown newest first, and To includes its minute.
        [Fact]
        public void Date_range_query_converts_local_range_to_utc_and_an_empty_range_reads_nothing()
        {
            TestEnv.Sql("OMM", "TRUNCATE tmp_receive_info; INSERT INTO tmp_receive_info (camera_id, send_time) VALUES "
                + "(1, '2024-03-01 00:59:00'), (2, '2024-03-01 01:00:30'), (3, '2024-03-01 02:10:59'), (4, '2024-03-01 02:11:00')");
            string tz = Environment.GetEnvironmentVariable("TZ");
            Environment.SetEnvironmentVariable("TZ", "Asia/Tokyo");
            TimeZoneInfo.ClearCachedData();
            try
            {
                Assert.Equal(TimeSpan.FromHours(9), TimeZoneInfo.Local.BaseUtcOffset);
                string sql = "SELECT camera_id, send_time FROM tmp_receive_info";
                object cmd = Of("npgsqlcmd");
                using (var conn = Connect("OMM"))
                {
                    string from = "2024/03/01 10:00", to = "2024/03/01 11:10";
                    string q = (string)Call(cmd, "CheckInputData", sql, "send_time", from, to);
                    var rows = Rows(((NpgsqlCommand)Call(cmd, "SetParameter", conn, q, from, to)).ExecuteReader());
                    Assert.Equal(new object[] { 3L, 2L }, rows.Select(r => r[0]));
                    // The page shows send_time converted back to local time.
                    Assert.Equal(new DateTime(2024, 3, 1, 11, 10, 59), Call(Of("DateTimeUtil"), "ConvUTCToLocalDateTime", rows[0][1]));

                    from = to = "2024/03/01 12:00";
                    q = (string)Call(cmd, "CheckInputData", sql, "send_time", from, to);
                    Assert.Empty(Rows(((NpgsqlCommand)Call(cmd, "SetParameter", conn, q, from, to)).ExecuteReader()));
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("TZ", tz);
                TimeZoneInfo.ClearCachedData();
            }
        }

        // The alarm export: thumbnails are copied under the camera number into a fresh export folder.
        [Fact]
        public void Alarm_export_remakes_the_folder_and_copies_images_under_the_camera_number()
        {
            string dir = TestEnv.TempDir(), export = Path.Combine(dir, "thumbnail");
            Directory.CreateDirectory(export);
            File.WriteAllText(Path.Combine(export, "old.jpg"), "old");
            string image = Path.Combine(dir, "face.jpg");
            File.WriteAllText(image, "jpg");
            object files = Of("FileAccess");
            Assert.True((bool)Call(files, "dirDelete", export));
            Assert.True((bool)Call(files, "dirDelete", export));
            Assert.True((bool)Call(files, "dirMake", export));
            Assert.True((bool)Call(files, "fileCopy", 7L, image, export));
            Assert.False((bool)Call(files, "fileCopy", 8L, Path.Combine(dir, "missing.jpg"), export));
            Assert.Equal(new[] { "007_face.jpg" }, Directory.GetFiles(export).Select(Path.GetFileName));
        }

        // The data initialise tab empties each table through its Db class.
        [Fact]
        public void Data_initialise_empties_the_face_alarm_temporary_camera_and_terminal_tables()
        {
            Setting("FACE_IP", "127.0.0.1");
            TestEnv.Sql("OMM", "INSERT INTO tmp_receive_info (camera_id) VALUES (1); INSERT INTO rt_alarm_history (detect_id) VALUES (1);"
                + "INSERT INTO rt_alarm_matching_info (detect_id) VALUES (1); INSERT INTO camera_info (camera_id) VALUES (1)");
            TestEnv.Sql("MM", "INSERT INTO face_md_data_related_info (detect_id) VALUES ('1')");
            object[] msg = { "" };
            foreach (string cls in new[] { "DbTmpReceiveInfo", "DbTmpReceiveInfoProcessHistory", "DbRegistWork", "DbFaceMdData" })
                Assert.True((bool)Call(Of(cls), "DeleteDb", msg), cls);
            Assert.True((bool)Call(Of("DataBaseUnit.DbRtAlarmHistory"), "DeleteDb"));
            foreach (string cls in new[] { "DataBaseUnit.DbRtAlarmMatchingInfo", "DbCameraInfo", "DataBaseUnit.DbTerminalInfo" })
                Assert.True((bool)Call(Of(cls), "DeleteDb", "OMM"), cls);
            foreach (string t in new[] { "tmp_receive_info", "rt_alarm_history", "rt_alarm_matching_info", "camera_info" })
                Assert.Equal(0L, Scalar("OMM", "SELECT count(*) FROM " + t));
            Assert.Equal(0L, Scalar("MM", "SELECT count(*) FROM face_md_data_related_info"));
        }
    }
}
