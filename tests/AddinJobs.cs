using System.IO;
using System.Windows.Forms;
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
