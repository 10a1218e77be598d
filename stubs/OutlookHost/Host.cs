// Stand-in for Outlook, the host program: what Outlook does for the add-in and no more. It opens the
// mailbox store (stubs/MailStore) as Outlook's session, makes the add-in as VSTO 4 does and runs its
// lifecycle in VSTO's order. The window (MainForm) and the tests' harness both run through it.
using System;
using MailStore;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Tools.Outlook;

namespace OutlookHost
{
    public sealed class Host
    {
        public Host(string mailStoreRoot)
        {
            Root = new MailRoot(mailStoreRoot);
            // The Redemption replacement finds the same store through this setting.
            Environment.SetEnvironmentVariable("MAILSTORE_ROOT", Root.Directory);
        }

        public MailRoot Root { get; }
        public OutlookApplication Application { get; private set; }
        public TelveZa.ThisAddIn AddIn { get; private set; }

        /// <summary>Outlook starts: its session and explorer, then the add-in (constructor, Load: VSTO's order, Startup).</summary>
        public void Start()
        {
            Application = new OutlookApplication(Root);
            AddIn = new TelveZa.ThisAddIn(new AddInFactory(), Application);
            AddIn.Load();
        }

        /// <summary>Outlook exits: the add-in's Shutdown.</summary>
        public void Exit()
        {
            if (AddIn != null)
                AddIn.Unload();
            AddIn = null;
        }
    }
}
