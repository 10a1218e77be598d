using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Net;
using System.Collections;

using Outlook = Microsoft.Office.Interop.Outlook;
using Redemption;
using TelveZa.Classes;

namespace TelveZa
{
    static class Connect
    {
        public static CXExplorer mActiveExp;

        static string mConnectAllObjectsErrorMessage;

        public static void Reconnect()
        {
            // This reads the status object from the previous connection, before it is replaced
            // below. A totally disabled add-in keeps its old status and its explorer is not
            // reconfigured.
            if (GlobalStuff.mStatus.mTotalDisabled)
            {
                return;
            }

            // A fresh status object resets the mode and connection state, so every reconnect
            // starts from defaults.
            GlobalStuff.mStatus = new AddinStatus();

            if (mActiveExp == null)
            {
                mActiveExp = new CXExplorer(GlobalStuff.ActiveExplorer);

                if (GlobalStuff.CXExplorers == null)
                {
                    GlobalStuff.CXExplorers = new List<CXExplorer>();
                }

                if (!GlobalStuff.CXExplorers.Contains(mActiveExp))
                {
                    GlobalStuff.CXExplorers.Add(mActiveExp);
                }
            }
            mActiveExp.mbActivated = true;
            // A reconnect keeps the toolbar shown. FirstConnect sets this to false instead so that
            // the first selection change runs the startup handling.
            mActiveExp.gToolbarWasVisible = true; // True beacuse it was a reconnect. The select Change event will reset that property.

            // Silent mode means ConnectAllObjects logs its failures but shows no dialog.
            int Result = ConnectAllObjects(true); // Try to connect to Exchange.
            // When the add-in is disabled for the user, no mode is set here. The explorer is still
            // configured with whatever mode the status holds.
            if (!GlobalStuff.mStatus.mDisabledForUser)
            {
                // 1 means the mail session or mailbox store could not be opened. The add-in is
                // then hidden, not put offline.
                if (Result == 1)
                {
                    GlobalStuff.mConnectionErrorMessage = mConnectAllObjectsErrorMessage;
                    GlobalStuff.mStatus.ChangeAddinMode(GlobalStuff.AddinModes.Hidden);

                    Logging.DebugMessage("= Addin is hidden.", Logging.MsgTypes.msgWarning, "Connect.Reconnect");
                    Logging.DebugMessage("==================================================================================", Logging.MsgTypes.msgInformation, "Connect.Reconnect");
                }
                else
                {
                    // The server is contacted only while Outlook is online. Any other state
                    // leaves the add-in Offline without a server call.
                    if (GlobalStuff.mStatus.mConnectionStatus == GlobalStuff.ConnectionModes.Online)
                    {
                        Result = ConnectToExchangePAM();

                        // Code 3 also forces the state back to Disconnected. Code 1 keeps the
                        // state as it is, as ConnectToExchangePAM documents for a missing mailbox.
                        if (Result == 3)
                        {
                            if (GlobalStuff.mArchiveServer != null && !string.IsNullOrEmpty(GlobalStuff.mArchiveServer.ServerName))
                            {
                                // Cannot connect to server that is specified in registry/cfg as server URL.
                                GlobalStuff.mConnectionErrorMessage = InternTxt.InternationalizeValue("364") + " [" + GlobalStuff.mArchiveServer.ServerName + "]";
                            }
                            else
                            {
                                // Generic message.
                                GlobalStuff.mConnectionErrorMessage = InternTxt.InternationalizeValue("364");
                            }
                            // mConnectToEPAMErrorMessage is cleared at the start of
                            // ConnectToExchangePAM, so it holds only this attempt's detail.
                            GlobalStuff.mConnectionErrorMessage = GlobalStuff.mConnectionErrorMessage + " " + "\r\n" + GlobalStuff.mConnectToEPAMErrorMessage;

                            Logging.DebugMessage(GlobalStuff.mConnectionErrorMessage, Logging.MsgTypes.msgError, "Connect.Reconnect");
                            GlobalStuff.mStatus.ChangeAddinMode(GlobalStuff.AddinModes.Offline);
                            GlobalStuff.mStatus.mConnectionStatus = GlobalStuff.ConnectionModes.Disconnected;
                        }
                        else if (Result != 0)
                        {
                            if (GlobalStuff.mArchiveServer != null && !string.IsNullOrEmpty(GlobalStuff.mArchiveServer.ServerName))
                            {
                                // Cannot connect to server that is specified in registry/cfg as server URL.
                                GlobalStuff.mConnectionErrorMessage = InternTxt.InternationalizeValue("364") + " [" + GlobalStuff.mArchiveServer.ServerName + "]";
                            }
                            else
                            {
                                // Generic message.
                                GlobalStuff.mConnectionErrorMessage = InternTxt.InternationalizeValue("364");
                            }
                            GlobalStuff.mConnectionErrorMessage = GlobalStuff.mConnectionErrorMessage + " " + "\r\n" + GlobalStuff.mConnectToEPAMErrorMessage;

                            Logging.DebugMessage(GlobalStuff.mConnectionErrorMessage, Logging.MsgTypes.msgError, "Connect.Reconnect");
                            GlobalStuff.mStatus.ChangeAddinMode(GlobalStuff.AddinModes.Offline);
                        }
                        else
                        {
                            GlobalStuff.mStatus.ChangeAddinMode(GlobalStuff.AddinModes.Normal);
                        }
                    }
                    else
                    {
                        GlobalStuff.mStatus.ChangeAddinMode(GlobalStuff.AddinModes.Offline);
                    }

                    Logging.DebugMessage("= Addin reconnected.", Logging.MsgTypes.msgInformation, "Connect.Reconnect");
                }
            }

            // This runs on every path that gets past the first check, including the hidden and
            // disabled-for-user cases.
            mActiveExp.ConfigureExplorer(GlobalStuff.mStatus.mAddinMode);
        }

