using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Tests.Harness;
using TelveZa;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The add-in's jobs, each through the host as Outlook joins the add-in, on one host that
    /// starts with the fixture and exits in the last test.
    /// </summary>
    [TestCaseOrderer("Tests.Harness.ByNameOrderer", "Tests")]
    public partial class AddinJobs : IClassFixture<AddinHarness>
    {
        readonly AddinHarness _h;

        public AddinJobs(AddinHarness harness)
        {
            _h = harness;
        }

        internal static bool WaitForMode(GlobalStuff.AddinModes mode)
        {
            return AddinHarness.WaitUntil(() => AddinHarness.Mode == mode, 40);
        }

        // A1: the starter timer connects (locations, user, rights, server settings) and the tab
        // shows with the buttons the rights allow; without the server the check timer puts the
        // add-in Offline with the connection error, and reconnects when the server is back.
        [Fact]
        public void A01_ConnectsGoesOfflineWithoutTheServerAndReconnects()
        {
            Assert.True(WaitForMode(GlobalStuff.AddinModes.Normal));
            Assert.True(_h.Ui(() => _h.Ribbon.Visible("MyTab")));
            Assert.True(_h.Ui(() => _h.Ribbon.Enabled("btnSearch")));
            Assert.True(_h.Ui(() => _h.Ribbon.Enabled("btnOptions")));

            _h.StopServer();
            Assert.True(WaitForMode(GlobalStuff.AddinModes.Offline), "Offline " + AddinHarness.Mode);
            Assert.Contains("127.0.0.1:" + _h.Port, GlobalStuff.mConnectionErrorMessage);
            Assert.False(_h.Ui(() => _h.Ribbon.Enabled("btnSearch")));

            _h.StartServer();
            Assert.True(WaitForMode(GlobalStuff.AddinModes.Normal));
        }

        // A1: a server configured only at the old user path is moved to the user's path, so the
        // next start still finds it.
        [Fact]
        public void A01_AServerSetOnlyAtTheOldPathMovesToTheUsersPath()
        {
            string user = "HKEY_CURRENT_USER" + Config.reg_path, machine = "HKEY_LOCAL_MACHINE" + Config.reg_path, old = "HKEY_CURRENT_USER" + Config.reg_old_path;
            string server = "127.0.0.1:" + _h.Port;
            string[] names = { "ARCHIVESERVER", "RETRIEVESERVER" };
            _h.Ui(() =>
            {
                try
                {
                    foreach (string name in names)
                    {
                        Registry.CurrentUser.OpenSubKey(Config.reg_path.TrimStart('\\'), true).DeleteValue(name);
                        Registry.LocalMachine.OpenSubKey(Config.reg_path.TrimStart('\\'), true).DeleteValue(name);
                        Registry.SetValue(old, name, server);
                    }

                    Assert.Equal(server, Config.ReadArchiveServer(false));
                    Assert.Equal(server, Config.ReadRetrieveServer(false));

                    foreach (string name in names)
                    {
                        Assert.Equal(server, Registry.GetValue(user, name, null));
                        Assert.Null(Registry.GetValue(old, name, null));
                    }
                }
                finally
                {
                    foreach (string name in names)
                    {
                        Registry.SetValue(user, name, server);
                        Registry.SetValue(machine, name, server);
                    }
                }
            });
        }

        // A15: Outlook exits: the add-in's forms are closed, Redemption is logged off and the
        // temporary files are deleted.
        [Fact]
        public void A15_ExitClosesFormsLogsOffAndDeletesTempFiles()
        {
            Assert.True(WaitForMode(GlobalStuff.AddinModes.Normal));
            string leftover = Path.Combine(GlobalStuff.mBasePath, "leftover.msg");
            File.WriteAllText(leftover, "x");

            _h.Exit();

            Assert.Null(GlobalStuff.mRDOSession);
            Assert.Null(GlobalStuff.frmListener);
            Assert.False(File.Exists(leftover));
        }
    }
}
