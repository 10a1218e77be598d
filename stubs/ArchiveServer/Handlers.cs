// Replacement for the archive server: its HTTP handlers besides the SOAP endpoint.
// Uploader.aspx keeps a posted .msg for CreateNewInstance; GetFile.aspx hands out a document version
// after the add-in's two-step handshake (a key for the session cookie, then the parameters encoded
// with that key by the add-in's own EncodeUtils); GetForm.aspx writes a form template as an Outlook
// item file.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using MailStore;
using Microsoft.AspNetCore.Http;
using TelveZa.Cryptography;
using TelveZa.Errors;

namespace ArchiveServer
{
    public sealed class Handlers
    {
        const string SessionCookie = "ASP.NET_SessionId";
        const string EncodedPrefix = "02BB015A_";

        readonly DocumentStore _documents;
        readonly MailRoot _mailRoot;
        readonly ConcurrentDictionary<string, string> _sessionKeys = new ConcurrentDictionary<string, string>();

        public Handlers(DocumentStore documents, MailRoot mailRoot)
        {
            _documents = documents;
            _mailRoot = mailRoot;
        }

        /// <summary>A random key of letters and digits (ASCII, so the XOR of ASCII text stays ASCII).</summary>
        public static string NewKey()
        {
            const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
            return new string(Enumerable.Range(0, 16).Select(i => chars[RandomNumberGenerator.GetInt32(chars.Length)]).ToArray());
        }

        public async Task Upload(HttpContext context)
        {
            string saved;
            using (MemoryStream body = new MemoryStream())
            {
                await context.Request.Body.CopyToAsync(body);
                body.Position = 0;
                lock (_documents.Sync)
                    saved = _documents.SaveUpload(context.Request.Headers["filename"], body);
            }
            context.Response.Headers["savedfilename"] = saved;
            context.Response.Headers["result"] = (int)AddinErrors.Success + " OK";
        }

        public async Task GetFile(HttpContext context)
        {
            string requestSession = context.Request.Headers["REQUESTSESSION"];
            if (!string.IsNullOrEmpty(requestSession))
            {
                // Step 1: the caller names itself (the add-in's GUID, encoded); it gets a key and a session.
                Console.WriteLine("GetFile.aspx session for " + EncodeUtils.Decode6bit(requestSession));
                string session = Guid.NewGuid().ToString("N");
                string key = NewKey();
                _sessionKeys[session] = key;
                context.Response.Cookies.Append(SessionCookie, session, new CookieOptions { Path = "/", HttpOnly = true });
                await context.Response.WriteAsync(key);
                return;
            }

            // Step 2: ?02BB015A_<EncodeXOR(parameters, key)> with the session cookie.
            string query = context.Request.QueryString.HasValue ? context.Request.QueryString.Value.Substring(1) : string.Empty;
            string sessionId = context.Request.Cookies[SessionCookie];
            string sessionKey;
            if (sessionId == null || !_sessionKeys.TryGetValue(sessionId, out sessionKey) || !query.StartsWith(EncodedPrefix, StringComparison.Ordinal))
            {
                context.Response.StatusCode = StatusCodes.Status403Forbidden;
                await context.Response.WriteAsync("No session");
                return;
            }
            // The key and the parameters are ASCII, so their XOR is too and survives Decode6bit's text;
            // XOR-ing it again with the key (EncodeXOR) and decoding gives the parameters back.
            string parameters = EncodeUtils.Decode6bit(EncodeUtils.EncodeXOR(EncodeUtils.Decode6bit(query.Substring(EncodedPrefix.Length)), sessionKey));
            IQueryCollection values = new QueryCollection(Microsoft.AspNetCore.WebUtilities.QueryHelpers.ParseQuery(parameters));
            int versionNumber;
            int.TryParse(values["DOCVERSION"], out versionNumber);
            string file = null;
            lock (_documents.Sync)
            {
                Document doc = _documents.Find(values["DOCID"]);
                DocVersion version = doc == null ? null : doc.Version(versionNumber);
                if (version != null)
                {
                    file = Path.GetTempFileName();
                    File.Copy(_documents.VersionFile(doc, version), file, true);
                }
            }
            if (file == null)
            {
                context.Response.StatusCode = StatusCodes.Status404NotFound;
                await context.Response.WriteAsync("Document not found");
                return;
            }
            await SendFile(context, file);
        }

        public async Task GetForm(HttpContext context)
        {
            string name = context.Request.Query["FORM"];
            string[] forms = { "PamMessage", "PamMessage.Replied", "PamMessage.Forwarded", "PamMessage.Document", "PamMessage.Post", "IPM.Appointment", "IPM.Contact", "IPM.Task" };
            Store store = _mailRoot.DefaultStore ?? _mailRoot.Stores.FirstOrDefault();
            if (!forms.Contains(name) || store == null)
            {
                context.Response.StatusCode = StatusCodes.Status404NotFound;
                await context.Response.WriteAsync("Unknown form " + name);
                return;
            }
            // The item only takes the class; it is written to the file and never saved in the folder.
            Item item = store.IpmRoot.CreateItem(name.StartsWith("IPM.", StringComparison.Ordinal) ? name : "IPM.Note." + name);
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".oft");
            MsgFile.Save(item, file);
            await SendFile(context, file);
        }

        static async Task SendFile(HttpContext context, string file)
        {
            try
            {
                context.Response.ContentType = "application/vnd.ms-outlook";
                await context.Response.SendFileAsync(file);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
