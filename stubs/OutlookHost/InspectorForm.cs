// Stand-in for Outlook's inspector window: one item with its subject, sender, recipients and body
// (subject and body editable) and Outlook's commands on it: Save, Reply, Reply All, Forward, Send
// (for an unsent mail) and Close. Each command goes through the Outlook stand-in, which raises the
// item's events for the add-in; the window goes when the inspector is closed.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;

namespace OutlookHost
{
    public sealed class InspectorForm : Form
    {
        readonly OutlookApplication _app;
        readonly StoreItem _item;
        readonly TextBox _subject = new TextBox { Dock = DockStyle.Fill };
        /// <summary>
        /// The body is shown and edited here as plain text through the item's Body, while Outlook
        /// shows HTML and rich-text bodies with their formatting.
        /// </summary>
        readonly TextBox _body = new TextBox { Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Vertical, AcceptsReturn = true };
        readonly Label _from = new Label { Dock = DockStyle.Fill, AutoEllipsis = true };
        readonly Label _to = new Label { Dock = DockStyle.Fill, AutoEllipsis = true };
        bool _loading, _subjectEdited, _bodyEdited, _unsaved, _closed;

        public InspectorForm(OutlookApplication app, OutlookInspector inspector)
        {
            _app = app;
            Inspector = inspector;
            _item = (StoreItem)inspector.CurrentItem;
            ClientSize = new Size(720, 520);

            ToolStrip commands = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden };
            commands.Items.Add("Save", null, (s, e) => Save());
            if (_item is MailItem)
            {
                commands.Items.Add("Reply", null, (s, e) => Open(_item.Reply()));
                commands.Items.Add("Reply All", null, (s, e) => Open(_item.ReplyAll()));
                commands.Items.Add("Forward", null, (s, e) => Open(_item.Forward()));
                if (Unsent)
                    commands.Items.Add("Send", null, (s, e) => Send());
            }
            commands.Items.Add("Close", null, (s, e) => CloseItem());

            TableLayoutPanel fields = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 4 };
            fields.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 70));
            fields.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            fields.RowStyles.Add(new RowStyle(SizeType.Absolute, 24));
            fields.RowStyles.Add(new RowStyle(SizeType.Absolute, 24));
            fields.RowStyles.Add(new RowStyle(SizeType.Absolute, 28));
            fields.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            fields.Controls.Add(new Label { Text = "From:", Dock = DockStyle.Fill }, 0, 0);
            fields.Controls.Add(_from, 1, 0);
            fields.Controls.Add(new Label { Text = "To:", Dock = DockStyle.Fill }, 0, 1);
            fields.Controls.Add(_to, 1, 1);
            fields.Controls.Add(new Label { Text = "Subject:", Dock = DockStyle.Fill }, 0, 2);
            fields.Controls.Add(_subject, 1, 2);
            fields.Controls.Add(_body, 0, 3);
            fields.SetColumnSpan(_body, 2);
            Controls.Add(fields);
            Controls.Add(commands);

            _subject.TextChanged += (s, e) => { if (!_loading) _subjectEdited = _unsaved = true; };
            _body.TextChanged += (s, e) => { if (!_loading) _bodyEdited = _unsaved = true; };
            Activated += (s, e) => Inspector.Activate();
            FormClosing += Inspector_FormClosing;
            ShowFields();
        }

        public OutlookInspector Inspector { get; }

        /// <summary>A mail in Drafts that no one has sent: a new mail, a reply or a forward.</summary>
        bool Unsent
        {
            get
            {
                MailStore.Item data = (MailStore.Item)_item.MAPIOBJECT;
                return ((MAPIFolder)_item.Parent).EntryID == _app.Session.GetDefaultFolder(OlDefaultFolders.olFolderDrafts).EntryID
                    && string.IsNullOrEmpty(data.SenderEmail);
            }
        }

        void ShowFields()
        {
            MailStore.Item data = (MailStore.Item)_item.MAPIOBJECT;
            _loading = true;
            _from.Text = string.IsNullOrEmpty(data.SenderEmail) ? data.SenderName : data.SenderName + " <" + data.SenderEmail + ">";
            _to.Text = string.Join("; ", data.Recipients.Select(r => string.IsNullOrEmpty(r.Name) ? r.Address : r.Name + " <" + r.Address + ">"));
            _subject.Text = _item.Subject;
            _body.Text = _item.Body;
            _loading = false;
            _subjectEdited = _bodyEdited = _unsaved = false;
            Text = (string.IsNullOrEmpty(_item.Subject) ? "(no subject)" : _item.Subject) + " - " + _item.MessageClass;
        }

        /// <summary>The user's edits go to the item (which raises PropertyChange).</summary>
        void ApplyEdits()
        {
            if (_subjectEdited)
                _item.Subject = _subject.Text;
            if (_bodyEdited)
                _item.Body = _body.Text;
            _subjectEdited = _bodyEdited = false;
        }

        void Save()
        {
            ApplyEdits();
            _item.Save();
            ShowFields();
        }

        void Send()
        {
            ApplyEdits();
            _item.Send();
        }

        void Open(MailItem response)
        {
            if (response != null)
                _app.Inspectors.Open(response);
        }

        /// <summary>Closes the inspector; edits not yet saved are saved or dropped as the user says.</summary>
        void CloseItem()
        {
            OlInspectorClose mode = OlInspectorClose.olPromptForSave;
            if (_unsaved)
            {
                DialogResult answer = MessageBox.Show(this, "Do you want to save changes?", Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (answer == DialogResult.Cancel)
                    return;
                mode = answer == DialogResult.Yes ? OlInspectorClose.olSave : OlInspectorClose.olDiscard;
                if (mode == OlInspectorClose.olSave)
                    ApplyEdits();
            }
            Inspector.Close(mode);
        }

        /// <summary>The inspector was closed (by Close, Send or the add-in): the window goes.</summary>
        public void CloseWindow()
        {
            _closed = true;
            Close();
        }

        void Inspector_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_closed || e.CloseReason != CloseReason.UserClosing)
                return;
            e.Cancel = true;
            CloseItem();
        }
    }
}
