// Stand-in for Outlook's explorer window: the mailbox's folder tree, the item list of the current
// folder, the ribbon tab the add-in describes in its ribbon XML and the item context menus of that
// XML (drawn through RibbonHost, which calls the callbacks by name, as Office does), the command bars the add-in adds (on an "Add-ins" tab,
// as Outlook 2010 shows them) and File > Open for .msg / .oft files. Inspectors open in
// InspectorForm. The add-in raises events from its timer threads, so every handler of Changed,
// Invalidated, Shown and Closed marshals to the window's thread.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using StoreFolder = MailStore.Folder;

namespace OutlookHost
{
    public sealed class MainForm : Form
    {
        readonly Host _host;
        readonly OutlookApplication _app;
        readonly OutlookExplorer _explorer;
        readonly RibbonHost _ribbon;
        readonly TabControl _tabs = new TabControl();
        readonly TabPage _ribbonPage = new TabPage();
        readonly TabPage _barsPage = new TabPage("Add-ins");
        readonly ToolStrip _ribbonStrip = new ToolStrip();
        readonly TreeView _tree = new TreeView();
        readonly ListView _list = new ListView();
        readonly FileSystemWatcher _watcher;
        readonly Timer _storeTimer = new Timer { Interval = 300 };
        readonly List<InspectorForm> _inspectors = new List<InspectorForm>();
        string _treeShape;
        bool _filling, _ribbonPending, _barsPending, _selectPending;

        public MainForm(Host host)
        {
            _host = host;
            _app = host.Application;
            _explorer = (OutlookExplorer)_app.ActiveExplorer();

            Text = "Outlook";
            ClientSize = new Size(1100, 700);
            MenuStrip menu = new MenuStrip();
            ToolStripMenuItem file = new ToolStripMenuItem("File");
            file.DropDownItems.Add("Open...", null, (s, e) => OpenFile());
            file.DropDownItems.Add("Exit", null, (s, e) => Close());
            menu.Items.Add(file);

            _ribbonStrip.GripStyle = ToolStripGripStyle.Hidden;
            _ribbonStrip.LayoutStyle = ToolStripLayoutStyle.Flow;
            _ribbonStrip.Dock = DockStyle.Fill;
            _ribbonPage.Controls.Add(_ribbonStrip);
            _tabs.TabPages.Add(_ribbonPage);
            _tabs.TabPages.Add(_barsPage);
            _tabs.Dock = DockStyle.Top;
            _tabs.Height = 96;

            SplitContainer split = new SplitContainer { Dock = DockStyle.Fill };
            _tree.Dock = DockStyle.Fill;
            _tree.HideSelection = false;
            _tree.AfterSelect += (s, e) => { if (!_filling) _explorer.CurrentFolder = _app.Session.GetFolderFromID((string)e.Node.Tag); };
            split.Panel1.Controls.Add(_tree);
            _list.Dock = DockStyle.Fill;
            _list.View = View.Details;
            _list.FullRowSelect = true;
            _list.MultiSelect = true;
            _list.HideSelection = false;
            _list.Columns.Add("Subject", 360);
            _list.Columns.Add("From", 180);
            _list.Columns.Add("Received", 150);
            _list.Columns.Add("Class", 150);
            _list.SelectedIndexChanged += (s, e) => { if (!_filling && !_selectPending) { _selectPending = true; BeginInvoke((Action)SelectInExplorer); } };
            _list.DoubleClick += (s, e) => { if (_list.SelectedItems.Count > 0) _app.Inspectors.Open(_list.SelectedItems[0].Tag); };
            _list.MouseUp += List_MouseUp;
            split.Panel2.Controls.Add(_list);

            Controls.Add(split);
            Controls.Add(_tabs);
            Controls.Add(menu);
            MainMenuStrip = menu;

            // Office reads the ribbon XML once per window type and hands the add-in its IRibbonUI.
            _ribbon = new RibbonHost(host.AddIn.RibbonExtensibility, "Microsoft.Outlook.Explorer");
            _ribbon.Ui.Invalidated += id => RefreshOnce(ref _ribbonPending, RefreshRibbon);
            _explorer.CommandBars.Changed += (s, e) => RefreshOnce(ref _barsPending, RefreshBars);
            _explorer.FolderSwitch += () => BeginInvokeIfReady(() => { RefreshTree(); RefreshItems(); });
            _app.Inspectors.Shown += inspector => BeginInvokeIfReady(() => ShowInspector(inspector));
            _app.Inspectors.Closed += inspector => BeginInvokeIfReady(() => CloseInspector(inspector));
            _storeTimer.Tick += (s, e) => { _storeTimer.Stop(); RefreshTree(); RefreshItems(); };
            _watcher = new FileSystemWatcher(host.Root.Directory) { IncludeSubdirectories = true };
            FileSystemEventHandler changed = (s, e) => BeginInvokeIfReady(() => { _storeTimer.Stop(); _storeTimer.Start(); });
            _watcher.Changed += changed;
            _watcher.Created += changed;
            _watcher.Deleted += changed;
            _watcher.Renamed += (s, e) => changed(s, e);
            _watcher.EnableRaisingEvents = true;

            Activated += (s, e) => _explorer.Activate();
            Move += (s, e) => KeepBounds();
            Resize += (s, e) => KeepBounds();
            Load += (s, e) => { split.SplitterDistance = 260; KeepBounds(); RefreshTree(); RefreshItems(); RefreshRibbon(); RefreshBars(); };
            FormClosed += (s, e) => { _watcher.EnableRaisingEvents = false; _explorer.Close(); };
        }

