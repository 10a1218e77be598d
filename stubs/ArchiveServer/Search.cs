// Replacement for the archive server: its full-text search over the document store. The query's
// words (or "quoted phrases") must all occur, case-insensitively, in a document's current version:
// subject, sender, recipients, body or attachment names. AWFulltextSearch also applies the
// <filter fieldname value operation/> filters that the add-in's search dialog sends.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using TelveZa.PAM4ExchangeService;

namespace ArchiveServer
{
    public static class Search
    {
        sealed class Hit
        {
            public Document Doc;
            public DocVersion Version;
            public int Rank;
        }

        public static string DateText(DateTime d)
        {
            return d.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
        }

        /// <summary>FulltextSearch: &lt;Results&gt; of &lt;ResultFields&gt; holding the requested fields.</summary>
        public static string Classic(FulltextSearchInfo info, IEnumerable<Document> documents)
        {
            List<Hit> hits;
            try
            {
                hits = Find(info.MBXID, info.Query, null, info.ResultCount, documents);
            }
            catch (Exception ex)
            {
                return new XElement("result", new XAttribute("error", ex.Message)).ToString();
            }
            string[] fields = (info.Fields ?? new Field[0]).Where(f => f != null && !string.IsNullOrEmpty(f.Value)).Select(f => f.Value).ToArray();
            return new XElement("Results", hits.Select(h => new XElement("ResultFields",
                fields.Select(f => new { Name = f, Value = ClassicValue(f, h) }).Where(f => f.Value != null)
                    .Select(f => new XElement("ResultField", new XElement("Name", f.Name), new XElement("Value", f.Value))))))
                .ToString(SaveOptions.DisableFormatting);
        }

        static string ClassicValue(string field, Hit h)
        {
            switch (field.ToUpperInvariant())
            {
                case "MESSAGEFROM": return h.Version.From ?? string.Empty;
                case "SUBJECT": return h.Version.Subject ?? string.Empty;
                case "RANK": return h.Rank.ToString(CultureInfo.InvariantCulture);
                case "MESSAGESIZE": return h.Version.Size.ToString(CultureInfo.InvariantCulture);
                case "DOCVERSION": return h.Version.Number.ToString(CultureInfo.InvariantCulture);
                case "CREATIONDATE": return DateText(h.Version.Created.ToLocalTime());
                case "MESSAGECLASS": return h.Version.MessageClass ?? string.Empty;
                case "RECEIVED": return DateText(h.Version.Received.ToLocalTime());
                case "PARENTFOLDER": return h.Doc.Folder ?? string.Empty;
                case "DOCGUID": return h.Doc.DOCID;
                case "MBXID": return h.Doc.MBXID.ToString(CultureInfo.InvariantCulture);
                case "ATTACHMENTNAME": return string.Join("; ", h.Version.Attachments);
                default: return null;
            }
        }

        /// <summary>AWFulltextSearch: &lt;results&gt; of &lt;item&gt; elements with the data in attributes.</summary>
        public static string AW(FulltextSearchInfoEx info, IEnumerable<Document> documents)
        {
            List<Hit> hits;
            try
            {
                IList<XElement> filters = string.IsNullOrWhiteSpace(info.AdditionalSearchParams)
                    ? new List<XElement>()
                    : XElement.Parse("<f>" + info.AdditionalSearchParams + "</f>").Descendants("filter").ToList();
                hits = Find(info.MBXID, info.Query, filters, info.ResultCount, documents);
            }
            catch (Exception ex)
            {
                return new XElement("result", new XAttribute("error", ex.Message)).ToString();
            }
            return new XElement("results", hits.Select(h => new XElement("item",
                new XAttribute("FROM", h.Version.From ?? string.Empty),
                new XAttribute("SUBJECT", h.Version.Subject ?? string.Empty),
                new XAttribute("RANK", h.Rank),
                new XAttribute("SIZE", h.Version.Size),
                new XAttribute("DOCVERSION", h.Version.Number),
                new XAttribute("CREATIONDATE", DateText(h.Version.Created.ToLocalTime())),
                new XAttribute("RECDATE", DateText(h.Version.Received.ToLocalTime())),
                new XAttribute("MSGCLASS", h.Version.MessageClass ?? string.Empty),
                new XAttribute("FOLDER", h.Doc.Folder ?? string.Empty),
                new XAttribute("DOCGUID", h.Doc.DOCID),
                new XAttribute("MBXID", h.Doc.MBXID),
                new XAttribute("ATTACHMENTNAME", string.Join("; ", h.Version.Attachments)),
                new XAttribute("ENTRYID", h.Doc.EntryID ?? string.Empty),
                new XAttribute("ISARCHIVED", 1)))).ToString(SaveOptions.DisableFormatting);
        }