        public static void FirstConnect()
        {
            GlobalStuff.mStatus = new AddinStatus();

            if (mActiveExp == null)
            {
                mActiveExp = new CXExplorer(GlobalStuff.ActiveExplorer);

                if (GlobalStuff.CXExplorers == null)
                {
                    GlobalStuff.CXExplorers = new List<CXExplorer>();
                }
                if (!GlobalStuff.CXExplorers.Contains(mActiveExp))
                {
                    GlobalStuff.CXExplorers.Add(mActiveExp);
                }
            }
            mActiveExp.mbActivated = true;
            // With false, the selection-change handler treats this as application startup.
            mActiveExp.gToolbarWasVisible = false; // I want the Select change to handle correctly application startup.

            // The result is ignored here. FirstConnect never contacts the archive server, and the
            // mode comes only from the status object.
            ConnectAllObjects(true);
            mActiveExp.ConfigureExplorer(GlobalStuff.mStatus.mAddinMode);
        }

        /// <summary>
        /// This function is at highest level in the Connect module.
        /// Connect to to he Redemption, initialize the global vars
        /// in addition to connecting to Exchange Server.
        /// </summary>
        private static int ConnectAllObjects(bool silent)
        {
            Logging.DebugMessage("Entered", Logging.MsgTypes.msgDebug, "Connect.ConnectAllObjects");

            // The message is cleared so that a successful run leaves no stale text for Reconnect
            // to copy.
            mConnectAllObjectsErrorMessage = "";

            if (GlobalStuff.mRDOSession == null)
            {
                GlobalStuff.mRDOSession = (RDOSession)Microsoft.VisualBasic.Interaction.CreateObject("MyDll.MyRDOSession");

                if (GlobalStuff.mRDOSession != null)
                {
                    try
                    {
                        if (GlobalStuff.mOutlookVersion == GlobalStuff.OutlookVersions.OL2003)
                        {
                            GlobalStuff.mRDOSession.Logon(null, null, false, false, null, true);
                        }
                        else 
                        {
                            // From Outlook 2007 on, Redemption reuses the MAPI session Outlook
                            // already has open, so it works on the same profile without a second
                            // logon. Only the Outlook 2003 branch logs on by itself.
                            GlobalStuff.mRDOSession.MAPIOBJECT = GlobalStuff.oApp.Session.MAPIOBJECT;
                        }
                    }
                    catch (System.Exception e)
                    {
                        mConnectAllObjectsErrorMessage = "Failed to log on to Redemption.RDOSession. Error >> ";
                        Logging.DebugMessage(mConnectAllObjectsErrorMessage + Logging.FormatError(e), Logging.MsgTypes.msgError, "Connect.ConnectAllObjects");
                        GlobalStuff.mStatus.mConnectionStatus = GlobalStuff.ConnectionModes.Disconnected;
                        return 1;
                    }
                }
            }

            // This check also covers a session kept from an earlier call. Creation failure and
            // logon failure both return 1.
            if (GlobalStuff.mRDOSession == null) 
            {
                mConnectAllObjectsErrorMessage = "Redemption.RDOSession object could not be created. ";
                Logging.DebugMessage(mConnectAllObjectsErrorMessage, Logging.MsgTypes.msgError, "Connect.ConnectAllObjects");

                if (!silent)
                {
                    Misc.ShowError(InternTxt.mProductName, InternTxt.txtNoREDEMPTIONInstalled, mConnectAllObjectsErrorMessage, Properties.Resources.error);
                }

                GlobalStuff.mStatus.mConnectionStatus = GlobalStuff.ConnectionModes.Disconnected;
                return 1;
            }

            RDOFolder oFolder = null;
            try
            {
                oFolder = GlobalStuff.mRDOSession.GetDefaultFolder(rdoDefaultFolders.olFolderInbox);
            }
            catch (System.Exception e)
            {
                mConnectAllObjectsErrorMessage = "Cannot read Inbox folder of the current session. Error >> ";
                Logging.DebugMessage(mConnectAllObjectsErrorMessage + Logging.FormatError(e), Logging.MsgTypes.msgError, "Connect.ConnectAllObjects");
                GlobalStuff.mStatus.mConnectionStatus = GlobalStuff.ConnectionModes.Disconnected;
                return 1;
            }

            // A null Inbox is treated the same as an exception: the session is unusable.
            if (oFolder == null)
            {
                mConnectAllObjectsErrorMessage = "Cannot read Inbox folder of the current session.";
                Logging.DebugMessage(mConnectAllObjectsErrorMessage, Logging.MsgTypes.msgError, "Connect.ConnectAllObjects");
                GlobalStuff.mStatus.mConnectionStatus = GlobalStuff.ConnectionModes.Disconnected;
                return 1;
            }

            // Both globals start as the Inbox store. mPrimaryStoreAlternative keeps this first
            // value so that CreateCopyFromStore can still refer to it after mMailboxStoreENTRYID
            // is replaced with the primary EMS store below.
            GlobalStuff.mMailboxStoreENTRYID = oFolder.StoreID;
            GlobalStuff.mPrimaryStoreAlternative = oFolder.StoreID;
            Logging.DebugMessage("The Inbox folder was found " + oFolder.Name, Logging.MsgTypes.msgInformation, "Connect.ConnectAllObjects");
            Logging.DebugMessage("User's info store: " + GlobalStuff.mMailboxStoreENTRYID, Logging.MsgTypes.msgInformation, "Connect.ConnectAllObjects");

            // The info stores must be loaded before the validity check and FindPublicInfoStore,
            // because both work on mMyInfoStores.
            GlobalStuff.mMyInfoStores = InfoStores.LoadInfostores();

            oFolder = null;

            try
            {
                GlobalStuff.mStatus.ReloadSettings();

                // Check if EMS mailbox is selected as default primary store.
                if (!InfoStores.CheckDefaultInfoStoreValidity(GlobalStuff.mMailboxStoreENTRYID))
                {
                    string ineoPrimaryStore = InfoStores.FindPrimaryInfoStore();

                    // An empty ID means no primary store qualified. Returning 1 makes Reconnect
                    // hide the add-in instead of trying the server.
                    if (ineoPrimaryStore.Length == 0)
                    {
                        mConnectAllObjectsErrorMessage = "The default infostore does not appear to be an EMS store.";
                        Logging.DebugMessage(mConnectAllObjectsErrorMessage, Logging.MsgTypes.msgError, "Connect.ConnectAllObjects");
                        GlobalStuff.mStatus.mConnectionStatus = GlobalStuff.ConnectionModes.Disconnected;
                        return 1;
                    }

                    GlobalStuff.mMailboxStoreENTRYID = ineoPrimaryStore;
                    // This runs only after mMailboxStoreENTRYID has been switched, so the first
                    // argument is the new primary store and the second is the original Inbox
                    // store.
                    InfoStores.CreateCopyFromStore(GlobalStuff.mMailboxStoreENTRYID, GlobalStuff.mPrimaryStoreAlternative);
                    Logging.DebugMessage("MailboxStoreID was changed to: " + GlobalStuff.mMailboxStoreENTRYID, Logging.MsgTypes.msgDebug, "Connect.ConnectAllObjects");
                }

                // A missing public store is only a warning. Its ID becomes empty and the
                // connection goes on.
                CInfoStore oPublicInfoStore = GlobalStuff.mMyInfoStores.FindPublicInfoStore();

                if (oPublicInfoStore == null) 
                {
                    Logging.DebugMessage("Public store could not be found!", Logging.MsgTypes.msgWarning, "Connect.ConnectAllObjects");
                    GlobalStuff.mPublicStoreENTRYID = string.Empty;
                }
                else 
                {
                    GlobalStuff.mPublicStoreENTRYID = oPublicInfoStore.ID;
                }
                oPublicInfoStore = null;

                OFT.OFTInitOfflineUserInfo();
                Config.ReadExchangeConfiguration();

                // If offline folders fail to start, the OfflineSync right is cleared so nothing
                // later relies on them. OFTDone is still called to release whatever the partial
                // init set up.
                if (!OFT.OFTInit())
                {
                    Logging.DebugMessage("Cannot initialize offline folders", Logging.MsgTypes.msgError, "Connect.ConnectAllObjects");
                    GlobalStuff.mAddinRights.OfflineSync = false;
                    
                    // Just in case.
                    OFT.OFTDone();

                    GlobalStuff.mOfflineInitialized = false;
                }
                else
                {
                    GlobalStuff.mOfflineInitialized = true;
                }

                // This runs whether or not the offline init succeeded.
                OFT.CheckNewFolders();

                return 0;
            }
            catch (System.Exception e)
            {
                Logging.DebugMessage("Exception: " + Logging.FormatError(e), Logging.MsgTypes.msgError, "Connect.ConnectAllObjects");
                // -1 is not 1, so Reconnect does not hide the add-in for exceptions thrown in this
                // stage. It goes on to the connection-status check.
                return -1;
            }
        }

