using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MailStore;
using Microsoft.Office.Interop.Outlook;
using Tests.Harness;
using TelveZa;
using TelveZa.Forms;
using Xunit;

namespace Tests
{
    public partial class AddinJobs
    {
        /// <summary>The item's shortcut, archived through the ribbon as A2 does.</summary>
        Item ArchivedShortcutOf(Item item)
        {
            _h.Select(item);
            _h.Ui(() => _h.Ribbon.Click("btnArchive"));
            return _h.Store.Root.FindItem(item.EntryID);
        }

        /// <summary>The versions window (modeless) for the selected shortcut, and its list.</summary>
        ListView ShowVersions(Item shortcut, out FrmVersions form)
        {
            _h.Select(shortcut);
            _h.Ui(() => _h.Ribbon.Click("btnVersions"));
            FrmVersions shown = form = _h.Ui(() => GlobalStuff.frmVer);
            return _h.Ui(() => (ListView)shown.Controls.Find("lvVersions", true)[0]);
        }

        void ClickVersionsButton(FrmVersions form, string name)
        {
            _h.Ui(() => ((Button)form.Controls.Find(name, true)[0]).PerformClick());
        }

        string[] Rows(ListView list)
        {
            return _h.Ui(() => list.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray());
        }

        // A5: the versions window lists the archived item's versions from the server; Display on
        // version 1 downloads it into a read-only window; Create puts the archived message (whole
        // body, not the shortcut's) back into the folder beside the shortcut.
        [Fact]
        public void A05_ListsTheVersionsDisplaysOneAndCreatesAMailFromVersion1()
        {
            Assert.True(WaitForMode(GlobalStuff.AddinModes.Normal));
            string body = "Flights, hotel and the agenda for the trip to Lisbon. " + new string('.', 400);
            Item shortcut = ArchivedShortcutOf(_h.NewItem(_h.Inbox, "IPM.Note", "Lisbon trip", body));
            Assert.NotEqual(body, shortcut.Body);

            FrmVersions form;
            ListView list = ShowVersions(shortcut, out form);
            Assert.Equal(new[] { "1" }, Rows(list));
            Assert.Equal("Lisbon trip", _h.Ui(() => list.Items[0].SubItems[2].Text));
            _h.Ui(() => list.Items[0].Selected = true);

            ClickVersionsButton(form, "cmdDisplay");
            StoreItem shown = LastOpened();
            Assert.Equal(body, _h.Ui(() => shown.Body));
            Assert.Equal("READONLY", _h.Ui(() => XInspector.mSpecialInspectors.Single(x => x.Insp.CurrentItem == shown).InspectorType));
            CloseWindow(shown);

            ClickVersionsButton(form, "cmdCreate");

            // Without restore rights the context menu's replace entry, like the Replace button, does nothing.
            ToolStripItem replace = _h.Ui(() => ((ContextMenuStrip)typeof(FrmVersions).GetField("contextMenu_Chat", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).Items[2]);
            _h.Ui(() => { GlobalStuff.mAddinRights.Restore = false; list.Items[0].Selected = false; list.Items[0].Selected = true; });
            _h.Ui(() => form.BeginInvoke((MethodInvoker)replace.PerformClick));
            frmRestore asked = _h.Ui(() => System.Windows.Forms.Application.OpenForms.OfType<frmRestore>().FirstOrDefault());
            _h.Ui(() => { asked?.Close(); GlobalStuff.mAddinRights.Restore = true; });
            Assert.Null(asked);
            Assert.Same(form, GlobalStuff.frmVer);
            ClickVersionsButton(form, "cmdCancel");

            Item created = _h.Inbox.Items.Single(i => i.Subject == "Lisbon trip" && i.MessageClass == "IPM.Note");
            Assert.Equal(body, created.Body);
            Assert.Null(GlobalStuff.frmVer);
        }

        // A12: an archived task opened from its shortcut, edited, saved and closed becomes version 2
        // on the server with the edited body; the versions window then lists both versions.
        [Fact]
        public void A12_SavingAnEditedArchivedItemMakesVersion2()
        {
            Assert.True(WaitForMode(GlobalStuff.AddinModes.Normal));
            Item shortcut = ArchivedShortcutOf(_h.NewItem(_h.Store.IpmRoot.CreateFolder("Tasks"), "IPM.Task", "Budget review", "Go through the budget."));
            string docId = (string)shortcut.GetNamed("DOCID");
            object window;
            StoreItem opened = OpenShortcut(shortcut, out window);
            CloseWindow(window);
            Assert.Equal("iMsgOPEN", _h.Ui(() => XInspector.mSpecialInspectors.Single(x => x.Insp.CurrentItem == opened).InspectorType));

            // Without the right to create versions a plain save is cancelled: the file stays as it was.
            string file = (string)typeof(StoreItem).GetProperty("SharedFile", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(opened);
            _h.Ui(() =>
            {
                GlobalStuff.mAddinRights.CreateVersion = false;
                opened.Body = "Go through the budget and the forecast.";
                opened.Save();
                GlobalStuff.mAddinRights.CreateVersion = true;
            });
            Assert.DoesNotContain("forecast", MsgFile.Load(file, _h.Inbox).Body);

            _h.Ui(() =>
            {
                opened.Save();
                opened.Close(OlInspectorClose.olSave);
            });

            Assert.True(AddinHarness.WaitUntil(() => _h.ArchivedDocument(docId).Contains("Version Number=\"2\"")), "version 2");
            string document = _h.ArchivedDocument(docId);
            Assert.Contains("<Body>Go through the budget and the forecast.</Body>", document.Substring(document.IndexOf("Version Number=\"2\"")));
            FrmVersions form;
            ListView list = ShowVersions(shortcut, out form);
            Assert.Equal(new[] { "1", "2" }, Rows(list));
            ClickVersionsButton(form, "cmdCancel");
        }
    }
}
