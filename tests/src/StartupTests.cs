using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using Npgsql;
using Xunit;
using static TELRARA900.Tests.TestEnv;

namespace TELRARA900.Tests
{
    public class StartupTests
    {
        // 004's classes are internal singletons: reached by reflection, as the wizard reaches them.
        static object Instance(string type)
        {
            return Type.GetType(type + ", TELRARA900Startup", true).GetProperty("Instance").GetValue(null);
        }

        [Fact]
        public void InitRdb_creates_the_roles_and_databases_with_their_tables()
        {
            // The left-over table proves OMM is dropped and made again: it is gone after the steps
            // run.
            TestEnv.Sql("OMM", "CREATE TABLE IF NOT EXISTS initrdb_left_over (x int)");
            // Sql's pooled connections would keep OMM open, and an open session blocks the drop.
            NpgsqlConnection.ClearAllPools();
            Type t = Type.GetType("TELRARA900Startup.Utilities.InitRdb, TELRARA900Startup", true);
            object rdb = Activator.CreateInstance(t, AppDomain.CurrentDomain.BaseDirectory);
            // a database that another session holds cannot be dropped and made again
            using (var held = new NpgsqlConnection("Server=127.0.0.1;Port=5432;User Id=MM_USER;Database=MM;Pooling=false"))
            {
                held.Open();
                // CreateMM has to report false while another session holds MM. Pooling=false makes
                // the connection really close when the using block ends, so the later CreateMM can
                // succeed.
                Assert.False((bool)t.GetMethod("CreateMM").Invoke(rdb, new object[] { null }));
            }
            // Order matters: the connection check runs first, and each database is created before
            // its tables are initialised.
            foreach (string step in new[] { "CheckConnection", "CreateBRK", "initilizeBRK", "CreateMM", "initilizeMM", "CreateOMM", "initilizeOMM" })
            {
                // The step's message comes back in a[0] and is shown when a step fails.
                object[] a = { null };
                Assert.True((bool)t.GetMethod(step).Invoke(rdb, a), step + ": " + a[0]);
            }
            TestEnv.Sql("BRK", "SELECT * FROM alive_monitoring_info, parameter_info");
            TestEnv.Sql("MM", "SELECT * FROM mddb_info, regist_work");
            TestEnv.Sql("OMM", "SELECT * FROM license_info, parameter_info");
            // This throws only if OMM was dropped and recreated, taking the left-over table with
            // it.
            Assert.Throws<PostgresException>(() => TestEnv.Sql("OMM", "SELECT * FROM initrdb_left_over"));
        }

        // installProgram.txt in work/, the system section's programs beside work/ (the parent folder).
        static DataTable InstallTable(bool master, string lang, string lang2, params string[] programs)
        {
            string dir = TestEnv.TempDir();
            string work = Directory.CreateDirectory(Path.Combine(dir, "work")).FullName;
            // Empty files are enough, since only their presence beside work/ is checked.
            foreach (string p in programs) File.WriteAllText(Path.Combine(dir, p), "");
            File.WriteAllLines(Path.Combine(work, "installProgram.txt"), new[] {
                "# install list",
                "[MIDDLE]",
                "/setup/dotnet.exe,/q,.NET,install,start,ok,ng",
                "/setup/postgresql-9.2.exe,/pg.opt,PostgreSQL,install,start,ok,ng",
                "[SYSTEM]",
                "/sys_en-us.exe,/S,System,en-us,start,ok,ng",
                "/sys_ja-jp.exe,/S,System,ja-jp,start,ok,ng",
                "",
                "[ENVIRONMENT]",
                "/env/Broker/brk.bat,,Broker,setup,start,ok,ng",
                "/env/FMnode/fm.bat,,Face match,setup,start,ok,ng" });
            object install = Instance("TELRARA900Startup.Utilities.SystemUnit.InstallStart");
            var dt = new DataTable();
            // installTableRegist gives the table its columns before installTableSet fills it.
            Call(install, "installTableRegist", new object[] { dt });
            string cwd = Directory.GetCurrentDirectory();
            // installTableSet reads installProgram.txt from the current directory. Tests run one
            // at a time (TestEnv's assembly attribute), so the process-wide change can't disturb
            // another test.
            Directory.SetCurrentDirectory(work);
            try
            {
                object[] a = { dt, master, lang, lang2, "" };
                Assert.True((bool)Call(install, "installTableSet", a), (string)a[4]);
            }
            finally
            {
                Directory.SetCurrentDirectory(cwd);
            }
            return dt;
        }

        static string[] Rows(DataTable dt)
        {
            object install = Instance("TELRARA900Startup.Utilities.SystemUnit.InstallStart");
            var rows = new System.Collections.Generic.List<string>();
            // The row index must be a boxed short for the reflection call, so the increment casts
            // back to short. The eight strings are out values filled for each row.
            object[] a = { dt, (short)0, "", "", "", "", "", "", "", "" };
            while ((bool)Call(install, "installTableGet", a))
            {
                // Skip(2) drops the table and index, leaving the section and the seven fields.
                rows.Add(string.Join("|", a.Skip(2)));
                a[1] = (short)((short)a[1] + 1);
            }
            return rows.ToArray();
        }

