/*
 * A plain data holder with public fields and no logic, grouping a URL, body and archive options, a
 * message file name, a user, and mailbox, message, folder, store and document identifiers.
 */
using System;
using System.Windows.Forms;

namespace TelveZa
{
    class NewDocInstanceInfo
    {
        public string url;
        public Boolean BodyAsContent;
        public Boolean HTMLBody;
        public int ArchiveMethod;
        public string MSGFileName;
        public string CurrentUser;
        public int MBXID;
        public int MessageType;
        public string entryID;
        public string FolderID;
        public string storeID;
        public string DOCID;
        public int StoreType;
    }
}
