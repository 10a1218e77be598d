/*
 * Describes one archived message version for XML serialization, where XmlSerializer writes each
 * public field as a child element under a versionInfo root.
 */
using System;
using System.Xml.Serialization;
using System.Windows.Forms;

using Microsoft.Win32;
using Microsoft.Office.Interop.Outlook;

using Nornenia.UI;

namespace TelveZa
{
    [XmlRoot("versionInfo")]
    public class versionInfo
    {
        public string PamID;
        public string From;
        public string Subject;
        public long Size;
        public DateTime Created;
        public string MessageClass;
        public int Version;
        public DateTime Received;
    }
}
