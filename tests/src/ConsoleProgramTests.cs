using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace TELRARA900.Tests
{
    public class ConsoleProgramTests
    {
        // 002 reads yyyy, MM, dd and HH at fixed offsets of the full path: with the working
        // directory /tmp and the camera folders a\b\c they fall where the program reads them.
        const string ImgTop = @"C:\TELRARA900\img\thumbnail";

        [Fact]
        public void ImgGC_lists_only_the_expired_hour_folder_in_the_batch()
        {
            // mkdir, not Directory.CreateDirectory, which MONO_IOMAP would split at the backslashes.
            string top = "/tmp/" + ImgTop;
            string bat = "/tmp/img_filegc.bat";
            // Deleted first so that a batch left by an earlier run cannot pass the assertion.
            File.Delete(bat);
            string expired = top + "/a/b/c/2020/01/01/00";
            // Dated a day ahead, this folder is never expired, so the batch must hold only the
            // line for the 2020 folder.
            string recent = top + "/a/b/c/" + DateTime.UtcNow.AddDays(1).ToString("yyyy/MM/dd/HH");
            Process.Start("mkdir", "-p \"" + expired + "\" \"" + recent + "\"").WaitForExit();
            try
            {
                TestEnv.RunMono("telrara900ImgGC.exe", "-30", "/tmp", false);
                Assert.Equal(new[] { "rd /S /Q " + expired }, File.ReadAllLines(bat));
            }
            finally
            {
                // rm for the same reason as mkdir, so the backslash path is removed as written.
                Process.Start("rm", "-rf \"" + top + "\" " + bat).WaitForExit();
            }
        }

        [Fact]
        public void ImgGC_without_argument_or_top_folder_writes_no_batch()
        {
            string dir = TestEnv.TempDir();
            Assert.Equal("arg error.", TestEnv.RunMono("telrara900ImgGC.exe", "", dir, false).Trim());
            Assert.Equal(ImgTop + " is not found.", TestEnv.RunMono("telrara900ImgGC.exe", "-30", dir, false).Trim());
            // Neither failed check may leave a batch behind.
            Assert.False(File.Exists(Path.Combine(dir, "img_filegc.bat")));
        }

        [Fact]
        public void CheckPpsLicense_prints_0_only_when_the_base_licence_is_registered()
        {
            TestEnv.Sql("OMM", "DELETE FROM license_info");
            Assert.Equal("-1", TestEnv.RunMono("CheckPpsLicense.exe", "", TestEnv.TempDir(), true).Trim());
            // Only this base licence row turns the output from -1 to 0.
            TestEnv.Sql("OMM", "INSERT INTO license_info (license_key, product) VALUES ('K', 'WV-ASFE9000')");
            try
            {
                Assert.Equal("0", TestEnv.RunMono("CheckPpsLicense.exe", "", TestEnv.TempDir(), true).Trim());
            }
            finally
            {
                TestEnv.Sql("OMM", "DELETE FROM license_info");
            }
        }

        [Fact]
        public void ServiceStop_kills_the_process_once_the_log_shows_the_stop_line()
        {
            string dir = TestEnv.TempDir();
            // Under MONO_IOMAP the program's C:\TELRARA900\logs\pps\<date>\pps_<date>.log is this file.
            string date = DateTime.UtcNow.ToString("yyyyMMdd");
            string logDir = Path.Combine(dir, "C:", "TELRARA900", "logs", "pps", date);
            Directory.CreateDirectory(logDir);
            // The stamp must be later than the process start below, and five minutes ahead keeps
            // it so however slowly the process starts.
            string stamp = DateTime.UtcNow.AddMinutes(5).ToString("yyyy-MM-dd HH:mm:ss:fff");
            File.WriteAllLines(Path.Combine(logDir, "pps_" + date + ".log"), new[] { "", stamp + " MDDB close done." });
            Process pps = TestEnv.StartNamed(dir, "PPS");
            try
            {
                TestEnv.RunMono("telrara900ServiceStop.exe", "TELRARA900_PPS 100 1", dir, true);
                // The process is given ten seconds to end after the program has seen the stop
                // line.
                Assert.True(pps.WaitForExit(10000));
            }
            finally
            {
                if (!pps.HasExited) pps.Kill();
            }
        }

        [Fact]
        public void ServiceStop_leaves_the_process_while_the_stop_line_is_older_than_the_start()
        {
            string dir = TestEnv.TempDir();
            string date = DateTime.UtcNow.ToString("yyyyMMdd");
            string logDir = Path.Combine(dir, "C:", "TELRARA900", "logs", "pps", date);
            Directory.CreateDirectory(logDir);
            // Five minutes before the start, this stop line belongs to an earlier run and must be
            // ignored.
            string stamp = DateTime.UtcNow.AddMinutes(-5).ToString("yyyy-MM-dd HH:mm:ss:fff");
            File.WriteAllLines(Path.Combine(logDir, "pps_" + date + ".log"), new[] { stamp + " MDDB close done." });
            Process pps = TestEnv.StartNamed(dir, "PPS");
            try
            {
                TestEnv.RunMono("telrara900ServiceStop.exe", "TELRARA900_PPS 100 1", dir, true);
                Assert.False(pps.HasExited);
            }
            finally
            {
                // The program leaves the process running, so it is always killed here.
                pps.Kill();
            }
        }

        [Fact]
        public void GetLastDataInterval_prints_the_age_of_the_oldest_face_data_plus_the_margin()
        {
            // Dropped first so that a table left by a failed run cannot give a number; with no
            // yearly table the output is empty, not even a newline.
            TestEnv.Sql("MM", "DROP TABLE IF EXISTS face_md_data_related_info_2020");
            Assert.Equal("", TestEnv.RunMono("GetLastDataInterval.exe", "7", TestEnv.TempDir(), true));
            TestEnv.Sql("MM", "CREATE TABLE face_md_data_related_info_2020 (LIKE face_md_data_related_info); " +
                "INSERT INTO face_md_data_related_info_2020 (date_ge) VALUES ((now() at time zone 'utc') - interval '10 days 1 hour')");
            try
            {
                // 10 whole days, the partial day rounded up, and the margin 7.
                Assert.Equal("18", TestEnv.RunMono("GetLastDataInterval.exe", "7", TestEnv.TempDir(), true).Trim());
            }
            finally
            {
                TestEnv.Sql("MM", "DROP TABLE face_md_data_related_info_2020");
            }
        }
    }
}
