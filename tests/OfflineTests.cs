using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AddinOfflineSync;
using MailStore;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Win32;
using Tests.Harness;
using TelveZa;
using TelveZa.Forms;
using Xunit;
using Application = System.Windows.Forms.Application;
using Folder = MailStore.Folder;

namespace Tests
{
    public partial class AddinJobs
    {
        // A7: the ribbon's synchronization downloads the archived items of the offline folders
        // (all folders without explicit settings) into the cache, one M<DOCID>.msg each listed in
        // the folder's CacheInfo.dat; 50 items fill exactly one chunk of the message table.
        [Fact]
        public void A07_SynchronizationCachesTheArchivedItemsOfTheOfflineFolders()
        {
            Assert.True(WaitForMode(GlobalStuff.AddinModes.Normal));
            Folder folder = _h.Store.IpmRoot.CreateFolder("Projects");
            Item[] items = Enumerable.Range(1, 50).Select(i => _h.NewItem(folder, "IPM.Note", "Project note " + i, "Note number " + i)).ToArray();
            _h.Select(items);
            _h.Ui(() => _h.Ribbon.Click("btnArchive"));
            string[] docIds = items.Select(i => (string)_h.Store.Root.FindItem(i.EntryID).GetNamed("DOCID")).ToArray();
            Assert.All(docIds, Assert.NotNull);

            CacheFolder cache = Synchronize(folder);

            Assert.Equal(docIds.OrderBy(d => d), cache.ItemsInFolder.Values.Select(i => i.DOCID).OrderBy(d => d));
            Assert.All(docIds, d => Assert.True(File.Exists(Path.Combine(Path.GetDirectoryName(cache.DatFile), "M" + d + ".msg")), d));
        }

        // A7: a cached message changed on disk (the user edited the downloaded file) is uploaded
        // by the next synchronization as a new version of its document; when the server refuses
        // the version, the progress window stays open with the error listed.
        [Fact]
        public void A07_SynchronizationUploadsAChangedCachedFileAsANewVersionAndListsARefusal()
        {
            Assert.True(WaitForMode(GlobalStuff.AddinModes.Normal));
            Folder folder = _h.Store.IpmRoot.CreateFolder("Minutes");
            Item item = _h.NewItem(folder, "IPM.Note", "Board minutes", "The board met on Monday.");
            _h.Select(item);
            _h.Ui(() => _h.Ribbon.Click("btnArchive"));
            string docId = (string)_h.Store.Root.FindItem(item.EntryID).GetNamed("DOCID");
            string cached = Path.Combine(Path.GetDirectoryName(Synchronize(folder).DatFile), "M" + docId + ".msg");
            Assert.True(File.Exists(cached));

            // The synchronization tells a changed file by its write time, to the second.
            Thread.Sleep(1100);
            Item edited = MsgFile.Load(cached, folder);
            edited.Body = "The board met on Tuesday.";
            MsgFile.Save(edited, cached);
            Synchronize(folder);

            string version2 = Path.Combine(_h.Dir, "archive", "documents", docId, "2.msg");
            Assert.True(File.Exists(version2), "version 2");
            Assert.Equal("The board met on Tuesday.", MsgFile.Load(version2, folder).Body);

            string rights = Path.Combine(_h.Dir, "archive", "rights.xml");
            string allowed = File.ReadAllText(rights);
            try
            {
                File.WriteAllText(rights, allowed.Replace("Create version=TRUE", "Create version=FALSE"));
                Thread.Sleep(1100);
                edited.Body = "The board met on Wednesday.";
                MsgFile.Save(edited, cached);
                _h.Ui(() => _h.Ribbon.Click("btnSynchronization"));
                Assert.True(AddinHarness.WaitUntil(() => !GlobalStuff.g_Outsider.SynchronizationRunning(), 60), "synchronization ends");
                Thread.Sleep(500);
                Assert.True(_h.Ui(() => GlobalStuff.mOFTForm != null && ((ListView)GlobalStuff.mOFTForm.Controls.Find("ListViewErrors", true)[0]).Items.Count > 0), "the window lists the error");
            }
            finally
            {
                File.WriteAllText(rights, allowed);
                _h.Ui(() => GlobalStuff.mOFTForm?.Close());
            }
            Assert.False(File.Exists(Path.Combine(_h.Dir, "archive", "documents", docId, "3.msg")));
        }