        [Fact]
        public void Install_list_is_read_by_section_in_master_mode()
        {
            // In master mode the comment and blank lines are skipped, "/pg.opt" is turned into
            // "--optionfile ./pg.opt", and only the system line for the first language is kept.
            Assert.Equal(new[] {
                "[MIDDLE]|/setup/dotnet.exe|/q|.NET|install|start|ok|ng",
                "[MIDDLE]|/setup/postgresql-9.2.exe|--optionfile ./pg.opt|PostgreSQL|install|start|ok|ng",
                "[SYSTEM]|/sys_en-us.exe|/S|System|en-us|start|ok|ng",
                "[ENVIRONMENT]|/env/Broker/brk.bat||Broker|setup|start|ok|ng",
                "[ENVIRONMENT]|/env/FMnode/fm.bat||Face match|setup|start|ok|ng" },
                Rows(InstallTable(true, "en-us", "ja-jp", "sys_en-us.exe", "sys_ja-jp.exe")));
        }

        [Fact]
        public void Slave_install_drops_broker_lines_and_a_missing_language_falls_back()
        {
            // A slave install drops the Broker line. sys_en-us.exe is absent, so the second
            // language's program is taken.
            string[] rows = Rows(InstallTable(false, "en-us", "ja-jp", "sys_ja-jp.exe"));
            Assert.Equal(new[] { "/setup/dotnet.exe", "/setup/postgresql-9.2.exe", "/sys_ja-jp.exe", "/env/FMnode/fm.bat" },
                rows.Select(r => r.Split('|')[1]).ToArray());
        }

        [Fact]
        public void Licence_keys_failing_their_checksum_or_MAC_digits_are_refused()
        {
            // As the licence page sets it up: region "06" and its model codes, the MPR ID from a MAC.
            object kms = Instance("TELRARA900VersionUp.Utilities.KMSUnit.LicenseKeyManage");
            Call(kms, "getModelCodeCopy", new object[] { "06", "0801", "0811", "0812", "9999", "0802", "0813", "0814",
                "0831", "0832", "0833", "0834", "0835", "0821", "0822", "0823", "0824", "0825" });
            Assert.True((bool)Call(kms, "CreateMPRIDInfo", new object[] { "00112233AABB", "06" }));
            string mprId = (string)kms.GetType().GetProperty("MPRIDInfo").GetValue(kms);

            // digits 8-9 are less than the sum of the last six
            object[] a = { "1234567801999999", "", "", "", "" };
            Assert.False((bool)Call(kms, "GetCheckRegistKeyInfo", a));
            // A key of only eight digits is refused as well.
            Assert.False((bool)Call(kms, "GetCheckRegistKeyInfo", new object[] { "12345678", "", "", "", "" }));

            // the checksum holds, but the MAC digits in the key are not this PC's
            a = new object[] { "1234567899000000", "", "", "", "" };
            Assert.True((bool)Call(kms, "GetCheckRegistKeyInfo", a));
            // a[4] holds the MAC digits read from the key, and they differ from characters 12-15
            // of this PC's MPR ID.
            Assert.NotEqual(mprId.Substring(12, 4), a[4]);
            Assert.False((bool)Call(kms, "CheckRegistKeyIntegrity", new object[] { a[2], a[4], false, 0, "" }));
        }

        // serverConfigurationSet's steps that run without WPF (its DB writes name MessageBox and
        // MainWindow): read BRK's nodes, find the broker, reserve the lowest free face node number.
        [Fact]
        public void Server_configuration_finds_the_broker_and_the_free_face_node_number()
        {
            TestEnv.Sql("BRK", "DELETE FROM alive_monitoring_info; INSERT INTO alive_monitoring_info " +
                "(ip_address, port, node_type, node_no, delete_flg) VALUES ('127.0.0.1', '80', 0, 1, 0), " +
                "('127.0.0.2', '80', 1, 1, 0), ('127.0.0.4', '80', 1, 3, 0), ('127.0.0.3', '80', 1, 2, 1)");
            object table = Instance("TELRARA900VersionUp.Utilities.DataTableUnit.ServerInfoTable");
            var nodes = new DataTable();
            Call(table, "nodeTableRegist", new object[] { nodes });
            object[] a = { "127.0.0.1", nodes };
            Assert.True((bool)Call(table, "nodeTableSetFromDb", a));
            // -1L is replaced by the broker's AliveId.
            object[] broker = { a[1], -1L };
            Assert.True((bool)Call(table, "brokerNodeExistCheck", broker));
            Assert.Equal(1, ((DataTable)a[1]).Select("AliveId = " + broker[1] + " AND IpAddress = '127.0.0.1'").Length);
            object[] no = { a[1], (short)-1 };
            Assert.True((bool)Call(table, "fmNodeNoReserve", no));
            Assert.Equal((short)2, no[1]);
            Assert.False((bool)Call(table, "fmNodeIpCheck", new object[] { a[1], "127.0.0.4" }));
        }
    }
}
