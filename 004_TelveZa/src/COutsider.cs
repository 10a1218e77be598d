/*
 * Lets outside callers open documents stored as message files, taking each from the local offline
 * cache when a usable copy is there and from the servers otherwise, and runs the background
 * offline synchronization. ProcessOFT and the first DownloadAndProcess start from an Outlook item
 * opened through Redemption, while the second DownloadAndProcess and DownloadAndShow start from a
 * DOCID. The cache in mOfflineCache is loaded on first need by RefreshCache and dropped by
 * InvalidateCache. A cached file is used only if it exists and is at least
 * GlobalStuff.minFileSizeInCache bytes; otherwise DownloadStuff.DownloadBalanced fetches it, and
 * RunMSG or ShowMSGNormal opens the result. StartScheduler and StartSynchronization drive
 * BackgroundScheduler and BackgroundSync, whose events come back here to drop the cache and update
 * GlobalStuff.mOFTForm.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Outlook;
using Redemption;
using MAPIFolder = Microsoft.Office.Interop.Outlook.MAPIFolder;
using log4net;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using Nornenia.UI;
using AddinOfflineSync;
using TelveZa.Properties;
using Exception = System.Exception;

namespace TelveZa
{
    /// <summary>
    /// Keeps its own cache, scheduler and sync objects. All other state it reads or writes lives in
    /// GlobalStuff: the add-in mode and rights, the Redemption session, the shared progress form
    /// fInfo and the inspector queue mQueue.
    /// </summary>
    class COutsider
    {
        /// <summary>
        /// MAPI open flags for GetMessageFromID. ProcessOFT passes 0x10 alone. DownloadAndProcess
        /// ORs both flags to 0x210, and drops MapiNoCache only for items in the primary store.
        /// </summary>
        private const int MapiBestAccess = 0x10;
        private const int MapiNoCache = 0x200;

        /// <summary>
        /// Null until RefreshCache succeeds, and null again after InvalidateCache. The open methods
        /// test this field and load the cache lazily, so null means "not loaded", not "empty".
        /// </summary>
        OfflineCache mOfflineCache = null;
        /// <summary>
        /// Created once by StartSynchronization and kept from then on, so its four event handlers
        /// are attached exactly once.
        /// </summary>
        BackgroundSync mBackgroundSync = null;
        /// <summary>
        /// Replaced on every StartScheduler call that passes the rights and enable checks;
        /// StopScheduler sets it back to null.
        /// </summary>
        BackgroundScheduler mScheduler = null;


        /// <summary>
        /// addin online
        /// </summary>
        public bool GetOnlineStatus()
        {
            // True only in AddinModes.Normal. Hidden, Disabled and any other mode report offline.
            if (GlobalStuff.mStatus.mAddinMode == GlobalStuff.AddinModes.Normal)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Is called from the add-in command to get status of the addin
        /// </summary>
        /// <returns>True or false</returns>
        public bool AddinEnabled()
        {
            // Logs and returns true in every case. Unlike GetOnlineStatus, it does not read
            // mAddinMode.
            Logging.DebugMessage("AddinEnabled >> True", Logging.MsgTypes.msgInformation, "COutsider.AddinEnabled");
            return true;
        }

        /// <summary>
        /// Opens the item by entry and store ID, looks its document up in the offline cache and
        /// opens the cached file. When the file is missing or too short, the user is asked whether
        /// to download it. In Hidden or Disabled mode it downloads at once through DownloadAndShow.
        /// Every exception ends in the outer catch and is only logged.
        /// </summary>
        public void ProcessOFT(string EntryId, string StoreId, string XchATPAMServer, string oftCommand)
        {
            try
            {
                // The session is created here on demand, so this entry point works even if no
                // session was opened before. The first DownloadAndProcess and StartSynchronization
                // use GlobalStuff.mRDOSession without creating it.
                if (GlobalStuff.mRDOSession == null)
                {
                    GlobalStuff.mRDOSession = new RDOSession();
                }

                Redemption.RDOMail myOpenedItem =
                (Redemption.RDOMail)GlobalStuff.mRDOSession.GetMessageFromID(EntryId, StoreId,
                MapiBestAccess);

                RDOFolder myParentFolder = null;
                string myParentFolderEntryID = "";
                // The parent folder's EntryID only narrows the cache lookup. If it cannot be read,
                // the error is logged, the ID stays empty and the lookup still runs.
                try
                {
                    myParentFolder = (RDOFolder)myOpenedItem.Parent;
                    myParentFolderEntryID = myParentFolder.EntryID;
                    myParentFolder = null;
                    if (!string.IsNullOrEmpty(myParentFolderEntryID))
                    {
                        Logging.DebugMessage("[" + oftCommand + "] Parent folder EntryID >> " + myParentFolderEntryID, Logging.MsgTypes.msgDebug, "COutsider.ProcessOFT");
                    }
                }
                catch (Exception e)
                {
                    myParentFolder = null;
                    Logging.DebugMessage("Cannot read parent folder of the item: " + Logging.FormatError(e), Logging.MsgTypes.msgDebug, "COustider.ProcessOFT");
                }

                Logging.DebugMessage("[" + oftCommand + "] Called from outside the addin", Logging.MsgTypes.msgDebug, "COutsider.ProcessOFT");

                // Is addin hidden, disabled
                bool isDisabled = false;
                // Hidden and Disabled both count as disabled. In that mode this method never
                // touches the offline cache.
                if (GlobalStuff.mStatus.mAddinMode == GlobalStuff.AddinModes.Hidden ||
                    GlobalStuff.mStatus.mAddinMode == GlobalStuff.AddinModes.Disabled)
                {
                    isDisabled = true;

                }

                // All four values are read before the branch, so the disabled path and the cache
                // path both work from the same item data.
                string myEntryID = myOpenedItem.EntryID;
                string myDOCID = MAIN.GetDOCIDFromRDOItem(myOpenedItem);
                int myLocationID = MAIN.GetLocationIDFromRDOItem(myOpenedItem);
                string mySubject = myOpenedItem.Subject;

                // 0 is passed as docVersion to DownloadBalanced, and true asks DownloadAndShow to
                // queue read-only inspector variables.
                if (isDisabled)
                {
                    // download and show the item
                    // the addin is disabled - always download from server
                    DownloadAndShow(myDOCID, myLocationID, mySubject, 0, true);             
                    return;
                }

                // The cache is loaded only on first use. If loading fails, RefreshCache logs the
                // error and the field stays null.
                if (mOfflineCache == null)
                {
                    RefreshCache();
                }

                // The exact message is tried first, by entry ID, DOCID and folder ID. Only if that
                // returns null does FindDOCID fall back to any entry with the same DOCID in that
                // folder context.
                Logging.DebugMessage("Try to find Message by ENTRYID >> " + myEntryID + " or by DOCID >> " + myDOCID, Logging.MsgTypes.msgDebug, "COutsider.ProcessOFT");                

                // prepare and get item from offline cache
                CacheItemInfoFull itemInfo = mOfflineCache.FindMessage(myEntryID, myDOCID, myParentFolderEntryID);
                string path = string.Empty;
                bool isFound = false;

                if (itemInfo == null)
                {
                    itemInfo = mOfflineCache.FindDOCID(myDOCID, myParentFolderEntryID);
                }
                else
                {
                    isFound = true;
                }

                // isFound ends up true when either of the two lookups returned an entry.
                if (itemInfo == null)
                {
                    Logging.DebugMessage("Message was not found in cache file", Logging.MsgTypes.msgDebug, "COutsider.ProcessOFT");
                }
                else
                {
                    isFound = true;
                }

                if ((isFound == true) && (itemInfo != null))
                {  
                    // Cached files live under <mCurrentCache>\Default\<ID>\<FileName>. For
                    // example, cache root C:\Cache, ID 17 and FileName a.msg give
                    // C:\Cache\Default\17\a.msg.
                    path = System.IO.Path.Combine(System.IO.Path.Combine(GlobalStuff.mCurrentCache, "Default"), itemInfo.ID + "\\" + itemInfo.FileName);
                    Logging.DebugMessage("Message path: " + path, Logging.MsgTypes.msgDebug, "COutsider.ProcessOFT");
                    Logging.DebugMessage("DOCID       : " + itemInfo.DOCID, Logging.MsgTypes.msgDebug, "COutsider.ProcessOFT");
                    Logging.DebugMessage("Filename    : " + itemInfo.FileName, Logging.MsgTypes.msgDebug, "COutsider.ProcessOFT");
                    Logging.DebugMessage("Folder ID   : " + itemInfo.ID, Logging.MsgTypes.msgDebug, "COutsider.ProcessOFT");
                    
                    // It can still happen that the item is not in the physical cache
                    Logging.DebugMessage("Check whether the file exists in the file system >> " + path, Logging.MsgTypes.msgDebug, "COutsider.ProcessOFT");
                }

                // On a cache miss, path is still string.Empty and File.Exists returns false for
                // it. A miss and a missing file therefore lead to the same download prompt.
                if (File.Exists(path) == false)
                {
                    // message must be downloaded from server
                    Logging.DebugMessage("The file does not exist physically in the file system - must download from server", Logging.MsgTypes.msgWarning, "COutsider.ProcessOFT");
                    // Only Yes downloads and opens the item. No leaves the method without opening
                    // anything.
                    if (PamMsgBox.Show(InternTxt.InternationalizeValue("771"), InternTxt.InternationalizeValue("772"), MessageBoxButtons.YesNo,
                       MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        // download and show the item
                        DownloadAndShow(myDOCID, myLocationID, mySubject, 0, true);
                    }
                }
                else
                {
                    // check if file can be empty will be download it, otherwise will notify that it can be wrong
                    FileInfo myFI = new FileInfo(path);
                    // A file shorter than minFileSizeInCache is treated as a stored error response
                    // rather than a message. The user may download a fresh copy; if they answer
                    // No, the short cached file is opened anyway below.
                    if (myFI.Length < GlobalStuff.minFileSizeInCache)
                    {
                        Logging.DebugMessage(" File: " + path + " probably contains just error message, we have to download it from server.", Logging.MsgTypes.msgDebug, "COutsider.DownloadAndProcess");
                        if (PamMsgBox.Show(InternTxt.InternationalizeValue("771"), InternTxt.InternationalizeValue("772"), MessageBoxButtons.YesNo,
                                           MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            // download and show the item
                            DownloadAndShow(myDOCID, myLocationID, mySubject, 0, true);
                            Logging.DebugMessage("[" + oftCommand + "] Leaving function >> ", Logging.MsgTypes.msgDebug, "COutsider.ProcessOFT");
                            // Returning here keeps the short cached file from also being opened
                            // after the downloaded copy was shown.
                            return;
                        }
                    }

                    Logging.DebugMessage("[" + oftCommand + "] The file was found! ", Logging.MsgTypes.msgDebug, "COutsider.ProcessOFT");

                    // RunMSG reports failure through its return value, not an exception, so a
                    // failure here is only logged.
                    if (!RunMSG(path))
                    {
                        Logging.DebugMessage("[" + oftCommand + "] Cannot display offline message...", Logging.MsgTypes.msgDebug, "COutsider.ProcessOFT");
                    }
                }

                Logging.DebugMessage("[" + oftCommand + "] Leaving function >> ", Logging.MsgTypes.msgDebug, "COutsider.ProcessOFT");
            }
            catch (System.Exception e)
            {
                Logging.DebugMessage("[" + oftCommand + "] Failed to process offline message >> " + Logging.FormatError(e), Logging.MsgTypes.msgError, "COutsider.ProcessOFT");
            }
        }

        /// <summary>
        /// Opens a file either in the running Outlook or through the shell. It returns true when no
        /// exception was raised; errors are logged as warnings and returned as false.
        /// </summary>
        public bool RunMSG(string myFile)
        {
            try
            {
                Logging.DebugMessage("Opening file = " + myFile, Logging.MsgTypes.msgDebug, "COutsider.RunMSG");
                // Mono's shell can't open a document, so there the running Outlook opens the file itself.
                if (Type.GetType("Mono.Runtime") != null)
                {
                    // OpenSharedItem loads the file into the current Outlook session. Display is
                    // then called late-bound through reflection, since the item is typed only as
                    // object. OptionalParamBinding lets Display's optional Modal argument be left
                    // out.
                    object item = GlobalStuff.oApp.Session.OpenSharedItem(myFile);
                    item.GetType().InvokeMember("Display", System.Reflection.BindingFlags.InvokeMethod | System.Reflection.BindingFlags.OptionalParamBinding, null, item, new object[0]);
                }
                else
                    Process.Start(myFile);
                // On .NET the path is handed to Process.Start, which opens it with the program
                // registered for its extension. True only means that starting did not throw.
                return true;
            }
            catch (Exception e)
            {
                Logging.DebugMessage("[" + myFile + "] Error starting file = " + Logging.FormatError(e), Logging.MsgTypes.msgWarning, "COutsider.RunMSG");
                return false;
            }
        }

        /// <summary>
        /// Download document from server and check whether we can add it to inspectors queue
        /// </summary>
        /// <param name="EntryID"></param>
        /// <param name="StoreID"></param>
        /// <param name="addInCommand"></param>
        public void DownloadAndProcess(string EntryID, string StoreId, string addInCommand, int Version, bool readOnly)
        {
            // Resolves the Outlook item behind EntryID and StoreId, takes its document from the
            // offline cache or the servers, and opens it with InspectorProps queued for the next
            // new inspector. In Hidden or Disabled mode it opens the file through ShowMSGNormal
            // according to addInCommand and returns instead. Version goes to DownloadBalanced, and
            // readOnly goes into InspectorProps.
            bool isPAMError = false;
            string errMsg = "";
            bool isDisabled = false;
            DownloadStuff dlStuff = new DownloadStuff();
            string remoteFile = "";            

            // A null or empty StoreId skips the primary-store test and keeps the 0x210
            // combination.
            object oType = MapiBestAccess | MapiNoCache;
            if ((StoreId != null) && (StoreId != "") && (InfoStores.IsPrimaryInfoStore(StoreId)))
            {
                // only if the item is in primary store we can open it in a different way
                oType = MapiBestAccess;
            }

            // Uses GlobalStuff.mRDOSession without creating it, so a session must already exist.
            // This call and the logging right after it are not inside a try, so their exceptions
            // reach the caller.
            RDOMail openedItem = (Redemption.RDOMail)GlobalStuff.mRDOSession.GetMessageFromID(EntryID, StoreId, oType);
            Logging.DebugMessage("[" + addInCommand + "] Called from outside the add-in", Logging.MsgTypes.msgDebug, "COutsider.DownloadAndProcess");
            Logging.DebugMessage("[" + addInCommand + "] Subject = " + openedItem.Subject, Logging.MsgTypes.msgDebug, "COutsider.DownloadAndProcess");

            RDOFolder myParentFolder = null;
            string myParentFolderEntryID = "";
            // Same tolerant read of the parent folder ID as in ProcessOFT. An empty ID only widens
            // the cache lookup.
            try
            {
                myParentFolder = (RDOFolder)openedItem.Parent;
                myParentFolderEntryID = myParentFolder.EntryID;
                myParentFolder = null;
                if (!string.IsNullOrEmpty(myParentFolderEntryID))
                {
                    Logging.DebugMessage("[" + addInCommand + "] Parent folder EntryID >> " + myParentFolderEntryID, Logging.MsgTypes.msgDebug, "COutsider.DownloadAndProcess");
                }
            }
            catch (Exception e)
            {
                myParentFolder = null;
                Logging.DebugMessage("Cannot read parent folder of the item: " + Logging.FormatError(e), Logging.MsgTypes.msgDebug, "COustider.ProcessOFT");
            }

            string myEntryID = openedItem.EntryID;
            string myDOCID = MAIN.GetDOCIDFromRDOItem(openedItem);
            int myLocationID = MAIN.GetLocationIDFromRDOItem(openedItem);

            if (GlobalStuff.mStatus.mAddinMode == GlobalStuff.AddinModes.Hidden ||
                GlobalStuff.mStatus.mAddinMode == GlobalStuff.AddinModes.Disabled)
            {
                isDisabled = true;
            }

            // Loading is tried only when mUseCacheOnline is set and the add-in is enabled. A cache
            // loaded earlier is still searched below even when these conditions no longer hold.
            if ((GlobalStuff.mUseCacheOnline == true) && (isDisabled == false))
            {
                if (mOfflineCache == null)
                {
                    RefreshCache();
                }
            }

            if (mOfflineCache == null)
            {
                Logging.DebugMessage("# Offline cache was not yet initialized", Logging.MsgTypes.msgDebug, "COutsider.DownloadAndProcess");
            }

            bool isFound = false;

            CacheItemInfoFull itemInfo = null;

            // Only documents from the default location are looked up in the cache. Those from any
            // other location always end up being downloaded.
            if ((mOfflineCache != null) && (myLocationID == GlobalStuff.mDefaultLocationID))
            {
                try
                {
                    Logging.DebugMessage("Try to find message by ENTRYID >> " + myEntryID + " or by DOCID >> " + myDOCID, Logging.MsgTypes.msgDebug, "COutsider.DownloadAndProcess");
                    itemInfo = mOfflineCache.FindMessage(myEntryID, myDOCID, myParentFolderEntryID);
                    if (itemInfo == null)
                    {
                        itemInfo = mOfflineCache.FindDOCID(myDOCID, myParentFolderEntryID);
                    }
                    else
                    {
                        isFound = true;
                    }

                    if (itemInfo == null)
                    {
                        Logging.DebugMessage("Message was not found in cache file", Logging.MsgTypes.msgDebug, "COutsider.DownloadAndProcess");
                    }
                    else
                    {
                        isFound = true;
                    }
                }
                catch (Exception e)
                {
                    Logging.DebugMessage("Cannot find message in offline folders [" + myEntryID + "]", Logging.MsgTypes.msgError, "COutsider.DownloadAndProcess");
                    Logging.DebugMessage("Error was: " + Logging.FormatError(e), Logging.MsgTypes.msgError, "COutsider.DownloadAndProcess");
                }
            }
            string localFile;
            if (isFound == true && (itemInfo != null))
            {
                // An entry whose HR is not 0 counts as a miss. Its file is ignored and the
                // document is downloaded instead.
                if (itemInfo.HR == 0)
                {
                    // all ok
                    localFile = System.IO.Path.Combine(System.IO.Path.Combine(GlobalStuff.mCurrentCache, "Default"), itemInfo.ID + "\\" + itemInfo.FileName);
                    Logging.DebugMessage("Message path: " + localFile, Logging.MsgTypes.msgDebug, "COutsider.DownloadAndProcess");
                    Logging.DebugMessage("DOCID       : " + itemInfo.DOCID, Logging.MsgTypes.msgDebug, "COutsider.DownloadAndProcess");
                    Logging.DebugMessage("Filename    : " + itemInfo.FileName, Logging.MsgTypes.msgDebug, "COutsider.DownloadAndProcess");
                    Logging.DebugMessage("Folder ID   : " + itemInfo.ID, Logging.MsgTypes.msgDebug, "COutsider.DownloadAndProcess");
                    // remoteFile starts as the cache path. DownloadBalanced later receives it by
                    // ref, and whatever it holds afterwards is the file that gets opened.
                    remoteFile = localFile;
                }
                else
                {
                    //Wrong HR
                    Logging.DebugMessage("Message in offline cache has wrong HR >> " + itemInfo.HR, Logging.MsgTypes.msgDebug, "COutsider.DownloadAndProcess");
                    isFound = false;
                }
            }

            bool bDownloadFromServer;

            // Disabled mode queues no inspector variables. A cached entry with HR 0 is passed on
            // as it is, without the existence and size checks used below; otherwise the document
            // is downloaded, and ShowMSGNormal opens the result.
            if (isDisabled == true)
            {
                Logging.DebugMessage("Addin is disabled.", Logging.MsgTypes.msgDebug, "Outsider.DownloadAndProcess");
                bool bSuccess = false;

                // Any progress window still open from an earlier operation is closed before a new
                // one may be created.
                if (GlobalStuff.fInfo != null)
                    GlobalStuff.fInfo.Done();

                if (isFound == false)
                {
                    GlobalStuff.fInfo = null;
                    // display blinking window
                    if (GlobalStuff.mAddinRights.DialogDownload)
                    {
                        GlobalStuff.fInfo = new Forms.frmInfo(InternTxt.txtDownloadingMSG,
                                                                          InternTxt.txtPleaseWait,
                                                                          Resources.information,
                                                                          Resources.appicon);
                    }

                    // bSuccess takes the download result. On failure, errMsg holds the text shown
                    // in the error box below.
                    bSuccess = dlStuff.DownloadBalanced(myDOCID, myLocationID, Version, ref remoteFile, ref errMsg, out isPAMError);
                }
                else
                {
                    bSuccess = true;
                }

                // Opening also needs a non-empty mBasePath. If it is empty, the error box is shown
                // even after a successful download.
                if (bSuccess == true && !string.IsNullOrEmpty(remoteFile) && !string.IsNullOrEmpty(GlobalStuff.mBasePath))
                {
                    // Commands map to actions as follows: iMsgOPEN 1, iMsgFORWARD 2, iMsgREPLY 3,
                    // iMsgREPLYALL 4. Any other command opens nothing and shows no error.
                    switch (addInCommand)
                    {                            
                        case "iMsgOPEN":
                            ShowMSGNormal(openedItem, remoteFile, 1, myLocationID);
                            break;
                        case "iMsgREPLY":
                            ShowMSGNormal(openedItem, remoteFile, 3, myLocationID);
                            break;
                        case "iMsgFORWARD":
                            ShowMSGNormal(openedItem, remoteFile, 2, myLocationID);
                            break;
                        case "iMsgREPLYALL":
                            ShowMSGNormal(openedItem, remoteFile, 4, myLocationID);
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    Misc.ShowError(InternTxt.txtRetrievingMessage, InternTxt.txtFailedToDownloadMSG, errMsg, Resources.error);
                }

                return;
            }

            // A cache hit still needs a file that exists and is at least minFileSizeInCache bytes.
            // For example, with a limit of 1024, a 100-byte cached file sets bDownloadFromServer
            // and the document is fetched again.
            bDownloadFromServer = false;
            if (isFound == false)
            {
                bDownloadFromServer = true;
                Logging.DebugMessage("[" + addInCommand + "] DOCID1 = " + myDOCID, Logging.MsgTypes.msgDebug, "COutsider.DownloadAndProcess");
                Logging.DebugMessage("[" + addInCommand + "] MessageClass = " + openedItem.MessageClass, Logging.MsgTypes.msgDebug, "COutsider.DownloadAndProcess");
            }
            else
            {
                // It can still happen that the item is not in the physical cache
                Logging.DebugMessage("Check whether the file exists in the file system >> " + remoteFile, Logging.MsgTypes.msgDebug, "COutsider.DownloadAndProcess");
                if (File.Exists(remoteFile) == false)
                {
                    // message must be downloaded from server
                    Logging.DebugMessage("The file does not exist physically in the file system - must download from server", Logging.MsgTypes.msgDebug, "COutsider.DownloadAndProcess");
                    bDownloadFromServer = true;
                }
                else
                {
                    // check if file can be empty will be download it, otherwise will notify that it can be wrong
                    FileInfo myFI = new FileInfo(remoteFile);
                    if (myFI.Length < GlobalStuff.minFileSizeInCache)
                    {
                        Logging.DebugMessage("[" + addInCommand + "] File: " + remoteFile + " probably contains just error message, we have to download it from server.", Logging.MsgTypes.msgDebug, "COutsider.DownloadAndProcess");
                        bDownloadFromServer = true;
                    }
                }

                if (bDownloadFromServer == false)
                {
                    Logging.DebugMessage("The file was found and is probably correct! ", Logging.MsgTypes.msgDebug, "COutsider.DownloadAndProcess");
                }
            }

            if (bDownloadFromServer == true)
            {
                // Clears the shared progress form reference first. A new form is created only when
                // the user has the DialogDownload right.
                GlobalStuff.fInfo = null;

                // display blinking window
                if (GlobalStuff.mAddinRights.DialogDownload)
                {
                    GlobalStuff.fInfo = new Forms.frmInfo(InternTxt.txtDownloadingMSG,
                                                                      InternTxt.txtPleaseWait,
                                                                      Resources.information,
                                                                      Resources.appicon);

                }

                // A failed download is only logged here. The existence check below routes it to
                // the error path.
                if (dlStuff.DownloadBalanced(myDOCID, myLocationID, Version, ref remoteFile, ref errMsg, out isPAMError) == false)
                {
                    Logging.DebugMessage("Failed to download message from servers: " + errMsg, Logging.MsgTypes.msgError, "COutsider.DownloadAndProcess");
                }

            }

            // Only an existing file goes on. Clearing remoteFile sends every failure, whether a
            // failed download or a vanished cache file, into the single error block below.
            if (File.Exists(remoteFile) == false)
            {
                remoteFile = "";
            }

            if (string.IsNullOrEmpty(remoteFile) == true)
            {
                Logging.DebugMessage("[" + addInCommand + "] Failed to download message", Logging.MsgTypes.msgError, "COutsider.DownloadAndProcess");

                if (GlobalStuff.fInfo != null)
                    GlobalStuff.fInfo.Done();

                // When DownloadBalanced sets isPAMError, the generic failure box is not shown. If
                // no download was attempted, the flag keeps its initial false.
                if (!isPAMError)
                {
                    Misc.ShowError(InternTxt.txtRetrievingMessage, InternTxt.txtFailedToDownloadMSG, errMsg, Resources.error);
                }

                return;
            }

            Logging.DebugMessage("[" + addInCommand + "] File = " + remoteFile, Logging.MsgTypes.msgDebug, "COutsider.DownloadAndProcess");

            // If an inspector is already registered for this file path and still has a
            // CurrentItem, it is brought to the front instead of opening the file twice. A
            // registered inspector with a null CurrentItem is unregistered, and the file is opened
            // anew.
            CXInspector xInspTmp = XInspector.FindXInspectorEx(remoteFile);
            if (xInspTmp != null)
            {
                if (GlobalStuff.fInfo != null)
                    GlobalStuff.fInfo.Done();

                if (xInspTmp.Insp.CurrentItem == null)
                {
                    // existing inspector is dead
                    XInspector.RemoveXInspector(xInspTmp);
                    xInspTmp = null;
                }
                else
                {
                    // if not null, activate it
                    xInspTmp.Insp.Activate();
                    return;
                }
            }

            // The file's last write time is captured here, before opening, and stored in
            // InspectorProps.
            DateTime lastMod = File.GetLastWriteTime(remoteFile);

            RDOFolder myParentFld = null;
            // This time the folder object itself is needed, not just its ID. Its StoreID feeds
            // both the PST check and ShortcutStoreID, so a failure here closes the progress window
            // and returns without opening anything.
            try
            {
                myParentFld = (RDOFolder)openedItem.Parent;
            }
            catch (Exception e)
            {
                myParentFld = null;
                Logging.DebugMessage("Cannot read parent folder of the item: " + Logging.FormatError(e), Logging.MsgTypes.msgError, "COustider.DownloadAndProcess");

                if (GlobalStuff.fInfo != null)
                    GlobalStuff.fInfo.Done();
                return;
            }
            // The store record found for the folder's StoreID decides IsInPST through IsPST.
            CInfoStore infoStore = InfoStores.GetInfoStoreSafe(myParentFld.StoreID, "");

            bool isInPst;
            if (infoStore.IsPST())
            {
                isInPst = true;
                Logging.DebugMessage("[" + addInCommand + "] Shortcut in PST!", Logging.MsgTypes.msgDebug, "COutsider.DownloadAndProcess");
            }
            else
            {
                isInPst = false;
                Logging.DebugMessage("[" + addInCommand + "] Shortcut not in PST", Logging.MsgTypes.msgDebug, "COutsider.DownloadAndProcess");
            }

            // CreateItemInfo supplies the shortcut URL for InspectorProps. If it throws, the
            // progress window is closed and nothing is opened.
            itemInfo remoteItemInfo = null;
            try
            {
                remoteItemInfo = URLUtils.CreateItemInfo(openedItem, null, false);
            }
            catch (Exception e)
            {
                myParentFld = null;
                Logging.DebugMessage("Cannot create ItemInfo from the item: " + Logging.FormatError(e), Logging.MsgTypes.msgError, "COutsider.DownloadAndProcess");

                if (GlobalStuff.fInfo != null)
                    GlobalStuff.fInfo.Done();
                return;
            }

            // Describes the shortcut and the opened file for the inspector that opens next.
            // IsFromCache records whether a cache entry was found, and stays true when a missing
            // or short cached file was replaced by a download.
            InspectorProps inspVars = new InspectorProps();
            inspVars.DOCID = myDOCID;
            inspVars.LOCATIONID = myLocationID;
            inspVars.MSGFilePath = remoteFile;
            inspVars.FileLastModification = lastMod;
            inspVars.ShortcutURL = remoteItemInfo.url;
            inspVars.ShortcutENTRYID = openedItem.EntryID;
            inspVars.ShortcutStoreID = myParentFld.StoreID;
            inspVars.IsInPST = isInPst;
            inspVars.IsReadOnly = readOnly;
            inspVars.IsFromCache = isFound;


            myParentFld = null;

            string mySubject = openedItem.Subject;
            DateTime myReceivedTime = openedItem.ReceivedTime;

            // Queued before RunMSG. If opening fails, RemoveNewInspectorVariables takes the entry
            // for this DOCID back out, so a failed open leaves nothing queued.
            XInspector.SetVariablesForNextNewInspector(null, addInCommand,
                0, inspVars, remoteItemInfo, mySubject, myReceivedTime);

            Logging.DebugMessage("[" + addInCommand + "] Starting file", Logging.MsgTypes.msgDebug, "COutsider.DownloadAndProcess");
            if (!RunMSG(remoteFile))
            {
                RemoveNewInspectorVariables(inspVars);
                Logging.DebugMessage("[" + addInCommand + "] Cannot display downloaded message", Logging.MsgTypes.msgDebug, "COutsider.DownloadAndProcess");
            }

            inspVars = null;

            // The progress window is closed whether RunMSG succeeded or failed.
            if (GlobalStuff.fInfo != null)
                GlobalStuff.fInfo.Done();
        }

        public void RemoveNewInspectorVariables(InspectorProps inspVars)
        {
            // Removes the first entry in GlobalStuff.mQueue whose CustomVariables.DOCID equals
            // inspVars.DOCID, ignoring case; later entries with the same DOCID stay. The "Removed"
            // message is logged whenever the queue was not empty, even if nothing matched. Errors
            // are logged and never thrown.
            try
            {
                Logging.DebugMessage("DOCID = " + inspVars.DOCID, Logging.MsgTypes.msgDebug, "XInspector.RemoveNewInspectorVariables");
                if (GlobalStuff.mQueue.Count > 0)
                {
                    foreach (CInspectorInfo itm in GlobalStuff.mQueue)
                    {
                        if (string.Equals(itm.CustomVariables.DOCID, inspVars.DOCID, StringComparison.InvariantCultureIgnoreCase))
                        {
                            // Leaving the loop right after Remove means the collection is not
                            // enumerated again after it has been changed.
                            GlobalStuff.mQueue.Remove(itm);
                            break;
                        }

                    }

                    Logging.DebugMessage("Removed from collection " + inspVars.DOCID, Logging.MsgTypes.msgDebug, "CInspectorQueue.Remove");
                }
            }
            catch (Exception e)
            {
                Logging.DebugMessage("Error in function: " + Logging.FormatError(e), Logging.MsgTypes.msgError, "CInspectorQueue.Remove");
            }
        }

        /// <summary>
        /// Download document from server and check whether we can add it to inspectors queue
        /// </summary>
        /// <param name="DocId"></param>
        /// <param name="LocId"></param>
        /// <param name="addInCommand"></param>
        /// <param name="Version"></param>
        public void DownloadAndProcess(string DocId, int LocId, string addInCommand, int Version)
        {
            // Opens a document known only by DOCID and location. It takes the file from the
            // offline cache when possible, otherwise downloads it, then opens it unless a live
            // inspector for that path already exists. No InspectorProps are queued, and failures
            // are only logged, with no error box.
            try
            {
                string remoteFileName = "", errMsg = "";
                GlobalStuff.fInfo = null;
                bool isPAMError;
                DownloadStuff dlStuff = new DownloadStuff();


                Logging.DebugMessage(string.Format("Try to retrieve item with DOCID {0} >> Location {1} >> Command {2} >> Version {3}", DocId, LocId, addInCommand, Version),
                    Logging.MsgTypes.msgDebug, "COutsider.DownloadAndProcess2");

                Logging.DebugMessage("The default LocationID is " + GlobalStuff.mDefaultLocationID.ToString(), Logging.MsgTypes.msgDebug, "COutsider.DownloadAndProcess2");

                bool isDisabled = false;
                if (GlobalStuff.mStatus.mAddinMode == GlobalStuff.AddinModes.Hidden ||
                    GlobalStuff.mStatus.mAddinMode == GlobalStuff.AddinModes.Disabled)
                {
                    // Outlook could not do anything if is hidden or disabled
                    Logging.DebugMessage("Addin is hidden or disabled", Logging.MsgTypes.msgDebug, "COutsider.DownloadAndProcess2");
                    isDisabled = true;
                }

                bool bDownloadFromServer;
                bDownloadFromServer = false;

                // try to initialize offline cache. It may fail, if the cache doesn't yet exist
                if ((GlobalStuff.mUseCacheOnline == true) && (isDisabled == false))
                {
                    // only use when on default location
                    if ((LocId == GlobalStuff.mDefaultLocationID) && (mOfflineCache == null))
                    {
                        RefreshCache();
                    }
                }

                if (mOfflineCache == null)
                {
                    Logging.DebugMessage("Offline cache was not initialized, the document must download from the server", Logging.MsgTypes.msgDebug, "COutsider.DownloadAndProcess2");
                    bDownloadFromServer = true;
                }

                else
                {
                    Logging.DebugMessage("Offline cache was initialized, try to find in the cache by DOCID >> " + DocId, Logging.MsgTypes.msgDebug, "COutsider.DownloadAndProcess2");

                    // Looks up by DOCID alone with an empty folder ID, since no Outlook item is
                    // involved. Unlike the EntryID overload, the entry's HR is not checked.
                    CacheItemInfoFull itemInfo = mOfflineCache.FindDOCID(DocId, "");
                    if (itemInfo != null)
                    {
                        remoteFileName = System.IO.Path.Combine(System.IO.Path.Combine(GlobalStuff.mCurrentCache, "Default"), itemInfo.ID + "\\" + itemInfo.FileName);
                        Logging.DebugMessage("The document was found in the cache file. Checking whether exists in the file system on path >> " + remoteFileName, Logging.MsgTypes.msgDebug, "COutsider.DownloadAndProcess2");
                        if (File.Exists(remoteFileName) == false)
                        {
                            // message must be downloaded from server
                            Logging.DebugMessage("The document does not exist in the file system - must download from server", Logging.MsgTypes.msgDebug, "COutsider.DownloadAndProcess2");
                            bDownloadFromServer = true;
                        }
                        else
                        {
                            // check if file can be empty will be download it, otherwise will notify that it can be wrong
                            FileInfo myFI = new FileInfo(remoteFileName);
                            // The same minimum-size rule as above: a cached file shorter than
                            // minFileSizeInCache is downloaded again.
                            if (myFI.Length < GlobalStuff.minFileSizeInCache)
                            {
                                Logging.DebugMessage("[" + addInCommand + "] File: " + remoteFileName + " probably contains just error message, we have to download it from server.", Logging.MsgTypes.msgDebug, "COutsider.DownloadAndProcess");
                                bDownloadFromServer = true;
                            }
                        }

                        if (bDownloadFromServer == false)
                        {
                            Logging.DebugMessage("Success, the document was found in the file system", Logging.MsgTypes.msgDebug, "COutsider.DownloadAndProcess2");
                        }
                    }
                    else
                    {
                        bDownloadFromServer = true;
                        Logging.DebugMessage("The document was not found in the cache, so must download from the server", Logging.MsgTypes.msgDebug, "COutsider.DownloadAndProcess2");
                    }

                }

                if (bDownloadFromServer == true)
                {
                    if (GlobalStuff.mAddinRights.DialogDownload)
                    {
                        GlobalStuff.fInfo = new Forms.frmInfo(InternTxt.txtDownloadingMSG,
                                                                      InternTxt.txtPleaseWait,
                                                                      Resources.information,
                                                                      Resources.appicon);

                    }

                    // DownloadBalanced fills remoteFileName by ref. On failure the reason is
                    // logged, and the existence check below decides what happens next.
                    if (dlStuff.DownloadBalanced(DocId, LocId, Version, ref remoteFileName, ref errMsg, out isPAMError) == false)
                    {
                        Logging.DebugMessage("Failed to download document from the server: " + errMsg, Logging.MsgTypes.msgDebug, "COutsider.DownloadAndProcess2");
                    }
                    else
                    {
                        Logging.DebugMessage("The document was downloaded from the server. Checking whether exists in the file system on path >> " + remoteFileName, Logging.MsgTypes.msgError, "COutsider.DownloadAndProcess2");
                    }
                }

                // If the document was not properly downloaded, remoteFileName must be empty
                if (File.Exists(remoteFileName) == false)
                {
                    remoteFileName = "";
                }

                // A missing file ends the request here. The reason appears only in the log.
                if (string.IsNullOrEmpty(remoteFileName) == true)
                {
                    Logging.DebugMessage("[" + addInCommand + "] The document was not found in the file system.", Logging.MsgTypes.msgDebug, "COutsider.DownloadAndProcess2");
                    return;
                }

                if (bDownloadFromServer == true)
                {
                    Logging.DebugMessage("[" + addInCommand + "] The document was successfully downloaded. There is on path >> " + remoteFileName, Logging.MsgTypes.msgDebug, "COutsider.DownloadAndProcess2");
                }

                // try to find whether this document is not already open
                CXInspector xInspTmp = XInspector.FindXInspectorEx(remoteFileName);
                // Same handling as the EntryID overload: a live inspector for the path is
                // activated and the method returns, a dead one is unregistered and the file is
                // opened.
                if (xInspTmp != null)
                {
                    if (xInspTmp.Insp.CurrentItem == null)
                    {
                        // existing inspector is dead
                        XInspector.RemoveXInspector(xInspTmp);
                        xInspTmp = null;
                    }
                    else
                    {
                        // if not null, activate it
                        xInspTmp.Insp.Activate();
                        return;
                    }
                }

                Logging.DebugMessage("[" + addInCommand + "] Starting file", Logging.MsgTypes.msgDebug, "COutsider.DownloadAndProcess2");
                if (!RunMSG(remoteFileName))
                {
                    Logging.DebugMessage("[" + addInCommand + "] Cannot display downloaded message", Logging.MsgTypes.msgDebug, "COutsider.DownloadAndProcess2");
                }

                if (GlobalStuff.fInfo != null)
                    GlobalStuff.fInfo.Done();
            }
            catch (Exception e)
            {
                Logging.DebugMessage("Error download file = " + Logging.FormatError(e), Logging.MsgTypes.msgWarning, "COutsider.DownloadAndProcess2");
            }
        }

        /// <summary>
        /// Creates a new item from the file with CreateItemFromTemplate in the active explorer's
        /// current folder, displays it or its forward, then deletes the file. nAction comes from
        /// DownloadAndProcess: 1, 3 and 4 show the created item's inspector, and 2 shows the
        /// inspector of its forward. Other values display nothing, but the file is still deleted.
        /// Exceptions are logged.
        /// </summary>
        private void ShowMSGNormal(RDOMail openedItem, string sPath, int nAction, int locid)
        {
            try
            {
                MAPIFolder targetFolder;
                object myItem7;
                Inspector insp = null;
                // itemType is set here and not changed afterwards, so only the MailItem branches
                // below run. An item that is not a MailItem makes the cast throw, and the catch
                // logs it.
                GlobalStuff.ItemType itemType = GlobalStuff.ItemType.MailItem;

                targetFolder = GlobalStuff.ActiveExplorer.CurrentFolder;
                myItem7 = GlobalStuff.oApp.CreateItemFromTemplate(sPath, targetFolder);

                // A null result stops here, before anything is displayed or deleted.
                if (myItem7 == null)
                {
                    Logging.DebugMessage("The message cannot be opened!", Logging.MsgTypes.msgError, "COutsider.ShowMSGNormal");
                    return;
                }

                object newMail;

                switch (nAction)
                {
                    case 1:
                    case 3:
                    case 4:
                        switch (itemType)
                        {
                            case GlobalStuff.ItemType.MailItem:
                                insp = ((MailItem)myItem7).GetInspector;
                                break;
                            case GlobalStuff.ItemType.AppointmentItem:
                                insp = ((AppointmentItem)myItem7).GetInspector;
                                break;
                            case GlobalStuff.ItemType.ContactItem:
                                insp = ((ContactItem)myItem7).GetInspector;
                                break;
                            case GlobalStuff.ItemType.TaskItem:
                                insp = ((TaskItem)myItem7).GetInspector;
                                break;
                            default:
                                break;
                        }
                        break;
                    case 2:     // FORWARD
                        switch (itemType)
                        {
                            case GlobalStuff.ItemType.MailItem:
                                newMail = ((MailItem)myItem7).Forward();
                                insp = ((MailItem)newMail).GetInspector;
                                break;
                            default:
                                break;
                        }
                        newMail = null;
                        break;
                    default:
                        break;

                }


                if (insp != null)
                {
                    // Display(false) is non-modal, so execution continues to delete the file while
                    // the item stays open.
                    insp.Display(false);
                }

                // because of the missing cache we can be in a situation when both files exist. Downloaded (ID22) and the other one (*.msg)
                File.Delete(sPath);

                insp = null;
                myItem7 = null;
                targetFolder = null;

                return;
            }
            catch (Exception e)
            {
                Logging.DebugMessage("Error in function. " + Logging.FormatError(e), Logging.MsgTypes.msgError, "COutsider.ShowMSGNormal");
            }
        }

        private void RefreshCache()
        {
            // Builds the cache on first call from the <mCurrentCache>\Default folder and a
            // settings file chosen by mExplicitOfflineSettings: FolderSettings.dat when set,
            // OutlookSettings.dat otherwise. The field is assigned only after Initialize returns,
            // so a failing Initialize leaves it null and the next request tries again. All errors
            // are logged, not thrown.
            try
            {
                if (mOfflineCache == null)
                {
                    OfflineCache newCache = new OfflineCache();

                    if (GlobalStuff.mExplicitOfflineSettings)
                    {
                        newCache.Initialize(System.IO.Path.Combine(GlobalStuff.mCurrentCache, "Default"), Path.Combine(GlobalStuff.mCurrentCache, "FolderSettings.dat"));
                    }
                    else
                    {
                        newCache.Initialize(System.IO.Path.Combine(GlobalStuff.mCurrentCache, "Default"), Path.Combine(GlobalStuff.mCurrentCache, "OutlookSettings.dat"));
                    }

                    // Assigned before Reload, so an exception in Reload still leaves the
                    // initialized cache in place.
                    mOfflineCache = newCache;
                }

                // Reload(false) would also run for a cache that already existed. In this class,
                // RefreshCache is only called while the field is null.
                mOfflineCache.Reload(false);
            }
            catch (Exception e)
            {
                Logging.DebugMessage("Failed to load cache. " + Logging.FormatError(e), Logging.MsgTypes.msgError, "COutsider.RefreshCache");
            }

        }

        /// <summary>
        /// Downloads the document without consulting the offline cache and opens it with RunMSG.
        /// With specialInspector, it first queues read-only InspectorProps under the command
        /// "READONLY", with the current time as received time. An empty download path shows the
        /// error box unless DownloadBalanced set isPAMError. The progress window is closed before
        /// the file is opened.
        /// </summary>
        public void DownloadAndShow(string DOCID, int locid, string mySubject, int docVersion, bool specialInspector)
        {
            GlobalStuff.fInfo = null;
            InspectorProps inspVars = null;
            string errMsg = "";
            string remoteFN = "";
            bool isPAMError;

            Logging.DebugMessage("Entered", Logging.MsgTypes.msgDebug, "COutsider.DownloadAndShow");
            Logging.DebugMessage(string.Format("Try to retrieve item with DOCID {0} >> Location {1} >> Subject {2} >> Version {3} >> Special inpector {4}", 
                                               DOCID, locid, mySubject, docVersion, specialInspector),
                               Logging.MsgTypes.msgDebug, "COutsider.DownloadAndShow");

            if (GlobalStuff.mAddinRights.DialogDownload)
            {
                // display blinking window
                GlobalStuff.fInfo = new Forms.frmInfo(InternTxt.txtDownloadingMSG,
                                                                  InternTxt.txtPleaseWait,
                                                                  Resources.information,
                                                                  Resources.appicon);
            }

            DownloadStuff dlStuff = new DownloadStuff();
            // The return value is not used. Success is judged only by whether remoteFN came back
            // filled; no File.Exists check follows here.
            dlStuff.DownloadBalanced(DOCID, locid, docVersion, ref remoteFN, ref errMsg, out isPAMError);
            dlStuff = null;

            if (string.IsNullOrEmpty(remoteFN))
            {
                Logging.DebugMessage("Failed to download document", Logging.MsgTypes.msgError, "COutsider.DownloadAndShow");

                if (GlobalStuff.fInfo != null)
                    GlobalStuff.fInfo.Done();

                if (!isPAMError)
                {
                    Misc.ShowError(InternTxt.txtRetrievingMessage, InternTxt.txtFailedToDownloadMSG, errMsg, Resources.error);
                }

                return;
            }

            Logging.DebugMessage("File = " + remoteFN, Logging.MsgTypes.msgDebug, "COutsider.DownloadAndShow");

            if (specialInspector)
            {
                inspVars = new InspectorProps();
                inspVars.IsReadOnly = true;
                inspVars.DOCID = DOCID;
                inspVars.LOCATIONID = locid;
                inspVars.Version = docVersion;

                Logging.DebugMessage("Subject = " + mySubject, Logging.MsgTypes.msgDebug, "COutsider.DownloadAndShow");
                
                XInspector.SetVariablesForNextNewInspector(null, "READONLY",0, inspVars, null,
                                                           mySubject, System.DateTime.Now);                               
            }

            if (GlobalStuff.fInfo != null)
                GlobalStuff.fInfo.Done();

            try
            {
                RunMSG(remoteFN);
            }
            catch
            {
                Logging.DebugMessage("Cannot display downloaded message ", Logging.MsgTypes.msgDebug, "COutsider.DownloadAndShow");
                RemoveNewInspectorVariables(inspVars);
            }

            inspVars = null;
        }

        /// <summary> Calls InvalidateCache() method. </summary>
        public void InvalidateCache()
        {
            // Only drops the reference. The next call to ProcessOFT, or to a DownloadAndProcess
            // whose conditions allow it, loads the cache again through RefreshCache. The
            // background sync's OnInvalidateCache event also leads here.
            Logging.DebugMessage("Cache was invalidated", Logging.MsgTypes.msgInformation, "COusider.InvalidateCache");
            mOfflineCache = null;
        }

        /// <summary>Starts the scheduler.</summary>
        /// <param name="lInterval">Scheduler interval in minutes.</param>
        public void StartScheduler(int lInterval)
        {
            // Without the OfflineSync right, a running scheduler is stopped but mScheduler keeps
            // its reference.
            if (GlobalStuff.mAddinRights.OfflineSync == false)
            {
                // Synchronization does not have to work, stop the scheduler
                if (mScheduler != null)
                {
                    mScheduler.StopScheduler();
                }

                return;
            }

            // When background sync is disabled, the method returns without touching a scheduler
            // that may already be running.
            if (GlobalStuff.mBackgroundSyncEnabled == false)
            {
                // Save some CPU power
                return;
            }
            else
            {
                // An existing scheduler is stopped and replaced by a new one. The handler below is
                // attached to the new instance only.
                if (mScheduler == null)
                {
                    mScheduler = new BackgroundScheduler();
                }
                else
                {
                    mScheduler.StopScheduler();
                    mScheduler = new BackgroundScheduler();
                }

                mScheduler.OnScheduleInterval += new BackgroundScheduler.OnScheduleIntervalEventHandler(mScheduler_OnScheduleInterval);
                // Converts minutes to milliseconds: 15 minutes becomes 900000. Intervals above
                // 35791 minutes exceed the int range.
                mScheduler.StartScheduler(lInterval * 60000);
            }
        }

        /// <summary>Event handler which is called when offline synchronization interval reaches the specified interval value</summary>
        private void mScheduler_OnScheduleInterval(int lInfo, string bsInfo)
        {
            // Rights and the enable flag are checked again at each tick, since the GlobalStuff
            // values may have changed after StartScheduler. If a sync is already running,
            // StartSynchronization returns false, and that result is ignored here.
            try
            {
                Logging.DebugMessage("Scheduler was invoked " + lInfo + " " + bsInfo, Logging.MsgTypes.msgDebug, "COutsider.mScheduler_OnScheduleInterval");

                // Double check
                if ((GlobalStuff.mAddinRights.OfflineSync == false) || (GlobalStuff.mBackgroundSyncEnabled == false))
                {
                    // Synchronization does not have to work, return immediatelly
                    return;
                }

                StartSynchronization();
            }
            catch (Exception e)
            {
                Logging.DebugMessage("Error in scheduled interval >> " + Logging.FormatError(e), Logging.MsgTypes.msgError, "COutsider.mScheduler_OnScheduleInterval");
            }
        }

        public void InvalidateItem(string shortcutID, string DOCID)
        {
            // Invalidates one cache entry found by shortcut ID, passing an empty folder ID. Any
            // exception is logged and not thrown.
            try
            {
                mOfflineCache.InvalidateMessage(shortcutID, "");
            }
            catch (Exception e)
            {
                Logging.DebugMessage("Error while invalidating cache item >> " + Logging.FormatError(e), Logging.MsgTypes.msgError, "COutsider.InvalidateItem");
            }
        }

        /// <summary> Includes stopping of Background scheduler.</summary>
        public void StopScheduler()
        {
            // Does nothing when no scheduler exists. After this call, StartScheduler creates a
            // fresh one.
            if (mScheduler != null)
            {
                mScheduler.StopScheduler();
                mScheduler = null;
            }

        }

        #region Background synchronization events

        /// <summary>
        /// Raised by BackgroundSync. Dropping the cache makes the next open request reload it
        /// together with the synchronized data.
        /// </summary>
        void mBackgroundSync_OnInvalidateCache(object sender, EventArgs e)
        {
            InvalidateCache();
        }

        /// <summary>
        /// Forwards progress, together with the sync's current folder and message counts, only
        /// while the synchronization window exists and IsActivated returns true. Otherwise the
        /// notification is dropped.
        /// </summary>
        void  mBackgroundSync_OnNotify(InfoEventArgs e)
        {
            // If Offline Synchronization window is activated, notify it
            if ((GlobalStuff.mOFTForm != null) && (GlobalStuff.mOFTForm.IsActivated() == true))
            {
                GlobalStuff.mOFTForm.OnNotify(e, mBackgroundSync.FolderCount, mBackgroundSync.MessageCount);
            }
        }

        /// <summary>
        /// Unlike OnNotify, the aborted and finished states reach the window whether or not it is
        /// activated.
        /// </summary>
        void  mBackgroundSync_OnSyncAborted(object sender, EventArgs e)
        {
            if (GlobalStuff.mOFTForm != null)
            {
                // Notifies window about abortation of the synchronization
                GlobalStuff.mOFTForm.SetAborted();
            }
        }
       
        void mBackgroundSync_OnSyncFinished(object sender, EventArgs e)
        {
            if (GlobalStuff.mOFTForm != null)
            {
                // Notifies window about finishing of the synchronization
                GlobalStuff.mOFTForm.SetFinished();
            }
        }

        /// <summary>Performs background synchronization.</summary>
        /// <returns>If the Background synchronization starts/is running = true, other reason = false.</returns>
        public bool StartSynchronization()
        {
            // The BackgroundSync object is created and wired to the four handlers on the first
            // call only; later calls reuse it. Returns false while a sync is running or on any
            // exception. Otherwise it returns what BackgroundSync.StartSynchronization reports for
            // the start folder.
            try
            {
                if (mBackgroundSync == null)
                {
                    mBackgroundSync = new BackgroundSync();
                    mBackgroundSync.OnInvalidateCache += new EventHandler(mBackgroundSync_OnInvalidateCache);                    
                    mBackgroundSync.OnNotify += new BackgroundSync.OnNotifyEventHandler(mBackgroundSync_OnNotify);
                    mBackgroundSync.OnSyncAborted +=new EventHandler(mBackgroundSync_OnSyncAborted);
                    mBackgroundSync.OnSyncFinished +=new EventHandler(mBackgroundSync_OnSyncFinished);
                }

                if (mBackgroundSync.IsSynchronizationRunning)
                {
                    Logging.DebugMessage("There is another synchronization running.", Logging.MsgTypes.msgInformation, "COutsider.StartSynchronization");
                    return false;
                }

                RDOFolder startFolder;
                
                // The sync starts from the IPM root folder, the top of the visible folder tree, of
                // the store named by mMailboxStoreENTRYID.
                RDOStore store = (RDOStore)GlobalStuff.mRDOSession.GetStoreFromID(GlobalStuff.mMailboxStoreENTRYID, null);
                startFolder = store.IPMRootFolder;

                return mBackgroundSync.StartSynchronization(startFolder);
            }
            catch (Exception e)
            {
                Logging.DebugMessage("Exception: " + Logging.FormatError(e), Logging.MsgTypes.msgError, "COutsider.StartSynchronization");
                return false;
            }
        }

        /// <summary>Aborts synchronization, but not immediatelly. The only way how to abort it immediatelly is to change the code
        /// inside the class.</summary>
        public void AbortSynchronization()
        {
            // Returns quietly when no sync object was ever created. Abort(0) is passed straight
            // through, and errors are logged.
            try
            {
                if (mBackgroundSync == null)
                    return;

                mBackgroundSync.Abort(0);
            }
            catch (Exception e)
            {
                Logging.DebugMessage("Exception: " + Logging.FormatError(e), Logging.MsgTypes.msgError, "COutsider.AbortSynchronization");
            }
        }

        /// <summary>Should be called if the offline synchronization settings are changed; all items are recreated again.</summary>
        public void InvalidateBackgroundSync()
        {
            try
            {
                // Logged before the null check, so the message appears even when no BackgroundSync
                // exists and nothing is reset.
                Logging.DebugMessage("Forcing reload of settings", Logging.MsgTypes.msgDebug, "COutsider.InvalidateBackgroundSync");
                
                if (mBackgroundSync == null)
                    return;

                mBackgroundSync.InvalidateData();
            }
            catch (Exception e)
            {
                Logging.DebugMessage("Exception: " + Logging.FormatError(e), Logging.MsgTypes.msgError, "COutsider.InvalidateBackgroundSync");
            }
        }

        /// <summary>If this class goes for something that can make trouble especially during shutdown - 
        /// must ask for permission first.</summary>
        /// <returns>True if Synchronization.IsBusy = true; if variable ins NULL = false;</returns>
        public bool SynchronizationRunning()
        {
            // Also false when no sync object was ever created, so callers can ask before
            // StartSynchronization has run.
            if (mBackgroundSync == null)
                return false;

            return mBackgroundSync.IsSynchronizationRunning;
        }

        #endregion

    }
}
