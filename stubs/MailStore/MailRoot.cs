// Stand-in for the Exchange server's mailboxes: a root folder that holds one folder per store
// (primary mailbox, public folders). Outlook's stand-in, the Redemption replacement and the archive
// server replacement all read and write this one store, as they all reach one Exchange mailbox.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MailStore
{
    public sealed class MailRoot
    {
        public MailRoot(string directory)
        {
            Directory = Path.GetFullPath(directory);
            System.IO.Directory.CreateDirectory(Directory);
        }

        public string Directory { get; }

        /// <summary>The stores, mailboxes first, in name order.</summary>
        public IList<Store> Stores
        {
            get
            {
                return System.IO.Directory.GetDirectories(Directory)
                    .Where(d => File.Exists(Path.Combine(d, Store.FileName)))
                    .Select(d => new Store(this, d))
                    .OrderBy(s => s.IsPublic).ThenBy(s => s.Name, StringComparer.OrdinalIgnoreCase)
                    .ToList();
            }
        }

        /// <summary>The first mailbox store: the logged-on user's.</summary>
        public Store DefaultStore
        {
            get { return Stores.FirstOrDefault(s => !s.IsPublic); }
        }

        public Store CreateStore(string name, bool isPublic, Owner owner)
        {
            return Store.Create(this, name, isPublic, owner);
        }

        public Store FindStore(string entryId)
        {
            return Stores.FirstOrDefault(s => Ids.Same(s.EntryID, entryId));
        }

        public Folder FindFolder(string entryId)
        {
            foreach (Store store in Stores)
            {
                Folder folder = store.FindFolder(entryId);
                if (folder != null)
                    return folder;
            }
            return null;
        }

        public Item FindItem(string entryId)
        {
            if (string.IsNullOrEmpty(entryId))
                return null;
            foreach (Store store in Stores)
            {
                string file = System.IO.Directory.GetFiles(store.Directory, Ids.Normalize(entryId) + Item.Extension, SearchOption.AllDirectories).FirstOrDefault();
                if (file != null)
                    return Item.Load(store.FolderOf(Path.GetDirectoryName(file)), file);
            }
            return null;
        }
    }

    /// <summary>Entry ids are upper-case hex.</summary>
    public static class Ids
    {
        public static string New()
        {
            return Guid.NewGuid().ToString("N").ToUpperInvariant();
        }

        public static string Normalize(string id)
        {
            return (id ?? string.Empty).Trim().ToUpperInvariant();
        }

        public static bool Same(string a, string b)
        {
            return !string.IsNullOrEmpty(a) && Normalize(a) == Normalize(b);
        }
    }

    public sealed class Owner
    {
        public string DisplayName { get; set; }
        public string SmtpAddress { get; set; }
        public string Account { get; set; }
        public string CommonName { get; set; }
        public string EntryID { get; set; }
    }
}