        void KeepBounds()
        {
            _explorer.Left = Left;
            _explorer.Top = Top;
            _explorer.Width = Width;
            _explorer.Height = Height;
        }

        void BeginInvokeIfReady(Action action)
        {
            if (IsHandleCreated && !IsDisposed)
                BeginInvoke(action);
        }

        /// <summary>Runs the refresh once on the window's thread, however many events asked for it meanwhile.</summary>
        void RefreshOnce(ref bool pending, Action refresh)
        {
            if (pending || !IsHandleCreated || IsDisposed)
                return;
            pending = true;
            BeginInvoke(refresh);
        }

        // ---------- folders and items ----------

        void RefreshTree()
        {
            List<StoreFolder> roots = _host.Root.Stores.Select(s => s.IpmRoot).ToList();
            string shape = string.Join("|", roots.SelectMany(Flatten).Select(f => f.EntryID + "/" + f.Name));
            _filling = true;
            if (shape != _treeShape)
            {
                _treeShape = shape;
                _tree.BeginUpdate();
                _tree.Nodes.Clear();
                foreach (StoreFolder root in roots)
                    _tree.Nodes.Add(Node(root, root.Store.Name));
                _tree.ExpandAll();
                _tree.EndUpdate();
            }
            MAPIFolder current = _explorer.CurrentFolder;
            TreeNode selected = current == null ? null : FindNode(_tree.Nodes, current.EntryID);
            if (selected != null && _tree.SelectedNode != selected)
                _tree.SelectedNode = selected;
            _filling = false;
            Text = (current == null ? string.Empty : current.Name + " - ") + "Outlook";
        }

        static IEnumerable<StoreFolder> Flatten(StoreFolder folder)
        {
            return new[] { folder }.Concat(folder.Folders.SelectMany(Flatten));
        }

        static TreeNode Node(StoreFolder folder, string name)
        {
            TreeNode node = new TreeNode(name) { Tag = folder.EntryID };
            foreach (StoreFolder sub in folder.Folders)
                node.Nodes.Add(Node(sub, sub.Name));
            return node;
        }

        static TreeNode FindNode(TreeNodeCollection nodes, string entryId)
        {
            foreach (TreeNode node in nodes)
            {
                if (MailStore.Ids.Same((string)node.Tag, entryId))
                    return node;
                TreeNode found = FindNode(node.Nodes, entryId);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>The current folder's items, newest first; the selection is kept by entry id.</summary>
        void RefreshItems()
        {
            HashSet<string> selected = new HashSet<string>(_list.SelectedItems.Cast<ListViewItem>().Select(i => ((ItemCommon)i.Tag).EntryID));
            MAPIFolder folder = _explorer.CurrentFolder;
            _filling = true;
            _list.BeginUpdate();
            _list.Items.Clear();
            try
            {
                if (folder != null)
                {
                    foreach (ItemCommon item in folder.Items.Cast<ItemCommon>().Reverse())
                    {
                        MailStore.Item data = (MailStore.Item)item.MAPIOBJECT;
                        ListViewItem row = _list.Items.Add(new ListViewItem(new[] { item.Subject, data.SenderName, data.ReceivedTime.ToLocalTime().ToString("g"), item.MessageClass }) { Tag = item });
                        row.Selected = selected.Contains(item.EntryID);
                    }
                }
            }
            catch (IOException)
            {
                // A file was being written: read the folder again shortly.
                _storeTimer.Start();
            }
            _list.EndUpdate();
            _filling = false;
            if (_list.SelectedItems.Count != _explorer.Selection.Count)
                SelectInExplorer();
        }

        void SelectInExplorer()
        {
            _selectPending = false;
            _explorer.Select(_list.SelectedItems.Cast<ListViewItem>().Select(i => i.Tag).ToArray());
        }

        void OpenFile()
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = "Outlook items (*.msg;*.oft)|*.msg;*.oft|All files (*.*)|*.*" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    _app.Inspectors.Open(_app.CreateItemFromTemplate(dialog.FileName));
            }
        }

