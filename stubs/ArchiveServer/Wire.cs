// Replacement for the archive server: the request types of the exchangePAMWS web service that the
// add-in's client proxy (004_TelveZa/src/PAM4ExchangeService/exchangePAMService.cs) declares beside
// its SoapHttpClientProtocol class, which can't be built here; the same XML names, member for member.
// The other wire types come from the add-in's Reference.cs, compiled in by link.
using System.Xml.Serialization;

// Reference.cs names these .NET Framework namespaces in using directives; nothing in them is used.
namespace System.Web.Services { }
namespace System.Web.Services.Protocols { }

namespace TelveZa.PAM4ExchangeService
{
    [XmlType(Namespace = ArchiveServer.ExchangePAMWS.Namespace)]
    public class ResolveUserInfo
    {
        public string PR_ACCOUNT { get; set; }
        public string PR_DISPLAY_NAME { get; set; }
        public string PR_EMAIL { get; set; }
        public string PR_MHS_COMMON_NAME { get; set; }
    }

    [XmlType(Namespace = ArchiveServer.ExchangePAMWS.Namespace)]
    public class Field
    {
        public string Value { get; set; }
    }

    [XmlType(Namespace = ArchiveServer.ExchangePAMWS.Namespace)]
    public class FulltextSearchInfo
    {
        public int MBXID { get; set; }
        public string Query { get; set; }
        public int ResultCount { get; set; }
        [XmlArrayItem(IsNullable = false)]
        public Field[] Fields { get; set; }
    }

    [XmlType(Namespace = ArchiveServer.ExchangePAMWS.Namespace)]
    public class MailboxToSearch
    {
    }

    [XmlType(Namespace = ArchiveServer.ExchangePAMWS.Namespace)]
    public class ExtraParam
    {
    }

    [XmlType(Namespace = ArchiveServer.ExchangePAMWS.Namespace)]
    public class FulltextSearchInfoEx
    {
        public int MBXID { get; set; }
        public string Query { get; set; }
        public int ResultCount { get; set; }
        [XmlArrayItem(IsNullable = false)]
        public Field[] Fields { get; set; }
        public MailboxToSearch[] AdditionalMBXIDs { get; set; }
        public ExtraParam[] ExtraParams { get; set; }
        public string AdditionalSearchParams { get; set; }
    }
}
