/*
 * Plain data holder for one search hit: sender, subject, rank, size, dates, message class, parent
 * folder, attachment name and several IDs, all as public fields. IsArchived is nullable, so an
 * unknown archive state can remain null.
 */
using Microsoft.Office.Interop.Outlook;

namespace TelveZa
{
    public class searchResultInfo
    {
        public string PamID;
        public string From;
        public long Rank;
        public string Subject;
        public long Size;
        public System.DateTime Created;
        public string MessageClass;
        public int Version;
        public int TableID;
        public System.DateTime Received;
        public string ParentFolder;
        public string AttachmentName;
        public int OwnerMBXID;
        public string EntryID;
        public bool? IsArchived;
    }
}
