/*
 * Holds the state kept for one inspector as a plain data object with public fields. The
 * constructor gives every field a starting value, leaving only InspectorParent and
 * InternalItemInfo null.
 */
namespace TelveZa
{
    #region Using Directives
    using System;

    using System.Security.Permissions;
    using System.Windows.Forms;
    using System.Xml.Serialization;

    using Microsoft.Win32;
    using Outlook = Microsoft.Office.Interop.Outlook;

    //Redemption Library
    using Redemption;

    using System.Diagnostics.Contracts;


    #endregion
    internal class CInspectorInfo
    {
        public CXInspector InspectorParent;
        public string InspectorType;
        public int flag;
        public InspectorProps CustomVariables;
        public itemInfo InternalItemInfo;
        public string Subject;
        public DateTime ReceivedDate;
        private DateTime _IssueTime;
        /// <summary>
        /// Reads and writes go straight to _IssueTime with no checks.
        /// </summary>
        public DateTime IssueTime { get { return _IssueTime; } set { _IssueTime = value; } }

        public CInspectorInfo()
        {
            InspectorParent = null;
            // CustomVariables is the only member created here, so callers can use it without a
            // null check.
            CustomVariables = new InspectorProps();
            InternalItemInfo = null;
            flag = 0;
            InspectorType = "";
            // Both dates start at the local time of construction, not at any item's own times,
            // until a caller sets them.
            ReceivedDate = DateTime.Now;
            Subject = "";
            _IssueTime = DateTime.Now;
        }
    } 
}