        /// <summary>
        /// Connect to Exchange PAM. Se if there is a location configured for the user and connect to that server.
        /// </summary>
        /// <returns>
        /// 0  - connected,
        /// 1  - cannot find a valid EXC server,
        /// 3  - cannot connect to server and current user. 
        /// </returns>
        private static int ConnectToExchangePAM()
        {
            GlobalStuff.mConnectToEPAMErrorMessage = "";

            try 
            {
                Logging.DebugMessage("Enter", Logging.MsgTypes.msgDebug, "Connect.ConnectToExchangePAM");

                // Must clean some items that were initialized by Exchange PAM if such exist.
                CleanUpExchangePAMSettings();

                // Load the Locations (physical location) associated with the server.
                if (!GlobalStuff.mBalancer.LoadLocations()) 
                {
                    // Both messages are set because Reconnect builds its text from
                    // mConnectToEPAMErrorMessage.
                    GlobalStuff.mConnectToEPAMErrorMessage = InternTxt.InternationalizeValue("653");
                    GlobalStuff.mConnectionErrorMessage = InternTxt.InternationalizeValue("653");
                    Logging.DebugMessage(GlobalStuff.mConnectToEPAMErrorMessage, Logging.MsgTypes.msgError, "Connect.ConnectToExchangePAM");
                    return 3;
                }

                // Initialize default location ID and server names.
                GlobalStuff.mDefaultLocationID = GlobalStuff.mBalancer.FindDefaultLocationID(GlobalStuff.mRetrieveServer, GlobalStuff.mArchiveServer);

                // The trace is cleared first so that any text found after GetMBXInfoEx comes from
                // that call.
                GlobalStuff.mConnectionErrorStackTrace = string.Empty;

                // Request the info about the user from the server.
                mailboxInfo mbxInfo = InfoStores.GetMBXInfoEx(GlobalStuff.mMailboxStoreENTRYID, false);

                // This is the first time we request from the server. We did not changed any location.
                // We receive info for the MBX. Based on that, we set some globals for the new default location.
                if (mbxInfo != null && mbxInfo.LocationID != GlobalStuff.mDefaultLocationID) 
                {
                    ChangeDefaultLocation(mbxInfo.LocationID);
                }

                // If we didn't managed to receive info from the server, there is a problem with the connectivity.
                if (mbxInfo == null) 
                {
                    string exceptionMessage = "";
                    if (!string.IsNullOrEmpty(GlobalStuff.mConnectionErrorStackTrace))
                    {
                        exceptionMessage = GlobalStuff.mConnectionErrorStackTrace;
                    }
                    // The user-facing text comes first and any trace from the failed call is
                    // appended after it.
                    GlobalStuff.mConnectionErrorStackTrace = "Addin is not available for your mailbox. Please contact your administrator! " + "\r\n";
                    GlobalStuff.mConnectionErrorStackTrace += "Probably the user was not imported. " + "\r\n";
                    GlobalStuff.mConnectionErrorStackTrace += exceptionMessage;

                    GlobalStuff.mConnectToEPAMErrorMessage = InternTxt.InternationalizeValue("654");
                    Logging.DebugMessage(GlobalStuff.mConnectToEPAMErrorMessage, Logging.MsgTypes.msgError, "Connect.ConnectToExchangePAM");
                    return 1; // Report the error without changing the connection mode.
                }

                GlobalStuff.mConnectedMBXID = mbxInfo.MBXID;
                // The server's location becomes the default even when ChangeDefaultLocation found
                // no servers for it.
                GlobalStuff.mDefaultLocationID = mbxInfo.LocationID;
                GlobalStuff.mExchangeServer = mbxInfo.ExchangeServer;
                GlobalStuff.mConnectedUserInfo = mbxInfo;

                Logging.DebugMessage("Current user's MBXID = " + GlobalStuff.mConnectedMBXID, Logging.MsgTypes.msgDebug, "Connect.ConnectToExchangePAM");
                Logging.DebugMessage("Current user's LOCATIONID = " + GlobalStuff.mDefaultLocationID, Logging.MsgTypes.msgDebug, "Connect.ConnectToExchangePAM");
                Logging.DebugMessage("User's exchange server = " + GlobalStuff.mExchangeServer, Logging.MsgTypes.msgDebug, "Connect.ConnectToExchangePAM");

                // Request the Rights for the connected user.
                Hashtable oHash = GetAddinRightsForUser(GlobalStuff.mConnectedMBXID);

                GlobalStuff.mAddinRights = Config.GetAddInRights(oHash);

                oHash = null;

                FulltextSearcher oFTXSearcher = new FulltextSearcher();

                // Get all server settings according to the location and channel.
                GlobalStuff.mAllServerSettings = MAIN.GetMeACorrectServerSettings(GlobalStuff.mDefaultLocationID);

                // Set forcefully default selected folder for every connection or reconnection.
                try 
                {
                    GlobalStuff.oApp.ActiveExplorer().CurrentFolder = GlobalStuff.oApp.Session.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderInbox);
                }
                catch (System.Exception e)
                {
                    Logging.DebugMessage("Failed to set default selected folder >> " + Logging.FormatError(e), Logging.MsgTypes.msgError, "Connect.ConnectToExchangePAM");
                }

                // Also start the background sync for these routines.
                GlobalStuff.g_Outsider.StartScheduler(GlobalStuff.mBackgroundSyncInterval);

                Logging.DebugMessage("Connected to server", Logging.MsgTypes.msgDebug, "Connect.ConnectToExchangePAM");
                return 0;
            }
            catch (System.Exception e)
            {
                Logging.DebugMessage("Failed to connect to Archive server >> " + Logging.FormatError(e), Logging.MsgTypes.msgError, "Connect.ConnectToExchangePAM");
                // Any unexpected exception counts as a failure to reach the server (3), so
                // Reconnect also marks the state Disconnected.
                return 3;
            }
        }

