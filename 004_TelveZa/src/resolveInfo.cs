/*
 * Holds four separate string values (common name, display name, email address and account name),
 * each read and written through a property backed by its own private field.
 */
namespace TelveZa {

    /// <summary>
    /// Each field starts as null, so a property not yet assigned reads back null; setters store
    /// whatever they are given, including null or empty strings, without checks.
    /// </summary>
    public class resolveInfo {

        private string _commonName;
        public string CommonName {
            get { return _commonName; }
            set { _commonName = value; }
        }

        private string _displayName;
        public string DisplayName {

            get { return _displayName; }

            set { _displayName = value; }
        }

        private string _emailAddress;
        public string EmailAddress {
            get { return _emailAddress; }
            set { _emailAddress = value; }
        }

        private string _accountName;
        public string AccountName {
            get { return _accountName; }
            set { _accountName = value; }
        }

    }
}
