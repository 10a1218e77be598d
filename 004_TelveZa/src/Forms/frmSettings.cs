/*
 * Lets the user edit server names, protocol, offline synchronization options, toolbar startup and
 * interface language, reading from and writing back to the values held in GlobalStuff through the
 * Config helpers. On Load the form centres itself on the active explorer and calls frmReLoad,
 * which fills the controls via LoadSettings, binds the language list, localizes every caption and
 * resizes buttons to their text. Each edit handler calls SetChangedFlag, so the enabled state of
 * the Apply button doubles as the "unsaved changes" flag. ApplySettings wraps SavePanel, which
 * writes the values, updates GlobalStuff, restarts the scheduler when its settings changed, and
 * reconnects and reloads the form when protocol, servers or language changed. OK saves only when
 * Apply is enabled and closes only if the save succeeds.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Globalization;

using Nornenia.UI;

using Microsoft.Win32;

using Redemption;

using TelveZa.Properties;

namespace TelveZa.Forms
{
	/// <summary>
	/// Summary description for frmSettings.
	/// </summary>
    internal partial class frmSettings : PamFormEx
	{
		#region Hilfsfunktionen

			#region AssemblyInfo

			/// <summary>
			/// Returns the assembly's Title attribute when present and non-empty, otherwise the
			/// assembly file name taken from CodeBase without its extension.
			/// </summary>
			public string AssemblyTitle
			{
				get
				{
					object[] attributes = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
					if (attributes.Length > 0)
					{
						AssemblyTitleAttribute titleAttribute = (AssemblyTitleAttribute)attributes[0];
						if (titleAttribute.Title != "")
						{
							return titleAttribute.Title;
						}
					}
					return System.IO.Path.GetFileNameWithoutExtension(System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
				}
			}

			/// <summary>
			/// Four-part version string taken from the executing assembly's name, not from an
			/// attribute.
			/// </summary>
			public string AssemblyVersion
			{
				get
				{
					return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
				}
			}
        
			public string AssemblyDescription
			{
				get
				{
					object[] attributes = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
					if (attributes.Length == 0)
					{
						return "";
					}
					return ((AssemblyDescriptionAttribute)attributes[0]).Description;
				}
			}        

			#region AssemblyProduct
			public string AssemblyProduct
			{
				get
				{
					object[] attributes = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false);
					if (attributes.Length == 0)
					{
						return "";
					}
					return ((AssemblyProductAttribute)attributes[0]).Product;
				}
			}        
			#endregion

			#region AssemblyCopyright
			public string AssemblyCopyright
			{
				get
				{
					object[] attributes = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
					if (attributes.Length == 0)
					{
						return "";
					}
					return ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
				}
			}        
			#endregion

			#region AssemblyCompany
			public string AssemblyCompany
			{
				get
				{
					object[] attributes = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
					if (attributes.Length == 0)
					{
						return "";
					}
					return ((AssemblyCompanyAttribute)attributes[0]).Company;
				}
			}
			#endregion
			
			#endregion

        #endregion

		#region Konstruktoren etc.

        /// <summary>
        /// InitializeComponent must run first because it creates every control used later.
        /// CenterParent is only a default here, because the Load handler sets Left and Top
        /// explicitly.
        /// </summary>
        public frmSettings()
		{
            // 
            // Wichtig: Dieser Aufruf ist für den Windows Form-Designer erforderlich.
            //
            InitializeComponent();

            // Icon und Position auf dem Bildschirm setzen
            this.Icon = Resources.options;
            this.StartPosition = FormStartPosition.CenterParent;
        }

		private void frmSettings_Load(object sender, EventArgs e)
		{
			//sich der Position des Explorers ausrichten.
            this.Left = GlobalStuff.ActiveExplorer.Left + (GlobalStuff.ActiveExplorer.Width / 2) - (this.Width / 2);
            // Centres the form over the active explorer. With explorer Left 100 and Width 1000 and
            // a form Width of 400, Left = 100 + 500 - 200 = 400.
            this.Top = GlobalStuff.ActiveExplorer.Top + (GlobalStuff.ActiveExplorer.Height / 2) - (this.Height / 2);
            // Alle Texte entsprechend der eingestellten Sprache zuweisen
            frmReLoad();
        }
        #endregion

        #region Komponenten und Steuerelemente auf dem Formular
		/// <summary>
		/// Das Formular und alle verwendeten Resourcen neu laden. Z.B. Text anditionalisieren, etc.
		/// </summary>
		private void frmReLoad()
		{
			// Runs from Load and again after every reconnect in SavePanel. Setting control values
			// here fires their change handlers, which enable Apply, so Apply is disabled again
			// after LoadSettings and once more at the end.
			try
			{
                CommandOfflineFolders.Visible = true;
                LoadSettings();
                LoadLanguages();
				cmdApply.Enabled = false;
				// Formular entsprechend der Aufrufroutine positionieren
				this.StartPosition = FormStartPosition.CenterParent;
                // Alle Texte mit den entsprechenden User Aliases ersetzen
                this.Text = InternTxt.InternationalizeValue("900");

                // The archive and other tabs are always present, but the offline tab may already
                // have been removed below on an earlier run, so it is looked up only after a key
                // check.
                tbsOptions.TabPages["tabArchive"].Text = InternTxt.InternationalizeValue("901");
                if (tbsOptions.TabPages.ContainsKey("tabOffline"))
                    tbsOptions.TabPages["tabOffline"].Text = InternTxt.InternationalizeValue("903");

                tbsOptions.TabPages["tabOther"].Text = InternTxt.InternationalizeValue("905");

                sectionHeader3.Text = InternTxt.InternationalizeValue("927");

                label1.Text = InternTxt.InternationalizeValue("923");
                label3.Text = InternTxt.InternationalizeValue("924");

                // reset-Buttons
                Graphics g = Graphics.FromHwnd(Handle);
                CommandResetAll.Text = InternTxt.InternationalizeValue("928");
                CommandResetDef.Text = InternTxt.InternationalizeValue("925");
                // Both reset buttons get the same width: the wider of their measured texts plus 25
                // pixels. Texts measuring 110 and 90 give both buttons 135.
                int buttonWidth = (int)g.MeasureString(CommandResetAll.Text, CommandResetAll.Font).Width + 25;
                if (buttonWidth < (int)g.MeasureString(CommandResetDef.Text, CommandResetDef.Font).Width + 25)
                    buttonWidth = (int)g.MeasureString(CommandResetDef.Text, CommandResetDef.Font).Width + 25;
                CommandResetAll.Width = buttonWidth;
                CommandResetDef.Width = buttonWidth;
                
                cmdOK.Text = InternTxt.InternationalizeValue("907");
                cmdCancel.Text = InternTxt.InternationalizeValue("908");
                cmdApply.Text = InternTxt.InternationalizeValue("909");

                // Tab Other
                sectionHeader1.Text = InternTxt.InternationalizeValue("929");

                //options
                sectionHeader2.Text = InternTxt.InternationalizeValue("904");
                CheckOptionToolbar.Text = InternTxt.InternationalizeValue("930"); ;              

				CheckOfllineAuto.Text = InternTxt.InternationalizeValue("500");
				CheckOfflineAutoEnd.Text = InternTxt.InternationalizeValue("501");
				CheckScheduleSync.Text = InternTxt.InternationalizeValue("506");
				label4.Text = InternTxt.InternationalizeValue("507");
				CheckShowOFTWindow.Text = InternTxt.InternationalizeValue("508");

                // letztes Control wieder das natürliche Aussehen versetzen, da die Breite
                // notwendig für die Zuweisung entsprechender Sprachwörter war
                int width = CommandOfflineFolders.Width;
                CommandOfflineFolders.Text = InternTxt.InternationalizeValue("922");
                CommandOfflineFolders.Width = (int)g.MeasureString(CommandOfflineFolders.Text, CommandOfflineFolders.Font).Width + 25;
                CommandOfflineFolders.Left = CommandOfflineFolders.Left + (width - CommandOfflineFolders.Width);

                #region Languages
                label5.Text = InternTxt.InternationalizeValue("990");

                // panel2 is docked left and holds only the label, so sizing it to the label text
                // plus 5 places the left-docked combo directly after the caption.
                panel2.Width = (int)g.MeasureString(label5.Text, label5.Font).Width + 5;

                #endregion

                #region Comboxes

                // SelectedValue is matched against the ID ValueMember. When the stored language is
                // empty, the current culture's two-letter code is tried instead; a code with no
                // matching item leaves SelectedValue null.
                if (!string.IsNullOrEmpty(GlobalStuff.mLanguage))
                    cmb_language.SelectedValue = GlobalStuff.mLanguage.ToLower();
                else
                    cmb_language.SelectedValue = Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName;
                
                // No match in the list, for example culture "zh", falls back to "en" and stores it
                // in GlobalStuff.
                if (null == cmb_language.SelectedValue) // Vorgabe
                {
                    GlobalStuff.mLanguage = "en";
                    cmb_language.SelectedValue = GlobalStuff.mLanguage;
                }

                // The ID comparison is case-sensitive. A stored "DE" selects the "de" item,
                // differs from it, and is written back as "de". An empty stored language with
                // culture "fr" is also persisted as "fr" here.
                if (((LanguageStruct)cmb_language.SelectedItem).ID != GlobalStuff.mLanguage)
                {
                    Config.SetLanguage(cmb_language.SelectedValue.ToString());
                    GlobalStuff.mLanguage = cmb_language.SelectedValue.ToString();
                }

				// Only the exact string "https" checks the box; any other stored value shows as
				// unchecked.
				if (GlobalStuff.mProtocol == "https")
				{
					chckBxProtocol.Checked = true;
				}
				else
				{
					chckBxProtocol.Checked = false;
				}

				// Without the OfflineSync right the offline tab is removed. Nothing in this form
				// adds it back on later reloads.
				if (!GlobalStuff.mAddinRights.OfflineSync)
				{
					if (tbsOptions.TabPages.ContainsKey("tabOffline"))
						tbsOptions.TabPages.Remove(tbsOptions.TabPages["tabOffline"]);
				}

                #endregion
                cmdApply.Enabled = false;
			}
			catch (Exception err)
			{
                // An exception at any step logs the error and leaves the remaining controls with
                // whatever text and values they already had.
                Logging.DebugMessage("Load failed: " + Logging.FormatError(err), Logging.MsgTypes.msgError, "frmSettings.Load");
			}
		}

        /// <summary>
        /// Null or empty input gives an empty string; otherwise only the first character is
        /// uppercased with invariant rules, so "dansk" becomes "Dansk".
        /// </summary>
        private string ToUpperFirstLetter(string source)
        {
            if (string.IsNullOrEmpty(source))
                return string.Empty;

            char[] letters = source.ToCharArray();
            letters[0] = char.ToUpperInvariant(letters[0]);
            return new string(letters);
        }

        /// <summary>
        /// Builds a fixed list of 13 language codes, each displayed by its capitalized native name.
        /// Assigning DataSource replaces any earlier binding on each reload.
        /// </summary>
        private void LoadLanguages()
        {
            List<LanguageStruct> list = new List<LanguageStruct>();
            list.Add(new LanguageStruct("da", ToUpperFirstLetter(new CultureInfo("da").NativeName)));
            list.Add(new LanguageStruct("de", ToUpperFirstLetter(new CultureInfo("de").NativeName)));
            list.Add(new LanguageStruct("en", ToUpperFirstLetter(new CultureInfo("en").NativeName)));
            list.Add(new LanguageStruct("es", ToUpperFirstLetter(new CultureInfo("es").NativeName)));
            list.Add(new LanguageStruct("fr", ToUpperFirstLetter(new CultureInfo("fr").NativeName)));
            list.Add(new LanguageStruct("it", ToUpperFirstLetter(new CultureInfo("it").NativeName)));
            list.Add(new LanguageStruct("ja", ToUpperFirstLetter(new CultureInfo("ja").NativeName)));
            list.Add(new LanguageStruct("nl", ToUpperFirstLetter(new CultureInfo("nl").NativeName)));
            list.Add(new LanguageStruct("no", ToUpperFirstLetter(new CultureInfo("no").NativeName)));
            list.Add(new LanguageStruct("pl", ToUpperFirstLetter(new CultureInfo("pl").NativeName)));
            list.Add(new LanguageStruct("pt", ToUpperFirstLetter(new CultureInfo("pt").NativeName)));
            list.Add(new LanguageStruct("ru", ToUpperFirstLetter(new CultureInfo("ru").NativeName)));
            list.Add(new LanguageStruct("sv", ToUpperFirstLetter(new CultureInfo("sv").NativeName)));
            
            cmb_language.DataSource = list;
            cmb_language.DisplayMember = "Language";
            cmb_language.ValueMember = "ID";
        }

        /// <summary>
        /// Diese Funktion liest die Optionen aus den vorhandenen Registry Keys und bindet den Ihnalt 
        /// in die SETTINGS.
        /// </summary>
        private void LoadSettings()
        {
			// Copies the current GlobalStuff values into the controls. Each checkbox is first
			// cleared and then set only when its flag is true.
			tbRetrieveServer.Text = GlobalStuff.mRetrieveServer.ServerName;
			tbArchiveServer.Text = GlobalStuff.mArchiveServer.ServerName;

			#region Offline

			CheckOfllineAuto.Checked = false;
			if (GlobalStuff.g_OFTAutosynchronize)
			{
				CheckOfllineAuto.Checked = true;
			}

			CheckOfflineAutoEnd.Checked = false;
			if (GlobalStuff.g_OFTAutosynchronizeEnd)
			{
				CheckOfflineAutoEnd.Checked = true;
			}

			CheckScheduleSync.Checked = false;
			if (GlobalStuff.mBackgroundSyncEnabled)
			{
				CheckScheduleSync.Checked = true;
			}

			// Only the disabled state is set here. When the box ends up checked, enabling the
			// interval controls is left to CheckScheduleSync_CheckedChanged, which fires when
			// Checked changes.
			if (!CheckScheduleSync.Checked)
			{
				TextScheduleInterval.Enabled = false;
				label4.Enabled = false;
			}

			// NumericUpDown throws when the value lies outside its range of 0 to 1000. That
			// exception ends LoadSettings and is caught by frmReLoad.
			TextScheduleInterval.Value = GlobalStuff.mBackgroundSyncInterval;

			CheckShowOFTWindow.Checked = false;
			if (GlobalStuff.mShowOFTWindow)
			{
				CheckShowOFTWindow.Checked = true;
			}
			#endregion

            CheckOptionToolbar.Checked = Config.ReadEnableToolbar();
  		}

		/// <summary>
		/// Diese Methode schreibt die Einstellungen in die REgistry und lädt das Formular neu,
		/// damit auf die internationalisierten Texte zugegriffen werden kann.
		/// </summary>
        private bool ApplySettings()
        {
            // Returns the SavePanel result. Any exception that escapes is logged and shown and
            // yields false, and the finally block always restores the cursor.
            try
			{
				Cursor.Current = Cursors.WaitCursor;

				cmdApply.Enabled = false;

				return SavePanel();
            }
            catch (Exception Err)
            {
				Logging.DebugMessage("Error in ApplySettings: " + Err.Message, Logging.MsgTypes.msgError, "frmSettings.ApplySettings");
				Misc.ShowError(InternTxt.InternationalizeValue("776"), Err.Message, Err.StackTrace, TelveZa.Properties.Resources.error);
                return false;
            }
			finally
			{
				Cursor.Current = Cursors.Default;
			}
        }

		/// <summary>
		/// In diese Funktion werden die einzelnen Panels durchlaufen und die seitenbezogenen Kontrollaufrufe
		/// ausgeführt.
		/// </summary>
		private bool SavePanel()
		{
			// Normalizes both server fields before comparing them. Trimming and then removing all
			// spaces turns " srv 01 " into "srv01".
			try
			{
				//a little cleanup of the text field content
				tbRetrieveServer.Text = tbRetrieveServer.Text.Trim();
				tbArchiveServer.Text = tbArchiveServer.Text.Trim();
				tbArchiveServer.Text = tbArchiveServer.Text.Replace(" ", "");
				tbRetrieveServer.Text = tbRetrieveServer.Text.Replace(" ", "");

				bool ConnectionChanged = false;

				// The protocol is written only when the checkbox disagrees with the stored
				// protocol, and it counts as a connection change only when Config.WriteProtocol
				// returns true.
				if (chckBxProtocol.Checked)
				{
					if (GlobalStuff.mProtocol != "https")
					{
						if (Config.WriteProtocol(chckBxProtocol.Checked))
							ConnectionChanged = true;
					}
				}
				else
				{
					if (GlobalStuff.mProtocol != "http")
					{
						if (Config.WriteProtocol(chckBxProtocol.Checked))
							ConnectionChanged = true;
					}
				}

				// The comparison ignores case, so "SRV01" against "srv01" counts as unchanged.
				// When either server differs, both servers are written.
				if ((string.Compare(GlobalStuff.mRetrieveServer.ServerName, tbRetrieveServer.Text, true) != 0) || (string.Compare(GlobalStuff.mArchiveServer.ServerName, tbArchiveServer.Text, true) != 0))
				{
					Config.WriteRetrieveServer(tbRetrieveServer.Text, false);
					Config.WriteArchiveServer(tbArchiveServer.Text, false);
					ConnectionChanged = true;
				}

				// Both connection parameter objects are rebuilt on every save, using the protocol
				// currently held in GlobalStuff, whether or not anything changed.
				GlobalStuff.mRetrieveServer = new WebConnectionParameters(tbRetrieveServer.Text, GlobalStuff.mProtocol);
				GlobalStuff.mArchiveServer = new WebConnectionParameters(tbArchiveServer.Text, GlobalStuff.mProtocol);

				// These three offline flags are saved and mirrored into GlobalStuff on every
				// apply, without checking for changes.
				Config.Save_AutosynchronizeProperty(CheckOfllineAuto.Checked);
				GlobalStuff.g_OFTAutosynchronize = CheckOfllineAuto.Checked;

				Config.Save_AutosynchronizeEndProperty(CheckOfflineAutoEnd.Checked);
				GlobalStuff.g_OFTAutosynchronizeEnd = CheckOfflineAutoEnd.Checked;

				Config.WriteSHOWOFFLINEWINDOW(CheckShowOFTWindow.Checked);
				GlobalStuff.mShowOFTWindow = CheckShowOFTWindow.Checked;

				#region Offline

				// The scheduler is stopped and restarted only when the enabled flag or the
				// interval actually changed.
				bool ConnectionTimerChanged = false;
				if (GlobalStuff.mBackgroundSyncEnabled != CheckScheduleSync.Checked)
				{
					Config.WriteBACKGROUNDSYNCENABLED(CheckScheduleSync.Checked);
					GlobalStuff.mBackgroundSyncEnabled = CheckScheduleSync.Checked;
					ConnectionTimerChanged = true;
				}

				// The NumericUpDown value is a decimal limited to 0 to 1000, so the cast to int
				// cannot overflow.
				int tempSync = (int)TextScheduleInterval.Value;
				if (GlobalStuff.mBackgroundSyncInterval != tempSync)
				{
					Config.WriteBACKGROUNDSYNCINTERVAL(tempSync);
					GlobalStuff.mBackgroundSyncInterval = tempSync;
					ConnectionTimerChanged = true;
				}

				if (ConnectionTimerChanged)
				{
					GlobalStuff.g_Outsider.StopScheduler();
					GlobalStuff.g_Outsider.StartScheduler(GlobalStuff.mBackgroundSyncInterval);
				}
				#endregion

                Config.WriteEnableToolbar(CheckOptionToolbar.Checked);

                // A language change reloads the localized texts and sets ConnectionChanged, so the
                // reconnect-and-reload path below relabels the whole form.
                if (((LanguageStruct)cmb_language.SelectedItem).ID != GlobalStuff.mLanguage)
                {
                    Config.SetLanguage(cmb_language.SelectedValue.ToString());
                    GlobalStuff.mLanguage = cmb_language.SelectedValue.ToString();
                    InternTxt.Internationalize();
                    ConnectionChanged = true;
                }

				// The error message is cleared before Reconnect so only errors from this attempt
				// are seen. A failure shows the error, reloads the form and returns false, which
				// keeps the dialog open when OK was pressed.
				if (ConnectionChanged)
				{
					Cursor.Current = Cursors.WaitCursor;

					GlobalStuff.mConnectionErrorMessage = string.Empty;
                    Connect.Reconnect();

                    if (!string.IsNullOrEmpty(GlobalStuff.mConnectionErrorMessage))
                    {
                        Misc.ShowError(InternTxt.InternationalizeValue("647"), GlobalStuff.mConnectionErrorMessage, GlobalStuff.mConnectionErrorStackTrace, TelveZa.Properties.Resources.error);
						frmReLoad();
						Cursor.Current = Cursors.Default;
						return false;
					}
					else
					{
						frmReLoad();
						Cursor.Current = Cursors.Default;
					}
				}
				return true;
			}
			catch (Exception ex)
			{
				Misc.ShowError(InternTxt.InternationalizeValue("776"), ex.Message, ex.StackTrace, TelveZa.Properties.Resources.error);
				Logging.DebugMessage("Error in SavePage:" + ex.Message, Logging.MsgTypes.msgError, "frmSettings.SavePage");
				return false;
			}
		}

		/// <summary>
		/// The enabled state of Apply is the only dirty marker, and cmdOK_Click reads it.
		/// </summary>
		private void SetChangedFlag()
		{
			cmdApply.Enabled = true;
		}

		#endregion


		#region Eventhandler
		/// <summary>
		/// The interval box and its unit label follow the checkbox, so an interval can only be
		/// edited while scheduling is on.
		/// </summary>
		private void CheckScheduleSync_CheckedChanged(object sender, EventArgs e)
		{
			if (CheckScheduleSync.Checked)
			{
				TextScheduleInterval.Enabled = true;
				label4.Enabled = true;
			}
			else
			{
				TextScheduleInterval.Enabled = false;
				label4.Enabled = false;
			}
			SetChangedFlag();
		}

		private void CheckOfflineAutoEnd_CheckedChanged(object sender, EventArgs e)
		{
			SetChangedFlag();
		}

		private void CheckOfllineAuto_CheckedChanged(object sender, EventArgs e)
		{
            SetChangedFlag();
		}

        private void CheckOptionToolbar_CheckedChanged(object sender, EventArgs e)
        {
            SetChangedFlag();
        }

		private void CheckShowOFTWindow_CheckedChanged(object sender, System.EventArgs e)
		{
			SetChangedFlag();
		}

		private void OptionHTML_CheckedChanged(object sender, System.EventArgs e)
		{
			SetChangedFlag();
		}

		private void OptionText_CheckedChanged(object sender, System.EventArgs e)
		{
			SetChangedFlag();
		}

		private void TextRetrieveServer_TextChanged(object sender, System.EventArgs e)
		{
			SetChangedFlag();
		}

		private void TextArchiveServer_TextChanged(object sender, System.EventArgs e)
		{    
			SetChangedFlag();
		}

		private void TextScheduleInterval_ValueChanged(object sender, System.EventArgs e)
		{
			SetChangedFlag();
		}

        /// <summary>
        /// Marks the form dirty only after the user has opened the drop-down and picked a language
        /// that differs from the stored one. The flag is then cleared, so programmatic selections
        /// in frmReLoad never enable Apply.
        /// </summary>
        private void cmb_language_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (null != cmb_language.SelectedItem && ((LanguageStruct)cmb_language.SelectedItem).ID != GlobalStuff.mLanguage && isSelectedLanguage)
            {
                SetChangedFlag();
                isSelectedLanguage = false;
            }
        }

        private void cmb_language_DropDown(object sender, EventArgs e)
        {
            isSelectedLanguage = true;
        }

		/// <summary>
		/// Entering or double-clicking a server field selects its whole text so it can be replaced
		/// in one step.
		/// </summary>
		private void TextRetrieveServer_Enter(object sender, System.EventArgs e)
		{
			this.tbRetrieveServer.SelectAll();
		}

		private void TextArchiveServer_Enter(object sender, System.EventArgs e)
		{
			this.tbArchiveServer.SelectAll();
		}

		private void TextRetrieveServer_DoubleClick(object sender, System.EventArgs e)
		{
			this.tbRetrieveServer.SelectAll();
		}

		private void TextArchiveServer_DoubleClick(object sender, System.EventArgs e)
		{
			this.tbArchiveServer.SelectAll();
		}

		private void chckBxProtocol_CheckedChanged(object sender, System.EventArgs e)
		{
			SetChangedFlag();
		}

		/// <summary>
		/// The empty "else;" belongs to the inner if, so the outer else pairs with the Apply check.
		/// With pending changes the form closes only when the save succeeds; with none it closes at
		/// once.
		/// </summary>
		private void cmdOK_Click(object sender, System.EventArgs e)
		{
            if (cmdApply.Enabled)
                if (ApplySettings())
                    this.Close();
                else; //nichts weiter tun
            else
                this.Close();
		}

		/// <summary>
		/// Closes without saving, but anything already saved with Apply stays in effect.
		/// </summary>
		private void cmdCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void cmdApply_Click(object sender, System.EventArgs e)
		{
            ApplySettings();
		}

		/// <summary>
		/// Fills the server fields from the Config reads called with true, skipping any empty
		/// result. Nothing is saved until Apply or OK is pressed.
		/// </summary>
		private void CommandResetDef_Click(object sender, System.EventArgs e)
		{
			try
			{
				string SaveString = Config.ReadRetrieveServer(true);
				if (0 != SaveString.Length)
					tbRetrieveServer.Text = SaveString;

				SaveString = Config.ReadArchiveServer(true);
				if (0 != SaveString.Length)
					tbArchiveServer.Text = SaveString;

				SetChangedFlag();

			}
			catch (Exception ex)
			{
				Logging.DebugMessage("Reset server settings >> Exception " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "frmSettings.CommandResetDef_Click");
			}
		}

		/// <summary>
		/// Resets and then re-checks the user keys through Config and shows a message. The form's
		/// controls and GlobalStuff are not reloaded by this handler.
		/// </summary>
		private void CommandResetAll_Click(object sender, System.EventArgs e)
		{
			try
			{
				Config.ResetUserRegistryKeys();
				Config.CheckUserRegistryKeys();
                PamMsgBox.Show(InternTxt.InternationalizeValue("931"), InternTxt.InternationalizeValue("932"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
			catch (Exception ex)
			{
				Logging.DebugMessage("Reset all settings >> Exception " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "frmSettings.CommandResetAll_Click");
			}
		}

		private void CommandOfflineFolders_Click(object sender, System.EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;

			try
			{
				// Opens the mailbox store by its stored entry ID and passes its IPM root folder to
				// the offline folder dialog, which is shown modally.
				RDOStore mailboxStore = GlobalStuff.mRDOSession.GetStoreFromID(GlobalStuff.mMailboxStoreENTRYID, null);
                RDOFolder MailboxRootFolder = mailboxStore.IPMRootFolder;
                frmOfflineFolders frm = new frmOfflineFolders(MailboxRootFolder);
				frm.ShowDialog();

                MailboxRootFolder = null;
				mailboxStore = null;
			}
			catch (Exception ex)
			{
				Logging.DebugMessage("Error >> Open Offline folder dialog >> " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "frmSettings.CommandOfflineFolders_Click");
			}

			// Placed after the try/catch, so the cursor is restored after both success and a
			// logged failure.
			Cursor.Current = Cursors.Default;
		}
		#endregion
    }
}