        /// <summary>
        /// Just cleanup stuff related to Exchange PAM in case we need to reconnect.
        /// </summary>
        private static void CleanUpExchangePAMSettings()
        {
            // -1 and 1 are the same reset values that DisconnectAllObjects uses.
            GlobalStuff.mConnectedMBXID = -1;
            GlobalStuff.mDefaultLocationID = 1;
            GlobalStuff.mExchangeServer = "";
            GlobalStuff.mConnectedUserInfo = null;

            // A new rights object replaces the old one, so no rights from an earlier connection
            // survive.
            GlobalStuff.mAddinRights = new CAddinRights();

            GlobalStuff.mBalancer.CleanLocations();
        }

        /// <summary>
        /// We must change the status of the location of the current user. It is a result of a load balancing on the web server.
        /// </summary>
        private static void ChangeDefaultLocation(int lLOCATIONID)
        {
            try 
            {
                Logging.DebugMessage("Changing default location and server names: " + lLOCATIONID, Logging.MsgTypes.msgDebug, "Connect.ChangeDefaultLocation");
                // The location ID is stored before the server list is read, so it stays changed
                // even if the lookup below throws.
                GlobalStuff.mDefaultLocationID = lLOCATIONID;

                List<locationInfo> serverList = GlobalStuff.mBalancer.FindServerListEx(lLOCATIONID);
                WebConnectionParameters paramArchive = new WebConnectionParameters();
                WebConnectionParameters paramRetrieve = new WebConnectionParameters();

                if (serverList.Count > 0) 
                {
                    foreach (var item in serverList) 
                    {
                        // ARCHIVE
                        if ((item.ServerType == LocationServerTypes.ARCHIVE))
                        {
                            if (string.IsNullOrEmpty(paramArchive.ServerName))
                            {
                                // LocationOptions goes into the protocol slot of the (serverName,
                                // protocol, locationID) constructor.
                                paramArchive = new WebConnectionParameters(item.ServerName, item.LocationOptions, item.LOCATIONID);
                            }
                            else if (string.Compare(GlobalStuff.mArchiveServer.ServerName, item.ServerName) == 0)
                            {
                                paramArchive = new WebConnectionParameters(item.ServerName, item.LocationOptions, item.LOCATIONID);
                            }
                        }

                        // RETRIEVE
                        if ((item.ServerType == LocationServerTypes.RETRIEVE))
                        {
                            if (string.IsNullOrEmpty(paramRetrieve.ServerName))
                            {
                                paramRetrieve = new WebConnectionParameters(item.ServerName, item.LocationOptions, item.LOCATIONID);
                            }
                            else if (string.Compare(GlobalStuff.mRetrieveServer.ServerName, item.ServerName) == 0)
                            {
                                paramRetrieve = new WebConnectionParameters(item.ServerName, item.LocationOptions, item.LOCATIONID);
                            }
                        }


                    }

                    // ARCHIVE
                    if (!string.IsNullOrEmpty(paramArchive.ServerName))
                    {
                        GlobalStuff.mArchiveServer = paramArchive;
                        Config.WriteArchiveServer(GlobalStuff.mArchiveServer.ServerName, false);
                    }

                    // RETRIEVE
                    if (!string.IsNullOrEmpty(paramRetrieve.ServerName))
                    {
                        GlobalStuff.mRetrieveServer = paramRetrieve;
                        Config.WriteRetrieveServer(GlobalStuff.mRetrieveServer.ServerName, false);
                    }
                    else
                    {
                        paramRetrieve = GlobalStuff.mArchiveServer;
                    }
                }
            }
            catch (System.Exception e)
            {
                Logging.DebugMessage("Failed to change default location " + Logging.FormatError(e), Logging.MsgTypes.msgError, "Connect.ChangeDefaultLocation");
            }
        }

