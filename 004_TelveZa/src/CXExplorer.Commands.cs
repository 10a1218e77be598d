using System;
using System.Reflection;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Core;
using TelveZa.Properties;

namespace TelveZa
{
    /// <summary>
    /// The explorer wrapper's events and command bars: the explorer's events go to the handlers in
    /// CXExplorer.cs, and the menu, the toolbar and the retention combo are wired to their Click and
    /// Change handlers.
    /// </summary>
    internal partial class CXExplorer
    {
        /// <summary>
        /// Names the ribbon control to refresh; "MyTab" refreshes the whole ribbon.
        /// </summary>
        public class InvalidateEventArgs : EventArgs
        {
            public InvalidateEventArgs(string controlID)
            {
                ControlID = controlID;
            }

            public string ControlID { get; private set; }
        }

        public event EventHandler Close;
        public event EventHandler<InvalidateEventArgs> InvalidateControl;

        public int IDSelectedRetentionCategory
        {
            get { return _idSelectedRetentionCategory; }
            set
            {
                _idSelectedRetentionCategory = value;
                // The toolbar's combo shows the same choice: archiving reads the category from it.
                if (cbbRetentionCategory != null && GlobalStuff.mAllServerSettings != null && GlobalStuff.mAllServerSettings.retentions != null)
                {
                    int index = GlobalStuff.mAllServerSettings.retentions.FindIndex(r => r.ID == value);
                    if (index >= 0)
                        cbbRetentionCategory.ListIndex = index + 1;
                }
            }
        }

        public CXExplorer(Explorer explorer)
        {
            activeExplorer = explorer;
            ExplorerEvents_10_Event events = (ExplorerEvents_10_Event)explorer;
            events.FolderSwitch += activeExplorer_FolderSwitch;
            events.SelectionChange += activeExplorer_SelectionChange;
            events.SelectionChange += () => OnInvalidateControl("MyTab");
            events.ViewSwitch += activeExplorer_ViewSwitch;
            events.Close += CXExplorer_ExplorerEvents_10_Event_Close;
            events.Close += () => { if (Close != null) Close(this, EventArgs.Empty); };
        }

        private void OnInvalidateControl(string controlID)
        {
            if (InvalidateControl != null)
            {
                InvalidateControl(this, new InvalidateEventArgs(controlID));
            }
        }

        /// <summary>
        /// The add-in's popup in the menu bar, before the Help menu, then its state for the mode.
        /// </summary>
        public void CreateConfiguredMenu()
        {
            try
            {
                if (cbpPamMenu == null)
                {
                    CommandBar menuBar = GlobalStuff.ActiveExplorer.CommandBars.ActiveMenuBar;
                    int helpIndex = GetIndexOfHelpCB(menuBar);
                    cbpPamMenu = (CommandBarPopup)menuBar.Controls.Add(MsoControlType.msoControlPopup, Missing.Value, Missing.Value, helpIndex > 0 ? (object)helpIndex : Missing.Value, true);
                    cbpPamMenu.Caption = InternTxt.mtPamMenuCaption;
                    cbpPamMenu.Tag = InternTxt.mtHSToolbar;

                    cbbItemArchive = AddButton(cbpPamMenu.Controls, InternTxt.mtItemArchive, InternTxt.mtItemArchive, Resources.archive_img, Resources.archive_mask);
                    cbbItemArchive.Click += cbbToolbarArchive_Click;
                    cbbItemRestore = AddButton(cbpPamMenu.Controls, InternTxt.mtItemRestore, InternTxt.mtItemRestore, Resources.restore_img, Resources.restore_mask);
                    cbbItemRestore.Click += cbbToolbarRestore_Click;
                    cbbDeleteArchivedMails = AddButton(cbpPamMenu.Controls, InternTxt.mtDeleteArchivedMails, InternTxt.mtDeleteArchivedMails, Resources.delete_img, Resources.delete_mask);
                    cbbDeleteArchivedMails.Click += cbbToolbarDelete_Click;
                    cbbMailVersions = AddButton(cbpPamMenu.Controls, InternTxt.mtVersionView, InternTxt.mtVersionView, Resources.versions_img, Resources.versions_mask);
                    cbbMailVersions.Click += cbbMailVersions_Click;
                    cbbFulltextSearch = AddButton(cbpPamMenu.Controls, InternTxt.mtFulltextSearch, InternTxt.mtFulltextSearch, Resources.search_img, Resources.search_mask);
                    cbbFulltextSearch.Click += cbbFulltextSearch_Click;
                    cbbPAMSynchronize = AddButton(cbpPamMenu.Controls, InternTxt.mtOfflineSynchronize, InternTxt.mtOfflineSynchronize, Resources.synchronization_img, Resources.synchronization_mask);
                    cbbPAMSynchronize.Click += cbbPAMSynchronize_Click;
                    cbbOptions = AddButton(cbpPamMenu.Controls, InternTxt.mtOptionsView, InternTxt.mtOptionsView, Resources.options_img, Resources.options_mask);
                    cbbOptions.Click += cbbOptions_Click;
                    cbbInfo = AddButton(cbpPamMenu.Controls, InternTxt.mtMenuInfo, InternTxt.mtMenuInfo, Resources.appicon_img, Resources.appicon_mask);
                    cbbInfo.Click += cbbInfo_Click;
                }
                SetMenuState();
            }
            catch (System.Exception e)
            {
                Logging.DebugMessage("Failed to create the menu " + Logging.FormatError(e), Logging.MsgTypes.msgError, "CXExplorer.CreateConfiguredMenu");
            }
        }

