/*
 * Answers Outlook's ribbon callbacks for the add-in's explorer tab and item context menus. It
 * supplies the ribbon XML and, for each control id, decides visibility, enabled state, labels,
 * tips, images, click handling and the retention-category drop-down items. Each callback switches
 * on control.Id and hands off to a per-control helper. The helpers combine
 * GlobalStuff.mEnableMenu, the wrapper's mAddinModeX, GlobalStuff.mAddinRights and, for actions
 * that depend on the selection, the selection count and the IsPamMessageBind result. The wrapper
 * for the active explorer is found by FindCXExplorer and cached in _cxExp: GetEnableTab and
 * GetSelectedItemID refresh it, GetVisible fills it only when empty, and GetEnable uses whatever
 * is cached. Most callbacks catch exceptions and fall back to hidden, disabled, empty or null
 * results.
 */
#pragma warning disable 1591

using System;
using System.Diagnostics;
using Microsoft.Office;
using Microsoft.Office.Interop.Outlook;
using Redemption;

namespace TelveZa
{
    /// <summary>
    /// Office reaches IRibbonExtensibility and every callback below through COM, so the class must
    /// be COM-visible for the ribbon XML to bind to these public methods by name.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public class RibbonConnector : Microsoft.Office.Core.IRibbonExtensibility, IRibbonConnector
    {
        #region private members
        /// <summary>
        /// Holds the IRibbonUI handed over in OnLoad or through the Ribbon property; nothing else
        /// in this class reads it.
        /// </summary>
        private Microsoft.Office.Core.IRibbonUI _ribbon;
        /// <summary>
        /// Cached wrapper of the active explorer, shared by the visibility, enable,
        /// retention-category and selected-item callbacks. It stays null until a lookup succeeds. A
        /// null value makes the helpers that read mAddinModeX throw, and their calling callback
        /// catches that.
        /// </summary>
        private CXExplorer _cxExp = null;
        #endregion

        #region Constructor
        public RibbonConnector()
        {
        }

        #endregion

        #region ThisAddin and interfaces

        /// <summary>
        /// Gets or sets a reference to the Ribbon object.
        /// </summary>
        /// <value>
        /// The Ribbon.
        /// </value>
        public Microsoft.Office.Core.IRibbonUI Ribbon
        {
            get { return _ribbon; }
            set { _ribbon = value; }
        }

        #endregion

        #region Helpers
        /// <summary>
        /// Read all text from embedded resource as a string.
        /// </summary>
        private static string GetResourceText(string resourceName)
        {
            // Resources are searched in the assembly that contains this code, not in the calling
            // assembly.
            System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
            string[] resourceNames = asm.GetManifestResourceNames();

            for (int i = 0; i < resourceNames.Length; ++i)
            {
                // Matching is ordinal and ignores case, so "A.xml" and "a.XML" count as equal; the
                // first manifest name that matches wins.
                if (String.Compare(resourceName, resourceNames[i], StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // The reader owns the manifest stream and disposes it when the using block
                    // ends.
                    using (System.IO.StreamReader resourceReader = new System.IO.StreamReader(asm.GetManifestResourceStream(resourceNames[i])))
                    {
                        if (resourceReader != null)
                        {
                            return resourceReader.ReadToEnd();
                        }
                    }
                }
            }
            // Returns null, not an empty string, when no resource name matched.
            return null;
        }
        #endregion

        #region Ribbon Callbacks
        //Create callback methods here. For more information about adding callback methods,
        //visit http://go.microsoft.com/fwlink/?LinkID=271226

        public void OnLoad(Microsoft.Office.Core.IRibbonUI ribbonUI)
        {
            // Office calls this once when the ribbon loads; the stored IRibbonUI is what the
            // Ribbon property later returns.
            _ribbon = ribbonUI;
        }

        /// <summary>
        /// Office asks once per ribbon type; the returned string is the ribbon XML, and an empty
        /// string adds no customization for that type.
        /// </summary>
        public string GetCustomUI(string RibbonID)
        {
            string strRibbonUI = string.Empty;

            switch (RibbonID)
            {
                case "Microsoft.Outlook.Explorer":
                    // The explorer ribbon XML comes from the generated Properties.Resources class,
                    // not from GetResourceText.
                    strRibbonUI = Properties.Resources.RibbonPam4Exchange;
                    break;
                // Inspector windows and any other ribbon id get an empty string, so the custom tab
                // and context-menu entries exist only in explorer windows.
                default:
                    break;
            }

            return strRibbonUI;
        }

        /// <summary>
        /// returns a value to specify if a control is visible or not
        /// </summary>
        public bool GetVisible(Microsoft.Office.Core.IRibbonControl control)
        {
            // A null control is reported as hidden.
            if (control == null)
            {
                return false;
            }

            try
            {
            // The cache may not be set yet when Office asks for visibility first.
            if (_cxExp == null) { _cxExp = FindCXExplorer(GlobalStuff.ActiveExplorer); }
            // Group ids check mEnableMenu, mode and rights. Most button ids return true and rely
            // on the group's state, while the retention combo and the restore, delete and versions
            // buttons check mode and rights themselves.
            switch (control.Id)
            {
                case "grArchive": return grArchive_GetVisible();
                case "grRestore": return grRestore_GetVisible();
                case "grSearch": return grSearch_GetVisible();
                case "grSynchronization": return grSynchronization_GetVisible();
                case "grOptions": return grOptions_GetVisible();
                case "grInfo": return grInfo_GetVisible();
                case "btnArchive": return btnArchive_GetVisible();
                case "cmbRetentionCategory": return cmbRetentionCategory_GetVisible();
                // The separator shares the retention combo's visibility, so it disappears together
                // with the combo.
                case "sep1": return cmbRetentionCategory_GetVisible();
                case "btnRestore": return btnRestore_GetVisible();
                case "btnDelete": return btnDelete_GetVisible();
                case "btnVersions": return btnVersions_GetVisible();
                case "btnSearch": return btnSearch_GetVisible();
                case "btnSynchronization": return btnSynchronization_GetVisible();
                case "btnOptions": return btnOptions_GetVisible();
                case "btnInfo": return btnInfo_GetVisible();
                // Every restore context-menu entry uses the restore button's rule: Normal mode
                // plus the Restore right, without checking mEnableMenu.
                case "ctxMailItemRestore": return btnRestore_GetVisible();
                case "ctxMultipleItemsRestore": return btnRestore_GetVisible();
                case "ctxTaskItemRestore": return btnRestore_GetVisible();
                case "ctxContactItemRestore": return btnRestore_GetVisible();
                case "ctxNoteItemRestore": return btnRestore_GetVisible();
                case "ctxCalendarItemRestore": return btnRestore_GetVisible();
                case "ctxDocumentItemRestore": return btnRestore_GetVisible();
                // Every archive context-menu entry uses the archive group's rule, so unlike the
                // restore entries they are hidden when mEnableMenu is 0.
                case "ctxMailItemArchive": return grArchive_GetVisible();
                case "ctxMultipleItemsArchive": return grArchive_GetVisible();
                case "ctxTaskItemArchive": return grArchive_GetVisible();
                case "ctxContactItemArchive": return grArchive_GetVisible();
                case "ctxNoteItemArchive": return grArchive_GetVisible();
                case "ctxCalendarItemArchive": return grArchive_GetVisible();
                case "ctxDocumentItemArchive": return grArchive_GetVisible();
                // Unlisted ids, such as the tab itself, are shown.
                default: return true;
            }
            }
            catch (System.Exception e)
            {
                // Without a matching explorer wrapper the control is hidden instead of throwing
                // into Office.
                Trace.WriteLine(e.ToString());
                // Any failure, including a null cached wrapper, hides the control.
                return false;
            }
        }

        /// <summary>
        /// Shown only when the menu is enabled, the explorer wrapper is in Normal mode and the
        /// Archive right is granted; any other mode hides it.
        /// </summary>
        public bool grArchive_GetVisible()
        {
            if (GlobalStuff.mEnableMenu == 0) { return false; }
            // A null _cxExp throws here; GetVisible catches the exception and hides the control.
            if (_cxExp.mAddinModeX == GlobalStuff.AddinModes.Normal && GlobalStuff.mAddinRights.Archive) { return true; }
            return false;
        }

        /// <summary>
        /// The restore group is shown when any one of Restore, DeleteFromArchive or ShowVersion is
        /// granted, because it holds all three buttons.
        /// </summary>
        public bool grRestore_GetVisible()
        {
            if (GlobalStuff.mEnableMenu == 0) { return false; }
            if (_cxExp.mAddinModeX == GlobalStuff.AddinModes.Normal && (GlobalStuff.mAddinRights.Restore || GlobalStuff.mAddinRights.DeleteFromArchive || GlobalStuff.mAddinRights.ShowVersion)) { return true; }
            return false;
        }

        public bool grSearch_GetVisible()
        {
            if (GlobalStuff.mEnableMenu == 0) { return false; }
            if (_cxExp.mAddinModeX == GlobalStuff.AddinModes.Normal && GlobalStuff.mAddinRights.FulltextSearch) { return true; }
            return false;
        }

        public bool grSynchronization_GetVisible()
        {
            if (GlobalStuff.mEnableMenu == 0) { return false; }
            if (_cxExp.mAddinModeX == GlobalStuff.AddinModes.Normal && GlobalStuff.mAddinRights.OfflineSync) { return true; }
            return false;
        }

        /// <summary>
        /// Options are reachable in two ways: Normal mode with the ShowOptions right, or Offline
        /// mode regardless of rights.
        /// </summary>
        public bool grOptions_GetVisible()
        {
            if (GlobalStuff.mEnableMenu == 0) { return false; }
            if (_cxExp.mAddinModeX == GlobalStuff.AddinModes.Normal && GlobalStuff.mAddinRights.ShowOptions) { return true; }
            // In Offline mode every other group helper here returns false, so Options and Info are
            // the only groups left visible.
            if (_cxExp.mAddinModeX == GlobalStuff.AddinModes.Offline) { return true; }
            return false;
        }

        /// <summary>
        /// The info group stays visible even when mEnableMenu is 0.
        /// </summary>
        public bool grInfo_GetVisible()
        {
            return true;
        }

        /// <summary>
        /// Returns true without conditions; hiding is left to grArchive_GetVisible.
        /// </summary>
        public bool btnArchive_GetVisible()
        {
            return true;
        }

        /// <summary>
        /// Needs both Archive and RetentionCategory rights in Normal mode, but does not check
        /// mEnableMenu.
        /// </summary>
        public bool cmbRetentionCategory_GetVisible()
        {
            if (_cxExp.mAddinModeX == GlobalStuff.AddinModes.Normal && GlobalStuff.mAddinRights.Archive && GlobalStuff.mAddinRights.RetentionCategory) { return true; }
            return false;
        }

        /// <summary>
        /// Shared by the restore button and all seven restore context-menu entries.
        /// </summary>
        public bool btnRestore_GetVisible()
        {
            if (_cxExp.mAddinModeX == GlobalStuff.AddinModes.Normal && GlobalStuff.mAddinRights.Restore) { return true; }
            return false;
        }

        /// <summary>
        /// Visible only in Normal mode with the DeleteFromArchive right.
        /// </summary>
        public bool btnDelete_GetVisible()
        {
            if (_cxExp.mAddinModeX == GlobalStuff.AddinModes.Normal && GlobalStuff.mAddinRights.DeleteFromArchive) { return true; }
            return false;
        }

        /// <summary>
        /// Visible only in Normal mode with the ShowVersion right.
        /// </summary>
        public bool btnVersions_GetVisible()
        {
            if (_cxExp.mAddinModeX == GlobalStuff.AddinModes.Normal && GlobalStuff.mAddinRights.ShowVersion) { return true; }
            return false;
        }

        /// <summary>
        /// Returns true without conditions; whether search can be used is decided by
        /// grSearch_GetVisible and btnSearch_GetEnable.
        /// </summary>
        public bool btnSearch_GetVisible()
        {
            return true;
        }

        public bool btnSynchronization_GetVisible()
        {
            return true;
        }

        public bool btnOptions_GetVisible()
        {
            return true;
        }

        public bool btnInfo_GetVisible()
        {
            return true;
        }

        public bool ctxMailItemRestore_GetVisible()
        {
            return true;
        }

        public bool ctxMailItemArchive_GetVisible()
        {
            return true;
        }

        //---------- GET Enable ------------------------------

        public bool GetEnableTab(Microsoft.Office.Core.IRibbonControl control)
        {
            // A null control leaves the cache untouched and still enables the tab.
            if (control == null)
            {
                return true;
            }

            // Refreshes the cached wrapper for the current explorer. GetEnable never looks it up
            // itself, so its results follow whatever wrapper was cached here, in GetVisible or in
            // GetSelectedItemID.
            _cxExp = FindCXExplorer(GlobalStuff.ActiveExplorer);
            // The tab itself is enabled regardless of whether a wrapper was found.
            return true;
        }

        /// <summary>
        /// Dispatches enabled-state queries to per-control helpers that work on the cached _cxExp.
        /// </summary>
        public bool GetEnable(Microsoft.Office.Core.IRibbonControl control)
        {
            if (control == null)
            {
                return false;
            }

            // This flag is never set before it is passed on, so btnArchive_GetEnable receives
            // false.
            bool isPAMMessage = false;
            try
            {

                // With no cached wrapper no helper is called, and the control is disabled.
                if (_cxExp != null)
                {
                    // Ids missing from this switch, such as group ids, fall out of it and end up
                    // at the trace and false below, the same as a missing wrapper.
                    switch (control.Id)
                    {
                        case "btnArchive": return btnArchive_GetEnable(isPAMMessage);
                        case "cmbRetentionCategory": return cmbRetentionCategory_GetEnable();
                        case "btnRestore": return btnRestore_GetEnable();
                        case "btnDelete": return btnDelete_GetEnable();
                        case "btnVersions": return btnVersions_GetEnable();
                        case "btnSearch": return btnSearch_GetEnable();
                        case "btnSynchronization": return btnSynchronization_GetEnable();
                        case "btnOptions": return btnOptions_GetEnable();
                        case "btnInfo": return btnInfo_GetEnable();
                        case "ctxMailItemRestore": return ctxMailItemRestore_GetEnable();
                        case "ctxMultipleItemsRestore": return ctxMailItemRestore_GetEnable();
                        case "ctxTaskItemRestore": return ctxMailItemRestore_GetEnable();
                        case "ctxContactItemRestore": return ctxMailItemRestore_GetEnable();
                        case "ctxNoteItemRestore": return ctxMailItemRestore_GetEnable();
                        case "ctxCalendarItemRestore": return ctxMailItemRestore_GetEnable();
                        case "ctxDocumentItemRestore": return ctxMailItemRestore_GetEnable();
                        case "ctxMailItemArchive": return ctxMailItemArchive_GetEnable();
                        case "ctxMultipleItemsArchive": return ctxMailItemArchive_GetEnable();
                        case "ctxTaskItemArchive": return ctxMailItemArchive_GetEnable();
                        case "ctxContactItemArchive": return ctxMailItemArchive_GetEnable();
                        case "ctxNoteItemArchive": return ctxMailItemArchive_GetEnable();
                        case "ctxCalendarItemArchive": return ctxMailItemArchive_GetEnable();
                        case "ctxDocumentItemArchive": return ctxMailItemArchive_GetEnable();
                    }
                }

                // Reached both when _cxExp is null and when the id is unlisted; both cases log
                // this message.
                Trace.WriteLine("RibbonConnector >> GetEnable >> Do not found active CXExplorer!");
                return false;

            }
            catch (System.Exception e)
            {
                Trace.WriteLine(e.ToString());
                return false;
            }
        }

        //---------- GET Enable ------------------------------

        public bool btnArchive_GetEnable(bool isPAMMessage)
        {
            // bVal holds the result, bIsPam the IsPamMessageBind answer for a single selection,
            // and iSelCount the selection size.
            bool bVal = false;
            bool bIsPam = false;
            int iSelCount = 0;

            // Every selection-based helper checks the global menu switch first, so 0 disables the
            // control before mode or rights are read.
            if (GlobalStuff.mEnableMenu == 0) { return false; }
            // Any mode other than Normal disables the button.
            if ((_cxExp.mAddinModeX == GlobalStuff.AddinModes.Normal)) { bVal = GlobalStuff.mAddinRights.Archive; } else { return false; }

            // A null Selection is counted as zero items.
            if (_cxExp.activeExplorer.Selection != null) { iSelCount = _cxExp.activeExplorer.Selection.Count; }
            // With nothing selected there is nothing to act on, so the button is disabled.
            if (iSelCount == 0) { return false; }
            if (iSelCount == 1)
            {
                // Outlook collections are 1-based, so index 1 is the only selected item. If the
                // call throws, the error is logged and bIsPam stays false, so archiving remains
                // governed by the right alone.
                try { bIsPam = MAIN.IsPamMessageBind(_cxExp.activeExplorer.Selection[1]); }
                catch (System.Exception e) { Logging.DebugMessage("Error during check if selected message is archieved: " + Logging.FormatError(e), Logging.MsgTypes.msgError, "CXExplorer.OnSelectionChange"); }

                // A single item for which IsPamMessageBind returns true disables archiving;
                // otherwise the Archive right decides.
                if (bIsPam) { bVal = false; } else { bVal = GlobalStuff.mAddinRights.Archive; }
            }
            else
            {
                // With several items selected none of them is inspected. For example, three
                // selected items give exactly mAddinRights.Archive.
                bVal = GlobalStuff.mAddinRights.Archive;
            }
            return bVal;
        }

        //---------- GET Enable ------------------------------

        public bool cmbRetentionCategory_GetEnable()
        {
            bool bVal = false;
            bool bIsPam = false;
            int iSelCount = 0;

            if (GlobalStuff.mEnableMenu == 0) { return false; }
            // The combo needs both Archive and RetentionCategory in Normal mode, the same pair its
            // visibility rule uses.
            if (_cxExp.mAddinModeX == GlobalStuff.AddinModes.Normal) { bVal = (GlobalStuff.mAddinRights.Archive && GlobalStuff.mAddinRights.RetentionCategory); } else { return false; }

            if (_cxExp.activeExplorer.Selection != null) { iSelCount = _cxExp.activeExplorer.Selection.Count; }
            if (iSelCount == 0) { return false; }
            if (iSelCount == 1)
            {
                // Same 1-based single-item check as the archive button; a failure leaves bIsPam
                // false.
                try { bIsPam = MAIN.IsPamMessageBind(_cxExp.activeExplorer.Selection[1]); }
                catch (System.Exception e) { Logging.DebugMessage("Error during check if selected message is archieved: " + Logging.FormatError(e), Logging.MsgTypes.msgError, "CXExplorer.OnSelectionChange"); }

                // Follows the archive button's rule: disabled for an item that IsPamMessageBind
                // reports, otherwise governed by both rights.
                if (bIsPam) { bVal = false; } else { bVal = (GlobalStuff.mAddinRights.Archive && GlobalStuff.mAddinRights.RetentionCategory); }
            }
            else
            {
                bVal = (GlobalStuff.mAddinRights.Archive && GlobalStuff.mAddinRights.RetentionCategory);
            }
            return bVal;
        }

        //---------- GET Enable ------------------------------

        public bool btnRestore_GetEnable()
        {
            bool bVal = false;
            bool bIsPam = false;
            int iSelCount = 0;

            if (GlobalStuff.mEnableMenu == 0) { return false; }
            // Starts from the Restore right in Normal mode; other modes disable the button.
            if ((_cxExp.mAddinModeX == GlobalStuff.AddinModes.Normal)) { bVal = GlobalStuff.mAddinRights.Restore; } else { return false; }

            if (_cxExp.activeExplorer.Selection != null) { iSelCount = _cxExp.activeExplorer.Selection.Count; }
            if (iSelCount == 0) { return false; }
            if (iSelCount == 1)
            {
                // Single-item check; if it throws, bIsPam stays false and restore ends up
                // disabled.
                try { bIsPam = MAIN.IsPamMessageBind(_cxExp.activeExplorer.Selection[1]); }
                catch (System.Exception e) { Logging.DebugMessage("Error during check if selected message is archieved: " + Logging.FormatError(e), Logging.MsgTypes.msgError, "CXExplorer.OnSelectionChange"); }

                // This is the inverse of archiving: restore is enabled only when IsPamMessageBind
                // reports the single item and the Restore right is granted.
                if (bIsPam) { bVal = GlobalStuff.mAddinRights.Restore; } else { bVal = false; }
            }
            else
            {
                // A multi-item selection enables restore on the right alone, without inspecting
                // the items.
                bVal = GlobalStuff.mAddinRights.Restore;
            }
            return bVal;
        }

        //---------- GET Enable ------------------------------

        public bool btnDelete_GetEnable()
        {
            bool bVal = false;
            bool bIsPam = false;
            int iSelCount = 0;

            if (GlobalStuff.mEnableMenu == 0) { return false; }
            // Delete follows the same selection pattern as restore, but with the DeleteFromArchive
            // right.
            if ((_cxExp.mAddinModeX == GlobalStuff.AddinModes.Normal)) { bVal = GlobalStuff.mAddinRights.DeleteFromArchive; } else { return false; }

            if (_cxExp.activeExplorer.Selection != null) { iSelCount = _cxExp.activeExplorer.Selection.Count; }
            if (iSelCount == 0) { return false; }
            if (iSelCount == 1)
            {
                try { bIsPam = MAIN.IsPamMessageBind(_cxExp.activeExplorer.Selection[1]); }
                catch (System.Exception e) { Logging.DebugMessage("Error during check if selected message is archieved: " + Logging.FormatError(e), Logging.MsgTypes.msgError, "CXExplorer.OnSelectionChange"); }

                // Enabled for one item only if IsPamMessageBind reports it, and then only when
                // DeleteFromArchive is granted.
                if (bIsPam) { bVal = GlobalStuff.mAddinRights.DeleteFromArchive; } else { bVal = false; }
            }
            else
            {
                bVal = GlobalStuff.mAddinRights.DeleteFromArchive;
            }
            return bVal;
        }

        //---------- GET Enable ------------------------------

        public bool btnVersions_GetEnable()
        {
            bool bVal = false;
            bool bIsPam = false;
            int iSelCount = 0;

            if (GlobalStuff.mEnableMenu == 0) { return false; }
            // The versions button starts from the ShowVersion right in Normal mode.
            if ((_cxExp.mAddinModeX == GlobalStuff.AddinModes.Normal)) { bVal = GlobalStuff.mAddinRights.ShowVersion; } else { return false; }

            if (_cxExp.activeExplorer.Selection != null) { iSelCount = _cxExp.activeExplorer.Selection.Count; }
            if (iSelCount == 0) { return false; }
            if (iSelCount == 1)
            {
                try { bIsPam = MAIN.IsPamMessageBind(_cxExp.activeExplorer.Selection[1]); }
                catch (System.Exception e) { Logging.DebugMessage("Error during check if selected message is archieved: " + Logging.FormatError(e), Logging.MsgTypes.msgError, "CXExplorer.OnSelectionChange"); }

                // One item reported by IsPamMessageBind enables versions when ShowVersion is
                // granted.
                if (bIsPam) { bVal = GlobalStuff.mAddinRights.ShowVersion; } else { bVal = false; }
            }
            else
            {
                // Unlike restore and delete, a selection of two or more items disables versions
                // even with the right granted.
                bVal = false;
            }
            return bVal;
        }

        //---------- GET Enable ------------------------------

        public bool btnSearch_GetEnable()
        {
            // Search does not depend on the selection; only the menu switch, the mode and the
            // FulltextSearch right count.
            bool bVal = false;

            if (GlobalStuff.mEnableMenu == 0) { return false; }
            if ((_cxExp.mAddinModeX == GlobalStuff.AddinModes.Normal)) { bVal = GlobalStuff.mAddinRights.FulltextSearch; } else { return false; }

            return bVal;
        }

        //---------- GET Enable ------------------------------

        public bool btnSynchronization_GetEnable()
        {
            bool bVal = false;

            // Synchronization depends only on the menu switch, Normal mode and the OfflineSync
            // right, not on the selection.
            if (GlobalStuff.mEnableMenu == 0) { return false; }
            if ((_cxExp.mAddinModeX == GlobalStuff.AddinModes.Normal)) { bVal = GlobalStuff.mAddinRights.OfflineSync; } else { return false; }

            return bVal;
        }

        //---------- GET Enable ------------------------------

        public bool btnOptions_GetEnable()
        {
            // In Normal mode the ShowOptions right decides; outside Normal mode only Offline
            // enables the button.
            bool bVal = false;

            if (GlobalStuff.mEnableMenu == 0) { return false; }
            if ((_cxExp.mAddinModeX == GlobalStuff.AddinModes.Normal)) { bVal = GlobalStuff.mAddinRights.ShowOptions; } else {
                // Offline mode enables Options without checking ShowOptions, matching
                // grOptions_GetVisible.
                if ((_cxExp.mAddinModeX == GlobalStuff.AddinModes.Offline)) { return true; }
                return false; }

            return bVal;
        }

        //---------- GET Enable ------------------------------

        public bool btnInfo_GetEnable()
        {
            // Info is enabled unconditionally, even when mEnableMenu is 0.
            return true;
        }

        //---------- GET Enable ------------------------------

        public bool ctxMailItemArchive_GetEnable()
        {
            // Used for all seven archive context-menu ids; it applies the same rules as
            // btnArchive_GetEnable.
            bool bVal = false;
            bool bIsPam = false;
            int iSelCount = 0;

            if (GlobalStuff.mEnableMenu == 0) { return false; }
            if ((_cxExp.mAddinModeX == GlobalStuff.AddinModes.Normal)) { bVal = GlobalStuff.mAddinRights.Archive; } else { return false; }

            if (_cxExp.activeExplorer.Selection != null) { iSelCount = _cxExp.activeExplorer.Selection.Count; }
            if (iSelCount == 0) { return false; }
            if (iSelCount == 1)
            {
                try { bIsPam = MAIN.IsPamMessageBind(_cxExp.activeExplorer.Selection[1]); }
                catch (System.Exception e) { Logging.DebugMessage("Error during check if selected message is archieved: " + Logging.FormatError(e), Logging.MsgTypes.msgError, "CXExplorer.OnSelectionChange"); }

                // The single item is checked so that a message IsPamMessageBind reports cannot be
                // archived again from its context menu.
                if (bIsPam) { bVal = false; } else { bVal = GlobalStuff.mAddinRights.Archive; }
            }
            else
            {
                bVal = GlobalStuff.mAddinRights.Archive;
            }
            return bVal;
        }

        //---------- GET Enable ------------------------------

        public bool ctxMailItemRestore_GetEnable()
        {
            // Used for all seven restore context-menu ids; it applies the same rules as
            // btnRestore_GetEnable.
            bool bVal = false;
            bool bIsPam = false;
            int iSelCount = 0;

            if (GlobalStuff.mEnableMenu == 0) { return false; }
            if ((_cxExp.mAddinModeX == GlobalStuff.AddinModes.Normal)) { bVal = GlobalStuff.mAddinRights.Restore; } else { return false; }

            if (_cxExp.activeExplorer.Selection != null) { iSelCount = _cxExp.activeExplorer.Selection.Count; }
            if (iSelCount == 0) { return false; }
            if (iSelCount == 1)
            {
                try { bIsPam = MAIN.IsPamMessageBind(_cxExp.activeExplorer.Selection[1]); }
                catch (System.Exception e) { Logging.DebugMessage("Error during check if selected message is archieved: " + Logging.FormatError(e), Logging.MsgTypes.msgError, "CXExplorer.OnSelectionChange"); }

                // Restore from the context menu is enabled for one item only when IsPamMessageBind
                // reports it.
                if (bIsPam) { bVal = GlobalStuff.mAddinRights.Restore; } else { bVal = false; }
            }
            else
            {
                bVal = GlobalStuff.mAddinRights.Restore;
            }
            return bVal;
        }

        //---------- Get Label ------------------------------

        public string GetLabel(Microsoft.Office.Core.IRibbonControl control)
        {
            // A null control gets an empty label.
            if (control == null)
            {
                return "";
            }

            try
            {
                switch (control.Id)
                {
                    // The tab is captioned with the product name from InternTxt.
                    case "MyTab": return InternTxt.mProductName;
                    case "btnArchive": return InternTxt.mtToolArchive;
                    case "grArchive": return InternTxt.mtToolArchive;
                    // The retention combo has no caption.
                    case "cmbRetentionCategory": return "";
                    case "btnRestore": return InternTxt.mtToolRestore;
                    case "grRestore": return InternTxt.mtToolRestore;
                    case "btnDelete": return InternTxt.mtToolDelete;
                    case "btnVersions": return InternTxt.mtToolVersions;
                    case "btnSearch": return InternTxt.mtToolSearch;
                    // The search group's caption is looked up through InternationalizeValue with a
                    // fixed key, while the other labels come from named InternTxt fields.
                    case "grSearch": return InternTxt.InternationalizeValue("126");
                    case "btnSynchronization": return InternTxt.mtOfflineSynchronize;
                    case "grSynchronization": return InternTxt.mtOfflineSynchronize;
                    case "btnOptions": return InternTxt.mtOptionsView;
                    case "grOptions": return InternTxt.mtOptionsView;
                    case "btnInfo": return InternTxt.mtMenuInfo;
                    case "grInfo": return InternTxt.mtMenuInfo;
                    case "ctxMailItemRestore": return InternTxt.mtToolRestore;
                    case "ctxMultipleItemsRestore": return InternTxt.mtToolRestore;
                    case "ctxTaskItemRestore": return InternTxt.mtToolRestore;
                    case "ctxContactItemRestore": return InternTxt.mtToolRestore;
                    case "ctxNoteItemRestore": return InternTxt.mtToolRestore;
                    case "ctxCalendarItemRestore": return InternTxt.mtToolRestore;
                    case "ctxDocumentItemRestore": return InternTxt.mtToolRestore;
                    case "ctxMailItemArchive": return InternTxt.mtToolArchive;
                    case "ctxMultipleItemsArchive": return InternTxt.mtToolArchive;
                    case "ctxTaskItemArchive": return InternTxt.mtToolArchive;
                    case "ctxContactItemArchive": return InternTxt.mtToolArchive;
                    case "ctxNoteItemArchive": return InternTxt.mtToolArchive;
                    case "ctxCalendarItemArchive": return InternTxt.mtToolArchive;
                    case "ctxDocumentItemArchive": return InternTxt.mtToolArchive;
                    // Unlisted ids, and any exception below, produce an empty label.
                    default: return "";
                }
            }
            catch (System.Exception e)
            {
                Trace.WriteLine(e.ToString());
                return "";
            }
        }

        //---------- Get ScreenTip ------------------------------

        public string GetScreenTip(Microsoft.Office.Core.IRibbonControl control)
        {
            if (control == null)
            {
                return "";
            }

            try
            {
                switch (control.Id)
                {
                    case "btnArchive": return InternTxt.mtToolArchive;
                    // This screen tip is a fixed English string and is not localized through
                    // InternTxt.
                    case "cmbRetentionCategory": return "Retention category";
                    case "btnRestore": return InternTxt.mtToolRestore;
                    case "btnDelete": return InternTxt.mtToolDelete;
                    case "btnVersions": return InternTxt.mtToolVersions;
                    case "btnSearch": return InternTxt.mtToolSearch;
                    case "btnSynchronization": return InternTxt.mtOfflineSynchronize;
                    case "btnOptions": return InternTxt.mtOptionsView;
                    case "btnInfo": return InternTxt.mtMenuInfo;
                    case "ctxMailItemRestore": return InternTxt.mtToolRestore;
                    case "ctxMultipleItemsRestore": return InternTxt.mtToolRestore;
                    case "ctxTaskItemRestore": return InternTxt.mtToolRestore;
                    case "ctxContactItemRestore": return InternTxt.mtToolRestore;
                    case "ctxNoteItemRestore": return InternTxt.mtToolRestore;
                    case "ctxCalendarItemRestore": return InternTxt.mtToolRestore;
                    case "ctxDocumentItemRestore": return InternTxt.mtToolRestore;
                    case "ctxMailItemArchive": return InternTxt.mtToolArchive;
                    case "ctxMultipleItemsArchive": return InternTxt.mtToolArchive;
                    case "ctxTaskItemArchive": return InternTxt.mtToolArchive;
                    case "ctxContactItemArchive": return InternTxt.mtToolArchive;
                    case "ctxNoteItemArchive": return InternTxt.mtToolArchive;
                    case "ctxCalendarItemArchive": return InternTxt.mtToolArchive;
                    case "ctxDocumentItemArchive": return InternTxt.mtToolArchive;
                    // Group ids and the tab are not listed here, so they get no screen tip.
                    default: return "";
                }
            }
            catch (System.Exception e)
            {
                Trace.WriteLine(e.ToString());
                return "";
            }
        }

        //---------- Get SuperTip ------------------------------

        public string GetSuperTip(Microsoft.Office.Core.IRibbonControl control)
        {
            if (control == null)
            {
                return "";
            }

            try
            {
                switch (control.Id)
                {
                    // Super tips use the longer mtTT texts where they exist.
                    case "btnArchive": return InternTxt.mtTTArchive;
                    case "cmbRetentionCategory": return "";
                    case "btnRestore": return InternTxt.mtTTRestore;
                    case "btnDelete": return InternTxt.mtTTDelete;
                    case "btnVersions": return InternTxt.mtTTVersions;
                    case "btnSearch": return InternTxt.mtTTSearch;
                    // Synchronization and Options reuse their label text as the super tip.
                    case "btnSynchronization": return InternTxt.mtOfflineSynchronize;
                    case "btnOptions": return InternTxt.mtOptionsView;
                    // The Info super tip is looked up through InternationalizeValue with a fixed
                    // key.
                    case "btnInfo": return InternTxt.InternationalizeValue("142");
                    case "ctxMailItemRestore": return InternTxt.mtTTRestore;
                    case "ctxMultipleItemsRestore": return InternTxt.mtTTRestore;
                    case "ctxTaskItemRestore": return InternTxt.mtTTRestore;
                    case "ctxContactItemRestore": return InternTxt.mtTTRestore;
                    case "ctxNoteItemRestore": return InternTxt.mtTTRestore;
                    case "ctxCalendarItemRestore": return InternTxt.mtTTRestore;
                    case "ctxDocumentItemRestore": return InternTxt.mtTTRestore;
                    case "ctxMailItemArchive": return InternTxt.mtTTArchive;
                    case "ctxMultipleItemsArchive": return InternTxt.mtTTArchive;
                    case "ctxTaskItemArchive": return InternTxt.mtTTArchive;
                    case "ctxContactItemArchive": return InternTxt.mtTTArchive;
                    case "ctxNoteItemArchive": return InternTxt.mtTTArchive;
                    case "ctxCalendarItemArchive": return InternTxt.mtTTArchive;
                    case "ctxDocumentItemArchive": return InternTxt.mtTTArchive;
                    default: return "";
                }
            }
            catch (System.Exception e)
            {
                Trace.WriteLine(e.ToString());
                return "";
            }
        }

        //---------- GET Click ------------------------------

        public void OnClicked(Microsoft.Office.Core.IRibbonControl control)
        {
            // bCancel is passed by reference to each handler, but its value is never read
            // afterwards.
            bool bCancel = false;
            CXExplorer oCXExp = null;

            try
            {
                // The wrapper is looked up afresh from GlobalStuff.oApp.ActiveExplorer() at click
                // time. The result goes into a local variable, so the cached _cxExp is neither
                // used nor updated.
                oCXExp = FindCXExplorer(GlobalStuff.oApp.ActiveExplorer());
                // When no wrapper matches the explorer, the click does nothing.
                if (oCXExp != null)
                {
                    // A null control throws here, and the catch below only traces it.
                    switch (control.Id)
                    {
                        // Each handler receives a null first argument. The archive and restore
                        // context-menu ids call the same handlers as the tab buttons.
                        case "btnArchive": oCXExp.cbbToolbarArchive_Click(null, ref bCancel); break;
                        case "btnRestore": oCXExp.cbbToolbarRestore_Click(null, ref bCancel); break;
                        case "btnDelete": oCXExp.cbbToolbarDelete_Click(null, ref bCancel); break;
                        case "btnVersions": oCXExp.cbbMailVersions_Click(null, ref bCancel); break;
                        case "btnSearch": oCXExp.cbbFulltextSearch_Click(null, ref bCancel); break;
                        case "btnSynchronization": oCXExp.cbbPAMSynchronize_Click(null, ref bCancel); break;
                        case "btnOptions": oCXExp.cbbOptions_Click(null, ref bCancel); break;
                        case "btnInfo": oCXExp.cbbInfo_Click(null, ref bCancel); break;
                        case "ctxMailItemRestore": oCXExp.cbbToolbarRestore_Click(null, ref bCancel); break;
                        case "ctxMultipleItemsRestore": oCXExp.cbbToolbarRestore_Click(null, ref bCancel); break;
                        case "ctxTaskItemRestore": oCXExp.cbbToolbarRestore_Click(null, ref bCancel); break;
                        case "ctxContactItemRestore": oCXExp.cbbToolbarRestore_Click(null, ref bCancel); break;
                        case "ctxNoteItemRestore": oCXExp.cbbToolbarRestore_Click(null, ref bCancel); break;
                        case "ctxCalendarItemRestore": oCXExp.cbbToolbarRestore_Click(null, ref bCancel); break;
                        case "ctxDocumentItemRestore": oCXExp.cbbToolbarRestore_Click(null, ref bCancel); break;
                        case "ctxMailItemArchive": oCXExp.cbbToolbarArchive_Click(null, ref bCancel); break;
                        case "ctxMultipleItemsArchive": oCXExp.cbbToolbarArchive_Click(null, ref bCancel); break;
                        case "ctxTaskItemArchive": oCXExp.cbbToolbarArchive_Click(null, ref bCancel); break;
                        case "ctxContactItemArchive": oCXExp.cbbToolbarArchive_Click(null, ref bCancel); break;
                        case "ctxNoteItemArchive": oCXExp.cbbToolbarArchive_Click(null, ref bCancel); break;
                        case "ctxCalendarItemArchive": oCXExp.cbbToolbarArchive_Click(null, ref bCancel); break;
                        case "ctxDocumentItemArchive": oCXExp.cbbToolbarArchive_Click(null, ref bCancel); break;
                    }
                }
            }
            catch (System.Exception e)
            {
                // Failures inside a handler are traced and not propagated to Office; the retention
                // combo and any unlisted id do nothing on click.
                Trace.WriteLine(e.ToString());
            }
        }

        //---------- RetentionCategory ------------------------------

        public void OnRetCatSelectionChanged(Microsoft.Office.Core.IRibbonControl control, string selectedId, int selectedIndex)
        {
            // Records the combo choice on the cached explorer wrapper so that later reads, such as
            // GetSelectedItemID, can return it.
            try
            {
                // An empty id, or missing server settings or retention list, leaves the current
                // choice unchanged.
                if (string.IsNullOrEmpty(selectedId) || GlobalStuff.mAllServerSettings == null || GlobalStuff.mAllServerSettings.retentions == null)
                { return; }

                // The first category whose ID matches wins; if none matches, the previous choice
                // stays.
                foreach (retentionCategory retentions in GlobalStuff.mAllServerSettings.retentions)
                {
                    // Office passes back the string that GetItemID produced, so the numeric ID is
                    // turned into a string and compared ignoring case.
                    if (string.Compare(retentions.ID.ToString(), selectedId, true) == 0)
                    {
                        // This writes into the cached _cxExp; if that is null, the exception is
                        // caught and logged below.
                        _cxExp.IDSelectedRetentionCategory = retentions.ID;
                        break;
                    }
                }
            }
            catch (System.Exception e)
            {
                Logging.DebugMessage("Error: " + Logging.FormatError(e), Logging.MsgTypes.msgError, "RibbonConnector.OnRetentionCategorySelectionChanged");
            }
        }

        /// <summary>
        /// Tells Office how many combo entries to request; 0 when the settings or the list are
        /// missing or empty.
        /// </summary>
        public int GetItemCount(Microsoft.Office.Core.IRibbonControl control)
        {
            // Not wrapped in try/catch, unlike most callbacks here.
            if (GlobalStuff.mAllServerSettings != null && GlobalStuff.mAllServerSettings.retentions != null && GlobalStuff.mAllServerSettings.retentions.Count != 0)
            {
                return GlobalStuff.mAllServerSettings.retentions.Count;
            }
            return 0;
        }

        /// <summary>
        /// Office calls this once for each index from 0 to GetItemCount minus one.
        /// </summary>
        public string GetItemID(Microsoft.Office.Core.IRibbonControl control, int index)
        {
            if (GlobalStuff.mAllServerSettings == null || GlobalStuff.mAllServerSettings.retentions == null || GlobalStuff.mAllServerSettings.retentions.Count == 0)
            { return ""; }
            // The category ID as a string becomes the item id, and that string comes back later as
            // selectedId in OnRetCatSelectionChanged.
            return GlobalStuff.mAllServerSettings.retentions[index].ID.ToString();
        }

        /// <summary>
        /// Supplies the visible text of combo entry index; a null Name yields an empty string.
        /// </summary>
        public string GetItemLabel(Microsoft.Office.Core.IRibbonControl control, int index)
        {
            if (GlobalStuff.mAllServerSettings == null || GlobalStuff.mAllServerSettings.retentions == null || GlobalStuff.mAllServerSettings.retentions.Count == 0)
            { return ""; }
            if (GlobalStuff.mAllServerSettings.retentions[index].Name != null)
            { return GlobalStuff.mAllServerSettings.retentions[index].Name.ToString(); }
            return "";
        }

        /// <summary>
        /// Supplies the tooltip of combo entry index from the category's Description; a null
        /// Description yields an empty string.
        /// </summary>
        public string GetItemScreenTip(Microsoft.Office.Core.IRibbonControl control, int index)
        {
            if (GlobalStuff.mAllServerSettings == null || GlobalStuff.mAllServerSettings.retentions == null || GlobalStuff.mAllServerSettings.retentions.Count == 0)
            { return ""; }
            if (GlobalStuff.mAllServerSettings.retentions[index].Description != null)
            { return GlobalStuff.mAllServerSettings.retentions[index].Description.ToString(); }
            return "";
        }

        /// <summary>
        /// Tells Office which combo entry to show as selected, refreshing the cached wrapper first.
        /// </summary>
        public string GetSelectedItemID(Microsoft.Office.Core.IRibbonControl control)
        {
            try
            {
                // Without a retention list there is no entry to select, so an empty id is
                // returned.
                if (GlobalStuff.mAllServerSettings == null || GlobalStuff.mAllServerSettings.retentions == null || GlobalStuff.mAllServerSettings.retentions.Count == 0)
                { return ""; }
                // The cache is refreshed from GlobalStuff.oApp.ActiveExplorer(); if no wrapper
                // matches, _cxExp becomes null and the next line throws into the catch.
                _cxExp = FindCXExplorer(GlobalStuff.oApp.ActiveExplorer());

                // A value of 0 or less counts as no choice made yet.
                if (_cxExp.IDSelectedRetentionCategory > 0)
                {
                    foreach (retentionCategory retentions in GlobalStuff.mAllServerSettings.retentions)
                    {
                        if (retentions.ID == _cxExp.IDSelectedRetentionCategory)
                        {
                            Trace.WriteLine("RibbonConnector >> GetSelectedItemID >> " + retentions.ID.ToString());
                            return retentions.ID.ToString();
                        }
                    }
                }
                // Falls back to the first category. For example, with IDs 5 and 7, a stored choice
                // of 7 returns "7", while a choice of 0 or an unknown 9 returns "5".
                return GlobalStuff.mAllServerSettings.retentions[0].ID.ToString();
            }
            catch (System.Exception e)
            {
                Logging.DebugMessage("Error: " + Logging.FormatError(e), Logging.MsgTypes.msgError, "RibbonConnector.GetSelectedItemID");
                // On any failure an empty id is returned after logging.
                return "";
            }
        }

        /// <summary>
        /// Returns images only for buttons and context-menu entries, converted with
        /// PictureConverter into the COM picture type Office expects.
        /// </summary>
        public stdole.IPictureDisp GetImages(Microsoft.Office.Core.IRibbonControl control)
        {
            if (control == null)
            {
                return null;
            }

            try
            {
                // Tab buttons use their own images, while the seven archive and seven restore
                // context entries share one image per action.
                switch (control.Id)
                {
                    case "btnArchive": return PictureConverter.GetIPictureDispFromPicture(Properties.Resources.archive_big);
                    case "btnRestore": return PictureConverter.GetIPictureDispFromPicture(Properties.Resources.restore_big);
                    case "btnDelete": return PictureConverter.GetIPictureDispFromPicture(Properties.Resources.delete_big);
                    case "btnVersions": return PictureConverter.GetIPictureDispFromPicture(Properties.Resources.flood_mail_48);
                    case "btnSearch": return PictureConverter.GetIPictureDispFromPicture(Properties.Resources.binoculars_48);
                    case "btnSynchronization": return PictureConverter.GetIPictureDispFromPicture(Properties.Resources.files_refresh_48);
                    case "btnOptions": return PictureConverter.GetIPictureDispFromPicture(Properties.Resources.gear_48);
                    case "btnInfo": return PictureConverter.GetIPictureDispFromPicture(Properties.Resources.info_48);
                    case "ctxMailItemArchive": return PictureConverter.GetIPictureDispFromPicture(Properties.Resources.archive_img);
                    case "ctxMultipleItemsArchive": return PictureConverter.GetIPictureDispFromPicture(Properties.Resources.archive_img);
                    case "ctxTaskItemArchive": return PictureConverter.GetIPictureDispFromPicture(Properties.Resources.archive_img);
                    case "ctxContactItemArchive": return PictureConverter.GetIPictureDispFromPicture(Properties.Resources.archive_img);
                    case "ctxNoteItemArchive": return PictureConverter.GetIPictureDispFromPicture(Properties.Resources.archive_img);
                    case "ctxCalendarItemArchive": return PictureConverter.GetIPictureDispFromPicture(Properties.Resources.archive_img);
                    case "ctxDocumentItemArchive": return PictureConverter.GetIPictureDispFromPicture(Properties.Resources.archive_img);
                    case "ctxMailItemRestore": return PictureConverter.GetIPictureDispFromPicture(Properties.Resources.restore_img);
                    case "ctxMultipleItemsRestore": return PictureConverter.GetIPictureDispFromPicture(Properties.Resources.restore_img);
                    case "ctxTaskItemRestore": return PictureConverter.GetIPictureDispFromPicture(Properties.Resources.restore_img);
                    case "ctxContactItemRestore": return PictureConverter.GetIPictureDispFromPicture(Properties.Resources.restore_img);
                    case "ctxNoteItemRestore": return PictureConverter.GetIPictureDispFromPicture(Properties.Resources.restore_img);
                    case "ctxCalendarItemRestore": return PictureConverter.GetIPictureDispFromPicture(Properties.Resources.restore_img);
                    case "ctxDocumentItemRestore": return PictureConverter.GetIPictureDispFromPicture(Properties.Resources.restore_img);
                    // Groups, the combo and unlisted ids get null, so Office shows no custom image
                    // for them.
                    default: return null;
                }
            }
            catch (System.Exception e)
            {
                Trace.WriteLine(e.ToString());
                return null;
            }

        }
        #endregion

        //---------- Helper ------------------------------

        private CXExplorer FindCXExplorer(Explorer exp)
        {
            // Searches the global wrapper list in order and returns the first wrapper whose
            // explorer matches.
            foreach (CXExplorer oCXExp in GlobalStuff.CXExplorers)
            {
                // The == operator on Explorer interface references compares references, so the
                // match depends on the same runtime wrapper object being passed in.
                if (oCXExp.activeExplorer == exp)
                {
                    return oCXExp;
                }
            }
            // Returns null when no wrapper matches, and callers check for that or rely on their
            // catch blocks.
            return null;
        }
    }
}


#pragma warning restore 1591