        /// <summary>
        /// Returns the Add-In rights for the current user given by its MBXID.
        /// </summary>
        /// <param name="lMBXID"></param>
        /// <returns></returns>
        private static Hashtable GetAddinRightsForUser(int lMBXID)
        {
            try
            {
                string resultXml = "";
                List<WebConnectionParameters> serverList = null;
                Hashtable resultAvailSettings = new Hashtable();
                bool bConnected = false;

                // PART - 1: The first request must be possible at default location. All servers in that location.
                if (GlobalStuff.mConnectedServer != null && !string.IsNullOrEmpty(GlobalStuff.mConnectedServer.ServerName))
                {
                    resultXml = SOAP.GetAllAddinSettings(lMBXID, GlobalStuff.mConnectedServer);
                    // An empty reply is the only failure signal here. If every step fails, an
                    // empty string is passed to CreateConfigCollection.
                    if (resultXml.Length != 0)
                    {
                        bConnected = true;
                    }
                }

                // PART - 2: The first wasn't possible - try another server in the same default location.
                if (!bConnected)
                {
                    // Get the list of all available servers at the specified location for the archive.
                    serverList = GlobalStuff.mBalancer.FindServerList(GlobalStuff.mDefaultLocationID, false, true);

                    // Try to connect each server. Stop trying when a suitable server was found.
                    if (serverList.Count > 0)
                    {
                        foreach (WebConnectionParameters wcParams in serverList)
                        {
                            resultXml = SOAP.GetAllAddinSettings(lMBXID, wcParams);
                            if (resultXml.Length != 0)
                            {
                                bConnected = true;
                                break;
                            }
                        }
                    }
                }

                // PART - 3: The first wasn't possible - try another server in the default location in retrieve.
                if (!bConnected)
                {
                    // Get the list of all available servers at the specified location for the retrieve.
                    serverList = GlobalStuff.mBalancer.FindServerList(GlobalStuff.mDefaultLocationID, true, false);

                    // Try to connect each server. Stop trying when a suitable server was found.
                    if (serverList.Count > 0)
                    {
                        foreach (WebConnectionParameters wcParams in serverList)
                        {
                            resultXml = SOAP.GetAllAddinSettings(lMBXID, wcParams);
                            if (resultXml.Length != 0)
                            {
                                bConnected = true;
                                break;
                            }
                        }
                    }
                }

                //PART - 4: For some strange reason, the calls to the server has failed. Try to re-connect according to the archive and retrieve field in the registry.
                if (!bConnected)
                {
                    // Initial: Try the old parameters store in the registry.
                    resultXml = SOAP.GetAllAddinSettings(lMBXID, GlobalStuff.mRetrieveServer);
                    // The configured archive server is tried only when the configured retrieve
                    // server also returned nothing.
                    if (resultXml.Length == 0)
                    {
                        // Failed ? Try the same settings with Archive.
                        resultXml = SOAP.GetAllAddinSettings(lMBXID, GlobalStuff.mArchiveServer);
                    }
                }

                resultAvailSettings = Config.CreateConfigCollection(resultXml);

                return resultAvailSettings;
            }
            catch (System.Exception e)
            {
                Logging.DebugMessage("Exception: " + Logging.FormatError(e), Logging.MsgTypes.msgError, "Connect.GetAddinRightsForUser");
                // A null result here is passed on as is to Config.GetAddInRights by
                // ConnectToExchangePAM.
                return null;
            }
        }

