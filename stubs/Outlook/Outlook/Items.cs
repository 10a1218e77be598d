// Stand-in for Outlook's items (Microsoft.Office.Interop.Outlook MailItem, PostItem, AppointmentItem,
// ...) over stubs/MailStore items: one class per item interface, picked by message class. An item
// reads its MailStore.Item again when the file changed (through Redemption or the archive server)
// and it holds no unsaved change. UserProperties are the item's named properties (PS_PUBLIC_STRINGS).
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using MailStore;
using StoreRecipient = MailStore.Recipient;
using StoreAttachment = MailStore.Attachment;

namespace Microsoft.Office.Interop.Outlook
{
    public abstract class StoreItem : ItemCommon, ItemEvents_10_Event
    {
        const int PR_CONVERSATION_TOPIC = 0x0070, PR_CONVERSATION_INDEX = 0x0071;
        static readonly Regex ResponsePrefix = new Regex(@"^\s*((RE|FW|FWD)\s*:\s*)+", RegexOptions.IgnoreCase);
        static readonly Tuple<string, Func<OutlookNameSpace, Item, StoreItem>>[] Classes =
        {
            Tuple.Create<string, Func<OutlookNameSpace, Item, StoreItem>>("IPM.TaskRequest.Accept", (s, i) => new StoreTaskRequestAcceptItem(s, i)),
            Tuple.Create<string, Func<OutlookNameSpace, Item, StoreItem>>("IPM.TaskRequest.Decline", (s, i) => new StoreTaskRequestDeclineItem(s, i)),
            Tuple.Create<string, Func<OutlookNameSpace, Item, StoreItem>>("IPM.TaskRequest.Update", (s, i) => new StoreTaskRequestUpdateItem(s, i)),
            Tuple.Create<string, Func<OutlookNameSpace, Item, StoreItem>>("IPM.TaskRequest", (s, i) => new StoreTaskRequestItem(s, i)),
            Tuple.Create<string, Func<OutlookNameSpace, Item, StoreItem>>("IPM.Task", (s, i) => new StoreTaskItem(s, i)),
            Tuple.Create<string, Func<OutlookNameSpace, Item, StoreItem>>("IPM.Schedule.Meeting", (s, i) => new StoreMeetingItem(s, i)),
            Tuple.Create<string, Func<OutlookNameSpace, Item, StoreItem>>("IPM.Appointment", (s, i) => new StoreAppointmentItem(s, i)),
            Tuple.Create<string, Func<OutlookNameSpace, Item, StoreItem>>("IPM.Contact", (s, i) => new StoreContactItem(s, i)),
            Tuple.Create<string, Func<OutlookNameSpace, Item, StoreItem>>("IPM.DistList", (s, i) => new StoreDistListItem(s, i)),
            Tuple.Create<string, Func<OutlookNameSpace, Item, StoreItem>>("IPM.Document", (s, i) => new StoreDocumentItem(s, i)),
            Tuple.Create<string, Func<OutlookNameSpace, Item, StoreItem>>("IPM.Activity", (s, i) => new StoreJournalItem(s, i)),
            Tuple.Create<string, Func<OutlookNameSpace, Item, StoreItem>>("IPM.StickyNote", (s, i) => new StoreNoteItem(s, i)),
            Tuple.Create<string, Func<OutlookNameSpace, Item, StoreItem>>("IPM.Post", (s, i) => new StorePostItem(s, i)),
            Tuple.Create<string, Func<OutlookNameSpace, Item, StoreItem>>("IPM.Remote", (s, i) => new StoreRemoteItem(s, i)),
            Tuple.Create<string, Func<OutlookNameSpace, Item, StoreItem>>("REPORT.", (s, i) => new StoreReportItem(s, i)),
        };

        Item _item;
        DateTime _read;
        bool _modified, _closing;
        ItemEvents_10_OpenEventHandler _open;
        ItemEvents_10_CloseEventHandler _close;
        ItemEvents_10_WriteEventHandler _write;
        ItemEvents_10_SendEventHandler _send;
        ItemEvents_10_ReplyEventHandler _reply;
        ItemEvents_10_ReplyAllEventHandler _replyAll;
        ItemEvents_10_ForwardEventHandler _forward;
        ItemEvents_10_PropertyChangeEventHandler _propertyChange;
        ItemEvents_10_AttachmentAddEventHandler _attachmentAdd;

        internal StoreItem(OutlookNameSpace session, Item item)
        {
            Session = session;
            _item = item;
            _read = WriteTime(item);
        }

