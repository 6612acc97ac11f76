using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using StackExchange.Redis;
using Xunit;

namespace TELRARA900.Tests
{
    // 005's jobs on Redis, the face index and backup files.
    public partial class UtilityToolTests
    {
        // BestShotMonitorPage reads one FM node's Redis (db 4) into DtCamRcvTable, adds the
        // camera addresses from camera_info, exports the table to CSV and sorts it by a header.
        [Fact]
        public void BestShot_counts_from_redis_with_camera_addresses_export_to_csv()
        {
            using (var redis = ConnectionMultiplexer.Connect("127.0.0.1:6379,allowAdmin=true"))
            {
                redis.GetServer("127.0.0.1", 6379).FlushDatabase(4);
                IDatabase db = redis.GetDatabase(4);
                db.StringSet("camrcv:1", "2024/03/01 05:30:00");
                db.StringSet("camrcv:2", "2024/03/01 06:10:00");
                db.HashSet("cam:1:05", new[] { new HashEntry("data_num", "7"), new HashEntry("start_time", "s"), new HashEntry("end_time", "e") });
                db.HashSet("cam:2:06", new[] { new HashEntry("data_num", "3") });
            }
            TestEnv.Sql("BRK", "TRUNCATE camera_info; INSERT INTO camera_info (camera_id, ip_address, delete_flg) VALUES (1, '127.0.0.11', 0), (2, '127.0.0.12', 1)");
            object table = Of("DtCamRcvTable");
            Call(table, "CamRcvTableRegist");
            var provider = new TeamDev.Redis.RedisDataAccessProvider();
            provider.Configuration.Host = "127.0.0.1";
            provider.Configuration.Port = 6379;
            provider.Connect();
            provider.WaitComplete(provider.SendCommand(TeamDev.Redis.RedisCommand.SELECT, "4"));
            foreach (string key in provider.Key["camrcv:*"])
                Call(table, "CamRcvTableAdd", "127.0.0.1", key.Split(':')[1], provider.Strings[key].Get());
            foreach (string key in provider.Key["cam:*"])
                Call(table, "CamRcvTableUpdate", "127.0.0.1", key.Split(':')[1], key.Split(':')[2], provider.Hash[key].Get("data_num"));
            provider.Close();
            using (var conn = Connect("BRK"))
            {
                object[] a = { true, conn, null, 0L, "" };
                while ((bool)Call(Of("DbCameraInfo"), "CameraIpAddressGet", a))
                    Call(table, "CamRcvTableIpaSet", "127.0.0.1", a[3].ToString(), a[4]);
            }
            object[] t = { null };
            Call(table, "CamRcvTableGet", t);
            string csv = Path.Combine(TestEnv.TempDir(), "camRcvTable.csv");
            Call(Of("CsvConvert"), "ConvertDataTableToCsv", t[0], csv, true);
            Func<int, string> hours = h => string.Join(",", Enumerable.Range(0, 24).Select(i => i == h ? (h == 5 ? "7" : "3") : "0"));
            Assert.Equal(new[] { "127.0.0.1,1,127.0.0.11,2024/03/01 05:30:00," + hours(5), "127.0.0.1,2,,2024/03/01 06:10:00," + hours(6) },
                File.ReadAllLines(csv).Skip(1));
            // A click on the blank or a Term header sorts by "" and keeps the rows.
            object[] sort = { "", 1, null };
            Assert.True((bool)Call(table, "CamRcvTableSort", sort));
            Assert.Equal(2, ((DataTable)sort[2]).Rows.Count);
        }

