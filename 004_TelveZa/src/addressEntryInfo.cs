/*
 * Holds the values that describe one address entry: entry ID, display type, common name, display
 * name, email address and account name.
 */
using System.ComponentModel;
using System.Windows.Forms;


using Outlook = Microsoft.Office.Interop.Outlook;

namespace TelveZa
{
	class addressEntryInfo
	{
		/// <summary>
		/// Every string starts empty rather than null and the display type starts at 0; the backing
		/// fields are public as well, so code can bypass the properties and set them directly,
		/// including to null.
		/// </summary>
		public addressEntryInfo()
		{
			_entryID = "";
			_displayType = 0;
			_commonName = "";
			_displayName = "";
			_emailAddress = "";
			_accountName = "";
		}
		public string _entryID;
		public string EntryID
		{
			get
			{
				return _entryID;
			}
			set
			{
				_entryID = value;
			}
		}

		public int _displayType;
		public int DisplayType
		{
			get
			{
				return _displayType;
			}
			set
			{
				_displayType = value;
			}
		}

		public string _commonName;
		public string CommonName
		{
			get
			{
				return _commonName;
			}
			set
			{
				_commonName = value;
			}
		}

		public string _displayName;
		public string DisplayName
		{
			get
			{
				return _displayName;
			}
			set
			{
				_displayName = value;
			}
		}

		public string _emailAddress;
		public string EmailAddress
		{
			get
			{
				return _emailAddress;
			}
			set
			{
				_emailAddress = value;
			}
		}

		public string _accountName;
		public string AccountName
		{
			get
			{
				return _accountName;
			}
			set
			{
				_accountName = value;
			}
		}
	}
}
