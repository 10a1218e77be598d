/*
 * Holds one key/value pair of strings behind plain read-write properties; as a struct it is copied
 * on assignment, and its default value leaves both strings null.
 */
using System;
using System.Windows.Forms;

using Outlook = Microsoft.Office.Interop.Outlook;
using OCM = Microsoft.Office.Core.MsoCommandBarControlType;
using Tools=Microsoft.Office.Tools;
using Office = Microsoft.Office.Core;

using TelveZa.Forms;

namespace TelveZa.Forms
{
    public struct Field
    {
        private String key;
        private String val;

        public String Key
        {
            get { return key; }
            set { key = value; }
        }

        public String Val
        {
            get { return val; }
            set { val = value; }
        }

        public Field(String k, String v)
        {
            key = k;
            val = v;
        }
    }

}
