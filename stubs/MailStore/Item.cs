// Stand-in for an Exchange item (mail, appointment, task, contact, post, shortcut): one file of its
// properties. MAPI properties are kept by id (the type half of a tag is left aside, so a property
// reads the same as PT_STRING8 and PT_UNICODE); named properties by name, their ids given by the store.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace MailStore
{
    public sealed class Recipient
    {
        public const int To = 1, Cc = 2, Bcc = 3;

        public string Name { get; set; }
        public string Address { get; set; }
        public int Type { get; set; } = To;
    }

    public sealed class Attachment
    {
        public string FileName { get; set; }
        public byte[] Data { get; set; }
    }

    public sealed class Item
    {
        internal const string Extension = ".item";

        // Property ids (the high word of a MAPI tag).
        public const int PR_MESSAGE_CLASS = 0x001A, PR_SUBJECT = 0x0037, PR_CLIENT_SUBMIT_TIME = 0x0039,
            PR_SENDER_NAME = 0x0C1A, PR_SENDER_EMAIL_ADDRESS = 0x0C1F, PR_DISPLAY_TO = 0x0E04, PR_DISPLAY_CC = 0x0E03,
            PR_MESSAGE_DELIVERY_TIME = 0x0E06, PR_MESSAGE_SIZE = 0x0E08, PR_ENTRYID = 0x0FFF, PR_BODY = 0x1000,
            PR_CREATION_TIME = 0x3007, PR_LAST_MODIFICATION_TIME = 0x3008;

        readonly Dictionary<int, object> _props = new Dictionary<int, object>();
        readonly Dictionary<string, object> _named = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        internal Item(Folder folder, string messageClass)
        {
            Folder = folder;
            EntryID = Ids.New();
            IsNew = true;
            DateTime now = DateTime.UtcNow;
            _props[PR_MESSAGE_CLASS] = messageClass;
            _props[PR_CREATION_TIME] = now;
            _props[PR_LAST_MODIFICATION_TIME] = now;
            _props[PR_MESSAGE_DELIVERY_TIME] = now;
        }

        Item(Folder folder, string entryId, XElement x)
        {
            Folder = folder;
            EntryID = entryId;
            foreach (XElement p in x.Elements("P"))
                _props[Convert.ToInt32((string)p.Attribute("Id"), 16)] = Decode(p);
            foreach (XElement p in x.Elements("N"))
                _named[(string)p.Attribute("Name")] = Decode(p);
            foreach (XElement r in x.Elements("R"))
                Recipients.Add(new Recipient { Name = (string)r.Attribute("Name"), Address = (string)r.Attribute("Address"), Type = (int)r.Attribute("Type") });
            foreach (XElement a in x.Elements("A"))
                Attachments.Add(new Attachment { FileName = (string)a.Attribute("FileName"), Data = Convert.FromBase64String(a.Value) });
        }

        internal static Item Load(Folder folder, string file)
        {
            return new Item(folder, Path.GetFileNameWithoutExtension(file), XElement.Load(file));
        }

        public Folder Folder { get; private set; }
        public string EntryID { get; private set; }
        public bool IsNew { get; private set; }
        public List<Recipient> Recipients { get; } = new List<Recipient>();
        public List<Attachment> Attachments { get; } = new List<Attachment>();

        public string FilePath
        {
            get { return Path.Combine(Folder.Directory, EntryID + Extension); }
        }

        public string MessageClass { get { return (string)Get(PR_MESSAGE_CLASS) ?? "IPM.Note"; } set { Set(PR_MESSAGE_CLASS, value); } }
        public string Subject { get { return (string)Get(PR_SUBJECT) ?? string.Empty; } set { Set(PR_SUBJECT, value); } }
        public string Body { get { return (string)Get(PR_BODY) ?? string.Empty; } set { Set(PR_BODY, value); } }
        public string SenderName { get { return (string)Get(PR_SENDER_NAME) ?? string.Empty; } set { Set(PR_SENDER_NAME, value); } }
        public string SenderEmail { get { return (string)Get(PR_SENDER_EMAIL_ADDRESS) ?? string.Empty; } set { Set(PR_SENDER_EMAIL_ADDRESS, value); } }
        public DateTime ReceivedTime { get { return (DateTime)(Get(PR_MESSAGE_DELIVERY_TIME) ?? CreationTime); } set { Set(PR_MESSAGE_DELIVERY_TIME, value); } }
        public DateTime CreationTime { get { return (DateTime)(Get(PR_CREATION_TIME) ?? DateTime.MinValue); } set { Set(PR_CREATION_TIME, value); } }
        public DateTime LastModificationTime { get { return (DateTime)(Get(PR_LAST_MODIFICATION_TIME) ?? CreationTime); } }
        public int Size { get { return Convert.ToInt32(Get(PR_MESSAGE_SIZE) ?? 0); } }

        public string DisplayTo
        {
            get { return string.Join("; ", Recipients.Where(r => r.Type == Recipient.To).Select(r => r.Name ?? r.Address)); }
        }

        /// <summary>A property by MAPI tag (or id); ids of 0x8000 and up are the store's named properties.</summary>
        public object GetProperty(int tag)
        {
            // A MAPI tag holds the property id in its high word and the type in its low word. This
            // code also accepts a bare id whose high word is zero, so 0x0037001F and 0x0037 both
            // read the subject, while MAPI would take 0x0037 as id 0.
            int id = (tag >> 16) & 0xFFFF;
            if (id == 0)
                id = tag & 0xFFFF;
            if (id == PR_ENTRYID)
                return EntryID;
            if (id == PR_DISPLAY_TO)
                return DisplayTo;
            if (id >= 0x8000)
            {
                string name = Folder.Store.GetNamedName(id);
                return name == null ? null : GetNamed(name);
            }
            return Get(id);
        }

        public void SetProperty(int tag, object value)
        {
            int id = (tag >> 16) & 0xFFFF;
            if (id == 0)
                id = tag & 0xFFFF;
            if (id >= 0x8000)
            {
                string name = Folder.Store.GetNamedName(id);
                if (name == null)
                    throw new ArgumentException("Unknown named property id " + id.ToString("X4"));
                SetNamed(name, value);
            }
            else
                Set(id, value);
        }

        public object GetNamed(string name)
        {
            object value;
            return _named.TryGetValue(name, out value) ? value : null;
        }

        public void SetNamed(string name, object value)
        {
            Folder.Store.GetNamedId(name);
            if (value == null)
                _named.Remove(name);
            else
                _named[name] = value;
        }

        public IEnumerable<string> NamedNames
        {
            get { return _named.Keys.ToList(); }
        }

        object Get(int id)
        {
            object value;
            return _props.TryGetValue(id, out value) ? value : null;
        }

        void Set(int id, object value)
        {
            if (value == null)
                _props.Remove(id);
            else
                _props[id] = value;
        }

        public void Save()
        {
            _props[PR_LAST_MODIFICATION_TIME] = DateTime.UtcNow;
            // Exchange sets PR_MESSAGE_SIZE from the message's real stored size, but here it is
            // only an estimate: the subject and body character counts, plus the attachment bytes,
            // plus 512. For example, a 5-character subject, a 20-character body and one 100-byte
            // attachment give 637.
            _props[PR_MESSAGE_SIZE] = Subject.Length + Body.Length + Attachments.Sum(a => a.Data.Length) + 512;
            XElement x = Encode();
            string temp = FilePath + ".tmp";
            x.Save(temp);
            if (File.Exists(FilePath))
                File.Delete(FilePath);
            File.Move(temp, FilePath);
            IsNew = false;
        }

        /// <summary>Re-reads the item from its file (another process may have changed it).</summary>
        public Item Reload()
        {
            return File.Exists(FilePath) ? Load(Folder, FilePath) : null;
        }

        public bool Exists
        {
            get { return File.Exists(FilePath); }
        }

        public void Delete()
        {
            if (File.Exists(FilePath))
                File.Delete(FilePath);
        }

        public void MoveTo(Folder folder)
        {
            string from = FilePath;
            // The entry id stays the same here, even when the target folder is in another store.
            // Outlook, by contrast, gives an item a new EntryID when it moves into another store.
            // For an unsaved item, only Folder changes, because no file exists to move.
            Folder = folder;
            if (File.Exists(from))
                File.Move(from, FilePath);
        }

        /// <summary>A saved copy of this item in the folder, with a new entry id.</summary>
        public Item CopyTo(Folder folder)
        {
            Item copy = new Item(folder, EntryID, Encode());
            copy.EntryID = Ids.New();
            copy.Folder = folder;
            copy.Save();
            return copy;
        }

        XElement Encode()
        {
            return new XElement("Item",
                _props.OrderBy(p => p.Key).Select(p => Encode(new XElement("P", new XAttribute("Id", p.Key.ToString("X4"))), p.Value)),
                _named.Select(p => Encode(new XElement("N", new XAttribute("Name", p.Key)), p.Value)),
                Recipients.Select(r => new XElement("R", new XAttribute("Name", r.Name ?? string.Empty), new XAttribute("Address", r.Address ?? string.Empty), new XAttribute("Type", r.Type))),
                Attachments.Select(a => new XElement("A", new XAttribute("FileName", a.FileName), Convert.ToBase64String(a.Data))));
        }

        static XElement Encode(XElement e, object value)
        {
            string type;
            string text;
            if (value is DateTime)
            {
                type = "t";
                text = ((DateTime)value).ToUniversalTime().ToString("o", CultureInfo.InvariantCulture);
            }
            else if (value is byte[])
            {
                type = "x";
                text = Convert.ToBase64String((byte[])value);
            }
            else if (value is int || value is short)
            {
                type = "i";
                text = Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            else if (value is long)
            {
                type = "l";
                text = Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            else if (value is double || value is float || value is decimal)
            {
                type = "d";
                text = Convert.ToDouble(value).ToString("R", CultureInfo.InvariantCulture);
            }
            else if (value is bool)
            {
                type = "b";
                text = value.ToString();
            }
            else
            {
                type = "s";
                text = Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            e.Add(new XAttribute("T", type), text);
            return e;
        }

        static object Decode(XElement e)
        {
            string text = e.Value;
            switch ((string)e.Attribute("T"))
            {
                case "t": return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
                case "x": return Convert.FromBase64String(text);
                case "i": return int.Parse(text, CultureInfo.InvariantCulture);
                case "l": return long.Parse(text, CultureInfo.InvariantCulture);
                case "d": return double.Parse(text, CultureInfo.InvariantCulture);
                case "b": return bool.Parse(text);
                default: return text;
            }
        }
    }
}
