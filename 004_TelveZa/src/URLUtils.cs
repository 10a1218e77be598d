/*
 * Builds itemInfo records that link an Outlook or Redemption item to a URL, mailbox ID, location
 * ID, document ID and the entry IDs of its folder and store. CreateItemInfoFromURL2 starts from a
 * URL whose last '/' segment is the entry ID and opens the item through FindItemFromURL and
 * GetMailID. CreateItemInfo starts from an item object, walks its parent folders to build the path
 * part of the URL and, for public stores, chooses the owning mailbox from the server settings.
 * CreateItemInfo saves each result in GlobalStuff.mPreviousItemInfo and, when asked, reuses the
 * folder part of that URL instead of walking the folders again. Failures in the two builders are
 * mainly logged and returned as null.
 */
using System;
using Redemption;
using Outlook = Microsoft.Office.Interop.Outlook;
using System.IO;
using log4net.Config;
using log4net;

namespace TelveZa
{
    static class URLUtils
    {
        #region PUBLIC

        /// <summary>
        /// Builds an itemInfo for the item that the URL names in the given store, and keeps the URL
        /// exactly as passed. Subject is not set here, and GlobalStuff.mPreviousItemInfo is neither
        /// read nor written. Any exception in the lookup ends in the catch and a null return,
        /// including a null store or mailbox info or a null item.
        /// </summary>
        public static itemInfo CreateItemInfoFromURL2(String url, String storeID)
        {
            try
            {
                Logging.DebugMessage("Url = " + url, Logging.MsgTypes.msgDebug, "URLUtils.CreateItemInfoFromURL2");
                itemInfo iinfo = new itemInfo();
                CInfoStore istore = InfoStores.GetInfoStoreSafe(storeID, "");
                mailboxInfo minfo = InfoStores.FindMBXInfo(storeID, "");
                // For a public store the mailbox fields come from the store whose entry ID is in
                // GlobalStuff.mMailboxStoreENTRYID, not from the store that was passed in.
                if (!istore.IsPublic())
                {
                    iinfo.StoreType = 0;//mailbox
                }
                else
                {
                    minfo = InfoStores.FindMBXInfo(GlobalStuff.mMailboxStoreENTRYID, "");
                    iinfo.StoreType = 1;// public
                }
                iinfo.url = url;
                iinfo.MBXID = minfo.MBXID;
                iinfo.RDN = minfo.RDN;
                RDOMail mail = FindItemFromURL(url, storeID);
                // The document and location IDs are read from the opened RDO item through the MAIN
                // helpers, not from the URL.
                iinfo.DOCID = MAIN.GetDOCIDFromRDOItem(mail);
                iinfo.LOCATIONID = MAIN.GetLocationIDFromRDOItem(mail);
                iinfo.entryID = mail.EntryID;
                // The folder and store IDs come from the item's parent, which must be an
                // RDOFolder, so iinfo.storeID may differ from the storeID argument.
                RDOFolder fld = (RDOFolder)mail.Parent;
                iinfo.FolderID = fld.EntryID;
                iinfo.storeID = fld.StoreID;
                fld = null;
                mail = null;


                minfo = null;
                Logging.DebugMessage("Url = " + iinfo.url, Logging.MsgTypes.msgDebug, "URLUtils.CreateItemInfoFromURL2"); 
                Logging.DebugMessage("MBX = " + iinfo.MBXID, Logging.MsgTypes.msgDebug, "URLUtils.CreateItemInfoFromURL2"); 
                Logging.DebugMessage("DOC = " + iinfo.DOCID, Logging.MsgTypes.msgDebug, "URLUtils.CreateItemInfoFromURL2"); 
                Logging.DebugMessage("EID = " + iinfo.entryID, Logging.MsgTypes.msgDebug, "URLUtils.CreateItemInfoFromURL2"); 
                Logging.DebugMessage("FID = " + iinfo.FolderID, Logging.MsgTypes.msgDebug, "URLUtils.CreateItemInfoFromURL2"); 
                Logging.DebugMessage("SID = " + iinfo.storeID, Logging.MsgTypes.msgDebug, "URLUtils.CreateItemInfoFromURL2");
                Logging.DebugMessage("LID = " + iinfo.LOCATIONID, Logging.MsgTypes.msgDebug, "URLUtils.CreateItemInfoFromURL2");
                return iinfo;
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so callers only see the null result.
                Logging.DebugMessage("Error = " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "URLUtils.CreateItemInfoFromURL2");
                return null;
            }
        }

