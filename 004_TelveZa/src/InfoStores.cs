/*
 * Builds a shared list of the session's message stores from the Redemption session, and resolves
 * the mailbox details of the user behind a given store entry ID. LoadInfostores and
 * RefreshInfoStores fill GlobalStuff.mMyInfoStores. GetInfoStoreSafe finds a store in that list,
 * refreshing the list and finally opening the store directly when it is missing. GetMBXInfoEx
 * builds a resolveInfo query from the current user or the store owner and sends it to
 * GlobalStuff.mBalancer. It keeps the chosen answer both in the shared collection and in the
 * offline table OFT.mOfflineUserInfo, which is read back instead while disconnected. FindMBXInfo
 * adds a per-store memo on top of GetMBXInfoEx.
 */
#region

using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Outlook;
using Outlook = Microsoft.Office.Interop.Outlook;
using Redemption;
using MAPIFolder = Microsoft.Office.Interop.Outlook.MAPIFolder;
using System.Web.Services.Protocols;

#endregion

namespace TelveZa
{
    /// <summary>
    /// Static helper with no state of its own: the store list, the sessions, the balancer and the
    /// offline table all live in GlobalStuff and OFT, so every method here reads and updates the
    /// same shared store list and mailbox cache.
    /// </summary>
    internal static class InfoStores
    {
        /// <summary>
        /// Property tags used as indexes into the Fields collection of Redemption address entries,
        /// both for the current user in GetMBXInfoEx and for a store owner in
        /// GetInfoStoreOwnersAddressEntryInfo.
        /// </summary>
        private const int PR_DISPLAY_NAME = 0x3001001E;
        private const int PR_MHS_COMMON_NAME = 0x3A0F001E;
        private const int PR_SMTP_ADDRESS = 0x39FE001E;
        private const int PR_ACCOUNT = 0x3A00001E;

        /// <summary>
        /// This function resolves all the information stores in the current infomation store collection.
        /// We create a CInfoStore object for every information store. The CInfoStore object stores the
        /// information of all our needed propeties.
        /// </summary>
        /// <returns></returns>
        public static CInfoStores LoadInfostores()
        {
            // Builds a fresh collection on each call and does not assign GlobalStuff.mMyInfoStores
            // itself; GetInfoStoreSafe and FindMBXInfo assign the result when the shared list is
            // still null.
            Logging.DebugMessage("Entered ", Logging.MsgTypes.msgDebug, "InfoStores.LoadInfoStores");
            var objInfoStores = new CInfoStores();

            CInfoStore objInfoStore;

            /* this stores a pointer to every information store in the selected collection */
            foreach (RDOStore o1 in GlobalStuff.mRDOSession.Stores)
            {
                // Per-store try: a store whose kind or entry ID cannot be read is logged and left
                // out, and the loop goes on with the next store, so the result can hold fewer
                // stores than the session reports.
                try
                {
                    /* Create the CInfoStore object */
                    objInfoStore = new CInfoStore();
                    /* Storefrom the information store into the infostore object */
                    objInfoStore.StoreType = o1.StoreKind;
                    Logging.DebugMessage("StoreKind: " + objInfoStore.StoreType,
                                          Logging.MsgTypes.msgDebug, "InfoStores.LoadInfoStores");
                    // The entry ID is both the stored ID and the key given to AddInfoStore below,
                    // which is how later lookups by store ID reach this record.
                    objInfoStore.ID = o1.EntryID;
                    // The name gets its own try so that a store whose name cannot be read still
                    // enters the collection with an empty display name, instead of being dropped
                    // by the outer catch.
                    try
                    {
                        objInfoStore.DisplayName = o1.Name;
                    }
                    catch (Exception ex)
                    {
                        Logging.DebugMessage("Error get info stores displayname >> " + Logging.FormatError(ex),
                                                Logging.MsgTypes.msgError, "InfoStores.LoadInfoStores");
                        objInfoStore.DisplayName = string.Empty;
                    }
                    /* Insert the information store object into the collection */
                    objInfoStores.AddInfoStore(o1.EntryID, objInfoStore);
                    /* wait for next loop */
                    objInfoStore = null;
                }
                catch (Exception ex)
                {
                    Logging.DebugMessage("Error during loading info stores: " + Logging.FormatError(ex),
                                          Logging.MsgTypes.msgError, "InfoStores.LoadInfoStores");
                }
            }
            Logging.DebugMessage("Exiting ", Logging.MsgTypes.msgDebug, "InfoStores.LoadInfoStores");
            // Errors inside the loop do not escape; a session with no stores, or where every store
            // failed, gives an empty collection rather than null.
            return objInfoStores;
        }
        
        /// <summary>
        /// This function is used to determine if the default information store specified by the user is
        /// valid or not
        /// </summary>
        /// <param name="storeID"></param>
        /// <returns></returns>
        public static bool CheckDefaultInfoStoreValidity(string storeID)
        {
            // Returns true only when GetInfoStoreSafe can find or open the store and the store
            // reports itself as supported; a missing store, an unsupported kind or any exception
            // gives false.
            CInfoStore infoStore = null;

            try
            {
                Logging.DebugMessage("Entered with " + storeID, Logging.MsgTypes.msgDebug,
                                      "InfoStores.CheckDefaultInfoStoreValidity");

                // A missing list is only logged here; GetInfoStoreSafe loads it on demand, so the
                // lookup below still works on a first call.
                if (GlobalStuff.mMyInfoStores == null)
                {
                    Logging.DebugMessage("The information stores were not loaded", Logging.MsgTypes.msgDebug,
                                          "InfoStores.CheckDefaultInfoStoreValidity");
                }

                // Search if we have found the information store in our list
                infoStore = GetInfoStoreSafe(storeID, "");

                // GetInfoStoreSafe gives null only when it caught an exception, for example when
                // the store cannot be opened by its entry ID at all.
                if (infoStore == null)
                {
                    Logging.DebugMessage("Could not find default information store >> " + storeID,
                                          Logging.MsgTypes.msgDebug, "InfoStores.CheckDefaultInfoStoreValidity");
                    return false;
                }

                //Kiem tra DefaultStore co phai la PST hay PublicStoreb hay ko.
                if (!infoStore.IsSupportedStore())
                {
                    Logging.DebugMessage("Finished with false.", Logging.MsgTypes.msgDebug,
                                          "InfoStores.CheckDefaultInfoStoreValidity");
                    return false;
                }

                Logging.DebugMessage("Finished with true.", Logging.MsgTypes.msgDebug,
                                      "InfoStores.CheckDefaultInfoStoreValidity");
                return true;
            }
            catch (Exception ex)
            {
                Logging.DebugMessage(
                    "Could not find default information store >> " + Logging.FormatError(ex),
                    Logging.MsgTypes.msgDebug, "InfoStores.CheckDefaultInfoStoreValidity");
                return false;
            }
            finally
            {
                infoStore = null;
            }
        }
        
