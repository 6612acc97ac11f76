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
    // 006's classes are internal singletons, reached by reflection. versionCheck and the steps'
    // own methods (rdbModeProc's TRUNCATE among them) sit in MainWindow, a WPF Window that Mono
    // cannot load: the tests go through the classes those steps call.
    public class VersionUpTests
    {
        static object Instance(string type)
        {
            return Type.GetType(type + ", TELRARA900VersionUp", true).GetProperty("Instance").GetValue(null);
        }

        // The modes of the steps programUpdateStart hands to eachModeProc, and each step's path and option.
        static string Steps(bool master)
        {
            string work = TestEnv.TempDir();
            File.WriteAllLines(Path.Combine(work, "installProgram.txt"), new[] {
                "# upgrade list", "[SYSTEM]", ",,Registry,set,start,ok,ng",
                "[ENVIRONMENT]", @"\sql\Broker\brk.bat,,SQL,BRK,start,ok,ng", @"\sql\FMnode\omm.bat,,SQL,OMM,start,ok,ng",
                "[APPLICATION]", @",\TELRARA900,Programs,copy,start,ok,ng", "", "[SERVICE]", ",,Services,check,start,ok,ng",
                "[CONFIG]", ",,Config tool,close,start,ok,ng", "[SCHEDULER]", @"\task\Broker\task.bat,,Scheduler,set,start,ok,ng",
                "[MDDB]", ",,MDDB,check,start,ok,ng", "[RDB]", "rt_alarm_matching_info,BRK,Tables,empty,start,ok,ng" });
            object install = Instance("TELRARA900VersionUp.Utilities.SystemUnit.InstallStart");
            var dt = new DataTable();
            Call(install, "installTableRegist", new object[] { dt });
            string cwd = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(work);
            try
            {
                object[] a = { dt, master, "", "" };
                Assert.True((bool)Call(install, "installTableSet", a), (string)a[3]);
            }
            finally
            {
                Directory.SetCurrentDirectory(cwd);
            }
            string steps = "";
            object[] row = { dt, (short)0, (short)0, "", "", "", "", "", "", "" };
            while ((bool)Call(install, "installTableGet", row))
            {
                steps += row[2] + ":" + row[3] + ":" + row[4] + " ";
                row[1] = (short)((short)row[1] + 1);
            }
            return steps.Trim();
        }

        [Fact]
        public void Install_list_becomes_the_upgrade_steps_and_a_slave_drops_the_broker_lines()
        {
            Assert.Equal(@"2:: 3:\sql\Broker\brk.bat: 3:\sql\FMnode\omm.bat: 4::\TELRARA900 5:: 6:: 7:\task\Broker\task.bat: 8:: 9:rt_alarm_matching_info:BRK",
                Steps(true));
            Assert.Equal(@"2:: 3:\sql\FMnode\omm.bat: 4::\TELRARA900 5:: 6:: 8:: 9:rt_alarm_matching_info:BRK", Steps(false));
        }

        // The version gate and the truncate step connect through DbConnect at the BROKER_IPA setting:
        // the shipped databases are reached there, and the OMM script's version passes the gate's rule.
        [Fact]
        public void Gate_and_truncate_step_reach_a_v4_installation_at_the_broker_setting()
        {
            object settings = Type.GetType("TELRARA900VersionUp.Properties.Settings, TELRARA900VersionUp", true).GetProperty("Default").GetValue(null);
            string ip = (string)settings.GetType().GetProperty("BROKER_IPA").GetValue(settings);
            object db = Instance("TELRARA900VersionUp.Utilities.DataBaseUnit.DbConnect");
            object[] brk = { ip, "BRK", null };
            Assert.True((bool)Call(db, "ConnectPostgre", brk));
            ((NpgsqlConnection)brk[2]).Close();
            object[] a = { ip, "OMM", null };
            Assert.True((bool)Call(db, "ConnectPostgre", a));
            using (var conn = (NpgsqlConnection)a[2])
            using (var cmd = new NpgsqlCommand("SELECT value FROM parameter_info WHERE key1='server' AND key2='version'", conn))
                Assert.Equal("v4", ((string)cmd.ExecuteScalar()).Split('.')[0]);
        }
    }
}