        /// <summary>
        /// Opens an item through the shared RDO session, taking the entry ID from the last '/'
        /// segment of the URL. There is no try block here, so lookup failures reach the caller.
        /// </summary>
        public static RDOMail FindItemFromURL(String url, String storeID)
        {
            Logging.DebugMessage("URL = " + url, Logging.MsgTypes.msgDebug, "URLUtils.FindItemFromURL");
            String id = GetMailID(url);
            // These are the flags passed to GetMessageFromID: 528 by default, or 16 when the store
            // ID is non-empty and InfoStores reports it as the primary store. A null or empty
            // store ID keeps 528.
            Object OpParam = 528;
            if (!String.IsNullOrEmpty(storeID) && InfoStores.IsPrimaryInfoStore(storeID))
            {
                OpParam = 16;
            }
            RDOMail m = GlobalStuff.mRDOSession.GetMessageFromID(id, storeID, OpParam);
            Logging.DebugMessage("Item was found", Logging.MsgTypes.msgDebug, "URLUtils.FindItemFromURL");
            return m;
        }

        static public string GetMailID(string url)
        {
            Logging.DebugMessage("from URL = " + url, Logging.MsgTypes.msgInformation, "URLUtils.GetMailID");
            char[] delim = { '/' };
            String[] token = url.Split(delim);
            Logging.DebugMessage("EntryID = " + token[token.Length - 1], Logging.MsgTypes.msgInformation, "URLUtils.GetMailID");
            return token[token.Length - 1];
        }
        
