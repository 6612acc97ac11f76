using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Xunit;

namespace TELRARA900.Tests
{
    public class ShutdownMonitorTests
    {
        // 003's telrara900ServiceStop: the timer's log check, the path that kills a service that
        // logged its stop line (ServiceController is not implemented under Mono).
        static object StopperFor(string logFile, DateTime startDate, int level = 0)
        {
            Type t = Type.GetType("TELRARA900ShutdownMonitor.telrara900ServiceStop, TELRARA900ShutdownMonitor", true);
            // The true argument lets Activator use a non-public parameterless constructor.
            object stop = Activator.CreateInstance(t, true);
            const BindingFlags f = BindingFlags.Instance | BindingFlags.NonPublic;
            t.GetField("name", f).SetValue(stop, "PPS");
            t.GetField("logFilePath", f).SetValue(stop, logFile);
            t.GetField("startDate", f).SetValue(stop, startDate);
            t.GetField("chkLevel", f).SetValue(stop, level);
            return stop;
        }

        static void Tick(object stop)
        {
            // Invoked with a null sender and null event args, so the handler must not read either.
            stop.GetType().GetMethod("timer_Elapsed", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(stop, new object[] { null, null });
        }

        [Fact]
        public void Log_check_kills_the_service_process_after_its_stop_line()
        {
            string dir = TestEnv.TempDir();
            string log = Path.Combine(dir, "pps.log");
            DateTime start = DateTime.UtcNow;
            File.WriteAllLines(log, new[] {
                start.AddMinutes(-1).ToString("yyyy-MM-dd HH:mm:ss:fff") + " MDDB close done.",
                start.AddMinutes(1).ToString("yyyy-MM-dd HH:mm:ss:fff") + " running" });
            Process pps = TestEnv.StartNamed(dir, "PPS");
            try
            {
                object stop = StopperFor(log, start);
                Tick(stop);
                // Only stop lines dated after startDate count, so the one a minute before start is
                // ignored and PPS keeps running.
                Assert.False(pps.WaitForExit(500));
                // The blank line shows that an empty line before the stop line doesn't stop the
                // check.
                File.AppendAllLines(log, new[] { "", start.AddMinutes(2).ToString("yyyy-MM-dd HH:mm:ss:fff") + " MDDB close done." });
                Tick(stop);
                Assert.True(pps.WaitForExit(10000));

                // Level 1 waits for LOG_STOP_CHAR2 instead.
                File.WriteAllLines(log, new[] { start.AddMinutes(1).ToString("yyyy-MM-dd HH:mm:ss:fff") + " metaStrageManager shutdown prosess done." });
                pps = TestEnv.StartNamed(dir, "PPS");
                Tick(StopperFor(log, start, 1));
                Assert.True(pps.WaitForExit(10000));
            }
            finally
            {
                // pps is reassigned for the level 1 run, so this kills whichever copy was started
                // last.
                if (!pps.HasExited) pps.Kill();
            }
        }
    }
}
