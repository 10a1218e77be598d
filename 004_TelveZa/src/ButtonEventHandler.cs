/*
 * Tracks the active Outlook explorer's selection and attaches Reply, ReplyAll and Forward handlers
 * to a mail only while it is the single selected item and GlobalStuff.IsPamMessage accepts its
 * message class. The selection handler unhooks the previous mail before it hooks a new one.
 * _selectedItem is the state the handlers share. Each handler passes the mail's EntryID, the
 * mailbox store ID and an action string to DownloadAndProcess.
 */
using System;
using Microsoft.Office.Interop.Outlook;
using Exception = System.Exception;

namespace TelveZa
{
    public class ButtonEventHandler
    {
        /// <summary>
        /// The mail whose item events are currently hooked, or null when none is; each handler
        /// checks it before acting.
        /// </summary>
        private MailItem _selectedItem;
        private readonly ThisAddIn _addin;
        /// <summary>
        /// Captured once in the constructor, so only the explorer active at that moment is
        /// followed.
        /// </summary>
        Explorer currentExplorer;

        /// <summary>
        /// Follows the active explorer's selection: a single selected archived mail gets its
        /// Reply, ReplyAll and Forward events hooked to the handlers below.
        /// </summary>
        public ButtonEventHandler(ThisAddIn addin)
        {
            _addin = addin;
            currentExplorer = addin.Application.ActiveExplorer();
            if (currentExplorer != null)
            {
                ((ExplorerEvents_10_Event)currentExplorer).SelectionChange += CurrentExplorer_SelectionChange;
            }
        }

        private void CurrentExplorer_SelectionChange()
        {
            try
            {
                // Unhooking first stops a deselected mail from firing handlers and avoids double
                // subscription when it is selected again.
                if (_selectedItem != null)
                {
                    ItemEvents_10_Event previous = (ItemEvents_10_Event)_selectedItem;
                    previous.Reply -= AddinModule_Reply;
                    previous.ReplyAll -= AddinModule_ReplyAll;
                    previous.Forward -= AddinModule_Forward;
                    _selectedItem = null;
                }
                // Empty or multiple selections leave nothing hooked; Selection is indexed from 1.
                if (currentExplorer.Selection.Count == 1)
                {
                    MailItem mail = currentExplorer.Selection[1] as MailItem;
                    // The "as" cast gives null for non-mail items, which are then skipped.
                    if (mail != null && GlobalStuff.IsPamMessage(mail.MessageClass))
                    {
                        _selectedItem = mail;
                        ItemEvents_10_Event events = (ItemEvents_10_Event)mail;
                        events.Reply += AddinModule_Reply;
                        events.ReplyAll += AddinModule_ReplyAll;
                        events.Forward += AddinModule_Forward;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so no exception escapes the event callback.
                Logging.DebugMessage(Logging.FormatError(ex), Logging.MsgTypes.msgError, "ButtonEventHandler.SelectionChange");
            }
        }

        /// <summary>
        /// The event handler for the Reply event
        /// </summary>
        private void AddinModule_Reply(object Response, ref bool Cancel)
        {
            if (_selectedItem != null)
            {
                // Cancel is left unchanged, so Outlook continues its own reply.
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
