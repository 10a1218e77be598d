/*
 * Holds the cache index of every folder in memory, keyed by FolderID, and answers lookups across
 * them. Initialize must run first to record the base directory and the settings file. Reload then
 * reads the folder list from the settings file and loads each folder's CacheInfo.dat from a
 * subdirectory named after that folder's ID. FindMessage and FindDOCID search one folder or all of
 * them and copy the match into a CacheItemInfoFull. InvalidateMessage changes an item's file time
 * and saves that folder's file at once.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace AddinOfflineSync
{
    public class OfflineCache
    {
        /// <summary>
        /// Folders keyed by FolderID, so a folder list with a repeated FolderID stops Reload at the
        /// repeat.
        /// </summary>
        SortedDictionary<string, CacheFolder> _cacheFolder;
        FolderSettings _settings;

        private string _baseFolder;
        private string _settingsFile;

        public SortedDictionary<string, CacheFolder> FolderDetails
        {
            get { return _cacheFolder; }
        }

        public FolderSettings AllSettings
        {
            get { return _settings; }
        }

        public OfflineCache()
        {
            _cacheFolder = new SortedDictionary<string, CacheFolder>();
            _settings = new FolderSettings();
        }

        /// <summary>
        /// Replaces both containers, dropping anything loaded before; nothing is read until Reload
        /// runs.
        /// </summary>
        public void Initialize(string baseFolder, string settingsFile)
        {
            _baseFolder = baseFolder;
            _settingsFile = settingsFile;
            _cacheFolder = new SortedDictionary<string, CacheFolder>();
            _settings = new FolderSettings();
        }

        /// <summary>
        /// Rebuilds the folder table from the settings file, adding only folders whose
        /// CacheInfo.dat exists. Each folder's load errors are handled inside
        /// CacheFolder.LoadSettings, so a damaged folder is still added after its repair attempt.
        /// An exception from the loop, such as a repeated FolderID, is logged and keeps the folders
        /// added so far. The previous folders are cleared only when the settings list at least one
        /// folder.
        /// </summary>
        public void Reload(bool async)
        {
            if (String.IsNullOrEmpty(_baseFolder) || String.IsNullOrEmpty(_settingsFile))
            {
                throw new Exception("Offline cache was not initialized.");
            }
            
            TraceWriter.Write("OfflineCache", "Reload", "Reload offline cache entered...");

            int totalItems = 0;
            _settings.Clear();
            _settings.LoadSettings(_settingsFile);

            TraceWriter.Write("OfflineCache", "Reload", "Number of cache folders in .dat files >> " + _settings.FolderCount);

            if (_settings.FolderCount > 0)
            {
                try
                {
                    _cacheFolder.Clear();
                    foreach (FolderInfoEx info in _settings.FolderTable.Values)
                    {
                        // For each folder
                        string folderPath = Path.Combine(_baseFolder, info.ID);
                        // For a folder ID of abc the path is the base folder, then abc, then
                        // CacheInfo.dat.
                        string dataFile = Path.Combine(folderPath, "CacheInfo.dat");

                        if (File.Exists(dataFile))
                        {
                            CacheFolder cacheInfo = new CacheFolder();
                            cacheInfo.LoadSettings(dataFile);
                            cacheInfo.FolderID = info.FolderID;
                            cacheInfo.FolderName = info.FolderName;
                            cacheInfo.ID = info.ID;
                            // FolderID is copied from the settings entry after LoadSettings, so
                            // the key comes from the settings, not from the file.
                            _cacheFolder.Add(cacheInfo.FolderID, cacheInfo);
                            totalItems += cacheInfo.ItemCount;
                        }
                    }

                    TraceWriter.Write("OfflineCache", "Reload", String.Format("Number of loaded cache folders >> {0}\tfiles >> {1}", _cacheFolder.Count, totalItems));

                }
                catch(Exception e)
                {
                    TraceWriter.Write("OfflineCache", "Reload", e);
                }
            }
        }

        /// <summary>
        /// Copies the item's message fields and the folder's identity into one result, with HR set
        /// to 0.
        /// </summary>
        private CacheItemInfoFull CreateItemInfo(CacheItemInfoEx oneItem, CacheFolder oneFolder)
        {
            CacheItemInfoFull ci = new CacheItemInfoFull();
            ci.DOCID = oneItem.DOCID;
            ci.EntryID = oneItem.EntryID;
            ci.FileModificationDate = oneItem.FileLastModification;
            ci.FileName = oneItem.FileName;
            ci.FolderID = oneFolder.FolderID;
            ci.FolderName = oneFolder.FolderName;
            ci.HR = 0;
            ci.ID = oneFolder.ID;
            ci.MessageDate = oneItem.MessageLastModification;
            ci.MessageSize = oneItem.MessageSize;
            ci.ReceivedDate = oneItem.MessageReceived;

            return ci;
        }

        /// <summary>
        /// With no folderID, every folder is searched in FolderID order and the first EntryID match
        /// wins. With a folderID, only that folder is searched, and an unknown folderID gives null.
        /// An empty entryID makes FindByID throw once any folder is searched.
        /// </summary>
        public CacheItemInfoFull FindMessage(string entryID, string docid, string folderID)
        {
            if (String.IsNullOrEmpty(folderID))
            {
                // Search my entryID in all cache folders
                foreach (CacheFolder f in _cacheFolder.Values)
                {
                    CacheItemInfoEx ci = f.FindByID(entryID);
                    if (ci != null)
                    {
                        TraceWriter.Write("OfflineCache", "FindMessage", 
                            String.Format("Message was found in cache file by ENTRYID  >> {0}", entryID));

                        return CreateItemInfo(ci, f);
                    }
                }
            }
            // specific folder ID
            else
            {
                if (_cacheFolder.ContainsKey(folderID))
                {
                    CacheFolder f = _cacheFolder[folderID];
                    CacheItemInfoEx ci = f.FindByID(entryID);
                    if (ci != null)
                    {
                        TraceWriter.Write("OfflineCache", "FindMessage",
                            String.Format("Message was found in cache file by ENTRYID  >> {0}", entryID));
                        return CreateItemInfo(ci, f);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Same search shape as FindMessage but matched on DOCID, which scans every item of each
        /// folder searched.
        /// </summary>
        public CacheItemInfoFull FindDOCID(string docid, string folderID)
        {
            if (String.IsNullOrEmpty(folderID))
            {
                // Search my DOCID in all cache folders
                foreach (CacheFolder f in _cacheFolder.Values)
                {
                    CacheItemInfoEx ci = f.FindByDOCID(docid);
                    if (ci != null)
                    {
                        TraceWriter.Write("OfflineCache", "FindDOCID",
                            String.Format("Message was found in cache file by DOCID  >> {0}", docid));

                        return CreateItemInfo(ci, f);
                    }
                }
            }
            // specific folder ID
            else
            {
                if (_cacheFolder.ContainsKey(folderID))
                {
                    CacheFolder f = _cacheFolder[folderID];
                    CacheItemInfoEx ci = f.FindByDOCID(docid);
                    if (ci != null)
                    {
                        TraceWriter.Write("OfflineCache", "FindDOCID",
                            String.Format("Message was found in cache file by DOCID  >> {0}", docid));

                        return CreateItemInfo(ci, f);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// The entryID argument is matched against EntryID, as in FindMessage.
        /// </summary>
        public bool InvalidateMessage(string entryID, string folderID)
        {
            // Adds one second to the matching item's FileLastModification and saves that folder's
            // whole cache file at once. Returns false when nothing matched, and a save failure
            // propagates to the caller.
            if (String.IsNullOrEmpty(folderID))
            {
                // Search my entryID in all cache folders
                foreach (CacheFolder f in _cacheFolder.Values)
                {
                    CacheItemInfoEx ci = f.FindByID(entryID);
                    if (ci != null)
                    {
                        DateTime dt = ci.FileLastModification;

                        ci.FileLastModification = dt.AddSeconds(1);

                        f.SaveSettings();
                        return true;
                    }
                }
            }
            // specific folder ID
            else
            {
                if (_cacheFolder.ContainsKey(folderID))
                {
                    CacheFolder f = _cacheFolder[folderID];
                    CacheItemInfoEx ci = f.FindByID(entryID);
                    if (ci != null)
                    {
                        ci.FileLastModification = ci.FileLastModification.AddSeconds(1);
                        f.SaveSettings();
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
