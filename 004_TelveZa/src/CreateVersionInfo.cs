/*
 * Carries the inputs for creating one message version: the old and new message paths, whether the
 * message came from a cache, and a shortcut's entry and document identifiers. Each property reads
 * or writes its backing field with no checks, so values pass through unchanged.
 */
using System.Windows.Forms;

using Microsoft.Win32;
using Microsoft.Office.Interop.Outlook;

namespace TelveZa
{
    public class CreateVersionInfo
    {
        private string _msgPathOld;
        private string _msgPathNew;
        private bool _isFromCache;
        private string _msgShortcutEntryID;
        private string _msgShortcutDOCID;

        public string MsgPathOld
        {
            get { return _msgPathOld; }
            set { _msgPathOld = value; }
        }

        public string MsgPathNew
        {
            get { return _msgPathNew; }
            set { _msgPathNew = value; }
        }

        public bool IsFromCache
        {
            get { return _isFromCache; }
            set { _isFromCache = value; }
        }

        public string MsgShortcutEntryID
        {
            get { return _msgShortcutEntryID; }
            set { _msgShortcutEntryID = value; }
        }

        public string MsgShortcutDOCID
        {
            get { return _msgShortcutDOCID; }
            set { _msgShortcutDOCID = value; }
        }

        /// <summary>
        /// Leaves every string null and IsFromCache false, so callers must fill the properties
        /// afterwards.
        /// </summary>
        public CreateVersionInfo()
        {
        }

        /// <summary>
        /// Copies the five arguments into the fields in parameter order, with no null or path
        /// checks.
        /// </summary>
        public CreateVersionInfo(string msgPathOld, string msgPathNew, bool isFromCache,string msgShortcutEntryID, string msgShortcutDOCID)
        {
            _msgPathOld = msgPathOld;
            _msgPathNew = msgPathNew;
            _isFromCache = isFromCache;
            _msgShortcutEntryID = msgShortcutEntryID;
            _msgShortcutDOCID = msgShortcutDOCID;
        }
    }
}
