/*
 * Exposes a COM-callable entry point that turns item actions such as open, reply, reply all and
 * forward into calls on the shared GlobalStuff.g_Outsider object. Oft_ methods pass the entry ID,
 * store ID and server name to ProcessOFT with an action tag. Msg_ methods pass the entry ID and
 * store ID to DownloadAndProcess with a matching tag. GetOnlineStatus and AddinEnabled return
 * g_Outsider's answers unchanged. No state is kept here, so every call depends on g_Outsider being
 * set up before a COM client calls in.
 */
using System;

using System.Runtime.InteropServices;

using Microsoft.Win32;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace TelveZa
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class AddInUtilities : IAddInUtilities
    {
        public bool GetOnlineStatus()
        {
            return GlobalStuff.g_Outsider.GetOnlineStatus();
        }

        public bool AddinEnabled()
        {
            return GlobalStuff.g_Outsider.AddinEnabled();
        }

        public void Oft_Open(String EntryID, String StoreId, String XchATPAMServer)
        {
            // Only this method and Msg_Open skip the call when EntryID is null or empty; the
            // reply, reply-all and forward methods pass any EntryID straight through.
            if (!String.IsNullOrEmpty(EntryID))
            {
                GlobalStuff.g_Outsider.ProcessOFT(EntryID, StoreId, XchATPAMServer, "iOftOPEN");
            }
        }

        public void Oft_Reply(String EntryID, String StoreId, String XchATPAMServer)
        {
            GlobalStuff.g_Outsider.ProcessOFT(EntryID, StoreId, XchATPAMServer, "iOftREPLY");
        }

        public void Oft_ReplyAll(String EntryID, String StoreId, String XchATPAMServer)
        {
            GlobalStuff.g_Outsider.ProcessOFT(EntryID, StoreId, XchATPAMServer, "iOftREPLYALL");
        }

        public void Oft_Forward(String EntryID, String StoreId, String XchATPAMServer)
        {
            GlobalStuff.g_Outsider.ProcessOFT(EntryID, StoreId, XchATPAMServer, "iOftFORWARD");
        }

        public void Oft_Send(String EntryID, String StoreId, String XchATPAMServer)
        {
        }

        public void Msg_Open(String EntryID, String StoreId, String XchATPAMServer)
        {
            Logging.DebugMessage(string.Format("Msg_Open >> EntryID={0}, StoreId={1}, XchATPAMServer={2}", EntryID, StoreId, XchATPAMServer), Logging.MsgTypes.msgDebug, "AddInUtilities.Msg_Open");
            if (!String.IsNullOrEmpty(EntryID))
            {
                GlobalStuff.g_Outsider.DownloadAndProcess(EntryID, StoreId, "iMsgOPEN", 0, false);
            }
        }

        public void Msg_Reply(String EntryID, String StoreId, String XchATPAMServer)
        {
            GlobalStuff.g_Outsider.DownloadAndProcess(EntryID, StoreId, "iMsgREPLY", 0, false);
        }

        public void Msg_ReplyAll(String EntryID, String StoreId, String XchATPAMServer)
        {
            GlobalStuff.g_Outsider.DownloadAndProcess(EntryID, StoreId, "iMsgREPLYALL", 0, false);
        }

        public void Msg_Forward(String EntryID, String StoreId, String XchATPAMServer)
        {
            GlobalStuff.g_Outsider.DownloadAndProcess(EntryID, StoreId, "iMsgFORWARD", 0, false);
        }

        public void Msg_Send(String EntryID, String StoreId, String XchATPAMServer)
        {
        }
    }
}
