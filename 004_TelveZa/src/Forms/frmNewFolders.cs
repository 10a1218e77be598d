/*
 * Finds mailbox folders that are new since the last search, lets the user tick which ones to take
 * offline, and saves those choices to the offline settings. The search runs in the constructor
 * through SearchForNewFolders, so the tree and HasNewFolders are already set before Load fires.
 * Load then replaces the designer texts with localized strings, attaches the image list the nodes
 * point into, and centres the dialog over the active explorer. OK marks each checked child of the
 * root node as offline and saves the settings once; Cancel changes nothing. Both buttons write the
 * last processing date and close the form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TelveZa.Properties;
using Nornenia.UI;
using Microsoft.Office.Interop.Outlook;
using Application = Microsoft.Office.Interop.Outlook.Application;
using Exception = System.Exception;
using Folder = Microsoft.Office.Interop.Outlook.Folder;

namespace TelveZa.Forms
{
    /// <summary>
    /// Lets the user select new folders for offline synchronization.
    /// </summary>
    internal class frmNewFolders : PamFormEx
    {
        /// <summary>
        ///     Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Set only in the constructor. It is true only when at least one found folder was not
        /// already an offline setting, so a caller can skip showing the dialog when it is false.
        /// </summary>
        public bool HasNewFolders { get; set; }

        public frmNewFolders()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Any exception in the search is caught inside it and shown in a message box.
            // Construction still completes, with HasNewFolders false.
            HasNewFolders = SearchForNewFolders();
        }

        //Using following routine to get my App Title

        public  string AssemblyTitle
        {
            get
            {
                // Takes the first AssemblyTitleAttribute of the executing assembly. If there is
                // none, or its title is empty, the file name without extension from CodeBase is
                // returned instead.
                object[] attributes = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyTitleAttribute), false);
                if (attributes.Length > 0)
                {
                    System.Reflection.AssemblyTitleAttribute titleAttribute = (System.Reflection.AssemblyTitleAttribute)attributes[0];
                    if (titleAttribute.Title != "")
                    {
                        return titleAttribute.Title;
                    }
                }
                return System.IO.Path.GetFileNameWithoutExtension(System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
            }
        }
        //Using following routine to get my App Version
        public  string AssemblyVersion
        {
            get
            {
                return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }
        public  string AssemblyDescription
        {
            get
            {
                object[] attributes = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyDescriptionAttribute), false);
                if (attributes.Length == 0)
                {
                    return "";
                }
                return ((System.Reflection.AssemblyDescriptionAttribute)attributes[0]).Description;
            }
        }

        public  string AssemblyProduct
        {
            get
            {
                object[] attributes = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyProductAttribute), false);
                if (attributes.Length == 0)
                {
                    return "";
                }
                return ((System.Reflection.AssemblyProductAttribute)attributes[0]).Product;
            }
        }
        public  string AssemblyCopyright
        {
            get
            {
                object[] attributes = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyCopyrightAttribute), false);
                if (attributes.Length == 0)
                {
                    return "";
                }
                return ((System.Reflection.AssemblyCopyrightAttribute)attributes[0]).Copyright;
            }
        }
        public  string AssemblyCompany
        {
            get
            {
                object[] attributes = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyCompanyAttribute), false);
                if (attributes.Length == 0)
                {
                    return "";
                }
                return ((System.Reflection.AssemblyCompanyAttribute)attributes[0]).Company;
            }
        }


        #region Windows Form Designer generated code

        /// <summary>
        ///     Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                if (components != null)
                    components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        ///     Required method for Designer support - do not modify
        ///     the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.LabelInfo = new System.Windows.Forms.Label();
            this.ListViewFolders = new System.Windows.Forms.TreeView();
            this.CommandOk = new Nornenia.UI.RoundedButton();
            this.CommandClose = new Nornenia.UI.RoundedButton();
            this.SuspendLayout();
            // 
            // LabelInfo
            // 
            this.LabelInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LabelInfo.Location = new System.Drawing.Point(13, 10);
            this.LabelInfo.Name = "LabelInfo";
            this.LabelInfo.Size = new System.Drawing.Size(368, 31);
            this.LabelInfo.TabIndex = 0;
            this.LabelInfo.Text = "[]";
            this.LabelInfo.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // ListViewFolders
            // 
            this.ListViewFolders.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ListViewFolders.CheckBoxes = true;
            this.ListViewFolders.Location = new System.Drawing.Point(13, 44);
            this.ListViewFolders.Name = "ListViewFolders";
            this.ListViewFolders.Size = new System.Drawing.Size(368, 299);
            this.ListViewFolders.TabIndex = 1;
            // 
            // CommandOk
            // 
            this.CommandOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.CommandOk.BackColor = System.Drawing.Color.Transparent;
            this.CommandOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.CommandOk.Location = new System.Drawing.Point(195, 349);
            this.CommandOk.Name = "CommandOk";
            this.CommandOk.Size = new System.Drawing.Size(90, 20);
            this.CommandOk.TabIndex = 2;
            this.CommandOk.Text = "OK";
            this.CommandOk.Click += new System.EventHandler(this.CommandOk_Click);
            // 
            // CommandClose
            // 
            this.CommandClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.CommandClose.BackColor = System.Drawing.Color.Transparent;
            this.CommandClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CommandClose.Location = new System.Drawing.Point(291, 349);
            this.CommandClose.Name = "CommandClose";
            this.CommandClose.Size = new System.Drawing.Size(90, 20);
            this.CommandClose.TabIndex = 3;
            this.CommandClose.Text = "Cancel";
            this.CommandClose.Click += new System.EventHandler(this.CommandClose_Click);
            // 
            // frmNewFolders
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(394, 379);
            this.Controls.Add(this.LabelInfo);
            this.Controls.Add(this.ListViewFolders);
            this.Controls.Add(this.CommandOk);
            this.Controls.Add(this.CommandClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Location = new System.Drawing.Point(0, 0);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmNewFolders";
            this.Padding = new System.Windows.Forms.Padding(9);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "frmNewFolders";
            this.Load += new System.EventHandler(this.frmNewFolders_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private Label LabelInfo;
        /// <summary>
        /// Holds a single root node for the store, with the found folders as its direct children.
        /// CommandOk_Click reads only Nodes[0].Nodes, so folders must stay exactly one level below
        /// the root.
        /// </summary>
        private TreeView ListViewFolders;
        private Nornenia.UI.RoundedButton CommandOk;
        private Nornenia.UI.RoundedButton CommandClose;

        #region Events called by control

        private void frmNewFolders_Load(object sender, EventArgs e)
        {
            // Each text comes from a numeric localization key, and these overwrite the designer
            // values such as "OK" and "Cancel".
            Text = InternTxt.InternationalizeValue("224"); //frmNewFolders

            Icon = Resources.appicon;

            CommandOk.Text = InternTxt.InternationalizeValue("160"); //&OK
            CommandClose.Text = InternTxt.InternationalizeValue("166"); //&Cancel

            LabelInfo.Text = InternTxt.InternationalizeValue("225");
            // /frmNewFolders/LabelInfo)
            ListViewFolders.ImageList = new ImageList();
            // The position of each image is the index returned by getImageIndex (calendar 0,
            // conflicts 1, … tasks 16). Inserting or reordering an image here shifts every mapping
            // there.
            ListViewFolders.ImageList.Images.Add(Resources.calendar);
            ListViewFolders.ImageList.Images.Add(Resources.conflicts);
            ListViewFolders.ImageList.Images.Add(Resources.contact);
            ListViewFolders.ImageList.Images.Add(Resources._default);
            ListViewFolders.ImageList.Images.Add(Resources.deleted);
            ListViewFolders.ImageList.Images.Add(Resources.drafts);
            ListViewFolders.ImageList.Images.Add(Resources.failures);
            ListViewFolders.ImageList.Images.Add(Resources.inbox);
            ListViewFolders.ImageList.Images.Add(Resources.journal);
            ListViewFolders.ImageList.Images.Add(Resources.junk);
            ListViewFolders.ImageList.Images.Add(Resources.mailbox);
            ListViewFolders.ImageList.Images.Add(Resources.notes);
            ListViewFolders.ImageList.Images.Add(Resources.outbox);
            ListViewFolders.ImageList.Images.Add(Resources.publics);
            ListViewFolders.ImageList.Images.Add(Resources.searching);
            ListViewFolders.ImageList.Images.Add(Resources.sent);
            ListViewFolders.ImageList.Images.Add(Resources.tasks);

            // Integer division centres the form. E.g. an explorer at Left 100 and Width 1000 with
            // a form Width of 400 gives 100 + 500 - 200 = 400.
            Left = GlobalStuff.ActiveExplorer.Left + GlobalStuff.ActiveExplorer.Width/2 - Width/2;
            Top = GlobalStuff.ActiveExplorer.Top + GlobalStuff.ActiveExplorer.Height/2 - Height/2;
        }

        #endregion

        #region

        /// <summary>
        /// Returns false without touching the tree when explicit offline settings are off.
        /// Otherwise it asks OFT.FindNewFolders for folders under the mailbox store's IPM root that
        /// are newer than mLastNewFolderDate. Each folder not already in the offline settings is
        /// added as a checked child of a root node named after the store.
        /// </summary>
        private bool SearchForNewFolders()
        {
            try
            {
                if (!GlobalStuff.mExplicitOfflineSettings)
                {
                    return false;
                }

                var settings = new COfflineSettings();
                //Get new offline folder settings.
                settings.LoadSettings(0);

                Logging.DebugMessage("Searching for new folders", Logging.MsgTypes.msgDebug,
                                     "frmNewFolders.SearchForNewFolders");

                Redemption.RDOStore rdoStore =
                    GlobalStuff.mRDOSession.GetStoreFromID(GlobalStuff.mMailboxStoreENTRYID, null);
                Redemption.RDOFolder rdoStoreRoot = rdoStore.IPMRootFolder;

                DateTime lastSearch = GlobalStuff.mLastNewFolderDate;

                var availableFolders = new List<CFolderSettings>();

                // The list is filled through the ref parameter, starting from the root folder with
                // an empty path.
                OFT.FindNewFolders(lastSearch, rdoStoreRoot, "", ref availableFolders);

                rdoStoreRoot = null;
                rdoStore = null;

                // This return happens before Nodes.Clear, so when nothing is found the tree is
                // left exactly as the designer created it, without a root node.
                if (availableFolders.Count == 0)
                {
                    return false;
                }

                ListViewFolders.Nodes.Clear();

                //display any search iteration to next tree branch
                int imageIndex = getImageIndex("Mailbox");
                string storeName =
                    InfoStores.GetInfoStoreSafe(GlobalStuff.ActiveExplorer.CurrentFolder.StoreID, "").DisplayName;
                TreeNode root = ListViewFolders.Nodes.Add("", storeName, imageIndex, imageIndex);
                // A null Tag marks the root. Only children carry a CFolderSettings in Tag, and
                // CommandOk_Click casts only those.
                root.Tag = null;

                foreach (CFolderSettings info in availableFolders)
                {
                    //Prevent already enabled folders from being listed
                    if (OFT.IsOfflineSetting(settings, info.FolderID))
                        continue;

                    var node = new TreeNode();
                    node.Text = info.Path;
                    node.Tag = info;
                    node.Checked = true;
                    // The whole Path is matched against fixed names, so only a path exactly equal
                    // to a name such as "Inbox" gets a specific icon. Anything else gets the
                    // default image 3.
                    node.ImageIndex = getImageIndex(info.Path);
                    node.SelectedImageIndex = getImageIndex(info.Path);
                    root.Nodes.Add(node);
                    // auto expand node
                    root.Expand();
                }

                // The root node stays in the tree even when this returns false.
                if (root.Nodes.Count == 0)
                {
                    //No new folder found
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                Logging.DebugMessage("Error searching for folders " + Logging.FormatError(e), Logging.MsgTypes.msgError,
                                     "frmNewFolders.SearchForNewFolders");
                Nornenia.UI.PamMsgBox.Show("Failed to load new folder list. " + Logging.FormatError(e), Text, MessageBoxButtons.OK,
                           MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Maps an exact, case-sensitive English folder name to a position in the image list built
        /// in Load. Any other name, including a localized one, keeps the default 3. Both failure
        /// folders share image 6.
        /// </summary>
        private int getImageIndex(string name)
        {
            int index = 3;
            switch (name)
            {
                case "Mailbox":
                    index = 10;
                    break;
                case "Calendar":
                    index = 0;
                    break;
                case "Contacts":
                    index = 2;
                    break;
                case "Deleted Items":
                    index = 4;
                    break;
                case "Drafts":
                    index = 5;
                    break;
                case "Inbox":
                    index = 7;
                    break;
                case "Journal":
                    index = 8;
                    break;
                case "Junk E-mail":
                    index = 9;
                    break;
                case "Notes":
                    index = 11;
                    break;
                case "Outbox":
                    index = 12;
                    break;
                case "Sent Items":
                    index = 15;
                    break;
                case "Conflicts":
                    index = 1;
                    break;
                case "Local Failures":
                    index = 6;
                    break;
                case "Server Failures":
                    index =6;
                    break;
                case "Tasks":
                    index = 16;
                    break;
            }
            return index;
        }

        #endregion

        #region user interface actions

        /// <summary>
        /// First counts the checked children of the root. Only when at least one is checked are the
        /// settings loaded, each checked folder marked offline, and the settings saved once. On
        /// success the date is written and the form closes; on an exception the error is shown and
        /// the form stays open.
        /// </summary>
        private void CommandOk_Click(object sender, EventArgs e)
        {
            try
            {
                int checkedCount = 0;
                foreach (TreeNode node in ListViewFolders.Nodes[0].Nodes)
                {
                    if (node.Checked)
                    {
                        checkedCount++;
                    }
                }

                if (checkedCount > 0)
                {
                    //store completely modified settings back to settings file
                    var settings = new COfflineSettings();
                    // A result of -1 is treated as "no settings stored yet". Saving the fresh
                    // object creates them, and reloading then gives an object that lookups can
                    // work on. The result of the second load is not checked.
                    if (settings.LoadSettings(0) == -1)
                    {
                        //Try again
                        Logging.DebugMessage("Failed to load offline folder settings. Probably it was not yet initialized.", Logging.MsgTypes.msgError, "frmNewFolders.CommandOK_Click");
                        settings.SaveSettings(0);
                        settings.LoadSettings(0);
                    }

                    foreach (TreeNode node in ListViewFolders.Nodes[0].Nodes)
                    {
                        if (node.Checked)
                        {
                            var folder = (CFolderSettings) node.Tag;
                            Logging.DebugMessage("Set up folder for offline " + folder.Path, Logging.MsgTypes.msgDebug, "frmNewFolders.CommandOK_Click");
                            // The folder is looked up by ID, name and path. When null comes back,
                            // that folder is skipped without a log entry.
                            CFolderSettings offlineFolder = OFT.LookupOfflineSettings(settings, folder.FolderID,
                                                                              folder.FolderName, folder.Path);
                            if (offlineFolder != null)
                                offlineFolder.IsOffline = true;
                            offlineFolder = null;
                        }
                    }
                    //write folder settings
                    settings.SaveSettings(0);
                    settings = null;
                }
                // Written whether or not any folder was checked, the same as the Cancel path does.
                Config.WriteLastProcessingDate();
                Close();
            }
            catch (Exception error)
            {
                Logging.DebugMessage("Error saving settings " + Logging.FormatError(error), Logging.MsgTypes.msgError,
                                     "frmNewFolders.CommandOK_Click");
                Nornenia.UI.PamMsgBox.Show("Failed to enable folders for offline use. " + Logging.FormatError(error));
            }
        }

        private void CommandClose_Click(object sender, EventArgs e)
        {
            // Records the processing date exactly as OK does, but leaves the offline settings
            // untouched. The Cancel DialogResult comes from the designer setup.
            Config.WriteLastProcessingDate();
            Close();
        }

        #endregion


    }
}