        public static void ForceNewExplorer()
        {
            SetupForNewExplorer();
        }

        /// <summary>
        /// Show the standard authentication form. withoput any special handling (for example, ask user for domain).
        /// </summary>
        /// <param name="sURL">server name to use when authetication.</param>
        /// <param name="cancelled">True if the user cancelled the authentication form</param>
        /// <returns>True if the user has successfully authenticated.</returns>
        public static bool DirectShowAuthenticationDialog(string sURL, out bool cancelled)
        {
            string user = "";
            string password = "";

            WindowsAutDialog.CredUIReturnCodes oRetCode = WindowsAutDialog.AskCredit(sURL, ref user, ref password);

            if (oRetCode == WindowsAutDialog.CredUIReturnCodes.ERROR_CANCELLED) 
            {
                cancelled = true;
                return false;
            }
            else if (oRetCode == WindowsAutDialog.CredUIReturnCodes.NO_ERROR) 
            {
                if (GlobalStuff.creds == null)
                {
                    GlobalStuff.creds = new CredentialCache();
                }

                string[] userArr = user.Split('\\');
                // Delete existing credentials for this server
                if (GlobalStuff.creds.GetCredential(new Uri(sURL), "NTLM") != null)
                {
                    GlobalStuff.creds.Remove(new Uri(sURL), "NTLM");
                }

                if (userArr.Length == 1)
                {
                    GlobalStuff.netCreds = new NetworkCredential(userArr[0], password);
                    GlobalStuff.creds.Add(new Uri(sURL), "NTLM", GlobalStuff.netCreds);
                }
                else
                {
                    GlobalStuff.netCreds = new NetworkCredential(userArr[1], password, userArr[0]);
                    GlobalStuff.creds.Add(new Uri(sURL), "NTLM", GlobalStuff.netCreds);
                }

                cancelled = false;
                return true;
            }

            // Any return code from the credential dialog other than cancel or success counts as a
            // failed attempt that the user did not cancel.
            cancelled = false;
            return false;
        }

