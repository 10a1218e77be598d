/*
 * Holds one mailbox's identifiers and address details as plain settable properties, with no
 * validation.
 */
namespace TelveZa
{
    /// <summary>
    /// Each property only reads or writes its backing field; the numeric fields are 0 and the
    /// strings null until set.
    /// </summary>
    public class mailboxInfo
    {
        int _mbxid;
        string _rdn;
        string _displayName;
        string _emailAddress;
        string _alias;
        string _exchangeServer;
        int _locationID;
        string _entryID;

        public int MBXID { get { return _mbxid; } set { _mbxid = value; } }
        public string RDN { get { return _rdn; } set { _rdn = value; } }
        public string DisplayName { get { return _displayName; } set { _displayName = value; } }
        public string EmailAddress { get { return _emailAddress; } set { _emailAddress = value; } }
        public string Alias { get { return _alias; } set { _alias = value; } }
        public string ExchangeServer { get { return _exchangeServer; } set { _exchangeServer = value; } }
        public int LocationID { get { return _locationID; } set { _locationID = value; } }
        public string EntryID { get { return _entryID; } set { _entryID = value; } }
    }
}
