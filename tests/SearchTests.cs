/*
 * Drives the add-in's full-text search window through the harness: items are archived from the
 * ribbon, the window is found among the open forms, and its controls are looked up by name and
 * worked on the UI thread through _h.Ui. A search counts as finished once the search button is
 * enabled again, which the tests poll for. Each test puts back what it changes in finally: the
 * window is closed, the thread culture restored and the server's search type reset.
 */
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
        // A6: the search window lists the one archived item holding the word, with its fields; a
        // From filter that leaves it out lists none; showing the hit downloads its .msg.
        [Fact]
        public void A06_FullTextSearchListsTheArchivedHitAndOpensIt()
        {
            Assert.True(WaitForMode(GlobalStuff.AddinModes.Normal));
            // Only this item holds the search word; the second is there so the single row proves
            // the search picks out the hit.
            Item hit = _h.NewItem(_h.Inbox, "IPM.Note", "Harbour report", "The lighthouse keeper counted the gannets.");
            Item other = _h.NewItem(_h.Inbox, "IPM.Note", "Canteen menu", "Soup and bread on Monday.");
            _h.Select(hit);
            _h.Ui(() => _h.Ribbon.Click("btnArchive"));
            _h.Select(other);
            _h.Ui(() => _h.Ribbon.Click("btnArchive"));

            _h.Ui(() => _h.Ribbon.Click("btnSearch"));
            // Single fails if no search window or more than one is open, so every test must close
            // its window.
            frmFullText form = _h.Ui(() => System.Windows.Forms.Application.OpenForms.OfType<frmFullText>().Single());
            ListView results = (ListView)_h.Ui(() => form.Controls.Find("lvResult", true)[0]);
            Button search = (Button)_h.Ui(() => form.Controls.Find("cmdSearch", true)[0]);
            try
            {
                _h.Ui(() => form.Controls.Find("txtSearch", true)[0].Text = "gannets");
                _h.Ui(() => search.PerformClick());
                // Waits on the enabled button together with a row, so a half-filled list from a
                // search still running is not read.
                Assert.True(AddinHarness.WaitUntil(() => _h.Ui(() => search.Enabled && results.Items.Count > 0)), "hits");
                // Each row becomes its column texts joined by "|"; the trailing "|" after Inbox
                // means the last column is empty.
                string[] row = _h.Ui(() => results.Items.Cast<ListViewItem>().Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))).ToArray());
                Assert.Single(row);
                Assert.StartsWith("Bob Baker|Harbour report|", row[0]);
                Assert.EndsWith("|Inbox|", row[0]);

                // Showing the hit downloads it (GetFile.aspx) and opens it.
                _h.Ui(() => results.Items[0].Selected = true);
                _h.Ui(() => ((Button)form.Controls.Find("cmdShow", true)[0]).PerformClick());
                // The subject is read before the window is closed, and the assert comes after, so
                // the window closes even when the subject is wrong.
                StoreItem shown = LastOpened();
                string subject = _h.Ui(() => shown.Subject);
                CloseWindow(shown);
                Assert.Equal("Harbour report", subject);

                // The search word stays and only the sender filter changes, so zero rows show that
                // the filter itself excludes the hit.
                _h.Ui(() => form.Controls.Find("txtFrom", true)[0].Text = "carol.cook@example.org");
                _h.Ui(() => search.PerformClick());
                // Only the button is awaited here: the expected result is no rows, so waiting for
                // rows would run into the timeout.
                Assert.True(AddinHarness.WaitUntil(() => _h.Ui(() => search.Enabled)), "filtered search done");
                Assert.Equal(0, _h.Ui(() => results.Items.Count));
            }
            finally
            {
                // Closing here lets the next test find exactly one search window.
                _h.Ui(() => form.Close());
            }
        }

        // A6: a search saved with a size row loads again and runs with that row; last week's
        // upper bound holds under a day-first culture, so a mail from this week is left out.
        [Fact]
        public void A06_ASavedSearchWithASizeRowLoadsAndRunsAndLastWeekEndsOnSunday()
        {
            Assert.True(WaitForMode(GlobalStuff.AddinModes.Normal));
            Item hit = _h.NewItem(_h.Inbox, "IPM.Note", "Tide tables", "The puffins came back in April.");
            _h.Select(hit);
            _h.Ui(() => _h.Ribbon.Click("btnArchive"));

            _h.Ui(() => _h.Ribbon.Click("btnSearch"));
            frmFullText form = _h.Ui(() => System.Windows.Forms.Application.OpenForms.OfType<frmFullText>().Single());
            System.Func<string, Control> find = name => form.Controls.Find(name, true)[0];
            ListView results = (ListView)_h.Ui(() => find("lvResult"));
            ListView rows = (ListView)_h.Ui(() => find("listView_Advanced"));
            Button search = (Button)_h.Ui(() => find("cmdSearch"));
            // Field and operation are picked by their Key, not their shown text, so the choice
            // holds in any language; a missing key gives index -1 and clears the box.
            System.Action<string, string> choose = (fieldKey, operationKey) =>
            {
                ComboBox field = (ComboBox)find("cmb_Field");
                field.SelectedIndex = field.Items.Cast<Field>().ToList().FindIndex(f => f.Key == fieldKey);
                ComboBox operation = (ComboBox)find("cmbOperation");
                operation.SelectedIndex = operation.Items.Cast<Field>().ToList().FindIndex(f => f.Key == operationKey);
            };
            string file = System.IO.Path.Combine(_h.Dir, "search.xml");
            // Read on the UI thread because the culture is changed there further down.
            System.Globalization.CultureInfo culture = _h.Ui(() => System.Threading.Thread.CurrentThread.CurrentCulture);
            try
            {
                _h.Ui(() =>
                {
                    // The advanced search opens with its plus sign, on the tab with the rows.
                    typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(find("picBoxAdSearch"), new object[] { System.EventArgs.Empty });
                    // Walks up from the rows list to its tab page and selects it, as the user
                    // would before adding rows.
                    Control page = rows;
                    while (!(page is TabPage))
                        page = page.Parent;
                    ((TabControl)page.Parent).SelectedTab = (TabPage)page;
                    find("txtSearch").Text = "puffins";
                    choose("Message Size", "Less");
                    ((NumericUpDown)find("num_fieldValue")).Value = 1;
                    ComboBox unit = (ComboBox)find("cmb_size");
                    unit.SelectedIndex = unit.Items.IndexOf("MB");
                    ((Button)find("btn_addField")).PerformClick();
                });
                // The file dialog's answer is queued before the click that opens it; saving,
                // clearing and loading make the single row at 655 come from the file.
                _h.AnswerFileDialog(file);
                _h.Ui(() => ((Button)find("saveBtn")).PerformClick());
                _h.Ui(() => rows.Items.Clear());
                _h.AnswerFileDialog(file);
                _h.Ui(() => ((Button)find("loadBtn")).PerformClick());
                Assert.Equal(1, _h.Ui(() => rows.Items.Count));

                _h.Ui(() => search.PerformClick());
                Assert.True(AddinHarness.WaitUntil(() => _h.Ui(() => search.Enabled && results.Items.Count > 0)), "hits");
                // Column 1 holds the subject, as in the row text of the first test.
                Assert.Equal("Tide tables", _h.Ui(() => results.Items.Cast<ListViewItem>().Single().SubItems[1].Text));

                _h.Ui(() =>
                {
                    rows.Items.Clear();
                    // Set on the UI thread, where the search is started; de-DE writes dates
                    // day-first.
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                    // The word from the first search is still in the box; the item was received
                    // this week, so a correct last-week bound lists nothing.
                    choose("Received", "Last week");
                    ((Button)find("btn_addField")).PerformClick();
                    search.PerformClick();
                });
                Assert.True(AddinHarness.WaitUntil(() => _h.Ui(() => search.Enabled)), "last week's search done");
                Assert.Equal(0, _h.Ui(() => results.Items.Count));
            }
            finally
            {
                _h.Ui(() =>
                {
                    // The culture is restored before the window closes, even when an assert above
                    // failed.
                    System.Threading.Thread.CurrentThread.CurrentCulture = culture;
                    form.Close();
                });
            }
        }

        // A6: a server without full-text search (search type -1) gets the warning, no window.
        [Fact]
        public void A06_WithoutServerSearchTheWindowStaysClosed()
        {
            Assert.True(WaitForMode(GlobalStuff.AddinModes.Normal));
            string shown = null;
            // The warning's labels are joined with "|", so the equality at 703 holds only when the
            // warning text is all they show.
            _h.Answer<Nornenia.UI.PamFormEx>(box =>
            {
                shown = string.Join("|", box.Controls.OfType<Label>().Select(l => l.Text));
                box.DialogResult = DialogResult.OK;
            });
            // The server setting is saved and reset in finally, even if the click throws.
            int searchType = GlobalStuff.mAllServerSettings.SearchType;
            try
            {
                _h.Ui(() => GlobalStuff.mAllServerSettings.SearchType = -1);
                _h.Ui(() => _h.Ribbon.Click("btnSearch"));
            }
            finally
            {
                _h.Ui(() => GlobalStuff.mAllServerSettings.SearchType = searchType);
            }
            Assert.Equal(InternTxt.InternationalizeValue("622"), shown);
            Assert.Empty(_h.Ui(() => System.Windows.Forms.Application.OpenForms.OfType<frmFullText>().ToList()));
        }
    }
}