        void ShowInspector(OutlookInspector inspector)
        {
            if (inspector.CurrentItem == null || _inspectors.Any(f => f.Inspector == inspector))
                return;
            InspectorForm form = new InspectorForm(_app, inspector);
            form.FormClosed += (s, e) => _inspectors.Remove(form);
            _inspectors.Add(form);
            form.Show();
        }

        void CloseInspector(OutlookInspector inspector)
        {
            foreach (InspectorForm form in _inspectors.Where(f => f.Inspector == inspector).ToList())
                form.CloseWindow();
        }

        // ---------- ribbon ----------

        /// <summary>A callback's answer; its fallback when the callback throws, as Office ignores a failing callback.</summary>
        static T Try<T>(Func<T> callback, T fallback)
        {
            try
            {
                return callback();
            }
            catch (TargetInvocationException e)
            {
                Trace.WriteLine("Ribbon callback failed: " + e.InnerException);
                return fallback;
            }
        }

        void RefreshRibbon()
        {
            _ribbonPending = false;
            _ribbonStrip.SuspendLayout();
            _ribbonStrip.Items.Clear();
            foreach (XElement tab in _ribbon.Tabs)
            {
                // The tab's getVisible comes first: this add-in picks its explorer there.
                bool visible = Try(() => _ribbon.Visible(tab), true);
                // Every tab of the XML writes its label to this one tab page, so the last tab's
                // label is the one shown; Office gives each ribbon tab a tab of its own.
                _ribbonPage.Text = Try(() => _ribbon.Label(tab), string.Empty);
                if (!visible)
                    continue;
                foreach (XElement group in tab.Elements(tab.Name.Namespace + "group"))
                {
                    if (!Try(() => _ribbon.Visible(group), true))
                        continue;
                    if (_ribbonStrip.Items.Count > 0)
                        _ribbonStrip.Items.Add(new ToolStripSeparator());
                    _ribbonStrip.Items.Add(new ToolStripLabel(Try(() => _ribbon.Label(group), string.Empty) + ":") { Font = new Font(_ribbonStrip.Font, FontStyle.Bold) });
                    foreach (XElement element in group.Elements())
                    {
                        ToolStripItem item = RibbonItem(element, false);
                        if (item != null)
                            _ribbonStrip.Items.Add(item);
                    }
                }
            }
            _ribbonStrip.ResumeLayout();
        }

        /// <summary>A button, drop-down or separator of the XML as a tool strip item (a menu item in a context menu); null when hidden.</summary>
        ToolStripItem RibbonItem(XElement element, bool inMenu)
        {
            if (!Try(() => _ribbon.Visible(element), true))
                return null;
            string id = (string)element.Attribute("id");
            string kind = element.Name.LocalName;
            if (kind == "separator" || kind == "menuSeparator")
                return new ToolStripSeparator();
            ToolStripItem item;
            if (kind == "button")
            {
                // No image is set on the item, so buttons drawn here show only their label, unlike
                // Office, which draws a ribbon button's image.
                string label = Try(() => _ribbon.Label(element), id);
                item = inMenu ? (ToolStripItem)new ToolStripMenuItem(label) : new ToolStripButton(label);
                item.Click += (s, e) => Try(() => { _ribbon.Click(id); return true; }, false);
            }
            else if (kind == "dropDown")
            {
                ToolStripComboBox combo = new ToolStripComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
                IList<KeyValuePair<string, string>> entries = Try(() => _ribbon.Items(element), new List<KeyValuePair<string, string>>());
                combo.Items.AddRange(entries.Select(entry => (object)(entry.Value ?? string.Empty)).ToArray());
                string selected = Try(() => _ribbon.SelectedItemID(element), null);
                combo.SelectedIndex = entries.Select(entry => entry.Key).ToList().IndexOf(selected);
                combo.SelectedIndexChanged += (s, e) =>
                {
                    if (combo.SelectedIndex >= 0)
                        Try(() => { _ribbon.Select(id, combo.SelectedIndex); return true; }, false);
                };
                item = combo;
            }
            else
                return null;
            item.Enabled = Try(() => _ribbon.Enabled(element), true);
            item.ToolTipText = Try(() => _ribbon.Screentip(element), null);
            return item;
        }