        public static bool ShowAuthenticationDialog(string sURL, WebException e, out bool cancelled)
        {
            // The dialog is shown only for an HTTP 401 reply. Other protocol errors and network
            // failures return false, not cancelled, without asking the user.
            if (e.Status == WebExceptionStatus.ProtocolError)
            {
                HttpWebResponse oResponse = e.Response as HttpWebResponse;
                if (oResponse.StatusCode == HttpStatusCode.Unauthorized) 
                {
                    return DirectShowAuthenticationDialog(sURL, out cancelled);
                }
            }
            
            cancelled = false;
            return false;
        }

        public static void SetupForNewExplorer()
        {
            try
            {
                // A totally disabled add-in disconnects and returns without calling Reconnect.
                if (GlobalStuff.mStatus.mTotalDisabled)
                {
                    GlobalStuff.mStatus.ChangeAddinMode(GlobalStuff.AddinModes.Disabled);
                    DisconnectAllObjects();
                    Logging.DebugMessage("= Addin is disabled.", Logging.MsgTypes.msgWarning, "Connect.SetupForNewExplorer");
                    Logging.DebugMessage("==================================================================================", Logging.MsgTypes.msgInformation, "Connect.SetupForNewExplorer");
                    return;
                }

                // Unlike the case above, this branch does not return. Reconnect still runs, after
                // the configuration has been read.
                if (GlobalStuff.mStatus.mDisabledForUser)
                {
                    GlobalStuff.mStatus.ChangeAddinMode(GlobalStuff.AddinModes.Disabled);
                    Config.ReadBasicConfiguration();
                    Config.ReadExchangeConfiguration();
                    DisconnectAllObjects();
                    Logging.DebugMessage("= Addin is disabled for current user.", Logging.MsgTypes.msgWarning, "Connect.SetupForNewExplorer");
                    Logging.DebugMessage("=====================================k=============================================", Logging.MsgTypes.msgInformation, "Connect.SetupForNewExplorer");
                }

                // So this is the first facility that requests the web server to connect.
                Reconnect();

                // Open personal forms and control them.
                if (GlobalStuff.mStatus.mAddinMode == GlobalStuff.AddinModes.Normal &&
                    !GlobalStuff.mPersonalFormsPublished && 
                    GlobalStuff.mAutoPublishPersonalForms) 
                {
                    string errDesc = string.Empty;
                    if (Misc.PublishPersonalForms(ref errDesc)) 
                    {
                        GlobalStuff.mPersonalFormsPublished = true;
                        Config.WritePersonalFormsPublished(1);
                    }
                    else 
                    {
                        Logging.DebugMessage("Failed to publish personal forms.", Logging.MsgTypes.msgDebug, "Connect.SetupForNewExplorer");
                    }
                }

                // When connected, we need to check the selection of the folders. That triggers the folders initialization
                // and finally invokes the initialization of the item selecction. This facility is very important at the beginning
                // because it should change the GUI functionality and show the user some options and not only Connnect/Reconnect.
                if (GlobalStuff.mStatus.mAddinMode == GlobalStuff.AddinModes.Normal)
                {
                    mActiveExp.OnSelectionChange();
                }

                // Try to cleanup temp files after possible previous operations like converting to CAB, etc...
                Misc.DeleteTempFiles();
            }
            catch (System.Runtime.InteropServices.COMException comEx)
            {
                throw comEx;
            }
            catch (System.Exception e)
            {
                Logging.DebugMessage("Error >> " + Logging.FormatError(e), Logging.MsgTypes.msgError, "Connect.SetupForNewExplorer");
                throw e;
            }
        }