        /// <summary>
        /// The add-in's toolbar with the retention categories of the current server settings.
        /// </summary>
        public void CreateConfiguredToolbar()
        {
            try
            {
                if (cbToolbar == null)
                {
                    LoadToolbarPos();
                    cbToolbar = CreateAsToolBar();

                    cbbToolbarArchive = AddButton(cbToolbar.Controls, InternTxt.mtToolArchive, InternTxt.mtTTArchive, Resources.archive_img, Resources.archive_mask);
                    cbbToolbarArchive.Click += cbbToolbarArchive_Click;
                    cbbRetentionCategory = (CommandBarComboBox)cbToolbar.Controls.Add(MsoControlType.msoControlDropdown, Missing.Value, Missing.Value, Missing.Value, true);
                    cbbRetentionCategory.Change += cbbRetentionCategory_Change;
                    cbbToolbarRestore = AddButton(cbToolbar.Controls, InternTxt.mtToolRestore, InternTxt.mtTTRestore, Resources.restore_img, Resources.restore_mask);
                    cbbToolbarRestore.Click += cbbToolbarRestore_Click;
                    cbbToolbarDelete = AddButton(cbToolbar.Controls, InternTxt.mtToolDelete, InternTxt.mtTTDelete, Resources.delete_img, Resources.delete_mask);
                    cbbToolbarDelete.Click += cbbToolbarDelete_Click;
                    cbbToolbarVersion = AddButton(cbToolbar.Controls, InternTxt.mtToolVersions, InternTxt.mtTTVersions, Resources.versions_img, Resources.versions_mask);
                    cbbToolbarVersion.Click += cbbMailVersions_Click;
                    cbbToolbarSearch = AddButton(cbToolbar.Controls, InternTxt.mtToolSearch, InternTxt.mtTTSearch, Resources.search_img, Resources.search_mask);
                    cbbToolbarSearch.Click += cbbFulltextSearch_Click;
                }

                // The categories can differ between server locations, so the list is filled anew.
                cbbRetentionCategory.Clear();
                if (GlobalStuff.mAllServerSettings != null && GlobalStuff.mAllServerSettings.retentions != null)
                {
                    foreach (retentionCategory category in GlobalStuff.mAllServerSettings.retentions)
                    {
                        cbbRetentionCategory.AddItem(category.Name, Missing.Value);
                    }
                }
                SetMenuState();
                OnInvalidateControl("MyTab");
            }
            catch (System.Exception e)
            {
                Logging.DebugMessage("Failed to create the toolbar " + Logging.FormatError(e), Logging.MsgTypes.msgError, "CXExplorer.CreateConfiguredToolbar");
            }
        }

        private static CommandBarButton AddButton(CommandBarControls controls, string caption, string tooltip, System.Drawing.Bitmap image, System.Drawing.Bitmap mask)
        {
            CommandBarButton button = (CommandBarButton)controls.Add(MsoControlType.msoControlButton, Missing.Value, Missing.Value, Missing.Value, true);
            button.Caption = caption;
            button.TooltipText = tooltip;
            button.Style = MsoButtonStyle.msoButtonIconAndCaption;
            try
            {
                button.Picture = PictureConverter.GetIPictureDispFromPicture(image);
                button.Mask = PictureConverter.GetIPictureDispFromPicture(mask);
            }
            catch (System.Exception e)
            {
                // Mono has no OLE pictures: the button keeps its caption.
                Logging.DebugMessage("No button image " + e.Message, Logging.MsgTypes.msgDebug, "CXExplorer.AddButton");
            }
            return button;
        }
    }
}
