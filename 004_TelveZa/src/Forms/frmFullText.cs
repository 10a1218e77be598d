/*
 * Runs a search dialog: words for full-text matching, subject, sender and recipient boxes, and a
 * list of field, operation and value rows built on the Advanced tab. FullTextSearch packs the
 * boxes and rows into a filters XML string and hands it to FulltextSearcher.UnifiedSearch through
 * a delegate's BeginInvoke. The callback marshals the result list back to the UI thread, where
 * FillSearchList fills lvResult. Each advanced row keeps the field key in its Tag, the operation
 * key in its second sub item's Tag and, for sizes, a unit/number Field in the value's Tag; saving,
 * loading and searching all read that layout.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Threading;
using Microsoft.Office.Interop.Outlook;
using TelveZa.Properties;
using Nornenia.UI;
using System.Globalization;
using System.Runtime.Remoting.Messaging;
using Exception = System.Exception;
namespace TelveZa.Forms
{
    public partial class frmFullText : PamFormEx
    {
        /// <summary>
        /// Signature of FulltextSearcher.UnifiedSearch, so BeginFulltextSearch can call it through
        /// BeginInvoke. The ref resultText reaches the caller only through EndInvoke in
        /// EndFulltextSearch, not through the variable passed to BeginInvoke.
        /// </summary>
        public delegate List<searchResultInfo> DelegateFulltextSearch(int MBXID, string query, string AdditionalSearchParams, long resCount, int locid, ref string resultText);
        /// <summary>
        /// Signature FullTextSearchCompleted uses to call itself again on the UI thread when the
        /// search callback arrives on a worker thread.
        /// </summary>
        public delegate void DelegateFulltextSearchCompleted(List<searchResultInfo> resInfos, string resultText);
        /// <summary>
        /// Index of the image keyed transparent.ico in imgListResult; a column that loses its sort
        /// arrow gets this image in place of the arrow.
        /// </summary>
        const int _transparentIcon = 4;
        /// <summary>
        /// True while the pin button has made the form TopMost; CheckPin_Click flips it together
        /// with the button image.
        /// </summary>
        private bool ischeckPin;
        /// <summary>
        /// Invariant MM/dd/yyyy layout for the dates GetPropertyValue sends to the server, and for
        /// parsing a date back in the Last week case. It is always paired with
        /// DateTimeFormatInfo.InvariantInfo, so the slashes and order do not depend on the user's
        /// culture.
        /// </summary>
        private string dateXMLPattern = "MM/dd/yyyy";
        /// <summary>
        /// Short-date format of the current culture, used for the date text shown in the advanced
        /// rows and parsed back by GetDateTimeValue. Both sides must use the same format, or stored
        /// rows fail to parse and send an empty value.
        /// </summary>
        private string dateFormat = "d";
        /// <summary>
        /// Rotating column cursor for resizeView: spare pixels are handed out from this column
        /// onward, and the position survives between calls so repeated resizes do not always widen
        /// the same column.
        /// </summary>
        private int actualColumnIndex;
        /// <summary>
        /// Runs the actual query; its UnifiedSearch is invoked asynchronously by
        /// BeginFulltextSearch.
        /// </summary>
        private FulltextSearcher _searcher;
        /// <summary>
        /// Total column width the result list is meant to hold. Set from the list width in
        /// InternationalizeFormFulltext, reset to 0 after results are filled, and moved by up to 20
        /// px in the column-click code when a sort arrow widens or narrows a column. resizeView
        /// compares it with the list width to pick scaling or fixed widths.
        /// </summary>
        private int defaultAllColumnsWidth;
        /// <summary>
        /// Width a text column gets when its header is narrower; computed once from the space left
        /// after the 85 px rank column, split over the other eight columns.
        /// </summary>
        private int defaultCulomnWidth;
        private ListViewColumnSorter lvwColumnSorter;
        /// <summary>
        /// Per-column minimum content widths, indexed in the column order created in
        /// frmFullText_Load; resizeView and the column-click code treat it as a lower bound.
        /// </summary>
        private int[] columnsMaxWidth;
        /// <summary>
        /// Per-column minimum widths from each header's fitted text plus padding, same indexing;
        /// the sorted column adds 20 px to this for its arrow.
        /// </summary>
        private int[] columnsMaxHeaderWidth;
        /// <summary>
        /// Context menu for the advanced list with one delete entry; built in frmFullText_Load.
        /// </summary>
        private ContextMenuStrip contextMenu_Chat;
        /// <summary>
        /// Maps each advanced-field key to the field name written into the filter XML.
        /// FullTextSearch looks up the row Tag here, so a key missing from this list makes
        /// IndexOfKey return -1 and GetByIndex throw, which ends the search build in its catch
        /// block.
        /// </summary>
        private SortedList properties;
        /// <summary>
        /// Progress window shown during a search when the user's rights allow it; closed through
        /// Done on completion, in KillHim and when the form is disposed.
        /// </summary>
        private frmInfo _fInfo;

        /// <summary>
        /// The keys added to properties must match the Field keys built in frmFullText_Load,
        /// because advanced rows carry those keys in their Tag and FullTextSearch translates them
        /// through this list.
        /// </summary>
        public frmFullText()
        {
            InitializeComponent();
            lvwColumnSorter = new ListViewColumnSorter();
            this.Icon = Resources.search;
            properties = new SortedList();
            properties.Add("Received", "RECEIVED");
            properties.Add("Parent Folder", "PARENTFOLDER");
            properties.Add("Message Class", "MESSAGECLASS");
            properties.Add("Message Size", "MESSAGE_SIZE");
            properties.Add("Creation Date", "CREATIONDATE");
            _searcher = new FulltextSearcher();
        }

        /// <summary>
        /// Runs once the form is disposed: closes any open progress window and clears the global
        /// reference that points at this form.
        /// </summary>
        private void frmFullText_Disposed(Object sender, EventArgs e)
        {
            if (_fInfo != null)
                _fInfo.Done();

            GlobalStuff.fulltxtFom = null;
        }

        /// <summary>
        /// Closes the form on request from other code: the progress window, if any, is closed
        /// first, then the form itself.
        /// </summary>
        public void KillHim()
        {
            Logging.DebugMessage("Killing form", Logging.MsgTypes.msgDebug, "frmFullText.KillHim");
            if (_fInfo != null)
                _fInfo.Done();

            this.Close();
        }

        /// <summary>
        /// Sets up the field list, the nine result columns, localized texts and the advanced panel.
        /// Errors are logged and the form stays open with whatever had been set before the failure.
        /// </summary>
        private void frmFullText_Load(object sender, EventArgs e)
        {
            try
            {
                // The first value of each Field is the key that SetAdvancedFields and the
                // properties lookup switch on; the second is the localized caption the combo shows
                // through DisplayMember.
                List<Field> fields = new List<Field>();
                fields.Add(new Field("Received", InternTxt.InternationalizeValue("950")));
                fields.Add(new Field("Parent Folder", InternTxt.InternationalizeValue("951")));
                fields.Add(new Field("Message Class", InternTxt.InternationalizeValue("952")));
                fields.Add(new Field("Message Size", InternTxt.InternationalizeValue("953")));
                fields.Add(new Field("Creation Date", InternTxt.InternationalizeValue("955")));
                cmb_Field.DataSource = fields;
                cmb_Field.ValueMember = "key";
                cmb_Field.DisplayMember = "val";
                // The order of these columns fixes the sub item order in FillSearchList, the rank
                // index 2 in lvResult_DrawSubItem, the type mapping in lvVersions_ColumnClick and
                // the width array indexes. Tag keeps the plain header text so the sort code can
                // restore the caption.
                ColumnHeader senderColumn = new ColumnHeader();
                senderColumn.Name = "sender";
                senderColumn.Text = InternTxt.InternationalizeValue("865");
                senderColumn.Tag = InternTxt.InternationalizeValue("865");
                lvResult.Columns.Add(senderColumn);
                senderColumn = new ColumnHeader();
                senderColumn.Name = "subject";
                senderColumn.Text = InternTxt.InternationalizeValue("866");
                senderColumn.Tag = InternTxt.InternationalizeValue("866");
                lvResult.Columns.Add(senderColumn);
                senderColumn = new ColumnHeader();
                senderColumn.Name = "rank";
                senderColumn.Text = InternTxt.InternationalizeValue("872");
                senderColumn.Tag = InternTxt.InternationalizeValue("872");
                lvResult.Columns.Add(senderColumn);
                senderColumn = new ColumnHeader();
                senderColumn.Name = "size";
                senderColumn.Text = InternTxt.InternationalizeValue("867");
                senderColumn.Tag = InternTxt.InternationalizeValue("867");
                lvResult.Columns.Add(senderColumn);
                senderColumn = new ColumnHeader();
                senderColumn.Name = "version";
                senderColumn.Text = InternTxt.InternationalizeValue("868");
                senderColumn.Tag = InternTxt.InternationalizeValue("868");
                lvResult.Columns.Add(senderColumn);
                senderColumn = new ColumnHeader();
                senderColumn.Name = "received";
                senderColumn.Text = InternTxt.InternationalizeValue("876");
                senderColumn.Tag = InternTxt.InternationalizeValue("876");
                lvResult.Columns.Add(senderColumn);
                senderColumn = new ColumnHeader();
                senderColumn.Name = "created";
                senderColumn.Text = InternTxt.InternationalizeValue("869");
                senderColumn.Tag = InternTxt.InternationalizeValue("869");
                lvResult.Columns.Add(senderColumn);
                senderColumn = new ColumnHeader();
                senderColumn.Name = "parentFolder";
                senderColumn.Text = InternTxt.InternationalizeValue("877");
                senderColumn.Tag = InternTxt.InternationalizeValue("877");
                lvResult.Columns.Add(senderColumn);
                senderColumn = new ColumnHeader();
                senderColumn.Name = "attachmentName";
                senderColumn.Text = InternTxt.InternationalizeValue("879");
                senderColumn.Tag = InternTxt.InternationalizeValue("879");
                lvResult.Columns.Add(senderColumn);
                LabelCount.Text = "";
                // Both width arrays are sized only after all nine columns exist, because
                // InternationalizeFormFulltext writes one entry per column, indexes 0 to 8.
                columnsMaxWidth = new int[lvResult.Columns.Count];
                columnsMaxHeaderWidth = new int[lvResult.Columns.Count];
                InternationalizeFormFulltext();
                // Show stays disabled until exactly one result row is selected.
                this.cmdShow.Enabled = false;
                contextMenu_Chat = new ContextMenuStrip();
                contextMenu_Chat.Items.Add(InternTxt.InternationalizeValue("616"), Resources.delete_selected, ctxDelete_Click);
                // cmb_Field_SelectedIndexChanged, which calls SetAdvancedFields, is what fills
                // cmbOperation and picks the value control for the selected field.
                cmb_Field.SelectedIndex = 0;
                dtpicker_fieldValue.Value = DateTime.Now;
                splitter1.SplitPosition = 0;
                splitter1.Height = 1;

                // Advanced search is hidden entirely when the server's SearchType is 1, or 0 while
                // IsServerVersionHigher43 is false; the same test guards the toggles in
                // txt_Advanced_KeyDown and picBoxAdSearch_Click. This branch repeats the collapse
                // steps of ResizeAdvancedTabs without touching isAdvanced.
                if (GlobalStuff.mAllServerSettings != null && (GlobalStuff.mAllServerSettings.SearchType == 1 || (GlobalStuff.mAllServerSettings.SearchType == 0 && GlobalStuff.IsServerVersionHigher43 == false)))
                {
                    this.gbAdvancedSearch.Visible = false;
                    this.txt_Advanced.Visible = false;
                    advancedHeight = tabControl.Height;
                    tabControl.Visible = false;
                    this.panel3.MinimumSize = new Size(0, 20);
                    // MinimumSize is lowered first; with the 180 px minimum still in place panel3
                    // could not shrink by the tab height plus 5.
                    this.panel3.Height -= advancedHeight + 5;
                    this.splitter1.Visible = false;
                }
                else
                {
                    // isAdvanced starts true, so this first call collapses the advanced tabs; the
                    // user expands them with the plus image or the Space key.
                    ResizeAdvancedTabs();
                    // The Value column takes whatever the Field and Operation columns leave, less
                    // 20 px.
                    listView_Advanced.Columns[2].Width = listView_Advanced.Width - (listView_Advanced.Columns[0].Width + listView_Advanced.Columns[1].Width) - 20;
                }
                txtSearch.Select();
                // Column clicks on the result list go to lvVersions_ColumnClick, which sorts and
                // adjusts widths.
                lvResult.ColumnClick += new ColumnClickEventHandler(this.lvVersions_ColumnClick);
                this.Disposed += new EventHandler(frmFullText_Disposed);

                // Centres the form over the active explorer window; for example an explorer at
                // Left 100 with Width 1200 and a form 717 px wide gives Left = 100 + 600 - 358 =
                // 342.
                this.Left = GlobalStuff.ActiveExplorer.Left + GlobalStuff.ActiveExplorer.Width / 2 - this.Width / 2;
                this.Top = GlobalStuff.ActiveExplorer.Top + GlobalStuff.ActiveExplorer.Height / 2 - this.Height / 2;

                // Spreads the spare row width once, now that InternationalizeFormFulltext has
                // resized the label panels.
                RefreshFields();

                Logging.DebugMessage("Search type >> " + GlobalStuff.mAllServerSettings.SearchType.ToString() + "    Use advanced serch: " + GlobalStuff.IsServerVersionHigher43.ToString(), Logging.MsgTypes.msgDebug, "frmFullText.frmFullText_Load");
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Exception >> " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "frmFullText.frmFullText_Load");
            }
        }

        /// <summary>
        /// Refills cmbOperation with the operations that fit the selected field and shows one value
        /// control: a text box for folder and class, the date picker for dates, or the number box
        /// with unit combo for sizes. The operation keys chosen here are the strings
        /// GetPropertyValue and FullTextSearch switch on.
        /// </summary>
        private void SetAdvancedFields()
        {
            try
            {
                // The data source must be dropped before Items can be edited, because WinForms
                // rejects changes to Items while a data source is bound; the text-field branch
                // binds a list while the others add items directly.
                cmbOperation.DataSource = null;
                if (cmbOperation.DataSource == null)
                {
                    cmbOperation.Items.Clear();
                }

                switch (((Field)cmb_Field.SelectedItem).Key)
                {
                    case "Parent Folder":
                    case "Message Class":
                        List<Field> operations = new List<Field>();
                        operations.Add(new Field("Is", InternTxt.InternationalizeValue("964")));
                        operations.Add(new Field("Contains", InternTxt.InternationalizeValue("965")));
                        operations.Add(new Field("Doesn't contain", InternTxt.InternationalizeValue("966")));
                        cmbOperation.DataSource = operations;
                        cmbOperation.ValueMember = "key";
                        cmbOperation.DisplayMember = "val";
                        txt_fieldValue.Visible = true;
                        txt_fieldValue.Enabled = true;
                        num_fieldValue.Visible = false;
                        cmb_size.Visible = false;
                        dtpicker_fieldValue.Visible = false;
                        break;
                    case "Received":
                    case "Creation Date":
                        cmbOperation.Items.Add(new Field("On", InternTxt.InternationalizeValue("957")));
                        cmbOperation.Items.Add(new Field("On or after", InternTxt.InternationalizeValue("958")));
                        cmbOperation.Items.Add(new Field("On or before", InternTxt.InternationalizeValue("959")));
                        cmbOperation.Items.Add(new Field("Today", InternTxt.InternationalizeValue("960")));
                        cmbOperation.Items.Add(new Field("Yesterday", InternTxt.InternationalizeValue("961")));
                        cmbOperation.Items.Add(new Field("This week", InternTxt.InternationalizeValue("962")));
                        cmbOperation.Items.Add(new Field("Last week", InternTxt.InternationalizeValue("963")));
                        cmbOperation.ValueMember = "key";
                        cmbOperation.DisplayMember = "val";
                        txt_fieldValue.Visible = false;
                        num_fieldValue.Visible = false;
                        cmb_size.Visible = false;
                        dtpicker_fieldValue.Visible = true;
                        break;
                    case "Message Size":
                    case "Archive Size":
                    case "Document Version":
                        cmbOperation.Items.Add(new Field("Equal", InternTxt.InternationalizeValue("967")));
                        cmbOperation.Items.Add(new Field("Greater", InternTxt.InternationalizeValue("968")));
                        cmbOperation.Items.Add(new Field("Less", InternTxt.InternationalizeValue("969")));
                        cmbOperation.ValueMember = "key";
                        cmbOperation.DisplayMember = "val";
                        txt_fieldValue.Visible = false;
                        num_fieldValue.Visible = true;
                        cmb_size.Visible = true;
                        // Each size row starts at KB, the first entry of cmb_size.
                        cmb_size.SelectedIndex = 0;
                        dtpicker_fieldValue.Visible = false;
                        if (((Field)cmb_Field.SelectedItem).Key == "Document Version")
                        {
                            cmb_size.Enabled = false;
                        }
                        break;
                }

                // Selecting the first operation raises cmbOperation_SelectedIndexChanged when the
                // index changes, which enables or disables the value controls for that operation.
                if (cmbOperation.Items.Count > 0)
                {
                    cmbOperation.SelectedIndex = 0;
                }
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Exception >> " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "frmFullText.SetAdvancedFields");
            }
        }

        /// <summary>
        /// Shares the gap between the value panel and the Add button equally among the field combo,
        /// the operation combo and the value panel; they dock left in that row, so growing one
        /// pushes the next right. Example: Add at 595 and panel5 ending at 559 give c = 12, each
        /// grows 12 px and the gap closes. Integer division can leave up to 2 px; a negative gap
        /// shrinks all three the same way.
        /// </summary>
        private void RefreshFields()
        {
            int c = (btn_addField.Left - this.panel5.Right) / 3;
            this.cmb_Field.Width += c;
            this.cmbOperation.Width += c;
            this.panel5.Width += c;
            // The search box stretches to 10 px short of its panel's right edge.
            this.txtSearch.Width = this.panel8.Right - txtSearch.Left - 10;
        }

        /// <summary>
        /// Applies localized texts and sizes everything that depends on text width: result columns,
        /// the search box after its label, the three text boxes of the Options tab and the label
        /// panels of the Advanced tab. Errors are only logged.
        /// </summary>
        private void InternationalizeFormFulltext()
        {
            try
            {
                defaultAllColumnsWidth = this.lvResult.Width - 20;
                // 85 px is reserved for the rank column and the rest split over the other eight;
                // with the designer list width of 699 this gives (679 - 85) / 8 = 74 px per
                // column.
                defaultCulomnWidth = (defaultAllColumnsWidth - 85) / 8;

                this.Text = InternTxt.InternationalizeValue("602");

                // Fit the column to its header, keep that width plus 10 as its header minimum,
                // then use the wider of that minimum and the default width; the same steps repeat
                // for each text column below.
                this.lvResult.Columns["sender"].AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);
                columnsMaxHeaderWidth[0] = this.lvResult.Columns["sender"].Width + 10;
                if (columnsMaxHeaderWidth[0] > defaultCulomnWidth)
                {
                    this.lvResult.Columns["sender"].Width = columnsMaxHeaderWidth[0];
                }
                else
                {
                    this.lvResult.Columns["sender"].Width = defaultCulomnWidth;
                }

                this.lvResult.Columns["subject"].AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);
                columnsMaxHeaderWidth[1] = this.lvResult.Columns["subject"].Width + 10;
                if (columnsMaxHeaderWidth[1] > defaultCulomnWidth)
                {
                    this.lvResult.Columns["subject"].Width = columnsMaxHeaderWidth[1];
                }
                else
                {
                    this.lvResult.Columns["subject"].Width = defaultCulomnWidth;
                }

                // Rank gets a fixed 85 px, the amount set aside above; the five stars are drawn in
                // this cell.
                columnsMaxHeaderWidth[2] = 85;
                this.lvResult.Columns["rank"].TextAlign = HorizontalAlignment.Center;
                this.lvResult.Columns["rank"].Width = columnsMaxHeaderWidth[2];

                this.lvResult.Columns["size"].AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);
                columnsMaxHeaderWidth[3] = this.lvResult.Columns["size"].Width + 10;
                this.lvResult.Columns["size"].TextAlign = HorizontalAlignment.Right;
                if (columnsMaxHeaderWidth[3] > defaultCulomnWidth)
                {
                    this.lvResult.Columns["size"].Width = columnsMaxHeaderWidth[3];
                }
                else
                {
                    this.lvResult.Columns["size"].Width = defaultCulomnWidth;
                }

                this.lvResult.Columns["version"].AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);
                columnsMaxHeaderWidth[4] = this.lvResult.Columns["version"].Width + 10;
                this.lvResult.Columns["version"].TextAlign = HorizontalAlignment.Center;
                if (columnsMaxHeaderWidth[4] > defaultCulomnWidth)
                {
                    this.lvResult.Columns["version"].Width = columnsMaxHeaderWidth[4];
                }
                else
                {
                    this.lvResult.Columns["version"].Width = defaultCulomnWidth;
                }

                // Received and created columns use a fixed 110 px regardless of header text.
                columnsMaxHeaderWidth[5] = 110;
                this.lvResult.Columns["received"].TextAlign = HorizontalAlignment.Right;
                this.lvResult.Columns["received"].Width = columnsMaxHeaderWidth[5];
                columnsMaxHeaderWidth[6] = 110;
                this.lvResult.Columns["created"].TextAlign = HorizontalAlignment.Right;
                this.lvResult.Columns["created"].Width = columnsMaxHeaderWidth[6];
                this.lvResult.Columns["parentFolder"].AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);
                columnsMaxHeaderWidth[7] = this.lvResult.Columns["parentFolder"].Width + 10;
                if (columnsMaxHeaderWidth[7] > defaultCulomnWidth)
                {
                    this.lvResult.Columns["parentFolder"].Width = columnsMaxHeaderWidth[7];
                }
                else
                {
                    this.lvResult.Columns["parentFolder"].Width = defaultCulomnWidth;
                }

                this.lvResult.Columns["attachmentName"].AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);
                columnsMaxHeaderWidth[8] = this.lvResult.Columns["attachmentName"].Width + 10;
                if (columnsMaxHeaderWidth[8] > defaultCulomnWidth)
                {
                    this.lvResult.Columns["attachmentName"].Width = columnsMaxHeaderWidth[8];
                }
                else
                {
                    this.lvResult.Columns["attachmentName"].Width = defaultCulomnWidth;
                }

                this.lblSearchResults.Text = InternTxt.InternationalizeValue("604");
                this.cmdSearch.Text = InternTxt.InternationalizeValue("605");
                this.ClearBtn.Text = InternTxt.InternationalizeValue("159");
                this.cmdShow.Text = InternTxt.InternationalizeValue("860");
                this.cmdCancel.Text = InternTxt.txtClose;

                // The localized label is measured so the search box starts just after it while
                // keeping its right edge: the new width is the old Right minus the new Left,
                // computed before Left moves.
                Graphics gr = Graphics.FromHwnd(this.Handle);
                int labelW = ((int)gr.MeasureString(InternTxt.InternationalizeValue("601"), label9.Font).Width) + 5;
                int txtW = txtSearch.Right - labelW;
                label9.Text = InternTxt.InternationalizeValue("601");
                txtSearch.Left = labelW;
                txtSearch.Width = txtW;

                this.saveBtn.Text = InternTxt.InternationalizeValue("158");
                this.loadBtn.Text = InternTxt.InternationalizeValue("157");

                tabControl.TabPages[0].Text = InternTxt.InternationalizeValue("900");

                tabControl.TabPages[1].Text = InternTxt.InternationalizeValue("611");

                // The three Options labels share one left edge for their boxes, taken from the
                // widest of the three measured texts.
                int titleMaxW = ((int)gr.MeasureString(InternTxt.InternationalizeValue("866"), label5.Font).Width);
                if (titleMaxW < ((int)gr.MeasureString(InternTxt.InternationalizeValue("865"), label6.Font).Width))
                {
                    titleMaxW = ((int)gr.MeasureString(InternTxt.InternationalizeValue("865"), label6.Font).Width);
                }

                if (titleMaxW < ((int)gr.MeasureString(InternTxt.InternationalizeValue("612"), label7.Font).Width))
                {
                    titleMaxW = ((int)gr.MeasureString(InternTxt.InternationalizeValue("612"), label7.Font).Width);
                }

                label5.Text = InternTxt.InternationalizeValue("866");
                label6.Text = InternTxt.InternationalizeValue("865");
                label7.Text = InternTxt.InternationalizeValue("612");

                // Boxes start 5 px after the widest label and keep their right edges.
                labelW = (label5.Left + titleMaxW) + 5;
                txtW = txtSubject.Right - labelW;
                txtSubject.Left = labelW;
                txtSubject.Width = txtW;
                txtSendTo.Left = labelW;
                txtSendTo.Width = txtW;
                txtFrom.Left = labelW;
                txtFrom.Width = txtW;

                label10.Text = InternTxt.InternationalizeValue("613") + ":";
                // Each label panel is sized from its text plus 5 px; the colon is appended to the
                // shown text.
                panel9.Width = ((int)gr.MeasureString(InternTxt.InternationalizeValue("613"), label10.Font).Width) + 5;

                label11.Text = InternTxt.InternationalizeValue("614") + ":";
                panel10.Width = ((int)gr.MeasureString(InternTxt.InternationalizeValue("614"), label11.Font).Width) + 5;

                label12.Text = InternTxt.InternationalizeValue("615") + ":";
                panel11.Width = ((int)gr.MeasureString(InternTxt.InternationalizeValue("615"), label12.Font).Width) + 5;

                listView_Advanced.Columns[0].Text = InternTxt.InternationalizeValue("613");
                listView_Advanced.Columns[1].Text = InternTxt.InternationalizeValue("614");
                listView_Advanced.Columns[2].Text = InternTxt.InternationalizeValue("615");

                btn_addField.Text = InternTxt.InternationalizeValue("156");

                txt_Advanced.Text = " " + InternTxt.InternationalizeValue("610");
                // The read-only box that acts as the Advanced Search caption is sized to its text.
                txt_Advanced.Width = (int)gr.MeasureString(InternTxt.InternationalizeValue("610"), txt_Advanced.Font).Width;
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Exception >> " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "frmFullText.InternationalizeFormFulltext");
            }
        }

        private void lvVersions_SelectedIndexChanged(Object sender, EventArgs e)
        {
            if (this.lvResult.SelectedItems.Count == 1)
            {
                this.cmdShow.Enabled = true;
            }
            else
            {
                this.cmdShow.Enabled = false;
            }
        }

        private void txtSearch_TextChanged(Object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Lower byte bound for a size shown with two decimals in a unit: half of the last shown
        /// digit is subtracted before scaling and the result is rounded, halves to even. Example:
        /// 1.50 KB gives 1.495 × 1024 = 1530.88, rounded to 1531. A unit other than KB, MB or GB
        /// leaves the multiplier at 1.
        /// </summary>
        private string GetMessageSizeFromValue(decimal value, string size)
        {
            int i = 1;
            switch (size)
            {
                case "KB":
                    i = 1024;
                    break;
                case "MB":
                    i = 1024 * 1024;
                    break;
                case "GB":
                    i = 1024 * 1024 * 1024;
                    break;
            }

            return Math.Round((value - 0.005M) * i, 0).ToString();
        }

        /// <summary>
        /// Upper bound partner of GetMessageSizeFromValue: half a digit is added, the value scaled,
        /// one byte subtracted and the result rounded. Example: 1.50 KB gives 1.505 × 1024 - 1 =
        /// 1540.12, rounded to 1540, so Equal 1.50 KB asks for 1531 to 1540 bytes.
        /// </summary>
        private string GetMessageSizeToValue(decimal value, string size)
        {
            int i = 1;
            switch (size)
            {
                case "KB":
                    i = 1024;
                    break;
                case "MB":
                    i = 1024 * 1024;
                    break;
                case "GB":
                    i = 1024 * 1024 * 1024;
                    break;
            }
            return Math.Round((value + 0.005M) * i - 1, 0).ToString();
        }

        /// <summary>
        /// Builds the filter XML and starts the asynchronous search; it returns at once and
        /// FullTextSearchCompleted finishes the work. The document is a filters element with one
        /// filter element per condition, each with fieldname, value and operation attributes:
        /// advanced rows first, then subject, each sender and each recipient.
        /// </summary>
        private void FullTextSearch()
        {
            try
            {
                // Search stays disabled until FullTextSearchCompleted enables it again, so the
                // button cannot start another search meanwhile.
                cmdSearch.Enabled = false;
                cmdShow.Enabled = false;
                if (GlobalStuff.mAddinRights.DialogSearchResult)
                {
                    _fInfo = new frmInfo(InternTxt.txtTitleInformation, InternTxt.txtGetFulltextResults, Resources.searching, Resources.search);
                }

                string query = txtSearch.Text;
                string resultText = "";
                // Old results and count are cleared before the query so they do not show while the
                // search runs.
                lvResult.Items.Clear();
                LabelCount.Text = ("0 " + InternTxt.txtMessages);
                XmlDocument xmlAdditionalSearchParams = new XmlDocument();

                XmlElement filters = xmlAdditionalSearchParams.CreateElement("filters");
                xmlAdditionalSearchParams.AppendChild(filters);

                foreach (ListViewItem item in listView_Advanced.Items)
                {
                    XmlElement filter = xmlAdditionalSearchParams.CreateElement("filter");
                    // The row Tag is the field key, for example Message Size, mapped through
                    // properties to MESSAGE_SIZE; the operation key becomes the upper-case
                    // operation attribute, for example Greater to GREATER.
                    string field = properties.GetByIndex(properties.IndexOfKey(item.Tag)).ToString();
                    string operation = item.SubItems[1].Tag.ToString();
                    string operationForXml = operation.ToUpperInvariant();
                    string value = "";
                    bool add = false;
                    // Only rows with a value have three sub items; rows for Today, Yesterday, This
                    // week and Last week have two and reach GetPropertyValue with an empty value.
                    if (item.SubItems.Count == 3)
                    {
                        value = item.SubItems[2].Text.ToString();
                        // A Tag on the value marks a size with a unit. Equal writes both a _FROM
                        // and a _TO bound, Greater only _FROM and Less only _TO. Example: Greater
                        // 2 MB gives MESSAGE_SIZE_FROM = round(1.995 × 1048576) = 2091909.
                        if (item.SubItems[2].Tag != null)
                        {
                            Field val = (Field)item.SubItems[2].Tag;
                            if (operation == "Equal" || operation == "Greater")
                            {
                                filter.SetAttribute("fieldname", field + "_FROM");
                                filter.SetAttribute("value", GetMessageSizeFromValue(Convert.ToDecimal(val.Val), val.Key));
                                filter.SetAttribute("operation", operationForXml);
                                filters.AppendChild(filter);
                                add = true;
                            }

                            if (operation == "Equal" || operation == "Less")
                            {
                                XmlElement filterTo = xmlAdditionalSearchParams.CreateElement("filter");
                                filterTo.SetAttribute("fieldname", field + "_TO");
                                filterTo.SetAttribute("value", GetMessageSizeToValue(Convert.ToDecimal(val.Val), val.Key));
                                filterTo.SetAttribute("operation", operationForXml);
                                filters.AppendChild(filterTo);
                                add = true;
                            }
                        }
                    }

                    // Rows not handled as a unit size go through GetPropertyValue, which also
                    // renames the field by ref for range operations.
                    if (!add)
                    {
                        // Last week needs two bounds. The first call turns field into field_FROM
                        // and returns last week's Monday; operationField keeps the bare name
                        // because that call rewrites field by ref. The Sunday six days later is
                        // formatted in the short-date form and passed back as On or before, which
                        // adds _TO and converts it to MM/dd/yyyy. Both filters carry LAST WEEK as
                        // operation.
                        if (operation == "Last week")
                        {
                            string operationField = field;
                            string valueForResult = GetPropertyValue(ref field, operation, value);
                            filter.SetAttribute("fieldname", field);
                            filter.SetAttribute("value", valueForResult);
                            filter.SetAttribute("operation", operationForXml);
                            filters.AppendChild(filter);
                            XmlElement filterTo = xmlAdditionalSearchParams.CreateElement("filter");
                            valueForResult = GetPropertyValue(ref operationField, "On or before", DateTime.ParseExact(valueForResult, dateXMLPattern, DateTimeFormatInfo.InvariantInfo).AddDays(6).ToString(dateFormat, Thread.CurrentThread.CurrentCulture));
                            filterTo.SetAttribute("fieldname", operationField);
                            filterTo.SetAttribute("value", valueForResult);
                            filterTo.SetAttribute("operation", operationForXml);
                            filters.AppendChild(filterTo);
                        }
                        else
                        {
                            string valueForResult = GetPropertyValue(ref field, operation, value);
                            filter.SetAttribute("fieldname", field);
                            filter.SetAttribute("value", valueForResult);
                            filter.SetAttribute("operation", operationForXml);
                            filters.AppendChild(filter);
                        }
                    }
                }

                // The subject box becomes one CONTAINS filter with its raw text.
                if (!string.IsNullOrEmpty(txtSubject.Text))
                {
                    XmlElement filter = xmlAdditionalSearchParams.CreateElement("filter");
                    filter.SetAttribute("fieldname", "SUBJECT");
                    filter.SetAttribute("value", txtSubject.Text);
                    filter.SetAttribute("operation", "CONTAINS");
                    filters.AppendChild(filter);
                }

                // Semicolon-separated senders each become their own CONTAINS filter; trimming and
                // skipping empty parts means "a; ;b;" yields two filters.
                if (!string.IsNullOrEmpty(txtFrom.Text))
                {
                    string[] from = txtFrom.Text.Split(';');
                    foreach (string fromAdr in from)
                    {
                        string value = fromAdr.Trim();
                        if (!string.IsNullOrEmpty(value))
                        {
                            XmlElement filter = xmlAdditionalSearchParams.CreateElement("filter");
                            filter.SetAttribute("fieldname", "MESSAGE_FROM");
                            filter.SetAttribute("value", value);
                            filter.SetAttribute("operation", "CONTAINS");
                            filters.AppendChild(filter);
                        }
                    }
                }

                // Recipients are split the same way and filtered on RECIPIENTS.
                if (!string.IsNullOrEmpty(txtSendTo.Text))
                {
                    string[] from = txtSendTo.Text.Split(';');
                    foreach (string fromAdr in from)
                    {
                        string value = fromAdr.Trim();
                        if (!string.IsNullOrEmpty(value))
                        {
                            XmlElement filter = xmlAdditionalSearchParams.CreateElement("filter");
                            filter.SetAttribute("fieldname", "RECIPIENTS");
                            filter.SetAttribute("value", value);
                            filter.SetAttribute("operation", "CONTAINS");
                            filters.AppendChild(filter);
                        }
                    }
                }

                // InnerXml is the serialized filters element, which is just an empty filters
                // element when no condition was given.
                BeginFulltextSearch(GlobalStuff.mConnectedMBXID, query, xmlAdditionalSearchParams.InnerXml, -1, GlobalStuff.mDefaultLocationID, ref resultText);
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Exception >> " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "frmFullText.FullTextSearch");
            }
        }

        /// <summary>
        /// Starts UnifiedSearch on a thread-pool thread through the delegate's BeginInvoke and
        /// returns at once. The delegate itself is the async state, so EndFulltextSearch can fetch
        /// it and call EndInvoke on the same instance. Delegate BeginInvoke is supported only on
        /// .NET Framework.
        /// </summary>
        public void BeginFulltextSearch(int MBXID, string query, string AdditionalSearchParams, long resCount, int locid, ref string resultText)
        {
            try
            {
                DelegateFulltextSearch srch = _searcher.UnifiedSearch;
                AsyncCallback cb = EndFulltextSearch;
                srch.BeginInvoke(MBXID, query, AdditionalSearchParams, resCount, locid, ref resultText, cb, srch);
            }

            catch (Exception exp)
            {
                Logging.DebugMessage("Error = " + Logging.FormatError(exp), Logging.MsgTypes.msgError, "frmOutlookListener.BeginCreateNewDocumentInstance");
            }
        }

        /// <summary>
        /// Callback run on the worker thread when UnifiedSearch ends. EndInvoke returns the result
        /// list and fills resultText; an exception thrown by the search is rethrown by EndInvoke,
        /// logged here, and FullTextSearchCompleted is then not called.
        /// </summary>
        public void EndFulltextSearch(IAsyncResult asyncResult)
        {
            try
            {
                string resultText = "";
                AsyncResult ar = (AsyncResult)asyncResult;
                DelegateFulltextSearch srch = (DelegateFulltextSearch)ar.AsyncState;
                List<searchResultInfo> resInfos = srch.EndInvoke(ref resultText, asyncResult);
                FullTextSearchCompleted(resInfos, resultText);
            }
            catch (Exception exp)
            {
                Logging.DebugMessage("Error = " + Logging.FormatError(exp), Logging.MsgTypes.msgError, "frmOutlookListener.EndFulltextSearch");
            }
        }

        /// <summary>
        /// Reports the outcome on the UI thread: when called from the worker it re-invokes itself
        /// through Invoke, which blocks the worker until the UI call ends. A null list means
        /// failure, and resultText, when present, is logged and shown. An empty list logs a
        /// warning; otherwise rows are filled and the count label reads, for example, 12 followed
        /// by the localized messages text.
        /// </summary>
        private void FullTextSearchCompleted(List<searchResultInfo> resInfos, string resultText)
        {
            try
            {
                if (InvokeRequired)
                {
                    Invoke(new DelegateFulltextSearchCompleted(FullTextSearchCompleted), resInfos, resultText);
                }
                else
                {
                    // The progress window is closed before any error box so the two do not
                    // overlap.
                    if (_fInfo != null)
                        _fInfo.Done();

                    this.Enabled = true;
                    cmdSearch.Enabled = true;
                    if (resInfos == null)
                    {
                        if (!string.IsNullOrEmpty(resultText))
                        {
                            Logging.DebugMessage("Error in full text search: " + resultText, Logging.MsgTypes.msgError, "frmFulltext.cmdSearch_Click");
                            Misc.ShowError(InternTxt.txtTitleError, InternTxt.txtFulltextError, resultText, Resources.error);
                        }

                        LabelCount.Text = ("0 " + InternTxt.txtMessages);
                    }

                    lvResult.Items.Clear();
                    if (resInfos != null)
                    {
                        if (resInfos.Count == 0)
                        {
                            Logging.DebugMessage("Items not found!", Logging.MsgTypes.msgWarning, "frmFulltext.cmdSearch_Click");
                            LabelCount.Text = ("0 " + InternTxt.txtMessages);
                            return;
                        }

                        FillSearchList(resInfos);
                        // Zero makes the next resizeView take its scaling branch, since 0 never
                        // exceeds the list width minus 20.
                        defaultAllColumnsWidth = 0;
                        LabelCount.Text = resInfos.Count + " " + InternTxt.txtMessages;
                    }

                    if (_fInfo != null)
                        _fInfo.Done();
                }
            }

            catch (Exception exp)
            {
                Logging.DebugMessage("Error = " + Logging.FormatError(exp), Logging.MsgTypes.msgError, "frmOutlookListener.FullTextSearchCompleted");
            }
        }

        /// <summary>
        /// Adds one row per result with sub items in the column order set up in frmFullText_Load;
        /// Rank is stored as plain digits for the star drawing and the whole result goes into Tag
        /// for OpenItem. BeginUpdate holds redraws until EndUpdate, which the finally block runs
        /// along with restoring the cursor.
        /// </summary>
        private void FillSearchList(List<searchResultInfo> resInfos)
        {
            try
            {
                if (resInfos == null || resInfos.Count == 0)
                    return;

                this.Cursor = Cursors.WaitCursor;
                this.lvResult.BeginUpdate();
                foreach (var info in resInfos)
                {
                    ListViewItem item = new ListViewItem();
                    item.ImageIndex = GetImageIndex(info.MessageClass);
                    item.Text = info.From;
                    item.SubItems.Add(info.Subject);
                    item.SubItems.Add(info.Rank.ToString());
                    item.SubItems.Add(MAIN.FormatCustomNumber(info.Size, 2));
                    item.SubItems.Add(info.Version.ToString());
                    // Both dates are written with the current culture's general G pattern.
                    item.SubItems.Add(info.Received.ToString("G", System.Threading.Thread.CurrentThread.CurrentCulture));
                    item.SubItems.Add(info.Created.ToString("G", System.Threading.Thread.CurrentThread.CurrentCulture));
                    item.SubItems.Add(info.ParentFolder);
                    item.SubItems.Add(info.AttachmentName);
                    item.Tag = info;
                    this.lvResult.Items.Add(item);
                }
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Error = " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "frmOutlookListener.FillSearchList");
            }
            finally
            {
                this.lvResult.EndUpdate();
                this.Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Turns an operation and a display value into the value for the XML and, for range
        /// operations, renames the field by ref: _FROM for Greater, On or after, This week and Last
        /// week, _TO for Less and On or before. Dates become MM/dd/yyyy and size text such as "2
        /// KB" becomes bytes, 2048. An operation not listed returns an empty string.
        /// </summary>
        private string GetPropertyValue(ref string field, string operation, string value)
        {
            string rez = "";
            switch (operation)
            {
                case "Is":
                case "Equal":
                    rez = value;
                    break;
                case "On":
                    rez = GetDateTimeValue(value);
                    break;
                case "Greater":
                    // Reached for size rows without a unit Tag; only the unit present in the text
                    // sets rez, and text with no unit suffix leaves it empty.
                    field = (field + "_FROM");
                    if (value.Contains(" MB"))
                    {
                        decimal sizeMB = Math.Round(Convert.ToDecimal(value.Replace(" MB", "")) * 1024 * 1024, 0);
                        rez = sizeMB.ToString();
                    }

                    if (value.Contains(" GB"))
                    {
                        decimal sizeGP = Math.Round(Convert.ToDecimal(value.Replace(" GB", "")) * 1024 * 1024 * 1024, 0);
                        rez = sizeGP.ToString();
                    }

                    if (value.Contains(" KB"))
                    {
                        decimal sizeKB = Math.Round(Convert.ToDecimal(value.Replace(" KB", "")) * 1024, 0);
                        rez = sizeKB.ToString();
                    }

                    break;
                case "On or after":
                    field = (field + "_FROM");
                    rez = GetDateTimeValue(value);
                    break;
                case "Less":
                    field = (field + "_TO");
                    if (value.Contains(" MB"))
                    {
                        decimal sizeMB = Math.Round(Convert.ToDecimal(value.Replace(" MB", "")) * 1024 * 1024, 0);
                        rez = sizeMB.ToString();
                    }

                    if (value.Contains(" GB"))
                    {
                        decimal sizeGP = Math.Round(Convert.ToDecimal(value.Replace(" GB", "")) * 1024 * 1024 * 1024, 0);
                        rez = sizeGP.ToString();
                    }

                    if (value.Contains(" KB"))
                    {
                        decimal sizeKB = Math.Round(Convert.ToDecimal(value.Replace(" KB", "")) * 1024, 0);
                        rez = sizeKB.ToString();
                    }

                    break;
                case "On or before":
                    field = (field + "_TO");
                    rez = GetDateTimeValue(value);
                    break;
                // Relative days come from DateTime.Now; the field keeps its bare name, so the
                // server receives a single day.
                case "Yesterday":
                    DateTime yesterday = System.DateTime.Now;
                    DateTime jesturday = yesterday.AddDays(-1);
                    rez = jesturday.ToString(dateXMLPattern, DateTimeFormatInfo.InvariantInfo);
                    break;
                case "Today":
                    DateTime today = System.DateTime.Now;
                    rez = today.ToString(dateXMLPattern, DateTimeFormatInfo.InvariantInfo);
                    break;
                case "Contains":
                    rez = value;
                    break;
                case "Doesn't contain":
                    rez = value;
                    break;
                // Monday of last week is Monday of this week minus seven days; FullTextSearch adds
                // the matching _TO bound.
                case "Last week":
                    field = (field + "_FROM");
                    DateTime weekBegin20 = FirstDayOfThisWeek(false);
                    DateTime lastBegin = weekBegin20.AddDays(-7);
                    rez = lastBegin.ToString(dateXMLPattern, DateTimeFormatInfo.InvariantInfo);
                    break;
                // Only a start bound is sent for the current week.
                case "This week":
                    field = (field + "_FROM");
                    rez = FirstDayOfThisWeek(false).ToString(dateXMLPattern, DateTimeFormatInfo.InvariantInfo);
                    break;
            }

            return rez;
        }

        /// <summary>
        /// Midnight of the current week's first day plus 1 ms; with eng false the week starts on
        /// Monday, so on a Wednesday it steps back 2 days. Callers format it as a date only, so the
        /// millisecond never reaches the XML.
        /// </summary>
        private DateTime FirstDayOfThisWeek(bool eng)
        {
            DateTime today = System.DateTime.Today;
            int daysSinceStartOfWeek = DayOfWeek(today, eng);
            today = today.AddDays(-1 * daysSinceStartOfWeek);
            return new DateTime(today.Year, today.Month, today.Day, 0, 0, 0, 1);
        }

        /// <summary>
        /// Days since the week start: with eng true the .NET numbering where Sunday is 0; otherwise
        /// Monday-based, mapping Monday (1) to 0 and Sunday (0) to 6.
        /// </summary>
        private int DayOfWeek(DateTime dt, bool eng)
        {
            if (eng)
                return (int)dt.DayOfWeek;

            int d = (int)dt.DayOfWeek;
            if (d > 0)
                d--;
            else
                d = 6;

            return d;
        }

        /// <summary>
        /// Converts a short date in the current culture, as shown in the advanced rows, to
        /// MM/dd/yyyy. Text that does not match exactly, empty text included, is logged and yields
        /// an empty string, so the filter is still written but with no value.
        /// </summary>
        private string GetDateTimeValue(string date)
        {
            try
            {
                DateTime value = DateTime.ParseExact(date, dateFormat, Thread.CurrentThread.CurrentCulture);
                string dateTime = value.ToString(dateXMLPattern, DateTimeFormatInfo.InvariantInfo);
                return dateTime;
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Error >> " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "frmFulltext.GetDateTimeValue");
                return "";
            }
        }

        /// <summary>
        /// Return in the search box calls FullTextSearch directly, without the length checks that
        /// cmdSearch_Click applies.
        /// </summary>
        private void txtSearch_KeyDown(Object sender, KeyEventArgs e)
        {
            if (e.KeyData == (Keys.Return))
            {
                FullTextSearch();
            }
        }

        /// <summary>
        /// Opens the selected result; callers check that exactly one row is selected, since
        /// SelectedItems[0] is read. Rows whose Tag is not a searchResultInfo are ignored. Errors
        /// are logged only.
        /// </summary>
        private void OpenItem()
        {
            try
            {
                if (this.lvResult.SelectedItems[0].Tag == null || !(this.lvResult.SelectedItems[0].Tag is searchResultInfo))
                    return;

                searchResultInfo res = this.lvResult.SelectedItems[0].Tag as searchResultInfo;
                if (res == null)
                    return;

                // A null IsArchived counts as archived: the copy is downloaded by document id and
                // version from the default location and shown.
                if (res.IsArchived == null || res.IsArchived == true)
                {
                    string docId = res.PamID;
                    int locid = GlobalStuff.mDefaultLocationID;
                    int version = res.Version;
                    string subject = res.Subject;
                    Logging.DebugMessage("DOCID = " + docId, Logging.MsgTypes.msgDebug, "frmFulltext.cmdShow_Click");
                    Logging.DebugMessage("Version  = " + version, Logging.MsgTypes.msgDebug, "frmFulltext.cmdShow_Click");
                    GlobalStuff.g_Outsider.DownloadAndShow(docId, locid, subject, version, true);
                }
                else
                {
                    // Items not archived are opened from the Outlook store by EntryID; a result
                    // without one is ignored.
                    if (string.IsNullOrEmpty(res.EntryID))
                        return;

                    string entryId = res.EntryID;
                    Logging.DebugMessage("EntryID = " + entryId, Logging.MsgTypes.msgDebug, "frmFulltext.cmdShow_Click");
                    // GetItemFromID returns a late-bound object, so the type chain below finds the
                    // interop interface that exposes GetInspector; an item of any other type gets
                    // no inspector and nothing is shown.
                    object outlookItem = GlobalStuff.oApp.Session.GetItemFromID(entryId);
                    if (outlookItem == null)
                    {
                        Logging.DebugMessage("Item with EntryID = " + entryId + " does not exists.", Logging.MsgTypes.msgDebug, "frmFulltext.cmdShow_Click");
                        return;
                    }

                    Inspector itemInspector = null;

                    if (outlookItem is MailItem)
                        itemInspector = ((MailItem)outlookItem).GetInspector;

                    else if (outlookItem is DistListItem)
                        itemInspector = ((DistListItem)outlookItem).GetInspector;

                    else if (outlookItem is DocumentItem)
                        itemInspector = ((DocumentItem)outlookItem).GetInspector;

                    else if (outlookItem is JournalItem)
                        itemInspector = ((JournalItem)outlookItem).GetInspector;

                    else if (outlookItem is MeetingItem)
                        itemInspector = ((MeetingItem)outlookItem).GetInspector;

                    else if (outlookItem is NoteItem)
                        itemInspector = ((NoteItem)outlookItem).GetInspector;

                    else if (outlookItem is PostItem)
                        itemInspector = ((PostItem)outlookItem).GetInspector;

                    else if (outlookItem is RemoteItem)
                        itemInspector = ((RemoteItem)outlookItem).GetInspector;

                    else if (outlookItem is ReportItem)
                        itemInspector = ((ReportItem)outlookItem).GetInspector;

                    else if (outlookItem is TaskRequestAcceptItem)
                        itemInspector = ((TaskRequestAcceptItem)outlookItem).GetInspector;

                    else if (outlookItem is TaskRequestDeclineItem)
                        itemInspector = ((TaskRequestDeclineItem)outlookItem).GetInspector;

                    else if (outlookItem is TaskRequestItem)
                        itemInspector = ((TaskRequestItem)outlookItem).GetInspector;

                    else if (outlookItem is TaskRequestUpdateItem)
                        itemInspector = ((TaskRequestUpdateItem)outlookItem).GetInspector;

                    else if (outlookItem is AppointmentItem)
                        itemInspector = ((AppointmentItem)outlookItem).GetInspector;

                    else if (outlookItem is TaskItem)
                        itemInspector = ((TaskItem)outlookItem).GetInspector;

                    else if (outlookItem is ContactItem)
                        itemInspector = ((ContactItem)outlookItem).GetInspector;
                    
                    if (itemInspector != null)
                    {
                        // Display(false) shows the item without blocking; the references are
                        // released at once so the COM objects are not held until garbage
                        // collection.
                        itemInspector.Display(false);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(itemInspector);
                        itemInspector = null;
                    }

                    // The item is released whether or not an inspector was found.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(outlookItem);
                    outlookItem = null;
                }
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Error in function: " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "frmFulltext.cmdShow_Click");
            }
        }

        /// <summary>
        /// Clicking into the search box drops any result selection and disables Show.
        /// </summary>
        private void txtSearch_Click(Object sender, EventArgs e)
        {
            this.cmdShow.Enabled = false;
            lvResult.SelectedItems.Clear();
        }

        /// <summary>
        /// Sets result column widths. When the remembered total fits in the list width minus 20,
        /// each column is scaled by list width over current total and raised to its minimum, with
        /// 20 px more for the sorted column's arrow, and leftover pixels are handed out or taken
        /// back one at a time. Otherwise each column gets its minimum width and the total is stored
        /// in defaultAllColumnsWidth.
        /// </summary>
        private void resizeView()
        {
            int width = 0;
            foreach (ColumnHeader column in lvResult.Columns)
            {
                width += column.Width;
            }

            int[] tmpList = new int[lvResult.Columns.Count];

            if (defaultAllColumnsWidth <= lvResult.Width - 20)
            {
                int realWidth = 0;
                for (int i = 0; i < lvResult.Columns.Count; i++)
                {
                    if (i != 2 || i != 4 || i != 5 || i != 6)
                    {
                        // Example: a 700 px list whose columns total 600 px scales a 120 px column
                        // to 700 / 600 × 120 = 140 px.
                        tmpList[i] = (int)(((decimal)(lvResult.Width) / (decimal)width) * lvResult.Columns[i].Width);
                        if (tmpList[i] < columnsMaxWidth[i])
                        {
                            tmpList[i] = columnsMaxWidth[i];
                            if (i == lvwColumnSorter.SortColumn)
                            {
                                if (tmpList[i] < columnsMaxHeaderWidth[i] + 20)
                                {
                                    tmpList[i] = columnsMaxHeaderWidth[i] + 20;
                                }
                            }

                            else if (tmpList[i] < columnsMaxHeaderWidth[i])
                            {
                                tmpList[i] = columnsMaxHeaderWidth[i];
                            }
                        }

                        realWidth += tmpList[i];
                    }
                    else
                    {
                        if (i != 2)
                        {
                            tmpList[i] = 85;
                            realWidth += 85;
                        }

                        if (i != 4)
                        {
                            tmpList[i] = 85;
                            realWidth += 85;
                        }
                    }
                }

                // 4 px are held back from the list width. A positive remainder goes one pixel per
                // column round-robin from actualColumnIndex; 3 px with the cursor at 7 of 9
                // columns widens 7, 8 and 0 and leaves the cursor at 1.
                int restWidth = lvResult.Width - realWidth - 4;
                for (; restWidth > 0; restWidth--)
                {
                    tmpList[actualColumnIndex]++;
                    actualColumnIndex = (actualColumnIndex + 1) % lvResult.Columns.Count;
                }

                // A negative remainder walks backward taking one pixel from each column still
                // above both its minimums; idleSteps counts columns passed without a trim, so the
                // loop ends after a full round where nothing could shrink, even if some overflow
                // remains.
                int idleSteps = 0;
                while (restWidth < 0 && idleSteps++ < lvResult.Columns.Count)
                {
                    actualColumnIndex = (actualColumnIndex + lvResult.Columns.Count - 1) % lvResult.Columns.Count;
                    if (actualColumnIndex == lvwColumnSorter.SortColumn)
                    {
                        if (tmpList[actualColumnIndex] > columnsMaxWidth[actualColumnIndex] && tmpList[actualColumnIndex] > columnsMaxHeaderWidth[actualColumnIndex])
                        {
                            tmpList[actualColumnIndex]--;
                            restWidth++;
                            idleSteps = 0;
                        }
                    }
                    else if (tmpList[actualColumnIndex] > columnsMaxWidth[actualColumnIndex] && tmpList[actualColumnIndex] > columnsMaxHeaderWidth[actualColumnIndex])
                    {
                        tmpList[actualColumnIndex]--;
                        restWidth++;
                        idleSteps = 0;
                    }
                }

                for (int i = 0; i < lvResult.Columns.Count; i++)
                {
                    lvResult.Columns[i].Width = tmpList[i];
                }
            }
            else
            {
                // Fixed-width branch: the total is rebuilt from zero as each width is set.
                defaultAllColumnsWidth = 0;
                int sortIncriment = 0;
                for (int i = 0; i < lvResult.Columns.Count; i++)
                {
                    // With results a column gets the larger of its header minimum (plus 20 if
                    // sorted) and columnsMaxWidth; without results, the larger of that header
                    // minimum and the default column width.
                    if (lvResult.Items.Count != 0)
                    {
                        if (lvwColumnSorter.SortColumn == i)
                        {
                            sortIncriment = 20;
                        }
                        else
                        {
                            sortIncriment = 0;  
                        }

                        if (columnsMaxHeaderWidth[i] + sortIncriment > columnsMaxWidth[i])
                        {
                            lvResult.Columns[i].Width = columnsMaxHeaderWidth[i] + sortIncriment;
                        }
                        else
                        {
                            lvResult.Columns[i].Width = columnsMaxWidth[i];
                        }

                        defaultAllColumnsWidth += lvResult.Columns[i].Width;
                    }
                    else
                    {
                        if (lvwColumnSorter.SortColumn == i)
                        {
                            sortIncriment = 20;
                        }
                        else
                        {
                            sortIncriment = 0;
                        }

                        if (columnsMaxHeaderWidth[i] + sortIncriment > defaultCulomnWidth)
                        {
                            lvResult.Columns[i].Width = columnsMaxHeaderWidth[i] + sortIncriment;
                        }
                        else
                        {
                            lvResult.Columns[i].Width = defaultCulomnWidth;
                        }

                        defaultAllColumnsWidth += lvResult.Columns[i].Width;
                    }
                }
            }
        }

        /// <summary>
        /// Empties every search input and the advanced rows; resetting the field combo reruns
        /// SetAdvancedFields when the index actually changes. The result list is left as it is.
        /// </summary>
        private void ClearBtn_Click(Object sender, EventArgs e)
        {
            txtFrom.Clear();
            txtSendTo.Clear();
            txtSubject.Clear();
            txtSearch.Clear();
            listView_Advanced.Items.Clear();
            cmb_Field.SelectedIndex = 0;
        }

        /// <summary>
        /// Right click on the advanced list shows the delete menu at the pointer, only when there
        /// are rows to delete.
        /// </summary>
        private void listView1_MouseDown(Object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                if (listView_Advanced.Items.Count > 0)
                {
                    contextMenu_Chat.Show(MousePosition.X, MousePosition.Y);
                }
            }
        }

        /// <summary>
        /// Sets the operation drop-down width from the longest field caption at 6 px per character,
        /// for example 11 characters give 66 px, then rebuilds the operations;
        /// cmbOperation_SelectedIndexChanged later recomputes the width from the operation
        /// captions.
        /// </summary>
        private void cmb_Field_SelectedIndexChanged(Object sender, EventArgs e)
        {
            int dropWidth = 0;
            foreach (var item in cmb_Field.Items)
            {
                Field field = (Field)item;
                int wdth = field.Val.Length * 6;
                if (wdth > dropWidth)
                {
                    dropWidth = wdth;
                }
            }

            cmbOperation.DropDownWidth = dropWidth;
            SetAdvancedFields();
        }

        /// <summary>
        /// Enables or disables the value controls for the chosen operation. Operations that need no
        /// value disable all inputs; others re-show the control that matches the field.
        /// btn_addField_Click reads Visible and Enabled to decide whether a row gets a value, so
        /// the state set here decides the shape of the next row.
        /// </summary>
        private void cmbOperation_SelectedIndexChanged(Object sender, EventArgs e)
        {
            int dropWidth = 0;
            foreach (var item in cmbOperation.Items)
            {
                Field operation = (Field)item;
                int wdth = operation.Val.Length * 6;
                if (wdth > dropWidth)
                {
                    dropWidth = wdth;
                }
            }

            cmbOperation.DropDownWidth = dropWidth;
            if (cmbOperation.SelectedItem != null)
            {
                Field fieldSelected = (Field)cmbOperation.SelectedItem;
                switch (fieldSelected.Key)
                {
                    case "Not exist":
                    case "Exist":
                    case "Today":
                    case "Yesterday":
                    case "This week":
                    case "Last week":
                    case "isnotnull":
                    case "isnull":
                        txt_fieldValue.Enabled = false;
                        num_fieldValue.Enabled = false;
                        dtpicker_fieldValue.Enabled = false;
                        break;
                    default:
                        switch (((Field)cmb_Field.SelectedItem).Key)
                        {
                            case "Parent Folder":
                            case "Message Class":
                                txt_fieldValue.Visible = true;
                                txt_fieldValue.Enabled = true;
                                num_fieldValue.Visible = false;
                                dtpicker_fieldValue.Visible = false;
                                break;
                            case "Received":
                            case "Creation Date":
                                txt_fieldValue.Visible = false;
                                num_fieldValue.Visible = false;
                                dtpicker_fieldValue.Visible = true;
                                dtpicker_fieldValue.Enabled = true;
                                break;
                            case "Message Size":
                            case "Archive Size":
                            case "Document Version":
                                txt_fieldValue.Visible = false;
                                num_fieldValue.Visible = true;
                                num_fieldValue.Enabled = true;
                                dtpicker_fieldValue.Visible = false;
                                break;
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Toggles the advanced tabs. Collapsing saves the tab height, drops panel3's minimum,
        /// shrinks it by that height plus 5, hides the splitter and shows the plus image; expanding
        /// reverses each step. With the designer sizes panel3 goes from 187 to 187 - (126 + 5) = 56
        /// and back to 187.
        /// </summary>
        private void ResizeAdvancedTabs()
        {
            if (isAdvanced)
            {
                isAdvanced = false;
                advancedHeight = tabControl.Height;
                tabControl.Visible = false;
                this.panel3.MinimumSize = new Size(0, 20);
                this.panel3.Height -= advancedHeight + 5;
                this.splitter1.Visible = false;
                picBoxAdSearch.Image = Resources.plus;
            }
            else
            {
                this.splitter1.Visible = true;
                isAdvanced = true;
                tabControl.Visible = true;
                // The height is read before MinimumSize is raised, because raising it to 180 can
                // grow the panel by itself and the sum would then overshoot.
                int tmp = this.panel3.Height;
                this.panel3.MinimumSize = new Size(0, 180);
                this.panel3.Height = tmp + advancedHeight + 5;
                tabControl.Height = advancedHeight;
                picBoxAdSearch.Image = Resources.minus;
            }
        }

        /// <summary>
        /// Keeps the Value column filling the width left by the other two on every resize.
        /// </summary>
        private void listView_Advanced_Resize(Object sender, EventArgs e)
        {
            listView_Advanced.Columns[2].Width = listView_Advanced.Width - (listView_Advanced.Columns[0].Width + listView_Advanced.Columns[1].Width) - 20;
        }

        /// <summary>
        /// Delete removes the selected conditions, the same as the context menu entry.
        /// </summary>
        private void listView_Advanced_KeyDown(Object sender, KeyEventArgs e)
        {
            if (e.KeyData == (Keys.Delete))
            {
                foreach (ListViewItem item in listView_Advanced.SelectedItems)
                {
                    listView_Advanced.Items.Remove(item);
                }
            }
        }

        /// <summary>
        /// Show is enabled only with exactly one selected row, because OpenItem reads
        /// SelectedItems[0].
        /// </summary>
        private void lvResult_SelectedIndexChanged(Object sender, EventArgs e)
        {
            if (lvResult.SelectedItems.Count == 1)
            {
                cmdShow.Enabled = true;
            }
            else
            {
                cmdShow.Enabled = false;
            }
        }

        /// <summary>
        /// Space on the Advanced Search caption toggles the tabs, unless the server test used in
        /// frmFullText_Load hides advanced search.
        /// </summary>
        private void txt_Advanced_KeyDown(Object sender, KeyEventArgs e)
        {
            if (GlobalStuff.mAllServerSettings.SearchType == 1 || (GlobalStuff.mAllServerSettings.SearchType == 0 && GlobalStuff.IsServerVersionHigher43 == false))
                return;

            if (e.KeyData == Keys.Space)
            {
                ResizeAdvancedTabs();
            }
        }

        /// <summary>
        /// Selecting all text highlights the read-only caption while it has keyboard focus.
        /// </summary>
        private void txt_Advanced_Enter(Object sender, EventArgs e)
        {
            txt_Advanced.SelectAll();
        }

        /// <summary>
        /// Mouse down moves focus to the parent so clicking the read-only caption does not place a
        /// caret in it.
        /// </summary>
        private void txt_Advanced_MouseDown(Object sender, MouseEventArgs e)
        {
            ((TextBox)sender).Parent.Select();
        }

        /// <summary>
        /// Hover effect for the pin button: Popup while the pointer moves over it, Flat again once
        /// it leaves.
        /// </summary>
        private void CheckPin_MouseMove(Object sender, MouseEventArgs e)
        {
            CheckPin.FlatStyle = FlatStyle.Popup;
        }

        private void CheckPin_MouseLeave(Object sender, EventArgs e)
        {
            CheckPin.FlatStyle = FlatStyle.Flat;
        }

        /// <summary>
        /// Toggles always-on-top and the pin image together; focus then moves to the parent so the
        /// button does not keep it.
        /// </summary>
        private void CheckPin_Click(System.Object sender, System.EventArgs e)
        {
            if (!ischeckPin)
            {
                this.TopMost = true;
                CheckPin.Image = Resources.pin_over;
                ischeckPin = true;
            }
            else
            {
                this.TopMost = false;
                CheckPin.Image = Resources.pin;
                ischeckPin = false;
            }

            CheckPin.Parent.Select();
        }

        /// <summary>
        /// Owner draw for the Rank cell, sub item 2: the number becomes five stars, filled by bands
        /// 91-100 = 5, 76-90 = 4, 51-75 = 3, 26-50 = 2, 11-25 = 1, anything else 0. Rank 80, for
        /// example, draws four filled and one empty star. Every other cell keeps default drawing.
        /// </summary>
        private void lvResult_DrawSubItem(System.Object sender, System.Windows.Forms.DrawListViewSubItemEventArgs e)
        {
            if (e.SubItem == e.Item.SubItems[2])
            {
                e.DrawDefault = false;
                e.DrawBackground();
                // The text is the digits FillSearchList wrote from info.Rank.
                int rank = Convert.ToInt32(e.SubItem.Text);
                int realrank; //0-dafault; 1-one star; 2-two star;--- 
                if (rank <= 100 && rank > 90)
                    realrank = 5;
                else if (rank <= 90 && rank > 75)
                    realrank = 4;
                else if (rank <= 75 && rank > 50)
                    realrank = 3;
                else if (rank <= 50 && rank > 25)
                    realrank = 2;
                else if (rank <= 25 && rank > 10)
                    realrank = 1;
                else
                    realrank = 0;
                for (int i = 0; i < 5; i++)
                {
                    // Stars sit side by side at one star width apart from the cell's left edge,
                    // aligned to its top.
                    if (i < realrank)
                        e.Graphics.DrawImage(Resources.star, e.SubItem.Bounds.Location.X + i * Resources.star.Width, e.SubItem.Bounds.Location.Y);
                    else
                        e.Graphics.DrawImage(Resources.star_empty, e.SubItem.Bounds.Location.X + i * Resources.star.Width, e.SubItem.Bounds.Location.Y);
                }
            }
            else
            {
                e.DrawDefault = true;
            }
        }

        /// <summary>
        /// With OwnerDraw on, headers must be drawn by a handler; DrawDefault hands that back to
        /// the system.
        /// </summary>
        private void lvResult_DrawColumnHeader(System.Object sender, System.Windows.Forms.DrawListViewColumnHeaderEventArgs e)
        {
            e.DrawDefault = true;
            e.DrawBackground();
        }

        /// <summary>
        /// Return in the subject box starts the search the same way as in the search box.
        /// </summary>
        private void txtSubject_KeyDown(Object sender, KeyEventArgs e)
        {
            if (e.KeyData == (Keys.Return))
            {
                FullTextSearch();
            }
        }

        /// <summary>
        /// Return in the sender box starts the search the same way.
        /// </summary>
        private void txtFrom_KeyDown(Object sender, KeyEventArgs e)
        {
            if (e.KeyData == (Keys.Return))
            {
                FullTextSearch();
            }
        }

        /// <summary>
        /// Return in the recipient box starts the search the same way.
        /// </summary>
        private void txtSendTo_KeyDown(Object sender, KeyEventArgs e)
        {
            if (e.KeyData == (Keys.Return))
            {
                FullTextSearch();
            }
        }

        /// <summary>
        /// Writes the current inputs to a chosen XML file: a root with optional fulltext, subject,
        /// from and to elements and an advanced element holding one item per row. Each item stores
        /// the field and operation keys and captions, plus the value text and value Tag text when
        /// present, under the attribute names loadBtn_Click reads. Cancelling writes nothing; a
        /// failing save is only logged.
        /// </summary>
        private void saveBtn_Click(Object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog = null;
            string filePath = null;
            try
            {
                saveFileDialog = new SaveFileDialog();
                saveFileDialog.DefaultExt = "xml";
                saveFileDialog.Filter = "XML file (*.xml)|*.xml|All files (*.*)|*.*";
                saveFileDialog.AddExtension = true;
                saveFileDialog.RestoreDirectory = false;
                saveFileDialog.Title = InternTxt.InternationalizeValue("926");
                DialogResult result = saveFileDialog.ShowDialog(this);
                if (result == DialogResult.OK)
                {
                    filePath = saveFileDialog.FileName;
                }
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Failed to open SaveDialog!" + Logging.FormatError(ex), Logging.MsgTypes.msgError, "frmFullText.saveBtn_Click");
            }
            finally
            {
                // The dialog is disposed whether it closed normally or threw.
                if (saveFileDialog != null)
                {
                    saveFileDialog.Dispose();
                    saveFileDialog = null;
                }
            }

            // filePath stays null when the dialog was cancelled or failed to open.
            if (filePath != null)
            {
                XmlDocument doc = new XmlDocument();
                XmlElement elem = null;
                XmlText textNode = null;
                XmlNode docNode = doc.CreateNode(XmlNodeType.XmlDeclaration, "", "");
                doc.AppendChild(docNode);
                XmlElement root = doc.CreateElement("", "root", "");
                if (!string.IsNullOrEmpty(txtSearch.Text))
                {
                    elem = doc.CreateElement("", "fulltext", "");
                    textNode = doc.CreateTextNode(txtSearch.Text);
                    elem.AppendChild(textNode);
                    root.AppendChild(elem);
                }

                if (!string.IsNullOrEmpty(txtSubject.Text))
                {
                    elem = doc.CreateElement("", "subject", "");
                    textNode = doc.CreateTextNode(txtSubject.Text);
                    elem.AppendChild(textNode);
                    root.AppendChild(elem);
                }

                if (!string.IsNullOrEmpty(txtFrom.Text))
                {
                    elem = doc.CreateElement("", "from", "");
                    textNode = doc.CreateTextNode(txtFrom.Text);
                    elem.AppendChild(textNode);
                    root.AppendChild(elem);
                }

                if (!string.IsNullOrEmpty(txtSendTo.Text))
                {
                    elem = doc.CreateElement("", "to", "");
                    textNode = doc.CreateTextNode(txtSendTo.Text);
                    elem.AppendChild(textNode);
                    root.AppendChild(elem);
                }

                if (listView_Advanced.Items.Count > 0)
                {
                    elem = doc.CreateElement("", "advanced", "");
                    foreach (ListViewItem item in listView_Advanced.Items)
                    {
                        XmlElement subElement = doc.CreateElement("", "item", "");
                        XmlAttribute attr = null;
                        // Attributes are written only for non-empty captions; rows made by
                        // btn_addField_Click always carry both captions.
                        if (!string.IsNullOrEmpty(item.Text))
                        {
                            attr = doc.CreateAttribute("field");
                            attr.Value = item.Tag.ToString();
                            subElement.Attributes.Append(attr);

                            attr = doc.CreateAttribute("field_text");
                            attr.Value = item.Text;
                            subElement.Attributes.Append(attr);
                        }

                        if (!string.IsNullOrEmpty(item.SubItems[1].Text))
                        {
                            attr = doc.CreateAttribute("operation");
                            attr.Value = item.SubItems[1].Tag.ToString();
                            subElement.Attributes.Append(attr);

                            attr = doc.CreateAttribute("operation_text");
                            attr.Value = item.SubItems[1].Text;
                            subElement.Attributes.Append(attr);
                        }

                        // Rows without a value sub item write neither value nor value_tag, which
                        // loadBtn_Click accepts.
                        if (item.SubItems.Count > 2)
                        {
                            if (!string.IsNullOrEmpty(item.SubItems[2].Text))
                            {
                                attr = doc.CreateAttribute("value");
                                attr.Value = item.SubItems[2].Text;
                                subElement.Attributes.Append(attr);
                            }

                            if (item.SubItems[2].Tag != null)
                            {
                                attr = doc.CreateAttribute("value_tag");
                                attr.Value = item.SubItems[2].Tag.ToString();
                                subElement.Attributes.Append(attr);
                            }
                        }

                        elem.AppendChild(subElement);
                    }

                    root.AppendChild(elem);
                }

                doc.AppendChild(root);
                try
                {
                    doc.Save(filePath);
                    Logging.DebugMessage("Properties saved successfuly!", Logging.MsgTypes.msgInformation, "frmFullText.saveBtn_Click");
                }
                catch (Exception ex)
                {
                    Logging.DebugMessage("Failed to save properties!" + Logging.FormatError(ex), Logging.MsgTypes.msgError, "frmFullText.saveBtn_Click");
                }
            }
        }

        /// <summary>
        /// Marks the box red when left with one or two characters, the same lengths that make
        /// cmdSearch_Click refuse the search; entering the box again restores white.
        /// </summary>
        private void txtSearch_Leave(Object sender, EventArgs e)
        {
            if (txtSearch.Text.Length > 0 && txtSearch.Text.Length < 3)
            {
                txtSearch.BackColor = Color.Red;
            }
        }

        /// <summary>
        /// Same short-text marking for the subject box.
        /// </summary>
        private void txtSubject_Leave(Object sender, EventArgs e)
        {
            if (txtSubject.Text.Length > 0 && txtSubject.Text.Length < 3)
            {
                txtSubject.BackColor = Color.Red;
            }
        }

        /// <summary>
        /// Entering the box clears any red marking.
        /// </summary>
        private void txtSubject_Enter(Object sender, EventArgs e)
        {
            txtSubject.BackColor = Color.White;
        }

        private void txtSearch_Enter(Object sender, EventArgs e)
        {
            txtSearch.BackColor = Color.White;
        }

        private void txtFrom_Enter(Object sender, EventArgs e)
        {
            txtFrom.BackColor = Color.White;
        }

        /// <summary>
        /// Same short-text marking for the sender box.
        /// </summary>
        private void txtFrom_Leave(Object sender, EventArgs e)
        {
            if (txtFrom.Text.Length > 0 && txtFrom.Text.Length < 3)
            {
                txtFrom.BackColor = Color.Red;
            }
        }

        /// <summary>
        /// Same short-text marking for the recipient box.
        /// </summary>
        private void txtSendTo_Leave(Object sender, EventArgs e)
        {
            if (txtSendTo.Text.Length > 0 && txtSendTo.Text.Length < 3)
            {
                txtSendTo.BackColor = Color.Red;
            }
        }

        private void txtSendTo_Enter(Object sender, EventArgs e)
        {
            txtSendTo.BackColor = Color.White;
        }

        /// <summary>
        /// Restores inputs from an XML file written by saveBtn_Click. Each text box is emptied
        /// before reading, so a missing element leaves it empty instead of keeping old text, and
        /// the advanced list is rebuilt from root/advanced/item. Any failure, such as a missing
        /// required attribute, is logged; boxes and rows filled before the failure stay filled.
        /// </summary>
        private void loadBtn_Click(Object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = null;
            string filePath = null;
            try
            {
                openFileDialog = new OpenFileDialog();
                openFileDialog.DefaultExt = "xml";
                openFileDialog.Filter = "XML file (*.xml)|*.xml|All files (*.*)|*.*";
                openFileDialog.AddExtension = true;
                openFileDialog.RestoreDirectory = false;
                DialogResult result = openFileDialog.ShowDialog(this);
                if (result == DialogResult.OK)
                {
                    filePath = openFileDialog.FileName;
                }
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Failed to open OpenDialog!" + Logging.FormatError(ex), Logging.MsgTypes.msgError, "frmFullText.loadBtn_Click");
            }
            finally
            {
                if (openFileDialog != null)
                {
                    openFileDialog.Dispose();
                    openFileDialog = null;
                }
            }

            if (filePath != null)
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver the document does not fetch external DTDs or entities while
                // loading.
                doc.XmlResolver = null;
                XmlNode node = null;
                try
                {
                    doc.Load(filePath);
                    node = doc.SelectSingleNode("root/fulltext");
                    txtSearch.Text = string.Empty;
                    if (node != null)
                    {
                        txtSearch.Text = node.InnerText;
                    }
                    node = doc.SelectSingleNode("root/subject");
                    txtSubject.Text = string.Empty;
                    if (node != null)
                    {
                        txtSubject.Text = node.InnerText;
                    }

                    node = doc.SelectSingleNode("root/from");
                    txtFrom.Text = string.Empty;
                    if (node != null)
                    {
                        txtFrom.Text = node.InnerText;
                    }

                    node = doc.SelectSingleNode("root/to");
                    txtSendTo.Text = string.Empty;
                    if (node != null)
                    {
                        txtSendTo.Text = node.InnerText;
                    }

                    XmlNodeList nodeList = doc.SelectNodes("root/advanced/item");
                    listView_Advanced.Items.Clear();
                    foreach (XmlNode item in nodeList)
                    {
                        ListViewItem listItem = new ListViewItem();
                        // field_text, field, operation_text and operation must exist; value and
                        // value_tag are optional, matching what saveBtn_Click may leave out.
                        listItem.Text = item.Attributes["field_text"].InnerText;
                        listItem.Tag = item.Attributes["field"].InnerText;
                        ListViewItem.ListViewSubItem subItem = new ListViewItem.ListViewSubItem();
                        subItem.Text = item.Attributes["operation_text"].InnerText;
                        subItem.Tag = item.Attributes["operation"].InnerText;
                        listItem.SubItems.Add(subItem);
                        if (item.Attributes["value"] != null)
                        {
                            ListViewItem.ListViewSubItem subItem1 = new ListViewItem.ListViewSubItem();
                            subItem1.Text = item.Attributes["value"].InnerText;
                            if (item.Attributes["value_tag"] != null)
                            {
                                // The unit and number are rebuilt from the displayed value, e.g.
                                // "1,536.5 MB", because the saved tag holds only text.
                                int unitPos = subItem1.Text.LastIndexOf(' ');
                                // The Tag gets the same Field(unit, number) shape that
                                // btn_addField_Click creates, so FullTextSearch treats the loaded
                                // row as a size range; decimal.Parse reads the number in the
                                // current culture.
                                subItem1.Tag = new Field(subItem1.Text.Substring(unitPos + 1), decimal.Parse(subItem1.Text.Substring(0, unitPos)).ToString());
                            }

                            listItem.SubItems.Add(subItem1);
                        }

                        listView_Advanced.Items.Add(listItem);
                    }

                    Logging.DebugMessage("Properties loaded successfuly!", Logging.MsgTypes.msgInformation, "frmFullText.loadBtn_Click");
                }
                catch (Exception ex)
                {
                    Logging.DebugMessage("Failed to load xml-file!" + Logging.FormatError(ex), Logging.MsgTypes.msgError, "frmFullText.loadBtn_Click");
                }
                finally
                {
                    doc = null;
                    node = null;
                }
            }
        }

        /// <summary>
        /// Rebalances the advanced row widths on each form resize.
        /// </summary>
        private void frmFullText_Resize(Object sender, EventArgs e)
        {
            RefreshFields();
        }

        /// <summary>
        /// Rebalances the advanced row widths when the advanced panel's visibility changes.
        /// </summary>
        private void panel2_VisibleChanged(Object sender, EventArgs e)
        {
            RefreshFields();
        }

        /// <summary>
        /// Maps a message class to an imgListResult index by exact, case-insensitive match:
        /// IPM.Task 5, IPM.Appointment 8, IPM.Contact 9, IPM.Document 10, IPM.StickyNote 11,
        /// IPM.Note.Post 12. Empty text, IPM.Note and every other class, such as IPM.Note.Custom,
        /// fall back to 0, the mail icon.
        /// </summary>
        private int GetImageIndex(string messageClass)
        {
            try
            {
                if (string.IsNullOrEmpty(messageClass))
                    return 0;

                if (string.Compare(messageClass, "IPM.Note", true) == 0)
                    return 0;

                if (string.Compare(messageClass, "IPM.Task", true) == 0)
                    return 5;

                if (string.Compare(messageClass, "IPM.Appointment", true) == 0)
                    return 8;

                if (string.Compare(messageClass, "IPM.Contact", true) == 0)
                    return 9;

                if (string.Compare(messageClass, "IPM.Document", true) == 0)
                    return 10;

                if (string.Compare(messageClass, "IPM.StickyNote", true) == 0)
                    return 11;

                if (string.Compare(messageClass, "IPM.Note.Post", true) == 0)
                    return 12;
                
                return 0;
            }
            catch (Exception ex)
            {
                Logging.DebugMessage(" Error >> " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "frmFullText.GetImageIndex");
                return 0;
            }
        }

        /// <summary>
        /// Show acts only with exactly one selected row.
        /// </summary>
        private void cmdShow_Click(Object sender, EventArgs e)
        {
            if (this.lvResult.SelectedItems.Count == 1)
            {
                OpenItem();
            }
        }

        /// <summary>
        /// Checks the inputs before searching. Boxes are examined in order search, subject, from,
        /// to: the first with 3 or more characters allows the search unless an earlier box held 1
        /// or 2. If none reaches 3, at least one advanced row is needed and no box may hold 1 or 2
        /// characters. An empty search with subject "invoice" searches; search "ab" with subject
        /// "invoice" is refused with a message.
        /// </summary>
        private void cmdSearch_Click(Object sender, EventArgs e)
        {
            bool canBeSearched = false;
            bool cancelSearch = false;
            if (txtSearch.Text.Length < 3)
            {
                if (txtSearch.Text.Length > 0)
                {
                    cancelSearch = true;
                }

                if (txtSubject.Text.Length < 3)
                {
                    if (txtSubject.Text.Length > 0)
                    {
                        cancelSearch = true;
                    }

                    if (txtFrom.Text.Length < 3)
                    {
                        if (txtFrom.Text.Length > 0)
                        {
                            cancelSearch = true;
                        }

                        if (txtSendTo.Text.Length < 3)
                        {
                            if (txtSendTo.Text.Length > 0)
                            {
                                cancelSearch = true;
                            }

                            if (listView_Advanced.Items.Count == 0)
                            {
                                cancelSearch = true;
                            }
                            else
                            {
                                canBeSearched = true;
                            }
                        }
                        else
                        {
                            canBeSearched = true;
                        }
                    }
                    else
                    {
                        canBeSearched = true;
                    }
                }
                else
                {
                    canBeSearched = true;
                }
            }
            else
            {
                canBeSearched = true;
            }

            if (canBeSearched && !cancelSearch)
            {
                FullTextSearch();
            }
            else
            {
                Nornenia.UI.PamMsgBox.Show(InternTxt.InternationalizeValue("609"),
                   InternTxt.InternationalizeValue("605"),
                   MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                Logging.DebugMessage("No search property was selected or filled in!", Logging.MsgTypes.msgDebug, "frmFulltext.cmdSearch_Click");
            }
        }

        /// <summary>
        /// Only closes the form; the Disposed handler closes the progress window and clears the
        /// global reference.
        /// </summary>
        private void cmdCancel_Click(Object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Appends a condition row from the current field, operation and value control. Rows
        /// needing no value get two sub items; text and date rows add the value as text, dates in
        /// the short-date form; an enabled text box with empty text adds nothing. Size rows show
        /// 1536.50 MB as "1,536.5 MB" in an en-US style culture and keep Field(unit, raw number) in
        /// Tag for FullTextSearch.
        /// </summary>
        private void btn_addField_Click(Object sender, EventArgs e)
        {
            try
            {
                // After SetAdvancedFields has run only one of the three value controls is visible,
                // so one branch below adds the row.
                if (txt_fieldValue.Visible)
                {
                    if (txt_fieldValue.Enabled)
                    {
                        if (!string.IsNullOrEmpty(txt_fieldValue.Text))
                        {
                            ListViewItem item = new ListViewItem();
                            item.Text = ((Field)cmb_Field.SelectedItem).Val;
                            item.Tag = ((Field)cmb_Field.SelectedItem).Key;
                            ListViewItem.ListViewSubItem operation = new ListViewItem.ListViewSubItem();
                            operation.Text = ((Field)cmbOperation.SelectedItem).Val;
                            operation.Tag = ((Field)cmbOperation.SelectedItem).Key;
                            item.SubItems.Add(operation);
                            item.SubItems.Add(txt_fieldValue.Text);
                            listView_Advanced.Items.Add(item);
                        }
                    }
                    else
                    {
                        ListViewItem item = new ListViewItem();
                        item.Text = ((Field)cmb_Field.SelectedItem).Val;
                        item.Tag = ((Field)cmb_Field.SelectedItem).Key;
                        ListViewItem.ListViewSubItem operation = new ListViewItem.ListViewSubItem();
                        operation.Text = ((Field)cmbOperation.SelectedItem).Val;
                        operation.Tag = ((Field)cmbOperation.SelectedItem).Key;
                        item.SubItems.Add(operation);
                        listView_Advanced.Items.Add(item);
                    }
                }

                if (dtpicker_fieldValue.Visible)
                {
                    if (dtpicker_fieldValue.Enabled)
                    {
                        ListViewItem item = new ListViewItem();
                        item.Text = ((Field)cmb_Field.SelectedItem).Val;
                        item.Tag = ((Field)cmb_Field.SelectedItem).Key;
                        ListViewItem.ListViewSubItem operation = new ListViewItem.ListViewSubItem();
                        operation.Text = ((Field)cmbOperation.SelectedItem).Val;
                        operation.Tag = ((Field)cmbOperation.SelectedItem).Key;
                        item.SubItems.Add(operation);
                        item.SubItems.Add(dtpicker_fieldValue.Value.ToString(dateFormat, Thread.CurrentThread.CurrentCulture));
                        listView_Advanced.Items.Add(item);
                    }
                    else
                    {
                        ListViewItem item = new ListViewItem();
                        item.Text = ((Field)cmb_Field.SelectedItem).Val;
                        item.Tag = ((Field)cmb_Field.SelectedItem).Key;
                        ListViewItem.ListViewSubItem operation = new ListViewItem.ListViewSubItem();
                        operation.Text = ((Field)cmbOperation.SelectedItem).Val;
                        operation.Tag = ((Field)cmbOperation.SelectedItem).Key;
                        item.SubItems.Add(operation);
                        listView_Advanced.Items.Add(item);
                    }
                }

                if (num_fieldValue.Visible)
                {
                    ListViewItem item = new ListViewItem();
                    item.Text = ((Field)cmb_Field.SelectedItem).Val;
                    item.Tag = ((Field)cmb_Field.SelectedItem).Key;
                    ListViewItem.ListViewSubItem operation = new ListViewItem.ListViewSubItem();
                    operation.Text = ((Field)cmbOperation.SelectedItem).Val;
                    operation.Tag = ((Field)cmbOperation.SelectedItem).Key;
                    item.SubItems.Add(operation);
                    ListViewItem.ListViewSubItem field = new ListViewItem.ListViewSubItem();
                    // Without the unit combo the plain number is stored with no Tag, so
                    // FullTextSearch sends it through GetPropertyValue.
                    if (cmb_size.Enabled)
                    {
                        field.Text = num_fieldValue.Value.ToString("#,##0.##") + " " + cmb_size.Text;
                        field.Tag = new Field(cmb_size.Text, num_fieldValue.Value.ToString());
                        item.SubItems.Add(field);
                    }
                    else
                    {
                        item.SubItems.Add(num_fieldValue.Value.ToString());
                    }

                    listView_Advanced.Items.Add(item);
                }
            }
            catch (Exception ex)
            {
                Logging.DebugMessage(" Error occured >> " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "frmFullText.btn_addField_Click");
            }
        }

        private void lvVersions_DoubleClick(Object sender, EventArgs e)
        {
            if (this.lvResult.SelectedItems.Count == 1)
            {
                OpenItem();
            }
        }

        /// <summary>
        /// Sorts the results by the clicked column and moves the sort arrow. Clicking the sorted
        /// column flips the order, showing image 1 for descending and 2 for ascending; another
        /// column starts ascending and the old sort column gives back the 20 px it had for its
        /// arrow. The new sort column is widened by 20 px when needed, with defaultAllColumnsWidth
        /// kept in step.
        /// </summary>
        private void lvVersions_ColumnClick(Object sender, ColumnClickEventArgs e)
        {
            try
            {
                // Assigning the sorter already sorts the list; the explicit Sort below runs again
                // once data type and order are set.
                lvResult.ListViewItemSorter = lvwColumnSorter;
                if (e.Column == lvwColumnSorter.SortColumn)
                {
                    if (lvwColumnSorter.Order == SortOrder.Ascending)
                    {
                        // The previously sorted column, if any, loses its arrow image.
                        if (sortesIndex != e.Column && sortesIndex != -1)
                        {
                            lvResult.Columns[sortesIndex].ImageIndex = _transparentIcon;
                        }

                        lvwColumnSorter.Order = SortOrder.Descending;
                        // The caption is restored from Tag, which holds the plain localized header
                        // text.
                        lvResult.Columns[e.Column].Text = lvResult.Columns[e.Column].Tag.ToString();
                        lvResult.Columns[e.Column].ImageIndex = 1;
                        sortesIndex = e.Column;
                    }
                    else
                    {
                        if (sortesIndex != e.Column && sortesIndex != -1)
                        {
                            lvResult.Columns[sortesIndex].ImageIndex = _transparentIcon;
                        }

                        lvwColumnSorter.Order = SortOrder.Ascending;
                        lvResult.Columns[e.Column].Text = lvResult.Columns[e.Column].Tag.ToString();
                        lvResult.Columns[e.Column].ImageIndex = 2;
                        sortesIndex = e.Column;
                    }
                }
                else
                {
                    // Undo the old sort column's extra 20 px: it drops back to the larger of its
                    // header minimum and its content or default width, and defaultAllColumnsWidth
                    // falls by the part of the 20 px that had been added. With results, resizeView
                    // then redistributes the widths.
                    lvResult.Columns[lvwColumnSorter.SortColumn].Text = lvResult.Columns[lvwColumnSorter.SortColumn].Tag.ToString();
                    if (lvResult.Items.Count > 0)
                    {
                        if ((lvResult.Columns[lvwColumnSorter.SortColumn].Width < columnsMaxWidth[lvwColumnSorter.SortColumn] || lvResult.Columns[lvwColumnSorter.SortColumn].Width < columnsMaxHeaderWidth[lvwColumnSorter.SortColumn] + 20) && columnsMaxWidth[lvwColumnSorter.SortColumn] < columnsMaxHeaderWidth[lvwColumnSorter.SortColumn] + 20)
                        {
                            if (columnsMaxWidth[lvwColumnSorter.SortColumn] < columnsMaxHeaderWidth[lvwColumnSorter.SortColumn])
                            {
                                lvResult.Columns[lvwColumnSorter.SortColumn].Width = columnsMaxHeaderWidth[lvwColumnSorter.SortColumn];
                                defaultAllColumnsWidth -= 20;
                            }
                            else
                            {
                                lvResult.Columns[lvwColumnSorter.SortColumn].Width = columnsMaxWidth[lvwColumnSorter.SortColumn];
                                defaultAllColumnsWidth -= 20 - (columnsMaxWidth[lvwColumnSorter.SortColumn] - columnsMaxHeaderWidth[lvwColumnSorter.SortColumn]);
                            }

                            resizeView();
                        }
                    }
                    else if (lvResult.Columns[lvwColumnSorter.SortColumn].Width < defaultCulomnWidth || lvResult.Columns[lvwColumnSorter.SortColumn].Width < columnsMaxHeaderWidth[lvwColumnSorter.SortColumn] + 20)
                    {
                        if (defaultCulomnWidth < columnsMaxHeaderWidth[lvwColumnSorter.SortColumn] + 20)
                        {
                            if (defaultCulomnWidth < columnsMaxHeaderWidth[e.Column])
                            {
                                lvResult.Columns[lvwColumnSorter.SortColumn].Width = columnsMaxHeaderWidth[lvwColumnSorter.SortColumn];
                                defaultAllColumnsWidth -= 20;
                            }
                            else
                            {
                                lvResult.Columns[lvwColumnSorter.SortColumn].Width = defaultCulomnWidth;
                                defaultAllColumnsWidth -= 20 - (defaultCulomnWidth - columnsMaxHeaderWidth[lvwColumnSorter.SortColumn]);
                            }
                        }
                    }

                    // Any newly clicked column always starts in ascending order.
                    lvwColumnSorter.SortColumn = e.Column;
                    lvwColumnSorter.Order = SortOrder.Ascending;
                    if (sortesIndex != e.Column && sortesIndex != -1)
                    {
                        lvResult.Columns[sortesIndex].ImageIndex = _transparentIcon;
                    }

                    lvResult.Columns[e.Column].Text = lvResult.Columns[e.Column].Tag.ToString();
                    lvResult.Columns[e.Column].ImageIndex = 2;
                    sortesIndex = e.Column;
                }

                // The comparer type follows the column order from frmFullText_Load: sender,
                // subject, folder and attachment as text, rank and version as numbers, size as a
                // size, received and created as dates.
                switch (e.Column)
                {
                    case 0:
                    case 1:
                    case 7:
                    case 8:
                        lvwColumnSorter.ColumnDataType = "String";
                        break;
                    case 2:
                    case 4:
                        lvwColumnSorter.ColumnDataType = "Numeric";
                        break;
                    case 3:
                        lvwColumnSorter.ColumnDataType = "Size";
                        break;
                    case 5:
                    case 6:
                        lvwColumnSorter.ColumnDataType = "DateTime";
                        break;
                }

                this.lvResult.Sort();
                if (lvResult.Items.Count > 0)
                {
                    // Widen the new sort column to its header minimum plus 20. Example: header
                    // minimum 60 and columnsMaxWidth 40 give 80 px and add 20 to the total;
                    // columnsMaxWidth 70 also gives 80 px but adds only 20 - (70 - 60) = 10.
                    if ((lvResult.Columns[e.Column].Width < columnsMaxWidth[e.Column] || lvResult.Columns[e.Column].Width < columnsMaxHeaderWidth[e.Column] + 20) && columnsMaxWidth[e.Column] < columnsMaxHeaderWidth[e.Column] + 20)
                    {
                        lvResult.Columns[e.Column].Width = columnsMaxHeaderWidth[e.Column] + 20;
                        if (columnsMaxWidth[e.Column] < columnsMaxHeaderWidth[e.Column])
                        {
                            defaultAllColumnsWidth += 20;
                        }
                        else
                        {
                            defaultAllColumnsWidth += 20 - (columnsMaxWidth[e.Column] - columnsMaxHeaderWidth[e.Column]);
                        }
                    }
                }

                else if (lvResult.Columns[e.Column].Width < defaultCulomnWidth || lvResult.Columns[e.Column].Width < columnsMaxHeaderWidth[e.Column] + 20)
                {
                    // Without results the same widening is measured against the default column
                    // width instead of columnsMaxWidth.
                    if (defaultCulomnWidth < columnsMaxHeaderWidth[e.Column] + 20)
                    {
                        lvResult.Columns[e.Column].Width = columnsMaxHeaderWidth[e.Column] + 20;
                        if (defaultCulomnWidth < columnsMaxHeaderWidth[e.Column])
                        {
                            defaultAllColumnsWidth += 20;
                        }
                        else
                        {
                            defaultAllColumnsWidth += 20 - (defaultCulomnWidth - columnsMaxHeaderWidth[e.Column]);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Exception >> " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "frmFulltext.lvVersions_ColumnClick");
            }
        }

        /// <summary>
        /// Double click opens the row only when exactly one is selected.
        /// </summary>
        private void lvResult_DoubleClick(Object sender, EventArgs e)
        {
            if (lvResult.SelectedItems.Count == 1)
            {
                OpenItem();
            }
        }

        /// <summary>
        /// The plus/minus image toggles the tabs unless the server test used in frmFullText_Load
        /// hides advanced search.
        /// </summary>
        private void picBoxAdSearch_Click(Object sender, EventArgs e)
        {
            if (GlobalStuff.mAllServerSettings.SearchType == 1 || (GlobalStuff.mAllServerSettings.SearchType == 0 && GlobalStuff.IsServerVersionHigher43 == false))
                return;

            ResizeAdvancedTabs();
        }

        /// <summary>
        /// Removes the selected conditions; wired to the context menu entry built in
        /// frmFullText_Load.
        /// </summary>
        private void ctxDelete_Click(System.Object sender, System.EventArgs e)
        {
            foreach (ListViewItem item in listView_Advanced.SelectedItems)
            {
                listView_Advanced.Items.Remove(item);
            }
        }
    }
}
