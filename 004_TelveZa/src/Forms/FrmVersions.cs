/*
 * Shows the stored versions of one archived item in a sortable details list and lets the user open
 * a version, create a new item from it, or restore the item to it. Load builds the six localized
 * columns and their width arrays, then UpdateVersions turns the selected item into item info,
 * fetches the version list and fills the rows; RefreshForm reruns that fetch for another item.
 * Column widths depend on shared fields (header minimums, content minimums, a running natural
 * total and a round-robin cursor), which the column-click handler, UpdateVersions and resizeView
 * all read and update. The button, menu and double-click handlers read the chosen version number
 * from the Tag of the selected row and pass it, with the item's document and location IDs, to the
 * display or restore routines.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Nornenia.UI;


namespace TelveZa.Forms
{
    public partial class FrmVersions : PamFormEx
    {
        #region Definitions

        /// <summary>
        /// Index of the imListVersions entry keyed "transparent.ico". It blanks the arrow on a
        /// header that is no longer sorted.
        /// </summary>
        private const int _transparentIcon = 3;
        #endregion
        /// <summary>
        /// The sorter is created before the Resize and ColumnClick handlers are attached, because
        /// both paths read its SortColumn.
        /// </summary>
        public FrmVersions(object SelectedItem)
        {
            _selectedItem = SelectedItem;
            InitializeComponent();
            lvwColumnSorter = new ListViewColumnSorter();
            lvVersions.Resize += new EventHandler(lvVersions_Resize);
            // Clears the shared GlobalStuff.frmVer reference once this form is disposed.
            Disposed += new EventHandler(FrmVersions_Disposed);
            this.Icon = global::TelveZa.Properties.Resources.versions;
            lvVersions.ColumnClick += new ColumnClickEventHandler(lvVersions_ColumnClick);

        }

        /// <summary>
        /// Points the open form at another item and reloads the rows. The columns and width arrays
        /// built in Load are reused unchanged.
        /// </summary>
        public void RefreshForm(object SelectedItem)
        {
            _selectedItem = SelectedItem;
            UpdateVersions();
        }

        private void lvVersions_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Assigning the sorter makes the list order rows through it. The later lvVersions.Sort
            // call applies the order and data type chosen in this handler.
            lvVersions.ListViewItemSorter = lvwColumnSorter;
            // Determine whether the column is the same as the last column clicked.
            if (e.Column == lvwColumnSorter.SortColumn)
            {
                // Reverse the current sort direction for this column.
                if (lvwColumnSorter.Order == SortOrder.Ascending)
                {
                    // Only one header shows an arrow at a time. sortesIndex remembers which one
                    // has it (-1 means none yet), so that header is blanked before the clicked one
                    // gets its arrow.
                    if (sortesIndex != e.Column && sortesIndex != -1)
                    {
                        lvVersions.Columns[sortesIndex].ImageIndex = _transparentIcon;
                    }

                    // The same column was clicked again, so the order flips, and image 1 (keyed as
                    // the down arrow) marks descending. Text is reset from Tag, which holds the
                    // plain caption.
                    lvwColumnSorter.Order = SortOrder.Descending;
                    lvVersions.Columns[e.Column].Text = lvVersions.Columns[e.Column].Tag.ToString();
                    lvVersions.Columns[e.Column].ImageIndex = 1;
                    sortesIndex = e.Column;
                }
                else
                {
                    if (sortesIndex != e.Column && sortesIndex != -1)
                    {
                        lvVersions.Columns[sortesIndex].ImageIndex = _transparentIcon;
                    }

                    // Image 2, keyed as the up arrow, marks ascending.
                    lvwColumnSorter.Order = SortOrder.Ascending;
                    lvVersions.Columns[e.Column].Text = lvVersions.Columns[e.Column].Tag.ToString();
                    lvVersions.Columns[e.Column].ImageIndex = 2;
                    sortesIndex = e.Column;
                }
            }
            else
            {
                // A different column was clicked. The old sort column uses the old SortColumn
                // index to get its plain caption back and to give up the 20 pixels it was widened
                // by for the arrow. SortColumn is switched only after this.
                lvVersions.Columns[lvwColumnSorter.SortColumn].Text = lvVersions.Columns[lvwColumnSorter.SortColumn].Tag.ToString();
                
                if (lvVersions.Items.Count > 0)
                {
                    // Shrinks only when the natural width (the larger of content and header) is
                    // below header + 20, meaning the arrow room was really added. Example: header
                    // 60, content 70 gives width 70, and the total drops by 20 - 10 = 10.
                    if (((lvVersions.Columns[lvwColumnSorter.SortColumn].Width < columnsMaxWidth[lvwColumnSorter.SortColumn]) ||
                        (lvVersions.Columns[lvwColumnSorter.SortColumn].Width < (columnsMaxHeaderWidth[lvwColumnSorter.SortColumn] + 20))) &&
                        (columnsMaxWidth[lvwColumnSorter.SortColumn] < (columnsMaxHeaderWidth[lvwColumnSorter.SortColumn] + 20)))
                    {
                        if (columnsMaxWidth[lvwColumnSorter.SortColumn] < columnsMaxHeaderWidth[lvwColumnSorter.SortColumn])
                        {
                            lvVersions.Columns[lvwColumnSorter.SortColumn].Width = columnsMaxHeaderWidth[lvwColumnSorter.SortColumn];
                            // Content narrower than the header, so the full 20 pixels come off the
                            // running total.
                            defaultAllColumnsWidth -= 20;
                        }

                        else
                        {
                            lvVersions.Columns[lvwColumnSorter.SortColumn].Width = columnsMaxWidth[lvwColumnSorter.SortColumn];
                            defaultAllColumnsWidth -= (20 - (columnsMaxWidth[lvwColumnSorter.SortColumn] - columnsMaxHeaderWidth[lvwColumnSorter.SortColumn]));
                        }

                        // The natural total has changed, so all columns are fitted again.
                        resizeView();
                    }
                }

                else
                {
                    // With no rows, the one-sixth default width takes the place of the content
                    // width, with the same arithmetic as above.
                    if ((lvVersions.Columns[lvwColumnSorter.SortColumn].Width < defaultCulomnWidth) ||
                        (lvVersions.Columns[lvwColumnSorter.SortColumn].Width < (columnsMaxHeaderWidth[lvwColumnSorter.SortColumn] + 20)))
                    {
                        if (defaultCulomnWidth < (columnsMaxHeaderWidth[lvwColumnSorter.SortColumn] + 20))
                        {
                            if (defaultCulomnWidth < columnsMaxHeaderWidth[lvwColumnSorter.SortColumn])
                            {
                                lvVersions.Columns[lvwColumnSorter.SortColumn].Width = columnsMaxHeaderWidth[lvwColumnSorter.SortColumn];
                                defaultAllColumnsWidth -= 20;
                            }

                            else
                            {
                                lvVersions.Columns[lvwColumnSorter.SortColumn].Width = defaultCulomnWidth;
                                defaultAllColumnsWidth -= (20 - (defaultCulomnWidth - columnsMaxHeaderWidth[lvwColumnSorter.SortColumn]));
                            }

                            resizeView();
                        }
                    }
                }
 
                // Set the column number that is to be sorted; default to ascending.
                lvwColumnSorter.SortColumn = e.Column;
                // A newly chosen column always starts ascending, shown with the up-arrow image 2.
                lvwColumnSorter.Order = SortOrder.Ascending;

                if (sortesIndex != e.Column && sortesIndex != -1)
                {
                    lvVersions.Columns[sortesIndex].ImageIndex = _transparentIcon;
                }

                lvVersions.Columns[e.Column].Text = lvVersions.Columns[e.Column].Tag.ToString();
                lvVersions.Columns[e.Column].ImageIndex = 2;
                sortesIndex = e.Column;
            }

            // Perform the sort with these new sort options.
            switch (e.Column)
            {

                // The data type string is handed to the sorter for the clicked column. The indices
                // follow the order the columns are added in Load: version, from, subject, size,
                // received, created.
                case 0:
                    lvwColumnSorter.ColumnDataType = "Numeric";
                    break;

                case 1:
                case 2:
                     lvwColumnSorter.ColumnDataType = "String";
                    break;
                case 3:
                    lvwColumnSorter.ColumnDataType = "Size";
                   break;
                case 4:
                case 5:
                    lvwColumnSorter.ColumnDataType = "DateTime";
                    break;
            }
            lvVersions.Sort();
            if (lvVersions.Items.Count > 0)
            {
                // Mirror of the shrink step. The clicked column gets header + 20 when its natural
                // width is below that, and the total grows by the same extra, keeping
                // defaultAllColumnsWidth equal to the sum of natural widths. Example: header 60,
                // content 70 gives width 80 and total += 10; content 50 gives total += 20.
                if (((lvVersions.Columns[e.Column].Width < columnsMaxWidth[e.Column]) ||
                   (lvVersions.Columns[e.Column].Width < (columnsMaxHeaderWidth[e.Column] + 20))) &&
                   (columnsMaxWidth[e.Column] < (columnsMaxHeaderWidth[e.Column] + 20)))
                {
                    lvVersions.Columns[e.Column].Width = columnsMaxHeaderWidth[e.Column] + 20;

                    if (columnsMaxWidth[e.Column] < columnsMaxHeaderWidth[e.Column])
                    {
                        defaultAllColumnsWidth += 20;
                    }

                    else
                    {
                        defaultAllColumnsWidth += (20 - (columnsMaxWidth[e.Column] - columnsMaxHeaderWidth[e.Column]));
                    }

                    resizeView();
                }
            }

            else
            {
                // With no rows, the default column width again stands in for the content width.
                if ((lvVersions.Columns[e.Column].Width < defaultCulomnWidth) ||
                     (lvVersions.Columns[e.Column].Width < (columnsMaxHeaderWidth[e.Column] + 20)))
                {
                    if (defaultCulomnWidth < (columnsMaxHeaderWidth[e.Column] + 20))
                    {
                        lvVersions.Columns[e.Column].Width = columnsMaxHeaderWidth[e.Column] + 20;

                        if (defaultCulomnWidth < columnsMaxHeaderWidth[e.Column])
                        {
                            defaultAllColumnsWidth += 20;
                        }

                        else
                        {
                            defaultAllColumnsWidth += (20 - (defaultCulomnWidth - columnsMaxHeaderWidth[e.Column]));
                        }

                        resizeView();
                    }
                }
            }
        }

        private void FrmVersions_Load(object sender, EventArgs e)
        {

            // The action buttons stay off until exactly one row is selected (see
            // lvVersions_SelectedIndexChanged).
            cmdDisplay.Enabled = false;
            cmdReplace.Enabled = false;
            cmdCreate.Enabled = false;
            Text = InternTxt.InternationalizeValue("863");


            // Six columns follow, so each default is one sixth of the list width. For example, 640
            // pixels gives 106 by integer division.
            defaultAllColumnsWidth = lvVersions.Width;
            defaultCulomnWidth = (int)(defaultAllColumnsWidth / 6);

            // Text and Tag both get the localized caption. The sort code rewrites Text from Tag,
            // so Tag must keep the plain caption.
            ColumnHeader _column = new ColumnHeader();

            _column.Name = "version";
            _column.Text = InternTxt.InternationalizeValue("868");
            _column.Tag = InternTxt.InternationalizeValue("868");
            lvVersions.Columns.Add(_column);

            _column = new ColumnHeader();
            _column.Name = "from";
            _column.Text = InternTxt.InternationalizeValue("865");
            _column.Tag = InternTxt.InternationalizeValue("865");
            lvVersions.Columns.Add(_column);

            _column = new ColumnHeader();
            _column.Name = "subject";
            _column.Text = InternTxt.InternationalizeValue("866");
            _column.Tag = InternTxt.InternationalizeValue("866");
            lvVersions.Columns.Add(_column);

            _column = new ColumnHeader();
            _column.Name = "size";
            _column.Text = InternTxt.InternationalizeValue("867");
            _column.Tag = InternTxt.InternationalizeValue("867");
            _column.TextAlign = HorizontalAlignment.Right;
            lvVersions.Columns.Add(_column);

            _column = new ColumnHeader();
            _column.Name = "received";
            _column.Text = InternTxt.InternationalizeValue("876");
            _column.Tag = InternTxt.InternationalizeValue("876");
            lvVersions.Columns.Add(_column);

            _column = new ColumnHeader();
            _column.Name = "created";
            _column.Text = InternTxt.InternationalizeValue("869");
            _column.Tag = InternTxt.InternationalizeValue("869");
            lvVersions.Columns.Add(_column);

            // Both arrays are indexed by column position in UpdateVersions, resizeView and the
            // click handler. They must exist before UpdateVersions runs at the end of Load.
            columnsMaxWidth = new int[lvVersions.Columns.Count];
            columnsMaxHeaderWidth = new int[lvVersions.Columns.Count];

            // Each column is measured by its header alone. That width plus 10 becomes its header
            // minimum, and the column opens at the larger of that minimum and the default.
            // Example: header 70 gives minimum 80, so with a default of 106 the width is 106.
            lvVersions.Columns["version"].AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);
            columnsMaxHeaderWidth[0] = lvVersions.Columns["version"].Width + 10;
            
            if (columnsMaxHeaderWidth[0] > defaultCulomnWidth)
            {
                lvVersions.Columns["version"].Width = columnsMaxHeaderWidth[0];
            }

            else
            {
                lvVersions.Columns["version"].Width = defaultCulomnWidth;
            }

            lvVersions.Columns["from"].AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);
            columnsMaxHeaderWidth[1] = lvVersions.Columns["from"].Width + 10;

            if (columnsMaxHeaderWidth[1] > defaultCulomnWidth)
            {
                lvVersions.Columns["from"].Width = columnsMaxHeaderWidth[1];
            }

            else
            {
                lvVersions.Columns["from"].Width = defaultCulomnWidth;
            }

            lvVersions.Columns["subject"].AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);
            columnsMaxHeaderWidth[2] = lvVersions.Columns["subject"].Width + 10;

            if (columnsMaxHeaderWidth[2] > defaultCulomnWidth)
            {
                lvVersions.Columns["subject"].Width = columnsMaxHeaderWidth[2];
            }

            else
            {
                lvVersions.Columns["subject"].Width = defaultCulomnWidth;
            }

            lvVersions.Columns["size"].AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);
            columnsMaxHeaderWidth[3] = lvVersions.Columns["size"].Width + 10;

            // Same header measure for the size column, which was right-aligned when created.
            if (columnsMaxHeaderWidth[3] > defaultCulomnWidth)
            {
                lvVersions.Columns["size"].Width = columnsMaxHeaderWidth[3];
            }

            else
            {
                lvVersions.Columns["size"].Width = defaultCulomnWidth;
            }

            lvVersions.Columns["received"].AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);
            columnsMaxHeaderWidth[4] = lvVersions.Columns["received"].Width + 10;

            if (columnsMaxHeaderWidth[4] > defaultCulomnWidth)
            {
                lvVersions.Columns["received"].Width = columnsMaxHeaderWidth[4];
            }

            else
            {
                lvVersions.Columns["received"].Width = defaultCulomnWidth;
            }

            lvVersions.Columns["created"].AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);
            columnsMaxHeaderWidth[5] = lvVersions.Columns["created"].Width + 10;

            if (columnsMaxHeaderWidth[5] > defaultCulomnWidth)
            {
                lvVersions.Columns["created"].Width = columnsMaxHeaderWidth[5];
            }

            else
            {
                lvVersions.Columns["created"].Width = defaultCulomnWidth;
            }

            this.cmdCancel.Text = InternTxt.txtClose;
            this.cmdDisplay.Text = InternTxt.InternationalizeValue("860");
            this.cmdCreate.Text = InternTxt.InternationalizeValue("861");
            this.cmdReplace.Text = InternTxt.InternationalizeValue("862");

            Logging.DebugMessage("Get version info for message...", Logging.MsgTypes.msgDebug, "frmVersions.ShowModeless");
            // Rows are filled only now, after the columns and width arrays exist.
            UpdateVersions();
        }

        /// <summary>
        /// Rebuilds the rows for _selectedItem and recomputes every column's width limits. Both
        /// early returns leave the list empty, so there is no row for the right-click handler to
        /// open the menu on, even though the menu is only built at the end.
        /// </summary>
        private void UpdateVersions()
        {
            lvVersions.Items.Clear();

            SelectedItemInfo = null;
            SelectedItemInfo = URLUtils.CreateItemInfo(_selectedItem, null, false);


            // Without item info there are no document and location IDs to query, so the list stays
            // empty and only a warning is logged.
            if (SelectedItemInfo == null)
            {
                Logging.DebugMessage("WARNING - Can not get item info, so can not get document version info neither", Logging.MsgTypes.msgWarning, "frmVersions.ShowModeless");
                return;
            }
            
            // This progress window is optional, which is why later Done calls first check fInfo
            // for null.
            if (GlobalStuff.mAddinRights.DialogVersionInfo)
            {
                fInfo = new frmInfo(InternTxt.txtTitleInformation,
                                                                      InternTxt.txtGetVersionsInfo,
                                                                      global::TelveZa.Properties.Resources.information,
                                                                      global::TelveZa.Properties.Resources.versions);
             }

            // A null list is treated as failure: the progress window is closed before the error
            // box appears.
            List<versionInfo> versions = SOAP.GetVersionsInfoBalanced(SelectedItemInfo.DOCID, SelectedItemInfo.LOCATIONID);

            if (versions == null)
            {
                Logging.DebugMessage("Cannot get desired information!", Logging.MsgTypes.msgWarning, "frmVersions.ShowModeless");
                if (fInfo != null) fInfo.Done();
                MAIN.ShowErrorBox(InternTxt.InternationalizeValue("366"));
                return;
            }

            lvVersions.Items.Clear();

            // loop through all versions
            ListViewItem item;

            foreach (versionInfo version in versions)
            {
                item = new ListViewItem();
                // Dates are shown as short date plus long time. Tag keeps the version number,
                // which the handlers unbox with an (int) cast.
                item.Text = version.Version.ToString();
                item.SubItems.Add(version.From);
                item.SubItems.Add(version.Subject);
                item.SubItems.Add(MAIN.FormatCustomNumber(version.Size, 2));
                item.SubItems.Add(version.Received.ToShortDateString() + " " + version.Received.ToLongTimeString());
                item.SubItems.Add(version.Created.ToShortDateString() + " " + version.Created.ToLongTimeString());
                // Image 0 is the entry keyed "mail.gif".
                item.ImageIndex = 0;
                item.Tag = version.Version;
                lvVersions.Items.Add(item);
                item = null;
            }

            // Create depends here on the default location and an existing selection. Later
            // selection changes set it again in lvVersions_SelectedIndexChanged.
            if (SelectedItemInfo.LOCATIONID == GlobalStuff.mDefaultLocationID && lvVersions.SelectedItems.Count > 0)
            {
                cmdCreate.Enabled = true;
            }
            else
            {
                cmdCreate.Enabled = false;
            }
            
            // The natural total is rebuilt from zero as the sum of the widths set in the loop.
            defaultAllColumnsWidth = 0;
            
           int r = 0;
            for (int i = 0; i < lvVersions.Columns.Count; i++)
            {
                // Content width plus 10 becomes the content minimum. The sort column needs 20
                // extra header room for its arrow. If the header side wins, the width takes it. If
                // the content minimum is above 90, it is capped at 100 while the column keeps its
                // autosized width (autosized 140 stores 100). Otherwise the column widens by 10 to
                // match. Example: header minimum 80 and content 60 give width 80, or 100 if
                // sorted.
                lvVersions.Columns[i].AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
                columnsMaxWidth[i] = lvVersions.Columns[i].Width + 10;

                if (lvwColumnSorter.SortColumn == i)
                {
                    r = 20;
                }

                else
                {
                    r = 0;
                }

                if ((columnsMaxHeaderWidth[i] + r) > columnsMaxWidth[i])
                {
                    lvVersions.Columns[i].Width = columnsMaxHeaderWidth[i] + r;
                }

                else if (columnsMaxWidth[i] > 90)
                {
                    columnsMaxWidth[i] = 100;
                }

                else
                {
                    lvVersions.Columns[i].Width = lvVersions.Columns[i].Width + 10;
                }

                defaultAllColumnsWidth += lvVersions.Columns[i].Width;
            }

            // The progress window closes after the rows and widths are done.
            if (fInfo != null) fInfo.Done();

            // center in form opener
            Left = GlobalStuff.ActiveExplorer.Left + ((GlobalStuff.ActiveExplorer.Width / 2) - (Width / 2));
            // Centers on the active explorer window. Example: explorer Top 50, Height 800, form
            // 393 gives 50 + 400 - 196 = 254. Left is computed the same way.
            Top = GlobalStuff.ActiveExplorer.Top + ((GlobalStuff.ActiveExplorer.Height / 2) - (Height / 2));
            // Fits the freshly computed natural widths to the current list width.
            resizeView();

            // The menu is rebuilt on every refresh. Its three entries reuse the captions of
            // Display, Create and Replace and call the same routines.
            contextMenu_Chat = new ContextMenuStrip();
            contextMenu_Chat.Items.Add(InternTxt.InternationalizeValue("860"), TelveZa.Properties.Resources.display, mnuDisplay_Click);
            contextMenu_Chat.Items.Add(InternTxt.InternationalizeValue("861"), TelveZa.Properties.Resources.versions_img, mnuCopy_Click);
            contextMenu_Chat.Items.Add(InternTxt.InternationalizeValue("862"), TelveZa.Properties.Resources.restore_img, mnuRestore_Click);
            
        }

        /// <summary>
        /// Guarded by a selection check like the Display button.
        /// </summary>
        private void mnuDisplay_Click(object sender, EventArgs e)
        {
            if (lvVersions.SelectedItems.Count > 0)
            {
                DisplayVersion();
            }
        }

        private void mnuRestore_Click(object sender, EventArgs e)
        {
            // The same rights and location check as the Replace button, which shows it.
            if (!cmdReplace.Enabled)
                return;
            // The version is read before Close, and RestoreToVersion afterwards uses only fields,
            // not the list. Any exception is logged and nothing is shown to the user.
            try
            {
                string docID = SelectedItemInfo.DOCID;
                int version = (int)lvVersions.SelectedItems[0].Tag;

                Close();

                RestoreToVersion(version);

            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Error >> " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "FrmVersions.mnuRestore_Click");
            }
        }

        /// <summary>
        /// Same action as the Create button: the first selected row's version becomes a new item.
        /// </summary>
        private void mnuCopy_Click(object sender, EventArgs e)
        {
            string docID = SelectedItemInfo.DOCID;
            int version = (int)lvVersions.SelectedItems[0].Tag;

            CreateMailFromVersion(version);
        }

        private void FrmVersions_Disposed(object sender, EventArgs e)
        {
            GlobalStuff.frmVer = null;
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Reads the first selected row. The button is enabled only while exactly one row is
        /// selected.
        /// </summary>
        private void cmdCreate_Click(object sender, EventArgs e)
        {
            string docID = SelectedItemInfo.DOCID;
            int version = (int)lvVersions.SelectedItems[0].Tag;

            CreateMailFromVersion(version);
        }

        /// <summary>
        /// Picks an archive server for the item's location through the balancer, then calls
        /// RestoreITM with this version. Compared with RestoreToVersion, the third argument is
        /// false instead of the saved delete status, and the last is false instead of true. A
        /// progress window wraps the call.
        /// </summary>
        private void CreateMailFromVersion(int ver)
        {
            Logging.DebugMessage("Version = " + ver, Logging.MsgTypes.msgDebug, "frmVersions.CreateMailFromVersion");


            fInfo = new frmInfo(InternTxt.InText(InternTxt.txtCreatingMailFromVersionX, ver.ToString(), "", "", "", ""), InternTxt.txtPleaseWait, global::TelveZa.Properties.Resources.information, global::TelveZa.Properties.Resources.versions);

            WebConnectionParameters webConParams = GlobalStuff.mBalancer.FindAccessibleArchiveServer(SelectedItemInfo.LOCATIONID);
            MAIN.RestoreITM(SelectedItemInfo, webConParams, false, true, ver, false);
            
            if (fInfo != null) fInfo.Done();

        }

        private void cmdDisplay_Click(object sender, EventArgs e)
        {
            if (lvVersions.SelectedItems.Count > 0)
            {
                DisplayVersion();
            }
        }

        /// <summary>
        /// Callers check that a row is selected first. Passes the item's IDs, subject and the row's
        /// version to g_Outsider.DownloadAndShow.
        /// </summary>
        private void DisplayVersion()
        {
            string docID = SelectedItemInfo.DOCID;
            int ver = (int)lvVersions.SelectedItems[0].Tag;
            Logging.DebugMessage("Version = " + ver, Logging.MsgTypes.msgDebug, "frmVersions.DisplayVersion");

            GlobalStuff.g_Outsider.DownloadAndShow(SelectedItemInfo.DOCID, SelectedItemInfo.LOCATIONID, SelectedItemInfo.Subject, ver, true);
        }

        private void lvVersions_SelectedIndexChanged(object sender, EventArgs e)
        {

            // Display and Create need exactly one selected row. Replace also needs the Restore
            // right and the item's location equal to the default location. Create is not
            // location-checked here, unlike in UpdateVersions.
            if (lvVersions.SelectedItems.Count != 1)
            {
                cmdDisplay.Enabled = false;
                cmdReplace.Enabled = false;
                cmdCreate.Enabled = false;
                return;
            }

            cmdDisplay.Enabled = true;
            cmdCreate.Enabled = true;

            if (GlobalStuff.mAddinRights.Restore)
            {
                if (SelectedItemInfo.LOCATIONID == GlobalStuff.mDefaultLocationID)
                    cmdReplace.Enabled = true;
                else
                    cmdReplace.Enabled = false;
            }
            else
            {
                cmdReplace.Enabled = false;
            }
        }

        /// <summary>
        /// Reads the version, closes the form, then hands over to RestoreToVersion, which asks for
        /// confirmation before restoring.
        /// </summary>
        private void cmdReplace_Click(object sender, EventArgs e)
        {
            string docID = SelectedItemInfo.DOCID;
            int version = (int)lvVersions.SelectedItems[0].Tag;

            Close();
            RestoreToVersion(version);
        }

        private void RestoreToVersion(int ver)
        {
            Logging.DebugMessage("Version = " + ver, Logging.MsgTypes.msgDebug, "frmVersions.RestoreToVersion");
            //now restore the item to the outlook folder

            frmRestore f = new frmRestore(InternTxt.InText(InternTxt.txtDoYouWantToRestoreShortcutToVersionX, ver.ToString(), null, null, null, null));
            f.InitValues();
            // Cancel stops here, before any server lookup or restore call.
            if (f.ShowDialog() == DialogResult.Cancel)
            {
                Logging.DebugMessage("Cancelled", Logging.MsgTypes.msgDebug, "frmVersions.RestoreToVersion");
                return;
            }

            // GlobalStuff.mLastDeleteCheckboxStatus is read only after the confirmation dialog has
            // closed, and is passed as the third RestoreITM argument.
            bool ddl = GlobalStuff.mLastDeleteCheckboxStatus;
            f = null;


            // The progress window is shown only after the user confirms the restore.
            fInfo = new frmInfo(InternTxt.txtRestoringItems, InternTxt.txtPleaseWait, global::TelveZa.Properties.Resources.restore_img, global::TelveZa.Properties.Resources.restore);

            WebConnectionParameters webConParams = GlobalStuff.mBalancer.FindAccessibleArchiveServer(SelectedItemInfo.LOCATIONID);
            MAIN.RestoreITM(SelectedItemInfo, webConParams, ddl, true, ver, true);
            
            if (fInfo != null) fInfo.Done();

        }

        private void lvVersions_DoubleClick(object sender, EventArgs e)
        {
            // Double-click shows the version, the same as the Display button.
            if (lvVersions.SelectedItems.Count > 0)
                DisplayVersion();
        }

        private void lvVersions_Resize(object sender, EventArgs e)
        {
            resizeView();
        }

        /// <summary>
        /// Fits the columns to the list width. If the natural total fits, widths are scaled
        /// proportionally and corrected pixel by pixel. Otherwise every column is reset to its
        /// natural width and the total is recomputed.
        /// </summary>
        private void resizeView()
        {
            int i = 0;
            foreach (ColumnHeader ch in lvVersions.Columns)
            {
                i = i + ch.Width;
            }

            // A zero sum means no columns yet (or all zero width). Returning here avoids dividing
            // by zero below.
            if (i == 0)
            {
                return;
            }           
                 
            int[] vt;
            vt = new int[lvVersions.Columns.Count];
         

             int u = 0;

             if (defaultAllColumnsWidth <= lvVersions.Width)
             {
                 u = 0;
                 for (int k = 0; k < lvVersions.Columns.Count; k++)
                 {
                     // Decimal keeps the ratio's fraction before truncation. Example: list width
                     // 640, current sum 600 and a 100-pixel column give 106.
                     vt[k] = (int)((decimal)lvVersions.Width / i * lvVersions.Columns[k].Width);

                     // A scaled width below the content minimum is raised to it, then to the
                     // header minimum, with 20 extra for the sort column.
                     if (vt[k] < columnsMaxWidth[k])
                     {
                         vt[k] = columnsMaxWidth[k];

                         if (k == lvwColumnSorter.SortColumn)
                         {
                             if (vt[k] < columnsMaxHeaderWidth[k] + 20)
                             {
                                 vt[k] = columnsMaxHeaderWidth[k] + 20;
                             }
                         }

                         else
                         {
                             if (vt[k] < columnsMaxHeaderWidth[k])
                             {
                                 vt[k] = columnsMaxHeaderWidth[k];
                             }
                         }
                     }

                     u = u + vt[k];
                 }

                 // r is the leftover width; 4 pixels are always kept unused. Positive r is spread
                 // out, negative r is taken back below.
                 int r = lvVersions.Width - u - 4;

                 // The surplus is spread one pixel per column, round-robin. actualColumnIndex
                 // persists between calls, so the extra pixels rotate. Example: r = 3 with the
                 // cursor at 5 of 6 columns widens columns 5, 0 and 1 and leaves the cursor at 2.
                 for ( ; r > 0; r--)
                 {
                     vt[actualColumnIndex]++;
                     actualColumnIndex = (actualColumnIndex + 1) % lvVersions.Columns.Count;
                 }

                 // Any excess is taken back one pixel at a time, walking the columns backwards.
                 // Only columns above both of their minimums give up a pixel.
                 // A full round in which no column could give a pixel ends the loop.
                 int untouched = 0;
                 while (r < 0 && untouched < lvVersions.Columns.Count)
                 {
                     actualColumnIndex = (actualColumnIndex + lvVersions.Columns.Count - 1) % lvVersions.Columns.Count;
                     untouched++;

                     if (actualColumnIndex == lvwColumnSorter.SortColumn)
                     {
                         if ((vt[actualColumnIndex] > columnsMaxWidth[actualColumnIndex]) && (vt[actualColumnIndex] > columnsMaxHeaderWidth[actualColumnIndex]))
                         {
                             vt[actualColumnIndex]--;
                             r++;
                             untouched = 0;
                         }
                     }

                     else
                     {
                         if ((vt[actualColumnIndex] > columnsMaxWidth[actualColumnIndex]) && (vt[actualColumnIndex] > columnsMaxHeaderWidth[actualColumnIndex]))
                         {
                             vt[actualColumnIndex]--;
                             r++;
                             untouched = 0;
                         }
                     }
                  }

                 for (int y = 0; y < lvVersions.Columns.Count; y++)
                 {
                     lvVersions.Columns[y].Width = vt[y];
                 }

                 return;
             }

             // The natural total is wider than the list, so columns keep their natural widths and
             // the total is rebuilt from them.
             defaultAllColumnsWidth = 0;
            
             int fgt = 0;
            for (int w = 0; w < lvVersions.Columns.Count; w++)
                {
                    // With rows, the width is the larger of header minimum (+20 if sorted) and
                    // content minimum; a tie goes to content.
                    if (lvVersions.Items.Count != 0)
                    {
                        if (lvwColumnSorter.SortColumn == w)
                        {
                            fgt = 20;
                        }

                        else
                        {
                            fgt = 0;
                        }


                        if ((columnsMaxHeaderWidth[w] + fgt) > columnsMaxWidth[w])
                        {
                            lvVersions.Columns[w].Width = columnsMaxHeaderWidth[w] + fgt;
                        }

                        else
                        {
                            lvVersions.Columns[w].Width = columnsMaxWidth[w];
                        }

                        defaultAllColumnsWidth += lvVersions.Columns[w].Width;
                    }

                    else
                    {
                        // With no rows, the one-sixth default width replaces the content minimum.
                        if (lvwColumnSorter.SortColumn == w)
                        {
                            fgt = 20;
                        }

                        else
                        {
                            fgt = 0;
                        }

                        if ((columnsMaxHeaderWidth[w] + fgt) > defaultCulomnWidth)
                        {
                            lvVersions.Columns[w].Width = columnsMaxHeaderWidth[w] + fgt;
                        }

                        else
                        {
                            lvVersions.Columns[w].Width = defaultCulomnWidth;
                        }

                        defaultAllColumnsWidth += lvVersions.Columns[w].Width;
                    }
                }    
        }

        /// <summary>
        /// Toggles TopMost and swaps the pin image. ischeckPin tracks the current state.
        /// </summary>
        private void CheckPin_Click(object sender, EventArgs e)
        {
            if (!ischeckPin)
            {
                TopMost = true;
                CheckPin.Image = global::TelveZa.Properties.Resources.pin_over;
                ischeckPin = true;
            }

            else
            {
                TopMost = false;
                CheckPin.Image = global::TelveZa.Properties.Resources.pin;
                ischeckPin = false;
            }

            CheckPin.Parent.Select();
        }

        /// <summary>
        /// Popup style gives a raised look while the mouse is over the pin, and leaving restores
        /// the flat look.
        /// </summary>
        private void CheckPin_MouseMove(object sender, MouseEventArgs e)
        {
            CheckPin.FlatAppearance.BorderSize = 0;
            CheckPin.FlatStyle = FlatStyle.Popup;
        }

        private void CheckPin_MouseLeave(object sender, EventArgs e)
        {
            CheckPin.FlatAppearance.BorderSize = 0;
            CheckPin.FlatStyle = FlatStyle.Flat;
        }

        private void lvVersions_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // Hit-test in client coordinates. The menu opens only over a row, at the cursor's
                // screen position.
                ListViewItem node = lvVersions.GetItemAt(e.X, e.Y);

                if (node != null)
                    contextMenu_Chat.Show(MousePosition.X, MousePosition.Y);
            }
        }

        #region private
        // private variables
        private object _selectedItem;
        /// <summary>
        /// Progress window, replaced at the start of each long operation and closed with Done.
        /// </summary>
        private frmInfo fInfo;	//global info form
        #endregion

        #region my stuff
        /// <summary>
        /// Item info for _selectedItem, set by UpdateVersions. Its DOCID, LOCATIONID and Subject
        /// are read by the action handlers.
        /// </summary>
        private itemInfo SelectedItemInfo;
        private ContextMenuStrip contextMenu_Chat;
        /// <summary>
        /// True while the form is TopMost.
        /// </summary>
        private bool ischeckPin = false;
        /// <summary>
        /// Round-robin cursor for spreading pixels in resizeView; it keeps its value between calls.
        /// </summary>
        private int actualColumnIndex = 0;
        /// <summary>
        /// Sum of the columns' natural widths. resizeView compares it with the list width, and the
        /// click handler adjusts it by the arrow allowance.
        /// </summary>
        private int defaultAllColumnsWidth;
        /// <summary>
        /// One sixth of the list width at load, used in place of content width when there are no
        /// rows.
        /// </summary>
        private int defaultCulomnWidth;
        /// <summary>
        /// Index of the header currently showing an arrow; -1 until the first sort.
        /// </summary>
        private int sortesIndex = -1;
        private ListViewColumnSorter lvwColumnSorter;
        /// <summary>
        /// Per column, autosized content width plus 10, capped at 100 when above 90.
        /// </summary>
        private int[] columnsMaxWidth;
        /// <summary>
        /// Per column, header-only autosized width plus 10, fixed at load.
        /// </summary>
        private int[] columnsMaxHeaderWidth;
        #endregion
    }
}