        /// <summary>The item class for the message class: a mail item for IPM.Note and anything unknown.</summary>
        internal static StoreItem Create(OutlookNameSpace session, Item item)
        {
            var match = Classes.FirstOrDefault(c => item.MessageClass.StartsWith(c.Item1, StringComparison.OrdinalIgnoreCase));
            return match != null ? match.Item2(session, item) : new StoreMailItem(session, item);
        }

        internal OutlookNameSpace Session { get; }
        internal OutlookInspector Inspector { get; set; }

        /// <summary>The .msg file the item was opened from (OpenSharedItem); Save writes the item back to it.</summary>
        internal string SharedFile { get; set; }

        /// <summary>The MailStore item, read again when its file changed and nothing here is unsaved.</summary>
        public object MAPIOBJECT { get { return Current; } }

        internal Item Current
        {
            get
            {
                if (!_modified && !_item.IsNew)
                {
                    Item fresh = _item.Exists ? (WriteTime(_item) != _read ? _item.Reload() : null) : Session.Root.FindItem(_item.EntryID);
                    if (fresh != null)
                    {
                        _item = fresh;
                        _read = WriteTime(fresh);
                    }
                }
                return _item;
            }
        }

        static DateTime WriteTime(Item item)
        {
            return item.IsNew ? DateTime.MinValue : File.GetLastWriteTimeUtc(item.FilePath);
        }

        void Change(string name, Action<Item> change)
        {
            change(Current);
            _modified = true;
            if (_propertyChange != null)
                _propertyChange(name);
        }

        /// <summary>Empty until the item is saved.</summary>
        public string EntryID { get { return Current.IsNew ? string.Empty : Current.EntryID; } }
        public string Subject { get { return Current.Subject; } set { Change("Subject", i => i.Subject = value); } }
        public string Body { get { return Current.Body; } set { Change("Body", i => i.Body = value); } }
        public string MessageClass { get { return Current.MessageClass; } set { Change("MessageClass", i => i.MessageClass = value); } }
        public DateTime CreationTime { get { return Current.CreationTime.ToLocalTime(); } }
        public DateTime ReceivedTime { get { return Current.ReceivedTime.ToLocalTime(); } }
        public object Parent { get { return new StoreFolder(Session, Current.Folder); } }
        public UserProperties UserProperties { get { return new ItemUserProperties(this); } }
        public FormDescription FormDescription { get { return new ItemFormDescription(this); } }
        public Inspector GetInspector { get { return Session.Application.Inspectors.For(this); } }

        public string ConversationTopic
        {
            get { return (string)Current.GetProperty(PR_CONVERSATION_TOPIC) ?? ResponsePrefix.Replace(Subject, string.Empty); }
        }

        /// <summary>Hex of the index: a 22-byte header (from creation time and entry id when the item has none), 5 bytes per response.</summary>
        public string ConversationIndex
        {
            get { return BitConverter.ToString(ConversationIndexBytes()).Replace("-", string.Empty); }
        }

        byte[] ConversationIndexBytes()
        {
            byte[] index = Current.GetProperty(PR_CONVERSATION_INDEX) as byte[];
            if (index != null)
                return index;
            Guid id;
            if (!Guid.TryParse(Current.EntryID, out id))
                id = Guid.Empty;
            return new byte[] { 1 }.Concat(Enumerable.Reverse(BitConverter.GetBytes(Current.CreationTime.ToFileTimeUtc())).Take(5)).Concat(id.ToByteArray()).ToArray();
        }

        internal void SetNamed(string name, object value)
        {
            // Setting a user property raises PropertyChange with the property's name in this stub,
            // where Outlook raises CustomPropertyChange instead.
            Change(name, i => i.SetNamed(name, value));
        }

        /// <summary>Raises Write; unless cancelled, writes the item to its folder.</summary>
        public void Save()
        {
            bool cancel = false;
            if (_write != null)
                _write(ref cancel);
            if (!cancel)
                Store();
        }

        void Store()
        {
            Item item = Current;
            _modified = false;
            if (SharedFile != null)
            {
                MsgFile.Save(item, SharedFile);
                return;
            }
            item.Save();
            _read = WriteTime(item);
            Session.Saved(this);
        }

        /// <summary>Opens the item in its inspector: NewInspector, then the item's Open.</summary>
        public void Display(object Modal = null)
        {
            // Modal is ignored in this stub; in Outlook, true opens the inspector as a modal
            // window.
            Session.Application.Inspectors.Open(this);
        }

        /// <summary>Closes the item's inspector, or the item itself when it has none.</summary>
        public void Close(OlInspectorClose SaveMode)
        {
            if (Inspector != null && Inspector.Shown)
                Inspector.Close(SaveMode);
            else
                CloseItem(SaveMode);
        }

