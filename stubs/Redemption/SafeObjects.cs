// Replacement for the Redemption MAPI library (namespace Redemption) over stubs/MailStore: the Safe*
// objects the add-in makes by ProgID. A Safe*Item reaches the MailStore.Item behind an Outlook item
// through the item's MAPIOBJECT property; the others work on the process's MAPI session (Mapi.Shared).
using System;
using System.IO;
using System.Runtime.InteropServices;
using MailRoot = MailStore.MailRoot;
using MsgFile = MailStore.MsgFile;

namespace Redemption
{
    public abstract class SafeItem
    {
        const int olMSG = 3, olMSGUnicode = 9;

        /// <summary>The Outlook item.</summary>
        public object Item { get; set; }

        /// <summary>Writes the item as an Outlook .msg file (olMSG or olMSGUnicode).</summary>
        public void SaveAs(string Path, object Type)
        {
            int type = Convert.ToInt32(Type);
            if (type != olMSG && type != olMSGUnicode)
                throw new COMException("Only .msg files are written", Mapi.MAPI_E_NO_SUPPORT);
            MsgFile.Save((MailStore.Item)Mapi.MapiObjectOf(Item), Path);
        }
    }

    [ProgId("MyDll.MySafeMailItem")]
    public sealed class SafeMailItem : SafeItem
    {
    }

    [ProgId("MyDll.MySafePostItem")]
    public sealed class SafePostItem : SafeItem
    {
    }

    [ProgId("MyDll.MySafeAppointmentItem")]
    public sealed class SafeAppointmentItem : SafeItem
    {
    }

    [ProgId("MyDll.MySafeTaskItem")]
    public sealed class SafeTaskItem : SafeItem
    {
    }

    [ProgId("MyDll.MySafeContactItem")]
    public sealed class SafeContactItem : SafeItem
    {
    }

    public static class CdoPropTag
    {
        public const int PR_EMS_AB_HOME_MTA = unchecked((int)0x8007001E);
    }

    /// <summary>The owner of the session's default mailbox, as the address book shows it.</summary>
    [ProgId("MyDll.MySafeCurrentUser")]
    public class SafeCurrentUser
    {
        MailRoot _root;

        MailRoot Root
        {
            get { return _root ?? (_root = Mapi.Shared); }
        }

        /// <summary>
        /// The owner's address entry properties; PR_EMS_AB_HOME_MTA names the MTA of the server
        /// holding the mailbox, empty when the profile has no mailbox there.
        /// </summary>
        public PropertyFields Fields
        {
            get { return new PropertyFields(Get, null); }
        }

        object Get(int tag)
        {
            MailStore.Store store = Root.DefaultStore;
            if (Mapi.Id(tag) == Mapi.Id(CdoPropTag.PR_EMS_AB_HOME_MTA))
                return store == null ? string.Empty : "/o=MailStore/cn=Servers/cn=" + Environment.MachineName + "/cn=Microsoft MTA";
            return store == null ? null : Mapi.OwnerProperty(store.Owner, tag);
        }

        public void Cleanup()
        {
            _root = null;
        }
    }

    [ProgId("MyDll.MyMAPIUtils")]
    public class MAPIUtils
    {
        /// <summary>The profile is the mailbox root: its folder name.</summary>
        public string CurrentProfileName
        {
            get { return Path.GetFileName(Mapi.Shared.Directory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)); }
        }
    }
}
