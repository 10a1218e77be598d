using System;
using System.Windows.Forms;
using Nornenia.UI;
using TelveZa.Properties;

namespace TelveZa.Forms
{
    /// <summary>
    /// Lets the user choose, folder by folder, which mailbox folders are kept offline. The ticks
    /// start from the explicit settings in FolderSettings.dat; OK writes them back there and
    /// switches the add-in to explicit offline settings, so the cache follows this file instead
    /// of Outlook's own offline flags.
    /// </summary>
    internal partial class frmOfflineFolders : PamFormEx
    {
        /// <summary>
        /// PR_LONGTERM_ENTRYID_FROM_TABLE: the folder id the explicit settings are keyed by (the
        /// same tag OFT and the synchronization read), with EntryID as the fallback.
        /// </summary>
        private const int RDO_OFT_FOLDERID = 0x66700102;

        private COfflineSettings mSettings;

        public frmOfflineFolders(Redemption.RDOFolder ipmRoot)
        {
            InitializeComponent();

            mSettings = new COfflineSettings();
            // -1 means FolderSettings.dat does not exist yet: every folder then starts unticked.
            if (mSettings.LoadSettings(0) == -1)
                Logging.DebugMessage("No explicit offline folder settings yet", Logging.MsgTypes.msgDebug, "frmOfflineFolders");

            TreeFolders.BeginUpdate();
            ShowSubFolders(ipmRoot, "", TreeFolders.Nodes);
            TreeFolders.EndUpdate();
        }

        /// <summary>
        /// One node per folder, walked as OFT.ConfigureOfflineSubfolders walks it, so the entries
        /// found or added here carry the same ids and paths. Each node's Tag is its settings entry.
        /// </summary>
        private void ShowSubFolders(Redemption.RDOFolder parentFolder, string folderPath, TreeNodeCollection nodes)
        {
            try
            {
                foreach (Redemption.RDOFolder folder in parentFolder.Folders)
                {
                    string folderID = Misc.EntryIDToString(folder.get_Fields(RDO_OFT_FOLDERID));
                    if (folderID == null)
                        folderID = folder.EntryID;

                    CFolderSettings settings = OFT.LookupOfflineSettings(mSettings, folderID, Misc.EncodeFolderName(folder.Name), folderPath);

                    TreeNode node = new TreeNode(folder.Name);
                    node.Tag = settings;
                    node.Checked = (settings != null) && settings.IsOffline;
                    nodes.Add(node);

                    string subFolderPath;
                    if (folderPath == string.Empty)
                        subFolderPath = Misc.EncodeFolderName(folder.Name);
                    else
                        subFolderPath = folderPath + "/" + Misc.EncodeFolderName(folder.Name);

                    ShowSubFolders(folder, subFolderPath, node.Nodes);
                }
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Exception: " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "frmOfflineFolders.ShowSubFolders");
            }
        }

        private void frmOfflineFolders_Load(object sender, EventArgs e)
        {
            Text = InternTxt.InternationalizeValue("922").TrimEnd('.');
            Icon = Resources.appicon;
            CommandOk.Text = InternTxt.InternationalizeValue("160");
            CommandClose.Text = InternTxt.InternationalizeValue("163");
        }

        private void ApplyNodes(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                CFolderSettings settings = (CFolderSettings)node.Tag;
                if (settings != null)
                    settings.IsOffline = node.Checked;
                ApplyNodes(node.Nodes);
            }
        }

        private void CommandOk_Click(object sender, EventArgs e)
        {
            try
            {
                ApplyNodes(TreeFolders.Nodes);
                mSettings.SaveSettings(0);

                Config.WriteExplicitOfflineSettings(1);
                GlobalStuff.mExplicitOfflineSettings = true;
                GlobalStuff.mOfflineSettingsChanged = true;
                Logging.DebugMessage("Explicit offline folder settings saved", Logging.MsgTypes.msgDebug, "frmOfflineFolders.CommandOk_Click");
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Error saving settings " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "frmOfflineFolders.CommandOk_Click");
                PamMsgBox.Show("Failed to save the offline folder settings. " + Logging.FormatError(ex));
            }
        }
    }
}
