namespace TelveZa.Forms
{
    using System;
    using System.Windows.Forms;

    public class frmOFT : Nornenia.UI.PamFormEx
    {
        private delegate void DelegateNotify(InfoEventArgs notifyInfo, int lFolderCount, int lMessageCount);
        public delegate void DelegateVoid();

        System.ComponentModel.IContainer components;

        private System.Windows.Forms.GroupBox groupBox1;
        private TabControlEx tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.ListView ListViewSteps;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.ListView ListViewChanges;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.ListView ListViewErrors;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private Nornenia.UI.RoundedButton CommandDetails;
        private Nornenia.UI.RoundedButton CancelBtn;
        private System.Windows.Forms.ProgressBar ProgressBarTotal;
        private System.Windows.Forms.Label LabelInfo;
        private System.Windows.Forms.Label ctrlActualFolder_lbl;
        private System.Windows.Forms.Label ctrlDivider_lbl;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label ctrlTotlaFolders_lbl;
        private System.Windows.Forms.Label ctrlFolderName_lbl;
        private System.Windows.Forms.Button CheckPin;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel4;

        /// <summary>
        /// Details visible
        /// </summary>  
        private bool mDetailsVisible;
        private bool mbActivated,ischeckPin,closeAfter;
        private String folderName;
        private int ArchivedCount;

