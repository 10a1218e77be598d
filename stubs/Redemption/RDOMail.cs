// Replacement for the Redemption MAPI library (namespace Redemption) over stubs/MailStore: an item
// opened through RDO. Fields read and write the MailStore item's properties by tag; nothing is
// stored before Save.
using System;
using System.Runtime.InteropServices;
using MailStore;

namespace Redemption
{
    public interface IMessageItem
    {
        /// <summary>The tag of a named property: its id in the high word, PT_UNSPECIFIED (0) in the low word.</summary>
        int GetIDsFromNames(string GUID, object ID);
    }

    public abstract class RDOMail : IMessageItem
    {
        internal RDOMail(Item item)
        {
            Item = item;
        }

        internal Item Item { get; }

        public string EntryID
        {
            get { return Item.EntryID; }
        }

        public string Subject
        {
            get { return Item.Subject; }
        }

        public string MessageClass
        {
            get { return Item.MessageClass; }
        }

        /// <summary>In local time, as Redemption gives times.</summary>
        public DateTime ReceivedTime
        {
            get { return Item.ReceivedTime.ToLocalTime(); }
        }

        /// <summary>The folder holding the item (an RDOFolder).</summary>
        public object Parent
        {
            get { return new RDOFolder(Item.Folder); }
        }

        public PropertyFields Fields
        {
            get { return new PropertyFields(tag => Mapi.ItemProperty(Item, tag), (tag, value) => Mapi.SetItemProperty(Item, tag, value)); }
        }

        /// <summary>Named properties of PS_PUBLIC_STRINGS, the one property set the store keeps.</summary>
        public int GetIDsFromNames(string GUID, object ID)
        {
            if (!string.Equals(GUID, MailStore.Store.PublicStrings, StringComparison.OrdinalIgnoreCase))
                throw new COMException("Named properties of " + GUID + " are not kept", Mapi.MAPI_E_NO_SUPPORT);
            return Item.Folder.Store.GetNamedId((string)ID) << 16;
        }

        public void Save()
        {
            Item.Save();
        }

        public void Delete()
        {
            Item.Delete();
        }
    }

    public sealed class RDOMailClass : RDOMail
    {
        internal RDOMailClass(Item item)
            : base(item)
        {
        }
    }
}
