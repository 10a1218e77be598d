/*
 * Builds a throwaway cache under a unique temp folder with the library's own writers, then loads
 * it through OfflineCache to check lookups, invalidation and repair. The constructor lists three
 * folders in FolderSettings.dat, but only F1 and F2 get a Default\<ID>\CacheInfo.dat and message
 * files. Each test reads the cache through Load, so a second Load sees what the first one saved.
 * Dispose removes the whole root.
 */
using System;
using System.IO;
using System.Linq;
using AddinOfflineSync;
using Xunit;

namespace Tests
{
    /// <summary>
    /// A cache laid out as the add-in keeps it: FolderSettings.dat beside Default\&lt;ID&gt;\CacheInfo.dat
    /// and the cached M&lt;DOCID&gt;.msg files, written with the library's own writers.
    /// </summary>
    public class OfflineCacheTests : IDisposable
    {
        /// <summary>
        /// A 32-character docid, checked beside the short numeric ones ("101", "102").
        /// </summary>
        private const string GuidDocid = "0123456789ABCDEF0123456789ABCDEF";
        /// <summary>
        /// One fixed time for all three dates, so invalidation's shift can be compared exactly
        /// against FileTime.AddSeconds(1).
        /// </summary>
        private static readonly DateTime FileTime = new DateTime(2024, 3, 1, 10, 0, 0);
        /// <summary>
        /// xUnit makes one instance per test, so each test gets its own folder.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), "OfflineCacheTests-" + Guid.NewGuid().ToString("N"));

        public OfflineCacheTests()
        {
            Directory.CreateDirectory(_root);
            FolderSettings settings = new FolderSettings();
            settings.SettingsFile = Path.Combine(_root, "FolderSettings.dat");
            // F1 holds E1→101 and E2→102, F2 holds E3→GuidDocid, and F3 has no items.
            WriteFolder(settings, "F1", "00AA", "Inbox", "E1", "101", "E2", "102");
            WriteFolder(settings, "F2", "00BB", "Sent", "E3", GuidDocid);
            WriteFolder(settings, "F3", "00CC", "Archive");
            settings.SaveSettings();
        }

        public void Dispose()
        {
            Directory.Delete(_root, true);
        }

        /// <summary>
        /// The params come in pairs, entry ID then docid, read two at a time by the loop below.
        /// </summary>
        private void WriteFolder(FolderSettings settings, string id, string folderID, string name, params string[] entryIdsAndDocids)
        {
            settings.AddItem(new FolderInfoEx { ID = id, FolderID = folderID, FolderName = name, IsOffline = true });
            // A folder without items stays in the settings only, with no Default\<ID> folder or
            // CacheInfo.dat.
            if (entryIdsAndDocids.Length == 0)
                return;

            string folder = Path.Combine(_root, "Default", id);
            Directory.CreateDirectory(folder);
            CacheFolder cache = new CacheFolder();
            cache.DatFile = Path.Combine(folder, "CacheInfo.dat");
            for (int i = 0; i < entryIdsAndDocids.Length; i += 2)
            {
                string fileName = "M" + entryIdsAndDocids[i + 1] + ".msg";
                File.WriteAllText(Path.Combine(folder, fileName), "message " + entryIdsAndDocids[i + 1]);
                cache.AddItem(new CacheItemInfoEx
                {
                    EntryID = entryIdsAndDocids[i],
                    DOCID = entryIdsAndDocids[i + 1],
                    FileName = fileName,
                    FileLastModification = FileTime,
                    MessageLastModification = FileTime,
                    MessageReceived = FileTime,
                    MessageSize = 100
                });
            }
            cache.SaveSettings();
        }

        private OfflineCache Load()
        {
            OfflineCache cache = new OfflineCache();
            // The cache root comes first, then the settings file.
            cache.Initialize(Path.Combine(_root, "Default"), Path.Combine(_root, "FolderSettings.dat"));
            cache.Reload(false);
            return cache;
        }

