/*
 * Manages per-folder offline cache settings, keyed by folder ID, and applies them to cache
 * directories under the Default subfolder of GlobalStuff.mCurrentCache, one subdirectory per item
 * ID. Settings come either from one of two settings files (LoadSettings) or from a walk of the
 * mail store's folder tree (LoadMAPISettings, which keeps the IDs and limits of folders already
 * known). SaveSettings writes them back. The maintenance methods read the shared Settings
 * dictionary to measure, trim, delete or invalidate the cache directories. After trimming, each
 * folder's CacheInfo.dat is loaded, invalidated and saved again. Methods with try blocks log
 * exceptions and return a failure value instead of rethrowing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Redemption;
using AddinOfflineSync;

namespace TelveZa
{
    /// <summary>
    /// Read-only record of one folder that broke its limit, built by CheckFolderSizes for display.
    /// Limit and Value are preformatted strings: the number followed by a localized label.
    /// </summary>
    public struct FolderLimitDetails
    {
        private string _folderName;
        private string _limit;
        private string _value;
        /// <summary>
        /// 1 when the folder broke a date limit and 0 when it broke a size limit, as set by
        /// CheckFolderSizes.
        /// </summary>
        private int _byDate;

        public FolderLimitDetails(int byDate, string folderName, string limit, string value)
        {
            this._byDate = byDate;
            this._folderName = folderName;
            this._limit = limit;
            this._value = value;
        }

        public string FolderName
        {
            get
            {
                return this._folderName;
            }
        }

        public string Limit
        {
            get
            {
                return this._limit;
            }
        }

        public string Value
        {
            get
            {
                return this._value;
            }
        }

        public int ByDate
        {
            get
            {
                return this._byDate;
            }
        }

    }
        
    /// <summary>
    /// Holds the in-memory folder settings. Every method that touches disk derives a folder's cache
    /// path as Default/&lt;item.ID&gt;, so ID must stay stable for a folder's cache to be found
    /// again.
    /// </summary>
    class COfflineSettings
    {
        /// <summary>
        /// Filled by LoadSettings, replaced as a whole by LoadMAPISettings, and read by every
        /// maintenance method. Entries are keyed by CFolderSettings.FolderID, so at most one
        /// setting exists per folder ID.
        /// </summary>
        public Dictionary<string, CFolderSettings> Settings; //Key is folder ID!!!
        /// <summary>
        /// Selection 0 in LoadSettings and SaveSettings uses this file. Any other value uses
        /// _configFile2. Both paths are fixed when the object is constructed, so a later change to
        /// GlobalStuff.mCurrentCache does not affect them.
        /// </summary>
        string _configFile;
        string _configFile2;

        public COfflineSettings()
        {
            Settings = new Dictionary<string, CFolderSettings>();
            _configFile = Path.Combine(GlobalStuff.mCurrentCache, "FolderSettings.dat");
            _configFile2 = Path.Combine(GlobalStuff.mCurrentCache, "OutlookSettings.dat");
        }

        /// <summary>
        /// Merges folders from the chosen settings file into Settings and returns the folder count
        /// the loader reports, or -1 when loading fails or throws. Existing entries are not
        /// cleared. An ID already present keeps its current entry, so the count returned can exceed
        /// the number of entries actually added. If an exception occurs partway, entries copied
        /// before it stay in Settings.
        /// </summary>
        public int LoadSettings(int nSetSelection)
        {
            int nRetVal = 0;

            try
            {
                // LoadMAPISettings can assign a new dictionary, so a null one is replaced here
                // rather than letting Add throw.
                if (this.Settings == null) 
                    { this.Settings = new Dictionary<string, CFolderSettings>();}
                
                FolderSettings folderSettings = new FolderSettings();

                bool bRet;
                if (nSetSelection == 0)
                    bRet = folderSettings.LoadSettings(_configFile);
                else
                    bRet = folderSettings.LoadSettings(_configFile2);

                if (bRet)
                {
                    Logging.DebugMessage("Load OK", Logging.MsgTypes.msgDebug, "COfflineSettings.LoadSettings");
                    
                    nRetVal = folderSettings.FolderCount;
                    Logging.DebugMessage("Number of items: " + nRetVal, Logging.MsgTypes.msgDebug, "COfflineSettings.LoadSettings");
                    foreach (FolderInfoEx myFolder in folderSettings.FolderTable.Values)
                    {
                        CFolderSettings item = new CFolderSettings();
                        item.FolderID = myFolder.FolderID;
                        item.FolderName = Misc.EncodeFolderName(myFolder.FolderName);
                        item.ID = myFolder.ID;
                        item.IsLimited = myFolder.IsLimited;
                        item.IsDateLimited = myFolder.IsDateLimited;
                        item.IsOffline = myFolder.IsOffline;
                        item.Limit = myFolder.Limit;
                        
                        // Checking first avoids the ArgumentException Add would throw on a
                        // duplicate key, both for repeats in the file and for IDs loaded earlier.
                        if (!this.Settings.ContainsKey(myFolder.FolderID))
                            this.Settings.Add(myFolder.FolderID, item);
                    }

                    Logging.DebugMessage("Load success ", Logging.MsgTypes.msgDebug, "COfflineSettings.LoadSettings");
                }
                else
                {
                    return -1;
                }
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Exception: " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "COfflineSettings.LoadSettings");
                return -1;
            }
            
            return nRetVal;
        }


        /// <summary>
        /// Rewrites the chosen settings file from the current Settings values. Failures are only
        /// logged, so the caller gets no signal that nothing was written.
        /// </summary>
        public void SaveSettings(int configSelection)
        {
            try
            {
                Logging.DebugMessage("Saving Settings", Logging.MsgTypes.msgDebug, "COfflineSettings.SaveSettings");
                FolderSettings fs = new FolderSettings();

                if (configSelection == 0)
                    fs.SettingsFile = _configFile;
                else
                    fs.SettingsFile = _configFile2;

                // Clearing before adding makes the file hold exactly the current Settings, so
                // folders removed from memory also disappear from the file.
                fs.Clear();

                foreach (CFolderSettings item in this.Settings.Values)
                {
                    FolderInfoEx myFolder = new FolderInfoEx();
                    myFolder.FolderID = item.FolderID;
                    myFolder.FolderName = Misc.EncodeFolderName(item.FolderName);
                    myFolder.ID = item.ID;
                    myFolder.IsLimited = item.IsLimited;
                    myFolder.IsDateLimited = item.IsDateLimited;
                    myFolder.IsOffline = item.IsOffline;
                    myFolder.Limit = item.Limit;
                    fs.AddItem(myFolder);
                }
                fs.SaveSettings();
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Exception: "+Logging.FormatError(ex), Logging.MsgTypes.msgError, "COfflineSettings.SaveSettings");
            }
        }

        /// <summary>
        /// Recursively deletes the cache directory of every folder not marked offline, freeing the
        /// space that CheckFolderSizes reports as sizeOfFoldersToDelete.
        /// </summary>
        public void DeleteNotUsedFolders()
        {
            try
            {
                string mDefFolder = Path.Combine(GlobalStuff.mCurrentCache, "Default");

                // Failure is only logged and the loop still runs. If Default is missing,
                // Directory.Exists is false for every folder and nothing is deleted.
                if (!EnsureFolder(mDefFolder))
                {
                    Logging.DebugMessage("Failed to create folder: " + mDefFolder, Logging.MsgTypes.msgError, "COfflineSettings.DeleteNotUsedFolders");
                }
                
                Logging.DebugMessage("Delete not used folders: " + mDefFolder, Logging.MsgTypes.msgDebug, "COfflineSettings.DeleteNotUsedFolders");
                
                foreach (CFolderSettings item in this.Settings.Values)
                {
                    string pathToFolder = Path.Combine(mDefFolder, item.ID);
                    // An exception from one deletion, such as a locked file, jumps to the catch,
                    // and the remaining folders are not processed in this call.
                    if ((!item.IsOffline) && (Directory.Exists(pathToFolder)))
                        Directory.Delete(pathToFolder, true);
                }
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Exception: " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "COfflineSettings.DeleteNotUsedFolders");
            }
        }

        /// <summary>
        /// Returns true when the directory exists or was just created, and false only when creating
        /// it throws. Callers use it both as a guard and to create missing per-folder directories.
        /// </summary>
        bool EnsureFolder(string folderPath)
        {
            try
            {
                if (Directory.Exists(folderPath))
                    return true;    
            
                Directory.CreateDirectory(folderPath);
                return true;
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Exception: " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "COfflineSettings.EnsureFolder");
                return false;
            }
        }

        /// <summary>
        /// Returns the total bytes of all cache folders measured, and fills sizeOfFoldersToDelete
        /// with the bytes held by non-offline folders. foldersOutOfLimitStruct gets one entry per
        /// offline folder that breaks its limit. The out values are assigned before the try, so
        /// they hold defined values even when an exception makes the method return 0. Entries
        /// collected up to that point are kept.
        /// </summary>
        public long CheckFolderSizes(Dictionary<string, string> serverPathCollection, 
                                     out long sizeOfFoldersToDelete, 
                                     out string foldersOutOfLimit, 
                                     out List<FolderLimitDetails> foldersOutOfLimitStruct)
        {
          long totSize = 0;
          sizeOfFoldersToDelete = 0;
          foldersOutOfLimit = "";
          foldersOutOfLimitStruct = new List<FolderLimitDetails>();

          // Overwritten by each GetFolderSize call. It is only compared for date-limited folders.
          DateTime lastActivity = System.DateTime.Now;
          string folderPathOnServer = "";
            
          try
          {
            long ret = 0;
            string mDefFolder = Path.Combine(GlobalStuff.mCurrentCache, "Default");
            if (!EnsureFolder(mDefFolder))
                Logging.DebugMessage("Failed to create folder: " + mDefFolder, Logging.MsgTypes.msgError, "COfflineSettings.CheckFolderSizes");            

            foreach (CFolderSettings item in this.Settings.Values)
            {
                string pathToFolder = Path.Combine(mDefFolder, item.ID);
                // Offline folders go through EnsureFolder, so a missing directory is created
                // before it is measured.
                if (item.IsOffline)
                {
                    if (item.IsLimited || item.IsDateLimited)
                    {
                        if (EnsureFolder(pathToFolder))
                        {
                            ret = FolderTools.GetFolderSize(pathToFolder, false, out lastActivity);
                            totSize += ret;
                            Logging.DebugMessage("Folder: " + item.FolderName + " " + pathToFolder, Logging.MsgTypes.msgDebug, "COfflineSettings.CheckFolderSizes");
                            Logging.DebugMessage("Folder size: " + ret + "   Limit: " + item.Limit + "", Logging.MsgTypes.msgDebug, "COfflineSettings.CheckFolderSizes");
                            // When both flags are set, the date rule wins and the size limit is
                            // not checked.
                            if (item.IsDateLimited)
                            {
                                // The cutoff is midnight today minus Limit days. With Limit 30, a
                                // folder whose last activity falls 32 days before today at 15:00
                                // is 1 day 9 hours older than the cutoff, so it is reported.
                                DateTime dateLimit = this.GetDateLimit(item.Limit);
                                if (lastActivity < dateLimit)
                                {
                                    TimeSpan span = dateLimit - lastActivity;
                                    // Whole days past the cutoff. A folder only a few hours past
                                    // it gives Days 0, which is raised to 1 so the report never
                                    // shows zero.
                                    int days = span.Days;
                                    if (days == 0)
                                        days = 1;

                                    // The server-side path from the caller is shown when known for
                                    // this item ID. Otherwise the encoded local folder name is
                                    // used.
                                    if (serverPathCollection.ContainsKey(item.ID))
                                        folderPathOnServer = serverPathCollection[item.ID].ToString();
                                    else
                                        folderPathOnServer = item.FolderName;

                                    foldersOutOfLimitStruct.Add(new FolderLimitDetails(1, folderPathOnServer,
                                                                                       item.Limit.ToString() + " " + InternTxt.InternationalizeValue("434"),
                                                                                       days.ToString() + " " + InternTxt.InternationalizeValue("434")));
                                }
                            }
                            else
                            {
                                // Compares megabytes against Limit. For example, 157286400 bytes
                                // is 150 MB, so with Limit 100 the folder is reported with an
                                // excess of 50.00.
                                double rBytes = ConvertBytesToMB(ret);
                                if (rBytes > item.Limit)
                                {
                                    if (serverPathCollection.ContainsKey(item.ID))
                                        folderPathOnServer = serverPathCollection[item.ID].ToString();
                                    else
                                        folderPathOnServer = item.FolderName;

                                    // Value holds only the amount over the limit, not the total
                                    // size.
                                    rBytes -= item.Limit;
                                    foldersOutOfLimitStruct.Add(new FolderLimitDetails(0, folderPathOnServer,
                                                                                       item.Limit.ToString() + " " + InternTxt.InternationalizeValue("418"),
                                                                                       rBytes.ToString("0.00") + " " + InternTxt.InternationalizeValue("418")));
                                }
                            }
                        }
                    }
                    else
                    {
                        if (EnsureFolder(pathToFolder))
                        {
                            ret = FolderTools.GetFolderSize(pathToFolder, false, out lastActivity);
                            totSize += ret;
                            Logging.DebugMessage("Folder: " + item.FolderName + " " + pathToFolder, Logging.MsgTypes.msgDebug, "COfflineSettings.CheckFolderSizes");
                            Logging.DebugMessage("Folder size: " + ret + "   Not limited", Logging.MsgTypes.msgDebug, "COfflineSettings.CheckFolderSizes");
                        }
                    }
                }
                else
                {
                    // Non-offline folders are measured without EnsureFolder, so a folder that is
                    // already gone is not recreated just to be counted.
                    ret = FolderTools.GetFolderSize(pathToFolder, false, out lastActivity);
                    totSize += ret;
                    sizeOfFoldersToDelete += ret;
                    Logging.DebugMessage("Folder is not set for offline usage >> can be removed >> " + item.FolderName + " " + pathToFolder, Logging.MsgTypes.msgDebug, "COfflineSettings.CheckFolderSizes");
                    Logging.DebugMessage("Folder size: " + ret + "   Not limited", Logging.MsgTypes.msgDebug, "COfflineSettings.CheckFolderSizes");
                }
            }
            return totSize;
          }
          catch (Exception ex)
          {
            Logging.DebugMessage("Exception: " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "COfflineSettings.CheckFolderSizes");
            // The exception path returns 0 for the total, while the out values keep whatever was
            // accumulated.
            return 0;
          }
        }       
                
        /// <summary>
        /// Trims the cache directory of each offline folder that has a size or date limit, then
        /// invalidates its cache info so the trimmed content is not treated as complete.
        /// </summary>
        public void ReduceFolderSizes()
        {
            try
            { 
                string mDefFolder = Path.Combine(GlobalStuff.mCurrentCache, "Default");
                
                if (!EnsureFolder(mDefFolder))
                {
                    Logging.DebugMessage("Can't create folder: " + mDefFolder, Logging.MsgTypes.msgError, "COfflineSettings.ReduceFolderSizes");
                }

                foreach (CFolderSettings item in this.Settings.Values)
                {
                    string pathToFolder = Path.Combine(mDefFolder, item.ID);
                    if (item.IsOffline)
                    {
                        // Only folders with IsLimited or IsDateLimited set are trimmed here.
                        if ((item.IsLimited || item.IsDateLimited) && EnsureFolder(pathToFolder))
                        {
                            Logging.DebugMessage("Reducing folder: " + pathToFolder, Logging.MsgTypes.msgDebug, "COfflineSettings.ReduceFolderSizes");
                            
                            // The size limit is stored in MB. Casting to long before multiplying
                            // avoids int overflow: 3000 * 1048576 is 3145728000, which exceeds
                            // Int32.MaxValue.
                            if (!(item.IsDateLimited))
                                FolderTools.ReduceFolderSize(pathToFolder, ((long)item.Limit) * 1048576, false);
                            else
                                FolderTools.ReduceFolderByDateLimit(pathToFolder, GetDateLimit(item.Limit), false);
                            
                            // The order matters: load CacheInfo.dat from this folder, mark it
                            // invalid, then save. Saving without the load would not start from
                            // this folder's existing cache info.
                            CacheFolder myFolder = new CacheFolder();
                            string configFile = Path.Combine(pathToFolder, "CacheInfo.dat");
                            myFolder.LoadSettings(configFile);
                            myFolder.InvalidateFolder();
                            myFolder.SaveSettings();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Exception: " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "COfflineSettings.ReduceFolderSizes");
            }
        }
        
        /// <summary>
        /// Marks the cache info of every known folder as invalid, offline or not. EnsureFolder
        /// creates any missing per-folder directory along the way.
        /// </summary>
        public void InvalidateAllFolders()
        {
            try
            {
                string mDefFolder = Path.Combine(GlobalStuff.mCurrentCache, "Default");

                if (!EnsureFolder(mDefFolder))
                {
                    Logging.DebugMessage("Can't create folder: " + mDefFolder, Logging.MsgTypes.msgError, "COfflineSettings.InvalidateAllFolders");
                }

                foreach (CFolderSettings item in this.Settings.Values)
                {
                    string pathToFolder = Path.Combine(mDefFolder, item.ID);
                    if (EnsureFolder(pathToFolder))
                    {
                        CacheFolder myFolder = new CacheFolder();
                        string configFile = Path.Combine(pathToFolder, "CacheInfo.dat");
                        myFolder.LoadSettings(configFile);
                        myFolder.InvalidateFolder();
                        myFolder.SaveSettings();
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Exception: " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "COfflineSettings.InvalidateAllFolders");
            }
        }

        /// <summary>
        /// Applies one global limit to the whole Default tree rather than per folder. limit is in
        /// MB unless isDateLimited is set, in which case it is a number of days for GetDateLimit.
        /// Every folder's cache info is then invalidated.
        /// </summary>
        public void ReduceCacheSize(int limit, bool isDateLimited)
        {
            try
            {
                string mDefFolder = Path.Combine(GlobalStuff.mCurrentCache, "Default");
                // long arithmetic keeps large limits from overflowing. For example, 2048 MB gives
                // 2147483648 bytes, one more than Int32.MaxValue.
                long iSize = ((long)limit) * 1048576;
                if (!EnsureFolder(mDefFolder))
                {
                    Logging.DebugMessage("Can't create folder: " + mDefFolder, Logging.MsgTypes.msgError, "COfflineSettings.ReduceCacheSize");
                }
                
                // The third argument is true here and false in the per-folder calls, which marks
                // this call as operating on the whole cache root.
                if (!isDateLimited)
                    FolderTools.ReduceFolderSize(mDefFolder, iSize, true);
                else
                    FolderTools.ReduceFolderByDateLimit(mDefFolder, GetDateLimit(limit), true);

                
                foreach (CFolderSettings item in this.Settings.Values)
                {
                    string pathToFolder = Path.Combine(mDefFolder, item.ID);
                    if (EnsureFolder(pathToFolder))
                    {
                        CacheFolder myFolder = new CacheFolder();
                        string configFile = Path.Combine(pathToFolder, "CacheInfo.dat");
                        myFolder.LoadSettings(configFile);
                        myFolder.InvalidateFolder();
                        myFolder.SaveSettings();
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Exception: "+Logging.FormatError(ex), Logging.MsgTypes.msgError, "COfflineSettings.ReduceCacheSize");
            }
        }
        /// <summary>
        /// Rebuilds Settings from the folder tree under rootFolder. Returns false only if an
        /// exception reaches this method.
        /// </summary>
        public bool LoadMAPISettings(RDOFolder rootFolder)
        {
            try
            {
                Dictionary<string, CFolderSettings> newSettings = new Dictionary<string, CFolderSettings>();
                Logging.DebugMessage("Load MAPI settings, processing subfolders started...", Logging.MsgTypes.msgDebug, "COfflineSettings.LoadMAPISettings");
                // The new entries go into a separate dictionary because ProcessSubFolders looks up
                // previous values in this.Settings through LookupSettings. Filling Settings in
                // place would lose the earlier IDs and limits it carries over.
                this.ProcessSubFolders(rootFolder, "", ref newSettings);
                // Replaces Settings as a whole, so folders no longer in the tree drop out.
                // ProcessSubFolders catches its own exceptions, so this still returns true if a
                // subtree was cut short.
                this.Settings = newSettings;
                newSettings = null;
                Logging.DebugMessage("Load MAPI settings, processing subfolders success!", Logging.MsgTypes.msgDebug, "COfflineSettings.LoadMAPISettings");
                return true;
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Exception: " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "COfflineSettings.LoadMAPISettings");
                return false;
            }
        }
        /// <summary>
        /// Depth-first walk that adds one CFolderSettings per folder to newSettings. folderPath is
        /// the slash-joined chain of encoded parent names, empty for direct children of the root.
        /// </summary>
        void ProcessSubFolders(RDOFolder myParentFolder, string folderPath, ref Dictionary<string, CFolderSettings> newSettings)
        {
            try
            {
                string subFolderPath;
                foreach (RDOFolder folder in (myParentFolder.Folders))
                {
                    // PR_SOURCE_KEY is preferred as the folder identity. EntryID is the fallback
                    // when that conversion yields null.
                    string entryID = Misc.EntryIDToString((object)folder.Fields[PropID.PR_SOURCE_KEY]);

                    if (entryID == null)
                        entryID = folder.EntryID;

                    bool offline = false;
                   
                    // When mExplicitOfflineSettings is true, the offline flag stays false here.
                    // With OL2003, OL2007 or OL2010 every folder counts as offline. With any other
                    // version, a nonzero PR_OFFLINE_FLAG decides.
                    if (!GlobalStuff.mExplicitOfflineSettings)
                    {
                        if ((GlobalStuff.mOutlookVersion == GlobalStuff.OutlookVersions.OL2003) ||
                            (GlobalStuff.mOutlookVersion == GlobalStuff.OutlookVersions.OL2007) ||
                            (GlobalStuff.mOutlookVersion == GlobalStuff.OutlookVersions.OL2010))
                            offline = true;
                        else
                        {
                            int nFlag = (int)folder.Fields[PropID.PR_OFFLINE_FLAG];
                            Logging.DebugMessage("# Folder " + folder.Name + " PR_OFFLINE_FLAG = " + nFlag, Logging.MsgTypes.msgDebug, "COfflineSettings.ProcessSubFolders");
                            if (nFlag != 0) offline = true;
                        }
                    }
                    // Looks in the old Settings, which are still in place during the walk, to tell
                    // new folders from known ones.
                    CFolderSettings prevSettings = LookupSettings(entryID);
                    
                    if (prevSettings == null)
                    {
                        CFolderSettings item = new CFolderSettings();
                        item.FolderID = entryID;
                        item.FolderName = Misc.EncodeFolderName(folder.Name);

                        // A new folder's ID is generated from its full path and entry ID, for
                        // example "Inbox/Projects" for a folder Projects under Inbox. It starts
                        // with no size or date limit.
                        if (folderPath.Length == 0) item.ID = Misc.GenerateID(item.FolderName, entryID);
                        else item.ID = Misc.GenerateID(folderPath + "/" + item.FolderName, entryID);

                        item.IsOffline = offline;
                        item.IsLimited = false;
                        item.IsDateLimited = false;
                        item.Limit = 0;

                        // Add throws if entryID repeats. The catch below then ends the loop for
                        // this parent, so its remaining siblings are skipped.
                        newSettings.Add(entryID, item);
                    }
                    else
                    {
                        CFolderSettings item = new CFolderSettings();
                        item.FolderID = entryID;
                        item.FolderName = Misc.EncodeFolderName(folder.Name);
                        // A known folder keeps its old ID and limits, so its cache directory and
                        // limits survive a rename or move. The name and offline flag are refreshed
                        // from the store.
                        item.ID = prevSettings.ID;
                        item.IsOffline = offline;
                        item.IsLimited = prevSettings.IsLimited;
                        item.IsDateLimited = prevSettings.IsDateLimited;
                        item.Limit = prevSettings.Limit;

                        newSettings.Add(entryID, item);
                    }
                    
                    // The child path is extended with the encoded name before recursing, keeping
                    // IDs generated for descendants path-based.
                    if (folderPath.Length == 0)
                        subFolderPath = Misc.EncodeFolderName(folder.Name);
                    else
                        subFolderPath = folderPath + "/" + Misc.EncodeFolderName(folder.Name);

                    this.ProcessSubFolders(folder, subFolderPath, ref newSettings);
                }
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Exception: "+Logging.FormatError(ex), Logging.MsgTypes.msgError, "COfflineSettings..ProcessSubFolders");
            }
        }
        /// <summary>
        /// Linear search of Settings by FolderID value. Returns null when no entry matches or an
        /// exception occurs. string.Compare here is case-sensitive, so IDs differing only in case
        /// do not match.
        /// </summary>
        private CFolderSettings LookupSettings(string folID)
        {
            try
            {
                CFolderSettings ret = null;
                foreach (CFolderSettings item in this.Settings.Values)
                {
                    if (string.Compare(item.FolderID, folID) == 0)
                    {
                        ret = item;
                        break;
                    }
                }
                return ret;
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Exception: "+Logging.FormatError(ex), Logging.MsgTypes.msgError, "COfflineSettings.LookupSettings");
                return null;
            }
        }
        /// <summary>
        /// For each offline folder with IsLimited set, trims its cache to Limit MB and then
        /// invalidates its cache info. Folders with only IsDateLimited set are not touched.
        /// </summary>
        private void ReduceFoldersByDateLimit(DateTime dateLimit, bool globalLimit)
        {
            try
            {
                string mDefFolder = Path.Combine(GlobalStuff.mCurrentCache, "Default");

                if (!EnsureFolder(mDefFolder))
                {
                    Logging.DebugMessage("Can't create folder: " + mDefFolder, Logging.MsgTypes.msgError, "COfflineSettings.ReduceFoldersByDateLimit");
                }

                foreach (CFolderSettings item in this.Settings.Values)
                {
                    string pathToFolder = Path.Combine(mDefFolder, item.ID);
                                        
                    if (item.IsOffline && item.IsLimited && EnsureFolder(pathToFolder))
                    {
                        Logging.DebugMessage("Reducing folder by date limit: " + pathToFolder, Logging.MsgTypes.msgDebug, "COfflineSettings.ReduceFoldersByDateLimit");
                        FolderTools.ReduceFolderSize(pathToFolder, ((long)item.Limit) * 1048576, false);
                        
                        CacheFolder myFolder = new CacheFolder();
                        string configFile = Path.Combine(pathToFolder, "CacheInfo.dat");
                        myFolder.LoadSettings(configFile);
                        myFolder.InvalidateFolder();
                        myFolder.SaveSettings();
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Exception: "+Logging.FormatError(ex), Logging.MsgTypes.msgError, "COfflineSettings.ReduceFoldersByDatLimit");
            }
        }

        /// <summary>
        /// Returns a field-by-field copy of Settings, keyed by FolderID, so callers can change the
        /// copies without affecting this object. It is empty when Settings is null or empty, and
        /// null on an exception, such as two entries sharing a FolderID.
        /// </summary>
        public Dictionary<string, CFolderSettings> CopyActiveFolderSettings()
        {
            try
            {
                Dictionary<string, CFolderSettings> ret = new Dictionary<string, CFolderSettings>();
                if ((this.Settings != null) && (this.Settings.Count > 0))
                {
                    CFolderSettings copySett = null;
                    foreach (CFolderSettings sett in this.Settings.Values)
                    {
                        copySett = new CFolderSettings();
                        copySett.FolderID = sett.FolderID;
                        copySett.FolderName = sett.FolderName;
                        copySett.ID = sett.ID;
                        copySett.IsDateLimited = sett.IsDateLimited;
                        copySett.IsLimited = sett.IsLimited;
                        copySett.IsOffline = sett.IsOffline;
                        copySett.Limit = sett.Limit;
                        copySett.Path = sett.Path;
                        ret.Add(copySett.FolderID, copySett);
                    }
                }
                return ret;
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Exception: " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "COfflineSettings.CopyActiveFolderSettings");
                return null;
            }
        }

        /// <summary>
        /// Returns midnight of today minus days. 0 gives today at 00:00, 7 gives midnight seven
        /// days back, and a negative value gives a future date.
        /// </summary>
        private DateTime GetDateLimit(int days)
        {
            DateTime now = System.DateTime.Now;
            DateTime important = now.Date.AddDays(days * -1);
            return (important.Date);  
        }

        /// <summary>
        /// Divides by 1024 twice using float arithmetic, so 157286400 bytes becomes 150. The result
        /// has single precision before being widened to double.
        /// </summary>
        private double ConvertBytesToMB(long bytes)
        {
            return bytes / 1024f / 1024f;
        }
    }
}
