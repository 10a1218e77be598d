using System;
using System.Collections.Generic;
using System.Web;
using System.Windows.Forms;
using Redemption;
using System.Reflection;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Core;
using System.Runtime.InteropServices;
using TelveZa.Forms;
using TelveZa.Properties;
using Nornenia.UI;
using Office = Microsoft.Office.Core;

namespace TelveZa
{
    internal partial class CXExplorer
    {
        #region Globals

        /// <summary>
        /// Mode this wrapper last configured itself for. ConfigureExplorer and SetCorrectMode write
        /// it, and OnSelectionChange and SetMenuState read it. Both readers treat Disabled, Offline
        /// and Hidden as modes in which no item command may be enabled.
        /// </summary>
        internal GlobalStuff.AddinModes      mAddinModeX;


        /// <summary>
        /// Our marker for a context menu
        /// </summary>
        private CommandBarPopup cbpPamMenu = null;

        /// <summary>
        /// Our command bar toolbar - it uses an internal name
        /// </summary>
        private CommandBar cbToolbar = null;

        #endregion

        private int idx = 0;
        public Microsoft.Office.Interop.Outlook.Explorer activeExplorer;

        public bool mbActivated = false;
        /// <summary>
        /// Toolbar visibility copied from the saved position settings by LoadToolbarPos.
        /// CreateAsToolBar applies it to the bar it finds or creates, so the toolbar stays hidden
        /// unless this is true.
        /// </summary>
        public bool gToolbarWasVisible = false;

        /// <summary>
        /// Menu items that act on the selected items. OnSelectionChange sets their Enabled state
        /// from the selection and the rights, and the matching toolbar buttons then copy those
        /// states.
        /// </summary>
        public CommandBarButton cbbItemArchive = null;
        public CommandBarButton cbbItemRestore = null;
        public CommandBarButton cbbFulltextSearch = null;
        public CommandBarButton cbbDeleteArchivedMails = null;
        public CommandBarButton cbbMailVersions = null;

        /// <summary>
        /// Menu items that do not depend on the selection. SetMenuState sets them from rights and
        /// mode only, and it always leaves cbbInfo enabled and visible.
        /// </summary>
        public CommandBarButton cbbOptions = null;
        public CommandBarButton cbbPAMSynchronize = null;
        public CommandBarButton cbbInfo = null;

        /// <summary>
        /// Toolbar counterparts of the item menu commands. OnSelectionChange does not compute their
        /// states itself; once cbbToolbarArchive exists, it passes the Enabled value of the
        /// matching menu item to RefreshToolbarButton.
        /// </summary>
        public CommandBarButton cbbToolbarArchive = null;
        public CommandBarButton cbbToolbarRestore = null;
        public CommandBarButton cbbToolbarDelete = null;
        public CommandBarButton cbbToolbarSearch = null;
        /// <summary>
        /// Retention category list shown beside the archive button. Entry 0 stands for the server's
        /// configured category, and the entries from 1 follow
        /// GlobalStuff.mAllServerSettings.retentions in order, so list index i+1 maps to
        /// retentions[i].
        /// </summary>
        public CommandBarComboBox cbbRetentionCategory = null;
        public CommandBarButton cbbToolbarVersion = null;
        /// <summary>
        /// Category ID passed to MAIN.ArchiveItemList. A value of 0 means no category name matched.
        /// cbbRetentionCategory_Change resets it to 0 before each lookup.
        /// </summary>
        public int _idSelectedRetentionCategory = 0;

        public bool _needToCheckParent = false;

        public CXExplorer()
        {
        }


        /// <summary>
        /// Runs when the garbage collector finalizes this object. Like the close handler, it only
        /// removes this wrapper from the shared GlobalStuff.CXExplorers list.
        /// </summary>
        ~CXExplorer()
        {
            if (GlobalStuff.CXExplorers.Contains(this))
            {
                GlobalStuff.CXExplorers.Remove(this);
            }

        }

        #region EventHandlers
        /// <summary>
        /// Runs when the explorer shows another folder. It looks up the mailbox that owns the new
        /// folder's store before refreshing the buttons, because the server settings in use may
        /// have to change with it.
        /// </summary>
        private void activeExplorer_FolderSwitch()
        {
            // Reads the store ID through GlobalStuff.ActiveExplorer, so the result follows
            // whichever explorer the add-in currently holds as active.
            string newFolderStoreID = ((Microsoft.Office.Interop.Outlook._Explorer)GlobalStuff.ActiveExplorer).CurrentFolder.StoreID;
            mailboxInfo newMBX = InfoStores.GetMBXInfoEx(newFolderStoreID, false);
            if (newMBX != null && newMBX.MBXID > 0)
            {
                // Settings are swapped only for a known mailbox (MBXID above 0) at another
                // location. Example: with settings loaded for location 1, a folder from a mailbox
                // at location 2 loads the settings for location 2. A null lookup or an MBXID of 0
                // leaves the settings as they were.
                if (newMBX.LocationID != GlobalStuff.mAllServerSettings.LocationID)
                {
                    // mailbox is a different server
                    GlobalStuff.mAllServerSettings = MAIN.GetMeACorrectServerSettings(newMBX.LocationID);
                    // Called only after the new server settings are in place, so the toolbar is
                    // configured from them.
                    CreateConfiguredToolbar();
                }
            }

            // Runs for every folder switch, whether or not the settings changed, because a new
            // folder brings a new selection.
            OnSelectionChange();
        }

