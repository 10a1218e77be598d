/*
 * Subscribes the wrapper's handlers to the wrapped item's events when that item is a MailItem; any
 * other item gets none.
 */
using Microsoft.Office.Interop.Outlook;

namespace TelveZa
{
    internal partial class SelectionWrapper
    {
        /// <summary>
        /// Hooks the wrapped mail item's events to the handlers in SelectionWrapper.cs.
        /// </summary>
        private void Initialize()
        {
            g_mailItem = _item as MailItem;
            if (g_mailItem == null)
            {
                return;
            }
            // The cast reaches the events, since MailItem's Close, Reply, ReplyAll, Forward and
            // Send names also denote methods.
            ItemEvents_10_Event events = (ItemEvents_10_Event)g_mailItem;
            events.Close += _itemEvents_Close;
            events.Forward += _itemEvents_Forward;
            events.Reply += _itemEvents_Reply;
            events.ReplyAll += _itemEvents_ReplyAll;
            events.Send += _itemEvents_Send;
            events.Write += g_mailItem_Write;
        }
    }
}
