// Replacement for the archive server: the exchangePAMWS web service (exchangePAMWS.asmx; SOAP 1.1,
// document/literal, wrapped), with the operations, SOAP actions and parameter names of the add-in's
// client proxy exchangePAMService. It archives items from the MailStore mailboxes into its document
// store, leaving a shortcut, and restores, deletes, versions and searches them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Xml.Linq;
using MailStore;
using TelveZa.Errors;
using TelveZa.PAM4ExchangeService;

namespace ArchiveServer
{
    [ServiceContract(Namespace = ExchangePAMWS.Namespace)]
    public interface IExchangePAMWS
    {
        [OperationContract(Action = ExchangePAMWS.Namespace + "GetLocations")]
        string GetLocations();

        [OperationContract(Action = ExchangePAMWS.Namespace + "GetLocationServers")]
        string GetLocationServers(int LOCATIONID);

        [OperationContract(Action = ExchangePAMWS.Namespace + "Version")]
        string Version(string param);

        [OperationContract(Action = ExchangePAMWS.Namespace + "ResolveUser")]
        string ResolveUser(ResolveUserInfo resolveUserInfo);

        [OperationContract(Action = ExchangePAMWS.Namespace + "GetAllSettingsForMailboxUser")]
        string GetAllSettingsForMailboxUser(int MBXID);

        [OperationContract(Action = ExchangePAMWS.Namespace + "ReadServerConfiguration")]
        string ReadServerConfiguration();

        [OperationContract(Action = ExchangePAMWS.Namespace + "ArchiveEx")]
        ArchiveResultEx ArchiveEx(ArchiveInfoEx archiveInfo);

        [OperationContract(Action = ExchangePAMWS.Namespace + "Restore")]
        string Restore(RestoreInfo restoreInfo);

        [OperationContract(Action = ExchangePAMWS.Namespace + "DeleteFromArchive")]
        string DeleteFromArchive(DeleteInfo deleteInfo);

        [OperationContract(Action = ExchangePAMWS.Namespace + "CreateNewInstance")]
        string CreateNewInstance(NewInstanceInfo newInstanceInfo);

        [OperationContract(Action = ExchangePAMWS.Namespace + "GetVersionsInfo")]
        string GetVersionsInfo(string DOCID);

        [OperationContract(Action = ExchangePAMWS.Namespace + "FulltextSearch")]
        string FulltextSearch(FulltextSearchInfo searchInfo);

        [OperationContract(Action = ExchangePAMWS.Namespace + "AWFulltextSearch")]
        string AWFulltextSearch(FulltextSearchInfoEx searchInfo);

        [OperationContract(Action = ExchangePAMWS.Namespace + "GetSession")]
        string GetSession();
    }

    public sealed class ExchangePAMWS : IExchangePAMWS
    {
        public const string Namespace = "http://www.vendor.example/exchangePAMWS/";
        const int ShortcutBodyLength = 255;

        readonly ServerConfig _config;
        readonly DocumentStore _documents;
        readonly Func<string> _ownHost;

        public ExchangePAMWS(ServerConfig config, DocumentStore documents, Func<string> ownHost)
        {
            _config = config;
            _documents = documents;
            _ownHost = ownHost;
        }

        MailRoot MailRoot
        {
            get { return _config.MailRoot; }
        }

        /// <summary>A status string as the add-in parses it: "code text".</summary>
        static string Status(AddinErrors code, string text)
        {
            return (int)code + " " + text;
        }

        public string GetLocations()
        {
            return new XElement("LOCATIONS", _config.LocationServers(_ownHost()).Elements("LocationServer")
                .Select(s => (int)s.Attribute("LOCATIONID")).Distinct()
                .Select(id => new XElement("LOCATION", new XAttribute("LOCATIONID", id)))).ToString(SaveOptions.DisableFormatting);
        }

        public string GetLocationServers(int LOCATIONID)
        {
            XElement x = _config.LocationServers(_ownHost());
            if (LOCATIONID != -1)
                x.Elements("LocationServer").Where(s => (int)s.Attribute("LOCATIONID") != LOCATIONID).Remove();
            return x.ToString(SaveOptions.DisableFormatting);
        }

        public string Version(string param)
        {
            return (string)_config.Settings().Attribute("Version");
        }