        static List<Hit> Find(int mbxId, string query, IList<XElement> filters, int resultCount, IEnumerable<Document> documents)
        {
            List<string> terms = Regex.Matches(query ?? string.Empty, "\"([^\"]*)\"|(\\S+)")
                .Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value)
                .Where(t => t.Length > 0).ToList();
            List<Hit> hits = new List<Hit>();
            foreach (Document doc in documents.Where(d => d.MBXID == mbxId))
            {
                DocVersion v = doc.Current;
                string text = string.Join("\n", new[] { v.Subject, v.FromName, v.FromAddress, v.Body }
                    .Concat(v.Recipients.SelectMany(r => new[] { r.Name, r.Address })).Concat(v.Attachments));
                int occurrences = 0;
                bool all = true;
                foreach (string term in terms)
                {
                    int n = Count(text, term);
                    all &= n > 0;
                    occurrences += n;
                }
                if (!all || (filters != null && !filters.All(f => Matches(doc, v, f))))
                    continue;
                hits.Add(new Hit { Doc = doc, Version = v, Rank = terms.Count == 0 ? 100 : Math.Min(100, 40 + 15 * occurrences) });
            }
            IEnumerable<Hit> ordered = hits.OrderByDescending(h => h.Rank).ThenByDescending(h => h.Version.Received);
            return (resultCount > 0 ? ordered.Take(resultCount) : ordered).ToList();
        }

        static int Count(string text, string term)
        {
            int n = 0;
            for (int at = text.IndexOf(term, StringComparison.OrdinalIgnoreCase); at >= 0; at = text.IndexOf(term, at + term.Length, StringComparison.OrdinalIgnoreCase))
                n++;
            return n;
        }

        /// <summary>
        /// One filter: fieldname RECEIVED, CREATIONDATE (dates MM/dd/yyyy, compared by local day),
        /// MESSAGE_SIZE (bytes), PARENTFOLDER, MESSAGECLASS, SUBJECT, MESSAGE_FROM, RECIPIENTS (text);
        /// a _FROM suffix is a lower bound, _TO an upper bound (both inclusive). Text operations:
        /// IS / EQUAL, CONTAINS, DOESN'T CONTAIN.
        /// </summary>
        static bool Matches(Document doc, DocVersion v, XElement filter)
        {
            string name = ((string)filter.Attribute("fieldname") ?? string.Empty).ToUpperInvariant();
            string value = (string)filter.Attribute("value") ?? string.Empty;
            string operation = ((string)filter.Attribute("operation") ?? string.Empty).ToUpperInvariant();
            int bound = name == "MESSAGE_FROM" ? 0 : name.EndsWith("_FROM", StringComparison.Ordinal) ? 1 : name.EndsWith("_TO", StringComparison.Ordinal) ? -1 : 0;
            string field = bound == 1 ? name.Substring(0, name.Length - 5) : bound == -1 ? name.Substring(0, name.Length - 3) : name;
            switch (field)
            {
                case "RECEIVED":
                case "CREATIONDATE":
                    DateTime day;
                    if (!DateTime.TryParseExact(value, "MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out day))
                        return true;
                    DateTime date = (field == "RECEIVED" ? v.Received : v.Created).ToLocalTime().Date;
                    return bound == 1 ? date >= day : bound == -1 ? date <= day : date == day;
                case "MESSAGE_SIZE":
                    decimal size;
                    if (!decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out size))
                        return true;
                    return bound == 1 ? v.Size >= size : bound == -1 ? v.Size <= size : v.Size == size;
                case "PARENTFOLDER":
                    return TextMatches(operation, value, doc.Folder);
                case "MESSAGECLASS":
                    return TextMatches(operation, value, v.MessageClass);
                case "SUBJECT":
                    return TextMatches(operation, value, v.Subject);
                case "MESSAGE_FROM":
                    return TextMatches(operation, value, v.FromName, v.FromAddress);
                case "RECIPIENTS":
                    return TextMatches(operation, value, v.Recipients.SelectMany(r => new[] { r.Name, r.Address }).ToArray());
                default:
                    return true;
            }
        }

        static bool TextMatches(string operation, string value, params string[] texts)
        {
            texts = texts.Select(t => t ?? string.Empty).ToArray();
            switch (operation)
            {
                case "IS":
                case "EQUAL":
                    return texts.Any(t => string.Equals(t, value, StringComparison.OrdinalIgnoreCase));
                case "DOESN'T CONTAIN":
                    return !texts.Any(t => t.IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0);
                default:
                    return texts.Any(t => t.IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0);
            }
        }
    }
}
