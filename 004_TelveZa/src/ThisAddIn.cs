using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

// Outlook stuff:
using Outlook = Microsoft.Office.Interop.Outlook;
using Core = Microsoft.Office.Core;
using Microsoft.VisualStudio.Tools.Applications;
using Microsoft.Office.Tools;
using System.Threading;
using Microsoft.Win32;
using Exchange.PAM4_WS;
using PamUI;

namespace TelveZa
{
    [System.Runtime.InteropServices.ComVisible(false)]
    [Microsoft.VisualStudio.Tools.Applications.Runtime.StartupObjectAttribute(0)]
    [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
    public sealed partial class ThisAddIn : Microsoft.Office.Tools.AddIn, Microsoft.VisualStudio.Tools.Applications.Runtime.IStartup
    {

        internal Microsoft.Office.Interop.Outlook.Application Application;

        Microsoft.Office.Interop.Outlook.Explorers explorers;
        Microsoft.Office.Interop.Outlook.Inspectors inspectors;

        Microsoft.Office.Core.CommandBars cmdBars;
        List<Microsoft.Office.Core.CommandBars> newCmdBars;

        Microsoft.Office.Core.CommandBarButton ctxItemArchive;
        Microsoft.Office.Core.CommandBarButton ctxItemRestore;
        Microsoft.Office.Core.CommandBarButton ctxItemReplyToAll;
        Microsoft.Office.Core.CommandBarButton ctxItemReply;
        Microsoft.Office.Core.CommandBarButton ctxItemForward;
        Microsoft.Office.Core.CommandBarButton ctxItemOpen;

        System.Timers.Timer _OutlookChecker;
        System.Timers.Timer _addinStarter;
        BackgroundWeb mOutlookWebChecker;

        ButtonEventHandler _buttonEventHandler;

        CXExplorer newCXExp;

        string ctxArchiveGuid = "";
        string ctxRestoreGuid = "";
        object missing = System.Type.Missing;

        /// <summary>
        /// Handles every new Outlook inspector. Saved archive shortcuts opened with no queued entry
        /// go straight to DownloadAndProcess by EntryID. Unsaved items are matched against
        /// XInspector.mInspectorQueue by subject and date. Queued entries with a type get a
        /// CXInspector wrapper. Exceptions are logged and not rethrown, so a failure here never
        /// reaches Outlook.
        /// </summary>
        private void Inspectors_NewInspector(Microsoft.Office.Interop.Outlook.Inspector Inspector)
        {
            object mItem = null;

            CInspectorInfo cif = null;

            CXInspector newCXInsp = null;
            Microsoft.Office.Interop.Outlook.UserProperties myProperties = null;

            try
            {
                Logging.DebugMessage("Entered", Logging.MsgTypes.msgDebug, "ThisAddIn.Inspectors_NewInspector");

                string mEntryID = "";
                string msgSubject = "";
                string msgClass = "";
                myProperties = null;
                DateTime dt = DateTime.MinValue;

                // An item of a type not listed below leaves every field empty and dt at
                // DateTime.MinValue, so it takes the empty-EntryID path further down.
                mItem = Inspector.CurrentItem;
                if (mItem is Outlook.MailItem)
                {
                    // All needed values are copied into locals here, so nothing after this block
                    // reads the typed item again.
                    Outlook.MailItem temp = (Outlook.MailItem)mItem;
                    mEntryID = temp.EntryID;
                    msgSubject = temp.Subject;
                    // Mail uses ReceivedTime and every other type uses CreationTime. Together with
                    // the subject, this date is the key passed to GetAndRemove below.
                    dt = temp.ReceivedTime;
                    msgClass = temp.MessageClass;
                    myProperties = temp.UserProperties;

                    System.Runtime.InteropServices.Marshal.ReleaseComObject(temp);
                    temp = null;
                }
                else if (mItem is Outlook.AppointmentItem)
                {
                    Outlook.AppointmentItem temp = (Outlook.AppointmentItem)mItem;
                    mEntryID = temp.EntryID;
                    msgSubject = temp.Subject;
                    dt = temp.CreationTime;
                    msgClass = temp.MessageClass;
                    myProperties = temp.UserProperties;

                    System.Runtime.InteropServices.Marshal.ReleaseComObject(temp);
                    temp = null;
                }
                else if (mItem is Outlook.TaskItem)
                {
                    Outlook.TaskItem temp = (Outlook.TaskItem)mItem;
                    mEntryID = temp.EntryID;
                    msgSubject = temp.Subject;
                    dt = temp.CreationTime;
                    msgClass = temp.MessageClass;
                    myProperties = temp.UserProperties;

                    System.Runtime.InteropServices.Marshal.ReleaseComObject(temp);
                    temp = null;
                }
                else if (mItem is Outlook.ContactItem)
                {
                    Outlook.ContactItem temp = (Outlook.ContactItem)mItem;
                    mEntryID = temp.EntryID;
                    msgSubject = temp.Subject;
                    dt = temp.CreationTime;
                    msgClass = temp.MessageClass;
                    myProperties = temp.UserProperties;

                    System.Runtime.InteropServices.Marshal.ReleaseComObject(temp);
                    temp = null;
                }
                else if (mItem is Outlook.PostItem)
                {
                    Outlook.PostItem temp = (Outlook.PostItem)mItem;
                    mEntryID = temp.EntryID;
                    msgSubject = temp.Subject;
                    dt = temp.CreationTime;
                    msgClass = temp.MessageClass;
                    myProperties = temp.UserProperties;

                    System.Runtime.InteropServices.Marshal.ReleaseComObject(temp);
                    temp = null;
                }
                else if (mItem is Outlook.NoteItem)
                {
                    // NoteItem has no UserProperties in the Outlook object model, so myProperties
                    // stays null and the property-based download below is skipped for notes.
                    Outlook.NoteItem temp = (Outlook.NoteItem)mItem;
                    mEntryID = temp.EntryID;
                    msgSubject = temp.Subject;
                    dt = temp.CreationTime;
                    msgClass = temp.MessageClass;

                    System.Runtime.InteropServices.Marshal.ReleaseComObject(temp);
                    temp = null;
                }
                else if (mItem is Outlook.DocumentItem)
                {
                    Outlook.DocumentItem temp = (Outlook.DocumentItem)mItem;
                    mEntryID = temp.EntryID;
                    msgSubject = temp.Subject;
                    dt = temp.CreationTime;
                    msgClass = temp.MessageClass;
                    myProperties = temp.UserProperties;

                    System.Runtime.InteropServices.Marshal.ReleaseComObject(temp);
                    temp = null;
                }


                Logging.DebugMessage("Message class: " + msgClass, Logging.MsgTypes.msgDebug, "Connect.Inspectors_NewInspector");

                Logging.DebugMessage("New Inspector >> EntryID >>  " + mEntryID, Logging.MsgTypes.msgDebug, "Connect.Inspectors_NewInspector");

                bool isPAM = GlobalStuff.IsPamMessage(msgClass);

                // A non-empty EntryID means the item is saved in a store. An empty one means the
                // item is new and unsaved.
                if (!String.IsNullOrEmpty(mEntryID))
                {
                    if (isPAM)
                    {
                        cif = null;
                        // GetAndRemove takes the entry out of the queue, so a second inspector
                        // with the same subject and date will not match it again.
                        if ((XInspector.mInspectorQueue != null))
                        {
                            cif = XInspector.mInspectorQueue.GetAndRemove(msgSubject, dt);
                        }

                        // With no queued entry, an opened archive shortcut is handled here and the
                        // method returns without creating a wrapper. When UseDirectMessageDownload
                        // is off, it is only logged.
                        if (cif == null)
                        {
                            Logging.DebugMessage("We have received an opened shortcut. This indicates that the form code failed to run or failed to detect the addin.", Logging.MsgTypes.msgDebug, "ThisAddIn.Inspectors_NewInspector");

                            //try to download and process
                            if (TelveZa.Properties.Settings.Default.UseDirectMessageDownload)
                            {
                                Logging.DebugMessage("DownloadAndProcess started.", Logging.MsgTypes.msgDebug, "ThisAddIn.Inspectors_NewInspector");
                                // This overload takes the item EntryID plus the mailbox store
                                // EntryID. The overload further down takes a document ID and
                                // location ID instead.
                                GlobalStuff.g_Outsider.DownloadAndProcess(mEntryID, GlobalStuff.mMailboxStoreENTRYID, "iMsgOPEN", 0, false);
                                Logging.DebugMessage("DownloadAndProcess finished.", Logging.MsgTypes.msgDebug, "ThisAddIn.Inspectors_NewInspector");
                            }

                            Logging.DebugMessage("Message was processed", Logging.MsgTypes.msgDebug, "ThisAddIn.Inspectors_NewInspector");

                            return;
                        }
                    }
                }

                // Saved items that are either not archive messages, or had a queued entry, skip
                // this block and are only logged as coming from the information store.
                if (String.IsNullOrEmpty(mEntryID))
                {
                    Logging.DebugMessage("Message props " + msgSubject + "|" + dt.ToShortDateString() + " " + dt.ToShortTimeString(), Logging.MsgTypes.msgDebug, "Connect.Inspectors_NewInspector");

                    if ((XInspector.mInspectorQueue != null))
                    {

                        cif = XInspector.mInspectorQueue.GetAndRemove(msgSubject, dt);
                    }

                    if (cif == null)
                    {
                        Logging.DebugMessage("REGULAR inspector = no special object", Logging.MsgTypes.msgDebug, "ThisAddIn.Inspectors_NewInspector");
                        // this means that we are dealing with a non-special inspector
                        if (isPAM && (myProperties != null))
                        {
                            string iDocid = MAIN.GetDOCIDFromItem(myProperties);
                            int iLocationid = MAIN.GetLocationIDFromItem(myProperties);
                            GlobalStuff.g_Outsider.DownloadAndProcess(iDocid, iLocationid, "iMsgOPEN", 0);
                        }
                    }
                    else if (!String.IsNullOrEmpty(cif.InspectorType))
                    {

                        Logging.DebugMessage("Special inspector = Creating CXInspector", Logging.MsgTypes.msgDebug, "ThisAddIn.Inspectors_NewInspector");
                        // A queued entry with a non-empty InspectorType gets a CXInspector, kept
                        // alive by mSpecialInspectors. An entry with an empty type is dropped and
                        // the window stays a regular inspector.
                        newCXInsp = CreateXInspector(Inspector, cif);
                        XInspector.mSpecialInspectors.Add(newCXInsp);
                        Logging.DebugMessage("Creating new XInspector finished with SUCCESS. Inspector count = " + XInspector.mSpecialInspectors.Count, Logging.MsgTypes.msgDebug, "XInspector.Inspectors_NewInspector");

                    }
                    else
                    {
                        Logging.DebugMessage("REGULAR inspector = no special object", Logging.MsgTypes.msgDebug, "ThisAddIn.Inspectors_NewInspector");
                    }

                }
                else
                {
                    Logging.DebugMessage("Message from information store", Logging.MsgTypes.msgDebug, "ThisAddIn.Inspectors_NewInspector");
                }

                Logging.DebugMessage("Finished", Logging.MsgTypes.msgDebug, "ThisAddIn.Inspectors_NewInspector");
            }
            catch (System.Exception ex)
            {
                Logging.DebugMessage("Error: " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "ThisAddIn.Inspectors_NewInspector");
            }
            finally
            {
                if (mItem != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(mItem);
                    mItem = null;
                }

                // The wrapper already holds its own reference to InspectorParent, so clearing it
                // on cif does not detach the CXInspector.
                if (cif != null)
                {
                    if (cif.InspectorParent != null)
                    {
                        cif.InspectorParent = null;
                    }
                    cif = null;
                }

                // Only the local is cleared; the wrapper stays reachable through
                // XInspector.mSpecialInspectors.
                if (newCXInsp != null)
                {
                    newCXInsp = null;
                }

                if (myProperties != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(myProperties);
                    myProperties = null;
                }
                Inspector = null;
            }
        }


        /// <summary>
        /// Builds a CXInspector from a dequeued CInspectorInfo. Returns null and logs if anything
        /// throws.
        /// </summary>
        private CXInspector CreateXInspector(Microsoft.Office.Interop.Outlook.Inspector inspObj, CInspectorInfo inspectorInfo)
        {

            CXInspector mCXInsp = null;
            object mItem = null;
            try
            {
                Logging.DebugMessage("New XInspector ID = " + XInspector.mSpecialInspectors.Count, Logging.MsgTypes.msgDebug, "XInspector.CreateXInspector");

                mCXInsp = new CXInspector(inspObj);

                if (inspObj == null)
                {
                    Logging.DebugMessage("Error >> Inspector is empty!", Logging.MsgTypes.msgDebug, "XInspector.CreateXInspector");

                }

                mCXInsp.InspectorParent = inspectorInfo.InspectorParent;
                // The ID is the list count before the caller adds the wrapper. With three wrappers
                // already present, the new one gets ID 3.
                mCXInsp.InspectorID = XInspector.mSpecialInspectors.Count;
                mCXInsp.InspectorType = inspectorInfo.InspectorType;
                mCXInsp.InspectorFlags = inspectorInfo.flag;

                // A null CustomVariables in the queued entry becomes an empty InspectorProps, so
                // the wrapper never holds null here.
                if (inspectorInfo.CustomVariables == null)
                {
                    mCXInsp.CustomVariables = new InspectorProps();
                }
                else
                {
                    mCXInsp.CustomVariables = inspectorInfo.CustomVariables;
                }

                mCXInsp.SetItem();
                mCXInsp.InternalItemInfo = inspectorInfo.InternalItemInfo;
                mItem = inspObj.CurrentItem;

                // Only these four types set Subject and ReceivedDate. Post and document items keep
                // the wrapper's defaults.
                if (mItem is Outlook.MailItem)
                {
                    mCXInsp.Subject = ((Outlook.MailItem)mItem).Subject;
                    mCXInsp.ReceivedDate = ((Outlook.MailItem)mItem).ReceivedTime;
                }
                else if (mItem is Outlook.AppointmentItem)
                {
                    mCXInsp.Subject = ((Outlook.AppointmentItem)mItem).Subject;
                    mCXInsp.ReceivedDate = ((Outlook.AppointmentItem)mItem).CreationTime;
                }
                else if (mItem is Outlook.TaskItem)
                {
                    mCXInsp.Subject = ((Outlook.TaskItem)mItem).Subject;
                    mCXInsp.ReceivedDate = ((Outlook.TaskItem)mItem).CreationTime;
                }
                else if (mItem is Outlook.ContactItem)
                {
                    mCXInsp.Subject = ((Outlook.ContactItem)mItem).Subject;
                    mCXInsp.ReceivedDate = ((Outlook.ContactItem)mItem).CreationTime;
                }

                return mCXInsp;

            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Creating new XInspector failed! Error = " + Logging.FormatError(ex), Logging.MsgTypes.msgDebug, "XInspector.CreateXInspector");
                return null;
            }
            finally
            {
                if (mItem != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(mItem);
                    mItem = null;
                }

                // The return value was already taken before this runs, so clearing the local does
                // not affect what the caller receives.
                mCXInsp = null;
                inspObj = null;
            }
        }

        private void CloseInspector(Microsoft.Office.Interop.Outlook.Inspector Inspector)
        {
            Thread.Sleep(50);
            // olDiscard closes the window without saving and without prompting, so unsaved changes
            // in the item are lost.
            Inspector.Close(Microsoft.Office.Interop.Outlook.OlInspectorClose.olDiscard);
        }

        /// <summary>
        /// When UseDirectMessageDownload is on, no automation object is exposed and COMAddIn.Object
        /// stays null for other callers. Otherwise one AddInUtilities instance is created on first
        /// request and reused.
        /// </summary>
        protected override object RequestComAddInAutomationService()
        {
            if (TelveZa.Properties.Settings.Default.UseDirectMessageDownload)
            {
                return null;
            }
            if (utilities == null)
            {
                utilities = new AddInUtilities();

            }
            return utilities;
        }


        private void ThisAddIn_Shutdown(object sender, System.EventArgs e)
        {
            // Offline sync at exit runs only if the rights allow it, autosync-at-end is set, and
            // the add-in is in Normal mode.
            if ((GlobalStuff.mAddinRights.OfflineSync) && GlobalStuff.g_OFTAutosynchronizeEnd && (GlobalStuff.mStatus.mAddinMode == GlobalStuff.AddinModes.Normal))
            {
                OFT.StartOfflineSynchronization();
                // There is no timeout: shutdown waits as long as SynchronizationRunning returns
                // true. DoEvents keeps the message loop pumping while it waits, so queued window
                // messages are still processed.
                do
                {
                    Thread.Sleep(10);
                    System.Windows.Forms.Application.DoEvents();
                } while (GlobalStuff.g_Outsider.SynchronizationRunning());


                //close oft document
                if (GlobalStuff.mOFTForm != null)
                {
                    GlobalStuff.mOFTForm.KillHim();
                    GlobalStuff.mOFTForm = null;
                }
            }

            Logging.DebugMessage("Disconnection...started", Logging.MsgTypes.msgDebug, "Connect.OnDisconnection");

            //remove addin
            explorers = null;
            inspectors = null;

            cmdBars = null;

            newCmdBars.Clear();
            newCmdBars = null;

            ctxItemArchive = null;
            ctxItemRestore = null;

            // The checker timer is stopped before the GlobalStuff fields its Elapsed handler reads
            // are cleared below.
            if (_OutlookChecker != null)
            {
                _OutlookChecker.Stop();
                _OutlookChecker = null;

            }

            //force to unload OFT form
            if (GlobalStuff.mOFTForm != null)
            {
                GlobalStuff.mOFTForm.KillHim();
                GlobalStuff.mOFTForm = null;
            }

            //force to unload FormListener
            if (GlobalStuff.frmListener != null)
            {
                GlobalStuff.frmListener.KillHim();
                GlobalStuff.frmListener = null;
            }

            //force to unload FormFullTextSearch
            if (GlobalStuff.fulltxtFom != null)
            {
                GlobalStuff.fulltxtFom.KillHim();
                GlobalStuff.fulltxtFom = null;
            }

            //force to unload NFO for OFT extension
            OFT.OFTDone();

            //release inspector data
            XInspector.Done();

            //kill redemption session
            if (GlobalStuff.mRDOSession != null)
                ((Redemption.RDOSession)GlobalStuff.mRDOSession).Logoff();

            GlobalStuff.mRDOSession = null;

            GlobalStuff.mPreviousItemInfo = null;


            GlobalStuff.g_Outsider = null;

            GlobalStuff.oApp = null;

            GlobalStuff.retentions = null;
            GlobalStuff.mAllServerSettings = null;

            // Temp files are deleted only after the forms and the Redemption session are closed.
            Misc.DeleteTempFiles();

            Logging.DebugMessage("Disconnection...finished", Logging.MsgTypes.msgDebug, "Connect.OnDisconnection");
            Logging.DebugMessage("Quit", Logging.MsgTypes.msgDebug, "Connect.oApp_Quit");



        }

        /// <summary>
        /// lInterval is in seconds. 60 becomes a 60000 ms interval. AutoReset stays at its default
        /// of true, so the check repeats until the timer is stopped.
        /// </summary>
        private void StartOutlookCheckTimer(long lInterval)
        {
            try
            {
                if (_OutlookChecker == null)
                {
                    _OutlookChecker = new System.Timers.Timer(Convert.ToInt64(lInterval*1000));
                }
                else
                {
                    // A running timer is stopped and replaced by a new one, and the handler is
                    // attached to the new instance, so the old timer no longer fires.
                    _OutlookChecker.Stop();
                    _OutlookChecker = new System.Timers.Timer(Convert.ToInt64(lInterval * 1000));
                }
                _OutlookChecker.Elapsed += new System.Timers.ElapsedEventHandler(_OutlookChecker_Elapsed);
                _OutlookChecker.Start();
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Failed to start Outlook checker " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "Connect.StartOutlookCheckTimer");
            }
        }

        /// <summary>
        /// Runs on a thread pool thread because the timer has no SynchronizingObject. Does nothing
        /// while the add-in is disabled globally or for this user.
        /// </summary>
        void _OutlookChecker_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            Logging.DebugMessage("Check Outlook connection", Logging.MsgTypes.msgDebug, "Connect._OutlookChecker_Elapsed");

            if (GlobalStuff.mStatus.mTotalDisabled || GlobalStuff.mStatus.mDisabledForUser)
            {
                return;
            }

            if (mOutlookWebChecker == null)
                mOutlookWebChecker = new BackgroundWeb();

            mOutlookWebChecker.OnFinish += new BackgroundWeb.OnFinishEventHandler(mOutlookWebChecker_OnFinish);

            // The retrieve server becomes the connected server when none is set, and that
            // assignment stays in GlobalStuff.
            if (GlobalStuff.mConnectedServer == null)
                GlobalStuff.mConnectedServer = GlobalStuff.mRetrieveServer;

            string url = GlobalStuff.mConnectedServer.Protocol + "://" + GlobalStuff.mConnectedServer.ServerName + "/exchangePAMWS/exchangePAMWS.asmx";
            Logging.DebugMessage("Check URL = " + url, Logging.MsgTypes.msgDebug, "Connect._OutlookChecker_Elapsed");

            try
            {
                mOutlookWebChecker.StartAsyncWebServiceCall(url);
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Some errors found = " + Logging.FormatError(ex), Logging.MsgTypes.msgDebug, "Connect._OutlookChecker_Elapsed");
            }
        }

        /// <summary>
        /// Compares the web check result and the cached online flag with the add-in mode, and
        /// reconnects on a mismatch.
        /// </summary>
        void mOutlookWebChecker_OnFinish(bool isSuccess, int httpCode, string errorInfo)
        {
            try
            {

                Logging.DebugMessage("Check web connection result " + httpCode, Logging.MsgTypes.msgDebug, "Connect.mOutlookWebChecker_OnFinish");
                Logging.DebugMessage("Addin mode = " + GlobalStuff.mStatus.mAddinMode, Logging.MsgTypes.msgDebug, "Connect.mOutlookWebChecker_OnFinish");
                Logging.DebugMessage("Outlook mode = " + GlobalStuff.mStatus.mConnectionStatus, Logging.MsgTypes.msgDebug, "Connect.mOutlookWebChecker_OnFinish");

                bool isOutlookOnline = Config.IsOutlookOnline();
                // Outlook counts as online only if Config reports it online and the call succeeded
                // with HTTP 200. Any other code, such as 401 or 500, counts as offline.
                if ((!isSuccess) || (httpCode != 200))
                    isOutlookOnline = false;

                // The cached online flag is checked first. A Hidden or Offline add-in while
                // online, or a Normal add-in while offline, is reconnected.
                if (GlobalStuff.mIsOnline)
                {

                    if (GlobalStuff.mStatus.mAddinMode == GlobalStuff.AddinModes.Hidden
                        || GlobalStuff.mStatus.mAddinMode == GlobalStuff.AddinModes.Offline)
                    {
                        Logging.DebugMessage("Reconnecting from online", Logging.MsgTypes.msgDebug, "Connect.mOutlookWebChecker_OnFinish");

                        Connect.Reconnect();
                    }
                }
                else
                {
                    if (GlobalStuff.mStatus.mAddinMode == GlobalStuff.AddinModes.Normal)
                    {
                        Logging.DebugMessage("Reconnecting from offline ", Logging.MsgTypes.msgDebug, "Connect.mOutlookWebChecker_OnFinish");
                        Connect.Reconnect();
                    }
                }


                // If the measured state differs from the cached flag, the flag is refreshed from
                // IsSessionOnLine2 rather than from isOutlookOnline. One result can therefore call
                // Reconnect twice, once above and once here.
                if (isOutlookOnline != GlobalStuff.mIsOnline)
                {

                    GlobalStuff.mIsOnline = Config.IsSessionOnLine2();
                    Connect.Reconnect();
                }

                // Each finished check drops the checker, so the next tick creates a fresh
                // BackgroundWeb. This line is skipped when an exception is thrown above.
                mOutlookWebChecker = null;

            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Some errors found " + Logging.FormatError(ex), Logging.MsgTypes.msgDebug, "Connect.mOutlookWebChecker_OnFinish");

            }
        }


        private void StartAddinStarterTimer()
        {

            try
            {
                if (_addinStarter == null)
                {
                    // 5000 ms. The handler stops the timer on its first tick, so Reconnect runs
                    // once per start.
                    _addinStarter = new System.Timers.Timer(5000);
                }
                else
                {
                    _addinStarter.Stop();
                }
                _addinStarter.Elapsed += new System.Timers.ElapsedEventHandler(AddinStarter_Elapsed);
                _addinStarter.Start();
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Failed to start Addin starter timer " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "Connect.StartAddinStarterTimer");
            }
        }

        void AddinStarter_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            Logging.DebugMessage("Addin starter started...", Logging.MsgTypes.msgDebug, "Connect.AddinStarter_Elapsed");
            // The timer is stopped before Reconnect so a slow or failing reconnect is not retried
            // by the next tick.
            _addinStarter.Stop();

            try
            {
                Connect.Reconnect();
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Some errors found = " + Logging.FormatError(ex), Logging.MsgTypes.msgDebug, "Connect.AddinStarter_Elapsed");

            }
        }