        /// <summary>Raises Close; unless cancelled, saves or drops the unsaved changes.</summary>
        internal bool CloseItem(OlInspectorClose saveMode)
        {
            // A close asked for while the item's Close event runs is not started again, as in Outlook.
            if (_closing)
                return false;
            bool cancel = false;
            _closing = true;
            try
            {
                if (_close != null)
                    _close(ref cancel);
            }
            finally
            {
                _closing = false;
            }
            if (cancel)
                return false;
            // olPromptForSave saves here without asking, whereas Outlook asks the user whether to
            // save the changes.
            if (_modified && saveMode != OlInspectorClose.olDiscard)
                Save();
            else if (_modified && !_item.IsNew)
            {
                _modified = false;
                _read = DateTime.MinValue;
            }
            Inspector = null;
            return true;
        }

        internal bool RaiseOpen()
        {
            bool cancel = false;
            if (_open != null)
                _open(ref cancel);
            return !cancel;
        }

        /// <summary>Raises Send; unless cancelled, the item is sent as the mailbox owner into Sent Items and its window closes.</summary>
        public void Send()
        {
            bool cancel = false;
            if (_send != null)
                _send(ref cancel);
            if (cancel)
                return;
            Item item = Current;
            Owner owner = item.Folder.Store.Owner;
            item.SenderName = owner.DisplayName;
            item.SenderEmail = owner.SmtpAddress;
            item.ReceivedTime = DateTime.UtcNow;
            item.SetProperty(Item.PR_CLIENT_SUBMIT_TIME, item.ReceivedTime);
            // The item goes straight to Sent Items and nothing is delivered to the recipients;
            // Outlook puts a sent item in the Outbox until it is transmitted.
            item.MoveTo(((StoreFolder)Session.GetDefaultFolder(OlDefaultFolders.olFolderSentMail)).Folder);
            SharedFile = null;
            Store();
            if (Inspector != null && Inspector.Shown)
                Session.Application.Inspectors.Remove(Inspector);
            Inspector = null;
        }

        public MailItem Reply()
        {
            return Respond("RE: ", false, false, _reply == null ? (Func<object, bool>)null : r => { bool c = false; _reply(r, ref c); return c; });
        }

        public MailItem ReplyAll()
        {
            return Respond("RE: ", true, false, _replyAll == null ? (Func<object, bool>)null : r => { bool c = false; _replyAll(r, ref c); return c; });
        }

        public MailItem Forward()
        {
            return Respond("FW: ", false, true, _forward == null ? (Func<object, bool>)null : r => { bool c = false; _forward(r, ref c); return c; });
        }

        /// <summary>A new unsaved mail in Drafts answering this item; null when the event handler cancels.</summary>
        MailItem Respond(string prefix, bool all, bool forward, Func<object, bool> cancelled)
        {
            Item source = Current;
            Item response = ((StoreFolder)Session.GetDefaultFolder(OlDefaultFolders.olFolderDrafts)).Folder.CreateItem("IPM.Note");
            string topic = ConversationTopic;
            response.Subject = prefix + topic;
            response.Body = Environment.NewLine + Environment.NewLine + "-----Original Message-----" + Environment.NewLine
                + "From: " + source.SenderName + Environment.NewLine + "Subject: " + source.Subject + Environment.NewLine + Environment.NewLine + source.Body;
            if (forward)
                response.Attachments.AddRange(source.Attachments.Select(a => new StoreAttachment { FileName = a.FileName, Data = a.Data }));
            else
            {
                string self = source.Folder.Store.Owner.SmtpAddress;
                response.Recipients.Add(new StoreRecipient { Name = source.SenderName, Address = source.SenderEmail });
                if (all)
                    response.Recipients.AddRange(source.Recipients
                        .Where(r => r.Type != StoreRecipient.Bcc && !Ids.Same(r.Address, self) && !Ids.Same(r.Address, source.SenderEmail))
                        .Select(r => new StoreRecipient { Name = r.Name, Address = r.Address, Type = r.Type }));
            }
            response.SetProperty(PR_CONVERSATION_TOPIC, topic);
            response.SetProperty(PR_CONVERSATION_INDEX, ConversationIndexBytes().Concat(BitConverter.GetBytes(DateTime.UtcNow.Ticks).Take(5)).ToArray());
            MailItem result = (MailItem)Session.Wrap(response);
            return cancelled != null && cancelled(result) ? null : result;
        }

