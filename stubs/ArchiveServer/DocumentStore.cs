// Replacement for the archive server: its document store, a folder holding per DOCID (32 upper-case
// hex characters) documents/<DOCID>/document.xml (owner mailbox, location, retention category,
// shortcut, and per version the metadata that versions and search return) and the versions as
// Outlook .msg files (1.msg, 2.msg, ...); uploads/ holds the files posted to Uploader.aspx.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using MailStore;

namespace ArchiveServer
{
    public sealed class DocVersion
    {
        public int Number { get; set; }
        public string MessageClass { get; set; }
        public string Subject { get; set; }
        public string FromName { get; set; }
        public string FromAddress { get; set; }
        public List<Recipient> Recipients { get; } = new List<Recipient>();
        public string Body { get; set; }
        public List<string> Attachments { get; } = new List<string>();
        public long Size { get; set; }
        /// <summary>UTC.</summary>
        public DateTime Created { get; set; }
        /// <summary>UTC.</summary>
        public DateTime Received { get; set; }

        public string From
        {
            get { return string.IsNullOrEmpty(FromName) ? FromAddress : FromName; }
        }

        public static DocVersion FromItem(Item item)
        {
            DocVersion v = new DocVersion
            {
                MessageClass = item.MessageClass,
                Subject = item.Subject,
                FromName = item.SenderName,
                FromAddress = item.SenderEmail,
                Body = item.Body,
                Created = item.CreationTime,
                Received = item.ReceivedTime
            };
            v.Recipients.AddRange(item.Recipients.Select(r => new Recipient { Name = r.Name, Address = r.Address, Type = r.Type }));
            v.Attachments.AddRange(item.Attachments.Select(a => a.FileName));
            return v;
        }
    }

    public sealed class Document
    {
        public string DOCID { get; set; }
        public int MBXID { get; set; }
        public int LocationID { get; set; }
        public int RetentionCategoryID { get; set; }
        /// <summary>The folder path below the IPM root, as "Inbox/Sub".</summary>
        public string Folder { get; set; }
        /// <summary>The shortcut left in the mailbox.</summary>
        public string EntryID { get; set; }
        public string StoreID { get; set; }
        public List<DocVersion> Versions { get; } = new List<DocVersion>();

        public DocVersion Current
        {
            get { return Versions.Last(); }
        }

        /// <summary>The version by number; 0 is the current one.</summary>
        public DocVersion Version(int number)
        {
            return number <= 0 ? Current : Versions.FirstOrDefault(v => v.Number == number);
        }
    }

    public sealed class DocumentStore
    {
        static readonly Regex DocIdPattern = new Regex("^[0-9A-F]{32}$");

        public DocumentStore(string directory)
        {
            Directory = directory;
            System.IO.Directory.CreateDirectory(DocumentsDirectory);
            System.IO.Directory.CreateDirectory(UploadsDirectory);
        }

        public string Directory { get; }
        /// <summary>Held by every change to documents or mailboxes.</summary>
        public object Sync { get; } = new object();
        string DocumentsDirectory { get { return Path.Combine(Directory, "documents"); } }
        string UploadsDirectory { get { return Path.Combine(Directory, "uploads"); } }

        static string DocumentFile(string dir)
        {
            return Path.Combine(dir, "document.xml");
        }

        string DirectoryOf(string docId)
        {
            return Path.Combine(DocumentsDirectory, docId);
        }

        public string VersionFile(Document doc, DocVersion version)
        {
            return Path.Combine(DirectoryOf(doc.DOCID), version.Number + ".msg");
        }

        public Document Find(string docId)
        {
            string id = Ids.Normalize(docId);
            if (!DocIdPattern.IsMatch(id))
                return null;
            string file = DocumentFile(DirectoryOf(id));
            return File.Exists(file) ? Load(XElement.Load(file)) : null;
        }

        public IEnumerable<Document> All()
        {
            return System.IO.Directory.GetDirectories(DocumentsDirectory)
                .Where(d => File.Exists(DocumentFile(d)))
                .Select(d => Load(XElement.Load(DocumentFile(d))));
        }

        /// <summary>A new document holding the item as its version 1.</summary>
        public Document Create(Item item, int mbxId, int locationId, int retentionCategoryId)
        {
            Document doc = new Document
            {
                DOCID = Ids.New(),
                MBXID = mbxId,
                LocationID = locationId,
                RetentionCategoryID = retentionCategoryId,
                Folder = item.Folder.RelativePath,
                EntryID = item.EntryID,
                StoreID = item.Folder.Store.EntryID
            };
            System.IO.Directory.CreateDirectory(DirectoryOf(doc.DOCID));
            DocVersion v = DocVersion.FromItem(item);
            v.Number = 1;
            doc.Versions.Add(v);
            string file = VersionFile(doc, v);
            MsgFile.Save(item, file);
            v.Size = new FileInfo(file).Length;
            Save(doc);
            return doc;
        }