        /// <summary>
        /// Compares by reference against each CXExplorer's activeExplorer. Returns null when no
        /// wrapper matches.
        /// </summary>
        private CXExplorer FindCXExplorer(Microsoft.Office.Interop.Outlook.Explorer exp)
        {
            foreach (CXExplorer cxExp in GlobalStuff.CXExplorers)
            {
                if (cxExp.activeExplorer == exp)
                {
                    return cxExp;
                }
            }
            return null;
        }


        AddInUtilities utilities;

        #region VSTO generated code

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private Microsoft.VisualStudio.Tools.Applications.Runtime.IRuntimeServiceProvider RuntimeCallback;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private Microsoft.VisualStudio.Tools.Applications.Runtime.IHostItemProvider HostItemHost;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private Microsoft.VisualStudio.Tools.Applications.Runtime.ICachedDataProvider DataHost;

        private void InternalStartup()
        {
            this.Startup += new System.EventHandler(ThisAddIn_Startup);
            this.Shutdown += new System.EventHandler(ThisAddIn_Shutdown);
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public ThisAddIn(Microsoft.VisualStudio.Tools.Applications.Runtime.IRuntimeServiceProvider RuntimeCallback)
            :
                base(((Microsoft.VisualStudio.Tools.Applications.Runtime.IHostItemProvider)(RuntimeCallback.GetService(typeof(Microsoft.VisualStudio.Tools.Applications.Runtime.IHostItemProvider)))),
                    RuntimeCallback,
                    "AddIn", null, "ThisAddIn")
        {
            this.RuntimeCallback = RuntimeCallback;
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void Initialize()
        {
            this.HostItemHost = ((Microsoft.VisualStudio.Tools.Applications.Runtime.IHostItemProvider)(this.RuntimeCallback.GetService(typeof(Microsoft.VisualStudio.Tools.Applications.Runtime.IHostItemProvider))));
            this.DataHost = ((Microsoft.VisualStudio.Tools.Applications.Runtime.ICachedDataProvider)(this.RuntimeCallback.GetService(typeof(Microsoft.VisualStudio.Tools.Applications.Runtime.ICachedDataProvider))));
            object nativeObject = null;
            this.HostItemHost.GetHostObject("Microsoft.Office.Interop.Outlook.Application", "Application", out nativeObject);
            this.Application = ((Microsoft.Office.Interop.Outlook.Application)(nativeObject));
            // Globals.ThisAddIn is set before the component initializers run, so code reached from
            // them can already use it.
            Globals.ThisAddIn = this;
            System.Windows.Forms.Application.EnableVisualStyles();
            this.InitializeCachedData();
            this.InitializeControls();
            this.InitializeComponents();
            this.InitializeData();
            this.BeginInitialization();
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public void FinishInitialization()
        {
            this.InternalStartup();
            this.OnStartup();
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeDataBindings()
        {
            this.BindToData();
            this.EndInitialization();
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public override void OnShutdown()
        {
            base.OnShutdown();
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitializeCachedData()
        {
            if ((this.DataHost == null))
            {
                return;
            }
            if ((this.DataHost.IsCacheInitialized == true))
            {
                this.DataHost.FillCachedData(this);
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitializeData()
        {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private void BindToData()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void StartCaching(string MemberName)
        {
            this.DataHost.StartCaching(this, MemberName);
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void StopCaching(string MemberName)
        {
            this.DataHost.StopCaching(this, MemberName);
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool IsCached(string MemberName)
        {
            return this.DataHost.IsCached(this, MemberName);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private void BeginInitialization()
        {
            this.BeginInit();
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private void EndInitialization()
        {
            this.EndInit();
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitializeControls()
        {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private void InitializeComponents()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool NeedsFill(string MemberName)
        {
            return this.DataHost.NeedsFill(this, MemberName);
        }

        #endregion
    }
}
