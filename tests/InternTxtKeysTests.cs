using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Every text key the add-in's code reads (InternTxt.InternationalizeValue / IntText calls and
    /// InternTxt's own lookups, found by scanning 004_TelveZa/src) has a text in the built TelveZa
    /// assembly: a missing key gives a null text there, and IntText then throws.
    /// </summary>
    public class InternTxtKeysTests
    {
        private static string SourceFolder()
        {
            DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (dir != null && !Directory.Exists(Path.Combine(dir.FullName, "004_TelveZa", "src")))
                dir = dir.Parent;
            Assert.NotNull(dir);
            return Path.Combine(dir.FullName, "004_TelveZa", "src");
        }

        private static string[] Keys(string pattern)
        {
            return Directory.GetFiles(SourceFolder(), "*.cs", SearchOption.AllDirectories)
                .SelectMany(f => Regex.Matches(File.ReadAllText(f), pattern).Cast<Match>())
                .Select(m => m.Groups[1].Value).Distinct().ToArray();
        }

        [Fact]
        public void EveryKeyTheCodeReadsHasAText()
        {
            Assembly addin = typeof(TelveZa.InternTxt).Assembly;

            string[] keys = Keys(@"(?:InternationalizeValue|IntText|\bresourceManager\.GetString)\(""(\d+)""");
            Assert.True(keys.Length > 200);
            Assert.Empty(keys.Where(k => string.IsNullOrEmpty(TelveZa.InternTxt.InternationalizeValue(k))));

            ResourceManager custom = new ResourceManager("TelveZa.resources.custom.strings", addin);
            string[] customKeys = Keys(@"i_resourceManager\.GetString\(""(\d+)""");
            Assert.Equal(4, customKeys.Length);
            Assert.Empty(customKeys.Where(k => string.IsNullOrEmpty(custom.GetString(k))));
        }
    }
}
