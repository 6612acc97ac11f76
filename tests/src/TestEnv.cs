using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Npgsql;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TELRARA900.Tests
{
    /// <summary>Runs the programs and reaches the databases that tests/run.sh starts on 127.0.0.1.</summary>
    static class TestEnv
    {
        public static string Bin(string exe)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, exe);
        }

        /// <summary>Starts exe under Mono in workDir and returns what it printed.</summary>
        public static string RunMono(string exe, string args, string workDir, bool iomap)
        {
            var psi = new ProcessStartInfo("mono", "\"" + Bin(exe) + "\" " + args)
            {
                WorkingDirectory = workDir,
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            if (iomap) psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            else psi.EnvironmentVariables.Remove("MONO_IOMAP");
            using (var p = Process.Start(psi))
            {
                string output = p.StandardOutput.ReadToEnd();
                Assert.True(p.WaitForExit(120000), exe + " did not end");
                Assert.Equal(0, p.ExitCode);
                return output;
            }
        }

        /// <summary>Calls the public method of that name and argument count, as the programs call it.</summary>
        public static object Call(object target, string method, object[] args)
        {
            MethodInfo m = target.GetType().GetMethods().First(x => x.Name == method && x.GetParameters().Length == args.Length);
            return m.Invoke(target, args);
        }

        public static string TempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "telrara900-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>Runs SQL as the owner of BRK, OMM or MM (trust on 127.0.0.1).</summary>
        public static void Sql(string db, string sql)
        {
            using (var conn = new NpgsqlConnection("Server=127.0.0.1;Port=5432;User Id=" + db + "_USER;Database=" + db + ";"))
            {
                conn.Open();
                using (var cmd = new NpgsqlCommand(sql, conn)) cmd.ExecuteNonQuery();
            }
        }

        /// <summary>A process named name (a copy of sleep) for the kill paths.</summary>
        public static Process StartNamed(string dir, string name)
        {
            string exe = Path.Combine(dir, name);
            File.Copy("/bin/sleep", exe, true);
            Process.Start("chmod", "+x \"" + exe + "\"").WaitForExit();
            return Process.Start(exe, "120");
        }
    }
}