        public string ResolveUser(ResolveUserInfo resolveUserInfo)
        {
            List<Mailbox> boxes = _config.Mailboxes().Where(m => !m.Store.IsPublic).ToList();
            string email = resolveUserInfo.PR_EMAIL ?? string.Empty;
            int cn = email.LastIndexOf("cn=", StringComparison.OrdinalIgnoreCase);
            // The add-in accepts a single hit only when its SMTP address (or, for an X.500 address,
            // the alias after the last "cn=") is the one it sent; so those are tried first.
            List<Func<Owner, bool>> tests = new List<Func<Owner, bool>>
            {
                o => Same(o.SmtpAddress, email),
                o => cn >= 0 && Same(o.CommonName, email.Substring(cn + 3)),
                o => Same(o.Account, resolveUserInfo.PR_ACCOUNT),
                o => Same(o.CommonName, resolveUserInfo.PR_MHS_COMMON_NAME),
                o => Same(o.DisplayName, resolveUserInfo.PR_DISPLAY_NAME)
            };
            foreach (Func<Owner, bool> test in tests)
            {
                List<Mailbox> hits = boxes.Where(m => test(m.Store.Owner)).ToList();
                if (hits.Count > 0)
                    return new XElement("RESULT", hits.Select(m => new XElement("MAILBOXINFO",
                        new XElement("MBXID", m.MBXID),
                        new XElement("RDN", First(m.Store.Owner.Account, m.Store.Owner.CommonName)),
                        new XElement("DISPLAYNAME", m.Store.Owner.DisplayName ?? string.Empty),
                        new XElement("ALIAS", First(m.Store.Owner.CommonName, m.Store.Owner.Account)),
                        new XElement("EMAILADDRESS", m.Store.Owner.SmtpAddress ?? string.Empty),
                        new XElement("EXCHANGESERVER", m.ExchangeServer ?? string.Empty),
                        new XElement("LOCATIONID", m.LocationID)))).ToString(SaveOptions.DisableFormatting);
            }
            return new XElement("ERROR", "No mailbox found for " + resolveUserInfo.PR_DISPLAY_NAME + " <" + email + ">").ToString();
        }

        static bool Same(string a, string b)
        {
            return !string.IsNullOrEmpty(a) && string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }

        static string First(string a, string b)
        {
            return string.IsNullOrEmpty(a) ? (b ?? string.Empty) : a;
        }

        public string GetAllSettingsForMailboxUser(int MBXID)
        {
            return _config.RightsOf(MBXID);
        }

        public string ReadServerConfiguration()
        {
            XElement settings = _config.Settings();
            Mailbox pf = _config.Mailboxes().FirstOrDefault(m => m.Store.IsPublic);
            settings.Add(new XElement("PublicFolders", new XAttribute("Enabled", pf != null), new XAttribute("Owner", pf == null ? -1 : pf.MBXID)));
            return settings.ToString(SaveOptions.DisableFormatting);
        }

        public ArchiveResultEx ArchiveEx(ArchiveInfoEx archiveInfo)
        {
            lock (_documents.Sync)
            {
                Mailbox mbx = _config.MailboxOf(archiveInfo.MBXID);
                if (mbx == null)
                    return Result(AddinErrors.failed, "Unknown mailbox " + archiveInfo.MBXID, null);
                if (!_config.Allowed(mbx.MBXID, "Archiving"))
                    return Result(AddinErrors.NotAllowed, "Archiving is not allowed for this mailbox", null);
                IEnumerable<Store> stores = archiveInfo.Flags == 1 ? MailRoot.Stores.Where(s => s.IsPublic) : new[] { mbx.Store };
                Item item = stores.Select(s => FindItem(s.IpmRoot, archiveInfo.ENTRYID)).FirstOrDefault(i => i != null);
                if (item == null)
                    return Result(AddinErrors.failed, "Item not found: " + archiveInfo.ENTRYID, null);
                if (item.MessageClass.IndexOf(".PamMessage", StringComparison.OrdinalIgnoreCase) >= 0 || item.GetNamed("DOCID") != null)
                    return Result(AddinErrors.AlreadyArchived, "The item is already archived", item.GetNamed("DOCID") as string);
                if (item.MessageClass.IndexOf("Report", StringComparison.OrdinalIgnoreCase) >= 0)
                    return Result(AddinErrors.WrongMessageClass, "Items of class " + item.MessageClass + " are not archived", null);

                int retention = archiveInfo.HSMINFO == null ? -1 : archiveInfo.HSMINFO.RetentionCategoryID;
                Document doc = _documents.Create(item, mbx.MBXID, mbx.LocationID, retention);

                // The item becomes its shortcut: same entry id, subject, sender, recipients and dates.
                double originalLength = item.Size;
                item.MessageClass = item.MessageClass + ".PamMessage";
                item.SetNamed("DOCID", doc.DOCID);
                item.SetNamed("PamSaveType", mbx.LocationID);
                item.SetNamed("OriginalLength", originalLength);
                if (item.Body.Length > ShortcutBodyLength)
                    item.Body = item.Body.Substring(0, ShortcutBodyLength);
                item.Attachments.Clear();
                item.Save();
                return Result(AddinErrors.Success, "OK", doc.DOCID);
            }
        }

        static ArchiveResultEx Result(AddinErrors code, string text, string docId)
        {
            return new ArchiveResultEx { ErrorCode = (int)code, ErrorText = text, DOCID = docId };
        }

        static Item FindItem(Folder folder, string entryId)
        {
            return folder.FindItem(entryId) ?? folder.Folders.Select(f => FindItem(f, entryId)).FirstOrDefault(i => i != null);
        }

