// Stand-in for an Exchange store (mailbox or public folders): its owner, its IPM root folder and
// the ids of its named properties (PS_PUBLIC_STRINGS), kept in store.xml in the store's folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace MailStore
{
    /// <summary>
    /// Keeps one store as a folder on disk: store.xml holds its entry id, name, public flag, owner
    /// and named-property table, and the IPM folder beneath holds its folders; FindFolder and the
    /// named-property lookups read the files again on each call.
    /// </summary>
    public sealed class Store
    {
        internal const string FileName = "store.xml";
        internal const string IpmFolderName = "IPM";
        /// <summary>The property set of the named properties: PS_PUBLIC_STRINGS.</summary>
        public const string PublicStrings = "{00020329-0000-0000-C000-000000000046}";
        const int FirstNamedId = 0x8500;

        internal Store(MailRoot root, string directory)
        {
            Root = root;
            Directory = directory;
            XElement x = XElement.Load(Path.Combine(directory, FileName));
            EntryID = (string)x.Attribute("EntryID");
            Name = (string)x.Attribute("Name");
            IsPublic = (bool)x.Attribute("IsPublic");
            XElement o = x.Element("Owner");
            Owner = new Owner
            {
                DisplayName = (string)o.Attribute("DisplayName"),
                SmtpAddress = (string)o.Attribute("SmtpAddress"),
                Account = (string)o.Attribute("Account"),
                CommonName = (string)o.Attribute("CommonName"),
                EntryID = (string)o.Attribute("EntryID")
            };
        }

        internal static Store Create(MailRoot root, string name, bool isPublic, Owner owner)
        {
            string directory = Path.Combine(root.Directory, Folder.SafeName(name));
            System.IO.Directory.CreateDirectory(directory);
            if (string.IsNullOrEmpty(owner.EntryID))
                owner.EntryID = Ids.New();
            new XElement("Store",
                new XAttribute("EntryID", Ids.New()), new XAttribute("Name", name), new XAttribute("IsPublic", isPublic),
                new XElement("Owner",
                    new XAttribute("DisplayName", owner.DisplayName ?? string.Empty),
                    new XAttribute("SmtpAddress", owner.SmtpAddress ?? string.Empty),
                    new XAttribute("Account", owner.Account ?? string.Empty),
                    new XAttribute("CommonName", owner.CommonName ?? string.Empty),
                    new XAttribute("EntryID", owner.EntryID)),
                new XElement("Named")).Save(Path.Combine(directory, FileName));
            Folder.Create(Path.Combine(directory, IpmFolderName), "Top of Information Store");
            return new Store(root, directory);
        }

        public MailRoot Root { get; }
        public string Directory { get; }
        public string EntryID { get; }
        public string Name { get; }
        public bool IsPublic { get; }
        public Owner Owner { get; }

        public Folder IpmRoot
        {
            get { return new Folder(this, Path.Combine(Directory, IpmFolderName)); }
        }

        public Folder FindFolder(string entryId)
        {
            if (string.IsNullOrEmpty(entryId))
                return null;
            foreach (string file in System.IO.Directory.GetFiles(Directory, Folder.FileName, SearchOption.AllDirectories))
            {
                if (Ids.Same((string)XElement.Load(file).Attribute("EntryID"), entryId))
                    return FolderOf(Path.GetDirectoryName(file));
            }
            return null;
        }

        internal Folder FolderOf(string directory)
        {
            return new Folder(this, directory);
        }

        /// <summary>The property id (0x8000 and up) of a named property of PS_PUBLIC_STRINGS, made on first use.</summary>
        public int GetNamedId(string name)
        {
            lock (typeof(Store))
            {
                string file = Path.Combine(Directory, FileName);
                XElement x = XElement.Load(file);
                XElement named = x.Element("Named");
                XElement entry = named.Elements("Prop").FirstOrDefault(p => string.Equals((string)p.Attribute("Name"), name, StringComparison.OrdinalIgnoreCase));
                if (entry != null)
                    return Convert.ToInt32((string)entry.Attribute("Id"), 16);
                // Ids come in order from 0x8500, one above the count of names kept (with two kept,
                // the next name gets 0x8502); a real Exchange store picks its own ids in
                // 0x8000–0xFFFE, so these values need not match a real mailbox.
                int id = FirstNamedId + named.Elements("Prop").Count();
                named.Add(new XElement("Prop", new XAttribute("Name", name), new XAttribute("Id", id.ToString("X4"))));
                x.Save(file);
                return id;
            }
        }

        /// <summary>The name of a named property id, or null.</summary>
        public string GetNamedName(int id)
        {
            XElement x = XElement.Load(Path.Combine(Directory, FileName));
            return x.Element("Named").Elements("Prop")
                .Where(p => Convert.ToInt32((string)p.Attribute("Id"), 16) == id)
                .Select(p => (string)p.Attribute("Name")).FirstOrDefault();
        }
    }
}
