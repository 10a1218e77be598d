// Replacement for the Redemption MAPI library (namespace Redemption) over stubs/MailStore: folders.
// Above a store's IPM root stands the store's root folder (no folder of the store stand-in: no
// name, no entry id, no parent), as in a MAPI store.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MailStore;

namespace Redemption
{
    public class RDOFolder
    {
        readonly Store _store;

        internal RDOFolder(Folder folder)
        {
            Folder = folder;
            _store = folder.Store;
        }

        /// <summary>The store's root folder.</summary>
        RDOFolder(Store store)
        {
            _store = store;
        }

        /// <summary>The folder of the store stand-in; null for the store's root folder.</summary>
        internal Folder Folder { get; }

        public string Name
        {
            get { return Folder == null ? string.Empty : Folder.Name; }
        }

        public string EntryID
        {
            get { return Folder == null ? string.Empty : Folder.EntryID; }
        }

        public string StoreID
        {
            get { return _store.EntryID; }
        }

        public RDOFolder Parent
        {
            get
            {
                if (Folder == null)
                    return null;
                return Folder.IsIpmRoot ? new RDOFolder(_store) : new RDOFolder(Folder.Parent);
            }
        }

        public RDOStore Store
        {
            get { return RDOStore.Create(_store); }
        }

        public RDOFolders Folders
        {
            get
            {
                IList<Folder> folders = Folder == null ? new List<Folder> { _store.IpmRoot } : Folder.Folders;
                return new RDOFolders(folders.Select(f => new RDOFolder(f)).ToList());
            }
        }

        public PropertyFields Fields
        {
            get { return new PropertyFields(get_Fields, null); }
        }

        /// <summary>
        /// PR_SOURCE_KEY and PR_LONGTERM_ENTRYID_FROM_TABLE: the entry id's bytes; PR_CREATION_TIME
        /// and PR_LAST_MODIFICATION_TIME: the creation time (a folder of the stand-in never changes).
        /// Other properties are not kept for folders.
        /// </summary>
        public object get_Fields(int PropTag)
        {
            if (Folder == null)
                return null;
            switch (Mapi.Id(PropTag))
            {
                case Mapi.PR_SOURCE_KEY:
                case Mapi.PR_LONGTERM_ENTRYID_FROM_TABLE:
                    return Mapi.EntryIdBytes(Folder.EntryID);
                case Item.PR_CREATION_TIME:
                case Mapi.PR_LAST_MODIFICATION_TIME:
                    return Folder.CreationTime.ToLocalTime();
                default:
                    return null;
            }
        }
    }

    /// <summary>The subfolders, 1-based as in MAPI.</summary>
    public class RDOFolders : IEnumerable
    {
        readonly IList<RDOFolder> _folders;

        internal RDOFolders(IList<RDOFolder> folders)
        {
            _folders = folders;
        }

        public int Count
        {
            get { return _folders.Count; }
        }

        public RDOFolder this[int Index]
        {
            get { return _folders[Index - 1]; }
        }

        public IEnumerator GetEnumerator()
        {
            return _folders.GetEnumerator();
        }
    }
}
