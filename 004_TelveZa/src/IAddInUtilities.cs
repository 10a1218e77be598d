/*
 * Declares a COM-visible interface that outside callers use to ask for the add-in's online and
 * enabled state and to run open, reply, reply-all, forward and send actions on items.
 */
using System.Runtime.InteropServices;
using Microsoft.Win32;
using Microsoft.Office.Interop.Outlook;

namespace TelveZa
{
    /// <summary>
    /// InterfaceIsIDispatch exposes these methods only through late binding, so COM callers find
    /// them by name at run time and renaming a method breaks those callers.
    /// </summary>
    [ComVisibleAttribute(true), InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IAddInUtilities
    {
        bool GetOnlineStatus();
        bool AddinEnabled();
        /// <summary>
        /// The Oft_ and Msg_ methods take the same three strings: an item entry ID, its store ID
        /// and a server value.
        /// </summary>
        void Oft_Open(string EntryID, string StoreId, string XchATPAMServer);
        void Oft_Reply(string EntryID, string StoreId, string XchATPAMServer);
        void Oft_ReplyAll(string EntryID, string StoreId, string XchATPAMServer);
        void Oft_Forward(string EntryID, string StoreId, string XchATPAMServer);
        void Oft_Send(string EntryID, string StoreId, string XchATPAMServer);
        void Msg_Open(string EntryID, string StoreId, string XchATPAMServer);
        void Msg_Reply(string EntryID, string StoreId, string XchATPAMServer);
        void Msg_ReplyAll(string EntryID, string StoreId, string XchATPAMServer);
        void Msg_Forward(string EntryID, string StoreId, string XchATPAMServer);
        void Msg_Send(string EntryID, string StoreId, string XchATPAMServer);
    }

}