        /// <summary>Right click: the selection's context menu from the ribbon XML (ContextMenuMailItem, ContextMenuMultipleItems, ...).</summary>
        void List_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
                return;
            ListViewItem hit = _list.GetItemAt(e.X, e.Y);
            if (hit != null && !hit.Selected)
            {
                _filling = true;
                _list.SelectedItems.Clear();
                hit.Selected = true;
                _filling = false;
            }
            SelectInExplorer();
            List<ItemCommon> items = _list.SelectedItems.Cast<ListViewItem>().Select(i => (ItemCommon)i.Tag).ToList();
            if (items.Count == 0)
                return;
            string menuId = items.Count > 1 ? "ContextMenuMultipleItems" : ContextMenuOf(items[0].MessageClass);
            ContextMenuStrip menu = new ContextMenuStrip();
            foreach (XElement element in _ribbon.ContextMenu(menuId))
            {
                ToolStripItem item = RibbonItem(element, true);
                if (item != null)
                    menu.Items.Add(item);
            }
            if (menu.Items.Count > 0)
                menu.Show(_list, e.Location);
        }

        static string ContextMenuOf(string messageClass)
        {
            string cls = MailStore.MsgFile.BaseClass(messageClass);
            Func<string, bool> @is = prefix => cls.StartsWith(prefix, StringComparison.OrdinalIgnoreCase);
            if (@is("IPM.Task"))
                return "ContextMenuTaskItem";
            if (@is("IPM.Contact") || @is("IPM.DistList"))
                return "ContextMenuContactItem";
            if (@is("IPM.StickyNote"))
                return "ContextMenuNoteItem";
            if (@is("IPM.Appointment") || @is("IPM.Schedule.Meeting"))
                return "ContextMenuCalendarItem";
            if (@is("IPM.Document"))
                return "ContextMenuDocumentItem";
            return "ContextMenuMailItem";
        }

        // ---------- command bars ----------

        /// <summary>Each command bar holding controls as a tool strip on the Add-ins tab.</summary>
        void RefreshBars()
        {
            _barsPending = false;
            _barsPage.SuspendLayout();
            foreach (Control old in _barsPage.Controls.Cast<Control>().ToList())
                old.Dispose();
            // Docked at the top: the last one added is the topmost.
            foreach (CommandBar bar in _explorer.CommandBars.Cast<CommandBar>().Reverse())
            {
                if (!bar.Visible || bar.Controls.Count == 0)
                    continue;
                ToolStrip strip = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, Dock = DockStyle.Top };
                strip.Items.Add(new ToolStripLabel(bar.Name + ":") { ForeColor = SystemColors.GrayText });
                foreach (CommandBarControl control in bar.Controls)
                {
                    ToolStripItem item = BarItem(control, false);
                    if (item != null)
                        strip.Items.Add(item);
                }
                _barsPage.Controls.Add(strip);
            }
            _barsPage.ResumeLayout();
        }

        static ToolStripItem BarItem(CommandBarControl control, bool inMenu)
        {
            if (!control.Visible)
                return null;
            ToolStripItem item;
            CommandBarPopup popup = control as CommandBarPopup;
            CommandBarComboBox comboBox = control as CommandBarComboBox;
            CommandBarButton button = control as CommandBarButton;
            if (popup != null)
            {
                ToolStripDropDownItem dropDown = inMenu ? (ToolStripDropDownItem)new ToolStripMenuItem(popup.Caption) : new ToolStripDropDownButton(popup.Caption);
                foreach (CommandBarControl sub in popup.Controls)
                {
                    ToolStripItem subItem = BarItem(sub, true);
                    if (subItem != null)
                        dropDown.DropDownItems.Add(subItem);
                }
                item = dropDown;
            }
            else if (comboBox != null)
            {
                // The list here only takes a choice from its entries, while Office's
                // msoControlComboBox also lets the user type text.
                ToolStripComboBox combo = new ToolStripComboBox { DropDownStyle = ComboBoxStyle.DropDownList, AutoSize = false, Width = 160 };
                combo.Items.AddRange(comboBox.List.ToArray());
                combo.SelectedIndex = comboBox.ListIndex - 1;
                combo.SelectedIndexChanged += (s, e) =>
                {
                    comboBox.ListIndex = combo.SelectedIndex + 1;
                    comboBox.Execute();
                };
                item = combo;
            }
            else
            {
                item = inMenu ? (ToolStripItem)new ToolStripMenuItem(button.Caption) : new ToolStripButton(button.Caption);
                stdole.PictureDisp picture = button.Picture as stdole.PictureDisp;
                if (picture != null)
                    item.Image = picture.Image;
                item.Click += (s, e) => button.Execute();
            }
            item.Enabled = control.Enabled;
            item.ToolTipText = control.TooltipText;
            return item;
        }
    }
}