        // privátní proměnná pro uložení inicializační výšky formu bez zobrazení detailů
        private int _initHeight;


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmOFT));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tabControl1 = new TelveZa.Forms.TabControlEx();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.ListViewSteps = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.ListViewChanges = new System.Windows.Forms.ListView();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.ListViewErrors = new System.Windows.Forms.ListView();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.CommandDetails = new Nornenia.UI.RoundedButton();
            this.CancelBtn = new Nornenia.UI.RoundedButton();
            this.ProgressBarTotal = new System.Windows.Forms.ProgressBar();
            this.LabelInfo = new System.Windows.Forms.Label();
            this.ctrlActualFolder_lbl = new System.Windows.Forms.Label();
            this.ctrlDivider_lbl = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.ctrlFolderName_lbl = new System.Windows.Forms.Label();
            this.ctrlTotlaFolders_lbl = new System.Windows.Forms.Label();
            this.CheckPin = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.groupBox1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tabControl1);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(442, 244);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.ItemSize = new System.Drawing.Size(0, 18);
            this.tabControl1.Location = new System.Drawing.Point(3, 17);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.Padding = new System.Drawing.Point(10, 0);
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(436, 224);
            this.tabControl1.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.SystemColors.Window;
            this.tabPage1.Controls.Add(this.ListViewSteps);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(428, 198);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Steps";
            // 
            // ListViewSteps
            // 
            this.ListViewSteps.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ListViewSteps.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader6});
            this.ListViewSteps.FullRowSelect = true;
            this.ListViewSteps.Location = new System.Drawing.Point(6, 6);
            this.ListViewSteps.MultiSelect = false;
            this.ListViewSteps.Name = "ListViewSteps";
            this.ListViewSteps.Size = new System.Drawing.Size(416, 181);
            this.ListViewSteps.TabIndex = 1;
            this.ListViewSteps.UseCompatibleStateImageBehavior = false;
            this.ListViewSteps.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Name";
            this.columnHeader1.Width = 162;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "State";
            this.columnHeader2.Width = 87;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Progress";
            this.columnHeader3.Width = 72;
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "#";
            this.columnHeader6.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader6.Width = 50;
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.SystemColors.Window;
            this.tabPage2.Controls.Add(this.ListViewChanges);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(428, 199);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Changes";
            // 
            // ListViewChanges
            // 
            this.ListViewChanges.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ListViewChanges.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader5});
            this.ListViewChanges.FullRowSelect = true;
            this.ListViewChanges.Location = new System.Drawing.Point(6, 6);
            this.ListViewChanges.MultiSelect = false;
            this.ListViewChanges.Name = "ListViewChanges";
            this.ListViewChanges.Size = new System.Drawing.Size(416, 183);
            this.ListViewChanges.TabIndex = 0;
            this.ListViewChanges.UseCompatibleStateImageBehavior = false;
            this.ListViewChanges.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Name";
            this.columnHeader5.Width = 358;
            // 
            // tabPage3
            // 
            this.tabPage3.BackColor = System.Drawing.SystemColors.Window;
            this.tabPage3.Controls.Add(this.ListViewErrors);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(428, 199);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Errors";
            // 
            // ListViewErrors
            // 
            this.ListViewErrors.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ListViewErrors.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader4});
            this.ListViewErrors.FullRowSelect = true;
            this.ListViewErrors.Location = new System.Drawing.Point(6, 6);
            this.ListViewErrors.MultiSelect = false;
            this.ListViewErrors.Name = "ListViewErrors";
            this.ListViewErrors.Size = new System.Drawing.Size(416, 183);
            this.ListViewErrors.TabIndex = 0;
            this.ListViewErrors.UseCompatibleStateImageBehavior = false;
            this.ListViewErrors.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Name";
            this.columnHeader4.Width = 358;
            // 
            // CommandDetails
            // 
            this.CommandDetails.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.CommandDetails.BackColor = System.Drawing.Color.Transparent;
            this.CommandDetails.DialogResult = System.Windows.Forms.DialogResult.None;
            this.CommandDetails.Location = new System.Drawing.Point(324, 38);
            this.CommandDetails.Name = "CommandDetails";
            this.CommandDetails.Size = new System.Drawing.Size(106, 20);
            this.CommandDetails.TabIndex = 2;
            this.CommandDetails.Text = "<< Details";
            this.CommandDetails.Click += new System.EventHandler(this.CommandDetails_Click);
            // 
            // CancelBtn
            // 
            this.CancelBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.CancelBtn.BackColor = System.Drawing.Color.Transparent;
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.None;
            this.CancelBtn.Location = new System.Drawing.Point(324, 12);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new System.Drawing.Size(106, 20);
            this.CancelBtn.TabIndex = 1;
            this.CancelBtn.Text = "Cancel";
            this.CancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
            // 
            // ProgressBarTotal
            // 
            this.ProgressBarTotal.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ProgressBarTotal.Location = new System.Drawing.Point(15, 23);
            this.ProgressBarTotal.Name = "ProgressBarTotal";
            this.ProgressBarTotal.Size = new System.Drawing.Size(291, 15);
            this.ProgressBarTotal.TabIndex = 0;
            // 
            // LabelInfo
            // 
            this.LabelInfo.AutoSize = true;
            this.LabelInfo.Location = new System.Drawing.Point(12, 5);
            this.LabelInfo.Name = "LabelInfo";
            this.LabelInfo.Size = new System.Drawing.Size(27, 13);
            this.LabelInfo.TabIndex = 0;
            this.LabelInfo.Text = "Info";
            // 
            // ctrlActualFolder_lbl
            // 
            this.ctrlActualFolder_lbl.AutoSize = true;
            this.ctrlActualFolder_lbl.Dock = System.Windows.Forms.DockStyle.Left;
            this.ctrlActualFolder_lbl.Location = new System.Drawing.Point(0, 0);
            this.ctrlActualFolder_lbl.Name = "ctrlActualFolder_lbl";
            this.ctrlActualFolder_lbl.Size = new System.Drawing.Size(13, 13);
            this.ctrlActualFolder_lbl.TabIndex = 4;
            this.ctrlActualFolder_lbl.Tag = "0";
            this.ctrlActualFolder_lbl.Text = "0";
            // 
            // ctrlDivider_lbl
            // 
            this.ctrlDivider_lbl.AutoSize = true;
            this.ctrlDivider_lbl.Dock = System.Windows.Forms.DockStyle.Left;
            this.ctrlDivider_lbl.Location = new System.Drawing.Point(13, 0);
            this.ctrlDivider_lbl.Name = "ctrlDivider_lbl";
            this.ctrlDivider_lbl.Size = new System.Drawing.Size(11, 13);
            this.ctrlDivider_lbl.TabIndex = 5;
            this.ctrlDivider_lbl.Text = "/";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.ctrlFolderName_lbl);
            this.panel1.Controls.Add(this.ctrlTotlaFolders_lbl);
            this.panel1.Controls.Add(this.ctrlDivider_lbl);
            this.panel1.Controls.Add(this.ctrlActualFolder_lbl);
            this.panel1.Location = new System.Drawing.Point(15, 45);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(248, 15);
            this.panel1.TabIndex = 6;
            // 
            // ctrlFolderName_lbl
            // 
            this.ctrlFolderName_lbl.AutoSize = true;
            this.ctrlFolderName_lbl.Dock = System.Windows.Forms.DockStyle.Left;
            this.ctrlFolderName_lbl.Location = new System.Drawing.Point(37, 0);
            this.ctrlFolderName_lbl.Name = "ctrlFolderName_lbl";
            this.ctrlFolderName_lbl.Size = new System.Drawing.Size(15, 13);
            this.ctrlFolderName_lbl.TabIndex = 7;
            this.ctrlFolderName_lbl.Text = "()";
            // 
            // ctrlTotlaFolders_lbl
            // 
            this.ctrlTotlaFolders_lbl.AutoSize = true;
            this.ctrlTotlaFolders_lbl.Dock = System.Windows.Forms.DockStyle.Left;
            this.ctrlTotlaFolders_lbl.Location = new System.Drawing.Point(24, 0);
            this.ctrlTotlaFolders_lbl.Name = "ctrlTotlaFolders_lbl";
            this.ctrlTotlaFolders_lbl.Size = new System.Drawing.Size(13, 13);
            this.ctrlTotlaFolders_lbl.TabIndex = 6;
            this.ctrlTotlaFolders_lbl.Tag = "0";
            this.ctrlTotlaFolders_lbl.Text = "0";
            // 
            // CheckPin
            // 
            this.CheckPin.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.CheckPin.BackColor = System.Drawing.Color.Transparent;
            this.CheckPin.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.CheckPin.FlatAppearance.BorderSize = 0;
            this.CheckPin.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CheckPin.Image = ((System.Drawing.Image)(resources.GetObject("CheckPin.Image")));
            this.CheckPin.Location = new System.Drawing.Point(3, 2);
            this.CheckPin.Name = "CheckPin";
            this.CheckPin.Size = new System.Drawing.Size(31, 17);
            this.CheckPin.TabIndex = 7;
            this.CheckPin.UseVisualStyleBackColor = false;
            this.CheckPin.MouseLeave += new System.EventHandler(this.CheckPin_MouseLeave);
            this.CheckPin.MouseMove += new System.Windows.Forms.MouseEventHandler(this.CheckPin_MouseMove);
            this.CheckPin.Click += new System.EventHandler(this.CheckPin_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.CheckPin);
            this.panel2.Location = new System.Drawing.Point(281, 41);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(33, 21);
            this.panel2.TabIndex = 8;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.CommandDetails);
            this.panel3.Controls.Add(this.CancelBtn);
            this.panel3.Controls.Add(this.LabelInfo);
            this.panel3.Controls.Add(this.panel2);
            this.panel3.Controls.Add(this.ProgressBarTotal);
            this.panel3.Controls.Add(this.panel1);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(442, 65);
            this.panel3.TabIndex = 9;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.groupBox1);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Location = new System.Drawing.Point(0, 65);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(442, 244);
            this.panel4.TabIndex = 2;
            // 
            // frmOFT
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(442, 309);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.panel3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(0, 0);
            this.MaximizeBox = false;
            this.Name = "frmOFT";
            this.Text = "Synchronization";
            this.Load += new System.EventHandler(this.frmOFT_Load);
            this.groupBox1.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.ResumeLayout(false);

        }



        #endregion

        /// <summary>
        /// constructor
        /// </summary>
        public frmOFT()
        {
            this.InitializeComponent();

            // pomocné proměnné
            this.mbActivated = false;

            // registrace spojovacích metod
            this.Disposed += new EventHandler(this.frmOFT_Disposed);

            // Zapamatuji si inicializační hodnotu formu bez zobrazení detailů
            _initHeight = this.Height;
            this.SwitchDetails(false);
            closeAfter = true; // if OK, then should be closed
            this.Initialize();

        }

        /// <summary>
        /// obsluha události: formulář je uvolňován
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmOFT_Disposed(object sender, EventArgs e)
        {
            GlobalStuff.mOFTForm = null;
        }

        /// <summary>
        /// Zprovoznění formuláře
        /// </summary>
        private void Initialize()
        {
            
            this.CancelBtn.Text = InternTxt.InternationalizeValue("752");

            if (this.mDetailsVisible)
            {
                this.CommandDetails.Text = InternTxt.InternationalizeValue("753");
            }
            else
            {
                this.CommandDetails.Text = InternTxt.InternationalizeValue("754");
            }

            this.ListViewChanges.Items.Clear();
            this.ListViewErrors.Items.Clear();
            this.ListViewSteps.Items.Clear();

            ImageList imgs = new ImageList();

            imgs.Images.Add(global::TelveZa.Properties.Resources.processing);//0
            imgs.Images.Add(global::TelveZa.Properties.Resources.check_mark);//1

            ListViewSteps.SmallImageList = imgs;

            ProgressBarTotal.Value = ProgressBarTotal.Minimum;

        }

        /// <summary>
        /// Změní viditelnost detailů
        /// </summary>
        /// <param name="newVal">true -> detaily jsou zobrazeny, false -> skryty </param>
        private void SwitchDetails(bool newVal)
        {
            if (newVal)
            {// duaily budou zobrazeny
                this.tabControl1.Visible = true;
                this.mDetailsVisible = true;

                this.Height = this._initHeight;
                this.CommandDetails.Text = InternTxt.InternationalizeValue("753");
            }
            else
            {// detaily budou skryty
                this.tabControl1.Visible = false;
                this.mDetailsVisible = false;

                this.Height = this._initHeight - this.panel4.Height;
                this.CommandDetails.Text = InternTxt.InternationalizeValue("754");
            }
        }


        private void frmOFT_Load(object sender, EventArgs e)
        {
            this.mbActivated = true;

            // Nastavení pozice na střed aktuálního dokna aplikace Outlook
            if (GlobalStuff.ActiveExplorer != null)
            {// centre to Outlook main window
                this.Left = GlobalStuff.ActiveExplorer.Left + GlobalStuff.ActiveExplorer.Width / 2 - this.Width / 2;
                this.Top = GlobalStuff.ActiveExplorer.Top + GlobalStuff.ActiveExplorer.Height / 2 - this.Height / 2;
            }
            else
            {
                this.Left = SystemInformation.VirtualScreen.Left + SystemInformation.VirtualScreen.Width / 2 - this.Width / 2;
                this.Top = SystemInformation.VirtualScreen.Top + SystemInformation.VirtualScreen.Height / 2 - this.Height / 2;

            }

            //Localization

            this.Text = InternTxt.InternationalizeValue("750"); ;
            this.LabelInfo.Text = InternTxt.InternationalizeValue("751"); ;

            this.tabControl1.TabPages[0].Text = InternTxt.InternationalizeValue("755");
            this.tabControl1.TabPages[1].Text = InternTxt.InternationalizeValue("757");;
            this.tabControl1.TabPages[2].Text = InternTxt.InternationalizeValue("759");;

            this.ListViewSteps.Columns[0].Text = InternTxt.InternationalizeValue("761");;
            this.ListViewSteps.Columns[1].Text = InternTxt.InternationalizeValue("777");
            this.ListViewSteps.Columns[2].Text = InternTxt.InternationalizeValue("763");
            this.ListViewSteps.Columns[3].Text =  "#";

            this.ListViewChanges.Columns[0].Text = InternTxt.InternationalizeValue("761");;
            this.ListViewErrors.Columns[0].Text = InternTxt.InternationalizeValue("761");;

            ctrlActualFolder_lbl.Text = "";
            ctrlActualFolder_lbl.Tag = 0;

            ctrlFolderName_lbl.Text = "";

            ctrlTotlaFolders_lbl.Text = "";
            ctrlTotlaFolders_lbl.Tag = 0;

            this.ctrlDivider_lbl.Text = "";
        }

        /// <summary>
        /// Vrací true, pokud je formulář aktivován (nikoliv focusován)
        /// </summary>
        public bool IsActivated()
        {
            return this.mbActivated;
        }



        private void CancelBtn_Click(object sender, System.EventArgs e)
        {
            this.CloseForm();
        }

        private void CloseForm()
        {
            if (GlobalStuff.g_Outsider.SynchronizationRunning())
            {
                GlobalStuff.g_Outsider.AbortSynchronization();
            }
            this.Close();
        }

        private void CommandDetails_Click(object sender, System.EventArgs e)
        {
            this.SwitchDetails(!this.mDetailsVisible);
        }

        public void OnNotify(InfoEventArgs notifyInfo, int lFolderCount, int lMessageCount)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new DelegateNotify(OnNotify), notifyInfo, lFolderCount, lMessageCount);
                return;
            }

            ListViewItem item = null;
            int progress;

            switch (notifyInfo.ID)
            {
                case 0:
                    #region Progress Update

                    progress = this.CalculateProgress(notifyInfo.Sequence, notifyInfo.Action, System.Convert.ToInt32(this.ctrlActualFolder_lbl.Tag), lFolderCount);
                    if (progress > 100)
                        progress = 100;
                    if (progress < 0)
                        progress = 0;

                    if (ListViewSteps.Items.ContainsKey("step0") == false)
                    {
                        item = new ListViewItem();
                        item.Text = notifyInfo.Message;
                        item.Name = "step0";
                        item.SubItems.Add(InternTxt.txtOFTInProgress);
                        item.SubItems.Add(progress + " %");
                        item.ImageIndex = 0;
                        ListViewSteps.Items.Add(item);
                    }
                    else
                    {
                        item = ListViewSteps.Items["step0"];
                        item.SubItems[1].Text = InternTxt.txtOFTInProgress;
                        item.SubItems[2].Text = progress + " %";
                        item.ImageIndex = 0;
                    }


                    ProgressBarTotal.Value = progress;


                    int progress2 = this.CalculateFolderProgress(notifyInfo.Sequence, notifyInfo.Action);
                    ArchivedCount++;

                    if (progress2 > 100)
                        progress2 = 100;
                    if (ListViewSteps.Items.ContainsKey("step3"))
                    {
                        
                        item = ListViewSteps.Items["step3"];
                        item.SubItems[1].Text = InternTxt.txtOFTInProgress;
                        item.SubItems[2].Text = progress2 + " %";
                        item.SubItems[3].Text = ArchivedCount.ToString();
                        item.ImageIndex = 0;
                    }
                    else
                    {
                        item = new ListViewItem();
                        item.Text = folderName;
                        item.Name = "step3";
                        item.SubItems.Add(InternTxt.txtOFTInProgress);
                        item.SubItems.Add(progress2 + " %");
                        item.SubItems.Add(ArchivedCount.ToString());
                        item.ImageIndex = 0;
                        ListViewSteps.Items.Add(item);
                    }
                    
                    break;
            #endregion
                case 1:
                    #region Folder info

                    Logging.DebugMessage("Notification: " + notifyInfo.ID + "  " + notifyInfo.Action + " " + notifyInfo.Sequence + " " + notifyInfo.Message,
                        Logging.MsgTypes.msgInformation,
                        "frmOFT.OnNotify");

                    if (notifyInfo.Action == 2 && notifyInfo.Info != null)
                    {
                        ctrlDivider_lbl.Text = "/";

                        ctrlActualFolder_lbl.Tag = notifyInfo.Info.ActualFolderNo;
                        ctrlActualFolder_lbl.Text = ctrlActualFolder_lbl.Tag.ToString();

                        ctrlTotlaFolders_lbl.Tag = lFolderCount;
                        ctrlTotlaFolders_lbl.Text = ctrlTotlaFolders_lbl.Tag.ToString();

                        ctrlFolderName_lbl.Text = "";
                        ArchivedCount = 0;

                        if (ListViewSteps.Items.ContainsKey("step3"))
                        {
                            item = ListViewSteps.Items["step3"];
                            item.Name = string.Empty;
                            item.SubItems[1].Text = InternTxt.txtOFTCompleted;
                            item.SubItems[2].Text = "100" + " %";
                            item.ImageIndex = 1;
                        }
                        else
                        {
                            item = new ListViewItem();
                            item.Text = notifyInfo.Info.FolderName;
                            item.SubItems.Add(InternTxt.txtOFTCompleted);
                            item.SubItems.Add("100" + " %");
                            item.ImageIndex = 1;
                            ListViewSteps.Items.Add(item);
                        }
                        
                    }
                    break;
            #endregion
                case 2:
                    #region Protokol nove/update/delete

                    if (string.Compare(notifyInfo.Message, "finished", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                        item = this.ListViewErrors.Items.Add(InternTxt.txtOFTCompleted);
                    else
                    {
                        if ((notifyInfo.Action == 0) && notifyInfo.Info != null)
                        {
                            ctrlDivider_lbl.Text = "/";

                            ctrlActualFolder_lbl.Tag = notifyInfo.Info.ActualFolderNo;
                            ctrlActualFolder_lbl.Text = ctrlActualFolder_lbl.Tag.ToString();

                            ctrlTotlaFolders_lbl.Tag = lFolderCount;
                            ctrlTotlaFolders_lbl.Text = ctrlTotlaFolders_lbl.Tag.ToString();

                            ctrlFolderName_lbl.Text = "(" + notifyInfo.Info.FolderName + ")";
                        }
                        item = this.ListViewErrors.Items.Add(notifyInfo.Message);
                    }

                    closeAfter = false; // if any errors has been raised, don't close form
                    break;
                #endregion
                case 4:
                    #region Progress Information

                    switch (notifyInfo.Action)
                    {
                        case ((int)pamaPhaseType.pamaPhaseSyncStart):
                            item = new ListViewItem();
                            item.Text = notifyInfo.Message;
                            item.Name = "step0";
                            item.SubItems.Add(InternTxt.txtOFTInProgress);
                            item.SubItems.Add("0 %");
                            ListViewSteps.Items.Add(item);

                            ProgressBarTotal.Value = ProgressBarTotal.Minimum;

                            break;

                        case ((int)pamaPhaseType.pamaPhaseSync):
                            folderName = notifyInfo.Message;
                            break;

                        case ((int)pamaPhaseType.pamaPhaseSyncEnd):

                            if (string.Compare(notifyInfo.Message, "finished", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                            {
                                ctrlActualFolder_lbl.Text = InternTxt.txtOFTCompleted;
                                ctrlDivider_lbl.Text = "";
                                ctrlTotlaFolders_lbl.Text = "";

                                if (closeAfter)
                                {// close automatically form after synchronization, if not check pin
                                    if (!ischeckPin)
                                        this.CloseForm();
                                }
                                
                            }
                            else
                            {
                                item = this.ListViewErrors.Items.Add(notifyInfo.Message);
                            }

                            break;

                        case ((int)pamaPhaseType.pamaPhaseError):
                            if (string.Compare(notifyInfo.Message, "finished", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                                item = this.ListViewErrors.Items.Add(InternTxt.txtOFTCompleted);
                            else
                                item = this.ListViewErrors.Items.Add(notifyInfo.Message);
                            break;
                    }

                    break;
            #endregion
                case 5:
                    #region Total progress

                    if (notifyInfo.Action < 0)
                    {
                        if (ListViewSteps.Items.ContainsKey("step1"))
                            ListViewSteps.Items.RemoveByKey("step1");
                    }
                    else
                    {
                        progress = (notifyInfo.Action + 1) * 100 / notifyInfo.Sequence;
                        if (progress > 100)
                            progress = 100;

                        if (ListViewSteps.Items.ContainsKey("step1") == false)
                        {
                            item = new ListViewItem();
                            item.Name = "step1";
                            item.Text = notifyInfo.Message;
                            item.SubItems.Add("");
                            item.SubItems.Add(progress + " %");
                            item.ImageIndex = 0;
                            ListViewSteps.Items.Add(item);
                        }
                        else
                        {
                            item = ListViewSteps.Items["step1"];
                            item.SubItems[1].Text = "";
                            item.SubItems[2].Text = progress + " %";
                            item.ImageIndex = 0;
                        }
                    }

                    break;
            #endregion
                case 6:
                    #region Replicas progress
                    if (notifyInfo.Action < 0)
                    {
                        if (ListViewSteps.Items.ContainsKey("step2"))
                            ListViewSteps.Items.RemoveByKey("step2");
                    }
                    else
                    {
                        if (ListViewSteps.Items.ContainsKey("step2") == false)
                        {
                            item = new ListViewItem();
                            item.Text = notifyInfo.Message;
                            item.Name = "step2";
                            if (notifyInfo.Action == 0)
                            {
                                item.SubItems.Add(InternTxt.txtOFTInProgress);
                                item.ImageIndex = 0;
                            }
                            else if (notifyInfo.Action == 1)
                            {
                                item.SubItems.Add(InternTxt.txtOFTCompleted);
                                item.ImageIndex = 1;
                            }

                            ListViewSteps.Items.Add(item);
                        }
                        else
                        {
                            item = ListViewSteps.Items["step2"];
                            if (notifyInfo.Action == 0)
                            {
                                item.SubItems[1].Text = InternTxt.txtOFTInProgress;
                                item.ImageIndex = 0;
                            }
                            else if (notifyInfo.Action == 1)
                            {
                                item.SubItems[1].Text = InternTxt.txtOFTCompleted;
                                item.ImageIndex = 1;
                            }
                        }
                    }
                    break;
            #endregion
                case 7:
                    #region Update Notification
                    Logging.DebugMessage("Update Notification: " + notifyInfo.ID + "  " + notifyInfo.Action + " " + notifyInfo.Sequence + " " + notifyInfo.Message,
                        Logging.MsgTypes.msgInformation,
                        "frmOFT.OnNotify");

                    if(notifyInfo.Info != null)
                    {
                        this.ctrlDivider_lbl.Text = "/";

                        this.ctrlActualFolder_lbl.Tag = notifyInfo.Info.ActualFolderNo;
                        this.ctrlActualFolder_lbl.Text = this.ctrlActualFolder_lbl.Tag.ToString();

                        this.ctrlTotlaFolders_lbl.Tag = lFolderCount;
                        this.ctrlTotlaFolders_lbl.Text = this.ctrlTotlaFolders_lbl.Tag.ToString();

                        this.ctrlFolderName_lbl.Text = "(" + notifyInfo.Info.FolderName + ")";
                    }
                    closeAfter = false; // notification about concurrency conflict, don't close form
                    break;
            #endregion
            default:
                    break;
            }
        }

        private int CalculateProgress(int actualMessage, int allMessages, int actualFolder, int allFolders)
        {
            return (int)((((float)(allMessages * (actualFolder - 1))) + (float)actualMessage) / (allFolders * allMessages) * 100f);
        }

        private int CalculateFolderProgress(int actualMessage, int allMessages)
        {
            return (int)((float)actualMessage / (float)allMessages * 100f);
        }

        public void SetFinished()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new DelegateVoid(SetFinished));
                return;
            }
            Logging.DebugMessage("Entered", Logging.MsgTypes.msgDebug, "frmOFT.SetFinished");

            if (ListViewSteps.Items.ContainsKey("step0"))
            {
                ListViewItem item = ListViewSteps.Items["step0"];
                item.SubItems[1].Text =InternTxt.txtOFTCompleted;
                item.SubItems[2].Text = "100%";
                item.ImageIndex = 1;

                ProgressBarTotal.Value = ProgressBarTotal.Maximum;
            }

            this.CancelBtn.Text = InternTxt.InternationalizeValue("765");
            // close automatically form after synchronization, if not check pin and no errors were listed
            if (ListViewErrors.Items.Count == 0 && !ischeckPin)
                this.CloseForm();
        }

        /// <summary>
        /// Okamžitě zavři formulář
        /// </summary>
        public void KillHim()
        {
            Logging.DebugMessage("Killing form", Logging.MsgTypes.msgDebug, "frmOFT.KillHim");
            this.Close();

        }

        public void SetAborted()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new DelegateVoid(SetAborted));
                return;
            }
            Logging.DebugMessage("Entered", Logging.MsgTypes.msgDebug, "frmOFT.SetAborted");

            if (ListViewSteps.Items.ContainsKey("step0"))
            {
                ListViewItem item = ListViewSteps.Items["step0"];
                item.SubItems[1].Text = InternTxt.txtOFTAborted;
            }

            this.CancelBtn.Text = InternTxt.InternationalizeValue("765");
            // not close form automatically after aborted synchronization
        }

        private void CheckPin_Click(object sender, EventArgs e)
        {
            if (!ischeckPin)
            {
                this.TopMost = true;
                CheckPin.Image = global::TelveZa.Properties.Resources.pin_over; ;
                ischeckPin = true;

            }
            else
            {
                this.TopMost = false;
                CheckPin.Image = global::TelveZa.Properties.Resources.pin;
                ischeckPin = false;
            }
            CheckPin.Parent.Select();
            this.CheckPin.FlatAppearance.BorderSize = 0;
        }

        private void CheckPin_MouseMove(object sender, MouseEventArgs e)
        {
            this.CheckPin.FlatAppearance.BorderSize = 0;
            this.CheckPin.FlatStyle = FlatStyle.Popup;
        }

        private void CheckPin_MouseLeave(object sender, EventArgs e)
        {
            this.CheckPin.FlatAppearance.BorderSize = 0;
            this.CheckPin.FlatStyle = FlatStyle.Flat;
        }
    }
}
