/*
 * Maintains offline-folder settings for the mailbox and starts offline synchronization.
 * OFTInitOfflineUserInfo opens a user-info table inside the current cache folder, which OFTDone
 * later closes. OFTInit walks the folder tree under the mailbox store's root through
 * ConfigureOfflineSubfolders, and that walk uses LookupOfflineSettings to add any folder that has
 * no settings entry yet, before the settings are saved. FindNewFolders and IsOfflineSetting answer
 * questions about the same folder IDs, and StartOfflineSynchronization drives the sync and its
 * progress form. All state is shared through GlobalStuff, so OFTInit needs mRDOSession and
 * mMailboxStoreENTRYID to be set before it runs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Globalization;
using Redemption;
using Nornenia.UI;

namespace TelveZa
{
    static class OFT
    {
        /// <summary>
        /// Property tag passed to get_Fields to read a folder's ID for offline settings; when that
        /// read yields null, the folder's own EntryID is used instead.
        /// </summary>
        private const int RDO_OFT_FOLDERID = 1718616322;
        /// <summary>
        /// Property tag read from each folder and converted to a DateTime, which FindNewFolders
        /// compares with the last processing time.
        /// </summary>
        private const int RDO_LAST_CHANGED = 805765184;

        /// <summary>
        /// Set only by OFTInitOfflineUserInfo and stays null when that method returns early, which
        /// is why OFTDone checks it for null.
        /// </summary>
        public static CRefTable mOfflineUserInfo;
  
        public static void OFTInitOfflineUserInfo()
        {
            // Cache settings are loaded only when no current cache is known yet; if either cache
            // path is still empty after loading, the table is not created.
            if (GlobalStuff.mCurrentCache == String.Empty)
            {
                Config.LoadCache();

                if (GlobalStuff.mCache.Length == 0 || GlobalStuff.mCurrentCache.Length == 0)
                {
                    // Cache paths are not set yet. Initialization not possible.
                    Logging.DebugMessage("OFFLINE FOLDER PARAMETER IS NOT SET IN THE REGISTRY! Offline folders will be disabled!", Logging.MsgTypes.msgWarning, "OFT.OFTInitOfflineUserInfo");
                    return;
                }
            }
         
            // This check also catches an empty mCache when mCurrentCache was already set, since
            // the check above is skipped in that case.
            if (GlobalStuff.mCache.Length < 3)
            {
                // Cache paths are not set yet. Initialization not possible.
                Logging.DebugMessage("The offline folder path is too short! Offline folders will be disabled!", Logging.MsgTypes.msgWarning, "OFT.OFTInitOfflineUserInfo");
                return;
            }
         

            mOfflineUserInfo = new CRefTable();
            // The table is backed by UserInfo.dat in the current cache folder, with ";" as the
            // column separator and eight named columns.
            mOfflineUserInfo.Init(Path.Combine(GlobalStuff.mCurrentCache,"UserInfo.dat"), ";", "STOREID;MBXID;RDN;NAME;EMAIL;ALIAS;XSERVER;LOCATIONID");
        }

        /// <summary>
        /// Always returns true. In Disconnected mode nothing is done; otherwise settings are
        /// refreshed only when a refresh at startup is enabled and the settings are not explicit.
        /// </summary>
        public static bool OFTInit()
        {
            Logging.DebugMessage("Entered", Logging.MsgTypes.msgDebug, "OFT.OFTInit");

            // step 1: load settings
            Logging.DebugMessage("Loading offline folder settings.",  Logging.MsgTypes.msgInformation, "OFT.OFTInit");
            Logging.DebugMessage("Connection status right now = " + GlobalStuff.mStatus.mConnectionStatus, Logging.MsgTypes.msgDebug, "OFT.OFTInit");

            // only if we are not in a disconnected mode
            if (GlobalStuff.mStatus.mConnectionStatus == GlobalStuff.ConnectionModes.Disconnected)
            {

            }
            else
            {
                // refresh folder settings
                if (GlobalStuff.mRefreshOfflineFoldersAtStartup && !GlobalStuff.mExplicitOfflineSettings)
                {
                    COfflineSettings offlineSet = new COfflineSettings();
                    int ret = 0;
                    // A result of -1 means loading failed. In that case the current settings are
                    // saved first, so the reload that follows has a stored copy to read.
                    ret = offlineSet.LoadSettings(1);
                    if (ret != -1)
                        Logging.DebugMessage("Offline folder settings loaded " + GlobalStuff.mExplicitOfflineSettings, Logging.MsgTypes.msgDebug, "OFT.OFTInit");
                    else
                    {
                        // it was not yet initialized
                        Logging.DebugMessage("Failed to load offline folder settings. Probably it was not yet initialized.", Logging.MsgTypes.msgDebug, "OFT.OFTInit");
                        offlineSet.SaveSettings(1);
                        offlineSet.LoadSettings(1);

                    }

                    Logging.DebugMessage("Refreshing offline folder settings.", Logging.MsgTypes.msgInformation, "OFT.OFTInit");
                    Redemption.RDOStore store;
                    // The store is opened by its entry ID, and folders are walked from its IPM
                    // root rather than from the store's top level.
                    store = GlobalStuff.mRDOSession.GetStoreFromID(GlobalStuff.mMailboxStoreENTRYID, null);
                    Redemption.RDOFolder mbxRDOFolder = store.IPMRootFolder;

                    // Starting with an empty path makes top-level folders get their plain encoded
                    // names. The walk only adds missing entries to offlineSet.Settings, so MAPI
                    // settings are applied and everything is saved once, after it finishes.
                    ConfigureOfflineSubfolders(offlineSet, mbxRDOFolder, "");
                    offlineSet.LoadMAPISettings(mbxRDOFolder);
                    offlineSet.SaveSettings(1);

                    store = null;
                    mbxRDOFolder = null;
                    offlineSet = null;
                }
            }
            return true;
        }

        /// <summary>
        /// Recursive depth-first walk. Each level has its own try, so an exception stops only the
        /// remaining siblings at that level; the parent's loop carries on with its next folder.
        /// </summary>
        private static void ConfigureOfflineSubfolders(COfflineSettings offlineSet, Redemption.RDOFolder myParentFolder, string folderPath)
        {
            try
            {
                string currFolderPath, currFolderID;
                CFolderSettings FolInfo;

                foreach (Redemption.RDOFolder currFolder in myParentFolder.Folders)
                {
                    // The ID read from the offline-folder property is preferred, and EntryID is
                    // the fallback, so the same key is used here and in FindNewFolders.
                    currFolderID = Misc.EntryIDToString(currFolder.get_Fields(RDO_OFT_FOLDERID));
                    if (currFolderID == null)
                    {
                        currFolderID = currFolder.EntryID;
                    }

                    // lookup to see if it already exist in settings
                    FolInfo = LookupOfflineSettings(offlineSet, currFolderID, Misc.EncodeFolderName(currFolder.Name), folderPath);
                    // Null comes back only when LookupOfflineSettings caught an exception; the
                    // walk still descends into this folder.
                    if (FolInfo == null)
                    {
                        Logging.DebugMessage("# No settings?", Logging.MsgTypes.msgDebug, "frmOfflineFolders.ShowSubFolders");
                    }

                    // The path grows with "/" separators, e.g. "" plus Inbox gives "Inbox", and
                    // "Inbox" plus Projects gives "Inbox/Projects".
                    if (folderPath == string.Empty)
                    {
                        currFolderPath = Misc.EncodeFolderName(currFolder.Name);
                    }
                    else
                    {
                        currFolderPath = folderPath+ "/"+ Misc.EncodeFolderName(currFolder.Name);
                    }

                    // Now process subfolders of the found folder
                    ConfigureOfflineSubfolders(offlineSet, currFolder, currFolderPath);
                }
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Exception: " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "OFT.ConfigureOfflineSubfolders");
            }
        }

        /// <summary>
        /// Scans every settings entry with an exact, case-sensitive match on FolderID. When none
        /// matches, it creates an entry that is not offline and not limited (Limit 0), adds it to
        /// Settings under folID, and returns it. Returns null if anything throws, including Add
        /// when folID is already a key.
        /// </summary>
        public static CFolderSettings LookupOfflineSettings(COfflineSettings offlineSet, string folID, string folName, string folPath)
        {
            try
            {
                CFolderSettings ret;

                ret = null;

                foreach (CFolderSettings fol in offlineSet.Settings.Values)
                    if (fol.FolderID == folID)
                    {
                        ret = fol;
                        break;
                    }

                if (ret == null)
                {
                    // not found, we need to create a new one
                    ret = new CFolderSettings();
                    ret.FolderID = folID;
                    ret.FolderName = Misc.EncodeFolderName(folName);
                    // The ID is generated from the full path, e.g. "Inbox/Projects" for folder
                    // Projects under Inbox, or just "Projects" at the top level, together with the
                    // folder ID.
                    if (folPath.Length == 0)
                        ret.ID = Misc.GenerateID(folName, folID);
                    else
                        ret.ID = Misc.GenerateID(folPath + "/" + folName, folID);
                    ret.IsLimited = false;
                    ret.IsDateLimited = false;
                    ret.IsOffline = false;
                    ret.Limit = 0;
                    ret.Path = folPath;
                    offlineSet.Settings.Add(folID, ret);

                }

                return ret;
            }
            catch (Exception e)
            {
                Logging.DebugMessage("Exception: " + Logging.FormatError(e), Logging.MsgTypes.msgError, "OFT.LookupOfflineSettings");
                return null;
            }
        }

        /// <summary>
        /// Appends to foundCollection every folder, at any depth, whose last-change time is later
        /// than lastProcessingTime. Subfolders are searched even when their parent is not newer.
        /// Stored paths are encoded, but FolderName keeps the raw folder name.
        /// </summary>
        public static void FindNewFolders(DateTime lastProcessingTime, Redemption.RDOFolder myParentFolder, string folderPath, ref List<CFolderSettings> foundCollection)
        {
            try
            {
                string currFolderPath = "", currFolderID;
                DateTime folderLastChangeTime;
                CFolderSettings foundFolder;

                foreach (Redemption.RDOFolder currFolder in myParentFolder.Folders)
                {
                    currFolderID = Misc.EntryIDToString(currFolder.get_Fields(RDO_OFT_FOLDERID));
                    if (currFolderID == null)
                    {
                        currFolderID = currFolder.EntryID;
                    }

                    if (string.IsNullOrEmpty(folderPath))
                    {
                        currFolderPath = Misc.EncodeFolderName(currFolder.Name);
                    }
                    else
                    {
                        currFolderPath = folderPath + "/" + Misc.EncodeFolderName(currFolder.Name);
                    }

                    folderLastChangeTime = Convert.ToDateTime(currFolder.get_Fields(RDO_LAST_CHANGED));

                    // The property value is converted to local time before the comparison, so
                    // lastProcessingTime must be local time. For example, a change at 09:30 UTC in
                    // a UTC+1 zone becomes 10:30, which is later than 10:00, so the folder is
                    // included.
                    if (folderLastChangeTime.ToLocalTime() > lastProcessingTime)
                    {
                        foundFolder = new CFolderSettings();
                        foundFolder.FolderID = currFolderID;
                        foundFolder.FolderName = currFolder.Name;
                        foundFolder.Path = currFolderPath;
                        foundCollection.Add(foundFolder);
                    }

                    // Now process subfolders of the found folder
                    FindNewFolders(lastProcessingTime, currFolder, currFolderPath, ref foundCollection);
                }
                
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Exception: " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "OFT.FindNewFolders");
            }
        }

        /// <summary>
        /// Unlike LookupOfflineSettings, this match ignores case and uses the invariant culture. It
        /// returns false when nothing matches or when an exception occurs.
        /// </summary>
        public static bool IsOfflineSetting(COfflineSettings offlineSet, string folID)
        {

            try
            {
                foreach (CFolderSettings fol in offlineSet.Settings.Values)
                    if (string.Compare(fol.FolderID, folID,true,CultureInfo.InvariantCulture)==0)
                    {
                        return true;
                    }

                return false;
            }
            catch (Exception e)
            {
                Logging.DebugMessage("Exception: " + Logging.FormatError(e), Logging.MsgTypes.msgError, "OFT.IsOfflineSetting");
                return false;
            }
        }
        /// <summary>
        /// Releases the user-info table; safe to call when initialization never created it.
        /// </summary>
        public static void OFTDone()
        {
            if (mOfflineUserInfo != null)
            {
                mOfflineUserInfo.Done();
            }
        }

        /// <summary>
        /// Runs only for explicit settings when searching for new folders is allowed. The form is
        /// always constructed, but it is shown modally only when it reports new folders.
        /// </summary>
        public static void CheckNewFolders()
        {
            if (GlobalStuff.mExplicitOfflineSettings && GlobalStuff.mAllowSearchForNewFolders)
            {
                Logging.DebugMessage("Check new folders", Logging.MsgTypes.msgDebug, "OFT.OFTInit");
                Forms.frmNewFolders frm = new Forms.frmNewFolders();
                if (frm.HasNewFolders)
                    frm.ShowDialog();
            }

        }

        /// <summary>
        /// Returns at once if a sync is already running. If the progress window is enabled and
        /// already exists, the form is brought to the front and no new sync is started. Otherwise a
        /// sync is started, and a failure shows a localized warning box.
        /// </summary>
        public static void StartOfflineSynchronization()
        {
            try
            {
                if(GlobalStuff.g_Outsider.SynchronizationRunning())
                {
                    Logging.DebugMessage("Some synchronization is already running", Logging.MsgTypes.msgInformation, "OFT.StartOfflineSynchronization");
                    return;
                }
                 

                // Stays false whenever the window is turned off, so a sync is still started
                // without any form.
                bool olform_already_created = false;

                if (GlobalStuff.mShowOFTWindow)
                {
                    if (GlobalStuff.mOFTForm != null)
                    {
                        Logging.DebugMessage("The form was already created", Logging.MsgTypes.msgInformation, "OFT.StartOfflineSynchronization");
                        GlobalStuff.mOFTForm.Activate();
                        olform_already_created = true;
                    }
                    else
                    {
                        GlobalStuff.mOFTForm = new Forms.frmOFT();
                        GlobalStuff.mOFTForm.Show();
                    }
                }

                if (!olform_already_created)
                {
                    if (!GlobalStuff.g_Outsider.StartSynchronization())
                    {
                        //Message Box title:
                        string offlineSyncFail_Title = InternTxt.InternationalizeValue("503");
                        //Message Box text
                        string offlineSyncFail_text = InternTxt.InternationalizeValue("504");
                        PamMsgBox.Show(offlineSyncFail_text, offlineSyncFail_Title, MessageBoxButtons.OK,  MessageBoxIcon.Exclamation);
                    }
                    if (GlobalStuff.mShowOFTWindow && GlobalStuff.mOFTForm==null)
                    {
                        Logging.DebugMessage("Creating OFT form", Logging.MsgTypes.msgInformation, "OFT.StartOfflineSynchronization");
                        GlobalStuff.mOFTForm = new Forms.frmOFT();
                        GlobalStuff.mOFTForm.Show();
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Exception: " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "OFT.StartOfflineSynchronization");
            }
        }
    }
}
