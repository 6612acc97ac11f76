using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text.RegularExpressions;
using Xunit;

namespace TELRARA900.Tests
{
    public class WpfStartTests
    {
        // WPF resolves a relative StartupUri against the folder of the App's BAML, or against the
        // application root when App.xaml holds nothing to compile: the window's BAML must stand there.
        [Theory]
        [InlineData("001_CydeRio", "CydeRio")]
        [InlineData("003_TELRARA900ShutdownMonitor", "TELRARA900ShutdownMonitor")]
        [InlineData("004_TELRARA900Startup", "TELRARA900Startup")]
        [InlineData("005_TELRARA900UtilityTool", "TELRARA900UtilityTool")]
        [InlineData("006_TELRARA900VersionUp", "TELRARA900VersionUp")]
        public void StartupUri_names_a_window_in_the_exe(string folder, string name)
        {
            // The test binaries sit four folders below the root that holds the numbered project
            // folders.
            string root = Path.GetFullPath(Path.Combine(TestEnv.Bin(""), "../../../.."));
            string app = File.ReadAllText(Path.Combine(root, folder, "src", "App.xaml"));
            string startup = Regex.Match(app, "StartupUri=\"([^\"]*)\"").Groups[1].Value;
            Assembly exe = Assembly.LoadFile(TestEnv.Bin(name + ".exe"));
            using (var reader = new ResourceReader(exe.GetManifestResourceStream(name + ".g.resources")))
            {
                var keys = reader.Cast<DictionaryEntry>().Select(e => (string)e.Key).ToList();
                // App.baml may sit in a subfolder, or be absent when App.xaml compiles to nothing.
                string appBaml = keys.FirstOrDefault(k => k == "app.baml" || k.EndsWith("/app.baml"));
                string dir = appBaml == null ? "" : appBaml.Substring(0, appBaml.Length - "app.baml".Length);
                // Resource keys are lowercase, so the StartupUri path is lowercased before it is
                // looked up.
                Assert.Contains(dir + Path.ChangeExtension(startup, ".baml").ToLowerInvariant(), keys);
            }
        }
    }
}
