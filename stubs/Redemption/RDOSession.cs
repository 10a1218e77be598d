// Replacement for the Redemption MAPI library (namespace Redemption) over stubs/MailStore: the RDO
// session. It joins the MailStore.MailRoot that Outlook's NameSpace.MAPIOBJECT gives, or logs on to
// the root MAILSTORE_ROOT names; entry ids are MailStore's (unique across the root).
using System;
using System.Linq;
using System.Runtime.InteropServices;
using MailStore;

namespace Redemption
{
    public enum rdoDefaultFolders
    {
        olFolderInbox = 6
    }

    /// <summary>Options of GetMessageFromID; the store stand-in opens every item alike.</summary>
    public enum MessageFromIDOptionsEnum
    {
        mfMarkAsReadOnSave = 0x10000,
        mfOpenIfDeleted = 0x20000,
        mfUnencodedMsgid = 0x40000
    }

    /// <summary>The values of Outlook's OlExchangeConnectionMode.</summary>
    public enum rdoExchangeConnectionMode
    {
        olNoExchange = 0,
        olOnline = 800
    }

    [ProgId("MyDll.MyRDOSession")]
    public class RDOSession
    {
        MailRoot _root;

        /// <summary>Outlook's NameSpace.MAPIOBJECT, a MailStore.MailRoot: the session works on the same mailboxes.</summary>
        public object MAPIOBJECT
        {
            get { return _root; }
            set
            {
                _root = (MailRoot)value;
                Mapi.Shared = _root;
            }
        }

        /// <summary>Logs on to the mailbox root that MAILSTORE_ROOT names (the profile arguments have no use here).</summary>
        public void Logon(object ProfileName = null, object Password = null, object ShowDialog = null, object NewSession = null,
            object ParentWindowHandle = null, object NoMailbox = null)
        {
            _root = Mapi.FromEnvironment();
            Mapi.Shared = _root;
        }

        public void Logoff()
        {
            _root = null;
        }

        MailRoot Root
        {
            get
            {
                if (_root == null)
                    throw new COMException("The session is not logged on", Mapi.MAPI_E_NOT_INITIALIZED);
                return _root;
            }
        }

        MailStore.Store DefaultStore
        {
            get
            {
                MailStore.Store store = Root.DefaultStore;
                if (store == null)
                    throw new COMException("The profile has no mailbox store", Mapi.MAPI_E_NOT_FOUND);
                return store;
            }
        }

        /// <summary>The default folder of the mailbox, made under its IPM root on first use (as Outlook's stand-in does).</summary>
        public RDOFolder GetDefaultFolder(rdoDefaultFolders FolderType)
        {
            string name;
            switch (FolderType)
            {
                case rdoDefaultFolders.olFolderInbox: name = "Inbox"; break;
                default: throw new COMException("No default folder " + FolderType, Mapi.MAPI_E_NO_SUPPORT);
            }
            return new RDOFolder(DefaultStore.IpmRoot.CreateFolder(name));
        }

        /// <summary>The item of the entry id; the flags have no use here.</summary>
        public RDOMail GetMessageFromID(string EntryIDItem, object EntryIDStore = null, object Flags = null)
        {
            Item item = Root.FindItem(EntryIDItem);
            if (item == null)
                throw Mapi.NotFound("Message", EntryIDItem);
            return new RDOMailClass(item);
        }

        public RDOStore GetStoreFromID(string EntryID, object Flags = null)
        {
            MailStore.Store store = Root.FindStore(EntryID);
            if (store == null)
                throw Mapi.NotFound("Store", EntryID);
            return RDOStore.Create(store);
        }

        /// <summary>The folder of the entry id; the flags have no use here.</summary>
        public RDOFolder GetFolderFromID(string EntryIDFolder, object EntryIDStore = null, object Flags = null)
        {
            Folder folder = Root.FindFolder(EntryIDFolder);
            if (folder == null)
                throw Mapi.NotFound("Folder", EntryIDFolder);
            return new RDOFolder(folder);
        }

        public RDOStores Stores
        {
            get { return new RDOStores(Root.Stores.Select(RDOStore.Create).ToList()); }
        }

        /// <summary>The owner of the default mailbox.</summary>
        public RDOAddressEntry CurrentUser
        {
            get { return new RDOAddressEntry(DefaultStore.Owner); }
        }

        public bool CompareEntryIDs(string EntryID1, string EntryID2)
        {
            return Ids.Same(EntryID1, EntryID2);
        }

        /// <summary>Online while the profile's mailbox is there; no Exchange without one.</summary>
        public rdoExchangeConnectionMode ExchangeConnectionMode
        {
            get { return Root.DefaultStore != null ? rdoExchangeConnectionMode.olOnline : rdoExchangeConnectionMode.olNoExchange; }
        }
    }
}