        public string Restore(RestoreInfo restoreInfo)
        {
            lock (_documents.Sync)
            {
                if (!_config.Allowed(restoreInfo.MBXID, "Restoring"))
                    return Status(AddinErrors.NotAllowed, "Restoring is not allowed for this mailbox");
                Document doc = _documents.Find(restoreInfo.DOCID);
                if (doc == null)
                    return Status(AddinErrors.failed, "Document not found: " + restoreInfo.DOCID);
                DocVersion version = doc.Version(restoreInfo.Version);
                if (version == null)
                    return Status(AddinErrors.failed, "Version " + restoreInfo.Version + " not found");
                Item shortcut = MailRoot.FindItem(restoreInfo.EntryId);
                Folder folder = MailRoot.FindFolder(restoreInfo.FolderId) ?? (shortcut == null ? null : shortcut.Folder);
                if (folder == null)
                    return Status(AddinErrors.failed, "Folder not found: " + restoreInfo.FolderId);

                Item restored = MsgFile.Load(_documents.VersionFile(doc, version), folder);
                restored.MessageClass = version.MessageClass;
                restored.CreationTime = version.Created;
                restored.Save();
                if (restoreInfo.DeleteShortcut && shortcut != null)
                    shortcut.Delete();
                if (restoreInfo.DeleteFromArchive)
                {
                    if (restoreInfo.DeleteOldVersions)
                        _documents.Delete(doc);
                    else
                        _documents.DeleteVersion(doc, version);
                }
                return Status(AddinErrors.Success, "OK");
            }
        }

        public string DeleteFromArchive(DeleteInfo deleteInfo)
        {
            lock (_documents.Sync)
            {
                if (!_config.Allowed(deleteInfo.MBXID, "Deleting"))
                    return Status(AddinErrors.NotAllowed, "Deleting is not allowed for this mailbox");
                Document doc = _documents.Find(deleteInfo.DOCID);
                if (doc == null)
                    return Status(AddinErrors.failed, "Document not found: " + deleteInfo.DOCID);
                bool removed = false;
                if (deleteInfo.DeleteFromArchive)
                {
                    removed = deleteInfo.DeleteOldVersions || doc.Versions.Count == 1;
                    if (removed)
                        _documents.Delete(doc);
                    else
                        _documents.DeleteVersion(doc, doc.Current);
                }
                // A shortcut whose document is gone goes with it.
                Item shortcut = removed ? MailRoot.FindItem(deleteInfo.EntryId) : null;
                if (shortcut != null)
                    shortcut.Delete();
                return Status(AddinErrors.Success, "OK");
            }
        }

        public string CreateNewInstance(NewInstanceInfo newInstanceInfo)
        {
            lock (_documents.Sync)
            {
                if (!_config.Allowed(newInstanceInfo.MBXID, "Create version"))
                    return Status(AddinErrors.NotAllowed, "Creating versions is not allowed for this mailbox");
                Document doc = _documents.Find(newInstanceInfo.DOCID);
                if (doc == null)
                    return Status(AddinErrors.failed, "Document not found: " + newInstanceInfo.DOCID);
                string upload = _documents.UploadPath(newInstanceInfo.MSGFileName);
                if (upload == null)
                    return Status(AddinErrors.UploadFailed, "Uploaded file not found: " + newInstanceInfo.MSGFileName);
                Mailbox mbx = _config.MailboxOf(doc.MBXID);
                Store store = mbx != null ? mbx.Store : MailRoot.DefaultStore;
                // The folder only hosts the item read from the file; nothing is saved there.
                DocVersion version = _documents.AddVersion(doc, upload, store.IpmRoot);
                return Status(AddinErrors.Success, "OK version " + version.Number);
            }
        }

        public string GetVersionsInfo(string DOCID)
        {
            Document doc;
            lock (_documents.Sync)
                doc = _documents.Find(DOCID);
            if (doc == null)
                return new XElement("ERROR", "Document not found: " + DOCID).ToString();
            return new XElement("RESULT", new XElement("COUNT", doc.Versions.Count),
                doc.Versions.Select(v => new XElement("VERSIONINFO",
                    new XElement("PAMID", doc.DOCID),
                    new XElement("FROM", v.From ?? string.Empty),
                    new XElement("SUBJECT", v.Subject ?? string.Empty),
                    new XElement("SIZE", v.Size),
                    new XElement("CREATIONDATE", Search.DateText(v.Created.ToLocalTime())),
                    new XElement("MESSAGECLASS", v.MessageClass ?? string.Empty),
                    new XElement("VERSION", v.Number),
                    new XElement("RECEIVED", Search.DateText(v.Received))))).ToString(SaveOptions.DisableFormatting);
        }

        public string FulltextSearch(FulltextSearchInfo searchInfo)
        {
            lock (_documents.Sync)
                return Search.Classic(searchInfo, _documents.All().ToList());
        }

        public string AWFulltextSearch(FulltextSearchInfoEx searchInfo)
        {
            lock (_documents.Sync)
                return Search.AW(searchInfo, _documents.All().ToList());
        }

        public string GetSession()
        {
            return Handlers.NewKey();
        }
    }
}