        // The MDDB page lists MM mddb_info, checks the index through MddbInterface, and after
        // a recovery deletes the face data outside the recovered ids and stores the top memory id.
        [Fact]
        public void Mddb_check_finds_the_missing_part_and_recovery_keeps_only_the_index_data()
        {
            string dir = TestEnv.TempDir(), index = dir + "/01_face/face", cfg = dir + "/01_face/mddb.cfg";
            MddbFolder(index, cfg);
            TestEnv.Sql("MM", "TRUNCATE face_md_data_related_info; INSERT INTO face_md_data_related_info (detect_id, mddb_id) VALUES ('1', '01'), ('2', '02'), ('3', '03'), ('4', '04')");
            object result = Of("DtCheckResult"), mddb = Of("MddbInterface");
            Assert.False((bool)Call(mddb, "MddbIndexCheck", index, cfg));
            DataRow row = ((DataTable)result.GetType().GetField("CheckResultTable", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(result)).Rows[0];
            Assert.Equal(new object[] { 1, 1, 0, 1 }, new[] { "CheckResult", "Attribute", "Mdx", "Fv" }.Select(c => row[c]));
            Assert.False((bool)Call(mddb, "MddbIndexCheck", dir + "/02_face/face", cfg));

            Assert.True((bool)Call(mddb, "MddbIndexRecovery", index, cfg));
            Assert.True((bool)Call(mddb, "MddbIndexCheck", index, cfg));
            object[] ids = { index, cfg, "", "" };
            Assert.True((bool)Call(result, "CheckResultTableIdGet", ids));
            Assert.True((bool)Call(Of("DbFaceMdData"), "DeleteDbByID", ids[2], ids[3]));
            Assert.Equal("02,03", Scalar("MM", "SELECT string_agg(mddb_id, ',' ORDER BY mddb_id) FROM face_md_data_related_info"));
            Assert.True((bool)Call(mddb, "MddbIndexInfo", index, cfg));
            object[] mem = { index, cfg, "" };
            Assert.True((bool)Call(result, "CheckResultTableTopMemIdGet", mem));
            Call(Of("DbMddbInfo"), "UpdateTopmemID", cfg, mem[2]);
            Assert.Equal("2", Scalar("MM", "SELECT to_data_id_mem FROM mddb_info"));
        }

        // Jobs 7 and 9: initialising the MDDB keeps the old folder under a time stamp and copies the
        // fresh one from .../init.
        [Fact]
        public void Mddb_initialise_renames_the_index_folder_and_copies_the_init_one()
        {
            string dir = TestEnv.TempDir(), index = dir + "/01_face/face", cfg = dir + "/01_face/mddb.cfg";
            MddbFolder(index, cfg);
            Directory.CreateDirectory(dir + "/init/01_face/face");
            File.WriteAllText(dir + "/init/01_face/face/Fv", "");
            object[] msg = { "" };
            Assert.Equal(0, Call(Of("MddbIndex"), "MddbIndexInitialize", msg));
            Assert.Equal(new[] { "Fv" }, Directory.GetFiles(index).Select(Path.GetFileName));
            string kept = Directory.GetDirectories(dir, "01_face_*").Single();
            Assert.True(File.Exists(kept + "/face/Attribute.dat"));
        }

        // An index folder with every part but Mdx, a Fv listing data ids 2 and 3, and its mddb_info
        // row, read into DtCheckResult as the MDDB page does when it opens.
        static void MddbFolder(string index, string cfg)
        {
            Directory.CreateDirectory(index);
            File.WriteAllText(cfg, "");
            foreach (string part in new[] { "Attribute", "Relation", "MultiIndex", "CurrentIndex", "Cache" })
                File.WriteAllText(Path.Combine(index, part + ".dat"), "");
            File.WriteAllLines(Path.Combine(index, "Fv.dat"), new[] { "3", "2" });
            TestEnv.Sql("MM", "TRUNCATE mddb_info; INSERT INTO mddb_info VALUES ('0', '" + cfg + "', '" + index + "', '')");
            Call(Of("DtCheckResult"), "CheckResultTableRegist");
            Call(Of("MddbIndex"), "MddbIndexSearch");
        }

        // The backup writes a batch running pg_dump from POSTGRE_EXE_PATH (starting it fails
        // off Windows) and zips the dump; the restore writes psql for the pre-restore SQL and the dump.
        [Fact]
        public void Backup_and_restore_write_their_batches_and_the_zip_round_trips_the_dump()
        {
            string dir = TestEnv.TempDir(), dump = dir + "/FaceMatchbackup_1.sql";
            object db = Of("DbManagement");
            Assert.True((bool)Call(db, "PostgreCheck"));
            Call(db, "PostgreBackup", "OMM", dump, " -T tmp_receive_info ");
            Assert.Equal(new[] { "cd /D C:\\PostgreSQL", "", "cd 9.2", "", "cd bin", "", "pg_dump.exe -U postgres  -T tmp_receive_info  OMM>   \"" + dump + "\"" },
                File.ReadAllLines(dir + "/OmmDBBackup.bat"));
            object[] restore = { "BRK", dir, dir + "/load.sql", dir + "/pre.sql", "" };
            Assert.False((bool)Call(db, "PostgreRestore", restore));
            Assert.Equal(new[] { "psql -U postgres BRK < \"" + dir + "/pre.sql\"", "psql -U postgres BRK <  \"" + dir + "/load.sql\"" },
                File.ReadAllLines(dir + "/BrkDBRestore.bat").Skip(6));

            File.WriteAllText(dump, "CREATE TABLE t ();");
            object zip = Of("CompressZip");
            object[] a = { dump, "", dump + ".zip", "" };
            Assert.True((bool)Call(zip, "CompressToZipFile", a));
            string restoreDir = Directory.CreateDirectory(dir + "/restore").FullName;
            object[] b = { dump + ".zip", restoreDir, "", "" };
            Assert.True((bool)Call(zip, "UnCompressFromZipFile", b));
            Assert.Equal("CREATE TABLE t ();", File.ReadAllText((string)b[2]));
        }
    }
}
