/*
 * Gives one Outlook selection item a fresh Guid identity and handles its item events. The close,
 * reply, reply-all, send and write handlers have empty bodies, while a forward is passed on to the
 * active explorer's toolbar forward handler. OnForward looks in the forwarded message's folder for
 * the conversation member one level up and releases the COM objects when it is done.
 */
using System;
using System.Xml.Serialization;
using System.Windows.Forms;

using Microsoft.Win32;
using Microsoft.Office;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;

using Nornenia.UI;

namespace TelveZa
{
    internal partial class SelectionWrapper
    {
        private Guid _id;
        private object _item;
        public MailItem g_mailItem;
        public Guid Id
        {
            get { return _id; }
        }
        public object Item
        {
            get { return _item; }
        }
        public SelectionWrapper(object item)
        {
            // Each wrapper gets a new Guid, so two wrappers of the same item still have different
            // Ids, and both fields are set before Initialize runs.
            _id = System.Guid.NewGuid();
            _item = item;
            Initialize();
        }
        private void _itemEvents_Close(ref bool Cancel)
        {
        }
        private void _itemEvents_Forward(object Forward, ref bool Cancel)
        {
            // Cancel is passed by reference so the toolbar handler can cancel the forward.
            Connect.mActiveExp.cbbToolbarForward_Click(null, ref Cancel);
        }
        private void _itemEvents_Reply(object Response, ref bool Cancel)
        {

        }
        private void _itemEvents_ReplyAll(object Response, ref bool Cancel)
        {
        }
        private void _itemEvents_Send(ref bool Cancel)
        {
        }
        private void g_mailItem_Write(ref bool Cancel)
        {
        }
        public void OnForward(object Forward, bool Cancel)
        {
            MailItem forwardMI = null;
            try
            {
                var seInfo = new InspectorProps();
                seInfo.SpecialMessageForChild = "FORWARD";
                forwardMI = Forward as MailItem;
                Logging.DebugMessage("[Subject" + forwardMI.Subject + " ] >> [Message class " + forwardMI.MessageClass +" ]", Logging.MsgTypes.msgDebug, "SelectionWrapper.OnForward");
                MAPIFolder mf = forwardMI.Parent as MAPIFolder;
                // Restrict keeps only the folder items that have the same conversation topic, so
                // the loop below scans only that thread.
                Items convItems = mf.Items.Restrict("[ConversationTopic] = \"" + forwardMI.ConversationTopic + "\"");
                string origConvIndex = forwardMI.ConversationIndex;
                // Drops the last 10 characters, one five-byte child block in hex, to get the
                // parent's index: a 54-character index gives a 44-character prefix.
                string convBase = origConvIndex.Substring(0, origConvIndex.Length - 10);
                foreach (MailItem convMI in convItems)
                {
                    if (convMI.ConversationIndex == convBase)
                    {
                        string origClass = convMI.MessageClass;
                        break;
                    }
                }
            }
            catch {
                Logging.DebugMessage("Cannot set the flag!", Logging.MsgTypes.msgWarning, "XInspectorEventHandlers.OnForward");
            }
            finally
            {                
                // forwardMI is null when Forward is not a MailItem, and the same wrapper when it
                // is; in both cases only Forward is released.
                if (forwardMI != null && !object.ReferenceEquals(forwardMI, Forward))
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(forwardMI);
                forwardMI = null;
                // Because this runs in finally, the reference is released even when the lookup
                // throws.
                System.Runtime.InteropServices.Marshal.ReleaseComObject(Forward);
                Forward = null;
            }

        }
    }
}
