// Replacement for the Redemption MAPI library (namespace Redemption) over stubs/MailStore: the MAPI
// session the process shares, Fields[tag], and how values pass between MAPI tags and the store
// (binary properties as byte arrays, times in local time as Redemption gives them).
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using MailStore;

namespace Redemption
{
    /// <summary>Fields[tag]: a property of the object by MAPI tag.</summary>
    public sealed class PropertyFields
    {
        readonly Func<int, object> _get;
        readonly Action<int, object> _set;

        internal PropertyFields(Func<int, object> get, Action<int, object> set)
        {
            _get = get;
            _set = set;
        }

        public object this[int tag]
        {
            get { return _get(tag); }
            set
            {
                if (_set == null)
                    throw new COMException("The properties of this object cannot be written", Mapi.MAPI_E_NO_ACCESS);
                _set(tag, value);
            }
        }
    }

    internal static class Mapi
    {
        internal const int MAPI_E_NO_SUPPORT = unchecked((int)0x80040102), MAPI_E_NOT_FOUND = unchecked((int)0x8004010F),
            MAPI_E_LOGON_FAILED = unchecked((int)0x80040111), MAPI_E_NOT_INITIALIZED = unchecked((int)0x80040605),
            MAPI_E_NO_ACCESS = unchecked((int)0x80070005);

        const int PT_BINARY = 0x0102;
        internal const int PR_LONGTERM_ENTRYID_FROM_TABLE = 0x6670, PR_SOURCE_KEY = 0x65E0, PR_LAST_MODIFICATION_TIME = 0x3008,
            PR_DISPLAY_NAME = 0x3001, PR_MHS_COMMON_NAME = 0x3A0F, PR_SMTP_ADDRESS = 0x39FE, PR_ACCOUNT = 0x3A00;

        static MailRoot _shared;

        /// <summary>
        /// The MAPI session of the process, which the Safe* objects work on: the root the last
        /// RDOSession joined or logged on to, else the one MAILSTORE_ROOT names.
        /// </summary>
        internal static MailRoot Shared
        {
            get { return _shared ?? (_shared = FromEnvironment()); }
            set { _shared = value; }
        }

        /// <summary>The mailbox root of the profile: MAILSTORE_ROOT, the setting the host and scripts use.</summary>
        internal static MailRoot FromEnvironment()
        {
            string directory = Environment.GetEnvironmentVariable("MAILSTORE_ROOT");
            if (string.IsNullOrEmpty(directory))
                throw new COMException("MAILSTORE_ROOT names no mailbox root to log on to", MAPI_E_LOGON_FAILED);
            return new MailRoot(directory);
        }

        /// <summary>The MailStore object behind an Outlook object: its MAPIOBJECT property.</summary>
        internal static object MapiObjectOf(object outlookObject)
        {
            PropertyInfo property = outlookObject.GetType().GetProperty("MAPIOBJECT");
            if (property == null)
                throw new COMException(outlookObject.GetType().Name + " has no MAPIOBJECT", MAPI_E_NO_SUPPORT);
            return property.GetValue(outlookObject, null);
        }

        internal static int Id(int tag)
        {
            return (tag >> 16) & 0xFFFF;
        }

        internal static COMException NotFound(string what, string entryId)
        {
            return new COMException(what + " " + entryId + " was not found", MAPI_E_NOT_FOUND);
        }

        /// <summary>An item's property as Redemption gives it.</summary>
        internal static object ItemProperty(Item item, int tag)
        {
            object value = Id(tag) == PR_LONGTERM_ENTRYID_FROM_TABLE ? item.EntryID : item.GetProperty(tag);
            if (value is DateTime)
                return ((DateTime)value).ToLocalTime();
            if ((tag & 0xFFFF) == PT_BINARY && value is string)
                return EntryIdBytes((string)value);
            return value;
        }

        internal static void SetItemProperty(Item item, int tag, object value)
        {
            if (value is DateTime)
                value = ((DateTime)value).ToUniversalTime();
            item.SetProperty(tag, value);
        }

        /// <summary>The address entry properties of a store's owner.</summary>
        internal static object OwnerProperty(Owner owner, int tag)
        {
            switch (Id(tag))
            {
                case PR_DISPLAY_NAME: return owner.DisplayName;
                case PR_MHS_COMMON_NAME: return owner.CommonName;
                case PR_SMTP_ADDRESS: return owner.SmtpAddress;
                case PR_ACCOUNT: return owner.Account;
                default: return null;
            }
        }

        /// <summary>Entry ids are upper-case hex: their bytes.</summary>
        internal static byte[] EntryIdBytes(string entryId)
        {
            byte[] bytes = new byte[entryId.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = Convert.ToByte(entryId.Substring(2 * i, 2), 16);
            return bytes;
        }
    }
}
