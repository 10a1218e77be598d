/*
 * Starts and wires up an Outlook add-in. At startup it records the application and its major
 * version, reads the debug level, texts and configuration, and fills the shared GlobalStuff
 * objects. It then hooks inspector and explorer creation, runs a first connect, and starts two
 * timers: a one-shot reconnect after five seconds and a periodic connection check. Each new
 * explorer window gets a CXExplorer wrapper in the shared list, with the same Close and
 * InvalidateControl handlers plus a FolderSwitch hook. FindCXExplorer maps an Outlook explorer
 * back to its wrapper.
 */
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

namespace TelveZa
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed partial class ThisAddIn
    {

        /// <summary>
        /// Outlook application object; startup copies it into GlobalStuff.oApp so other classes
        /// reach the same instance.
        /// </summary>
        internal Microsoft.Office.Interop.Outlook.Application Application;

        /// <summary>
        /// The event sources are kept in fields so their COM wrappers stay referenced; otherwise
        /// they could be collected and NewInspector or NewExplorer would stop firing.
        /// </summary>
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

        /// <summary>
        /// Holds only the most recently created wrapper; GlobalStuff.CXExplorers holds all of them.
        /// </summary>
        CXExplorer newCXExp;

        string ctxArchiveGuid = "";
        string ctxRestoreGuid = "";
        /// <summary>
        /// Passed for omitted optional COM parameters.
        /// </summary>
        object missing = System.Type.Missing;



        /// <summary>
        /// Sets up everything the add-in works with: the globals, the texts, the configuration,
        /// the Outlook events, the first connect (no server call) and the timers that contact the
        /// server.
        /// </summary>
        private void ThisAddIn_Startup(object sender, System.EventArgs e)
        {
            GlobalStuff.oApp = this.Application;
            // A version string such as "12.0.0.6423" splits on dots to "12", giving major 12.
            int major = int.Parse(this.Application.Version.Split('.')[0]);
            // 14 and above map to OL2010, 12 to OL2007, 11 to OL2003, 10 to OL2002, and any other
            // value to OL2000.
            GlobalStuff.mOutlookVersion = major >= 14 ? GlobalStuff.OutlookVersions.OL2010 : major == 12 ? GlobalStuff.OutlookVersions.OL2007
                : major == 11 ? GlobalStuff.OutlookVersions.OL2003 : major == 10 ? GlobalStuff.OutlookVersions.OL2002 : GlobalStuff.OutlookVersions.OL2000;
            GlobalStuff.mDebugLevel = Config.GetDebugLevel();
            InternTxt.Internationalize();
            Config.ReadBasicConfiguration();

            GlobalStuff.g_Outsider = new COutsider();
            GlobalStuff.mBalancer = new LoadBalancer();
            GlobalStuff.mAddinRights = new CAddinRights();
            GlobalStuff.frmListener = new Forms.frmOutlookListener();
            GlobalStuff.CXExplorers = new List<CXExplorer>();
            newCmdBars = new List<Core.CommandBars>();
            _buttonEventHandler = new ButtonEventHandler(this);
            XInspector.Init();

            // The globals and the explorer list are created before these events are hooked, so a
            // handler that fires early finds them.
            inspectors = this.Application.Inspectors;
            inspectors.NewInspector += new Outlook.InspectorsEvents_NewInspectorEventHandler(Inspectors_NewInspector);
            explorers = this.Application.Explorers;
            explorers.NewExplorer += new Outlook.ExplorersEvents_NewExplorerEventHandler(Explorers_NewExplorer);

            Connect.FirstConnect();
            // The explorer already open at startup raises no NewExplorer, so its wrapper's Close
            // and InvalidateControl are wired here after FirstConnect.
            Connect.mActiveExp.Close += new EventHandler(explorers_Close);
            Connect.mActiveExp.InvalidateControl += new EventHandler<CXExplorer.InvalidateEventArgs>(Explorer_InvalidateControl);

            // The first server contact comes from these timers, five seconds after startup.
            StartAddinStarterTimer();
            StartOutlookCheckTimer(GlobalStuff.mConnectionCheckInterval);
        }

        /// <summary>
        /// A new explorer window gets its wrapper; it is configured on its first folder switch.
        /// </summary>
        private void Explorers_NewExplorer(Outlook.Explorer Explorer)
        {
            newCXExp = new CXExplorer(Explorer);
            GlobalStuff.CXExplorers.Add(newCXExp);
            newCXExp.Close += new EventHandler(explorers_Close);
            newCXExp.InvalidateControl += new EventHandler<CXExplorer.InvalidateEventArgs>(Explorer_InvalidateControl);
            ((Outlook.ExplorerEvents_10_Event)Explorer).FolderSwitch += new Outlook.ExplorerEvents_10_FolderSwitchEventHandler(Explorer_FolderSwitch);
        }

        private void StartAddinStarterTimer()
        {

            try
            {
                // The timer is created once; a second call stops and restarts it, so the
                // five-second countdown begins again.
                if (_addinStarter == null)
                {
                    _addinStarter = new System.Timers.Timer(5000);
                    _addinStarter.Elapsed += new System.Timers.ElapsedEventHandler(AddinStarter_Elapsed);
                }
                else
                {
                    _addinStarter.Stop();
                }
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
            // Stopping first makes this a single run, even though the timer keeps its default
            // repeat setting.
            _addinStarter.Stop();

            try
            {
                Connect.Reconnect();
                // "Synchronize when Outlook starts": one synchronization once the add-in is connected,
                // started on the UI thread (this timer runs on a worker thread), as the ribbon starts it.
                if (GlobalStuff.g_OFTAutosynchronize && GlobalStuff.mAddinRights.OfflineSync && GlobalStuff.mStatus.mAddinMode == GlobalStuff.AddinModes.Normal)
                {
                    // BeginInvoke queues the call on the thread that created frmListener and
                    // returns without waiting.
                    GlobalStuff.frmListener.BeginInvoke(new System.Windows.Forms.MethodInvoker(OFT.StartOfflineSynchronization));
                }
            }
            catch (Exception ex)
            {
                // A failed reconnect is only logged, and the starter timer stays stopped.
                Logging.DebugMessage("Some errors found = " + Logging.FormatError(ex), Logging.MsgTypes.msgDebug, "Connect.AddinStarter_Elapsed");

            }
        }


        /// <summary>
        /// Compares each wrapper's explorer by reference and returns the first match, or null when
        /// none matches or the list is empty.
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

    }
}
