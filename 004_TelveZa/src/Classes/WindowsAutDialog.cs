/*
 * Shows the Windows credential dialog from credui.dll and returns what the user typed. AskCredit
 * builds the dialog settings from a server address. PromptForCredentials sets the native
 * structure's size, supplies fixed-size buffers and copies them back into strings. The native
 * return code is handed to the caller unchanged.
 */
using System;
using System.Text;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace TelveZa.Classes
{
	public class WindowsAutDialog
	{
		#region CredUIImport
		[DllImport("credui.dll", CharSet = CharSet.Unicode)]
		static extern CredUIReturnCodes CredUIConfirmCredentials(string targetName,
			[MarshalAs(UnmanagedType.Bool)] bool confirm);

		[Flags]
		enum CREDUI_FLAGS
		{
			INCORRECT_PASSWORD = 0x1,
			DO_NOT_PERSIST = 0x2,
			REQUEST_ADMINISTRATOR = 0x4,
			EXCLUDE_CERTIFICATES = 0x8,
			REQUIRE_CERTIFICATE = 0x10,
			SHOW_SAVE_CHECK_BOX = 0x40,
			ALWAYS_SHOW_UI = 0x80,
			REQUIRE_SMARTCARD = 0x100,
			PASSWORD_ONLY_OK = 0x200,
			VALIDATE_USERNAME = 0x400,
			COMPLETE_USERNAME = 0x800,
			PERSIST = 0x1000,
			SERVER_CREDENTIAL = 0x4000,
			EXPECT_CONFIRMATION = 0x20000,
			GENERIC_CREDENTIALS = 0x40000,
			USERNAME_TARGET_CREDENTIALS = 0x80000,
			KEEP_USERNAME = 0x100000,
		}

		// 0 = No errors.
		// 1223 - The user clicked Cancel.
		// 1312 - No such logon session.
		// 1168 - Element not found.
		// 1315 - Invalid account name.
		// 122 - Insufficient buffer.
		// 87 - One of the input parameters is invalid.
		// 1004 - Invalid flags.
		public enum CredUIReturnCodes
		{
			NO_ERROR = 0,
			ERROR_CANCELLED = 1223,
			ERROR_NO_SUCH_LOGON_SESSION = 1312,
			ERROR_NOT_FOUND = 1168,
			ERROR_INVALID_ACCOUNT_NAME = 1315,
			ERROR_INSUFFICIENT_BUFFER = 122,
			ERROR_INVALID_PARAMETER = 87,
			ERROR_INVALID_FLAGS = 1004,
		}

		/// <summary>
		/// The field order and types form the native layout passed by ref; cbSize must hold the
		/// marshalled size of this struct, which PromptForCredentials fills in just before the
		/// call.
		/// </summary>
		struct CREDUI_INFO
		{
			public Int32 cbSize;
			public IntPtr hwndParent;
			public string pszMessageText;
			public string pszCaptionText;
			public IntPtr hbmBanner;
		}


		//
		// 1. Add Declaration
		//
		[DllImport("credui.dll", CharSet = CharSet.Ansi)]
		private static extern CredUIReturnCodes CredUIPromptForCredentials(
			ref CREDUI_INFO creditUR,
			string targetName,
			IntPtr reserved1,
			int iError,
			System.Text.StringBuilder userName,
			int maxUserName,
			System.Text.StringBuilder password,
			int maxPassword,
			[MarshalAs(UnmanagedType.Bool)] ref bool pfSave,
			CREDUI_FLAGS flags);

		/// <summary>
		/// Each limit is used both as the StringBuilder capacity and as the maximum length passed
		/// to the native call, so the two stay in step.
		/// </summary>
		private const int MAX_USER_NAME = 100;
		private const int MAX_PASSWORD = 100;
		private const int MAX_DOMAIN = 100;

		#endregion CredUIImport

		private static CredUIReturnCodes PromptForCredentials(ref CREDUI_INFO creditUI, string targetName, System.Int32 netError,
			ref string userName, ref string password, ref bool save, CREDUI_FLAGS flags)
		{
			System.Text.StringBuilder suserName = new System.Text.StringBuilder(MAX_USER_NAME);
			System.Text.StringBuilder spassword = new System.Text.StringBuilder(MAX_PASSWORD);

			// populate CREDUI_INFO structure
			creditUI.cbSize = Marshal.SizeOf(creditUI);
			CredUIReturnCodes result;
			result = CredUIPromptForCredentials(ref creditUI,
				targetName,
				IntPtr.Zero,
				netError, suserName, MAX_USER_NAME, spassword, MAX_PASSWORD, ref save, flags);

			// setup return values
			userName = suserName.ToString();
			// userName and password are set whatever the result code, including ERROR_CANCELLED,
			// so a caller should check the returned code before trusting them.
			password = spassword.ToString();

			return result;
		}

		//
		// 2. Add Method
		//
		public static CredUIReturnCodes AskCredit(string host, ref string username, ref string password)
		{
			// The dialog is owned by the current process's main window; if the process has no main
			// window, MainWindowHandle is IntPtr.Zero and the dialog has no owner.
			CREDUI_INFO credui = new CREDUI_INFO();

			// Get the current process id :
			Process p1 = Process.GetCurrentProcess();
			// Have the instance of process on hand :
			IntPtr h = p1.MainWindowHandle;

			//set up prebanner
			credui.hwndParent = h;

			// set up message text
			credui.pszCaptionText = host;
			string[] toks = host.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			credui.pszMessageText = "Server " + toks[1] + " requires a username and password.";

			//set up UI values
			CREDUI_FLAGS flags = CREDUI_FLAGS.DO_NOT_PERSIST | CREDUI_FLAGS.ALWAYS_SHOW_UI | CREDUI_FLAGS.EXPECT_CONFIRMATION | CREDUI_FLAGS.GENERIC_CREDENTIALS;

			// save is passed by ref to the native call, which may change it, but AskCredit does
			// not return it.
			bool save = false;
			CredUIReturnCodes mycreds;

			mycreds = PromptForCredentials(ref credui, host, 0, ref username, ref password, ref save, flags);
			return mycreds;
		}

	}
}
