// Stand-in for Outlook's object model (Microsoft.Office.Interop.Outlook): the interfaces, event
// interfaces, delegates and enums that the add-in names, with only the members it uses. The classes
// that implement them over stubs/MailStore are in Application.cs, Items.cs and Windows.cs.
using System;
using System.Collections;

namespace Microsoft.Office.Interop.Outlook
{
    public interface _Application
    {
        Application Application { get; }
        string Version { get; }
        NameSpace Session { get; }
        Explorers Explorers { get; }
        Inspectors Inspectors { get; }
        Microsoft.Office.Core.COMAddIns COMAddIns { get; }
        Explorer ActiveExplorer();
        object ActiveWindow();
        object CreateItemFromTemplate(string TemplatePath, object InFolder = null);
    }

    public interface Application : _Application
    {
    }

    public interface NameSpace
    {
        object MAPIOBJECT { get; }
        Recipient CurrentUser { get; }
        bool Offline { get; }
        OlExchangeConnectionMode ExchangeConnectionMode { get; }
        MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType);
        object GetItemFromID(string EntryIDItem, object EntryIDStore = null);
        object OpenSharedItem(string Path);
    }

    public interface Recipient
    {
        string Name { get; }
        string Address { get; }
        string EntryID { get; }
        OlDisplayType DisplayType { get; }
    }

    public interface MAPIFolder
    {
        object MAPIOBJECT { get; }
        string Name { get; }
        string EntryID { get; }
        string StoreID { get; }
        object Parent { get; }
        Items Items { get; }
    }

    public interface Folder : MAPIFolder
    {
    }

    public interface Items : IEnumerable
    {
        int Count { get; }
        object this[object Index] { get; }
        Items Restrict(string Filter);
    }

    public interface UserProperties
    {
        UserProperty Find(string Name, object Custom = null);
    }

    public interface UserProperty
    {
        string Name { get; }
        object Value { get; set; }
    }

    public interface Attachment
    {
        string FileName { get; }
    }

    public interface FormDescription
    {
        string DisplayName { get; set; }
        void PublishForm(OlFormRegistry Registry, object Folder = null);
    }

    /// <summary>Not in Outlook: the members the add-in uses on every item type, shared by the item interfaces.</summary>
    public interface ItemCommon
    {
        object MAPIOBJECT { get; }
        string EntryID { get; }
        string Subject { get; set; }
        string MessageClass { get; set; }
        DateTime CreationTime { get; }
        object Parent { get; }
        UserProperties UserProperties { get; }
        FormDescription FormDescription { get; }
        Inspector GetInspector { get; }
        void Close(OlInspectorClose SaveMode);
        void Display(object Modal = null);
    }

    public interface MailItem : ItemCommon, ItemEvents_10_Event
    {
        DateTime ReceivedTime { get; }
        string ConversationTopic { get; }
        string ConversationIndex { get; }
        new MailItem Forward();
    }

    public interface PostItem : ItemCommon, ItemEvents_10_Event { }
    public interface AppointmentItem : ItemCommon, ItemEvents_10_Event { }
    public interface MeetingItem : ItemCommon, ItemEvents_10_Event { }
    public interface TaskItem : ItemCommon, ItemEvents_10_Event { }
    public interface TaskRequestItem : ItemCommon, ItemEvents_10_Event { }
    public interface TaskRequestAcceptItem : ItemCommon, ItemEvents_10_Event { }
    public interface TaskRequestDeclineItem : ItemCommon, ItemEvents_10_Event { }
    public interface TaskRequestUpdateItem : ItemCommon, ItemEvents_10_Event { }
    public interface ContactItem : ItemCommon, ItemEvents_10_Event { }
    public interface DistListItem : ItemCommon, ItemEvents_10_Event { }
    public interface DocumentItem : ItemCommon, ItemEvents_10_Event { }
    public interface JournalItem : ItemCommon, ItemEvents_10_Event { }
    public interface RemoteItem : ItemCommon, ItemEvents_10_Event { }
    public interface ReportItem : ItemCommon, ItemEvents_10_Event { }
    public interface NoteItem : ItemCommon { }

    public interface ItemEvents_10_Event
    {
        event ItemEvents_10_OpenEventHandler Open;
        event ItemEvents_10_CloseEventHandler Close;
        event ItemEvents_10_WriteEventHandler Write;
        event ItemEvents_10_SendEventHandler Send;
        event ItemEvents_10_ReplyEventHandler Reply;
        event ItemEvents_10_ReplyAllEventHandler ReplyAll;
        event ItemEvents_10_ForwardEventHandler Forward;
        event ItemEvents_10_PropertyChangeEventHandler PropertyChange;
        event ItemEvents_10_AttachmentAddEventHandler AttachmentAdd;
    }

    public delegate void ItemEvents_10_OpenEventHandler(ref bool Cancel);
    public delegate void ItemEvents_10_CloseEventHandler(ref bool Cancel);
    public delegate void ItemEvents_10_WriteEventHandler(ref bool Cancel);
    public delegate void ItemEvents_10_SendEventHandler(ref bool Cancel);
    public delegate void ItemEvents_10_ReplyEventHandler(object Response, ref bool Cancel);
    public delegate void ItemEvents_10_ReplyAllEventHandler(object Response, ref bool Cancel);
    public delegate void ItemEvents_10_ForwardEventHandler(object Forward, ref bool Cancel);
    public delegate void ItemEvents_10_PropertyChangeEventHandler(string Name);
    public delegate void ItemEvents_10_AttachmentAddEventHandler(Attachment Attachment);

    public interface _Explorer
    {
        MAPIFolder CurrentFolder { get; set; }
        Selection Selection { get; }
        Microsoft.Office.Core.CommandBars CommandBars { get; }
        /// <summary>
        /// Read-only through this interface in this stub, while Outlook's Explorer also lets Left,
        /// Top, Width and Height be set.
        /// </summary>
        int Left { get; }
        int Top { get; }
        int Width { get; }
        int Height { get; }
    }

    public interface Explorer : _Explorer, ExplorerEvents_10_Event
    {
    }

    public interface ExplorerEvents_10_Event
    {
        event ExplorerEvents_10_FolderSwitchEventHandler FolderSwitch;
        event ExplorerEvents_10_SelectionChangeEventHandler SelectionChange;
        event ExplorerEvents_10_ViewSwitchEventHandler ViewSwitch;
        event ExplorerEvents_10_CloseEventHandler Close;
    }

    public delegate void ExplorerEvents_10_FolderSwitchEventHandler();
    public delegate void ExplorerEvents_10_SelectionChangeEventHandler();
    public delegate void ExplorerEvents_10_ViewSwitchEventHandler();
    public delegate void ExplorerEvents_10_CloseEventHandler();

    public interface Selection : IEnumerable
    {
        int Count { get; }
        object this[object Index] { get; }
    }

    public interface Explorers : IEnumerable
    {
        int Count { get; }
        Explorer this[object Index] { get; }
        event ExplorersEvents_NewExplorerEventHandler NewExplorer;
    }

    public delegate void ExplorersEvents_NewExplorerEventHandler(Explorer Explorer);

    public interface _Inspector
    {
        object CurrentItem { get; }
        void Close(OlInspectorClose SaveMode);
        void Display(object Modal = null);
        void Activate();
    }

    public interface Inspector : _Inspector, InspectorEvents_10_Event
    {
    }

    public interface InspectorEvents_10_Event
    {
        event InspectorEvents_10_DeactivateEventHandler Deactivate;
        event InspectorEvents_10_CloseEventHandler Close;
    }

    public delegate void InspectorEvents_10_DeactivateEventHandler();
    public delegate void InspectorEvents_10_CloseEventHandler();

    public interface Inspectors : IEnumerable
    {
        int Count { get; }
        Inspector this[object Index] { get; }
        event InspectorsEvents_NewInspectorEventHandler NewInspector;
    }

    public delegate void InspectorsEvents_NewInspectorEventHandler(Inspector Inspector);

    public enum OlDefaultFolders
    {
        olFolderDeletedItems = 3, olFolderOutbox = 4, olFolderSentMail = 5, olFolderInbox = 6, olFolderCalendar = 9,
        olFolderContacts = 10, olFolderJournal = 11, olFolderNotes = 12, olFolderTasks = 13, olFolderDrafts = 16
    }

    public enum OlExchangeConnectionMode
    {
        olNoExchange = 0, olOffline = 100, olCachedOffline = 200, olDisconnected = 300, olCachedDisconnected = 400,
        olCachedConnectedHeaders = 500, olCachedConnectedDrizzle = 600, olCachedConnectedFull = 700, olOnline = 800
    }

    public enum OlDisplayType { olUser = 0 }

    public enum OlFormRegistry { olDefaultRegistry = 0, olPersonalRegistry = 2, olFolderRegistry = 3, olOrganizationRegistry = 4 }

    public enum OlInspectorClose { olSave = 0, olDiscard = 1, olPromptForSave = 2 }

    public enum OlSaveAsType { olMSG = 3, olMSGUnicode = 9 }
}