        /// <summary>
        /// Builds an itemInfo from an Outlook item, an RDOMail, or any other object that exposes
        /// entryID and subject by name. It returns null when the entry ID or parent folder cannot
        /// be read, when no mailbox info is found, or when a later step throws. On success the
        /// result also becomes GlobalStuff.mPreviousItemInfo. When UsePrevFolderInfo is true and a
        /// previous result exists, the folder walk is skipped and the previous URL's folder part is
        /// used instead.
        /// </summary>
        public static itemInfo CreateItemInfo(object objItem, mailboxInfo oMailboxInfo, bool UsePrevFolderInfo)
        {
            // When true, later steps treat the parent as an RDOFolder and read IDs from the RDO
            // item. Otherwise the parent is treated as an Outlook MAPIFolder.
            bool RDOItemPassed = false;
            object objMBXParent = null;
            string entryID = string.Empty, Subject = string.Empty;
            // This stays null for NoteItem, RDO items and the fallback branch. It is later passed
            // to MAIN.GetLocationIDFromItem and MAIN.GetDOCIDFromItem.
            Outlook.UserProperties userProps = null;
            try
            {
                #region Which Item did we pass

                // Mail item
                if (objItem is Outlook.MailItem)
                {
                    // Each typed branch reads the same four members through its own cast, and only
                    // the first matching type in the chain is used.
                    Outlook.MailItem tmpitem = (Outlook.MailItem)objItem;
                    entryID = tmpitem.EntryID;
                    Subject = tmpitem.Subject;
                    userProps = tmpitem.UserProperties;
                    objMBXParent = tmpitem.Parent;
                }
                else if (objItem is Outlook.DistListItem)
                {
                    Outlook.DistListItem tmpitem = (Outlook.DistListItem)objItem;
                    entryID = tmpitem.EntryID;
                    Subject = tmpitem.Subject;
                    userProps = tmpitem.UserProperties;
                    objMBXParent = tmpitem.Parent;
                }
                else if (objItem is Outlook.DocumentItem)
                {
                    Outlook.DocumentItem tmpitem = (Outlook.DocumentItem)objItem;
                    entryID = tmpitem.EntryID;
                    Subject = tmpitem.Subject;
                    userProps = tmpitem.UserProperties;
                    objMBXParent = tmpitem.Parent;
                }
                else if (objItem is Outlook.JournalItem)
                {
                    Outlook.JournalItem tmpitem = (Outlook.JournalItem)objItem;
                    entryID = tmpitem.EntryID;
                    Subject = tmpitem.Subject;
                    userProps = tmpitem.UserProperties;
                    objMBXParent = tmpitem.Parent;
                }
                else if (objItem is Outlook.MeetingItem)
                {
                    Outlook.MeetingItem tmpitem = (Outlook.MeetingItem)objItem;
                    entryID = tmpitem.EntryID;
                    Subject = tmpitem.Subject;
                    userProps = tmpitem.UserProperties;
                    objMBXParent = tmpitem.Parent;
                }
                else if (objItem is Outlook.NoteItem)
                {
                    // NoteItem has no UserProperties read here, so userProps stays null for notes.
                    Outlook.NoteItem tmpitem = (Outlook.NoteItem)objItem;
                    entryID = tmpitem.EntryID;
                    Subject = tmpitem.Subject;
                    objMBXParent = tmpitem.Parent;
                }
                else if (objItem is Outlook.PostItem)
                {
                    Outlook.PostItem tmpitem = (Outlook.PostItem)objItem;
                    entryID = tmpitem.EntryID;
                    Subject = tmpitem.Subject;
                    userProps = tmpitem.UserProperties;
                    objMBXParent = tmpitem.Parent;
                }
                else if (objItem is Outlook.RemoteItem)
                {
                    Outlook.RemoteItem tmpitem = (Outlook.RemoteItem)objItem;
                    entryID = tmpitem.EntryID;
                    Subject = tmpitem.Subject;
                    userProps = tmpitem.UserProperties;
                    objMBXParent = tmpitem.Parent;
                }
                else if (objItem is Outlook.ReportItem)
                {
                    Outlook.ReportItem tmpitem = (Outlook.ReportItem)objItem;
                    entryID = tmpitem.EntryID;
                    Subject = tmpitem.Subject;
                    userProps = tmpitem.UserProperties;
                    objMBXParent = tmpitem.Parent;
                }
                else if (objItem is Outlook.TaskRequestAcceptItem)
                {
                    Outlook.TaskRequestAcceptItem tmpitem = (Outlook.TaskRequestAcceptItem)objItem;
                    entryID = tmpitem.EntryID;
                    Subject = tmpitem.Subject;
                    userProps = tmpitem.UserProperties;
                    objMBXParent = tmpitem.Parent;
                }
                else if (objItem is Outlook.TaskRequestDeclineItem)
                {
                    Outlook.TaskRequestDeclineItem tmpitem = (Outlook.TaskRequestDeclineItem)objItem;
                    entryID = tmpitem.EntryID;
                    Subject = tmpitem.Subject;
                    userProps = tmpitem.UserProperties;
                    objMBXParent = tmpitem.Parent;
                }
                else if (objItem is Outlook.TaskRequestItem)
                {
                    Outlook.TaskRequestItem tmpitem = (Outlook.TaskRequestItem)objItem;
                    entryID = tmpitem.EntryID;
                    Subject = tmpitem.Subject;
                    userProps = tmpitem.UserProperties;
                    objMBXParent = tmpitem.Parent;
                }
                else if (objItem is Outlook.TaskRequestUpdateItem)
                {
                    Outlook.TaskRequestUpdateItem tmpitem = (Outlook.TaskRequestUpdateItem)objItem;
                    entryID = tmpitem.EntryID;
                    Subject = tmpitem.Subject;
                    userProps = tmpitem.UserProperties;
                    objMBXParent = tmpitem.Parent;
                }
                else if (objItem is Outlook.AppointmentItem)
                {
                    Outlook.AppointmentItem tmpitem = (Outlook.AppointmentItem)objItem;
                    entryID = tmpitem.EntryID;
                    Subject = tmpitem.Subject;
                    userProps = tmpitem.UserProperties;
                    objMBXParent = tmpitem.Parent;
                }
                else if (objItem is Outlook.TaskItem)
                {
                    Outlook.TaskItem tmpitem = (Outlook.TaskItem)objItem;
                    entryID = tmpitem.EntryID;
                    Subject = tmpitem.Subject;
                    userProps = tmpitem.UserProperties;
                    objMBXParent = tmpitem.Parent;
                }
                else if (objItem is Outlook.ContactItem)
                {
                    Outlook.ContactItem tmpitem = (Outlook.ContactItem)objItem;
                    entryID = tmpitem.EntryID;
                    Subject = tmpitem.Subject;
                    userProps = tmpitem.UserProperties;
                    objMBXParent = tmpitem.Parent;
                }

                // Just in case the item can't be cast to any of those types
                else if (objItem is RDOMailClass)
                {
                    // The type test uses RDOMailClass, but the reads go through the RDOMail
                    // interface. The parent read here is later cast to RDOFolder.
                    objMBXParent = ((RDOMail)objItem).Parent;
                    entryID = ((RDOMail)objItem).EntryID;
                    Subject = ((RDOMail)objItem).Subject;
                    RDOItemPassed = true;
                }
                else
                {
                    // The fallback reads entryID and subject by member name through
                    // MAIN.InvokeItemMember. A null result leaves the value as an empty string.
                    Object EntryID = MAIN.InvokeItemMember(objItem, "entryID");
                    if (EntryID != null)
                        entryID = EntryID.ToString();
                    Object Subj = MAIN.InvokeItemMember(objItem, "subject");
                    if (Subj != null)
                        Subject = Subj.ToString();
                }

                #endregion
            }
            catch (Exception er)
            {
                // An exception while reading the item is only logged. Whatever was read before it
                // is kept, and the check below decides whether to go on.
                Logging.DebugMessage("Error = " + Logging.FormatError(er), Logging.MsgTypes.msgError, "URLUtils.CreateItemInfo");
            }

            // if failed to get the item's entry ID or parent folder
            if (String.IsNullOrEmpty(entryID) || objMBXParent == null)
            {
                // This early return leaves GlobalStuff.mPreviousItemInfo unchanged.
                return null;
            }

            // Build item URL
            itemInfo iinfo;
            // url collects the folder path from the outermost folder inward, with a trailing '/'.
            // prevPath always holds url as it was before the last prepend, so it lacks the
            // outermost name that url received.
            string url = string.Empty, prevPath = string.Empty, fullPath = string.Empty;
            string strCacheUrl = String.Empty;
            if (GlobalStuff.mPreviousItemInfo != null && UsePrevFolderInfo != false)
            {
                int lastUrlSlash = GlobalStuff.mPreviousItemInfo.url.LastIndexOf(@"/");
                strCacheUrl = GlobalStuff.mPreviousItemInfo.url.Substring(0, lastUrlSlash + 1);
            }
            else
            {
                // The cache is cleared before walking. Only the success path below sets it again.
                GlobalStuff.mPreviousItemInfo = null;
                Logging.DebugMessage("Looking for folder path", Logging.MsgTypes.msgDebug, "URLUtils.CreateItemInfo");
                // Path building
                if (RDOItemPassed)
                {
                    // The parent must be an RDOFolder. This cast and the MAPIFolder cast below sit
                    // outside any try block, so a wrong parent type throws to the caller.
                    RDOFolder mfolder = (RDOFolder)objMBXParent;
                    do
                    {
                        try
                        {
                            prevPath = url;
                            // Each folder name is encoded with Misc.EncodeFolderName and
                            // prepended, so the path reads from outer to inner folders.
                            url = Misc.EncodeFolderName(mfolder.Name) + '/' + url;
                            mfolder = mfolder.Parent;
                            // The walk stops once the current folder's grandparent is null, so the
                            // two topmost levels are never added. For an item in folder B inside
                            // folder A, where A's parent is the top level: the result is url =
                            // "A/B/" and prevPath = "B/".
                            if (mfolder.Parent.Parent == null)
                                break;
                        }
                        catch (Exception er)
                        {
                            Logging.DebugMessage("Error = " + Logging.FormatError(er), Logging.MsgTypes.msgError, "URLUtils.CreateItemInfo");
                            // A failed Parent read, including a null Parent being dereferenced,
                            // ends the walk. The partial path built so far is kept.
                            break;
                        }
                        // WARNING! No error check on "infinite" cycle !
                    } while ((mfolder != null) && (mfolder.Parent != null) && (mfolder.Parent.Parent != null));
                    mfolder = null;
                    Logging.DebugMessage("Folder path (RDO) >> " + url, Logging.MsgTypes.msgDebug, "URLUtils.CreateItemInfo");
                }
                else
                {
                    Outlook.MAPIFolder mfolder = (Outlook.MAPIFolder)objMBXParent;
                    do
                    {
                        try
                        {
                            prevPath = url;
                            url = Misc.EncodeFolderName(mfolder.Name) + '/' + url;
                            // The loop condition only continues while the parent is a MAPIFolder,
                            // so this cast normally succeeds. The walk stops at the folder whose
                            // parent is not a folder. For B inside A under the top folder, the
                            // result is url = "A/B/" and prevPath = "B/".
                            mfolder = (Outlook.MAPIFolder)mfolder.Parent;
                        }
                        catch (Exception er)
                        {
                            Logging.DebugMessage("Error = " + Logging.FormatError(er), Logging.MsgTypes.msgError, "URLUtils.CreateItemInfo");
                            // An exception ends the walk, and the path built so far is kept.
                            break;
                        }
                        // WARNING! No error check on "infinite" cycle !
                    } while ((mfolder != null) && (mfolder.Parent != null) && (mfolder.Parent is Outlook.MAPIFolder));
                    mfolder = null;
                    Logging.DebugMessage("Folder path >> " + url, Logging.MsgTypes.msgDebug, "URLUtils.CreateItemInfo");
                }
            }
            Logging.DebugMessage("Folder path = " + url, Logging.MsgTypes.msgDebug, "URLUtils.CreateItemInfo");
            try
            {
                // The entry ID becomes the last segment of both candidate paths. On the cache path
                // both paths are just the entry ID.
                url += entryID;
                prevPath += entryID;

                #region Finding the Store

                String StoreID = "";
                String StoreName = "";
                
                Logging.DebugMessage("Checking store ID", Logging.MsgTypes.msgDebug, "URLUtils.CreateItemInfo");
                if (RDOItemPassed)
                {
                    StoreID = ((RDOFolder)objMBXParent).StoreID;
                    // GetMailBoxDisplayName takes either an Outlook folder or an RDO folder, with
                    // the other argument set to null.
                    StoreName = InfoStores.GetMailBoxDisplayName(null, ((RDOFolder)objMBXParent));
                }
                else
                {
                    StoreID = ((Outlook.MAPIFolder)objMBXParent).StoreID;
                    StoreName = InfoStores.GetMailBoxDisplayName(((Outlook.MAPIFolder)objMBXParent), null);
                }
                Logging.DebugMessage("Store ID = " + StoreID + "Display name = " + StoreName, Logging.MsgTypes.msgDebug, "URLUtils.CreateItemInfo");

                bool PublicStore = false;


                // check for NULL infostore
                CInfoStore CurrentStore = InfoStores.GetInfoStoreSafe(StoreID, StoreName);

                // If no store is found, the error is logged and the item is handled as a mailbox
                // item rather than a public one.
                if (CurrentStore != null)
                {
                    // Check if it is a public store
                    if (CurrentStore.IsPublic()) PublicStore = true;
                }
                else
                {
                    Logging.DebugMessage("Public store is not available", Logging.MsgTypes.msgError, "URLUtils.CreateItemInfo");
                }
                #endregion

                // if the user decided to pass in the mailbox id, use it - otherwise, find it
                mailboxInfo minfo;
                // A mailbox info passed in by the caller skips the lookup. For public stores, the
                // lookup uses the primary mailbox store's entry ID together with the public
                // store's display name.
                if (oMailboxInfo == null)
                {
                    if (PublicStore)
                    {
                        minfo = InfoStores.FindMBXInfo(GlobalStuff.mMailboxStoreENTRYID, StoreName);
                    }
                    else
                    {
                        Logging.DebugMessage("Looking for MBX info", Logging.MsgTypes.msgDebug, "URLUtils.CreateItemInfo");
                        minfo = InfoStores.FindMBXInfo(StoreID, StoreName);
                    }
                    if (minfo == null)
                    {
                        Logging.DebugMessage("Can't find mailbox info", Logging.MsgTypes.msgDebug, "URLUtils.CreateItemInfo");
                        // This returns null without touching GlobalStuff.mPreviousItemInfo, which
                        // the walk path has already cleared and the cache path has left as it was.
                        return null;
                    }
                }
                else
                {
                    minfo = oMailboxInfo;
                }

                
                // fill the struct
                iinfo = new itemInfo();
                #region Actual ItemInfo Construction

                // auxiliary
                bool bFound;

                if (PublicStore)
                {
                    bFound = false;

                    // get the URL
                    if (String.IsNullOrEmpty(strCacheUrl))
                    {
                        iinfo.url = "http://" + GlobalStuff.mExchangeServer + "/public/" + prevPath;
                    }
                    else
                    {
                        iinfo.url = strCacheUrl;
                        iinfo.url += prevPath;
                    }
                    iinfo.MBXID = minfo.MBXID;
                    iinfo.StoreType = 1;
                    iinfo.RDN = minfo.RDN;
                    // The location ID is read from the RDO item, or from the Outlook item's user
                    // properties.
                    if (RDOItemPassed)
                    {
                        iinfo.LOCATIONID = MAIN.GetLocationIDFromRDOItem((RDOMail)objItem);
                    }
                    else
                    {
                        iinfo.LOCATIONID = MAIN.GetLocationIDFromItem(userProps);
                    }

                    // A location ID of 0 means the item carries none. In that case the global
                    // public-folder owner is tried first, then a scan over the balancer's
                    // locations, and finally the mailbox's own location.
                    if (iinfo.LOCATIONID == 0)
                    {
                        #region Does PF Master Mbx exist?
                        // The global owner is used only when public folders are enabled and
                        // PFOwner is not -1. The location then becomes
                        // GlobalStuff.mDefaultLocationID.
                        if (GlobalStuff.mAllServerSettings != null &&
                            GlobalStuff.mAllServerSettings.PFEnabled &&
                            GlobalStuff.mAllServerSettings.PFOwner != -1)
                        {
                            iinfo.MBXID = GlobalStuff.mAllServerSettings.PFOwner;
                            iinfo.LOCATIONID = GlobalStuff.mDefaultLocationID;
                            bFound = true;
                        }
                        #endregion

                        #region Does PF Master Mbx exoist for any of the Locations?
                        // For each balancer location in turn: if the disabled list is non-empty
                        // and does not contain the location, the per-location owner list is tried.
                        // A location in the list is skipped. When the list is null or empty, only
                        // the location's own server settings are checked. For example, with
                        // locations [3, 5] and disabled [3], 3 is skipped and 5 is tried. If 5 has
                        // no owner entry, its settings are checked.
                        if (!bFound && GlobalStuff.mBalancer.mAllLocations != null && GlobalStuff.mBalancer.mAllLocations.Count > 0)
                        {
                            foreach (int iLoc in GlobalStuff.mBalancer.mAllLocations)
                            {
                                if (GlobalStuff.mAllServerSettings != null &&
                                    GlobalStuff.mAllServerSettings.PFDisabledLocations != null &&
                                    GlobalStuff.mAllServerSettings.PFDisabledLocations.Count > 0 &&
                                    !GlobalStuff.mAllServerSettings.PFDisabledLocations.Contains(iLoc))
                                {
                                    if (GlobalStuff.mAllServerSettings.PFOwners != null)
                                    {
                                        var oPfSetting = GlobalStuff.mAllServerSettings.GetPFOwnerByLocationID(iLoc);
                                        if (oPfSetting != null)
                                        {
                                            iinfo.MBXID = oPfSetting.MBXID;
                                            iinfo.LOCATIONID = iLoc;
                                            break;
                                        }
                                    }
                                }
                                else if (GlobalStuff.mAllServerSettings != null &&
                                    GlobalStuff.mAllServerSettings.PFDisabledLocations != null && 
                                    GlobalStuff.mAllServerSettings.PFDisabledLocations.Count > 0 &&
                                    GlobalStuff.mAllServerSettings.PFDisabledLocations.Contains(iLoc))
                                {
                                    continue;
                                }

                                // This is reached when no per-location owner was found, or when
                                // the disabled list was null or empty. The first location whose
                                // settings enable public folders provides its PFOwner.
                                var oSetting = MAIN.GetMeACorrectServerSettings(iLoc);
                                if (oSetting != null && oSetting.PFEnabled)
                                {
                                    iinfo.MBXID = oSetting.PFOwner;
                                    iinfo.LOCATIONID = iLoc;
                                    break;
                                }
                            }
                        }
                        #endregion
                        // If nothing above set a location, the mailbox's LocationID is used and
                        // MBXID stays the mailbox's ID.
                        if (iinfo.LOCATIONID == 0) iinfo.LOCATIONID = minfo.LocationID;
                    }
                    else
                    {
                        // Check for default Location. If messages are stored with the default location,
                        // the master owner is chosen.
                        if (iinfo.LOCATIONID == GlobalStuff.mDefaultLocationID && GlobalStuff.mAllServerSettings != null && GlobalStuff.mAllServerSettings.PFOwner != -1)
                        {
                            iinfo.MBXID = GlobalStuff.mAllServerSettings.PFOwner;
                            bFound = true;
                        }
                        if (!bFound && GlobalStuff.mAllServerSettings != null && GlobalStuff.mAllServerSettings.PFOwners != null &&
                            GlobalStuff.mAllServerSettings.PFOwners.Count > 0)
                        {
                            var oPfSetting = GlobalStuff.mAllServerSettings.GetPFOwnerByLocationID(iinfo.LOCATIONID);
                            if (oPfSetting != null)
                            {
                                iinfo.MBXID = oPfSetting.MBXID;
                                bFound = true;
                            }
                        }
                        if (!bFound)
                        {
                            var oSetting = MAIN.GetMeACorrectServerSettings(iinfo.LOCATIONID);
                            if (oSetting != null)
                            {
                                if (oSetting.PFOwner != -1) iinfo.MBXID = oSetting.PFOwner;
                            }
                        }
                    }
                }
                else
                {
                    // get the URL
                    if (String.IsNullOrEmpty(strCacheUrl))
                    {
                        iinfo.url = "http://" + GlobalStuff.mExchangeServer + "/exchange/" + minfo.RDN + '/' + url;
                    }
                    else
                    {
                        iinfo.url = strCacheUrl;
                        iinfo.url += url;
                    }
                    iinfo.MBXID = minfo.MBXID;
                    iinfo.StoreType = 0;
                    iinfo.RDN = minfo.RDN;
                    iinfo.LOCATIONID = minfo.LocationID;
                
                }
                Logging.DebugMessage("Filling other properties", Logging.MsgTypes.msgDebug, "URLUtils.CreateItemInfo");
                #region Remaining properties
                if (RDOItemPassed)
                {
                    // The RDO path reads DOCID from the item itself, and the folder and store IDs
                    // from the parent RDOFolder.
                    iinfo.DOCID = MAIN.GetDOCIDFromRDOItem((RDOMail)objItem);
                    iinfo.entryID = entryID;
                    iinfo.FolderID = ((RDOFolder)objMBXParent).EntryID;
                    iinfo.storeID = ((RDOFolder)objMBXParent).StoreID;
                    iinfo.Subject = Subject;

                }
                else
                {
                    iinfo.entryID = entryID;
                    iinfo.FolderID = ((Outlook.MAPIFolder)objMBXParent).EntryID;
                    iinfo.storeID = ((Outlook.MAPIFolder)objMBXParent).StoreID;
                    iinfo.Subject = Subject;
                    // If the user properties hold no document ID, the item is reopened through the
                    // RDO session to read it. The open uses the same flags as FindItemFromURL: 16
                    // for the primary store, otherwise 528.
                    iinfo.DOCID = MAIN.GetDOCIDFromItem(userProps);
                    if (String.IsNullOrEmpty(iinfo.DOCID))
                    {
                        Object OpParam = 528;
                        if (!String.IsNullOrEmpty(iinfo.storeID) && InfoStores.IsPrimaryInfoStore(iinfo.storeID))
                        {
                            OpParam = 16;
                        }
                        RDOMail m = GlobalStuff.mRDOSession.GetMessageFromID(iinfo.entryID, iinfo.storeID, OpParam);
                        iinfo.DOCID = MAIN.GetDOCIDFromRDOItem(m);
                    }
                }
                #endregion
                Logging.DebugMessage("Other properties filled", Logging.MsgTypes.msgDebug, "URLUtils.CreateItemInfo");
                #endregion
                minfo = null;
                // Storing the result lets the next call with UsePrevFolderInfo = true reuse this
                // URL's folder prefix.
                GlobalStuff.mPreviousItemInfo = iinfo;
                Logging.DebugMessage("Url = " + iinfo.url, Logging.MsgTypes.msgDebug, "URLUtils.CreateItemInfo");
                Logging.DebugMessage("MBX = " + iinfo.MBXID, Logging.MsgTypes.msgDebug, "URLUtils.CreateItemInfo");
                Logging.DebugMessage("DOC = " + iinfo.DOCID, Logging.MsgTypes.msgDebug, "URLUtils.CreateItemInfo");
                Logging.DebugMessage("EID = " + iinfo.entryID, Logging.MsgTypes.msgDebug, "URLUtils.CreateItemInfo");
                Logging.DebugMessage("FID = " + iinfo.FolderID, Logging.MsgTypes.msgDebug, "URLUtils.CreateItemInfo");
                Logging.DebugMessage("SID = " + iinfo.storeID, Logging.MsgTypes.msgDebug, "URLUtils.CreateItemInfo");
                Logging.DebugMessage("LOC = " + iinfo.LOCATIONID, Logging.MsgTypes.msgDebug, "URLUtils.CreateItemInfo");
                return iinfo;
            }
            catch (Exception er)
            {
                Logging.DebugMessage("Error = " + Logging.FormatError(er), Logging.MsgTypes.msgError, "URLUtils.CreateItemInfo");
                // Any failure after the folder walk clears the cache, so a later cached call
                // cannot reuse a stale prefix.
                GlobalStuff.mPreviousItemInfo = null;
                return null;
            }
        }
        public static string GetUrlCache(string url)
        {
            if (String.IsNullOrEmpty(url))
                return "";
            Logging.DebugMessage("from URL get URLCache= " + url, Logging.MsgTypes.msgInformation, "URLUtils.GetUrlCache");
            string CacheURL = url.Substring(0, url.LastIndexOf('/'));
            
            return CacheURL;
        }
        #endregion
    }
}
