// Replacement for the Redemption MAPI library (namespace Redemption) over stubs/MailStore: stores
// (the root's default mailbox is the primary one, other mailboxes are delegate mailboxes) and the
// address entry of a mailbox owner.
using System.Collections;
using System.Collections.Generic;
using MailStore;

namespace Redemption
{
    public enum TxStoreKind
    {
        skUnknown = 0,
        skPstAnsi = 1,
        skPstUnicode = 2,
        skPrimaryExchangeMailbox = 3,
        skDelegateExchangeMailbox = 4,
        skPublicFolders = 5
    }

    public class RDOStore
    {
        internal RDOStore(Store store)
        {
            Store = store;
        }

        internal static RDOStore Create(Store store)
        {
            return store.IsPublic ? new RDOStore(store) : new RDOExchangeMailboxStore(store);
        }

        internal Store Store { get; }

        public string EntryID
        {
            get { return Store.EntryID; }
        }

        public string Name
        {
            get { return Store.Name; }
        }

        /// <summary>
        /// Only public folders, primary or delegate mailbox come out in this stub; Redemption also
        /// reports PST kinds for PST stores.
        /// </summary>
        public TxStoreKind StoreKind
        {
            get
            {
                if (Store.IsPublic)
                    return TxStoreKind.skPublicFolders;
                Store primary = Store.Root.DefaultStore;
                return primary != null && Ids.Same(primary.EntryID, Store.EntryID) ? TxStoreKind.skPrimaryExchangeMailbox : TxStoreKind.skDelegateExchangeMailbox;
            }
        }

        public RDOFolder IPMRootFolder
        {
            get { return new RDOFolder(Store.IpmRoot); }
        }
    }

    public class RDOExchangeMailboxStore : RDOStore
    {
        internal RDOExchangeMailboxStore(Store store)
            : base(store)
        {
        }

        public RDOAddressEntry Owner
        {
            get { return new RDOAddressEntry(Store.Owner); }
        }
    }

    public class RDOStores : IEnumerable
    {
        readonly IList<RDOStore> _stores;

        internal RDOStores(IList<RDOStore> stores)
        {
            _stores = stores;
        }

        public IEnumerator GetEnumerator()
        {
            return _stores.GetEnumerator();
        }
    }

    /// <summary>A mailbox owner as the address book shows it.</summary>
    public class RDOAddressEntry
    {
        const int DT_MAILUSER = 0;
        readonly Owner _owner;

        internal RDOAddressEntry(Owner owner)
        {
            _owner = owner;
        }

        public string EntryID
        {
            get { return _owner.EntryID; }
        }

        /// <summary>
        /// Fixed at DT_MAILUSER in this stub whatever the owner is; Redemption gives the entry's
        /// own display type.
        /// </summary>
        public int DisplayType
        {
            get { return DT_MAILUSER; }
        }

        public PropertyFields Fields
        {
            get { return new PropertyFields(tag => Mapi.OwnerProperty(_owner, tag), null); }
        }
    }
}
