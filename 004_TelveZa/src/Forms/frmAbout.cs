/*
 * Shows a fixed dialog with the product name, setup version, connection details and add-in status,
 * and lets the user reconnect, toggle the per-user disable flag or publish personal forms. On load
 * it reads shared state from GlobalStuff, fills the labels with localized text from InternTxt, and
 * gives the four right-hand buttons one width that fits the longest caption while keeping their
 * right edges in place. The reconnect button and the enable toggle both go through TryConnect,
 * which calls Connect.Reconnect and then rebuilds the connection and status labels from the
 * refreshed GlobalStuff fields. The dialog result is set to OK when a reconnect changed the add-in
 * mode, or when a toggle finishes without an exception.
 */
#region Using Directives

using Nornenia.UI;
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using Outlook = Microsoft.Office.Interop.Outlook;
using TelveZa;

#endregion

namespace TelveZa.Forms {
	internal class frmAbout : PamFormEx {
		#region Fields
		/// <summary>
		/// Add-in mode captured in the constructor; CommandReconnect_Click compares it with the
		/// current mode to decide whether to set DialogResult.OK.
		/// </summary>
		private GlobalStuff.AddinModes tempStatus;
		/// <summary>
		/// Set in frmAbout_Load to the per-user disable flag as it stood when the dialog opened.
		/// </summary>
		private bool mOldValue;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label lblConnectInfo;
		private System.Windows.Forms.Label lblStatus;
		private Nornenia.UI.RoundedButton cmdOK;
		private Nornenia.UI.RoundedButton CommandReconnect;
		private Nornenia.UI.RoundedButton CommandEnable;
		private System.Windows.Forms.Label lblDescription;
		private System.Windows.Forms.Label lblVersion;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.PictureBox pictureBox;
		private Nornenia.UI.RoundedButton CommandPublish;
        #endregion

        public frmAbout() {
			InitializeComponent();
			// Taken after InitializeComponent, so a later reconnect can be checked for a mode
			// change against this snapshot.
			this.tempStatus = GlobalStuff.mStatus.mAddinMode;
		}

		#region Assembly Attribute Accessors

		/// <summary>
		/// Only the first AssemblyTitleAttribute counts; if CodeBase ends in "x.dll", the fallback
		/// returns "x".
		/// </summary>
		public string AssemblyTitle {
			get {
				// Get all Title attributes on this assembly
				object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
				// If there is at least one Title attribute
				if (attributes.Length > 0) {
					// Select the first one
					AssemblyTitleAttribute titleAttribute = (AssemblyTitleAttribute)attributes[0];
					// If it is not an empty string, return it
					if (titleAttribute.Title != "") {
						return titleAttribute.Title;
					}
				}
				// If there was no Title attribute, or if the Title attribute was the empty string, return the .exe name
				return System.IO.Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().CodeBase);
			}
		}

		public string AssemblyVersion {
			get {
				return Assembly.GetExecutingAssembly().GetName().Version.ToString();
			}
		}

		/// <summary>
		/// Like the accessors below, only the first matching attribute is used, and a missing
		/// attribute yields an empty string rather than null.
		/// </summary>
		public string AssemblyDescription {
			get {
				// Get all Description attributes on this assembly
				object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
				// If there aren't any Description attributes, return an empty string
				if (attributes.Length == 0) {
					return "";
				}
				// If there is a Description attribute, return its value
				return ((AssemblyDescriptionAttribute)attributes[0]).Description;
			}
		}

