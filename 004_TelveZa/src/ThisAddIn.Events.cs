/*
 * Runs the add-in's lifetime and its Outlook window events inside the partial ThisAddIn class. It
 * gives VSTO the ribbon and automation objects, keeps CXExplorer and CXInspector wrappers in step
 * with Outlook windows, and tears everything down on shutdown. A new inspector window is matched
 * by subject and date against XInspector.mInspectorQueue, and the window gets a wrapper added to
 * XInspector.mSpecialInspectors when no entry matches or when the matching entry has a type. A
 * System.Timers.Timer starts BackgroundWeb calls, and the completion handler compares the result
 * with GlobalStuff.mIsOnline and the add-in mode to decide when Connect.Reconnect runs. Most state
 * is shared through static GlobalStuff fields, so shutdown clears them in a fixed order.
 */
using System;
using Office = Microsoft.Office.Core;
using Outlook = Microsoft.Office.Interop.Outlook;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Threading;
using System.Security.Permissions;
using Nornenia.UI;


namespace TelveZa
{
    [Microsoft.VisualStudio.Tools.Applications.Runtime.StartupObjectAttribute(0)]
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public sealed partial class ThisAddIn : Microsoft.Office.Tools.Outlook.OutlookAddInBase
    {
        /// <summary>
        /// VSTO asks for services by interface GUID. For IRibbonExtensibility, one RibbonConnector
        /// is created on the first request and the same instance is returned on every later one, so
        /// the field used by Explorer_InvalidateControl is the object that was handed to Office.
        /// Any other GUID goes to the base class.
        /// </summary>
        protected override object RequestService(Guid serviceGuid)
        {

            if (serviceGuid == typeof(Office.IRibbonExtensibility).GUID)
            {
                if (_ribbonConnector == null)
                {
                    _ribbonConnector = new RibbonConnector();
                }

                return _ribbonConnector;
            }

            return base.RequestService(serviceGuid);
        }
        /// <summary>
        /// Performs the whole teardown and is called from ThisAddIn_Shutdown. Offline
        /// synchronization runs first, and only when the rights, the end-of-session autosync flag
        /// and Normal mode all allow it, because its wait loop needs GlobalStuff.g_Outsider, which
        /// is cleared further down. After that the timer, forms and helpers are stopped, the RDO
        /// session is logged off, and the shared GlobalStuff references are set to null before
        /// temporary files are deleted.
        /// </summary>
        private void ThisAddIn_Quit()
        {
            //kill all known windows before exiting.
            if (GlobalStuff.mAddinRights.OfflineSync &&
                    GlobalStuff.g_OFTAutosynchronizeEnd
                    && GlobalStuff.mStatus.mAddinMode == GlobalStuff.AddinModes.Normal
                )
            {

                //we must call SynchronizeNow before we close
                OFT.StartOfflineSynchronization();
                // Polls every 10 ms until g_Outsider reports no running synchronization, and
                // DoEvents keeps this thread's message queue pumped during the wait. There is no
                // time limit, so shutdown lasts as long as the synchronization does.
                do
                {
                    Thread.Sleep(10);
                    System.Windows.Forms.Application.DoEvents();
                }
                while (GlobalStuff.g_Outsider.SynchronizationRunning());

                // The form is killed and nulled here, so the general form cleanup below finds null
                // and skips it.
                if (GlobalStuff.mOFTForm != null )
                {
                    GlobalStuff.mOFTForm.KillHim();
                    GlobalStuff.mOFTForm = null;
                }
            }

            //----------RELEASE ALL
            Logging.DebugMessage("Disconnection...started", Logging.MsgTypes.msgDebug, "Connect.OnDisconnection");

            //unload the event handlers of Outlook
            explorers = null;
            inspectors = null;

            // The timer is stopped before the reference is dropped, so it raises no further
            // scheduled Elapsed events during teardown.
            if (_OutlookChecker != null)
            {
                _OutlookChecker.Stop();
                _OutlookChecker = null;
            }

            if (GlobalStuff.mOFTForm != null)
            {
                GlobalStuff.mOFTForm.KillHim();
                GlobalStuff.mOFTForm = null;
            }

            if (GlobalStuff.frmListener != null)
            {
                GlobalStuff.frmListener.KillHim();
                GlobalStuff.frmListener = null;
            }

            if (GlobalStuff.fulltxtFom != null)
            {
                GlobalStuff.fulltxtFom.KillHim();
                GlobalStuff.fulltxtFom = null;
            }

            // OFT and XInspector cleanup run after all known forms are closed and before the RDO
            // session is logged off.
            OFT.OFTDone();
            XInspector.Done();

            // log off
            if (GlobalStuff.mRDOSession != null)
            {
                // Logoff runs only on a live session, and the field is set to null either way.
                GlobalStuff.mRDOSession.Logoff();
            }
            GlobalStuff.mRDOSession = null;

            GlobalStuff.mPreviousItemInfo = null;
            GlobalStuff.g_Outsider = null;
            GlobalStuff.oApp = null;
            GlobalStuff.retentions = null;
            // Temporary files are removed last, after every component above has been shut down.
            Misc.DeleteTempFiles();

            Logging.DebugMessage("Disconnection...finished", Logging.MsgTypes.msgDebug, "Connect.OnDisconnection");
            Logging.DebugMessage("Quit", Logging.MsgTypes.msgDebug, "Connect.oApp_Quit");
        }
        /// <summary>
        /// This is the VSTO Shutdown handler wired in InternalStartup, and it passes all of the
        /// work to ThisAddIn_Quit.
        /// </summary>
        private void ThisAddIn_Shutdown(object sender, EventArgs e)
        {
            ThisAddIn_Quit();
        }


        /// <summary>
        /// Forwards a CXExplorer invalidation request to the ribbon. The ID "MyTab" (a
        /// case-sensitive match) refreshes the whole ribbon with Invalidate, and any other ID
        /// refreshes only that control, so Office queries its callbacks again. Nothing happens
        /// until the ribbon connector and its Ribbon both exist.
        /// </summary>
        private void Explorer_InvalidateControl(object sender, CXExplorer.InvalidateEventArgs e)
        {
            if (_ribbonConnector != null && _ribbonConnector.Ribbon != null)
            {
                if (string.Compare(e.ControlID, "MyTab") == 0)
                {
                    _ribbonConnector.Ribbon.Invalidate();
                }
                else
                {
                    _ribbonConnector.Ribbon.InvalidateControl(e.ControlID);
                }
            }
        }


        /// <summary>
        /// Close handler for a CXExplorer. It unsubscribes itself first, so the closed wrapper no
        /// longer holds a handler pointing back to this add-in, and then drops the wrapper from
        /// GlobalStuff.CXExplorers. The Contains check makes a repeated close or an unlisted
        /// wrapper do nothing.
        /// </summary>
        void explorers_Close(object sender, EventArgs e)
        {
            CXExplorer Exp;
            Exp = (CXExplorer)sender;
            Exp.Close -= new EventHandler(explorers_Close);
            if (GlobalStuff.CXExplorers.Contains(Exp))
            {
                GlobalStuff.CXExplorers.Remove(Exp);
            }
        }
        /// <summary>
        /// Configures the pending explorer in newCXExp with the current add-in mode on the first
        /// folder switch after it was set, then clears it. Later switches do nothing until another
        /// explorer is placed in newCXExp.
        /// </summary>
        private void Explorer_FolderSwitch()
        {
            if (newCXExp != null)
            {
                newCXExp.ConfigureExplorer(GlobalStuff.mStatus.mAddinMode);
                newCXExp = null;
            }
        }

        /// <summary>
        /// VSTO exposes this object to other code through the COM add-in's Object property. When
        /// UseDirectMessageDownload is on, null is returned and no AddInUtilities is exposed;
        /// otherwise one instance is created lazily and reused.
        /// </summary>
        protected override object RequestComAddInAutomationService()
        {
            if (TelveZa.Properties.Settings.Default.UseDirectMessageDownload)
            {
                return null;
            }
            if (utilities == null) {
                utilities = new AddInUtilities();
            }
            return utilities;
        }

        /// <summary>
        /// Handles every new Outlook inspector window. It reads the entry ID, subject, a date and
        /// the message class from mail, appointment, task, contact or post items, and any other
        /// item type keeps the empty defaults. An item with an entry ID never gets a wrapper here:
        /// for a PAM class its queue entry is removed, or, when none exists, the message may be
        /// downloaded. An item without an entry ID is matched the same way and gets a CXInspector
        /// unless its queue entry has no InspectorType. Errors are logged and swallowed, and
        /// finally releases the COM objects still held.
        /// </summary>
        private void Inspectors_NewInspector(Outlook.Inspector Inspector)
        {
            object inspectorItem = null;
            CInspectorInfo ii = null;
            CXInspector xi = null;
            Outlook.UserProperties props = null;
            try
            {
                Logging.DebugMessage("Entered", Logging.MsgTypes.msgDebug, "ThisAddIn.Inspectors_NewInspector");

                string entryID = "";
                string subject = "";
                string messageClass = "";
                props = null;
                // MinValue remains when the item is none of the five handled types, and it is then
                // the date passed to the queue lookup.
                DateTime receivedDate = System.DateTime.MinValue;

                //  for protecting email close in case of .msg attachment preview on Outlook
                inspectorItem = Inspector.CurrentItem;
                // Mail items give ReceivedTime and the other types below give CreationTime, which
                // matches the date CreateXInspector stores on the wrapper.
                if (inspectorItem is Outlook.MailItem)
                {
                    Outlook.MailItem inspectorMailItem = (Outlook.MailItem)inspectorItem;
                    entryID = inspectorMailItem.EntryID;
                    subject = inspectorMailItem.Subject;
                    receivedDate = inspectorMailItem.ReceivedTime;
                    messageClass = inspectorMailItem.MessageClass;
                    // UserProperties is a separate COM object kept after the item is released. It
                    // supplies the document and location IDs below and is released in finally.
                    props = inspectorMailItem.UserProperties;
                    // The cast gives the same wrapper as inspectorItem, so it is released once here
                    // and inspectorItem is cleared for finally.
                    if (Marshal.IsComObject(inspectorMailItem))
                        Marshal.ReleaseComObject(inspectorMailItem);
                    inspectorMailItem = null;
                    inspectorItem = null;
                }
                else if (inspectorItem is Outlook.AppointmentItem)
                {
                    Outlook.AppointmentItem inspectorMailItem = (Outlook.AppointmentItem)inspectorItem;
                    entryID = inspectorMailItem.EntryID;
                    subject = inspectorMailItem.Subject;
                    receivedDate = inspectorMailItem.CreationTime;
                    messageClass = inspectorMailItem.MessageClass;
                    props = inspectorMailItem.UserProperties;
                    if (Marshal.IsComObject(inspectorMailItem))
                        Marshal.ReleaseComObject(inspectorMailItem);
                    inspectorMailItem = null;
                    inspectorItem = null;
                }
                else if (inspectorItem is Outlook.TaskItem)
                {
                    Outlook.TaskItem inspectorMailItem = (Outlook.TaskItem)inspectorItem;
                    entryID = inspectorMailItem.EntryID;
                    subject = inspectorMailItem.Subject;
                    receivedDate = inspectorMailItem.CreationTime;
                    messageClass = inspectorMailItem.MessageClass;
                    props = inspectorMailItem.UserProperties;
                    if (Marshal.IsComObject(inspectorMailItem))
                        Marshal.ReleaseComObject(inspectorMailItem);
                    inspectorMailItem = null;
                    inspectorItem = null;
                }
                else if (inspectorItem is Outlook.ContactItem)
                {
                    Outlook.ContactItem inspectorMailItem = (Outlook.ContactItem)inspectorItem;
                    entryID = inspectorMailItem.EntryID;
                    subject = inspectorMailItem.Subject;
                    receivedDate = inspectorMailItem.CreationTime;
                    messageClass = inspectorMailItem.MessageClass;
                    props = inspectorMailItem.UserProperties;
                    if (Marshal.IsComObject(inspectorMailItem))
                        Marshal.ReleaseComObject(inspectorMailItem);
                    inspectorMailItem = null;
                    inspectorItem = null;
                }
                else if (inspectorItem is Outlook.PostItem)
                {
                    Outlook.PostItem inspectorMailItem = (Outlook.PostItem)inspectorItem;
                    entryID = inspectorMailItem.EntryID;
                    subject = inspectorMailItem.Subject;
                    receivedDate = inspectorMailItem.CreationTime;
                    messageClass = inspectorMailItem.MessageClass;
                    props = inspectorMailItem.UserProperties;
                    if (Marshal.IsComObject(inspectorMailItem))
                        Marshal.ReleaseComObject(inspectorMailItem);
                    inspectorMailItem = null;
                    inspectorItem = null;
                }

                Logging.DebugMessage("Message class: " + messageClass, Logging.MsgTypes.msgDebug, "Connect.Inspectors_NewInspector");

                Logging.DebugMessage("New Inspector >> EntryID >>  " + entryID, Logging.MsgTypes.msgDebug, "Connect.Inspectors_NewInspector");
                // Computed once, because both branches below use it.
                bool isPamMessageClass = GlobalStuff.IsPamMessage(messageClass);

                if (string.IsNullOrEmpty(entryID) == false)
                {
                    // if this message is from the INFORMATION store we are dealing with an email that was 
                    // either opened from a shortcut or a preview of a PAM email.
                    if (isPamMessageClass)
                    {
                        // if we get the spawned inspector event back it means that the inspector wasn't intercepted
                        // during the PrepareForMimeBranchType or PrepareForOpen stages.
                        // This is a failsafe
                        ii = null;
                        // The lookup uses subject and date, and GetAndRemove takes the entry out,
                        // so one queued entry serves only one window.
                        if (XInspector.mInspectorQueue != null)
                        {
                            ii = XInspector.mInspectorQueue.GetAndRemove(subject, receivedDate);
                        }

                        // No queued entry: with UseDirectMessageDownload on, the message goes to
                        // DownloadAndProcess by entry ID and mailbox store, and either way the
                        // method returns without a wrapper. When an entry was found, flow
                        // continues to the outer else and only logs.
                        if (ii == null)
                        {
                            Logging.DebugMessage("We have received an opened shortcut. This indicates that the form code failed to run or failed to detect the addin.", Logging.MsgTypes.msgDebug, "ThisAddIn.Inspectors_NewInspector");
                            if (TelveZa.Properties.Settings.Default.UseDirectMessageDownload)
                            {
                                Logging.DebugMessage("DownloadAndProcess started.", Logging.MsgTypes.msgDebug, "ThisAddIn.Inspectors_NewInspector");
                                GlobalStuff.g_Outsider.DownloadAndProcess(entryID, GlobalStuff.mMailboxStoreENTRYID, "iMsgOPEN", 0, false);
                                Logging.DebugMessage("DownloadAndProcess finished.", Logging.MsgTypes.msgDebug, "ThisAddIn.Inspectors_NewInspector");
                            }
                            Logging.DebugMessage("Message was processed", Logging.MsgTypes.msgDebug, "ThisAddIn.Inspectors_NewInspector");
                            // finally still runs after this return and releases props.
                            return;
                        }
                    }
                }

                //see if this is a message that came from a PAM window, eg: CXReply
                //which means that the entryid for the message is not available therefore we are dealing with subject|received DateTime combination

                if (string.IsNullOrEmpty(entryID))
                {
                    // The log shows the key in short date and time form without seconds, although
                    // the lookup receives the full DateTime.
                    Logging.DebugMessage(string.Concat("Message props ", subject, "|", receivedDate.ToShortDateString(), " ", receivedDate.ToShortTimeString()), Logging.MsgTypes.msgDebug, "Connect.Inspectors_NewInspector");
                    if (XInspector.mInspectorQueue != null)
                    {
                        ii = XInspector.mInspectorQueue.GetAndRemove(subject, receivedDate);
                    }

                    // No queued entry means a plain window. If the item still carries a PAM
                    // message class and its user properties are available, the document is
                    // downloaded by the ID and location stored in those properties before a
                    // REGULAR wrapper is attached.
                    if (ii == null)
                    {
                        Logging.DebugMessage("REGULAR inspector = no special object", Logging.MsgTypes.msgDebug, "ThisAddIn.Inspectors_NewInspector");
                        if (isPamMessageClass == true && props != null)
                        {
                            string id = MAIN.GetDOCIDFromItem(props);
                            int lid = MAIN.GetLocationIDFromItem(props);
                            GlobalStuff.g_Outsider.DownloadAndProcess(id, lid, "iMsgOPEN", 0);
                        }
                        Logging.DebugMessage("Special inspector = Creating CXInspector to regular inspector", Logging.MsgTypes.msgDebug, "ThisAddIn.Inspectors_NewInspector");
                        // A new CInspectorInfo of type REGULAR stands in for a window that has no
                        // queued entry.
                        ii = new CInspectorInfo();
                        ii.InspectorType = "REGULAR";
                        xi = CreateXInspector(Inspector, ii);
                        XInspector.mSpecialInspectors.Add(xi);
                        Logging.DebugMessage("Creating new XInspector to regular inspector finished with SUCCESS. Inspector count = " + XInspector.mSpecialInspectors.Count, Logging.MsgTypes.msgDebug, "XInspector.Inspectors_NewInspector");
                    }
                    else
                    {
                        // A queued entry without a type means the window gets no wrapper. A typed
                        // entry gets one, and CreateXInspector copies the entry's parent, flags
                        // and variables into it.
                        if (String.IsNullOrEmpty(ii.InspectorType))
                        {
                            Logging.DebugMessage("REGULAR inspector = no special object", Logging.MsgTypes.msgDebug, "ThisAddIn.Inspectors_NewInspector");
                        }
                        else
                        {
                            Logging.DebugMessage("Special inspector = Creating CXInspector", Logging.MsgTypes.msgDebug, "ThisAddIn.Inspectors_NewInspector");
                            xi = CreateXInspector(Inspector, ii);
                            XInspector.mSpecialInspectors.Add(xi);
                            Logging.DebugMessage("Creating new XInspector finished with SUCCESS. Inspector count = " + XInspector.mSpecialInspectors.Count, Logging.MsgTypes.msgDebug, "XInspector.Inspectors_NewInspector");
                        }
                    }
                }
                else
                {
                    // A non-empty entry ID reaches this point only when the item is not a PAM
                    // class or its queue entry was found, and in both cases no wrapper is created.
                    Logging.DebugMessage("Message from information store", Logging.MsgTypes.msgDebug, "ThisAddIn.Inspectors_NewInspector");
                }

                Logging.DebugMessage("Finished", Logging.MsgTypes.msgDebug, "ThisAddIn.Inspectors_NewInspector");
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Error: " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "ThisAddIn.Inspectors_NewInspector");
            }
            finally
            {
                // inspectorItem is still set here only when the item was none of the five handled
                // types, or when an exception came before the branch cleared it.
                if (inspectorItem != null)
                {
                    if (System.Runtime.InteropServices.Marshal.IsComObject(inspectorItem))
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(inspectorItem);
                    inspectorItem = null;
                }

                // Drops the parent reference held by the CInspectorInfo, which may be the object
                // just taken from the queue; CreateXInspector has already copied it to the
                // wrapper.
                if (ii != null)
                {
                    if (ii.InspectorParent != null)
                    {
                        ii.InspectorParent = null;
                    }
                    ii = null;
                }

                if (xi != null)
                {
                    xi = null;
                }

                if (props != null)
                {
                    if (System.Runtime.InteropServices.Marshal.IsComObject(props))
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(props);
                    props = null;
                }
                Inspector = null;
            }
            
        }

        /// <summary>
        /// Creates and instance of a special inspector class
        /// </summary>
        /// <param name="inspObj">Inspector object</param>
        /// <param name="inspectorInfo">Informationabout inspector</param>
        /// <returns>A specific XInspector object.</returns>
        private CXInspector CreateXInspector(Outlook.Inspector inspObj, CInspectorInfo inspectorInfo)
        {
            CXInspector xInspector = null;
            object o = null;

            try
            {
                Logging.DebugMessage("New XInspector ID = " + XInspector.mSpecialInspectors.Count, Logging.MsgTypes.msgDebug, "XInspector.CreateXInspector");
                // Builds the wrapper and then copies identity from inspectorInfo. The ID is the
                // current count of mSpecialInspectors, so with three wrappers listed the new one
                // gets 3 before the caller adds it.
                xInspector = new CXInspector(inspObj);

                // A null inspector is only logged here. The later CurrentItem read then throws,
                // and the catch returns null.
                if (inspObj == null)
                {
                    Logging.DebugMessage("Error >> Inspector is empty!", Logging.MsgTypes.msgDebug, "XInspector.CreateXInspector");
                }

                xInspector.InspectorParent = inspectorInfo.InspectorParent;				        // Set parent inspector
                xInspector.InspectorID = XInspector.mSpecialInspectors.Count;    // Set ID
                xInspector.InspectorType = inspectorInfo.InspectorType;					        // Inspector type eg.: PAM
                xInspector.InspectorFlags = inspectorInfo.flag;                              // setting the same flags that the form has receieved in OnDisplay

                // Without queued custom variables the wrapper gets an empty InspectorProps, so
                // CustomVariables is never left null.
                if (inspectorInfo.CustomVariables == null)				                    // There is no CustomVariableCollection
                {
                    xInspector.CustomVariables = new InspectorProps();
                }
                else                                                        
                {
                    xInspector.CustomVariables = inspectorInfo.CustomVariables;		// Overwrite original with the new
                }
                xInspector.SetItem();
                xInspector.InternalItemInfo = inspectorInfo.InternalItemInfo;                   // Save item info
                // CurrentItem is read again as its own COM reference, used for the subject and
                // date, and released in finally; the caller's copy has already been released.
                o = inspObj.CurrentItem;

                // Mail uses ReceivedTime and the other three types use CreationTime, the same
                // dates Inspectors_NewInspector uses for the queue lookup. A post or any other
                // item leaves Subject and ReceivedDate as the constructor set them.
                if (o is Outlook.MailItem)
                {
                    xInspector.Subject = ((Outlook.MailItem)o).Subject;
                    xInspector.ReceivedDate = ((Outlook.MailItem)o).ReceivedTime;
                }
                else if (o is Outlook.AppointmentItem)
                {
                    xInspector.Subject = ((Outlook.AppointmentItem)o).Subject;
                    xInspector.ReceivedDate = ((Outlook.AppointmentItem)o).CreationTime;
                }
                else if (o is Outlook.TaskItem)
                {
                    xInspector.Subject = ((Outlook.TaskItem)o).Subject;
                    xInspector.ReceivedDate = ((Outlook.TaskItem)o).CreationTime;
                }
                else if (o is Outlook.ContactItem)
                {
                    xInspector.Subject = ((Outlook.ContactItem)o).Subject;
                    xInspector.ReceivedDate = ((Outlook.ContactItem)o).CreationTime;
                }

                // The finally block nulls the local only after this return value is taken, so the
                // caller still receives the wrapper.
                return xInspector;
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Creating new XInspector failed! Error = " + Logging.FormatError(ex), Logging.MsgTypes.msgDebug, "XInspector.CreateXInspector");
                return null;
            }
            finally
            {
                if (o != null)
                {
                    if (System.Runtime.InteropServices.Marshal.IsComObject(o))
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(o);
                    o = null;
                }
                xInspector = null;
                inspObj = null;
            }
        }
        /// <summary>
        /// Closes an inspector after a 50 ms pause, discarding unsaved changes without a prompt.
        /// The cast to _Inspector is needed because the Inspector interface exposes both a Close
        /// method and a Close event, so a direct call would be ambiguous.
        /// </summary>
        private void CloseInspector(Outlook.Inspector Inspector)
        {
            Thread.Sleep(50);
            Outlook._Inspector myInspector = (Outlook._Inspector)Inspector;
            myInspector.Close(Outlook.OlInspectorClose.olDiscard);

        }
        /// <summary>
        /// Starts the periodic connection check. lInterval is in seconds and Timer takes
        /// milliseconds, so 30 gives a 30000 ms interval. A running timer is stopped and replaced
        /// by a new instance, the Elapsed handler is attached to that instance, and it repeats
        /// because AutoReset keeps its default of true. Failures are logged.
        /// </summary>
        private void StartOutlookCheckTimer(long lInterval)
        {
            try
            {
                if (_OutlookChecker == null)
                {
                    _OutlookChecker = new System.Timers.Timer(lInterval * 1000);
                }
                else
                {
                    _OutlookChecker.Stop();
                    _OutlookChecker = new System.Timers.Timer(lInterval * 1000);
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
        /// Timer tick, raised on a thread-pool thread because no SynchronizingObject is set. The
        /// check is skipped when the add-in is disabled globally or for the user. Otherwise the URL
        /// is built from the server's Protocol, "://", its ServerName and the fixed service path,
        /// and an asynchronous call is started whose result arrives in mOutlookWebChecker_OnFinish.
        /// </summary>
        private void _OutlookChecker_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            Logging.DebugMessage("Check Outlook connection", Logging.MsgTypes.msgDebug, "Connect._OutlookChecker_Elapsed");
            if (GlobalStuff.mStatus.mTotalDisabled || GlobalStuff.mStatus.mDisabledForUser)
            {
                return;
            }

            // The completion handler is added once, to a new checker; the checker is only
            // recreated after OnFinish sets it to null.
            if (mOutlookWebChecker == null)
            {
                mOutlookWebChecker = new BackgroundWeb();
                mOutlookWebChecker.OnFinish += new BackgroundWeb.OnFinishEventHandler(mOutlookWebChecker_OnFinish);
            }

            // Without a connected server, the retrieve server is used and stored, so later ticks
            // check that same server.
            if (GlobalStuff.mConnectedServer == null)
            {
                GlobalStuff.mConnectedServer = GlobalStuff.mRetrieveServer;
            }

            String URL = GlobalStuff.mConnectedServer.Protocol + "://" +
                        GlobalStuff.mConnectedServer.ServerName +
                        "/exchangePAMWS/exchangePAMWS.asmx";

            Logging.DebugMessage("Check URL = " + URL, Logging.MsgTypes.msgDebug, "Connect._OutlookChecker_Elapsed");

            try
            {
                // If a previous call has not finished, the checker is still non-null and this call
                // is started on the same instance.
                mOutlookWebChecker.StartAsyncWebServiceCall(URL);
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Some errors found = " + Logging.FormatError(ex), Logging.MsgTypes.msgDebug, "Connect._OutlookChecker_Elapsed");
            }

        }

        /// <summary>
        /// Completion of the web check. wasOnLine starts from Config.IsOutlookOnline() and is
        /// forced to false when the call failed or the HTTP code is not 200. Reconnect runs when
        /// the stored GlobalStuff.mIsOnline disagrees with the mode, and it runs again when
        /// wasOnLine differs from mIsOnline, after mIsOnline is refreshed from
        /// Config.IsSessionOnLine2(). For example, stored online, Normal mode and code 500 skip the
        /// first test but trigger the second.
        /// </summary>
        private void mOutlookWebChecker_OnFinish(bool isSuccess, int httpCode, string errorInfo)
        {
            try
            {
                Logging.DebugMessage("Check web connection result " + httpCode, Logging.MsgTypes.msgDebug, "Connect.mOutlookWebChecker_OnFinish");
                Logging.DebugMessage("Addin mode = " + GlobalStuff.mStatus.mAddinMode, Logging.MsgTypes.msgDebug, "Connect.mOutlookWebChecker_OnFinish");
                Logging.DebugMessage("Outlook mode = " + GlobalStuff.mStatus.mConnectionStatus, Logging.MsgTypes.msgDebug, "Connect.mOutlookWebChecker_OnFinish");

                bool wasOnLine = Config.IsOutlookOnline();
                if (isSuccess == false || httpCode != 200)
                {
                    wasOnLine = false;
                }

                if (GlobalStuff.mIsOnline == true)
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

                if (wasOnLine != GlobalStuff.mIsOnline)
                {
                    GlobalStuff.mIsOnline = Config.IsSessionOnLine2();
                    Connect.Reconnect();
                }

                // Clearing the checker makes the next tick create a new BackgroundWeb with its
                // handler. If an exception is thrown before this line, the old instance stays and
                // is reused.
                mOutlookWebChecker = null;
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Some errors found " + Logging.FormatError(ex), Logging.MsgTypes.msgDebug, "Connect.mOutlookWebChecker_OnFinish");
            }
        }

        #region VSTO generated code

        /// <summary>
        ///  This method is required to support the Visual Studio Tools for Office Designer.
        ///  Do not modify the contents of this method with the code editor.
        /// </summary>
        private void InternalStartup()
        {
            // FinishInitialization calls this before OnStartup, so both handlers are attached in
            // time.
            this.Startup += new System.EventHandler(ThisAddIn_Startup);
            this.Shutdown += new System.EventHandler(ThisAddIn_Shutdown);
        }

        #region VSTO generated code

        /// <summary>
        /// This method is required to support the Visual Studio Tools for Office
        /// designer. Do not modify the contents of this method with the
        /// code editor.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0"), global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void Initialize()
        {
            base.Initialize();
            this.Application = base.GetHostItem<Microsoft.Office.Interop.Outlook.Application>(typeof(Microsoft.Office.Interop.Outlook.Application), "Application");
            global::TelveZa.Globals.ThisAddIn = this;
            // Visual styles are enabled before any Windows Forms control is created by the steps
            // that follow.
            global::System.Windows.Forms.Application.EnableVisualStyles();
            this.InitializeCachedData();
            this.InitializeControls();
            this.InitializeComponents();
            this.InitializeData();
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0"), global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FinishInitialization()
        {
            // Handlers must be attached before OnStartup raises Startup, otherwise
            // ThisAddIn_Startup would not run.
            this.InternalStartup();
            this.OnStartup();
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0"), global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeDataBindings()
        {
            // Begin and end wrap data binding, so the add-in and its task pane collection are
            // initialized together.
            this.BeginInitialization();
            this.BindToData();
            this.EndInitialization();
        }
        /// <summary>
        /// Initializes the cached data.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0"), global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitializeCachedData()
        {
            // Without a data host there is no cache to fill. With one, cached members are filled
            // only when the host reports its cache as initialized.
            if ((null == this.DataHost))
            {
                return;
            }
            if (((global::Microsoft.Office.Tools.ICachedDataProvider)(this.DataHost)).IsCacheInitialized)
            {
                ((global::Microsoft.Office.Tools.ICachedDataProvider)(this.DataHost)).FillCachedData(this);
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0"), global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitializeData()
        {
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0"), global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void BindToData()
        {
        }

        /// <summary>
        /// StartCaching, StopCaching, IsCached and NeedsFill all forward to the data host's
        /// ICachedDataProvider for the named member.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void StartCaching(string MemberName)
        {
            ((global::Microsoft.Office.Tools.ICachedDataProvider)(this.DataHost)).StartCaching(this, MemberName);
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void StopCaching(string MemberName)
        {
            ((global::Microsoft.Office.Tools.ICachedDataProvider)(this.DataHost)).StopCaching(this, MemberName);
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool IsCached(string MemberName)
        {
            return ((global::Microsoft.Office.Tools.ICachedDataProvider)(this.DataHost)).IsCached(this, MemberName);
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0"), global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void BeginInitialization()
        {
            this.BeginInit();
            this.CustomTaskPanes.BeginInit();
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0"), global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void EndInitialization()
        {
            // EndInit runs in the reverse order of BeginInitialization, so the task pane
            // collection finishes inside the add-in's own initialization.
            this.CustomTaskPanes.EndInit();
            this.EndInit();
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0"), global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitializeControls()
        {
            // The collection is created through Globals.Factory with this add-in as its owner, and
            // OnShutdown disposes it.
            this.CustomTaskPanes = ((global::Microsoft.Office.Tools.Factory)(global::TelveZa.Globals.Factory)).CreateCustomTaskPaneCollection(null, null, "CustomTaskPanes", "CustomTaskPanes", this);
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0"), global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitializeComponents()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool NeedsFill(string MemberName)
        {
            return ((global::Microsoft.Office.Tools.ICachedDataProvider)(this.DataHost)).NeedsFill(this, MemberName);
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0"), global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void OnShutdown()
        {
            // Task panes are disposed before the base shutdown runs.
            this.CustomTaskPanes.Dispose();
            base.OnShutdown();
        }

        #endregion

        #endregion
    }
}
