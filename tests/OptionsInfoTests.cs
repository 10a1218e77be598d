using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Tests.Harness;
using TelveZa;
using TelveZa.Forms;
using Xunit;

namespace Tests
{
    public partial class AddinJobs
    {
        const string AddinKey = @"HKEY_CURRENT_USER\SOFTWARE\Brabefen\PAM4Exchange Outlook Addin";

        // A control of the dialog, on its tab brought to the front as the user does.
        static T Control<T>(Form form, string name) where T : Control
        {
            T control = (T)form.Controls.Find(name, true).Single();
            for (Control c = control; c.Parent != null; c = c.Parent)
                if (c is TabPage)
                    ((TabControl)c.Parent).SelectedTab = (TabPage)c;
            return control;
        }

        // A registry setting back as it was before the test (absent when it was).
        static void RestoreSetting(string name, object value)
        {
            if (value != null)
                Registry.SetValue(AddinKey, name, value);
            else
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(AddinKey.Substring(AddinKey.IndexOf('\\') + 1), true))
                    key.DeleteValue(name, false);
        }

        // The options dialog as the user changes it: tick a box, pick a language in the list, OK.
        static void ChangeOptions(Form form, bool showWindow, string language)
        {
            Control<CheckBox>(form, "CheckShowOFTWindow").Checked = showWindow;
            ComboBox languages = Control<ComboBox>(form, "cmb_language");
            languages.DroppedDown = true;
            languages.SelectedValue = language;
            languages.DroppedDown = false;
            Control<Button>(form, "cmdOK").PerformClick();
        }

        // A8: the options show the registry's settings; OK writes the changed ones where Config
        // reads them and the add-in uses them (a changed language is the texts' culture: with
        // no translation shipped, the neutral texts); "Folder settings..." opens the folder list.
        [Fact]
        public void A08_OptionsShowWriteAndUseTheSettings()
        {
            Assert.True(WaitForMode(GlobalStuff.AddinModes.Normal));
            bool showWindow = GlobalStuff.mShowOFTWindow;
            object savedLanguage = Registry.GetValue(AddinKey, "LANGUAGE", null);
            string optionsText = InternTxt.InternationalizeValue("900");
            string shownServer = null, language = null;
            bool foldersShown = false;
            _h.Answer<frmOfflineFolders>(f => { foldersShown = true; Control<Button>(f, "CommandClose").PerformClick(); });
            _h.Answer<frmSettings>(f =>
            {
                shownServer = Control<TextBox>(f, "TextArchiveServer").Text;
                language = (string)Control<ComboBox>(f, "cmb_language").SelectedValue;
                // After this answer, so that the folder dialog it opens is answered in turn.
                f.BeginInvoke((MethodInvoker)delegate
                {
                    Control<Button>(f, "CommandOfflineFolders").PerformClick();
                    ChangeOptions(f, !showWindow, language == "da" ? "sv" : "da");
                });
            });
            _h.Ui(() => _h.Ribbon.Click("btnOptions"));

            Assert.Equal("127.0.0.1:" + _h.Port, shownServer);
            Assert.True(foldersShown);
            string changed = language == "da" ? "sv" : "da";
            Assert.Equal(changed, Registry.GetValue(AddinKey, "LANGUAGE", null));
            Assert.Equal(changed, GlobalStuff.mLanguage);
            Assert.Equal(!showWindow, Config.OfflineBoolKey1("SHOWOFFLINEWINDOW"));
            Assert.Equal(!showWindow, GlobalStuff.mShowOFTWindow);
            Assert.Equal(optionsText, InternTxt.InternationalizeValue("900"));
            Assert.Equal(optionsText, InternTxt.IntText("900", "", ""));
            Assert.True(WaitForMode(GlobalStuff.AddinModes.Normal));

            _h.Answer<frmSettings>(f => ChangeOptions(f, showWindow, language));
            _h.Ui(() => _h.Ribbon.Click("btnOptions"));
            Assert.Equal(language, Registry.GetValue(AddinKey, "LANGUAGE", null));
            Assert.Equal(showWindow, Config.OfflineBoolKey1("SHOWOFFLINEWINDOW"));
            Assert.True(WaitForMode(GlobalStuff.AddinModes.Normal));
            RestoreSetting("LANGUAGE", savedLanguage);
        }

        // A9: the about box shows the status; disabling the add-in for the user hides its
        // archive buttons in every explorer, enabling reconnects and brings them back, and
        // publishing puts the server's form templates into the personal forms list.
        [Fact]
        public void A09_InfoDisablesEnablesAndPublishesTheForms()
        {
            Assert.True(WaitForMode(GlobalStuff.AddinModes.Normal));
            // The administrator's choice that offers publishing (read at the reconnect).
            object savedPublishVisible = Registry.GetValue(AddinKey, "PUBLISHVISIBLE", null);
            Registry.SetValue(AddinKey, "PUBLISHVISIBLE", 1, RegistryValueKind.DWord);
            string status = null;
            _h.Answer<frmAbout>(f =>
            {
                status = Control<Label>(f, "lblConnectInfo").Text;
                Control<Button>(f, "CommandEnable").PerformClick();
            });
            _h.Ui(() => _h.Ribbon.Click("btnInfo"));

            Assert.Contains("Anna Archer", status);
            Assert.True(Config.CheckDisableFlag());
            Assert.False(_h.Ui(() => _h.Ribbon.Visible("grArchive")));
            Assert.False(_h.Ui(() => _h.Ribbon.Enabled("btnSearch")));
            Assert.True(_h.Ui(() => _h.Ribbon.Visible("grInfo")));
            Assert.All(GlobalStuff.CXExplorers, x => Assert.Equal(GlobalStuff.AddinModes.Disabled, x.mAddinModeX));

            _h.Answer<frmAbout>(f => Control<Button>(f, "CommandEnable").PerformClick());
            _h.Ui(() => _h.Ribbon.Click("btnInfo"));
            Assert.False(Config.CheckDisableFlag());
            Assert.True(WaitForMode(GlobalStuff.AddinModes.Normal));
            Assert.True(_h.Ui(() => _h.Ribbon.Visible("grArchive")));
            Assert.True(_h.Ui(() => _h.Ribbon.Enabled("btnSearch")));

            _h.AnswerMessageBox(DialogResult.OK);
            _h.Answer<frmAbout>(f => f.BeginInvoke((MethodInvoker)delegate
            {
                Control<Button>(f, "CommandPublish").PerformClick();
                Control<Button>(f, "cmdOK").PerformClick();
            }));
            _h.Ui(() => _h.Ribbon.Click("btnInfo"));
            RestoreSetting("PUBLISHVISIBLE", savedPublishVisible);

            string[] forms = File.ReadAllLines(Path.Combine(_h.MailDir, "personal-forms.txt"));
            Assert.Contains("PamMessage\tIPM.Note.PamMessage", forms);
            Assert.Contains("PamMessage.Replied\tIPM.Note.PamMessage.Replied", forms);
            Assert.Contains("PamMessage\tIPM.Appointment.PamMessage", forms);
            Assert.Equal(8, forms.Length);
        }
    }
}