        /// <summary>
        /// View and selection changes need no settings check, only a refresh of the button states.
        /// </summary>
        private void activeExplorer_ViewSwitch()
        {
            OnSelectionChange();
        }
        private void activeExplorer_SelectionChange()
        {
            OnSelectionChange();
        }
        /// <summary>
        /// Close handler. It drops this wrapper from the shared list, so later loops over
        /// GlobalStuff.CXExplorers, such as the one in cbbInfo_Click, no longer reconfigure it. The
        /// Contains check skips the removal when the entry is already gone.
        /// </summary>
        private void CXExplorer_ExplorerEvents_10_Event_Close()
        {
            if (GlobalStuff.CXExplorers.Contains(this))
            {
                GlobalStuff.CXExplorers.Remove(this);
            }
        }
        /// <summary>
        /// Recomputes which item commands can be used. The menu items are set first, from the
        /// selection count and, for a single item, from whether MAIN.IsPamMessageBind accepts it.
        /// The toolbar buttons then copy the menu items, and the retention combo follows the
        /// archive button. Every exception is logged and swallowed, so a failing COM call leaves
        /// the controls as they were at that point.
        /// </summary>
        public void OnSelectionChange()
        {
            try
            {
                bool showMailbuttons;
                CommandBarButton theArchiveButton = null;
                CommandBarButton theRestoreButton = null;
                CommandBarButton theDeleteButton = null;
                CommandBarButton theVersionsButton = null;
                CommandBarButton theFtButton = null;

                int selectionCount = 0;

                // With the menu switched off globally, nothing is touched here; SetMenuState
                // handles that case by disabling and hiding the controls.
                if (GlobalStuff.mEnableMenu == 0)
                {
                    return;
                }

                selectionCount = 0; // init var

                // In these modes selectionCount stays 0, so the branch below disables every item
                // command whatever is selected.
                if (mAddinModeX == GlobalStuff.AddinModes.Disabled || mAddinModeX == GlobalStuff.AddinModes.Offline || mAddinModeX == GlobalStuff.AddinModes.Hidden)
                {
                    showMailbuttons = false;
                }
                else
                {
                    try
                    {
                        // A failure while reading the selection is handled as an empty selection.
                        selectionCount = GlobalStuff.ActiveExplorer.Selection.Count;
                    }
                    catch (System.Exception ex)
                    {
                        selectionCount = 0;
                        Logging.DebugMessage("On Selection Change = " + ex.Message, Logging.MsgTypes.msgError, "CXExplorer.OnSelectionChange");
                    }
                }

                // store original setting and restore them when not recalled
                theArchiveButton = cbbItemArchive;
                // These locals hold the same object references as the fields, not snapshots. The
                // Enabled values read through them further down are therefore the ones set in the
                // branches below.
                theRestoreButton = cbbItemRestore;
                theDeleteButton = cbbDeleteArchivedMails;
                theVersionsButton = cbbMailVersions;
                theFtButton = cbbFulltextSearch;

                // An empty selection, or a mode without actions, disables every item command.
                // Full-text search is still set from the rights further down.
                if (selectionCount == 0)
                {
                    if (cbbItemArchive != null) cbbItemArchive.Enabled = false;
                    if (cbbItemRestore != null) cbbItemRestore.Enabled = false;
                    if (cbbDeleteArchivedMails != null) cbbDeleteArchivedMails.Enabled = false;
                    if (cbbMailVersions != null) cbbMailVersions.Enabled = false;
                }
                else
                {
                    // if only one item is selected, try to determine its type
                    if (selectionCount == 1)
                    {
                        // For one item, all commands are disabled first and only the group that
                        // fits the item is re-enabled, so the other group stays off. Example: an
                        // item IsPamMessageBind rejects can enable only archive, if the Archive
                        // right is set; an item it accepts can enable restore, delete and
                        // versions, each according to its right.
                        if (cbbItemArchive != null) cbbItemArchive.Enabled = false;
                        if (cbbItemRestore != null) cbbItemRestore.Enabled = false;
                        if (cbbDeleteArchivedMails != null) cbbDeleteArchivedMails.Enabled = false;
                        if (cbbMailVersions != null) cbbMailVersions.Enabled = false;

                        showMailbuttons = false;
                        // If the check throws, showMailbuttons stays false and the item is handled
                        // as one that can be archived.
                        try
                        {
                            showMailbuttons = MAIN.IsPamMessageBind(GlobalStuff.ActiveExplorer.Selection[1]);
                        }
                        catch (System.Exception ex)
                        {
                            Logging.DebugMessage("Error during check if selected message is archieved: " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "CXExplorer.OnSelectionChange");
                        }

                        if (showMailbuttons == false) // it's a new message - archiving possible
                        {
                            // Only the archive command can apply to an item the check rejects, and
                            // the Archive right still decides whether it is enabled.
                            if (cbbItemArchive != null) cbbItemArchive.Enabled = GlobalStuff.mAddinRights.Archive;
                        }
                        else
                        {
                            if (cbbItemRestore != null) cbbItemRestore.Enabled = GlobalStuff.mAddinRights.Restore;
                            if (cbbDeleteArchivedMails != null) cbbDeleteArchivedMails.Enabled = GlobalStuff.mAddinRights.DeleteFromArchive;
                            if (cbbMailVersions != null) cbbMailVersions.Enabled = GlobalStuff.mAddinRights.ShowVersion;
                        }
                    }
                    else
                    {
                        // more then one item is selected
                        if (cbbItemArchive != null) cbbItemArchive.Enabled = GlobalStuff.mAddinRights.Archive;
                        if (cbbItemRestore != null) cbbItemRestore.Enabled = GlobalStuff.mAddinRights.Restore;
                        if (cbbDeleteArchivedMails != null) cbbDeleteArchivedMails.Enabled = GlobalStuff.mAddinRights.DeleteFromArchive;
                        if (cbbRetentionCategory != null) cbbRetentionCategory.Enabled = GlobalStuff.mAddinRights.RetentionCategory;
                        // With several items the contents are not inspected: archive, restore and
                        // delete follow only the rights, and the retention combo follows its
                        // right. Versions stays off, because cbbMailVersions_Click only looks at
                        // the first selected item.
                        if (cbbMailVersions != null) cbbMailVersions.Enabled = false;
                    }
                }

                // Full-text search does not depend on the selection, so in every case that reaches
                // here it is set from the rights alone.
                if (cbbFulltextSearch != null) cbbFulltextSearch.Enabled = GlobalStuff.mAddinRights.FulltextSearch;

                // The presence of the toolbar archive button is taken to mean that the other
                // toolbar buttons and the menu items exist, because the calls below use them
                // without further null checks.
                if (cbbToolbarArchive != null)
                {
                    // Each toolbar button receives the Enabled state just given to its menu item.
                    // RefreshToolbarButton writes only when the state actually changes.
                    RefreshToolbarButton(cbbToolbarArchive, theArchiveButton.Enabled);
                    RefreshToolbarButton(cbbToolbarRestore, theRestoreButton.Enabled);
                    RefreshToolbarButton(cbbToolbarDelete, theDeleteButton.Enabled);
                    RefreshToolbarButton(cbbToolbarVersion, theVersionsButton.Enabled);
                    RefreshToolbarButton(cbbToolbarSearch, theFtButton.Enabled);

                    if (cbbRetentionCategory != null)
                    {
                        // The combo is visible only when both the Archive and the
                        // RetentionCategory rights are set. While visible, it is enabled exactly
                        // when the toolbar archive button is, so a category can be picked only
                        // while archiving is possible.
                        if (GlobalStuff.mAddinRights.Archive)
                        {
                            cbbRetentionCategory.Visible = GlobalStuff.mAddinRights.RetentionCategory;
                        }
                        else
                        {
                            cbbRetentionCategory.Visible = false;
                        }

                        if (cbbRetentionCategory.Visible)
                        {
                            cbbRetentionCategory.Enabled = cbbToolbarArchive.Enabled;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                Logging.DebugMessage(Logging.FormatError(ex), Logging.MsgTypes.msgError, "CXExplorer.OnSelectionChange");
            }
        }
        #endregion

        #region Common

        /// <summary>
        /// Create configured menu and toolbar.
        /// </summary>
        public void ConfigureExplorer(GlobalStuff.AddinModes addinMode)
        {
            Logging.DebugMessage("Entered", Logging.MsgTypes.msgDebug, "CXExplorer.ConfigureExplorer");
            // Order matters here. The mode is stored before the menu and toolbar are built and
            // before SetMenuState reads it. SetMenuState comes last because it uses the button
            // fields without checking them for null.
            mAddinModeX = addinMode;
            CreateConfiguredMenu();
            CreateConfiguredToolbar();
            SetMenuState();
            Logging.DebugMessage("Finished", Logging.MsgTypes.msgDebug, "CXExplorer.ConfigureExplorer");
        }


        private void LoadToolbarPos()
        {
            // Loads the saved toolbar placement for the Addin section into ToolbarPosition. A
            // failed read is only logged, and ToolbarPosition.Visible is copied whatever it holds
            // then. CreateAsToolBar reads gToolbarWasVisible, so this must run first for the
            // stored value to take effect.
            if (!Config.ReadToolbarPosition("Addin"))
            {
                Logging.DebugMessage("Failed to read toolbar position", Logging.MsgTypes.msgError, "CXExplorer.LoadToolbarPos");
            }

            gToolbarWasVisible = ToolbarPosition.Visible;
        }


        /// <summary>
        /// Set the state of the menu items and the toolbar
        /// </summary>
        private void SetMenuState()
        {
            // Applies the mode and the rights to every menu item and toolbar control, then hides
            // the controls left disabled and shows or hides the toolbar. It finishes with
            // OnSelectionChange, so the selection-based states replace the rights-only Enabled
            // values set here.
            try
            {
                // mbUseMenu is never set to false below, so every control that ends up disabled is
                // also hidden. mbUseToolbar drops to false in the modes without actions and when
                // the toolbar is switched off globally.
                bool mbUseMenu = true;
                bool mbUseToolbar = true;
                // Menu switched off globally: if the popup exists, every control is disabled and
                // hidden. The visibility of the toolbar buttons changes only when the toolbar bar
                // itself is set. OnSelectionChange is not called on this path.
                if (GlobalStuff.mEnableMenu == 0)
                {
                    if (cbpPamMenu == null)
                    {
                        //...there is no menu yet
                        return;
                    }
                    // main menu
                    cbpPamMenu.Enabled = false;
                    cbpPamMenu.Visible = false;

                    cbbItemArchive.Enabled =            false;
                    cbbItemRestore.Enabled =            false;
                    cbbDeleteArchivedMails.Enabled =    false;
                    cbbFulltextSearch.Enabled =         false;
                    cbbPAMSynchronize.Enabled =         false;
                    cbbMailVersions.Enabled =           false;
                    cbbOptions.Enabled =                false;

                    // toolbar
                    cbbToolbarArchive.Enabled =         false;
                    cbbToolbarRestore.Enabled =         false;
                    cbbToolbarDelete.Enabled =          false;
                    cbbToolbarSearch.Enabled =          false;
                    cbbRetentionCategory.Enabled =      false;
                    cbbToolbarVersion.Enabled =         false;

                    cbbItemArchive.Visible =            false;
                    cbbItemRestore.Visible =            false;
                    cbbDeleteArchivedMails.Visible =    false;
                    cbbFulltextSearch.Visible =         false;
                    cbbPAMSynchronize.Visible =         false;
                    cbbMailVersions.Visible =           false;
                    cbbOptions.Visible =                false;

                    if (cbToolbar == null)
                    {
                        //...there is no toolbar
                        return;
                    }
                    // toolbar
                    cbbToolbarArchive.Visible = false;
                    cbbToolbarRestore.Visible = false;
                    cbbToolbarDelete.Visible = false;
                    cbbRetentionCategory.Visible = false;
                    cbbToolbarSearch.Visible = false;
                    cbbToolbarVersion.Visible = false;
                    return;
                }

                // Normal mode enables each command from its right. Example: Archive true and
                // RetentionCategory false leave the archive button enabled but the combo disabled,
                // and the combo is then hidden below.
                if (mAddinModeX == GlobalStuff.AddinModes.Normal)
                {
                    // Normal Mode
                    cbbItemArchive.Enabled              = GlobalStuff.mAddinRights.Archive;
                    cbbItemRestore.Enabled              = GlobalStuff.mAddinRights.Restore;
                    cbbDeleteArchivedMails.Enabled      = GlobalStuff.mAddinRights.DeleteFromArchive;
                    cbbFulltextSearch.Enabled           = GlobalStuff.mAddinRights.FulltextSearch;
                    cbbMailVersions.Enabled             = GlobalStuff.mAddinRights.ShowVersion;
                    cbbPAMSynchronize.Enabled           = GlobalStuff.mAddinRights.OfflineSync;
                    cbbOptions.Enabled                  = GlobalStuff.mAddinRights.ShowOptions;
                                                        
                    cbbToolbarArchive.Enabled           = GlobalStuff.mAddinRights.Archive;
                    cbbRetentionCategory.Enabled        = GlobalStuff.mAddinRights.Archive;
                    cbbToolbarRestore.Enabled           = GlobalStuff.mAddinRights.Restore;
                    cbbToolbarDelete.Enabled            = GlobalStuff.mAddinRights.DeleteFromArchive;
                    cbbToolbarSearch.Enabled            = GlobalStuff.mAddinRights.FulltextSearch;

                    // The combo needs both rights: it starts from Archive and is narrowed by
                    // RetentionCategory only when Archive allowed it.
                    if (cbbRetentionCategory.Enabled)
                    {
                        cbbRetentionCategory.Enabled    = GlobalStuff.mAddinRights.RetentionCategory;
                    }

                    cbbToolbarVersion.Enabled           = GlobalStuff.mAddinRights.ShowVersion;

                    // Any exception while choosing the default entry is swallowed, so the rest of
                    // the state update still runs.
                    try
                    {
                        // Only a combo still on entry 0 gets a default. That default is the last
                        // selected category if it is in the server's list, or entry 1 when no
                        // category was ever selected. Example: categories with IDs 5 and 9 and a
                        // LastSelectedRetentionCategory of 9 find i = 1 and select entry 2, while
                        // a last ID of 7 matches nothing and leaves entry 0.
                        if (cbbRetentionCategory.Enabled && cbbRetentionCategory.ListIndex == 0)
                        {
                            if (GlobalStuff.mAllServerSettings.LastSelectedRetentionCategory > 0)
                            {
                                for (int i = 0; i < GlobalStuff.mAllServerSettings.retentions.Count; i++)
                                {
                                    if (GlobalStuff.mAllServerSettings.LastSelectedRetentionCategory == GlobalStuff.mAllServerSettings.retentions[i].ID)
                                    {
                                        cbbRetentionCategory.ListIndex = i + 1; // 0 is by the configuration - means use server setings
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                // A LastSelectedRetentionCategory of 0 or less selects the first
                                // real category.
                                cbbRetentionCategory.ListIndex = 1;
                            }
                        }
                    }
                    catch
                    { 
                    }


                    mbUseMenu = true;
                    mbUseToolbar = true;
                }
                else if (mAddinModeX == GlobalStuff.AddinModes.Disabled || mAddinModeX == GlobalStuff.AddinModes.Offline || mAddinModeX == GlobalStuff.AddinModes.Hidden )
                {
                    // Disabled or Offline Mode
                    cbbItemArchive.Enabled              =   false;
                    // Disabled, Offline and Hidden modes disable every item command, which the
                    // visibility rule below then hides.
                    cbbItemRestore.Enabled              =   false;
                    cbbDeleteArchivedMails.Enabled      =   false;
                    cbbFulltextSearch.Enabled           =   false;
                    cbbPAMSynchronize.Enabled           =   false;
                    cbbMailVersions.Enabled             =   false;

                    // Options stays usable in Offline mode alone; in Disabled and Hidden mode it
                    // is disabled and therefore hidden as well.
                    if (mAddinModeX == GlobalStuff.AddinModes.Offline)
                    {
                        cbbOptions.Enabled              =   true;
                    }
                    else
                    {
                        cbbOptions.Enabled              =   false;
                    }


                    // Toolbar buttons are changed only when the toolbar was built.
                    if (cbbToolbarArchive != null)
                    {
                        cbbToolbarArchive.Enabled       =   false;
                        cbbToolbarRestore.Enabled       =   false;
                        cbbToolbarDelete.Enabled        =   false;
                        cbbToolbarSearch.Enabled        =   false;
                        cbbRetentionCategory.Enabled    =   false;
                        cbbToolbarVersion.Enabled       =   false;
                    }

                    // These modes hide the toolbar through SetToolbarState below.
                    mbUseToolbar    =   false;
                }

                // User rights visibility - let's hide it instead of disable it
                if (cbbItemArchive.Enabled == false && mbUseMenu == true) cbbItemArchive.Visible = false; else cbbItemArchive.Visible = true;
                if (cbbItemRestore.Enabled == false && mbUseMenu == true) cbbItemRestore.Visible = false; else cbbItemRestore.Visible = true;
                if (cbbDeleteArchivedMails.Enabled == false && mbUseMenu == true) cbbDeleteArchivedMails.Visible = false; else cbbDeleteArchivedMails.Visible = true;
                if (cbbFulltextSearch.Enabled == false && mbUseMenu == true) cbbFulltextSearch.Visible = false; else cbbFulltextSearch.Visible = true;
                if (cbbMailVersions.Enabled == false && mbUseMenu == true) cbbMailVersions.Visible = false; else cbbMailVersions.Visible = true;
                if (cbbPAMSynchronize.Enabled == false && mbUseMenu == true) cbbPAMSynchronize.Visible = false; else cbbPAMSynchronize.Visible = true;
                if (cbbOptions.Enabled == false && mbUseMenu == true) cbbOptions.Visible = false; else cbbOptions.Visible = true;

                // The info item stays enabled and visible in every mode, so the dialog in
                // cbbInfo_Click can always be reached to re-evaluate the mode.
                cbbInfo.Enabled = true;
                cbbInfo.Visible =   true;

                // Toolbar controls follow the same hide-when-disabled rule as the menu items, each
                // one guarded in case the toolbar was not built.
                if (cbbToolbarArchive != null)
                { 
                    if (cbbToolbarArchive.Enabled == false && mbUseMenu == true) cbbToolbarArchive.Visible = false; else cbbToolbarArchive.Visible = true;
                }
                if (cbbToolbarRestore != null)
                {
                    if (cbbToolbarRestore.Enabled == false && mbUseMenu == true) cbbToolbarRestore.Visible = false; else cbbToolbarRestore.Visible = true;
                }
                if (cbbToolbarDelete != null)
                {
                    if (cbbToolbarDelete.Enabled == false && mbUseMenu == true) cbbToolbarDelete.Visible = false; else cbbToolbarDelete.Visible = true;
                }
                if (cbbToolbarSearch != null)
                {
                    if (cbbToolbarSearch.Enabled == false && mbUseMenu == true) cbbToolbarSearch.Visible = false; else cbbToolbarSearch.Visible = true;
                }
                if (cbbToolbarVersion != null)
                {
                    if (cbbToolbarVersion.Enabled == false && mbUseMenu == true) cbbToolbarVersion.Visible = false; else cbbToolbarVersion.Visible = true;
                }
                if (cbbRetentionCategory != null)
                {
                    if (cbbRetentionCategory.Enabled == false && mbUseMenu == true) cbbRetentionCategory.Visible = false; else cbbRetentionCategory.Visible = true;
                }

                // A global toolbar switch of 0 hides the toolbar even in Normal mode.
                if (GlobalStuff.mEnableToolbar == 0)
                {
                    // toolbar
                    mbUseToolbar = false;
                }
                // Only the command bar's visibility changes; the buttons keep the states set
                // above.
                SetToolbarState(mbUseToolbar);

                // Selection-based states replace the rights-only Enabled values of the item
                // commands. The menu item visibility set above is not changed there, while
                // RefreshToolbarButton may make a toolbar button visible again when its state
                // changes.
                OnSelectionChange();
            }
            catch (System.Exception e)
            {
                Logging.DebugMessage("Set Toolbar State = " + e.Message, Logging.MsgTypes.msgError, "CXExplorer.SetToolbarState");
            }

        }

        /// <summary>
        /// Sets the Visible property of our toolbar (finds the proper one first) based on the paramater
        /// </summary>
        /// <param name="newState">new value for visible property</param>
        private void SetToolbarState(bool newState)
        {
            try
            {
                // The bar is looked up by its internal name in the active explorer's collection.
                // Any failure of the lookup or of the assignment is logged, and the call returns
                // without change.
                CommandBar cb = GlobalStuff.ActiveExplorer.CommandBars[InternTxt.mtHSToolbar];   // find item
                if (cb != null)
                {
                    cb.Visible = newState; // update state
                }
                cb = null;
            }
            catch (System.Exception e)
            {
                Logging.DebugMessage("Set Toolbar State = " + e.Message, Logging.MsgTypes.msgError, "CXExplorer.SetToolbarState");
            }
        }

        /// <summary>
        /// Toolbar buttons behave differently, this is needed to fix.
        /// </summary>
        /// <param name="Button">Button to refresh</param>
        /// <param name="newValue">New value</param>
        private void RefreshToolbarButton(CommandBarButton Button, bool newValue)
        {
            // Writes only when the requested state differs from the current one, and on every
            // change it also forces the button visible. Example: a hidden, disabled button asked
            // for true becomes enabled and visible, while a button already enabled and asked for
            // true is left alone, even with Visible false. Button must not be null.
            if (newValue == true)
            {
                if (Button.Enabled == false)
                {
                    Button.Enabled = true;
                    Button.Visible = true;
                }
            }
            else
            {
                if (Button.Enabled == true)
                {
                    Button.Enabled = false;
                    Button.Visible = true;
                }
            }
        }

        /// <summary>
        /// Check if there is a specific menu already in the menu bar
        /// </summary>
        /// <returns>True if our menu is present, false otherwise - with all controls accessible</returns>
        private bool MenuBarExist()
        {
            Logging.DebugMessage("Checking our menu", Logging.MsgTypes.msgDebug, "CXExplorer.CreateAsMenuBar");

            // FindControl's third argument is the tag, so this searches the active menu bar for a
            // control tagged with the internal toolbar name. The other Missing.Value arguments
            // leave type, ID, visibility and recursion unspecified. A found control is cast to
            // CommandBarPopup.
            Object objTag = InternTxt.mtHSToolbar;

            CommandBarPopup item = (CommandBarPopup)GlobalStuff.ActiveExplorer.CommandBars.ActiveMenuBar.FindControl(Missing.Value, Missing.Value, objTag, Missing.Value, Missing.Value);
            if (item != null)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Creates a toolbar inside the outlook main window
        /// </summary>
        private CommandBar CreateAsToolBar()
        {

            // Returns the add-in's command bar, creating it when needed. A bar with the fixed name
            // in the first search is deleted first. A bar with the internal name is then reused if
            // present, or added otherwise. Both name searches ignore case, and either way the
            // bar's visibility is set from gToolbarWasVisible.
            CommandBar toolbar = null;

            Logging.DebugMessage("Creating Addin toolbar", Logging.MsgTypes.msgDebug, "CXExplorer.CreateAsToolBar");


            //delete previous toolbar form wrong version
            CommandBar cbWrongVersion = null;
            //fix the menu
            foreach (CommandBar cb in GlobalStuff.ActiveExplorer.CommandBars)
            {
                if (String.Compare(cb.Name, "NORTERO Toolbar", true) == 0)
                {
                    cbWrongVersion = cb;
                    break;
                }
            }
            if (cbWrongVersion != null)
            {
                Logging.DebugMessage("### Delete old toolbar", Logging.MsgTypes.msgDebug, "CXExplorer.CreateAsToolBar");
                cbWrongVersion.Delete();
            }
            cbWrongVersion = null;
            cbWrongVersion = null;


            // An existing bar keeps its current position; only a newly added bar takes
            // ToolbarPosition.Position.
            foreach (CommandBar cb in GlobalStuff.ActiveExplorer.CommandBars)
            {
                if (String.Compare(cb.Name, InternTxt.mtHSToolbar, true) == 0)
                {
                    toolbar = cb;
                    break;
                }
            }
            if (toolbar == null)
            {
                // The fourth argument of CommandBars.Add is Temporary, and false asks Office to
                // keep the bar rather than discard it when the application closes.
                toolbar = GlobalStuff.ActiveExplorer.CommandBars.Add(InternTxt.mtHSToolbar, Missing.Value, Missing.Value, false);
                toolbar.Position = (MsoBarPosition)ToolbarPosition.Position;
            }

            // show only if user wants this
            toolbar.Visible = gToolbarWasVisible;

            Logging.DebugMessage("Addin toolbar created", Logging.MsgTypes.msgDebug, "CXExplorer.CreateAsToolBar");

            return toolbar;
        }

        /// <summary>
        /// Gets position for a menu.
        /// </summary>
        /// <returns>Right index for the menu</returns>
        private int GetIndexOfHelpCB(CommandBar cb)
        {
            // Get the index of the Help menu.
            const int HELP_MENU_ID = 30010;

            // Finds the Help popup on the given bar so a menu can be placed relative to it. It
            // tries the control ID first, then the captions "&Help" and "&?" in that order. It
            // returns the popup's Index, or -1 when all three lookups fail, and callers must treat
            // -1 as not found.
            CommandBarPopup popup = (CommandBarPopup)cb.FindControl(Missing.Value, HELP_MENU_ID, Missing.Value, Missing.Value, Missing.Value);
            if (popup == null)
            {
                Logging.DebugMessage("Cannot find control by id, trying to find by strings!", Logging.MsgTypes.msgDebug, "CXExplorer.CreateConfiguredMenu");
                object helpmenu = "&Help";
                // Caption lookups use the caption with its ampersand accelerator marker, which is
                // the form the control holds.
                popup = (CommandBarPopup)cb.Controls[helpmenu];
                if (popup == null)
                {
                    helpmenu = "&?";
                    popup = (CommandBarPopup)cb.Controls[helpmenu];
                    if (popup == null)
                    {
                        Logging.DebugMessage("Cannot create Addin menu at the desired location!", Logging.MsgTypes.msgWarning, "CXExplorer.CreateConfiguredMenu");
                        // can't find Help item. Cannot continue
                    }
                }
            }


            if (popup != null)
            {
                return popup.Index;
            }

            return -1;
        }



        #endregion


        private void SetCorrectMode()
        {
            // Derives the mode from global status with a fixed precedence. A disable for the user
            // wins over any connection state; after that, Online gives Normal, Offline or
            // Disconnected give Offline, and any other connection state gives Hidden. Example: a
            // user who is disabled while online still gets Disabled.
            if (GlobalStuff.mStatus.mDisabledForUser)
            {
                mAddinModeX = GlobalStuff.AddinModes.Disabled;
                return;
            }

            if (GlobalStuff.mStatus.mConnectionStatus == GlobalStuff.ConnectionModes.Online)
            {
                mAddinModeX = GlobalStuff.AddinModes.Normal;
                return;
            }

            if (GlobalStuff.mStatus.mConnectionStatus == GlobalStuff.ConnectionModes.Offline || GlobalStuff.mStatus.mConnectionStatus == GlobalStuff.ConnectionModes.Disconnected)
            {
                mAddinModeX = GlobalStuff.AddinModes.Offline;
                return;
            }

            mAddinModeX = GlobalStuff.AddinModes.Hidden;
        }

        private void StateChange(GlobalStuff.AddinModes newState)
        {
            Logging.DebugMessage("OnStateChange called", Logging.MsgTypes.msgDebug, "CXExplorer.StateChange");

            // Acts on the server connection only while GlobalStuff.mIsOnline is set: Normal
            // reconnects, Disabled disconnects all objects, and other modes do nothing. When not
            // online, it only writes a log entry if offline support has not been initialized.
            if (GlobalStuff.mIsOnline)
            {
                if (newState == GlobalStuff.AddinModes.Normal)
                {
                    // reconnect to the server
                    Connect.Reconnect();
                    return;
                }
                else if (newState == GlobalStuff.AddinModes.Disabled)
                {
                    // disconnect to the server
                    Connect.DisconnectAllObjects();
                }
                else
                {
                    //no need to do anything
                }
            }
            else
            {
                if (GlobalStuff.mOfflineInitialized == false)
                {
                    Logging.DebugMessage("Reinitialize offline support", Logging.MsgTypes.msgDebug, "CXExplorer.StateChange");
                }
            }
            //no need to do anything
        }




        /// <summary>
        /// Removes the toolbar - just hides it really.
        /// </summary>
        private void HideToolbar()
        {
            Logging.DebugMessage("Hide Addin toolbar", Logging.MsgTypes.msgDebug, "CXExplorer.RemoveToolbar");

            // Finds the bar by a name match that ignores case and only sets Visible to false; the
            // bar and its buttons stay in the collection.
            CommandBar toolbar = null;
            foreach (CommandBar cb in GlobalStuff.ActiveExplorer.CommandBars)
            {
                if (String.Compare(cb.Name, InternTxt.mtHSToolbar, true) == 0)
                {
                    toolbar = cb;
                    break;
                }
            }
            if (toolbar != null)
            {
                toolbar.Visible = false;
            }
            toolbar = null;
        }




        public void cbbToolbarReply_Click(Office.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            // reply
            try
            {
                // we need to get a temp ENTRYID to use the GlobalStuff.g_Outsider.DownloadAndProcess
                CommandBar cb = (CommandBar)Ctrl.Parent;
                // A button on an inspector's command bar returns at once with CancelDefault
                // unchanged, so the reply runs through Outlook there. Only explorer toolbars are
                // handled. An exception further down is logged and likewise leaves CancelDefault
                // as it was.
                bool isInspector = cb.Parent is Inspector;
                string entryID = "";
                string storeID = "";

                if (isInspector)
                {
                    return;
                }

                // Only the first selected item is considered. If IsPamMessageBind does not accept
                // it, the method returns with CancelDefault unchanged. The store ID handed on
                // below stays empty.
                if (GlobalStuff.ActiveExplorer.Selection != null)
                {
                    if (GlobalStuff.ActiveExplorer.Selection.Count > 0)
                    {
                        object oTemp = GlobalStuff.ActiveExplorer.Selection[1];

                        if (!MAIN.IsPamMessageBind(oTemp))
                        {
                            return;
                        }

                        // EntryID is read through MAIN.InvokeItemMember rather than a typed
                        // property, so any item that has that member works. A null result leaves
                        // entryID empty.
                        object oTmp = MAIN.InvokeItemMember(oTemp, "EntryID");
                        if (oTmp != null)
                        {
                            entryID = oTmp.ToString();
                        }
                    }
                }

                GlobalStuff.g_Outsider.DownloadAndProcess(entryID, storeID, "iMsgREPLY", 0, false);

                CancelDefault = true;//set this to true to prevent standard outlook menu
            }
            catch (System.Exception ex)
            {
                Logging.DebugMessage(Logging.FormatError(ex), Logging.MsgTypes.msgError, "CXExplorer.cbbToolbarReply_Click");

            }
        }

        public void cbbToolbarReplyToAll_Click(Office.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            // replyAll
            try
            {
                // we need to get a temp ENTRYID to use the GlobalStuff.g_Outsider.DownloadAndProcess
                CommandBar cb = (CommandBar)Ctrl.Parent;
                // Same flow as cbbToolbarReply_Click: inspector bars and items that
                // IsPamMessageBind rejects are left to Outlook, and otherwise the reply-to-all
                // action is passed on.
                bool isInspector = cb.Parent is Inspector;
                string entryID = "";
                string storeID = "";

                if (isInspector)
                {
                    return;
                }


                if (GlobalStuff.ActiveExplorer.Selection != null)
                {
                    if (GlobalStuff.ActiveExplorer.Selection.Count > 0)
                    {
                        object oTemp = GlobalStuff.ActiveExplorer.Selection[1];

                        if (!MAIN.IsPamMessageBind(oTemp))
                        {
                            return;
                        }

                        object oTmp = MAIN.InvokeItemMember(oTemp, "EntryID");
                        if (oTmp != null)
                        {
                            entryID = oTmp.ToString();
                        }
                    }
                }

                GlobalStuff.g_Outsider.DownloadAndProcess(entryID, storeID, "iMsgREPLYALL", 0, false);

                CancelDefault = true;//set this to true to prevent standard outlook menu
            }
            catch (System.Exception ex)
            {
                Logging.DebugMessage(Logging.FormatError(ex), Logging.MsgTypes.msgError, "CXExplorer.cbbToolbarReplyToAll_Click");

            }
        }


        public void cbbToolbarForward_Click(Office.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            // Forward
            try
            {
                // Forward differs from the reply handlers in how it detects an inspector and in
                // needing exactly one selected item. When Ctrl is given, the bar's parent is first
                // read in a guarded block, and the inspector tests run only if that read worked.
                if(Ctrl != null)
                {
                    CommandBar LocalToolbarBars = (CommandBar)Ctrl.Parent;
                    MAIN.InvokeItemMember(LocalToolbarBars, "ID");
                    object oInspector = null;
                    bool bResult = false;
                    // The object read here is released in the finally block whether or not the
                    // read worked. The parent is then read again below for the type tests.
                    try
                    {
                        oInspector = LocalToolbarBars.Parent;
                        bResult = true;
                    }
                    catch (System.Exception ex)
                    {
                        Logging.DebugMessage(Logging.FormatError(ex), Logging.MsgTypes.msgError, "CXExplorer.cbbToolbarForward_Click");
                    }
                    finally
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(oInspector);
                        oInspector = null;
                    }
                    if(bResult)
                    { 
                        // An inspector parent returns at once. A parent that is neither an
                        // inspector nor an explorer falls back to the application's active window,
                        // and an inspector there also returns. Both returns leave CancelDefault
                        // unchanged.
                        if (LocalToolbarBars.Parent is Inspector)
                        {
                            return;
                        }
                        else if (!(LocalToolbarBars.Parent is Explorer))
                        {
                            object oCurrentWindow = GlobalStuff.oApp.ActiveWindow();
                            if (oCurrentWindow is Inspector)
                            {
                                return;
                            }
                        }
                    }
                }



                // we need to get a temp ENTRYID to use the GlobalStuff.g_Outsider.DownloadAndProcess
                string entryID = "";
                string storeID = "";

                if (GlobalStuff.ActiveExplorer.Selection != null)
                {
                    // Count > 0 together with Count == 1 means exactly one item. With several
                    // items selected, nothing is read and entryID stays empty.
                    if (GlobalStuff.ActiveExplorer.Selection.Count > 0 && GlobalStuff.ActiveExplorer.Selection.Count == 1)
                    {
                        object oTemp = GlobalStuff.ActiveExplorer.Selection[1];

                        if (!MAIN.IsPamMessageBind(oTemp))
                        {
                            return;
                        }

                        object oTmp = MAIN.InvokeItemMember(oTemp, "EntryID");
                        if (oTmp != null)
                        {
                            entryID = oTmp.ToString();
                        }

                        // The selected item is released right after its entry ID is read, as
                        // nothing below uses it.
                        Marshal.ReleaseComObject(oTemp);
                        oTemp = null;
                    }
                }


                GlobalStuff.g_Outsider.DownloadAndProcess(entryID, storeID, "iMsgFORWARD", 0, false);

                CancelDefault = true;//set this to true to prevent standard outlook menu
            }
            catch (System.Exception ex)
            {
                Logging.DebugMessage(Logging.FormatError(ex), Logging.MsgTypes.msgError, "CXExplorer.cbbToolbarForward_Click");
            }
        }

        #region Archiving
        /// <summary>
        /// Archives the selected items.
        /// </summary>
        public void cbbToolbarArchive_Click(Office.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            // Archives the selected items that IsPamMessageBind rejects. It wraps each one into an
            // itemInfo for the current folder's mailbox and passes the list, with the chosen
            // retention category, to MAIN.ArchiveItemList. The checks run in order: a non-empty
            // selection, a known info store, a store that is not a PST file, and a known mailbox.
            // Each failure ends the method, with a message for every failure but the first.
            List<itemInfo>  aItemList           = new List<itemInfo>();
            string          origEntryID;
            string          origStoreID;
            string          storename = "";

            Logging.DebugMessage("Archiving items started", Logging.MsgTypes.msgDebug, "CXExplorer.OnItemArchive");

            if (GlobalStuff.ActiveExplorer.Selection.Count == 0)
            {
                Logging.DebugMessage("Archiving items -> No items selected", Logging.MsgTypes.msgDebug, "CXExplorer.OnItemArchive");
                return;
            }

            // The folder's store and entry IDs are captured once, and every selected item is
            // treated as belonging to this folder's mailbox.
            origStoreID = GlobalStuff.ActiveExplorer.CurrentFolder.StoreID;
            origEntryID = GlobalStuff.ActiveExplorer.CurrentFolder.EntryID;

            storename = InfoStores.GetMailBoxDisplayName(GlobalStuff.ActiveExplorer.CurrentFolder, null);


            // The info store is looked up with an empty display name, whereas the restore handler
            // passes the store name.
            CInfoStore infoStore = InfoStores.GetInfoStoreSafe(origStoreID, "");
            if (infoStore == null)
            {
                Logging.DebugMessage("Archiving items -> Wrong infostore or not enough permissions STOREID = " + origStoreID, Logging.MsgTypes.msgWarning, "CXExplorer.OnItemArchive");
                Misc.ShowError(InternTxt.txtTitleInformation, InternTxt.txtWrongInfoStore, "", Resources.error);
                return;
            }

            // Personal folder files are refused, and the message names the store's display name
            // and type.
            if (infoStore.IsPST() == true)
            {
                string infoText = infoStore.DisplayName + " " + infoStore.StoreType;
                infoStore = null;
                    
                Logging.DebugMessage("Archiving items -> Personal folders are not supported by the add-in", Logging.MsgTypes.msgWarning, "CXExplorer.OnItemArchive");
                Misc.ShowError(InternTxt.txtTitleInformation, InternTxt.txtPSTNotSupported, infoText, Resources.error);
                return;
            }

            infoStore = null;
            string txtProcedure = InternTxt.txtArchivingItems;
            frmInfo infoForm = new frmInfo(InternTxt.txtItemListCreation4Archive, InternTxt.txtPleaseWait, Resources.information, Resources.archive);

            // create itemInfo for each item
            mailboxInfo mbx = InfoStores.FindMBXInfo(origStoreID, storename);
            // mbx supplies the owner mailbox for every CreateItemInfo call below, so without it
            // archiving stops before any item is read.
            if(mbx == null)
            {
                Logging.DebugMessage("Cannot get item owner's mailbox information! Archiving aborted!", Logging.MsgTypes.msgError, "CXExplorer.OnItemArchive");
                Misc.ShowError(InternTxt.txtTitleInformation, InternTxt.txtWrongInfoStore, "", Resources.error);
                return; // onr shouldn't be here ...bail out...
            }


            Logging.DebugMessage("Item Count " + GlobalStuff.ActiveExplorer.Selection.Count, Logging.MsgTypes.msgDebug, "CXExplorer.OnItemArchive");
            bool bMailboxIsGood = true;
            int nCounter = 1;
            // The selection is 1-based and is walked from last to first. nCounter only numbers the
            // log lines, starting at 1 for the last selected item.
            for (int i = GlobalStuff.ActiveExplorer.Selection.Count; i >0; i--)
            {

                Logging.DebugMessage("Item " + nCounter, Logging.MsgTypes.msgDebug, "CXExplorer.OnItemArchive");
                nCounter++;
                object oTempItem = GlobalStuff.ActiveExplorer.Selection[i];
                // Only items that IsPamMessageBind rejects are archived; accepted items are
                // skipped with a log entry.
                if (!MAIN.IsPamMessageBind(oTempItem))
                {
                    // new message
                    itemInfo xItemInfo = null;
                    try
                    {
                        // bMailboxIsGood is true only until the first CreateItemInfo attempt. The
                        // first call therefore receives false and every later call receives true,
                        // whether or not the first call succeeded.
                        xItemInfo = URLUtils.CreateItemInfo(oTempItem, mbx, !bMailboxIsGood);
                    }
                    catch(System.Exception ex)
                    {
                        Logging.DebugMessage("Error during CreateItemInfo: " + mbx.EntryID + " error: " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "CXExplorer.OnItemArchive");
                    }
                    bMailboxIsGood = false;
                    if (xItemInfo != null)
                    {
                        // An itemInfo with an empty entry ID is dropped, so the list holds only
                        // items that can be identified.
                        if (xItemInfo.entryID == string.Empty)
                        {
                            Logging.DebugMessage("The message ENTRYID cannot be read!", Logging.MsgTypes.msgDebug, "CXExplorer.OnItemArchive");
                        }
                        else
                        {
                            aItemList.Add(xItemInfo);
                            Logging.DebugMessage("Added to item-list", Logging.MsgTypes.msgDebug, "CXExplorer.OnItemArchive");
                        }
                        xItemInfo = null;
                    }
                }
                else
                {
                    Logging.DebugMessage("It is a PamMessage, cannot be archived", Logging.MsgTypes.msgDebug, "CXExplorer.OnItemArchive");
                }
                // Each selection item is released after use, so its COM reference does not outlive
                // the loop iteration.
                if (Marshal.IsComObject(oTempItem)) Marshal.ReleaseComObject(oTempItem);
                oTempItem = null;
            }
            if(infoForm != null)
                infoForm.Done();


            Logging.DebugMessage(aItemList.Count + " Items will be archived", Logging.MsgTypes.msgDebug, "CXExplorer.OnItemArchive");
            if (aItemList.Count > 0)
            {
                // When the combo is visible, its current text is resolved to an ID now, so the
                // category shown at click time is the one used. A hidden combo leaves
                // _idSelectedRetentionCategory at its last value.
                if(cbbRetentionCategory.Visible == true)
                    cbbRetentionCategory_Change(null);

                Logging.DebugMessage("Retention Category >> " + _idSelectedRetentionCategory, Logging.MsgTypes.msgDebug, "CXExplorer.OnItemArchive");

                // Nothing is sent when the list is empty, for example when IsPamMessageBind
                // accepted every selected item.
                MAIN.ArchiveItemList(aItemList, txtProcedure, _idSelectedRetentionCategory);
                aItemList = null;
            }

            mbx = null;

            Logging.DebugMessage("Archiving items -> Finished", Logging.MsgTypes.msgDebug, "CXExplorer.OnItemArchive");
            // Refreshes the button states for the current selection after the action.
            OnSelectionChange();
        }

        #endregion

        #region Restore
        /// <summary>
        /// Restores item from the archive and optionally deletes them 
        /// </summary>
        public void cbbToolbarRestore_Click(Office.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            // Restores the selected items that IsPamMessageBind accepts, passing them to
            // MAIN.RestoreItemList after the user confirms in frmRestore. The whole flow sits in
            // one try, so an exception is logged and the method still refreshes the buttons.
            List<itemInfo> archiveitemList = new List<itemInfo>();
            // Set from GlobalStuff.mLastDeleteCheckboxStatus once the dialog returns OK, and
            // passed on as the delete-source argument of RestoreItemList.
            bool            boolDeleteSource        = false;
            string          strOrigStoreID, strOrigEntryID;
            string          storename = "";


            Logging.DebugMessage("Restoring items -> Started", Logging.MsgTypes.msgLog, "CXExplorer.OnItemRestore");
            try
            {
                if (GlobalStuff.ActiveExplorer.Selection.Count == 0)
                {
                    Logging.DebugMessage("Restoring items -> No items selected", Logging.MsgTypes.msgDebug, "CXExplorer.OnItemRestore");
                    return;
                }
                else
                {
                    strOrigStoreID = GlobalStuff.ActiveExplorer.CurrentFolder.StoreID;
                    strOrigEntryID = GlobalStuff.ActiveExplorer.CurrentFolder.EntryID;

                    storename = InfoStores.GetMailBoxDisplayName(GlobalStuff.ActiveExplorer.CurrentFolder, null);

                    // Unlike the archive and delete handlers, this lookup passes the store display
                    // name.
                    CInfoStore infoStore = InfoStores.GetInfoStoreSafe(strOrigStoreID, storename);
                    if (infoStore == null)
                    {
                        Logging.DebugMessage("Restoring items -> Wrong infostore or not enough permissions", Logging.MsgTypes.msgWarning, "CXExplorer.OnItemRestore");
                        Misc.ShowError(InternTxt.txtTitleInformation, InternTxt.txtWrongInfoStore, "", Resources.error);
                        return;
                    }

                    if (infoStore.IsPST() == true)
                    {
                        Logging.DebugMessage("Restoring items -> Personal folders are not supported by the add-in", Logging.MsgTypes.msgWarning, "CXExplorer.OnItemRestore");
                        Misc.ShowError(InternTxt.txtTitleInformation, InternTxt.txtPSTNotSupported, "", Resources.error);
                        return;
                    }

                    string txtProcedure = InternTxt.txtRestoringItems;

                    //show user interface
                    frmRestore frmQD = new frmRestore(txtProcedure);
                    // Only OK goes on to build and restore the list; any other result just logs a
                    // cancel. frmQD is disposed after either branch.
                    if (frmQD.ShowDialog() == DialogResult.OK)
                    {
                        boolDeleteSource = GlobalStuff.mLastDeleteCheckboxStatus;

                        // create itemInfo for each item
                        mailboxInfo mbx = InfoStores.FindMBXInfo(strOrigStoreID, storename);
                        if (mbx == null)
                        {
                            Logging.DebugMessage("Cannot get item owner's mailbox information! Restoring aborted!", Logging.MsgTypes.msgError, "CXExplorer.OnItemRestore");
                            Misc.ShowError(InternTxt.txtTitleInformation, InternTxt.txtWrongInfoStore, "", Resources.error);
                            return; // onr shouldn't be here ...bail out...
                        }

                        try
                        {
                            // Opening the folder through the RDO session only logs its name. A
                            // failure is logged and the restore still goes on.
                            RDOFolder destFolder = GlobalStuff.mRDOSession.GetFolderFromID(strOrigEntryID, strOrigStoreID, 16);
                            Logging.DebugMessage("Folder properties = " + destFolder.Name, Logging.MsgTypes.msgDebug, "CXExplorer.OnItemRestore");
                            destFolder = null;
                        }
                        catch (System.Exception ex)
                        {
                            Logging.DebugMessage("Failed to open folder " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "CXExplorer.OnItemRestore");
                        }

                        frmInfo infoForm = new frmInfo(InternTxt.txtItemListCreation4Restore, InternTxt.txtPleaseWait, Resources.mesagelist, Resources.restore);

                        // Same first-call rule as in archiving: the first CreateItemInfo call gets
                        // false, and later calls get true.
                        bool bMailboxIsGood2 = true;
                        for (int i = GlobalStuff.ActiveExplorer.Selection.Count; i > 0; i--)
                        {
                            object oTempItem = GlobalStuff.ActiveExplorer.Selection[i];

                            // Only items that IsPamMessageBind accepts are collected; the rest are
                            // logged and skipped.
                            if (MAIN.IsPamMessageBind(oTempItem))
                            {
                                Logging.DebugMessage("Is PamMessage, can be restored", Logging.MsgTypes.msgDebug, "CXExplorer.OnItemRestore");

                                itemInfo xItemInfo = null;
                                try
                                {
                                    xItemInfo = URLUtils.CreateItemInfo(oTempItem, mbx, !bMailboxIsGood2);
                                }
                                catch (System.Exception ex)
                                {
                                    Logging.DebugMessage("Error during CreateItemInfo: " + mbx.EntryID + " error: " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "CXExplorer.OnItemRestore");
                                }
                                bMailboxIsGood2 = false;

                                if (xItemInfo != null)
                                {
                                    archiveitemList.Add(xItemInfo);
                                    Logging.DebugMessage("Added to item-list", Logging.MsgTypes.msgDebug, "CXExplorer.OnItemRestore");

                                    xItemInfo = null;
                                }
                            }
                            else
                            {
                                Logging.DebugMessage("It is not a PamMessage, cannot be restored", Logging.MsgTypes.msgDebug, "CXExplorer.OnItemRestore");
                            }
                            if (Marshal.IsComObject(oTempItem)) Marshal.ReleaseComObject(oTempItem);
                            oTempItem = null;
                        }
                        if (infoForm != null)
                            infoForm.Done();

                        if (archiveitemList.Count > 0)
                        {
                            MAIN.RestoreItemList(archiveitemList, txtProcedure, boolDeleteSource, true);
                            archiveitemList = null;
                        }

                        Logging.DebugMessage("Restoring items -> Finished", Logging.MsgTypes.msgDebug, "CXExplorer.OnItemRestore");
                    }
                    else
                    {
                        Logging.DebugMessage("Restoring items -> Cancelled", Logging.MsgTypes.msgLog, "CXExplorer.OnItemRestore");
                    }

                    frmQD.Dispose();
                }
            }
            catch (System.Exception ex)
            {
                Logging.DebugMessage("Restoring items -> Finished with some errors = " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "CXExplorer.OnItemRestore");
            }
            // Reached after normal completion, after a cancel, or after a caught exception. The
            // early returns inside the try skip it.
            OnSelectionChange();
        }

        #endregion

        #region Delete

        /// <summary>
        /// Executes when user clicks on delete but in the toolbar button (only).
        /// This function handles the deletition of previously archived messages.
        /// </summary>
        public void cbbToolbarDelete_Click(Office.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            // Deletes archived items. The list of selected items that IsPamMessageBind accepts is
            // built before asking for confirmation, so the dialog can show how many will be
            // affected. The checkbox choice read after frmDelete returns OK is passed to
            // MAIN.DeleteItemList.
            string strOrigStoreID;
            string strOrigEntryID;
            string storename = "";

            //initial checks...
            Logging.DebugMessage("Deleting selected items -> Started", Logging.MsgTypes.msgDebug, "CXExplorer.OnItemDelete");
            if (GlobalStuff.ActiveExplorer.Selection.Count == 0)
            {
                Logging.DebugMessage("Deleting selected items -> No items selected", Logging.MsgTypes.msgDebug, "CXExplorer.OnItemDelete");
                return;
            }

            strOrigStoreID  = GlobalStuff.ActiveExplorer.CurrentFolder.StoreID;
            strOrigEntryID  = GlobalStuff.ActiveExplorer.CurrentFolder.EntryID;
            Logging.DebugMessage("Information store ID = " + strOrigStoreID, Logging.MsgTypes.msgDebug, "CXExplorer.OnItemDelete");

            storename = InfoStores.GetMailBoxDisplayName(GlobalStuff.ActiveExplorer.CurrentFolder, null);

            // As in archiving, the info store is looked up with an empty display name.
            CInfoStore infoStore = InfoStores.GetInfoStoreSafe(strOrigStoreID, "");
            if (infoStore == null)
            {
                Logging.DebugMessage("Deleting selected items -> Wrong infostore or not enough permissions", Logging.MsgTypes.msgWarning, "CXExplorer.OnItemDelete");
                Misc.ShowError(InternTxt.txtTitleInformation, InternTxt.txtWrongInfoStore, "", Resources.error);
                return;
            }

            if (infoStore.IsPST()== true)
            {
                Logging.DebugMessage("Deleting selected items -> Personal folders are not supported by the add-in", Logging.MsgTypes.msgWarning, "CXExplorer.OnItemDelete");
                Misc.ShowError(InternTxt.txtTitleInformation, InternTxt.txtPSTNotSupported, "", Resources.error);
                return;
            }

            Logging.DebugMessage("Deleting selected items - Started", Logging.MsgTypes.msgLog, "CXExplorer.OnItemDelete");

            //get parameters...
            mailboxInfo mbx = InfoStores.FindMBXInfo(strOrigStoreID, storename);
            if (mbx == null)
            {
                Logging.DebugMessage("Cannot get item owner's mailbox information! Deleting aborted!", Logging.MsgTypes.msgError, "CXExplorer.OnItemDelete");
                Misc.ShowError(InternTxt.txtTitleInformation, InternTxt.txtWrongInfoStore, "", Resources.error);

                return; // onr shouldn't be here ...bail out...
            }

            try
            {
                // As in restore, opening the folder only logs its name, and a failure does not
                // stop the delete.
                RDOFolder destFolder = GlobalStuff.mRDOSession.GetFolderFromID(strOrigEntryID, strOrigStoreID, 16);
                Logging.DebugMessage("Folder properties = " + destFolder.Name, Logging.MsgTypes.msgDebug, "CXExplorer.OnItemDelete");
                destFolder = null;
            }
            catch (System.Exception ex)
            {
                Logging.DebugMessage("Failed to open folder " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "CXExplorer.OnItemDelete");
            }
            frmInfo infoForm = new frmInfo(InternTxt.txtItemListCreation4Delete, InternTxt.txtPleaseWait, Resources.information, Resources.delete);

            List<itemInfo> archiveitemList = new List<itemInfo>();

            // create itemInfo for each item
            bool bMailboxIsGood = true;
            // Unlike the archive and restore loops, bMailboxIsGood is not changed here, so every
            // CreateItemInfo call receives false.
            for (int i = GlobalStuff.ActiveExplorer.Selection.Count; i > 0; i--)
            {
                object oTempItem = GlobalStuff.ActiveExplorer.Selection[i];

                if (MAIN.IsPamMessageBind(oTempItem))
                {
                    Logging.DebugMessage("Is PamMessage, can be deleted", Logging.MsgTypes.msgDebug, "CXExplorer.OnItemDelete");

                    itemInfo xItemInfo = null;
                    try
                    {
                        xItemInfo = URLUtils.CreateItemInfo(oTempItem, mbx, !bMailboxIsGood);
                    }
                    catch (System.Exception ex)
                    {
                        Logging.DebugMessage("Error during CreateItemInfo: " + mbx.EntryID + " error: " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "CXExplorer.OnItemDelete");
                    }

                    if (xItemInfo != null)
                    {
                        archiveitemList.Add(xItemInfo);
                        Logging.DebugMessage("Added to item-list", Logging.MsgTypes.msgDebug, "CXExplorer.OnItemDelete");
                        xItemInfo = null;
                    }
                }
                else
                {
                    Logging.DebugMessage("It is not a PamMessage, cannot be deleted", Logging.MsgTypes.msgDebug, "CXExplorer.OnItemDelete");
                }
                if (Marshal.IsComObject(oTempItem)) Marshal.ReleaseComObject(oTempItem);
                oTempItem = null;
            }
            if (infoForm != null)
                infoForm.Done();

            // An empty list ends the method with a message, so the confirmation dialog never
            // appears for a selection without accepted items.
            if (archiveitemList.Count == 0)
            {
                Misc.ShowError(InternTxt.txtTitleInformation, InternTxt.txtNoArchivedItemsSelected, InternTxt.txtNothingToDo, Resources.error);
                Logging.DebugMessage("Deleting selected items - Cancelled - No items selected", Logging.MsgTypes.msgLog, "CXExplorer.OnItemDelete");
                return;
            }

            //show user interface
            bool bOption = false;
            // InText substitutes the count into the localized sentence; the remaining placeholder
            // arguments are null. Example: three accepted items put "3" into the text.
            frmDelete frmQD = new frmDelete(InternTxt.InText(InternTxt.txtYouHaveSelectedXMails, archiveitemList.Count.ToString(), null, null, null, null) + "\n\r" + InternTxt.txtDoYouWantToDelete);
            if (frmQD.ShowDialog() == DialogResult.OK)
            {
                // DELETING THE ITEM
                bOption = GlobalStuff.mLastDeleteCheckboxStatus;

                Logging.DebugMessage("Deleting from archive " + bOption, Logging.MsgTypes.msgDebug, "CXExplorer.OnItemDelete");
                try
                {
                    // Errors from the deletion are caught and logged, so the button refresh below
                    // still runs.
                    MAIN.DeleteItemList(archiveitemList, InternTxt.txtDeletingSelectedItems, bOption);
                }
                catch (System.Exception ex)
                {
                    Logging.DebugMessage("Deleting items -> Finished with some errors = " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "CXExplorer.OnItemDelete");
                }
                archiveitemList = null;

                Logging.DebugMessage("Deleting items -> Finished", Logging.MsgTypes.msgDebug, "CXExplorer.OnItemDelete");
            }
            else
            {
                Logging.DebugMessage("Deleting selected items - Cancelled", Logging.MsgTypes.msgLog, "CXExplorer.OnItemDelete");
                // A cancel returns before OnSelectionChange, leaving the button states unchanged.
                return;
            }
            frmQD = null;
            OnSelectionChange();
        }



        #endregion

        #region Separator

        /// <summary>
        /// Shows the modal options form.
        /// </summary>
        public void cbbOptions_Click(Office.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            Logging.DebugMessage("Entering", Logging.MsgTypes.msgDebug, "CXExplorer.OnOptions");

            try
            {
                frmSettings frmSet = new frmSettings();
                // Centres the dialog on the explorer window using integer division. Example:
                // explorer Left 100, explorer Width 1200 and dialog Width 400 give Left = 100 +
                // 600 - 200 = 500. Top is computed the same way from the heights.
                frmSet.Left = GlobalStuff.ActiveExplorer.Left + GlobalStuff.ActiveExplorer.Width/2 - frmSet.Width/2;
                frmSet.Top = GlobalStuff.ActiveExplorer.Top + GlobalStuff.ActiveExplorer.Height/2 - frmSet.Height/2;
                frmSet.ShowDialog();

                Logging.DebugMessage("Leaving with success", Logging.MsgTypes.msgDebug, "CXExplorer.OnOptions");
            }
            catch (System.Exception ex)
            {
                Logging.DebugMessage("Leaving with error = " + ex.Message, Logging.MsgTypes.msgError, "CXExplorer.OnOptions");
            }
        }

        #endregion

        #region Versions

        public void cbbMailVersions_Click(Office.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            // Works on the first selected item only, and only if IsPamMessageBind accepts it. A
            // single versions window is shared through GlobalStuff.frmVer: it is created and shown
            // the first time, and later restored, activated and refreshed with the new item.
            if (GlobalStuff.ActiveExplorer.Selection.Count != 0)
            {
                if (!(MAIN.IsPamMessageBind(GlobalStuff.ActiveExplorer.Selection[1])))
                {
                    Logging.DebugMessage("Item is a regular message, nothing to do, leaving function...", Logging.MsgTypes.msgDebug, "CXExplorer.OnGetVersions");
                    return;
                }

                RDOFolder destFolder;

                try
                {
                    // The folder is opened through the RDO session and its name read as a check
                    // whose failure is only logged. The versions window below is opened either
                    // way.
                    destFolder = GlobalStuff.mRDOSession.GetFolderFromID(GlobalStuff.ActiveExplorer.CurrentFolder.EntryID, GlobalStuff.ActiveExplorer.CurrentFolder.StoreID, 16);
                    string folderEntryID = destFolder.Name;
                }
                catch (System.Exception ex)
                {
                    Logging.DebugMessage("Failed to open folder " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "CXExplorer.OnItemDelete");
                }


                if (GlobalStuff.frmVer == null)
                {
                    GlobalStuff.frmVer = new FrmVersions(GlobalStuff.ActiveExplorer.Selection[1]);
                    GlobalStuff.frmVer.Show();
                }
                else
                {
                    // StartPosition only affects how a form is placed when it is first shown, so
                    // the existing window stays where it is. Activate brings it forward, and
                    // RefreshForm loads the newly selected item.
                    GlobalStuff.frmVer.WindowState = FormWindowState.Normal;
                    GlobalStuff.frmVer.StartPosition = FormStartPosition.CenterParent;
                    GlobalStuff.frmVer.Activate();
                    GlobalStuff.frmVer.RefreshForm(GlobalStuff.ActiveExplorer.Selection[1]);
                }

                destFolder = null;
            }
        }


        #endregion

        #region Offline

        public void cbbPAMSynchronize_Click(Office.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            // Delegates entirely to OFT.StartOfflineSynchronization; the click arguments are not
            // read.
            OFT.StartOfflineSynchronization();
        }

        #endregion

        #region Fulltext Search

        /// <summary>
        /// Execute the menu item command
        /// </summary>
        public void cbbFulltextSearch_Click(Office.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            Logging.DebugMessage("Entering", Logging.MsgTypes.msgDebug, "CXExplorer.OnFulltext");

            try
            {
                // With a SearchType of -1 the user gets a localized warning and no search form
                // opens.
                if(GlobalStuff.mAllServerSettings.SearchType == -1)
                {
                    PamMsgBox.Show(InternTxt.InternationalizeValue("622"), InternTxt.InternationalizeValue("126"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    Logging.DebugMessage("Full text search is not set on the server!", Logging.MsgTypes.msgDebug, "CXExplorer.cbbFulltextSearch_Click");
                    return;
                }
                // The search form is one shared instance in GlobalStuff.fulltxtFom. It is created
                // on first use and only restored and activated after that.
                if (GlobalStuff.fulltxtFom == null)
                {
                    GlobalStuff.fulltxtFom = new frmFullText();
                    GlobalStuff.fulltxtFom.Show();
                }
                else
                {
                    GlobalStuff.fulltxtFom.WindowState = FormWindowState.Normal;
                    GlobalStuff.fulltxtFom.Activate();
                }

                Logging.DebugMessage("Leaving with success", Logging.MsgTypes.msgDebug, "CXExplorer.cbbFulltextSearch_Click");
            }
            catch (System.Exception ex)
            {
                Logging.DebugMessage("Leaving with error = " + ex.Message, Logging.MsgTypes.msgError, "CXExplorer.cbbFulltextSearch_Click");
            }
        }

        #endregion

        #region RetentionCategory

        /// <summary>
        /// Names are matched without regard to case and the first match wins. When nothing matches,
        /// the ID falls back to 0, which means the configured server setting.
        /// </summary>
        public void cbbRetentionCategory_Change(Office.CommandBarComboBox Ctrl)
        {
            try
            {
                // Reset first, so a text that matches no category leaves the ID at 0 and
                // LastSelectedRetentionCategory untouched. Ctrl is not read; the text comes from
                // the cbbRetentionCategory field, which is why the archive handler can pass null.
                // Example: the text "archive" checked against "Mail" (ID 3) and "Archive" (ID 8)
                // yields 8 and stores 8 as the last selection.
                _idSelectedRetentionCategory = 0;
                foreach (retentionCategory x in GlobalStuff.mAllServerSettings.retentions)
                {
                    if (String.Compare(x.Name, cbbRetentionCategory.Text, true) == 0)
                    {
                        _idSelectedRetentionCategory = x.ID;
                        GlobalStuff.mAllServerSettings.LastSelectedRetentionCategory = _idSelectedRetentionCategory;
                        break;
                    }
                }
            }
            catch (System.Exception ex)
            {
                Logging.DebugMessage("Error >> " + ex.Message, Logging.MsgTypes.msgError, "CXExplorer.cbbRetentionCategory_Change");
            }
        }
        #endregion

        #region About

        /// <summary>
        /// Shows the information in messagebox.
        /// </summary>
        public void cbbInfo_Click(Office.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            // An OK result does more than close the dialog. It re-evaluates the add-in mode from
            // global status and lets StateChange connect or disconnect. It then reconfigures every
            // registered explorer wrapper, this one included, with this instance's new mode, so
            // all explorer windows show the same state.
            frmAbout dlgAbout = new frmAbout();
            if (dlgAbout.ShowDialog() == DialogResult.OK)
            {
                SetCorrectMode();
                StateChange(mAddinModeX);

                foreach( CXExplorer xex in GlobalStuff.CXExplorers)
                {
                    xex.ConfigureExplorer(mAddinModeX);
                }
            }
        }
        #endregion
    }
}
