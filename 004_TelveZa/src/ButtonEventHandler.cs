using System;
using Microsoft.Office.Interop.Outlook;
using Exception = System.Exception;

namespace TelveZa
{
    public class ButtonEventHandler
    {
        private MailItem _selectedItem;
        private readonly ThisAddIn _addin;
        Explorer currentExplorer;

        /// <summary>
        /// The event handler for the Reply event
        /// </summary>
        private void AddinModule_Reply(object Response, ref bool Cancel)
        {
            // Skipped when no message is selected. Cancel is never set here, so the reply always
            // goes ahead.
            if (_selectedItem != null)
            {
                // The helper finds the message by its EntryID and store ID. The tag names the
                // action and is the only argument that differs between the handlers.
                GlobalStuff.g_Outsider.DownloadAndProcess(_selectedItem.EntryID, GlobalStuff.mMailboxStoreENTRYID, "iMsgREPLY", 0, false);
            }
        }

        private void AddinModule_ReplyAll(object response, ref bool cancel)
        {
            if (_selectedItem != null)
                GlobalStuff.g_Outsider.DownloadAndProcess(_selectedItem.EntryID, GlobalStuff.mMailboxStoreENTRYID, "iMsgREPLYALL", 0, false);
        }
        private void AddinModule_Forward(object forward, ref bool cancel)
        {
            if (_selectedItem != null)
                GlobalStuff.g_Outsider.DownloadAndProcess(_selectedItem.EntryID, GlobalStuff.mMailboxStoreENTRYID, "iMsgFORWARD", 0, false);
        }
    }
}