        /// <summary>
        /// Same lookup and support check as CheckDefaultInfoStoreValidity, followed by a kind test:
        /// true only for a store whose kind is the primary Exchange mailbox, so a supported
        /// delegate mailbox or PST still returns false.
        /// </summary>
        public static bool IsPrimaryInfoStore(string storeID)
        {
            CInfoStore infoStore = null;

            try
            {
                Logging.DebugMessage("Entered with " + storeID, Logging.MsgTypes.msgDebug,
                    "InfoStores.IsPrimaryInfoStore");

                if (GlobalStuff.mMyInfoStores == null)
                {
                    Logging.DebugMessage("The information stores were not loaded", Logging.MsgTypes.msgDebug,
                        "InfoStores.IsPrimaryInfoStore");
                }

                // Search if we have found the information store in our list
                infoStore = GetInfoStoreSafe(storeID, "");

                if (infoStore == null)
                {
                    Logging.DebugMessage("Could not find primary information store >> " + storeID,
                        Logging.MsgTypes.msgDebug, "InfoStores.IsPrimaryInfoStore");
                    return false;
                }

                //Kiem tra DefaultStore co phai la PST hay PublicStoreb hay ko.
                if (!infoStore.IsSupportedStore())
                {
                    Logging.DebugMessage("Finished with false.", Logging.MsgTypes.msgDebug,
                        "InfoStores.IsPrimaryInfoStore");
                    return false;
                }

                // The kind comes from the record built by LoadInfostores, RefreshInfoStores or
                // GetInfoStoreSafe, each of which copies RDOStore.StoreKind.
                if (infoStore.StoreType == TxStoreKind.skPrimaryExchangeMailbox)
                {
                    Logging.DebugMessage("Finished with true.", Logging.MsgTypes.msgDebug,
                        "InfoStores.IsPrimaryInfoStore");
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                Logging.DebugMessage(
                    "Could not find primary information store >> " + Logging.FormatError(ex),
                    Logging.MsgTypes.msgDebug, "InfoStores.CheckDefaultInfoStoreValidity");
                return false;
            }
            finally
            {
                infoStore = null;
            }
        }

        /// <summary>
        /// Scans only the list already in memory and neither loads nor refreshes it, so
        /// GlobalStuff.mMyInfoStores must be set before the call or the foreach throws. Returns the
        /// entry ID of the first primary Exchange mailbox in enumeration order, or null when there
        /// is none.
        /// </summary>
        public static string FindPrimaryInfoStore()
        {
            foreach (var info in GlobalStuff.mMyInfoStores.InfoStoresColl())
            {
                if (info.Value.StoreType == TxStoreKind.skPrimaryExchangeMailbox)
                {                    
                    Logging.DebugMessage("Found primary store: " + info.Value.DisplayName, Logging.MsgTypes.msgDebug,
                        "InfoStores.FindPrimaryInfoStore");
                    return info.Value.ID;
                }
            }
            return null;
        }

        /// <summary>
        /// Registers a second record for an existing store under another ID. The copy takes the
        /// source's name, kind and mailbox info, so lookups by destStore skip resolution. Returns
        /// false when sourceStore is not in the loaded list, which must already be set.
        /// </summary>
        public static bool CreateCopyFromStore(string sourceStore, string destStore)
        {
            foreach (var info in GlobalStuff.mMyInfoStores.InfoStoresColl())
            {
                if (info.Value.ID == sourceStore)
                {
                    var newStore = new CInfoStore();
                    newStore.DisplayName = info.Value.DisplayName;
                    newStore.ID = destStore;
                    // The mailbox info reference is shared, not cloned, so both records point to
                    // the same mailboxInfo object and a change through one is seen through the
                    // other.
                    newStore.mbxInfo = info.Value.mbxInfo;
                    newStore.StoreType = info.Value.StoreType;

                    // The result of AddInfoStore is not checked, so this method returns true once
                    // the source is found, whatever the add did.
                    GlobalStuff.mMyInfoStores.AddInfoStore(destStore, newStore);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// This function creates a mailboxInfo structure to be used in Exchange resolutions.
        /// The information is retrieved from information stores in Outlook.
        /// </summary>
        /// <param name="storeID"></param>
        /// <returns></returns>
        public static mailboxInfo GetMBXInfoEx(string storeID, bool display_error)
        {
            // Resolution order: an empty ID gives null. Mailbox info already registered for the
            // store is returned at once. When disconnected with user caching on, the offline table
            // is tried. Otherwise the user comes from the current user for the default mailbox
            // IDs, or from the store owner for other stores, and is resolved through the balancer.
            Logging.DebugMessage("Entered", Logging.MsgTypes.msgDebug, "InfoStores.GetMBXInfoEx");

            CInfoStore infoStore;
            resolveInfo resolveInfo;
            addressEntryInfo personalInfo;
            bool isPublicFolder = false;
            bool isPST = false;
            // Stays false on the default-mailbox path and becomes true only after a store owner
            // was read. It limits the balancer call and decides whether
            // GlobalStuff.mConnectedServer is updated.
            bool useRedemptionCurrentUser = false;

            // storeID must not be null: its Length is read before any try block, so null throws to
            // the caller instead of giving null.
            if (storeID.Length == 0)
            {
                return null;
            }

            // 1. Check if we have already resolved mailbox info for this store.
            // If yes, just return a copy of the information stored
            var mailboxInfo = GlobalStuff.mMyInfoStores.GetMailboxInfo(storeID);

            // Whatever AddMailboxInfo registered for this ID ends the call here, including the
            // MBXID -1 placeholder stored after an empty resolution, so such a store is not sent
            // to the balancer again.
            if (mailboxInfo != null)
            {
                return mailboxInfo;
            }
            Logging.DebugMessage("Mailbox Info object was not yet created. ", Logging.MsgTypes.msgDebug, "InfoStores.GetMBXInfoEx");

            // Offline path, taken only when disconnected and caching is enabled; a cache miss does
            // not fail but falls through to the full resolution below.
            if ((GlobalStuff.mStatus.mConnectionStatus == GlobalStuff.ConnectionModes.Disconnected) && GlobalStuff.cacheUserInfo)
            {
                //Offine
                Logging.DebugMessage("OFFLINE: " + storeID, Logging.MsgTypes.msgDebug, "InfoStores.GetMBXInfoEx");
                mailboxInfo = GetUserInfoFromCache(storeID);

                if (mailboxInfo != null)
                {
                    // A hit is also registered in memory, so the next call returns at the early
                    // check above without reading the table again.
                    GlobalStuff.mMyInfoStores.AddMailboxInfo(storeID, mailboxInfo);
                    return mailboxInfo;
                }
            }

            // if above conditions fail then we have to resolve it manually
            // Determine the type of the information store:
            // PST, PublicStore or MailboxStore
            try
            {
                // The default mailbox is recognized by either of the two global IDs, and its user
                // data comes from the session's current user; any other store is resolved from the
                // store record and its owner.
                if (storeID == GlobalStuff.mMailboxStoreENTRYID || storeID == GlobalStuff.mPrimaryStoreAlternative)
                {
                    Logging.DebugMessage("Checking current user", Logging.MsgTypes.msgDebug,
                                          "InfoStores.GetMBXInfoEx");
                    isPublicFolder = false;
                    isPST = false;
                    personalInfo = new addressEntryInfo();
                    Logging.DebugMessage("Get Current user", Logging.MsgTypes.msgDebug, "InfoStores.GetMBXInfoEx");

                    // Each property below is read in its own try, so one unreadable property
                    // leaves only that field unset while the rest are still collected.
                    RDOAddressEntry currentUser = GlobalStuff.mRDOSession.CurrentUser;

                    try
                    {
                        personalInfo.EntryID = currentUser.EntryID;
                        Logging.DebugMessage("Current user ENTRYID: " + personalInfo.EntryID,
                                              Logging.MsgTypes.msgDebug, "InfoStores.GetMBXInfoEx");
                    }
                    catch (Exception ex)
                    {
                        Logging.DebugMessage("Error Current user ENTRYID:" + Logging.FormatError(ex),
                                              Logging.MsgTypes.msgError, "InfoStores.GetMBXInfoEx");
                    }

                    try
                    {
                        personalInfo.DisplayType = currentUser.DisplayType;
                        Logging.DebugMessage("Current user DISPLAY_TYPE: " + personalInfo.DisplayType,
                                              Logging.MsgTypes.msgDebug, "InfoStores.GetMBXInfoEx");
                    }
                    catch (Exception ex)
                    {
                        Logging.DebugMessage("Error Current user DISPLAY_TYPE:" + Logging.FormatError(ex),
                                              Logging.MsgTypes.msgError, "InfoStores.GetMBXInfoEx");
                    }

                    try
                    {
                        // Fields is indexed twice, once for the null test and once for the value;
                        // a null value leaves the field as it was.
                        if (currentUser.Fields[PR_DISPLAY_NAME] != null)
                        {
                            personalInfo.DisplayName =
                                currentUser.Fields[PR_DISPLAY_NAME].ToString();
                            Logging.DebugMessage("Current user DISPLAY_NAME:" + personalInfo.DisplayName,
                                                  Logging.MsgTypes.msgDebug, "InfoStores.GetMBXInfoEx");
                        }
                    }
                    catch (Exception ex)
                    {
                        Logging.DebugMessage("Error Current user DISPLAY_NAME:" + Logging.FormatError(ex),
                                              Logging.MsgTypes.msgError, "InfoStores.GetMBXInfoEx");
                    }

                    try
                    {
                        if (currentUser.Fields[PR_MHS_COMMON_NAME] != null)
                        {
                            personalInfo.CommonName =
                                currentUser.Fields[PR_MHS_COMMON_NAME].ToString();
                            Logging.DebugMessage("Current user MHS_COMMON_NAME:" + personalInfo.CommonName,
                                                  Logging.MsgTypes.msgDebug, "InfoStores.GetMBXInfoEx");
                        }
                    }
                    catch (Exception ex)
                    {
                        Logging.DebugMessage("Error Current user MHS_COMMON_NAME:" + Logging.FormatError(ex),
                                              Logging.MsgTypes.msgError, "InfoStores.GetMBXInfoEx");
                    }

                    try
                    {
                        if (personalInfo.CommonName == string.Empty)
                        {
                            personalInfo.CommonName = personalInfo.AccountName;
                            Logging.DebugMessage("Current user COMMON_NAME:" + personalInfo.CommonName,
                                                  Logging.MsgTypes.msgDebug, "InfoStores.GetMBXInfoEx");
                        }
                    }
                    catch (Exception ex)
                    {
                        Logging.DebugMessage("Error Current user COMMON_NAME:" + Logging.FormatError(ex),
                                              Logging.MsgTypes.msgError, "InfoStores.GetMBXInfoEx");
                    }

                    try
                    {
                        if (currentUser.Fields[PR_SMTP_ADDRESS] != null)
                        {
                            personalInfo.EmailAddress =
                                currentUser.Fields[PR_SMTP_ADDRESS].ToString();
                            Logging.DebugMessage("Current user EMAIL:" + personalInfo.EmailAddress,
                                                  Logging.MsgTypes.msgDebug, "InfoStores.GetMBXInfoEx");
                        }
                    }
                    catch (Exception ex)
                    {
                        Logging.DebugMessage("Error Current user EMAIL:" + Logging.FormatError(ex),
                                              Logging.MsgTypes.msgError, "InfoStores.GetMBXInfoEx");
                    }

                    try
                    {
                        if (currentUser.Fields[PR_ACCOUNT] != null)
                        {
                            personalInfo.AccountName =
                                currentUser.Fields[PR_ACCOUNT].ToString();
                            Logging.DebugMessage("Current user ACCOUNT:" + personalInfo.AccountName,
                                                  Logging.MsgTypes.msgDebug, "InfoStores.GetMBXInfoEx");
                        }
                    }
                    catch (Exception ex)
                    {
                        Logging.DebugMessage("Error Current user ACCOUNT:" + Logging.FormatError(ex),
                                              Logging.MsgTypes.msgError, "InfoStores.GetMBXInfoEx");
                    }

                    //Release RedemptionCurrentUser
                    currentUser = null;
                    Logging.DebugMessage("Current user properties loaded", Logging.MsgTypes.msgDebug,
                                          "InfoStores.GetMBXInfoEx");

                    // When the account name or email is still null or empty, all six fields are
                    // overwritten from the Outlook object model's current user. A failure part way
                    // keeps the values already assigned before it.
                    if ((personalInfo.AccountName == null) || (personalInfo.AccountName == "") ||
                        ((personalInfo.EmailAddress == null) || (personalInfo.EmailAddress == "")))
                    {

                        Logging.DebugMessage("RDOSession.CurrentUser reports empty email: " +
                                              personalInfo.AccountName + "|" + personalInfo.EmailAddress + "|" +
                                              personalInfo.DisplayName, Logging.MsgTypes.msgDebug,
                                              "InfoStores.GetMBXInfoEx");
                        try
                        {
                            // Outlook's DisplayType is an enum, hence the explicit cast to the
                            // integer field; the Name value fills display, common and account name
                            // alike.
                            personalInfo.EntryID = GlobalStuff.oApp.Session.CurrentUser.EntryID;
                            personalInfo.DisplayType = (Int32)GlobalStuff.oApp.Session.CurrentUser.DisplayType;
                            personalInfo.DisplayName = GlobalStuff.oApp.Session.CurrentUser.Name;
                            personalInfo.CommonName = GlobalStuff.oApp.Session.CurrentUser.Name;
                            personalInfo.EmailAddress = GlobalStuff.oApp.Session.CurrentUser.Address;
                            personalInfo.AccountName = GlobalStuff.oApp.Session.CurrentUser.Name;
                        }
                        catch (Exception ex)
                        {
                            Logging.DebugMessage("Error in Appliation.Session.CurrentUser:" + Logging.FormatError(ex),
                                                  Logging.MsgTypes.msgError, "InfoStores.GetMBXInfoEx");
                        }
                    }
                    // Second check after the Outlook fallback. If data is still missing, the
                    // display name is taken as an Exchange distinguished name, copied to the
                    // common name, and its last CN part becomes the display name.
                    if ((personalInfo.AccountName == null) || (personalInfo.AccountName == "") ||
                        ((personalInfo.EmailAddress == null) || (personalInfo.EmailAddress == "")))
                    {
                        Logging.DebugMessage(
                            "WARNING: Cannot extract data from RDOSession.CurrentUser! Using alternative solution",
                            Logging.MsgTypes.msgWarning, "InfoStores.GetMBXInfoEx");

                        //assume personalInfo.DisplayName = Exchange-Connection-string e.g.
                        //          /o=<organization>/ou=Exchange (FYDIBOHF23SPDLT)/cn=Recipients/cn=<name>
                        Logging.DebugMessage("MailboxDN = " + personalInfo.DisplayName, Logging.MsgTypes.msgDebug,
                                              "InfoStores.GetMBXInfoEx");
                        personalInfo.CommonName = personalInfo.DisplayName;
                        Logging.DebugMessage("MailboxDN = " + personalInfo.CommonName, Logging.MsgTypes.msgDebug,
                                              "InfoStores.GetMBXInfoEx");

                        // Upper-casing is used only for the search, and the substring is cut from
                        // the original, so the name keeps its case. Example:
                        // '/o=Org/ou=Site/cn=Recipients/cn=jdoe' gives DisplayName 'jdoe'. A null
                        // display name throws here and ends in the outer catch.
                        var strDisplayname = personalInfo.DisplayName;
                        strDisplayname = strDisplayname.ToUpperInvariant();

                        var pos = strDisplayname.LastIndexOf("/CN=");
                        // pos > 0 excludes a name that begins with '/CN='; such a name, or one
                        // without any '/CN=', is kept whole.
                        if (pos > 0)
                        {
                            strDisplayname = personalInfo.DisplayName;
                            strDisplayname = strDisplayname.Substring(pos + 4);
                            Logging.DebugMessage("Display name (parsed) = " + strDisplayname, Logging.MsgTypes.msgDebug,
                                                  "InfoStores.GetMBXInfoEx");
                            personalInfo.DisplayName = strDisplayname;
                        }

                        // Any field still empty is filled with 'UNKNOWN' so the query has values.
                        // The single-answer check below accepts any result when the email is
                        // 'UNKNOWN', because 'unknown' contains no 'cn=' and the second condition
                        // is false.
                        if ((personalInfo.AccountName == null) || (personalInfo.AccountName == ""))
                        {
                            personalInfo.AccountName = "UNKNOWN";
                        }
                        if ((personalInfo.EmailAddress == null) || (personalInfo.EmailAddress == ""))
                        {
                            personalInfo.EmailAddress = "UNKNOWN";
                        }
                        if ((personalInfo.DisplayName == null) || (personalInfo.DisplayName == ""))
                        {
                            personalInfo.DisplayName = "UNKNOWN";
                        }
                    }
                }
                else
                {
                    Logging.DebugMessage("Looking for STOREID: " + storeID, Logging.MsgTypes.msgDebug,
                                          "InfoStores.GetMBXInfoEx");

                    // Other stores are looked up through GetInfoStoreSafe, which may load the
                    // list, refresh it or open the store directly.
                    infoStore = GetInfoStoreSafe(storeID, "");

                    if (infoStore == null)
                    {
                        Logging.DebugMessage("Cannot find infostore in our list: ", Logging.MsgTypes.msgError,
                                              "InfoStores.GetMBXInfoEx");
                        return null;
                    }

                    if (!infoStore.IsSupportedStore())
                    {
                        Logging.DebugMessage(
                            "This type of information store is not supported by " + InternTxt.mProductName,
                            Logging.MsgTypes.msgError, "InfoStores.GetMBXInfoEx");
                        return null;
                    }

                    Logging.DebugMessage("AFTER CHECK STORE: " + storeID, Logging.MsgTypes.msgDebug,
                                          "InfoStores.GetMBXInfoEx");

                    // oops...the information store might be a public information store
                    // or it might be a PST store!
                    // for PSTs just get the information of the current user ( ex. OST store )

                    isPublicFolder = infoStore.IsPublic();
                    isPST = infoStore.IsPST();

                    // Public and PST stores reuse the mailbox info already resolved for the
                    // default mailbox. That entry must exist from an earlier call in the session;
                    // otherwise null is returned without trying to resolve the default mailbox
                    // now.
                    if (isPublicFolder || isPST)
                    {
                        Logging.DebugMessage("This store is public or PST ", Logging.MsgTypes.msgDebug,
                                              "InfoStores.GetMBXInfoEx");

                        mailboxInfo = GlobalStuff.mMyInfoStores.GetMailboxInfo(GlobalStuff.mMailboxStoreENTRYID);
                        if (mailboxInfo == null)
                        {
                            Logging.DebugMessage("The default mailbox info is not yet created?", Logging.MsgTypes.msgDebug,
                                                  "InfoStores.GetMBXInfoEx");
                            return null;
                        }

                        // Field-by-field copy, so the entry registered for this store is a
                        // separate object from the default mailbox's entry and can be replaced on
                        // its own.
                        mailboxInfo newMailboxInfo = new mailboxInfo();
                        newMailboxInfo.MBXID = mailboxInfo.MBXID;
                        newMailboxInfo.Alias = mailboxInfo.Alias;
                        newMailboxInfo.DisplayName = mailboxInfo.DisplayName;
                        newMailboxInfo.EmailAddress = mailboxInfo.EmailAddress;
                        newMailboxInfo.ExchangeServer = mailboxInfo.ExchangeServer;
                        newMailboxInfo.RDN = mailboxInfo.RDN;
                        newMailboxInfo.LocationID = mailboxInfo.LocationID;
                        GlobalStuff.mMyInfoStores.AddMailboxInfo(storeID, newMailboxInfo);
                        // The copy is also written to the offline table under this store's ID, so
                        // GetUserInfoFromCache finds it while disconnected.
                        CacheUserInfo(newMailboxInfo, storeID);
                        return newMailboxInfo;
                    }

                    // this is not a PST store
                    // Take the owner of the mailbox only if it is not a distribution list or a public mailbox

                    personalInfo = GetInfoStoreOwnersAddressEntryInfo(infoStore);
                    infoStore = null; // not needed
                    // GetInfoStoreOwnersAddressEntryInfo gives null for every store that is
                    // neither a primary nor a delegate Exchange mailbox, which ends resolution
                    // here.
                    if (personalInfo == null)
                    {
                        Logging.DebugMessage("Error getting information about info-store user!",
                                              Logging.MsgTypes.msgError, "InfoStores.GetMBXInfoEx");
                        return null;
                    }
                    useRedemptionCurrentUser = true;
                }
                {
                    // Set up the structure that contains the information about the mailbox user

                    Logging.DebugMessage("Set resolveInfo", Logging.MsgTypes.msgDebug, "InfoStores.GetMBXInfoEx");

                    // Build the query to be sent to the AddressResolver web service

                    resolveInfo = new resolveInfo();
                    // Only these four fields form the query; the EntryID and DisplayType collected
                    // above are not sent.
                    resolveInfo.CommonName = personalInfo.CommonName;
                    resolveInfo.EmailAddress = personalInfo.EmailAddress;
                    resolveInfo.AccountName = personalInfo.AccountName;
                    resolveInfo.DisplayName = personalInfo.DisplayName;
                }
                List<mailboxInfo> infoArray = null;
                Logging.DebugMessage("Try to resolve user " + personalInfo.EmailAddress, Logging.MsgTypes.msgDebug,
                                      "InfoStores.GetMBXInfoEx");


                // The balancer fills connectedServer and error_message through ref; error_message
                // is shown to the user when nothing is resolved and display_error is set.
                string error_message = "";
                WebConnectionParameters connectedServer = null;
                // The default mailbox always goes to the balancer. Other stores go only when
                // additional mailboxes are supported; otherwise infoArray stays null and the MBXID
                // -1 placeholder path below is taken.
                if ((!useRedemptionCurrentUser) || GlobalStuff.supportAdditionalMailbox)
                {
                    // do the resolution through the AddressResolver balancer
                    // Even if we have a constant PST store we always have to
                    // get the Exchange connection string! (e.g. CN=recipients/CN=...)
                    infoArray = GlobalStuff.mBalancer.ResolveUserEx(resolveInfo, ref connectedServer, ref error_message);
                }

                // Take anyway the connection parameter for the Offline / Additional mailbox check.
                // Otherwise there would not be the right connection when mail is being sent
                // e.g. for sharedMailbox scenarios.
                if (!useRedemptionCurrentUser  && (connectedServer != null))
                    GlobalStuff.mConnectedServer = connectedServer;               

                mailboxInfo mboxInfo;
                // With no answer, a placeholder with MBXID -1 is registered. Because mboxInfo is
                // not null, it is also registered again, written to the offline table and returned
                // below, so callers receive an object with MBXID -1 instead of null.
                if (infoArray == null)
                {
                    Logging.DebugMessage("WARNING: No mailbox info was found! Using MBXID = -1",
                                          Logging.MsgTypes.msgWarning, "InfoStores.GetMBXInfoEx");
                    mailboxInfo = null;
                    mboxInfo = new mailboxInfo();
                    mboxInfo.MBXID = -1;
                    GlobalStuff.mMyInfoStores.AddMailboxInfo(storeID, mboxInfo);
                    if (display_error)
                    {
                        Misc.ShowError(InternTxt.txtErrorResolvingUser,
                                       InternTxt.txtErrorResolvingInfo, error_message,
                                       TelveZa.Properties.Resources.error);
                    }
                }
                else
                {
                    String nomatch = null;
                    // A single answer is accepted only when it matches the query, ignoring case.
                    // The alias is compared when the query email contains 'cn=' (a
                    // distinguished-name style address); otherwise the email itself is compared.
                    if (infoArray.Count == 1)
                    {
                        Logging.DebugMessage("Mailbox info was found", Logging.MsgTypes.msgDebug,
                                              "InfoStores.GetMBXInfoEx");
                        mboxInfo = new mailboxInfo();

                        bool isValidMBX = true;
                        // Example: '/o=Org/cn=Recipients/cn=JDoe' is lower-cased and cut after the
                        // last 'cn=' into 'jdoe', which must equal the result's alias ignoring
                        // case unless the email is 'UNKNOWN'.
                        if (resolveInfo.EmailAddress.ToLower().LastIndexOf("cn=") != -1)
                        {
                            nomatch = resolveInfo.EmailAddress.ToLower().Substring(resolveInfo.EmailAddress.ToLower().LastIndexOf("cn=") + 3);
                            if (
                                (string.Compare(nomatch, infoArray[0].Alias,
                                                StringComparison.InvariantCultureIgnoreCase) != 0) &&
                                (string.Compare(resolveInfo.EmailAddress, "UNKNOWN",
                                                StringComparison.InvariantCultureIgnoreCase) != 0))
                            {
                                isValidMBX = false;
                            }
                        }
                        else
                        {
                            if ((string.Compare(resolveInfo.EmailAddress, infoArray[0].EmailAddress,                                                
                                                StringComparison.InvariantCultureIgnoreCase) != 0) &&
                                (string.Compare(resolveInfo.EmailAddress, "UNKNOWN",
                                                StringComparison.InvariantCultureIgnoreCase) != 0))
                            {
                                isValidMBX = false;
                            }
                        }

                        // A mismatch returns null with nothing stored and no dialog, so the next
                        // call for this store asks the balancer again.
                        if (!isValidMBX)
                        {
                            Logging.DebugMessage(
                                "The e-mail addresses do not match [" + resolveInfo.EmailAddress + "] [" +
                                infoArray[0].EmailAddress + "]", Logging.MsgTypes.msgError, "InfoStores.GetMBXInfoEx");
                            mboxInfo = null;
                        }
                        else
                        {
                            // The answer's fields are copied into a new object instead of keeping
                            // the balancer's list item.
                            Logging.DebugMessage("mbxInfo - RDN: " + infoArray[0].RDN, 
                                Logging.MsgTypes.msgDebug, "InfoStores.GetMBXInfoEx");
                            mboxInfo.RDN = infoArray[0].RDN;
                            Logging.DebugMessage("mbxInfo - EMAILADDRESS: " + infoArray[0].EmailAddress,
                                Logging.MsgTypes.msgDebug, "InfoStores.GetMBXInfoEx");
                            mboxInfo.EmailAddress = infoArray[0].EmailAddress;
                            Logging.DebugMessage("mbxInfo - ALIAS: " + infoArray[0].Alias,
                                Logging.MsgTypes.msgDebug, "InfoStores.GetMBXInfoEx");
                            mboxInfo.Alias = infoArray[0].Alias;
                            Logging.DebugMessage("mbxInfo - DISPLAYNAME: " + infoArray[0].DisplayName,
                                Logging.MsgTypes.msgDebug, "InfoStores.GetMBXInfoEx");
                            mboxInfo.DisplayName = infoArray[0].DisplayName;
                            Logging.DebugMessage("mbxInfo - MBXID: " + infoArray[0].MBXID,
                                Logging.MsgTypes.msgDebug, "InfoStores.GetMBXInfoEx");
                            mboxInfo.MBXID = infoArray[0].MBXID;
                            Logging.DebugMessage("mbxInfo - EXCHANGESERVER: " + infoArray[0].ExchangeServer,
                                Logging.MsgTypes.msgDebug, "InfoStores.GetMBXInfoEx");
                            mboxInfo.ExchangeServer = infoArray[0].ExchangeServer;
                            Logging.DebugMessage("mbxInfo - LOCATIONID: " + infoArray[0].LocationID,
                                Logging.MsgTypes.msgDebug, "InfoStores.GetMBXInfoEx");
                            mboxInfo.LocationID = infoArray[0].LocationID;
                        }
                    }
                    else
                    {
                        // With several answers, the first whose RDN equals the query's account or
                        // common name, or whose email or display name equals the query's, wins.
                        // These comparisons are exact and case-sensitive, unlike the single-answer
                        // check.
                        Logging.DebugMessage("Conflict resolving mailbox info!!!", Logging.MsgTypes.msgError,
                                                  "InfoStores.GetMBXInfoEx");
                        mboxInfo = null;

                        // try to choos the correct one if there are more

                        for (int idx = 0; idx < infoArray.Count; idx++)
                        {
                            if ((infoArray[idx].RDN == resolveInfo.AccountName) ||
                                (infoArray[idx].RDN == resolveInfo.CommonName) ||
                                (infoArray[idx].EmailAddress == resolveInfo.EmailAddress) ||
                                (infoArray[idx].DisplayName == resolveInfo.DisplayName))
                            {
                                mboxInfo = new mailboxInfo();
                                mboxInfo.RDN = infoArray[idx].RDN;
                                mboxInfo.EmailAddress = infoArray[idx].EmailAddress;
                                mboxInfo.Alias = infoArray[idx].Alias;
                                mboxInfo.DisplayName = infoArray[idx].DisplayName;
                                mboxInfo.MBXID = infoArray[idx].MBXID;
                                mboxInfo.ExchangeServer = infoArray[idx].ExchangeServer;
                                mboxInfo.LocationID = infoArray[idx].LocationID;
                                break;
                            }
                        }
                        
                        // No candidate matched: null is returned and nothing is stored. The
                        // conflict dialog, listing the four query values, appears only when
                        // display_error is set.
                        if (mboxInfo == null)
                        {
                            if (display_error)
                            {
                                Misc.ShowError(InternTxt.txtConflictResolvingUser,
                                               InternTxt.InText(InternTxt.txtErrorResolvingInfo, resolveInfo.DisplayName,
                                                                 resolveInfo.CommonName, resolveInfo.EmailAddress,
                                                                 resolveInfo.AccountName, ""),
                                               InternTxt.txtPleaseContactAdmin,
                                               TelveZa.Properties.Resources.error);
                            }
                        }
                    }
                }

                // Now we have the mailbox information about the mailbox
                // add it to the collection tied to the information store

                if (mboxInfo != null)
                {
                    // Successful results go to both the in-memory collection and the offline
                    // table, under the same store ID that the early checks search.
                    GlobalStuff.mMyInfoStores.AddMailboxInfo(storeID, mboxInfo);
                    CacheUserInfo(mboxInfo, storeID);
                    Logging.DebugMessage("Resolved information stored", Logging.MsgTypes.msgDebug,
                                          "InfoStores.GetMBXInfoEx");
                }

                return mboxInfo;
            }
            catch (Exception ex)
            {
                // Any exception, for example from the balancer, the casts or the name parsing,
                // gives null with only the message logged and no dialog.
                Logging.DebugMessage("Error = " + ex.Message, Logging.MsgTypes.msgError, "InfoStores.GetMBXInfoEx");
                return null;
            }
        }

        /// <summary>
        /// Finds the first offline-table row whose STOREID column equals store_id and builds a
        /// mailboxInfo from its columns, read right after the successful FindFirst without passing
        /// pos. MBXID and LOCATIONID go through Convert.ToInt32, so non-numeric text throws to the
        /// caller.
        /// </summary>
        private static mailboxInfo GetUserInfoFromCache(string store_id)
        {
            if (OFT.mOfflineUserInfo != null)
            {
                int pos = OFT.mOfflineUserInfo.FindFirst("STOREID",store_id);
                if (pos >= 0)
                {
                    return new mailboxInfo() { MBXID = Convert.ToInt32(OFT.mOfflineUserInfo.GetColumnValue("MBXID")), 
                                                   LocationID = Convert.ToInt32(OFT.mOfflineUserInfo.GetColumnValue("LOCATIONID")),                                                
                                                       Alias = OFT.mOfflineUserInfo.GetColumnValue("ALIAS"),
                                                        DisplayName = OFT.mOfflineUserInfo.GetColumnValue("NAME"),
                                                         EmailAddress = OFT.mOfflineUserInfo.GetColumnValue("EMAIL"),
                                                          RDN = OFT.mOfflineUserInfo.GetColumnValue("RDN"),
                                                              ExchangeServer = OFT.mOfflineUserInfo.GetColumnValue("XSERVER")
                    };                        
                }
                else
                    return null;
            }
            else
                return null;
        }

        /// <summary>
        /// Replaces this store's row in the offline table: a row found by STOREID is deleted first,
        /// then one delimited line is inserted. Nothing happens when the table or mbxInfo is null.
        /// </summary>
        public static void CacheUserInfo(mailboxInfo mbxInfo, string storeID)
        {
            if ((OFT.mOfflineUserInfo != null)  && (mbxInfo != null))
            {
                int pos = OFT.mOfflineUserInfo.FindFirst("STOREID",storeID);
                if (pos >= 0)
                {
                    OFT.mOfflineUserInfo.DeleteCurrentItem();
                }

                // The line order is store ID, MBXID, RDN, display name, email, alias, Exchange
                // server, location ID, joined by the table's own delimiter; GetUserInfoFromCache
                // reads these values back by column name.
                string val = storeID + OFT.mOfflineUserInfo.Delimiter + mbxInfo.MBXID + OFT.mOfflineUserInfo.Delimiter + mbxInfo.RDN + OFT.mOfflineUserInfo.Delimiter + mbxInfo.DisplayName
                    + OFT.mOfflineUserInfo.Delimiter + mbxInfo.EmailAddress + OFT.mOfflineUserInfo.Delimiter + mbxInfo.Alias + OFT.mOfflineUserInfo.Delimiter + mbxInfo.ExchangeServer
                    + OFT.mOfflineUserInfo.Delimiter + mbxInfo.LocationID;
                OFT.mOfflineUserInfo.Insert(val);
                Logging.DebugMessage("Entry was added to cache", Logging.MsgTypes.msgDebug, "InfoStores.CacheUserInfo");
            }
        }

        /// <summary>
        /// Resolves information about the information store and the user pointed at the IRDOStore pointer
        /// </summary>
        /// <param name="infoStore"></param>
        /// <returns></returns>
        public static addressEntryInfo GetInfoStoreOwnersAddressEntryInfo(CInfoStore infoStore)
        {
            // Only primary and delegate Exchange mailboxes give a result, and every other kind
            // returns null. infoStore must not be null, because its DisplayName is read for the
            // log first.
            Logging.DebugMessage(
                " - InfoStore DisplayName = " + infoStore.DisplayName + " " + infoStore.StoreType,
                Logging.MsgTypes.msgDebug, "InfoStores.GetInfoStoreOwnersAddressEntryInfo");

            if (infoStore.StoreType == TxStoreKind.skPrimaryExchangeMailbox || infoStore.StoreType == TxStoreKind.skDelegateExchangeMailbox)
            {
                var personalInfo = new addressEntryInfo();
                // The store is reopened by entry ID and cast to an Exchange mailbox store; if the
                // returned object does not support that interface, the cast throws to the caller.
                var exchangeStore = (RDOExchangeMailboxStore) GlobalStuff.mRDOSession.GetStoreFromID(infoStore.ID, null);

                var o2 = exchangeStore.Owner;

                // Without an owner, the cut store name serves as display, account and common name,
                // with an empty email and DisplayType -1. Example: a store named 'Mailbox - Sales'
                // gives 'Sales'.
                if (o2 == null)
                {
                    personalInfo.DisplayType = -1;
                    personalInfo.EntryID = "";
                    personalInfo.DisplayName = CutDisplayName(infoStore.DisplayName);
                    personalInfo.AccountName = personalInfo.DisplayName;
                    personalInfo.EmailAddress = "";
                    personalInfo.CommonName = personalInfo.DisplayName;
                    Logging.DebugMessage("This store is a delegate store. " + personalInfo.DisplayName,
                                          Logging.MsgTypes.msgDebug,
                                          "InfoStores.GetInfoStoreOwnersAddressEntryInfo");
                }
                else
                {
                    // The owner's properties are read without the per-field try blocks used for
                    // the current user, so a failing read propagates to GetMBXInfoEx's catch.
                    personalInfo.DisplayType = o2.DisplayType;
                    personalInfo.EntryID = o2.EntryID;
                    personalInfo.DisplayName = o2.Fields[PR_DISPLAY_NAME].ToString();
                    personalInfo.AccountName = o2.Fields[PR_MHS_COMMON_NAME].ToString();
                    personalInfo.EmailAddress = o2.Fields[PR_SMTP_ADDRESS].ToString();

                    personalInfo.CommonName = o2.Fields[PR_ACCOUNT].ToString();

                    Logging.DebugMessage("This store is a delegate store. " + personalInfo.DisplayName,
                                          Logging.MsgTypes.msgDebug,
                                          "InfoStores.GetInfoStoreOwnersAddressEntryInfo");
                }
                o2 = null;
                exchangeStore = null;
                return personalInfo;
            }

            return null;
        }

        /// <summary>
        /// Reduces the store name to the trimmed part after the first "-" sign
        /// </summary>
        /// <param name="strStoreName">Input: DisplayName eines Stores</param>
        /// <returns></returns>
        private static string CutDisplayName(string strStoreName)
        {
            // Only the first '-' splits, and pos > 0 returns a name with no '-' or a leading '-'
            // unchanged. Example: in 'Mailbox - Sales' the '-' sits at 8, and the rest ' Sales'
            // trims to 'Sales'; 'A - B - C' gives 'B - C'.
            string strName;
            int pos = strStoreName.IndexOf("-");
            //Exchange rules the db store name template, and the information is
            // the part after the "-" sign. I use this to retain the name. 
            if (pos > 0)
            {
                strName = strStoreName.Substring(pos + 1);
                strName = strName.Trim();
            }
            else
            {
                strName = strStoreName;
            }

            return strName;
        }

        /// <summary>
        /// Lookup with fallbacks in this order: load the list if it is absent, then refresh it and
        /// retry. For the alternative primary ID, it retries under the current default mailbox ID.
        /// Last, it opens the store directly and adds it. Returns null only when an exception is
        /// caught.
        /// </summary>
        public static CInfoStore GetInfoStoreSafe(string storeID, string displayName)
        {
            try
            {
                if (GlobalStuff.mMyInfoStores == null) GlobalStuff.mMyInfoStores = LoadInfostores();

                // Search if we have found the information store in our list
                var result = GlobalStuff.mMyInfoStores.GetInfoStore(storeID, displayName);
                // A miss may just mean a store was added after loading, so the list is refreshed
                // once and the lookup repeated.
                if (result == null)
                {
                    // new stores may have been added, refresh store list
                    RefreshInfoStores();
                    result = GlobalStuff.mMyInfoStores.GetInfoStore(storeID, displayName);
                }

                // default mailbox entryid was \x00 before FEATURE#6664, so the old mailboxentryid will be found in the alternate entryid
                if (result == null && storeID == GlobalStuff.mPrimaryStoreAlternative)
                    result = GlobalStuff.mMyInfoStores.GetInfoStore(GlobalStuff.mMailboxStoreENTRYID, displayName);

                // Last resort, needed because the refresh itself can fail: the store is opened by
                // ID, and a null store object is turned into an exception so the catch logs it and
                // returns null.
                if (result == null)
                {
                    // Auch RefreshInfoStores kann Fail sein, daher ist ein 
                    // einmaliges Lesen dieses Stores notwendig

                    result = new CInfoStore();
                    RDOStore oStore = GlobalStuff.mRDOSession.GetStoreFromID(storeID, 16);
                    if (oStore == null)
                    {
                        throw new Exception("Could not find info store object");
                    }
                    result.DisplayName = oStore.Name;
                    result.ID = oStore.EntryID;
                    result.StoreType = oStore.StoreKind;
                    // The record is added under the entry ID the store object reports, so a later
                    // lookup by that ID finds it without reopening the store.
                    GlobalStuff.mMyInfoStores.AddInfoStore(result.ID, result);
                }

                if (result == null)
                {
                    // create dummy store for other failures
                    result = new CInfoStore();
                }

                return result;
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Cannot find InfoStore with ID " + storeID + " " + Logging.FormatError(ex),
                                      Logging.MsgTypes.msgError, "InfoStores.GetInfoStoreSafe");
                return null;
            }
        }

        /// <summary>
        /// In case the menu is reloaded on the fly, we can determine if there are new stores (PST) and loads 
        /// their information only to not overhead the program start
        /// </summary>
        public static void RefreshInfoStores()
        {
            // Adds only stores whose entry ID is not yet listed; existing records and their cached
            // mailbox info are kept, and stores gone from the session stay listed. The list must
            // already be loaded, and a failing store aborts the whole refresh.
            CInfoStore objInfoStore;
            foreach (RDOStore o in GlobalStuff.mRDOSession.Stores)
            {
                if (!GlobalStuff.mMyInfoStores.Exist(o.EntryID))
                {
                    objInfoStore = new CInfoStore();
                    objInfoStore.ID = o.EntryID;
                    objInfoStore.DisplayName = o.Name;
                    objInfoStore.StoreType = o.StoreKind;
                    // A failed add is only logged; the store then stays missing until the next
                    // refresh or a direct open in GetInfoStoreSafe.
                    if (!GlobalStuff.mMyInfoStores.AddInfoStore(o.EntryID, objInfoStore))
                    {
                        Logging.DebugMessage("Cannot add Infostore to the collection", Logging.MsgTypes.msgError,
                                              "InfoStores.RefreshInfostores");
                    }
                    objInfoStore = null;
                }
            }
        }

        /// <summary>
        /// Returns the mailbox information of the information store, resolving it if it is not yet known.
        /// </summary>
        /// <param name="storeID"></param>
        /// <param name="displayName"></param>
        /// <returns></returns>
        public static mailboxInfo FindMBXInfo(string storeID, string displayName)
        {
            // Uses the mbxInfo memo on the store record first, then calls GetMBXInfoEx without an
            // error dialog. Whatever comes back is memoized, including a -1 placeholder; a null
            // result is stored too, which leaves the memo empty so the next call resolves again.
            try
            {
                Logging.DebugMessage("Entered", Logging.MsgTypes.msgDebug, "InfoStores.FindMBXInfo");

                if (GlobalStuff.mMyInfoStores == null) GlobalStuff.mMyInfoStores = LoadInfostores();

                // Search if we have found the information store in our list
                var iStore = GetInfoStoreSafe(storeID, displayName);

                // If GetInfoStoreSafe returned null, this line throws, and the catch turns it into
                // a null result.
                var result = iStore.mbxInfo;

                // Check if we have already resolved mailbox info for this store.
                // If yes, just return a copy of the information stored
                if (result == null)
                {
                    result = GetMBXInfoEx(storeID, false);
                    iStore.mbxInfo = result;
                }
                return result;
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Error in function:" + Logging.FormatError(ex), Logging.MsgTypes.msgError,
                                      "InfoStores.FindMBXInfo");
                return null;
            }
        }

        /// <summary>
        /// Returns the name of the top-level folder or store above a given folder. The Outlook
        /// folder is used when present, and the Redemption folder only when f is null. An empty
        /// string comes back when both are null or on any error.
        /// </summary>
        public static string GetMailBoxDisplayName(MAPIFolder f, RDOFolder rf)
        {

            RDOStore rStore = null;
            try
            {
                string strMBX = "";
                if (f != null) 
                {  // Outlook Branch

                    // Climbs one level per pass and stops once the next parent is no longer a
                    // folder, leaving f on the store's top folder. At least one climb always
                    // happens, so for a top folder itself the cast fails and the catch returns an
                    // empty string.
                    do
                    {
                        Misc.EncodeFolderName(f.Name);
                        //Outlook: If there are more than one mailbox, we get the parent folder of the mailbox (which equals it's name) 
                        // unless we address the PST file store, but its store name is same as the mailbox owner.
                        // We may use this _working_ mechanism to retrieve the top folders display name.
                        f = (MAPIFolder)f.Parent;
                    } while (f.Parent is MAPIFolder);


                    // use encoded Folder name
                    strMBX = Misc.EncodeFolderName(f.Name);
                }
                else if (rf != null) 
                { // Redemption or OutlookIMAIL
                    // Same climb for a Redemption folder: it stops when reading the grandparent
                    // throws or gives null, so rf ends on a folder whose parent is the root.
                    do
                    {
                        Misc.EncodeFolderName(rf.Name);
                        rf = rf.Parent;
                        try
                        {
                            var test = rf.Parent.Parent;
                        }
                        catch
                        {
                            break;
                        }
                    } while (rf.Parent.Parent != null);
                    // In this branch the store's name is returned, not the folder's, and it is not
                    // passed through EncodeFolderName as in the Outlook branch.
                    if (rf.Store != null)
                    {
                        rStore = rf.Store;
                        strMBX = rStore.Name;
                    }
                }
                return strMBX;
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Error in function:" + Logging.FormatError(ex),
                    Logging.MsgTypes.msgError, "InfoStores.GetMailBoxDisplayName");
                return "";
            }
            finally
            {
                f = null;
                rf = null;
                rStore = null;
            }
        }
    }
}
