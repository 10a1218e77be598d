namespace TelveZa.Forms
{
	partial class frmSettings
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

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

		#region Windows-Formulardesigner generierter Code

		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.tbsOptions = new TelveZa.Forms.TabControlEx();
			this.tabArchive = new System.Windows.Forms.TabPage();
			this.CommandResetAll = new Nornenia.UI.RoundedButton();
			this.sectionHeader3 = new Nornenia.UI.SectionHeader();
			this.CommandResetDef = new Nornenia.UI.RoundedButton();
			this.tbArchiveServer = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.tbRetrieveServer = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.chckBxProtocol = new System.Windows.Forms.CheckBox();
			this.tabOffline = new System.Windows.Forms.TabPage();
			this.sectionHeader2 = new Nornenia.UI.SectionHeader();
			this.TextScheduleInterval = new System.Windows.Forms.NumericUpDown();
			this.label4 = new System.Windows.Forms.Label();
			this.CommandOfflineFolders = new Nornenia.UI.RoundedButton();
			this.CheckShowOFTWindow = new System.Windows.Forms.CheckBox();
			this.CheckOfllineAuto = new System.Windows.Forms.CheckBox();
			this.CheckOfflineAutoEnd = new System.Windows.Forms.CheckBox();
			this.CheckScheduleSync = new System.Windows.Forms.CheckBox();
			this.tabOther = new System.Windows.Forms.TabPage();
			this.panel1 = new System.Windows.Forms.Panel();
			this.cmb_language = new System.Windows.Forms.ComboBox();
			this.panel2 = new System.Windows.Forms.Panel();
			this.label5 = new System.Windows.Forms.Label();
			this.sectionHeader1 = new Nornenia.UI.SectionHeader();
			this.CheckOptionToolbar = new System.Windows.Forms.CheckBox();
			this.cmdOK = new Nornenia.UI.RoundedButton();
			this.cmdCancel = new Nornenia.UI.RoundedButton();
			this.cmdApply = new Nornenia.UI.RoundedButton();
			this.tbsOptions.SuspendLayout();
			this.tabArchive.SuspendLayout();
			this.tabOffline.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.TextScheduleInterval)).BeginInit();
			this.tabOther.SuspendLayout();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// tbsOptions
			// 
			this.tbsOptions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tbsOptions.Controls.Add(this.tabArchive);
			this.tbsOptions.Controls.Add(this.tabOffline);
			this.tbsOptions.Controls.Add(this.tabOther);
			this.tbsOptions.ItemSize = new System.Drawing.Size(0, 18);
			this.tbsOptions.Location = new System.Drawing.Point(12, 12);
			this.tbsOptions.Name = "tbsOptions";
			this.tbsOptions.Padding = new System.Drawing.Point(10, 0);
			this.tbsOptions.SelectedIndex = 0;
			this.tbsOptions.Size = new System.Drawing.Size(361, 397);
			this.tbsOptions.TabIndex = 0;
			// 
			// tabArchive
			// 
			this.tabArchive.BackColor = System.Drawing.SystemColors.Window;
			this.tabArchive.Controls.Add(this.CommandResetAll);
			this.tabArchive.Controls.Add(this.sectionHeader3);
			this.tabArchive.Controls.Add(this.CommandResetDef);
			this.tabArchive.Controls.Add(this.tbArchiveServer);
			this.tabArchive.Controls.Add(this.label3);
			this.tabArchive.Controls.Add(this.tbRetrieveServer);
			this.tabArchive.Controls.Add(this.label1);
			this.tabArchive.Controls.Add(this.chckBxProtocol);
			this.tabArchive.Location = new System.Drawing.Point(4, 22);
			this.tabArchive.Name = "tabArchive";
			this.tabArchive.Padding = new System.Windows.Forms.Padding(3);
			this.tabArchive.Size = new System.Drawing.Size(353, 371);
			this.tabArchive.TabIndex = 0;
			this.tabArchive.Text = "Archive";
			this.tabArchive.UseVisualStyleBackColor = true;
			// 
			// CommandResetAll
			// 
			this.CommandResetAll.BackColor = System.Drawing.Color.Transparent;
			this.CommandResetAll.DialogResult = System.Windows.Forms.DialogResult.None;
			this.CommandResetAll.Location = new System.Drawing.Point(12, 175);
			this.CommandResetAll.Name = "CommandResetAll";
			this.CommandResetAll.Size = new System.Drawing.Size(188, 20);
			this.CommandResetAll.TabIndex = 4;
			this.CommandResetAll.Text = "Reset all settings";
			this.CommandResetAll.Click += new System.EventHandler(this.CommandResetAll_Click);
			// 
			// sectionHeader3
			// 
			this.sectionHeader3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
			this.sectionHeader3.ColorTheme = System.Drawing.Color.SlateGray;
			this.sectionHeader3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.sectionHeader3.ForeColor = System.Drawing.Color.White;
			this.sectionHeader3.Image = global::TelveZa.Properties.Resources.server;
			this.sectionHeader3.Location = new System.Drawing.Point(10, 10);
			this.sectionHeader3.Name = "sectionHeader3";
			this.sectionHeader3.Size = new System.Drawing.Size(335, 36);
			this.sectionHeader3.TabIndex = 0;
			this.sectionHeader3.TabStop = false;
			this.sectionHeader3.Text = "Servers";
			// 
			// CommandResetDef
			// 
			this.CommandResetDef.BackColor = System.Drawing.Color.Transparent;
			this.CommandResetDef.DialogResult = System.Windows.Forms.DialogResult.None;
			this.CommandResetDef.Location = new System.Drawing.Point(12, 146);
			this.CommandResetDef.Name = "CommandResetDef";
			this.CommandResetDef.Size = new System.Drawing.Size(188, 20);
			this.CommandResetDef.TabIndex = 3;
			this.CommandResetDef.Text = "Reset to default";
			this.CommandResetDef.Click += new System.EventHandler(this.CommandResetDef_Click);
			// 
			// tbArchiveServer
			// 
			this.tbArchiveServer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tbArchiveServer.Location = new System.Drawing.Point(14, 113);
			this.tbArchiveServer.Name = "TextArchiveServer";
			this.tbArchiveServer.Size = new System.Drawing.Size(327, 21);
			this.tbArchiveServer.TabIndex = 2;
			this.tbArchiveServer.DoubleClick += new System.EventHandler(this.TextArchiveServer_DoubleClick);
			this.tbArchiveServer.TextChanged += new System.EventHandler(this.TextArchiveServer_TextChanged);
			this.tbArchiveServer.Enter += new System.EventHandler(this.TextArchiveServer_Enter);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(13, 98);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(81, 13);
			this.label3.TabIndex = 0;
			this.label3.Text = "Archive server:";
			// 
			// tbRetrieveServer
			// 
			this.tbRetrieveServer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tbRetrieveServer.Location = new System.Drawing.Point(14, 74);
			this.tbRetrieveServer.Name = "TextRetrieveServer";
			this.tbRetrieveServer.Size = new System.Drawing.Size(327, 21);
			this.tbRetrieveServer.TabIndex = 1;
			this.tbRetrieveServer.DoubleClick += new System.EventHandler(this.TextRetrieveServer_DoubleClick);
			this.tbRetrieveServer.TextChanged += new System.EventHandler(this.TextRetrieveServer_TextChanged);
			this.tbRetrieveServer.Enter += new System.EventHandler(this.TextRetrieveServer_Enter);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(13, 58);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(86, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Retrieve server:";
			// 
			// chckBxProtocol
			// 
			this.chckBxProtocol.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.chckBxProtocol.AutoSize = true;
			this.chckBxProtocol.Location = new System.Drawing.Point(286, 57);
			this.chckBxProtocol.Name = "chckBxProtocol";
			this.chckBxProtocol.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.chckBxProtocol.Size = new System.Drawing.Size(55, 17);
			this.chckBxProtocol.TabIndex = 0;
			this.chckBxProtocol.Text = ":https";
			this.chckBxProtocol.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.chckBxProtocol.UseVisualStyleBackColor = true;
			this.chckBxProtocol.CheckedChanged += new System.EventHandler(this.chckBxProtocol_CheckedChanged);
			// 
			// tabOffline
			// 
			this.tabOffline.BackColor = System.Drawing.SystemColors.Window;
			this.tabOffline.Controls.Add(this.sectionHeader2);
			this.tabOffline.Controls.Add(this.TextScheduleInterval);
			this.tabOffline.Controls.Add(this.label4);
			this.tabOffline.Controls.Add(this.CommandOfflineFolders);
			this.tabOffline.Controls.Add(this.CheckShowOFTWindow);
			this.tabOffline.Controls.Add(this.CheckOfllineAuto);
			this.tabOffline.Controls.Add(this.CheckOfflineAutoEnd);
			this.tabOffline.Controls.Add(this.CheckScheduleSync);
			this.tabOffline.Location = new System.Drawing.Point(4, 22);
			this.tabOffline.Name = "tabOffline";
			this.tabOffline.Padding = new System.Windows.Forms.Padding(3);
			this.tabOffline.Size = new System.Drawing.Size(353, 371);
			this.tabOffline.TabIndex = 1;
			this.tabOffline.Text = "Offline";
			this.tabOffline.UseVisualStyleBackColor = true;
			// 
			// sectionHeader2
			// 
			this.sectionHeader2.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right);
			this.sectionHeader2.ColorTheme = System.Drawing.Color.SlateGray;
			this.sectionHeader2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.sectionHeader2.ForeColor = System.Drawing.Color.White;
			this.sectionHeader2.Image = global::TelveZa.Properties.Resources.offline_settings;
			this.sectionHeader2.Location = new System.Drawing.Point(10, 9);
			this.sectionHeader2.Name = "sectionHeader2";
			this.sectionHeader2.Size = new System.Drawing.Size(335, 37);
			this.sectionHeader2.TabIndex = 0;
			this.sectionHeader2.TabStop = false;
			this.sectionHeader2.Text = "Offline settings";
			// 
			// TextScheduleInterval
			// 
			this.TextScheduleInterval.InterceptArrowKeys = false;
			this.TextScheduleInterval.Location = new System.Drawing.Point(47, 128);
			this.TextScheduleInterval.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.TextScheduleInterval.Name = "TextScheduleInterval";
			this.TextScheduleInterval.Size = new System.Drawing.Size(55, 21);
			this.TextScheduleInterval.TabIndex = 3;
			this.TextScheduleInterval.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.TextScheduleInterval.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
			this.TextScheduleInterval.ValueChanged += new System.EventHandler(this.TextScheduleInterval_ValueChanged);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(105, 136);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(48, 13);
			this.label4.TabIndex = 0;
			this.label4.Text = "minutes.";
			// 
			// CommandOfflineFolders
			// 
			this.CommandOfflineFolders.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.CommandOfflineFolders.BackColor = System.Drawing.Color.Transparent;
			this.CommandOfflineFolders.DialogResult = System.Windows.Forms.DialogResult.None;
			this.CommandOfflineFolders.Location = new System.Drawing.Point(168, 195);
			this.CommandOfflineFolders.Name = "CommandOfflineFolders";
			this.CommandOfflineFolders.Size = new System.Drawing.Size(174, 20);
			this.CommandOfflineFolders.TabIndex = 5;
			this.CommandOfflineFolders.Text = "Folder settings...";
			this.CommandOfflineFolders.Click += new System.EventHandler(this.CommandOfflineFolders_Click);
			// 
			// CheckShowOFTWindow
			// 
			this.CheckShowOFTWindow.AutoSize = true;
			this.CheckShowOFTWindow.Location = new System.Drawing.Point(21, 159);
			this.CheckShowOFTWindow.Name = "CheckShowOFTWindow";
			this.CheckShowOFTWindow.Size = new System.Drawing.Size(128, 17);
			this.CheckShowOFTWindow.TabIndex = 4;
			this.CheckShowOFTWindow.Text = "Show progress dialog";
			this.CheckShowOFTWindow.UseVisualStyleBackColor = true;
			this.CheckShowOFTWindow.CheckedChanged += new System.EventHandler(this.CheckShowOFTWindow_CheckedChanged);
			// 
			// CheckOfllineAuto
			// 
			this.CheckOfllineAuto.AutoSize = true;
			this.CheckOfllineAuto.Location = new System.Drawing.Point(21, 64);
			this.CheckOfllineAuto.Name = "CheckOfllineAuto";
			this.CheckOfllineAuto.Size = new System.Drawing.Size(209, 17);
			this.CheckOfllineAuto.TabIndex = 0;
			this.CheckOfllineAuto.Text = "Auto synchronize when Outlook starts";
			this.CheckOfllineAuto.UseVisualStyleBackColor = true;
			this.CheckOfllineAuto.CheckedChanged += new System.EventHandler(this.CheckOfllineAuto_CheckedChanged);
			// 
			// CheckOfflineAutoEnd
			// 
			this.CheckOfflineAutoEnd.AutoSize = true;
			this.CheckOfflineAutoEnd.Location = new System.Drawing.Point(21, 87);
			this.CheckOfflineAutoEnd.Name = "CheckOfflineAutoEnd";
			this.CheckOfflineAutoEnd.Size = new System.Drawing.Size(204, 17);
			this.CheckOfflineAutoEnd.TabIndex = 1;
			this.CheckOfflineAutoEnd.Text = "Auto synchronize when Outlook exits";
			this.CheckOfflineAutoEnd.UseVisualStyleBackColor = true;
			this.CheckOfflineAutoEnd.CheckedChanged += new System.EventHandler(this.CheckOfflineAutoEnd_CheckedChanged);
			// 
			// CheckScheduleSync
			// 
			this.CheckScheduleSync.AutoSize = true;
			this.CheckScheduleSync.Location = new System.Drawing.Point(21, 110);
			this.CheckScheduleSync.Name = "CheckScheduleSync";
			this.CheckScheduleSync.Size = new System.Drawing.Size(211, 17);
			this.CheckScheduleSync.TabIndex = 2;
			this.CheckScheduleSync.Text = "Schedule offline synchronization every";
			this.CheckScheduleSync.UseVisualStyleBackColor = true;
			this.CheckScheduleSync.CheckedChanged += new System.EventHandler(this.CheckScheduleSync_CheckedChanged);
			// 
			// tabOther
			// 
			this.tabOther.BackColor = System.Drawing.SystemColors.Window;
			this.tabOther.Controls.Add(this.panel1);
			this.tabOther.Controls.Add(this.sectionHeader1);
			this.tabOther.Controls.Add(this.CheckOptionToolbar);
			this.tabOther.Location = new System.Drawing.Point(4, 22);
			this.tabOther.Name = "tabOther";
			this.tabOther.Padding = new System.Windows.Forms.Padding(3);
			this.tabOther.Size = new System.Drawing.Size(353, 371);
			this.tabOther.TabIndex = 2;
			this.tabOther.Text = "Other";
			this.tabOther.UseVisualStyleBackColor = true;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.cmb_language);
			this.panel1.Controls.Add(this.panel2);
			this.panel1.Location = new System.Drawing.Point(19, 92);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(316, 33);
			this.panel1.TabIndex = 1;
			// 
			// cmb_language
			// 
			this.cmb_language.Dock = System.Windows.Forms.DockStyle.Left;
			this.cmb_language.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmb_language.FormattingEnabled = true;
			this.cmb_language.Location = new System.Drawing.Point(72, 0);
			this.cmb_language.Name = "cmb_language";
			this.cmb_language.Size = new System.Drawing.Size(102, 21);
			this.cmb_language.TabIndex = 0;
			this.cmb_language.SelectedIndexChanged += new System.EventHandler(this.cmb_language_SelectedIndexChanged);
			this.cmb_language.DropDown += new System.EventHandler(this.cmb_language_DropDown);
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.label5);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Left;
			this.panel2.Location = new System.Drawing.Point(0, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(72, 33);
			this.panel2.TabIndex = 0;
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(0, 4);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(54, 13);
			this.label5.TabIndex = 0;
			this.label5.Text = "Language";
			// 
			// sectionHeader1
			// 
			this.sectionHeader1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
			this.sectionHeader1.ColorTheme = System.Drawing.Color.SlateGray;
			this.sectionHeader1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.sectionHeader1.ForeColor = System.Drawing.Color.White;
			this.sectionHeader1.Image = global::TelveZa.Properties.Resources.options_general;
			this.sectionHeader1.Location = new System.Drawing.Point(10, 10);
			this.sectionHeader1.Name = "sectionHeader1";
			this.sectionHeader1.Size = new System.Drawing.Size(335, 36);
			this.sectionHeader1.TabIndex = 0;
			this.sectionHeader1.TabStop = false;
			this.sectionHeader1.Text = "Addin Options";
			// 
			// CheckOptionToolbar
			// 
			this.CheckOptionToolbar.AutoSize = true;
			this.CheckOptionToolbar.Location = new System.Drawing.Point(20, 63);
			this.CheckOptionToolbar.Name = "CheckOptionToolbar";
			this.CheckOptionToolbar.Size = new System.Drawing.Size(140, 17);
			this.CheckOptionToolbar.TabIndex = 0;
			this.CheckOptionToolbar.Text = "Show toolbar at startup";
			this.CheckOptionToolbar.UseVisualStyleBackColor = true;
			this.CheckOptionToolbar.CheckedChanged += new System.EventHandler(this.CheckOptionToolbar_CheckedChanged);
			// 
			// cmdOK
			// 
			this.cmdOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdOK.BackColor = System.Drawing.Color.Transparent;
			this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.None;
			this.cmdOK.Location = new System.Drawing.Point(117, 415);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(80, 20);
			this.cmdOK.TabIndex = 3;
			this.cmdOK.Text = "OK";
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// cmdCancel
			// 
			this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdCancel.BackColor = System.Drawing.Color.Transparent;
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.None;
			this.cmdCancel.Location = new System.Drawing.Point(203, 415);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(80, 20);
			this.cmdCancel.TabIndex = 2;
			this.cmdCancel.Text = "Cancel";
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// cmdApply
			// 
			this.cmdApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdApply.BackColor = System.Drawing.Color.Transparent;
			this.cmdApply.DialogResult = System.Windows.Forms.DialogResult.None;
			this.cmdApply.Location = new System.Drawing.Point(289, 415);
			this.cmdApply.Name = "cmdApply";
			this.cmdApply.Size = new System.Drawing.Size(80, 20);
			this.cmdApply.TabIndex = 1;
			this.cmdApply.Text = "Apply";
			this.cmdApply.Click += new System.EventHandler(this.cmdApply_Click);
			// 
			// frmSettings
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(389, 443);
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.cmdApply);
			this.Controls.Add(this.tbsOptions);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Location = new System.Drawing.Point(0, 0);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmSettings";
			this.Padding = new System.Windows.Forms.Padding(9);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "frmSettings";
			this.Load += new System.EventHandler(this.frmSettings_Load);
			this.tbsOptions.ResumeLayout(false);
			this.tabArchive.ResumeLayout(false);
			this.tabArchive.PerformLayout();
			this.tabOffline.ResumeLayout(false);
			this.tabOffline.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.TextScheduleInterval)).EndInit();
			this.tabOther.ResumeLayout(false);
			this.tabOther.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		private TelveZa.Forms.TabControlEx tbsOptions;
		private System.Windows.Forms.TabPage tabArchive;
		private System.Windows.Forms.TextBox tbArchiveServer;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox tbRetrieveServer;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TabPage tabOffline;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ComboBox cmb_language;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label5;
		private System.Windows.Forms.NumericUpDown TextScheduleInterval;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TabPage tabOther;
		private System.Windows.Forms.CheckBox CheckOptionToolbar;
		private Nornenia.UI.RoundedButton CommandOfflineFolders;
		private Nornenia.UI.RoundedButton cmdOK;
		private Nornenia.UI.RoundedButton cmdCancel;
		private Nornenia.UI.RoundedButton cmdApply;
		private Nornenia.UI.RoundedButton CommandResetDef;
		private Nornenia.UI.SectionHeader sectionHeader2;
		private System.Windows.Forms.CheckBox CheckShowOFTWindow;
        private System.Windows.Forms.CheckBox CheckOfllineAuto;
        private System.Windows.Forms.CheckBox CheckOfflineAutoEnd;
		private System.Windows.Forms.CheckBox CheckScheduleSync;
		private Nornenia.UI.SectionHeader sectionHeader1;
		private Nornenia.UI.SectionHeader sectionHeader3;
		private Nornenia.UI.RoundedButton CommandResetAll;
		private System.Windows.Forms.CheckBox chckBxProtocol;
		private bool isSelectedLanguage = false;
	}
}
