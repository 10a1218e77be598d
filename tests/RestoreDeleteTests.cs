using System.Windows.Forms;
using MailStore;
using TelveZa;
using TelveZa.Forms;
using Xunit;

namespace Tests
{
    public partial class AddinJobs
    {
        // The user ticks (or clears) the dialog's "delete from archive" box and confirms.
        static void Confirm(Form form, bool deleteFromArchive)
        {
            ((CheckBox)form.Controls.Find("chkDeleteFromArchive", true)[0]).Checked = deleteFromArchive;
            ((Button)form.Controls.Find("CommandOk", true)[0]).PerformClick();
        }

        Item Archived(string messageClass, string subject, string body)
        {
            Item item = _h.NewItem(_h.Inbox, messageClass, subject, body);
            _h.Select(item);
            _h.Ui(() => _h.Ribbon.Click("btnArchive"));
            return _h.Store.Root.FindItem(item.EntryID);
        }

        // A3: restoring a shortcut with the box clear brings the original item back in its folder
        // and drops the shortcut; the archive keeps the document.
        [Fact]
        public void A03_RestoreBringsTheItemBackAndKeepsTheArchivedDocument()
        {
            Assert.True(WaitForMode(GlobalStuff.AddinModes.Normal));
            Item shortcut = Archived("IPM.Note", "Ferry timetable", "The ferry leaves at seven.");
            string docId = (string)shortcut.GetNamed("DOCID");

            _h.Select(shortcut);
            _h.Answer<frmRestore>(f => Confirm(f, false));
            _h.Ui(() => _h.Ribbon.Click("btnRestore"));

            Assert.Null(_h.Store.Root.FindItem(shortcut.EntryID));
            Item restored = Assert.Single(_h.Inbox.Items, i => i.Subject == "Ferry timetable");
            Assert.Equal("IPM.Note", restored.MessageClass);
            Assert.Contains("The ferry leaves at seven.", restored.Body);
            Assert.NotNull(_h.ArchivedDocument(docId));
        }

        // A4: deleting a shortcut with the box ticked removes it and its archived document.
        [Fact]
        public void A04_DeleteWithTheBoxTickedRemovesShortcutAndDocument()
        {
            Assert.True(WaitForMode(GlobalStuff.AddinModes.Normal));
            Item shortcut = Archived("IPM.Note", "Old invoice", "Invoice 2231, paid.");
            string docId = (string)shortcut.GetNamed("DOCID");

            bool last = GlobalStuff.mLastDeleteCheckboxStatus;
            try
            {
                _h.Select(shortcut);
                _h.Answer<frmDelete>(f => Confirm(f, true));
                _h.Ui(() => _h.Ribbon.Click("btnDelete"));

                Assert.Null(_h.Store.Root.FindItem(shortcut.EntryID));
                Assert.Null(_h.ArchivedDocument(docId));
                Assert.DoesNotContain(_h.Inbox.Items, i => i.Subject == "Old invoice");
            }
            finally
            {
                // The ticked box is kept for the next dialog: leave it as it was.
                _h.Ui(() => Config.SaveLASTDELETECHECKBOXSTATUS(last));
            }
        }
    }
}