        [Fact]
        public void ReloadLoadsFoldersThatHaveACacheFileAndFindsTheirMessages()
        {
            OfflineCache cache = Load();

            // The keys are the FolderIDs, not the IDs; F3 is missing because it has no
            // CacheInfo.dat.
            Assert.Equal(new[] { "00AA", "00BB" }, cache.FolderDetails.Keys.ToArray());

            // The lookup goes by entry ID, with an empty folder ID searching every folder, so the
            // second argument plays no part here.
            CacheItemInfoFull byEntryID = cache.FindMessage("E3", "not used", "");
            Assert.Equal(GuidDocid, byEntryID.DOCID);
            Assert.Equal("M" + GuidDocid + ".msg", byEntryID.FileName);
            Assert.Equal("Sent", byEntryID.FolderName);
            Assert.Equal("F2", byEntryID.ID);
            // Given a folder ID, the search stays in that folder: E3 lives in 00BB, not 00AA.
            Assert.Null(cache.FindMessage("E3", GuidDocid, "00AA"));

            CacheItemInfoFull byDocid = cache.FindDOCID("102", "00AA");
            Assert.Equal("E2", byDocid.EntryID);
            Assert.Equal(FileTime, byDocid.FileModificationDate);
            Assert.Equal(100, byDocid.MessageSize);
            Assert.Null(cache.FindDOCID("102", "00BB"));
            Assert.Null(cache.FindDOCID("999", ""));
        }

        [Fact]
        public void InvalidateMessageMovesTheFileTimeOfTheEntryIDOnOneSecondAndSavesIt()
        {
            OfflineCache cache = Load();

            // The key is the entry ID: "101" is a docid and gives false, and E1 is not in 00BB.
            Assert.False(cache.InvalidateMessage("101", ""));
            Assert.True(cache.InvalidateMessage("E1", ""));
            Assert.True(cache.InvalidateMessage("E3", "00BB"));
            Assert.False(cache.InvalidateMessage("E1", "00BB"));

            OfflineCache reloaded = Load();
            // A fresh load shows the one-second shift was written to disk, and only for the
            // invalidated entries.
            Assert.Equal(FileTime.AddSeconds(1), reloaded.FindDOCID("101", "").FileModificationDate);
            Assert.Equal(FileTime.AddSeconds(1), reloaded.FindDOCID(GuidDocid, "").FileModificationDate);
            Assert.Equal(FileTime, reloaded.FindDOCID("102", "").FileModificationDate);
        }

        [Fact]
        public void BrokenCacheInfoIsRebuiltFromTheCachedFiles()
        {
            string folder = Path.Combine(_root, "Default", "F1");
            string datFile = Path.Combine(folder, "CacheInfo.dat");
            // Keeps the header and 100 bytes, cutting the item records short.
            File.WriteAllBytes(datFile, File.ReadAllBytes(datFile).Take(ConstantSizes.CACHEINFO_HEADER_SIZE + 100).ToArray());

            OfflineCache cache = Load();

            CacheFolder repaired = cache.FolderDetails["00AA"];
            Assert.False(repaired.IsCorrupted);
            Assert.True(repaired.IsCacheFolderRepaired());
            Assert.Equal(2, repaired.ItemCount);
            // The repair rebuilds the items from the M*.msg files, so the entry IDs are lost: E1
            // is no longer found, and items carry DUMMY-prefixed IDs, with sizes taken from the
            // file lengths.
            Assert.Null(cache.FindMessage("E1", "101", ""));
            CacheItemInfoFull item = cache.FindDOCID("101", "00AA");
            Assert.StartsWith("DUMMY", item.EntryID);
            Assert.Equal("M101.msg", item.FileName);
            Assert.Equal(new FileInfo(Path.Combine(folder, "M101.msg")).Length, item.MessageSize);

            // The rewritten file loads as it is, without another repair.
            Assert.Equal(item.EntryID, Load().FindDOCID("101", "00AA").EntryID);
        }
    }
}
