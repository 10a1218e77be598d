// Stand-in for an Exchange folder: a directory holding folder.xml (entry id, name, creation time),
// one file per item and one directory per subfolder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace MailStore
{
    public sealed class Folder
    {
        internal const string FileName = "folder.xml";

        internal Folder(Store store, string directory)
        {
            Store = store;
            Directory = directory;
            XElement x = XElement.Load(Path.Combine(directory, FileName));
            EntryID = (string)x.Attribute("EntryID");
            Name = (string)x.Attribute("Name");
            CreationTime = (DateTime)x.Attribute("CreationTime");
        }

        internal static void Create(string directory, string name)
        {
            System.IO.Directory.CreateDirectory(directory);
            new XElement("Folder", new XAttribute("EntryID", Ids.New()), new XAttribute("Name", name),
                new XAttribute("CreationTime", DateTime.UtcNow)).Save(Path.Combine(directory, FileName));
        }

        internal static string SafeName(string name)
        {
            foreach (char c in Path.GetInvalidFileNameChars())
                name = name.Replace(c, '_');
            return name;
        }

        public Store Store { get; }
        public string Directory { get; }
        public string EntryID { get; }
        public string Name { get; }
        public DateTime CreationTime { get; }

        public bool IsIpmRoot
        {
            get { return string.Equals(Path.GetFullPath(Directory), Path.GetFullPath(Store.IpmRoot.Directory), StringComparison.Ordinal); }
        }

        /// <summary>The parent folder; null for the IPM root.</summary>
        public Folder Parent
        {
            get { return IsIpmRoot ? null : new Folder(Store, Path.GetDirectoryName(Directory)); }
        }

        /// <summary>The path below the IPM root, as "Inbox/Sub".</summary>
        public string RelativePath
        {
            get
            {
                Folder parent = Parent;
                if (parent == null)
                    return string.Empty;
                return parent.IsIpmRoot ? Name : parent.RelativePath + "/" + Name;
            }
        }

        public IList<Folder> Folders
        {
            get
            {
                return System.IO.Directory.GetDirectories(Directory)
                    .Where(d => File.Exists(System.IO.Path.Combine(d, FileName)))
                    .Select(d => new Folder(Store, d))
                    .OrderBy(f => f.Name, StringComparer.OrdinalIgnoreCase).ToList();
            }
        }

        public Folder GetFolder(string name)
        {
            return Folders.FirstOrDefault(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public Folder CreateFolder(string name)
        {
            // If a subfolder of that name already exists, compared without regard to case, it is
            // returned instead of an error. Outlook's Folders.Add raises an error when the name is
            // already taken.
            Folder existing = GetFolder(name);
            if (existing != null)
                return existing;
            string directory = System.IO.Path.Combine(Directory, SafeName(name));
            Create(directory, name);
            return new Folder(Store, directory);
        }

        /// <summary>The items, oldest first.</summary>
        public IList<Item> Items
        {
            get
            {
                return System.IO.Directory.GetFiles(Directory, "*" + Item.Extension)
                    .Select(f => Item.Load(this, f))
                    .OrderBy(i => i.ReceivedTime).ThenBy(i => i.CreationTime).ToList();
            }
        }

        public Item FindItem(string entryId)
        {
            string file = System.IO.Path.Combine(Directory, Ids.Normalize(entryId) + Item.Extension);
            return File.Exists(file) ? Item.Load(this, file) : null;
        }

        /// <summary>A new item of the class; it is written by Save.</summary>
        public Item CreateItem(string messageClass)
        {
            return new Item(this, messageClass);
        }

        public bool Same(Folder other)
        {
            return other != null && Ids.Same(EntryID, other.EntryID);
        }
    }
}