		public string AssemblyProduct {
			get {
				// Get all Product attributes on this assembly
				object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false);
				// If there aren't any Product attributes, return an empty string
				if (attributes.Length == 0) {
					return "";
				}
				// If there is a Product attribute, return its value
				return ((AssemblyProductAttribute)attributes[0]).Product;
			}
		}

		public string AssemblyCopyright {
			get {
				// Get all Copyright attributes on this assembly
				object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
				// If there aren't any Copyright attributes, return an empty string
				if (attributes.Length == 0) {
					return "";
				}
				// If there is a Copyright attribute, return its value
				return ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
			}
		}

		public string AssemblyCompany {
			get {
				// Get all Company attributes on this assembly
				object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
				// If there aren't any Company attributes, return an empty string
				if (attributes.Length == 0) {
					return "";
				}
				// If there is a Company attribute, return its value
				return ((AssemblyCompanyAttribute)attributes[0]).Company;
			}
		}
		#endregion


		/// <summary>
		/// Runs once when the form loads: it sets the localized captions, sizes the buttons, then
		/// fills the status and connection labels from GlobalStuff.
		/// </summary>
		private void frmAbout_Load(System.Object sender, System.EventArgs e) {
			Logging.DebugMessage("About", Logging.MsgTypes.msgDebug, "frmAbout.Form_Load");

            this.mOldValue = GlobalStuff.mStatus.mDisabledForUser;

			this.Text = InternTxt.IntText("640", InternTxt.mProductName, "");

			this.lblVersion.Text = InternTxt.IntText("641", Config.GetSetupVersion(), "");
			this.lblTitle.Text = InternTxt.mProductName + " Outlook Addin";
			this.lblDescription.Text = InternTxt.IntText("642", InternTxt.mProductName, "");
			this.lblConnectInfo.Text = "";
            
			this.pictureBox.Image = global::TelveZa.Properties.Resources.about_lo;

			//Button-Breite an I18n anpassen (grösste Breite verwenden)
			var g = Graphics.FromHwnd(this.Handle);
			int maxTextWidth;
			int oldWidth;
			// Each candidate width is the measured caption plus 25 pixels of padding, and the
			// largest of the five captions wins, so every button shares one width. Both toggle
			// captions, 645 and 646, are measured, so the width still fits after the caption flips
			// later without a resize.
			maxTextWidth = (int)(g.MeasureString(InternTxt.InternationalizeValue("647"), this.CommandReconnect.Font).Width + 25);
            if (maxTextWidth < ((int)g.MeasureString(InternTxt.InternationalizeValue("907"), this.cmdOK.Font).Width + 25)) {
                maxTextWidth = (int)(g.MeasureString(InternTxt.InternationalizeValue("907"), this.cmdOK.Font).Width + 25);
			}
			if (maxTextWidth < (int)(g.MeasureString(InternTxt.InternationalizeValue("645"), this.CommandEnable.Font).Width + 25)) {
                maxTextWidth = (int)(g.MeasureString(InternTxt.InternationalizeValue("645"), this.CommandEnable.Font).Width + 25);
			}
			if (maxTextWidth < (int)(g.MeasureString(InternTxt.InternationalizeValue("646"), this.CommandEnable.Font).Width + 25)) {
                maxTextWidth = (int)(g.MeasureString(InternTxt.InternationalizeValue("646"), this.CommandEnable.Font).Width + 25);
			}
			if (maxTextWidth < (int)(g.MeasureString(InternTxt.InternationalizeValue("648"), this.CommandPublish.Font).Width + 25)) {
                maxTextWidth = (int)(g.MeasureString(InternTxt.InternationalizeValue("648"), this.CommandPublish.Font).Width + 25);
			}
            // A floor of 110 pixels stops the buttons from shrinking much below their designer
            // width of 108 when the captions are short.
            if (maxTextWidth < 110) {
                maxTextWidth = 110;
			}

			// oldWidth comes from CommandReconnect alone and is used for all four buttons; since
			// each designer width is 108, shifting Left by (oldWidth - newWidth) keeps every right
			// edge at 432. Example: a new width of 130 moves Left from 324 to 302.
			oldWidth = this.CommandReconnect.Width;
            this.CommandReconnect.Text = InternTxt.InternationalizeValue("647");
			this.CommandReconnect.Width = maxTextWidth;
            this.CommandReconnect.Left = this.CommandReconnect.Left + (oldWidth - this.CommandReconnect.Width);

            this.cmdOK.Text = InternTxt.InternationalizeValue("907");
            this.cmdOK.Width = maxTextWidth;
            this.cmdOK.Left = this.cmdOK.Left + (oldWidth - this.cmdOK.Width);

            this.CommandPublish.Text = InternTxt.InternationalizeValue("648");
            this.CommandPublish.Width = maxTextWidth;
            this.CommandPublish.Left = this.CommandPublish.Left + (oldWidth - this.CommandPublish.Width);

            // When the add-in is disabled for the user, Reconnect is greyed out and the toggle
            // shows caption 645; otherwise it shows 646 and Reconnect stays usable.
            if (GlobalStuff.mStatus.mDisabledForUser) {
                this.lblStatus.Text = InternTxt.InternationalizeValue("644");
                this.CommandEnable.Text = InternTxt.InternationalizeValue("645");
                this.CommandReconnect.Enabled = false;
			} else {
                this.lblStatus.Text = InternTxt.InternationalizeValue("643");
                this.CommandEnable.Text = InternTxt.InternationalizeValue("646");
                this.CommandReconnect.Enabled = true;
			}
            // Resized only after its caption is set; the width was already computed from both
            // possible captions.
            this.CommandEnable.Width = maxTextWidth;
            this.CommandEnable.Left = this.CommandEnable.Left + (oldWidth - this.CommandEnable.Width);

			if (GlobalStuff.mPublishVisible) {
				this.CommandPublish.Visible = true;
			} else {
				this.CommandPublish.Visible = false;
			}

			// The connection-mode line is added below the user status line.
			if (GlobalStuff.mStatus.mConnectionStatus == GlobalStuff.ConnectionModes.Offline) {
                this.lblStatus.Text = this.lblStatus.Text + "\n\r" + InternTxt.InternationalizeValue("650");
			} else {
                this.lblStatus.Text = this.lblStatus.Text + "\n\r" + InternTxt.InternationalizeValue("649");
			}

			// With no connected user, the label shows text 651, the archive server name in
			// brackets when one is known, and any stored connection error on a new line. Otherwise
			// it shows the display name, the e-mail address and the connected server.
			if (GlobalStuff.mConnectedUserInfo == null) {
                if(GlobalStuff.mArchiveServer != null && !string.IsNullOrEmpty(GlobalStuff.mArchiveServer.ServerName)) {
                    this.lblConnectInfo.Text = InternTxt.InternationalizeValue("651") + " [" + GlobalStuff.mArchiveServer.ServerName + "]";
                } else {
                    this.lblConnectInfo.Text = InternTxt.InternationalizeValue("651");
                }

                if (!string.IsNullOrEmpty(GlobalStuff.mConnectToEPAMErrorMessage)) {
					this.lblConnectInfo.Text = this.lblConnectInfo.Text + "\n\r" + GlobalStuff.mConnectToEPAMErrorMessage;
				}
			} else {
                this.lblConnectInfo.Text = InternTxt.InternationalizeValue("652") + " " + GlobalStuff.mConnectedUserInfo.DisplayName + "\n\r[" + GlobalStuff.mConnectedUserInfo.EmailAddress + "]\n\r" + InternTxt.InternationalizeValue("915") + ": " + GlobalStuff.mConnectedServer.ServerName;
			}

			// Stretches the info panel to end 10 pixels left of the resized buttons; with
			// CommandEnable.Left at 302 and the panel's Left at 84, the width becomes 208.
			this.panel1.Width = this.CommandEnable.Left - this.panel1.Left - 10;
		}

		/// <summary>
		/// Clears the last connection error, calls Connect.Reconnect under a wait cursor, and
		/// rebuilds both labels from the refreshed shared state. An exception restores the cursor,
		/// is logged and is shown in an error box. The error-message dialog and the offline warning
		/// after the try block run whether or not an exception occurred.
		/// </summary>
		private void TryConnect() {

			Cursor.Current = Cursors.WaitCursor;

			try {
				// Cleared first, so the error dialog below reacts only to a message set during
				// this attempt.
				GlobalStuff.mConnectionErrorMessage = "";
				Connect.Reconnect();

				if (GlobalStuff.mConnectedUserInfo == null) {
                    if (GlobalStuff.mArchiveServer != null && !string.IsNullOrEmpty(GlobalStuff.mArchiveServer.ServerName)) {
                        this.lblConnectInfo.Text = InternTxt.InternationalizeValue("651") + " [" + GlobalStuff.mArchiveServer.ServerName + "]";
                    } else {
                        this.lblConnectInfo.Text = InternTxt.InternationalizeValue("651");
                    }
                    if (!string.IsNullOrEmpty(GlobalStuff.mConnectToEPAMErrorMessage)) {
						this.lblConnectInfo.Text = this.lblConnectInfo.Text + "\n\r" + GlobalStuff.mConnectToEPAMErrorMessage;
					}
				} else {
            		this.lblConnectInfo.Text = InternTxt.InternationalizeValue("652") + " " + GlobalStuff.mConnectedUserInfo.DisplayName + "\n\r[" + GlobalStuff.mConnectedUserInfo.EmailAddress + "]\n\r" + InternTxt.InternationalizeValue("915") + ": " + GlobalStuff.mConnectedServer.ServerName;
				}

                if (GlobalStuff.mStatus.mDisabledForUser) {
                    this.lblStatus.Text = InternTxt.InternationalizeValue("644");
                } else {
                    this.lblStatus.Text = InternTxt.InternationalizeValue("643");
                }
                if (GlobalStuff.mStatus.mConnectionStatus == GlobalStuff.ConnectionModes.Offline) {
                    this.lblStatus.Text = this.lblStatus.Text + System.Environment.NewLine + InternTxt.InternationalizeValue("650");
                } else {
                    this.lblStatus.Text = this.lblStatus.Text + System.Environment.NewLine + InternTxt.InternationalizeValue("649");
                }
				Cursor.Current = Cursors.Default;
			} catch (Exception ex) {
				Cursor.Current = Cursors.Default;
				Logging.DebugMessage("Exception: " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "frmAbout.CommandReconnect_Click");
				MAIN.ShowErrorBox(InternTxt.InternationalizeValue("364"));
			}

			if (!string.IsNullOrEmpty(GlobalStuff.mConnectionErrorMessage)) {
				Misc.ShowError(InternTxt.InternationalizeValue("647"), GlobalStuff.mConnectionErrorMessage, GlobalStuff.mConnectionErrorStackTrace, TelveZa.Properties.Resources.error);
			}

			// Warns when the connection mode is still Offline after the attempt.
			if (GlobalStuff.mStatus.mConnectionStatus == GlobalStuff.ConnectionModes.Offline) {
                Nornenia.UI.PamMsgBox.Show(InternTxt.InternationalizeValue("970"), InternTxt.InternationalizeValue("647"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
		}

		/// <summary>
		/// DialogResult is set only when the reconnect changed the add-in mode since the form was
		/// constructed.
		/// </summary>
		private void CommandReconnect_Click(System.Object sender, System.EventArgs e) {
			this.TryConnect();

			if (this.tempStatus != GlobalStuff.mStatus.mAddinMode) {
				this.DialogResult = DialogResult.OK;
			}
		}

		private void cmdOK_Click(System.Object sender, System.EventArgs e) {
			this.Close();
		}

		/// <summary>
		/// Flips the per-user disable flag through ChangeDisabledForUserFlag, then reads the flag
		/// back to update the status and caption, so the labels show what the status object
		/// actually stored. If the add-in is now enabled, it tries to connect before closing with
		/// OK. An exception is only logged, and the form then stays open.
		/// </summary>
		private void CommandEnable_Click(System.Object sender, System.EventArgs e) {
			try {

				if (GlobalStuff.mStatus.mDisabledForUser) {
					GlobalStuff.mStatus.ChangeDisabledForUserFlag(false);
				} else {
					GlobalStuff.mStatus.ChangeDisabledForUserFlag(true);
				}

				if (GlobalStuff.mStatus.mDisabledForUser) {
                    this.lblStatus.Text = InternTxt.InternationalizeValue("644");
                    this.CommandEnable.Text = InternTxt.InternationalizeValue("645");
				} else {
                    this.lblStatus.Text = InternTxt.InternationalizeValue("643");
                    this.CommandEnable.Text = InternTxt.InternationalizeValue("646");
                    this.CommandReconnect.Enabled = true;
				}
                if (GlobalStuff.mStatus.mConnectionStatus == GlobalStuff.ConnectionModes.Offline) {
                    this.lblStatus.Text = this.lblStatus.Text + "\n\r" + InternTxt.InternationalizeValue("650");
                } else {
                    this.lblStatus.Text = this.lblStatus.Text + "\n\r" + InternTxt.InternationalizeValue("649");
                }

                // A connection is attempted only after enabling; disabling skips it.
                if (!GlobalStuff.mStatus.mDisabledForUser) {
					this.TryConnect();
				}

				this.DialogResult = DialogResult.OK;
				this.Close();

			} catch (Exception ex) {
				Logging.DebugMessage("Exception: " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "frmAbout.CommandEnable_Click");
			}
		}

		/// <summary>
		/// PublishPersonalForms reports failure through its return value and fills errorMessage by
		/// reference; on failure, that message is passed to the error dialog as the details.
		/// </summary>
		private void CommandPublish_Click(System.Object sender, System.EventArgs e) {

			string errorMessage = string.Empty;
			var res = Misc.PublishPersonalForms(ref errorMessage);

			if (!res) {
				Misc.ShowError(InternTxt.InternationalizeValue("648"), InternTxt.InternationalizeValue("365"), errorMessage, TelveZa.Properties.Resources.error);
			} else {
				MessageBox.Show(InternTxt.InternationalizeValue("372"), InternTxt.InternationalizeValue("648"), MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

        /// <summary>
        /// Releases the designer container, if present, before the base form disposes its controls.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		/// <summary>
		/// Builds the controls at fixed designer positions: four 108×20 buttons in a column at x
		/// 324, and a panel holding the connection and status labels. frmAbout_Load later overrides
		/// the captions, widths and left positions.
		/// </summary>
		private void InitializeComponent() {
			this.panel1 = new System.Windows.Forms.Panel();
			this.lblConnectInfo = new System.Windows.Forms.Label();
			this.lblStatus = new System.Windows.Forms.Label();
			this.cmdOK = new Nornenia.UI.RoundedButton();
			this.CommandReconnect = new Nornenia.UI.RoundedButton();
			this.CommandEnable = new Nornenia.UI.RoundedButton();
			this.lblDescription = new System.Windows.Forms.Label();
			this.lblVersion = new System.Windows.Forms.Label();
			this.lblTitle = new System.Windows.Forms.Label();
			this.pictureBox = new System.Windows.Forms.PictureBox();
			this.CommandPublish = new Nornenia.UI.RoundedButton();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.lblConnectInfo);
			this.panel1.Controls.Add(this.lblStatus);
			this.panel1.Location = new System.Drawing.Point(84, 75);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(232, 117);
			this.panel1.TabIndex = 0;
			// 
			// lblConnectInfo
			// 
			this.lblConnectInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.lblConnectInfo.Location = new System.Drawing.Point(3, 3);
			this.lblConnectInfo.Name = "lblConnectInfo";
			this.lblConnectInfo.Size = new System.Drawing.Size(226, 60);
			this.lblConnectInfo.TabIndex = 0;
			this.lblConnectInfo.Text = "[Connect Info]";
			// 
			// lblStatus
			// 
			this.lblStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.lblStatus.ForeColor = System.Drawing.Color.Black;
			this.lblStatus.Location = new System.Drawing.Point(0, 63);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(232, 54);
			this.lblStatus.TabIndex = 0;
			this.lblStatus.Text = "Status";
			// 
			// cmdOK
			// 
			this.cmdOK.BackColor = System.Drawing.Color.Transparent;
			this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdOK.Location = new System.Drawing.Point(324, 170);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(108, 20);
			this.cmdOK.TabIndex = 3;
			this.cmdOK.Text = "OK";
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// CommandReconnect
			// 
			this.CommandReconnect.BackColor = System.Drawing.Color.Transparent;
			this.CommandReconnect.DialogResult = System.Windows.Forms.DialogResult.None;
			this.CommandReconnect.Location = new System.Drawing.Point(324, 144);
			this.CommandReconnect.Name = "CommandReconnect";
			this.CommandReconnect.Size = new System.Drawing.Size(108, 20);
			this.CommandReconnect.TabIndex = 2;
			this.CommandReconnect.Text = "Reconnect";
			this.CommandReconnect.Click += new System.EventHandler(this.CommandReconnect_Click);
			// 
			// CommandEnable
			// 
			this.CommandEnable.BackColor = System.Drawing.Color.Transparent;
			this.CommandEnable.DialogResult = System.Windows.Forms.DialogResult.None;
			this.CommandEnable.Location = new System.Drawing.Point(324, 118);
			this.CommandEnable.Name = "CommandEnable";
			this.CommandEnable.Size = new System.Drawing.Size(108, 20);
			this.CommandEnable.TabIndex = 1;
			this.CommandEnable.Text = "Disable";
			this.CommandEnable.Click += new System.EventHandler(this.CommandEnable_Click);
			// 
			// lblDescription
			// 
			this.lblDescription.Location = new System.Drawing.Point(87, 36);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new System.Drawing.Size(226, 37);
			this.lblDescription.TabIndex = 0;
			this.lblDescription.Text = "[App Description]";
			// 
			// lblVersion
			// 
			this.lblVersion.AutoSize = true;
			this.lblVersion.Location = new System.Drawing.Point(87, 22);
			this.lblVersion.Name = "lblVersion";
			this.lblVersion.Size = new System.Drawing.Size(50, 13);
			this.lblVersion.TabIndex = 0;
			this.lblVersion.Text = "[Version]";
			// 
			// lblTitle
			// 
			this.lblTitle.AutoSize = true;
			this.lblTitle.Location = new System.Drawing.Point(87, 8);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(90, 13);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.Text = "[Application Title]";
			// 
			// pictureBox
			// 
			this.pictureBox.Location = new System.Drawing.Point(9, 9);
			this.pictureBox.Name = "pictureBox";
			this.pictureBox.Size = new System.Drawing.Size(69, 183);
			this.pictureBox.TabIndex = 7;
			this.pictureBox.TabStop = false;
			// 
			// CommandPublish
			// 
			this.CommandPublish.BackColor = System.Drawing.Color.Transparent;
			this.CommandPublish.DialogResult = System.Windows.Forms.DialogResult.None;
			this.CommandPublish.Location = new System.Drawing.Point(324, 75);
			this.CommandPublish.Name = "CommandPublish";
			this.CommandPublish.Size = new System.Drawing.Size(108, 20);
			this.CommandPublish.TabIndex = 4;
			this.CommandPublish.Text = "Publish";
			this.CommandPublish.Click += new System.EventHandler(this.CommandPublish_Click);
			// 
			// frmAbout
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(443, 200);
			this.Controls.Add(this.CommandPublish);
			this.Controls.Add(this.CommandReconnect);
			this.Controls.Add(this.CommandEnable);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.lblDescription);
			this.Controls.Add(this.lblVersion);
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.pictureBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Location = new System.Drawing.Point(0, 0);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmAbout";
			this.Padding = new System.Windows.Forms.Padding(9);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "About";
			this.Load += new System.EventHandler(this.frmAbout_Load);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
