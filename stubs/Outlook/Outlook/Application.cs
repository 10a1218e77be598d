// Stand-in for Outlook's Application, NameSpace and folders (Microsoft.Office.Interop.Outlook) over
// stubs/MailStore: the session is a MailStore.MailRoot, folders are MailStore.Folders, and
// MAPIOBJECT hands the MailStore object to the Redemption replacement, as Outlook hands its MAPI
// object to Redemption.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using MailStore;

namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>
    /// The host's Outlook: made over a mailbox root, with one explorer open on the Inbox. It is
    /// also the service provider the host hands to the add-in's constructor (GetService gives it).
    /// </summary>
    public sealed class OutlookApplication : Application, IServiceProvider
    {
        object _activeWindow;
        OutlookExplorer _activeExplorer;

        public OutlookApplication(MailRoot root)
        {
            Session = new OutlookNameSpace(this, root);
            Explorers = new OutlookExplorers(this);
            Inspectors = new OutlookInspectors(this);
            COMAddIns = new Microsoft.Office.Core.COMAddIns();
            MAPIFolder inbox = root.DefaultStore == null ? null : Session.GetDefaultFolder(OlDefaultFolders.olFolderInbox);
            Explorers.Add(inbox);
        }

        public OutlookNameSpace Session { get; }
        public OutlookExplorers Explorers { get; }
        public OutlookInspectors Inspectors { get; }
        public Microsoft.Office.Core.COMAddIns COMAddIns { get; }
        public Application Application { get { return this; } }
        public string Version { get { return "14.0.0.0"; } }
        NameSpace _Application.Session { get { return Session; } }
        Explorers _Application.Explorers { get { return Explorers; } }
        Inspectors _Application.Inspectors { get { return Inspectors; } }

        /// <summary>The explorer activated last, or the last one opened.</summary>
        public Explorer ActiveExplorer()
        {
            return Explorers.List.Contains(_activeExplorer) ? _activeExplorer : Explorers.List.LastOrDefault();
        }

        /// <summary>The window activated last: an Explorer or an Inspector.</summary>
        public object ActiveWindow()
        {
            return _activeWindow ?? ActiveExplorer();
        }

        internal void SetActiveWindow(object window)
        {
            object previous = _activeWindow;
            _activeWindow = window;
            if (window is OutlookExplorer)
                _activeExplorer = (OutlookExplorer)window;
            if (previous != window && previous is OutlookInspector)
                ((OutlookInspector)previous).OnDeactivate();
        }

        internal void WindowClosed(object window)
        {
            if (_activeWindow == window)
                _activeWindow = null;
        }

        /// <summary>Reads a .msg or .oft file into a new, unsaved item of the folder (Drafts when none is given).</summary>
        public object CreateItemFromTemplate(string TemplatePath, object InFolder = null)
        {
            StoreFolder folder = InFolder as StoreFolder ?? (StoreFolder)Session.GetDefaultFolder(OlDefaultFolders.olFolderDrafts);
            return Session.Wrap(MsgFile.Load(TemplatePath, folder.Folder));
        }

        object IServiceProvider.GetService(Type serviceType)
        {
            return serviceType.IsInstanceOfType(this) ? this : null;
        }
    }

    public sealed class OutlookNameSpace : NameSpace
    {
        static readonly Dictionary<OlDefaultFolders, string> DefaultFolderNames = new Dictionary<OlDefaultFolders, string>
        {
            { OlDefaultFolders.olFolderInbox, "Inbox" }, { OlDefaultFolders.olFolderCalendar, "Calendar" },
            { OlDefaultFolders.olFolderContacts, "Contacts" }, { OlDefaultFolders.olFolderTasks, "Tasks" },
            { OlDefaultFolders.olFolderDrafts, "Drafts" }, { OlDefaultFolders.olFolderSentMail, "Sent Items" },
            { OlDefaultFolders.olFolderDeletedItems, "Deleted Items" }, { OlDefaultFolders.olFolderOutbox, "Outbox" },
            { OlDefaultFolders.olFolderNotes, "Notes" }, { OlDefaultFolders.olFolderJournal, "Journal" }
        };

        // One wrapper per item, so that events hooked on an item reach whoever raises them.
        readonly Dictionary<string, StoreItem> _items = new Dictionary<string, StoreItem>();

        internal OutlookNameSpace(OutlookApplication application, MailRoot root)
        {
            Application = application;
            Root = root;
        }

        internal OutlookApplication Application { get; }
        internal MailRoot Root { get; }
        public object MAPIOBJECT { get { return Root; } }

        /// <summary>Online unless the host sets another mode.</summary>
        public OlExchangeConnectionMode ExchangeConnectionMode { get; set; } = OlExchangeConnectionMode.olOnline;

        public bool Offline
        {
            get { return ExchangeConnectionMode == OlExchangeConnectionMode.olOffline || ExchangeConnectionMode == OlExchangeConnectionMode.olCachedOffline; }
        }

        public Recipient CurrentUser
        {
            get { return new OwnerRecipient(DefaultStore.Owner); }
        }

        Store DefaultStore
        {
            get
            {
                Store store = Root.DefaultStore;
                if (store == null)
                    throw new InvalidOperationException("The mailbox root " + Root.Directory + " holds no mailbox.");
                return store;
            }
        }

        /// <summary>The default folder of the mailbox by its usual name, made on first use under the IPM root.</summary>
        public MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType)
        {
            return new StoreFolder(this, DefaultStore.IpmRoot.CreateFolder(DefaultFolderNames[FolderType]));
        }

        public object GetItemFromID(string EntryIDItem, object EntryIDStore = null)
        {
            Item item = Root.FindItem(EntryIDItem);
            return item == null ? null : Wrap(item);
        }

        /// <summary>The item saved in a .msg file, as stored there; it has no entry id, and saving it writes the file.</summary>
        public object OpenSharedItem(string Path)
        {
            StoreItem item = (StoreItem)Wrap(MsgFile.Load(Path, ((StoreFolder)GetDefaultFolder(OlDefaultFolders.olFolderDrafts)).Folder));
            item.SharedFile = Path;
            return item;
        }

        /// <summary>Host: the folder of the entry id (as MailStore.Folder.EntryID), or null.</summary>
        public MAPIFolder GetFolderFromID(string EntryIDFolder)
        {
            MailStore.Folder folder = Root.FindFolder(EntryIDFolder);
            return folder == null ? null : new StoreFolder(this, folder);
        }

        internal object Wrap(Item item)
        {
            lock (_items)
            {
                StoreItem wrapper;
                if (!item.IsNew && _items.TryGetValue(Ids.Normalize(item.EntryID), out wrapper))
                    return wrapper;
                wrapper = StoreItem.Create(this, item);
                if (!item.IsNew)
                    _items[Ids.Normalize(item.EntryID)] = wrapper;
                return wrapper;
            }
        }

        internal void Saved(StoreItem wrapper)
        {
            lock (_items)
                _items[Ids.Normalize(wrapper.EntryID)] = wrapper;
        }
    }

    sealed class OwnerRecipient : Recipient
    {
        readonly Owner _owner;

        public OwnerRecipient(Owner owner)
        {
            _owner = owner;
        }

        public string Name { get { return _owner.DisplayName; } }
        public string Address { get { return _owner.SmtpAddress; } }
        public string EntryID { get { return _owner.EntryID; } }
        public OlDisplayType DisplayType { get { return OlDisplayType.olUser; } }
    }

    sealed class StoreFolder : Folder
    {
        readonly OutlookNameSpace _session;

        internal StoreFolder(OutlookNameSpace session, MailStore.Folder folder)
        {
            _session = session;
            Folder = folder;
        }

        internal MailStore.Folder Folder { get; }
        public object MAPIOBJECT { get { return Folder; } }
        public string EntryID { get { return Folder.EntryID; } }
        public string StoreID { get { return Folder.Store.EntryID; } }

        /// <summary>The IPM root is named after its store, as Outlook shows a mailbox's top folder.</summary>
        public string Name { get { return Folder.IsIpmRoot ? Folder.Store.Name : Folder.Name; } }

        /// <summary>The parent folder; the NameSpace for a store's top folder.</summary>
        public object Parent
        {
            get { return Folder.IsIpmRoot ? (object)_session : new StoreFolder(_session, Folder.Parent); }
        }

        public Items Items
        {
            get { return new FolderItems(Folder.Items.Select(_session.Wrap).ToList()); }
        }
    }

    sealed class FolderItems : Items
    {
        static readonly Regex Condition = new Regex(@"\[(\w+)\]\s*(=|<>)\s*(?:""([^""]*)""|'([^']*)')");
        readonly IList<object> _items;

        internal FolderItems(IList<object> items)
        {
            _items = items;
        }

        public int Count { get { return _items.Count; } }

        /// <summary>1-based, as Outlook's collections.</summary>
        public object this[object Index] { get { return _items[Convert.ToInt32(Index) - 1]; } }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        /// <summary>The items that meet every "[Property] = "value"" (or &lt;&gt;) condition of the filter.</summary>
        public Items Restrict(string Filter)
        {
            MatchCollection conditions = Condition.Matches(Filter);
            return new FolderItems(_items.Where(item => conditions.Cast<Match>().All(c => Meets(item, c))).ToList());
        }

        static bool Meets(object item, Match condition)
        {
            PropertyInfo property = item.GetType().GetProperty(condition.Groups[1].Value, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            string value = condition.Groups[3].Success ? condition.Groups[3].Value : condition.Groups[4].Value;
            bool equal = property != null && string.Equals(Convert.ToString(property.GetValue(item, null)), value, StringComparison.OrdinalIgnoreCase);
            return condition.Groups[2].Value == "=" ? equal : !equal;
        }
    }

    /// <summary>Publishing keeps the form in the personal forms list, personal-forms.txt in the mailbox root folder,
    /// one form to a message class: the class of the standard form it is based on and the form's name
    /// (IPM.Note + PamMessage = IPM.Note.PamMessage), as Outlook names a published form.</summary>
    sealed class ItemFormDescription : FormDescription
    {
        readonly StoreItem _item;

        public ItemFormDescription(StoreItem item)
        {
            _item = item;
            DisplayName = item.Subject;
        }

        public string DisplayName { get; set; }

        public void PublishForm(OlFormRegistry Registry, object Folder = null)
        {
            if (Registry != OlFormRegistry.olPersonalRegistry)
                throw new NotSupportedException("Only the personal forms library is kept here.");
            string file = Path.Combine(_item.Session.Root.Directory, "personal-forms.txt");
            List<string> lines = File.Exists(file) ? File.ReadAllLines(file).ToList() : new List<string>();
            string messageClass = string.Join(".", _item.MessageClass.Split('.').Take(2)) + "." + DisplayName;
            lines.RemoveAll(l => l.EndsWith("\t" + messageClass, StringComparison.OrdinalIgnoreCase));
            lines.Add(DisplayName + "\t" + messageClass);
            File.WriteAllLines(file, lines);
        }
    }
}
