using System.Linq;
using MailStore;
using Tests.Harness;
using TelveZa;
using Xunit;

namespace Tests
{
    public partial class AddinJobs
    {
        // A2: the selected items become shortcuts in their folder, the server keeps each one's
        // .msg under its DOCID with the chosen retention category, and the ribbon then offers
        // Restore for the shortcut instead of Archive.
        [Fact]
        public void A02_ArchivesTheSelectedItemsAsShortcuts()
        {
            Assert.True(WaitForMode(GlobalStuff.AddinModes.Normal));
            Item mail = _h.NewItem(_h.Inbox, "IPM.Note", "Quarterly figures", "The figures for the third quarter.");
            Item task = _h.NewItem(_h.Store.IpmRoot.CreateFolder("Tasks"), "IPM.Task", "Check the figures", "Before Friday.");
            _h.Ui(() => _h.Ribbon.Select("cmbRetentionCategory", 1));
            string category = _h.Ui(() => _h.Ribbon.Items(_h.Ribbon.Find("cmbRetentionCategory"))[1].Key);

            _h.Select(mail);
            _h.Ui(() => _h.Ribbon.Click("btnArchive"));
            _h.Select(task);
            _h.Ui(() => _h.Ribbon.Click("btnArchive"));

            Item shortcut = _h.Store.Root.FindItem(mail.EntryID);
            Assert.Equal("IPM.Note.PamMessage", shortcut.MessageClass);
            Assert.Equal(32, ((string)shortcut.GetNamed("DOCID")).Length);
            Assert.Equal("IPM.Task.PamMessage", _h.Store.Root.FindItem(task.EntryID).MessageClass);
            string document = _h.ArchivedDocument((string)shortcut.GetNamed("DOCID"));
            Assert.Contains("Quarterly figures", document);
            Assert.Contains("RETCATID=\"" + category + "\"", document);

            _h.Select(shortcut);
            Assert.True(_h.Ui(() => _h.Ribbon.Enabled("btnRestore")));
            Assert.False(_h.Ui(() => _h.Ribbon.Enabled("btnArchive")));
        }
    }
}