        /// <summary>Appends the .msg file (moved into the document) as the next version.</summary>
        public DocVersion AddVersion(Document doc, string msgPath, Folder scratch)
        {
            Item item = MsgFile.Load(msgPath, scratch);
            DocVersion v = DocVersion.FromItem(item);
            v.Number = doc.Versions.Max(x => x.Number) + 1;
            v.Created = DateTime.UtcNow;
            v.Size = new FileInfo(msgPath).Length;
            File.Move(msgPath, VersionFile(doc, v));
            doc.Versions.Add(v);
            Save(doc);
            return v;
        }

        public void Delete(Document doc)
        {
            System.IO.Directory.Delete(DirectoryOf(doc.DOCID), true);
        }

        /// <summary>Removes one version; the last one removes the document.</summary>
        public void DeleteVersion(Document doc, DocVersion version)
        {
            if (doc.Versions.Count == 1)
            {
                Delete(doc);
                return;
            }
            File.Delete(VersionFile(doc, version));
            doc.Versions.Remove(version);
            Save(doc);
        }

        /// <summary>Keeps an uploaded file; returns the name it is saved under.</summary>
        public string SaveUpload(string fileName, Stream content)
        {
            fileName = string.IsNullOrEmpty(fileName) ? "upload.msg" : fileName.Substring(fileName.LastIndexOfAny(new[] { '\\', '/' }) + 1);
            string name = DateTime.UtcNow.Ticks + "_" + SafeName(fileName);
            using (FileStream fs = File.Create(Path.Combine(UploadsDirectory, name)))
                content.CopyTo(fs);
            return name;
        }

        static string SafeName(string name)
        {
            foreach (char c in Path.GetInvalidFileNameChars().Concat(new[] { ':' }))
                name = name.Replace(c, '_');
            return name;
        }

        /// <summary>The path of an uploaded file by its saved name, or null.</summary>
        public string UploadPath(string savedName)
        {
            string file = Path.Combine(UploadsDirectory, Path.GetFileName(savedName ?? string.Empty));
            return string.IsNullOrEmpty(savedName) || !File.Exists(file) ? null : file;
        }

        public void Save(Document doc)
        {
            new XElement("Document",
                new XAttribute("DOCID", doc.DOCID), new XAttribute("MBXID", doc.MBXID), new XAttribute("LOCATIONID", doc.LocationID),
                new XAttribute("RETCATID", doc.RetentionCategoryID), new XAttribute("FOLDER", doc.Folder ?? string.Empty),
                new XAttribute("ENTRYID", doc.EntryID ?? string.Empty), new XAttribute("STOREID", doc.StoreID ?? string.Empty),
                doc.Versions.Select(v => new XElement("Version",
                    new XAttribute("Number", v.Number), new XAttribute("MessageClass", v.MessageClass ?? string.Empty),
                    new XAttribute("Subject", v.Subject ?? string.Empty), new XAttribute("FromName", v.FromName ?? string.Empty),
                    new XAttribute("FromAddress", v.FromAddress ?? string.Empty), new XAttribute("Size", v.Size),
                    new XAttribute("Created", v.Created.ToString("o", CultureInfo.InvariantCulture)),
                    new XAttribute("Received", v.Received.ToString("o", CultureInfo.InvariantCulture)),
                    v.Recipients.Select(r => new XElement("Recipient", new XAttribute("Name", r.Name ?? string.Empty),
                        new XAttribute("Address", r.Address ?? string.Empty), new XAttribute("Type", r.Type))),
                    v.Attachments.Select(a => new XElement("Attachment", new XAttribute("Name", a ?? string.Empty))),
                    new XElement("Body", v.Body ?? string.Empty))))
                .Save(DocumentFile(DirectoryOf(doc.DOCID)));
        }

        static Document Load(XElement x)
        {
            Document doc = new Document
            {
                DOCID = (string)x.Attribute("DOCID"),
                MBXID = (int)x.Attribute("MBXID"),
                LocationID = (int)x.Attribute("LOCATIONID"),
                RetentionCategoryID = (int)x.Attribute("RETCATID"),
                Folder = (string)x.Attribute("FOLDER"),
                EntryID = (string)x.Attribute("ENTRYID"),
                StoreID = (string)x.Attribute("STOREID")
            };
            foreach (XElement e in x.Elements("Version"))
            {
                DocVersion v = new DocVersion
                {
                    Number = (int)e.Attribute("Number"),
                    MessageClass = (string)e.Attribute("MessageClass"),
                    Subject = (string)e.Attribute("Subject"),
                    FromName = (string)e.Attribute("FromName"),
                    FromAddress = (string)e.Attribute("FromAddress"),
                    Size = (long)e.Attribute("Size"),
                    Created = DateTime.Parse((string)e.Attribute("Created"), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal),
                    Received = DateTime.Parse((string)e.Attribute("Received"), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal),
                    Body = (string)e.Element("Body")
                };
                v.Recipients.AddRange(e.Elements("Recipient").Select(r => new Recipient
                    { Name = (string)r.Attribute("Name"), Address = (string)r.Attribute("Address"), Type = (int)r.Attribute("Type") }));
                v.Attachments.AddRange(e.Elements("Attachment").Select(a => (string)a.Attribute("Name")));
                doc.Versions.Add(v);
            }
            return doc;
        }
    }
}
