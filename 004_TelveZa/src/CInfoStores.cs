/*
 * Keeps known message stores keyed by store entry ID, plus a separate table of mailbox details
 * keyed by store ID. Lookups try the exact key first, then fall back to the Redemption session's
 * CompareEntryIDs, because two different ID strings can name the same store. A store found that
 * way, or by display name, is cloned under the new ID and registered through the global store
 * collection, so the next lookup hits the key directly. The search and add methods catch their own
 * exceptions, log them and return false or null.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace TelveZa
{
    internal class CInfoStores
    {
        /// <summary>
        /// Maps a store entry ID to its store; after GetInfoStore's fallbacks, several keys can
        /// point to clones of one store.
        /// </summary>
        private IDictionary<string, CInfoStore> mInfoStores;
        /// <summary>
        /// Non-generic table from store ID to mailboxInfo; values are cast back on read.
        /// </summary>
        private Hashtable mMailboxInfos;

        public CInfoStores()
        {
            mInfoStores = new Dictionary<string, CInfoStore>();
            mMailboxInfos = new Hashtable();
        }

        ~CInfoStores()
        {
            mInfoStores = null;
            mMailboxInfos = null;
        }

        public bool AddInfoStore(string storeID, CInfoStore infoStore)
        {
            try
            {
                if (mInfoStores == null)
                {
                    mInfoStores = new Dictionary<string, CInfoStore>();
                }
                // The check matches key and value together. The exact pair again is skipped and
                // still returns true. The same ID with a different store object reaches Add, which
                // throws, so the method returns false.
                if (!mInfoStores.Contains(new KeyValuePair<string, CInfoStore>(storeID, infoStore)))
                {
                    mInfoStores.Add(storeID, infoStore);

                    Logging.DebugMessage("infostore {" + infoStore.DisplayName + "} was  added  to the collection.", Logging.MsgTypes.msgDebug, "CInfoStores.Add");
                    Logging.DebugMessage("StoreID >> " + storeID, Logging.MsgTypes.msgDebug, "CInfoStores.Add");
                }

                return true;
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Failed to add infostore to the collection: " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "CInfoStores.Add");
                return false;
            }
        }

        public CInfoStore GetInfoStore(string sID, string displayName)
        {
            try
            {
                CInfoStore infoStore = new CInfoStore();
                // Exact key hit; a null sID throws here and ends in the catch, returning null.
                if (mInfoStores.TryGetValue(sID, out infoStore))
                {
                    return infoStore;
                }
                else
                {
                    foreach (var pair in mInfoStores)
                    {
                        // CompareEntryIDs treats differently encoded IDs of the same store as
                        // equal, so a store registered under one form is found under another; the
                        // first equivalent entry in dictionary order wins.
                        if (GlobalStuff.mRDOSession.CompareEntryIDs(pair.Value.ID, sID) && !mInfoStores.ContainsKey(sID))
                        {
                            var store = new CInfoStore();
                            store.ID = sID;
                            store.StoreType = pair.Value.StoreType;
                            store.DisplayName = pair.Value.DisplayName;
                            store.mbxInfo = pair.Value.mbxInfo;
                            // Registering the clone under sID lets the next call succeed on the
                            // TryGetValue path; returning at once means enumeration never resumes
                            // after the collection may have changed.
                            GlobalStuff.mMyInfoStores.AddInfoStore(sID, store);
                            return store;
                        }
                    }
                    // Last resort: a case-insensitive display-name match, e.g. "Mailbox - Sales"
                    // matches "mailbox - sales"; this step is skipped when no name is given.
                    if (!string.IsNullOrEmpty(displayName))
                    {
                        foreach (var pair in mInfoStores)
                        {
                            if (string.Compare(pair.Value.DisplayName, displayName, true) == 0 && !mInfoStores.ContainsKey(sID))
                            {
                                var store = new CInfoStore();
                                store.ID = sID;
                                store.StoreType = pair.Value.StoreType;
                                store.DisplayName = pair.Value.DisplayName;
                                store.mbxInfo = pair.Value.mbxInfo;
                                GlobalStuff.mMyInfoStores.AddInfoStore(sID, store);
                                return store;
                            }
                        }
                    }
                    Logging.DebugMessage("Cannot find infostore. (storeId: " + sID + ")", Logging.MsgTypes.msgDebug, "CInfoStores.GetInfoStore");
                    return null;
                }
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Cannot find infostore: " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "CInfoStores.GetInfoStore");
                return null;
            }
        }

        public IDictionary<string, CInfoStore> InfoStoresColl()
        {
            return mInfoStores;
        }

        public CInfoStore FindPublicInfoStore()
        {
            try
            {
                // Returns the first store whose kind is public folders, in dictionary enumeration
                // order; returns null when there is none or the collection is null.
                if (mInfoStores == null) return null;
                foreach (var pair in mInfoStores)
                {
                    var infoStore = pair.Value;
                    if (infoStore.StoreType == Redemption.TxStoreKind.skPublicFolders)
                    {
                        return infoStore;
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Cannot find public information store: " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "CInfoStores.FindPublicInfoStore");
                return null;
            }
        }

        public mailboxInfo GetMailboxInfo(string sID)
        {
            try
            {
                // Hashtable's indexer yields null for a missing key, so an unknown ID returns null
                // without an exception; only a null ID throws and is caught.
                return (mailboxInfo)mMailboxInfos[sID];
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Cannot find mailbox info: " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "CInfoStores.GetMailboxInfo");
                return null;
            }
        }

        public bool AddMailboxInfo(string storeID, mailboxInfo mbxInfo)
        {
            try
            {
                if (mMailboxInfos == null)
                {
                    mMailboxInfos = new Hashtable();
                }
                // Duplicates are found by comparing each stored EntryID with the new key through
                // CompareEntryIDs, so an equivalent ID in another encoding counts as present; the
                // call then reports true without replacing the entry.
                foreach (mailboxInfo e in mMailboxInfos.Values)
                {
                    if (GlobalStuff.mRDOSession.CompareEntryIDs(e.EntryID, storeID))
                    {
                        Logging.DebugMessage("Mailbox info is already in the collection: " + storeID + " : " + mbxInfo.MBXID, Logging.MsgTypes.msgDebug, "CInfoStores.AddMailboxInfo");
                        return true;
                    }
                }
                // Hashtable.Add throws if this exact key is already present, and the catch reports
                // that as false.
                mMailboxInfos.Add(storeID, mbxInfo);
                return true;
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Failed to add mailboxInfo to the collection: " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "CInfoStores.AddMailboxInfo");
                return false;
            }
        }

        public bool Exist(string storeID)
        {
            try
            {
                // Tests equivalence rather than the exact key, so it can find a store that
                // GetInfoStore reaches only through its fallback; a null collection throws and
                // gives false.
                foreach (var pair in mInfoStores)
                {
                    if (GlobalStuff.mRDOSession.CompareEntryIDs(pair.Value.ID, storeID))
                    {
                        return true;
                    }
                }

                return false;
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Error in function: " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "CInfoStores.IsIn");
                return false;
            }
        }
    }
}