        // A7 with A10: with the server down, opening the shortcut of a synchronized folder takes
        // the archived message from the cache: nothing is downloaded and no download error shows;
        // the cached message opens.
        [Fact]
        public void A07_OpeningAShortcutWithTheServerDownTakesItFromTheCache()
        {
            Assert.True(WaitForMode(GlobalStuff.AddinModes.Normal));
            try
            {
                Folder folder = _h.Store.IpmRoot.CreateFolder("Travel");
                Item item = _h.NewItem(folder, "IPM.Note", "Train tickets", "Seats 41 and 42 in coach 3.");
                _h.Select(item);
                _h.Ui(() => _h.Ribbon.Click("btnArchive"));
                Item shortcut = _h.Store.Root.FindItem(item.EntryID);
                Synchronize(folder);
                string[] before = Directory.GetFiles(GlobalStuff.mBasePath, "*.msg");
                _h.StopServer();
                Assert.True(WaitForMode(GlobalStuff.AddinModes.Offline));

                StoreItem window = _h.Ui(() => (StoreItem)_h.Host.Application.Session.GetItemFromID(shortcut.EntryID));
                _h.Ui(() => _h.Host.Application.Inspectors.Open(window));

                Assert.Empty(Directory.GetFiles(GlobalStuff.mBasePath, "*.msg").Except(before));
                Assert.False(_h.Ui(() => Application.OpenForms.OfType<frmMessageBox>().Any()), "download error");
                StoreItem opened = LastOpened();
                Assert.Equal("Train tickets", _h.Ui(() => opened.Subject));
                _h.Ui(() => opened.Close(OlInspectorClose.olDiscard));
                _h.Ui(() => window.Close(OlInspectorClose.olDiscard));
            }
            finally
            {
                _h.StartServer();
            }
            Assert.True(WaitForMode(GlobalStuff.AddinModes.Normal));
        }

        // A13: with explicit offline settings and the search for new folders on, a reconnect
        // offers the folders made since the last check (frmNewFolders); the ticked ones become
        // offline folders (FolderSettings.dat), so the next synchronization caches their items.
        [Fact]
        public void A13_ReconnectOffersNewFoldersAndTakesTheChosenOnesOffline()
        {
            Assert.True(WaitForMode(GlobalStuff.AddinModes.Normal));
            const string path = @"SOFTWARE\Brabefen\PAM4Exchange Outlook Addin", key = @"HKEY_CURRENT_USER\" + path;
            string[] names = { "EXPLICITOFFLINESETTINGS", "ALLOWSEARCHFORNEWFOLDERS", "LASTNEWFOLDERDATE" };
            object[] before = names.Select(n => Registry.GetValue(key, n, null)).ToArray();
            try
            {
                Registry.SetValue(key, names[0], 1, RegistryValueKind.DWord);
                Registry.SetValue(key, names[1], 1, RegistryValueKind.DWord);
                Registry.SetValue(key, names[2], DateTime.Now.AddSeconds(-1).ToString("yyyyMMdd HH:mm:ss", CultureInfo.InvariantCulture));
                Folder folder = _h.Store.IpmRoot.CreateFolder("Contracts");
                Item item = _h.NewItem(folder, "IPM.Note", "Lease contract", "The lease runs for five years.");
                _h.Select(item);
                _h.Ui(() => _h.Ribbon.Click("btnArchive"));
                string[] offered = null;
                _h.Answer<frmNewFolders>(form =>
                {
                    offered = ((TreeView)form.Controls.Find("ListViewFolders", true)[0]).Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
                    ((Button)form.Controls.Find("CommandOk", true)[0]).PerformClick();
                });

                _h.Ui(() => Connect.Reconnect());

                Assert.Contains("Contracts", offered);
                Assert.DoesNotContain("Inbox", offered);
                CacheFolder cache = Synchronize(folder);
                Assert.Equal((string)_h.Store.Root.FindItem(item.EntryID).GetNamed("DOCID"), cache.ItemsInFolder.Values.Single().DOCID);
            }
            finally
            {
                for (int i = 0; i < names.Length; i++)
                {
                    if (before[i] != null)
                        Registry.SetValue(key, names[i], before[i]);
                    else
                        using (RegistryKey reg = Registry.CurrentUser.OpenSubKey(path, true))
                            reg.DeleteValue(names[i], false);
                }
                _h.Ui(() => Connect.Reconnect());
            }
        }

        /// <summary>
        /// Clicks the ribbon's synchronization (its progress window shows and closes itself at the
        /// end) and reads the folder's CacheInfo.dat.
        /// </summary>
        CacheFolder Synchronize(Folder folder)
        {
            Assert.True(_h.Ui(() =>
            {
                _h.Ribbon.Click("btnSynchronization");
                return GlobalStuff.mOFTForm != null && GlobalStuff.mOFTForm.Visible;
            }), "progress window");
            Assert.True(AddinHarness.WaitUntil(() => !GlobalStuff.g_Outsider.SynchronizationRunning() && GlobalStuff.mOFTForm == null, 60), "synchronization ends, its window closes");
            FolderSettings settings = new FolderSettings();
            settings.LoadSettings(Path.Combine(GlobalStuff.mCurrentCache, GlobalStuff.mExplicitOfflineSettings ? "FolderSettings.dat" : "OutlookSettings.dat"));
            FolderInfoEx info = settings.FolderTable.Values.First(f => f.FolderID == folder.EntryID);
            CacheFolder cache = new CacheFolder();
            cache.LoadSettings(Path.Combine(GlobalStuff.mCurrentCache, "Default", info.ID, "CacheInfo.dat"));
            return cache;
        }
    }
}
