// Replacement for the archive server: its configuration, kept in plain files in the store folder
// and written with defaults on first start: locations.xml (locations and their servers),
// mailboxes.xml (MBXID of each MailStore store), rights.xml (the add-in's rights per mailbox) and
// settings.xml (server settings, retention categories, version).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using MailStore;
using TelveZa;

namespace ArchiveServer
{
    public sealed class ServerConfig
    {
        const string Rights = "Archiving=TRUE;Restoring=TRUE;Deleting=TRUE;Offline support=TRUE;Fulltext search=TRUE;" +
            "Version view=TRUE;Dialog Identifying user=TRUE;Dialog Download=TRUE;Dialog Create new version=TRUE;" +
            "Dialog Get versions=TRUE;Dialog Get fulltext results=TRUE;Addin Options=TRUE;Create version=TRUE;Select retention=TRUE";

        readonly object _lock = new object();

        public ServerConfig(string directory, MailRoot mailRoot)
        {
            Directory = directory;
            MailRoot = mailRoot;
            System.IO.Directory.CreateDirectory(directory);
            WriteDefault(LocationsFile, new XDocument(
                new XComment(" NAME=\"\" is this server's own host:port, as it listens. SERVERTYPE: "
                    + LocationServerTypes.ARCHIVE + " archive, " + LocationServerTypes.RETRIEVE + " retrieve. "),
                new XElement("LOCATIONSERVERS",
                    LocationServer(1, 1, LocationServerTypes.ARCHIVE),
                    LocationServer(1, 2, LocationServerTypes.RETRIEVE))));
            WriteDefault(RightsFile, new XDocument(
                new XComment(" The add-in's rights per mailbox; MBXID=\"*\" is every mailbox without its own entry. "),
                new XElement("Rights", new XElement("Mailbox", new XAttribute("MBXID", "*"), Rights))));
            WriteDefault(SettingsFile, new XDocument(
                new XElement("Settings", new XAttribute("Version", "4.3.0.0"),
                    new XElement("General", new XElement("MAPIUNICODE", 1)),
                    new XElement("Retentions",
                        Retention(1, "Standard", "Kept for 5 years"),
                        Retention(2, "Long", "Kept for 10 years"),
                        Retention(3, "Permanent", "Kept without limit")),
                    new XElement("Search", new XElement("FulltextType", 0)))));
            if (!File.Exists(MailboxesFile))
                new XDocument(new XComment(" MBXID of each MailStore store (STOREID); the names and addresses are its owner's. "),
                    new XElement("Mailboxes")).Save(MailboxesFile);
            Mailboxes();
        }

        public string Directory { get; }
        public MailRoot MailRoot { get; }
        string LocationsFile { get { return Path.Combine(Directory, "locations.xml"); } }
        string RightsFile { get { return Path.Combine(Directory, "rights.xml"); } }
        string SettingsFile { get { return Path.Combine(Directory, "settings.xml"); } }
        string MailboxesFile { get { return Path.Combine(Directory, "mailboxes.xml"); } }

        static void WriteDefault(string file, XDocument content)
        {
            if (!File.Exists(file))
                content.Save(file);
        }

        static XElement LocationServer(int locationId, int serverId, int serverType)
        {
            return new XElement("LocationServer", new XAttribute("LOCATIONID", locationId), new XAttribute("SERVERID", serverId),
                new XAttribute("NAME", ""), new XAttribute("SERVERTYPE", serverType), new XAttribute("PROTOCOLHTTPS", 0));
        }

        static XElement Retention(int id, string name, string description)
        {
            return new XElement("Retention", new XElement("RETCATID", id), new XElement("NAME", name), new XElement("DESCRIPTION", description));
        }

        /// <summary>The location servers; an empty NAME becomes this server's host:port.</summary>
        public XElement LocationServers(string ownHost)
        {
            XElement x = XElement.Load(LocationsFile);
            foreach (XElement s in x.Elements("LocationServer").Where(s => string.IsNullOrEmpty((string)s.Attribute("NAME"))))
                s.SetAttributeValue("NAME", ownHost);
            return x;
        }

        public XElement Settings()
        {
            return XElement.Load(SettingsFile);
        }

        /// <summary>The rights string of the mailbox ("key=value;..."), or the "*" entry's.</summary>
        public string RightsOf(int mbxId)
        {
            XElement x = XElement.Load(RightsFile);
            XElement e = x.Elements("Mailbox").FirstOrDefault(m => (string)m.Attribute("MBXID") == mbxId.ToString())
                ?? x.Elements("Mailbox").FirstOrDefault(m => (string)m.Attribute("MBXID") == "*");
            return e == null ? string.Empty : e.Value.Trim();
        }

        public bool Allowed(int mbxId, string right)
        {
            foreach (string pair in RightsOf(mbxId).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] kv = pair.Split('=');
                if (kv.Length == 2 && kv[0].Trim() == right)
                    return kv[1].Trim().Equals("TRUE", StringComparison.OrdinalIgnoreCase);
            }
            return false;
        }

        /// <summary>The mailbox directory: every MailStore store with its MBXID; stores not yet listed get the next MBXID.</summary>
        public IList<Mailbox> Mailboxes()
        {
            lock (_lock)
            {
                XDocument doc = XDocument.Load(MailboxesFile);
                XElement root = doc.Root;
                IList<Store> stores = MailRoot.Stores;
                bool changed = false;
                foreach (Store s in stores)
                {
                    if (root.Elements("Mailbox").Any(m => Ids.Same((string)m.Attribute("STOREID"), s.EntryID)))
                        continue;
                    int next = root.Elements("Mailbox").Select(m => (int)m.Attribute("MBXID")).DefaultIfEmpty(0).Max() + 1;
                    root.Add(new XElement("Mailbox", new XAttribute("MBXID", next), new XAttribute("STOREID", s.EntryID),
                        new XAttribute("LOCATIONID", 1), new XAttribute("EXCHANGESERVER", Environment.MachineName)));
                    changed = true;
                }
                if (changed)
                    doc.Save(MailboxesFile);
                List<Mailbox> list = new List<Mailbox>();
                foreach (XElement m in root.Elements("Mailbox"))
                {
                    Store store = stores.FirstOrDefault(s => Ids.Same(s.EntryID, (string)m.Attribute("STOREID")));
                    if (store != null)
                        list.Add(new Mailbox((int)m.Attribute("MBXID"), (int)m.Attribute("LOCATIONID"), (string)m.Attribute("EXCHANGESERVER"), store));
                }
                return list;
            }
        }

        public Mailbox MailboxOf(int mbxId)
        {
            return Mailboxes().FirstOrDefault(m => m.MBXID == mbxId);
        }
    }

    public sealed class Mailbox
    {
        public Mailbox(int mbxId, int locationId, string exchangeServer, Store store)
        {
            MBXID = mbxId;
            LocationID = locationId;
            ExchangeServer = exchangeServer;
            Store = store;
        }

        public int MBXID { get; }
        public int LocationID { get; }
        public string ExchangeServer { get; }
        public Store Store { get; }
    }
}