        /// <summary>
        /// This returns 1 on success and -1 on failure. ConnectAllObjects uses 0 for success.
        /// </summary>
        public static int DisconnectAllObjects()
        {
            try
            {
                // An empty server name makes GetAddinRightsForUser skip its first step until a
                // server is set again.
                GlobalStuff.mConnectedServer = new WebConnectionParameters();

                // mStatus is checked for null here, but g_Outsider is used without a check.
                if (GlobalStuff.mStatus != null)
                {
                    GlobalStuff.mStatus.Disconnect();
                }

                GlobalStuff.g_Outsider.StopScheduler();

                OFT.OFTDone();

                // Reset(clear) important stuff.
                GlobalStuff.mMyInfoStores = null;
                GlobalStuff.mConnectedUserInfo = null;
                GlobalStuff.mConnectedMBXID = -1;
                GlobalStuff.mDefaultLocationID = 1;
                
                // OFFICE SPECIFIC
                GlobalStuff.mPreviousItemInfo = null;
            }
            catch (System.Exception e)
            {
                Logging.DebugMessage("Exception: " + Logging.FormatError(e), Logging.MsgTypes.msgError, "Connect.DisconnectAllObjects");
                return -1;
            }

            return 1;
        }

        /// <summary>
        /// Performs a check on the URL parameters - server must be valid, non-null, etc.
        /// </summary>
        public static bool VerifyUrlParameters(WebConnectionParameters param)
        {
            try 
            {
                // A null parameter set counts as invalid rather than throwing.
                if (param == null)
                {
                    return false;
                }
                return param.Verify();
            }
            catch (System.Exception e)
            {
                Logging.DebugMessage("Exception: " + Logging.FormatError(e), Logging.MsgTypes.msgError, "Connect.VerifyUrlParameters");
                return false;
            }
        }
    }

    /// <summary>
    /// Class used to contain and work with server connecion URL parameters.
    /// </summary>
    public class WebConnectionParameters
    {
        // Protocol of the connection URL.
        private string _protocol = string.Empty;

        // Name of the server - name or IP.
        private string _serverName = string.Empty;

        // Logical location of the server, -1 if not specified.
        private int _locationID = -1;

        /// <summary>
        /// Creates a web connection parameters object. 
        /// Default: empty protocol and server name.
        /// </summary>
        public WebConnectionParameters()
        {
        }

        /// <summary>
        /// Creates a web connection parameters object with specified protocol and server name.
        /// </summary>
        public WebConnectionParameters(string serverName, string protocol)
        {
            _serverName = serverName;
            _protocol = protocol;
        }

        /// <summary>
        /// Creates a web connection parameters object with specified server name, protocol and logical location.
        /// </summary>
        /// <param name="serverName">Server name or IP adress.</param>
        /// <param name="protocol">Connection protocol.</param>
        /// <param name="locationID">Logical location of the server, -1 is not specified.</param>
        public WebConnectionParameters(string serverName, string protocol, int locationID)
        {
            _serverName = serverName;
            _protocol = protocol;
            _locationID = locationID;
        }

        /// <summary>
        /// Protocol used in the connection parameters.
        /// </summary>
        public string Protocol
        {
            set { _protocol = value; }
            get { return _protocol; }
        }

        /// <summary>
        /// Server name saved in the parameters structure.
        /// </summary>
        public string ServerName
        {
            set { _serverName = value; }
            get { return _serverName; }
        }

        /// <summary>
        /// Logical location used in this connection parameters.
        /// </summary>
        public int LocationID
        {
            set { _locationID = value; }
            get { return _locationID; }
        }

        /// <summary>
        /// Check the the protocol and the server name are not empty.
        /// </summary>
        /// <returns>True if both members are not empty.</returns>
        public bool Verify()
        {
            // Only the protocol and the server name are checked. The location ID is never looked
            // at.
            return !string.IsNullOrEmpty(_protocol) && !string.IsNullOrEmpty(_serverName);
        }

        /// <summary>
        /// Override for string conversion in this object to facilitate and simplify conversions and comparisions.
        /// </summary>
        /// <returns>URL in the format: protocol://servername</returns>
        public override string ToString()
        {
            string strURL = string.Empty;
            strURL = string.Format("{0}://{1}", this._protocol, this._serverName);

            return strURL;
        }

        /// <summary>
        /// Compare with a very simple routine.
        /// </summary>
        /// <param name="cmp">Object to be compared with the "this" object.</param>
        /// <returns>True if they are the same.</returns>
        public bool Compare(WebConnectionParameters cmp)
        {
            // The location ID takes part in equality, so the same URL at two locations counts as
            // different. The strings are compared ordinally and case-sensitively. A null argument
            // throws.
            if (this._locationID != cmp._locationID)
            {
                return false;
            }
            if (this._protocol != cmp._protocol)
            {
                return false;
            }
            if (this._serverName != cmp._serverName)
            {
                return false;
            }
            return true;
        }

    }

}