        event ItemEvents_10_OpenEventHandler ItemEvents_10_Event.Open { add { _open += value; } remove { _open -= value; } }
        event ItemEvents_10_CloseEventHandler ItemEvents_10_Event.Close { add { _close += value; } remove { _close -= value; } }
        event ItemEvents_10_WriteEventHandler ItemEvents_10_Event.Write { add { _write += value; } remove { _write -= value; } }
        event ItemEvents_10_SendEventHandler ItemEvents_10_Event.Send { add { _send += value; } remove { _send -= value; } }
        event ItemEvents_10_ReplyEventHandler ItemEvents_10_Event.Reply { add { _reply += value; } remove { _reply -= value; } }
        event ItemEvents_10_ReplyAllEventHandler ItemEvents_10_Event.ReplyAll { add { _replyAll += value; } remove { _replyAll -= value; } }
        event ItemEvents_10_ForwardEventHandler ItemEvents_10_Event.Forward { add { _forward += value; } remove { _forward -= value; } }
        event ItemEvents_10_PropertyChangeEventHandler ItemEvents_10_Event.PropertyChange { add { _propertyChange += value; } remove { _propertyChange -= value; } }
        /// <summary>
        /// Handlers are stored but never called, since nothing in this stub adds an attachment;
        /// Outlook raises AttachmentAdd when one is added to the item.
        /// </summary>
        event ItemEvents_10_AttachmentAddEventHandler ItemEvents_10_Event.AttachmentAdd { add { _attachmentAdd += value; } remove { _attachmentAdd -= value; } }
    }

    sealed class StoreMailItem : StoreItem, MailItem { internal StoreMailItem(OutlookNameSpace s, Item i) : base(s, i) { } }
    sealed class StorePostItem : StoreItem, PostItem { internal StorePostItem(OutlookNameSpace s, Item i) : base(s, i) { } }
    sealed class StoreAppointmentItem : StoreItem, AppointmentItem { internal StoreAppointmentItem(OutlookNameSpace s, Item i) : base(s, i) { } }
    sealed class StoreMeetingItem : StoreItem, MeetingItem { internal StoreMeetingItem(OutlookNameSpace s, Item i) : base(s, i) { } }
    sealed class StoreTaskItem : StoreItem, TaskItem { internal StoreTaskItem(OutlookNameSpace s, Item i) : base(s, i) { } }
    sealed class StoreTaskRequestItem : StoreItem, TaskRequestItem { internal StoreTaskRequestItem(OutlookNameSpace s, Item i) : base(s, i) { } }
    sealed class StoreTaskRequestAcceptItem : StoreItem, TaskRequestAcceptItem { internal StoreTaskRequestAcceptItem(OutlookNameSpace s, Item i) : base(s, i) { } }
    sealed class StoreTaskRequestDeclineItem : StoreItem, TaskRequestDeclineItem { internal StoreTaskRequestDeclineItem(OutlookNameSpace s, Item i) : base(s, i) { } }
    sealed class StoreTaskRequestUpdateItem : StoreItem, TaskRequestUpdateItem { internal StoreTaskRequestUpdateItem(OutlookNameSpace s, Item i) : base(s, i) { } }
    sealed class StoreContactItem : StoreItem, ContactItem { internal StoreContactItem(OutlookNameSpace s, Item i) : base(s, i) { } }
    sealed class StoreDistListItem : StoreItem, DistListItem { internal StoreDistListItem(OutlookNameSpace s, Item i) : base(s, i) { } }
    sealed class StoreDocumentItem : StoreItem, DocumentItem { internal StoreDocumentItem(OutlookNameSpace s, Item i) : base(s, i) { } }
    sealed class StoreJournalItem : StoreItem, JournalItem { internal StoreJournalItem(OutlookNameSpace s, Item i) : base(s, i) { } }
    sealed class StoreRemoteItem : StoreItem, RemoteItem { internal StoreRemoteItem(OutlookNameSpace s, Item i) : base(s, i) { } }
    sealed class StoreReportItem : StoreItem, ReportItem { internal StoreReportItem(OutlookNameSpace s, Item i) : base(s, i) { } }
    sealed class StoreNoteItem : StoreItem, NoteItem { internal StoreNoteItem(OutlookNameSpace s, Item i) : base(s, i) { } }

    sealed class ItemUserProperties : UserProperties
    {
        readonly StoreItem _item;

        public ItemUserProperties(StoreItem item)
        {
            _item = item;
        }

        public UserProperty Find(string Name, object Custom = null)
        {
            // Custom is ignored, so any named property of the item is found, whereas Outlook uses
            // it to choose between custom and built-in properties.
            return _item.Current.GetNamed(Name) == null ? null : new ItemUserProperty(_item, Name);
        }
    }

    sealed class ItemUserProperty : UserProperty
    {
        readonly StoreItem _item;

        public ItemUserProperty(StoreItem item, string name)
        {
            _item = item;
            Name = name;
        }

        public string Name { get; }
        public object Value { get { return _item.Current.GetNamed(Name); } set { _item.SetNamed(Name, value); } }
    }
}
