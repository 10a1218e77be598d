/*
 * Holds one boolean switch per add-in action, such as archiving, restoring or searching, and one
 * per dialog, which callers read to decide what is allowed. Every switch starts false and changes
 * only when a caller assigns the public field.
 */
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Windows.Forms;

using Microsoft.Win32;
using Microsoft.Office;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;

using Nornenia.UI;

using TelveZa.Forms;

namespace TelveZa
{
    internal class CAddinRights
    {
        public bool Archive;
        public bool Restore;
        public bool DeleteFromArchive;
        public bool ShowVersion;
        public bool FulltextSearch;
        public bool OfflineSync;
        public bool ShowOptions;
        public bool CreateVersion;
        public bool RetentionCategory;

        public bool DialogIdentifyUser;
        public bool DialogDownload;
        public bool DialogCreateVersion;
        public bool DialogVersionInfo;
        public bool DialogSearchResult;

        /// <summary>
        /// Sets every switch to false, which matches the field defaults, so a new instance allows
        /// no action and no dialog until a caller turns switches on.
        /// </summary>
        public CAddinRights()
        {
            Archive = false;
            Restore = false;
            DeleteFromArchive = false;
            ShowVersion = false;
            FulltextSearch = false;
            OfflineSync = false;
            ShowOptions = false;
            CreateVersion = false;
            RetentionCategory = false;

            DialogIdentifyUser = false;
            DialogDownload = false;
            DialogCreateVersion = false;
            DialogVersionInfo = false;
            DialogSearchResult = false;
        }
    }
}
