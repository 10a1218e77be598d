/*
 * Holds the add-in's user-visible strings and looks up text and images from embedded resources.
 * Internationalize must run before the public text fields are read. It calls Config.ReadLanguage,
 * replaces the shared culture when GlobalStuff.mLanguage is set, then fills the fields from the
 * resources. The same culture is later used by InternationalizeValue, getValue and IntText, so
 * lookups made before Internationalize use the thread culture captured when the class was first
 * touched. InText and IntText fill the numbered placeholders by plain string replacement.
 */
using System;
using System.Text;
using System.Threading;
using System.Globalization;
using System.Resources;
using System.Reflection;

using Outlook = Microsoft.Office.Interop.Outlook;

namespace TelveZa
{
	static class InternTxt
	{
		/// <summary>
		/// Default strings, looked up per culture; every lookup through this manager passes ci.
		/// </summary>
		private static System.Resources.ResourceManager resourceManager = new System.Resources.ResourceManager("TelveZa.resources.strings", Assembly.GetExecutingAssembly());
        /// <summary>
        /// Captured once, from the thread that first uses this class, and replaced only by
        /// Internationalize.
        /// </summary>
        private static CultureInfo ci = Thread.CurrentThread.CurrentCulture;

        /// <summary>
        /// Custom strings, read without an explicit culture, so ResourceManager uses the current UI
        /// culture rather than ci.
        /// </summary>
        private static System.Resources.ResourceManager i_resourceManager = new System.Resources.ResourceManager("TelveZa.resources.custom.strings", Assembly.GetExecutingAssembly());
		/// <summary>
		/// Image resources, read by getValue as objects.
		/// </summary>
		private static System.Resources.ResourceManager rm = new System.Resources.ResourceManager("TelveZa.resources.images", Assembly.GetExecutingAssembly());

		//**********************************************
		//globalization
		public static string mProductName;
		/// <summary>
		/// These fields stay null until Internationalize assigns them, and a key missing from the
		/// resources also leaves its field null.
		/// </summary>
		public static string mCompanyName;

		public static string mtHSToolbar;
		public static string mtPamMenuCaption;
		public static string mtItemArchive;
		public static string mtItemRestore;
		public static string mtFulltextSearch;
		public static string mtDeleteArchivedMails;
		public static string mtVersionView;
		public static string mtOfflineSynchronize;
		public static string mtOptionsView;
		public static string mtMenuInfo;
		public static string mtToolArchive;
		public static string mtToolRestore;
		public static string mtToolDelete;
		public static string mtToolSearch;
		public static string mtToolVersions;
		public static string mtTTArchive;
		public static string mtTTRestore;
		public static string mtTTDelete;
		public static string mtTTSearch;
		public static string mtTTVersions;
		public static string txtOk;
		public static string txtClose;
		public static string txtPleaseWait;
		public static string txtGetVersionsInfo;
		public static string txtNothingToDo;
		public static string txtItemListCreation4Archive;
		public static string txtNoREDEMPTIONInstalled;

		public static string txtErrorResolvingInfo;
		public static string txtConflictResolvingUser;
		public static string txtErrorResolvingUser;
		public static string txtPleaseContactAdmin;
		public static string txtTitleError;
		public static string txtCannotAccessWS;
		public static string txtArchivingItems;
		public static string txtQuotaReached;
		public static string txtTitleInformation;
		public static string txtRestoreMain;
		public static string txtRestoringItems;
		public static string txtRestoreDeleteFromArchive;
		public static string txtRetrievingMessage;
		public static string txtFailedToDownloadMSG;
		public static string txtArchivingFailed;
		public static string txtRestoringMessageXofY;
		public static string txtNotArchivedCauseQuotaReached;
		public static string txtRestoreBTNRestore;
		public static string txtCancel;
		public static string txtDeletingSelectedItems;
		public static string txtDeleting;
		public static string txtDeleteFromArchive;
		public static string txtYouHaveSelectedXMails;
		public static string txtNoArchivedItemsSelected;
		public static string txtDoYouWantToDelete;
		public static string txtDoYouWantToRestoreShortcutToVersionX;
		public static string txtArchivingMessageXofY;
		public static string txtArchivingResult;
		public static string txtRestoringFailed;
		public static string txtRestoringResult;
		public static string txtDeletingFailed;
		public static string txtDeletingResult;
		public static string txtFulltextError;
		public static string txtErrorCreatingNewDocInstance;
		public static string txtPSTNotSupported;
		public static string txtWrongInfoStore;
		public static string txtErrorUploadingFilesToServer;
		public static string txtMessages;
		public static string txtDownloadingMSG;
		public static string txtCreatingNewVersion;
		public static string txtGetFulltextResults;
		public static string txtItemListCreation4Delete;
		public static string txtItemListCreation4Restore;
		public static string txtUploadFailed;
		public static string txtNoResultFromWS;
		public static string txtExceptionInsideWS;
		public static string txtWrongInput;
		public static string txtCannotAccessMailboxManager;
		public static string txtNotAllowed;
		public static string txtFailedUnspecified;
		public static string txtMessageIsReadOnly;
		public static string txtCannotSaveChanges;
		public static string txtCreatingMailFromVersionX;
		public static string txtOFTInProgress;
		public static string txtOFTCompleted;
		public static string txtOFTAborted;
		/// <summary>
		/// Replaces %1 to %5 in that order, so a placeholder inside an earlier argument is replaced
		/// too: InText("%1 of %2", "%2", "9", ...) first gives "%2 of %2", then "9 of 9". A null
		/// argument removes its placeholder, and a null txt throws.
		/// </summary>
		public static string InText(string txt, string In1, string In2, string In3, string In4, string In5)
		{
			txt = txt.Replace("%1", In1);
			txt = txt.Replace("%2", In2);
			txt = txt.Replace("%3", In3);
			txt = txt.Replace("%4", In4);
			txt = txt.Replace("%5", In5);
			return txt;
		}
        /// <summary>
        /// Looks the key up in the default strings with ci and returns null if the key is missing.
        /// </summary>
        public static string InternationalizeValue(string value)
        {
            return resourceManager.GetString(value, ci);
        }
        /// <summary>
        /// Returns the image resource as an object that callers must cast; a missing key gives
        /// null.
        /// </summary>
        public static object getValue(string value)
        {
            return rm.GetObject(value, ci);
        }

		public static void Internationalize()
		{
            //**********************************************
            //globalization
            // check for LANGUAGE

            Config.ReadLanguage();
            // A null or empty language keeps the thread culture captured at start-up; a name
            // CultureInfo does not know throws here, outside the try, so the exception reaches the
            // caller.
            if (!string.IsNullOrEmpty(GlobalStuff.mLanguage))
            {
                ci = new CultureInfo(GlobalStuff.mLanguage);
            }

            // A ResourceManager failure, such as a missing resource set, jumps to the catch and
            // leaves every field after the failing line unassigned, while fields set earlier keep
            // their values.
            try
            {
				//***************************
				// customized text
                mProductName = i_resourceManager.GetString("98");
				mCompanyName = i_resourceManager.GetString("99");

				mtHSToolbar = i_resourceManager.GetString("100");
				mtPamMenuCaption = i_resourceManager.GetString("101");

				//***************************
				// default text
                mtItemArchive = resourceManager.GetString("102", ci);
				mtItemRestore = resourceManager.GetString("103", ci);
				mtFulltextSearch = resourceManager.GetString("106", ci);
				mtDeleteArchivedMails = resourceManager.GetString("107", ci);
				mtVersionView = resourceManager.GetString("108", ci);
				mtOptionsView = resourceManager.GetString("109", ci);
				mtToolArchive = resourceManager.GetString("110", ci);
				mtToolRestore = resourceManager.GetString("111", ci);
				mtToolDelete = resourceManager.GetString("112", ci);
				mtToolSearch = resourceManager.GetString("113", ci);
				mtToolVersions = resourceManager.GetString("114", ci);
				mtMenuInfo = resourceManager.GetString("115", ci);
				mtOfflineSynchronize = resourceManager.GetString("116", ci);

				mtTTArchive = resourceManager.GetString("123", ci);
				mtTTRestore = resourceManager.GetString("124", ci);
				mtTTDelete = resourceManager.GetString("125", ci);
				mtTTSearch = resourceManager.GetString("126", ci);
				mtTTVersions = resourceManager.GetString("127", ci);

				txtPleaseWait = resourceManager.GetString("121", ci);
				txtNothingToDo = resourceManager.GetString("122", ci);
				txtTitleError = resourceManager.GetString("140", ci);
				txtTitleInformation = resourceManager.GetString("142", ci);
				txtOk = resourceManager.GetString("160", ci);
				txtCancel = resourceManager.GetString("163", ci);
				txtClose = resourceManager.GetString("166", ci);
				txtMessages = resourceManager.GetString("167", ci);
				txtFulltextError = resourceManager.GetString("606", ci);
				txtGetFulltextResults = resourceManager.GetString("607", ci);
				
				// archive
				txtItemListCreation4Archive = resourceManager.GetString("180", ci);
				txtArchivingItems = resourceManager.GetString("183", ci);
				txtArchivingMessageXofY = resourceManager.GetString("184", ci);
				txtArchivingResult = resourceManager.GetString("185", ci);
				txtArchivingFailed = resourceManager.GetString("186", ci);
				txtNotArchivedCauseQuotaReached = resourceManager.GetString("189", ci);
				txtNoREDEMPTIONInstalled = resourceManager.GetString("363", ci);

				// restore
				txtItemListCreation4Restore = resourceManager.GetString("200", ci);
				txtRestoringItems = resourceManager.GetString("203", ci);
				txtRestoringMessageXofY = resourceManager.GetString("204", ci);
				txtRestoringResult = resourceManager.GetString("205", ci);
				txtRestoringFailed = resourceManager.GetString("206", ci);

				// download
				txtDownloadingMSG = resourceManager.GetString("220", ci);
				txtRetrievingMessage = resourceManager.GetString("221", ci);
				txtFailedToDownloadMSG = resourceManager.GetString("222", ci);

				// delete
				txtDeletingFailed = resourceManager.GetString("240",ci);
				txtDeletingResult = resourceManager.GetString("241",ci);
				txtDeletingSelectedItems = resourceManager.GetString("242",ci);
				txtDoYouWantToDelete = resourceManager.GetString("243",ci);
				txtDeleting = resourceManager.GetString("244",ci);
				txtItemListCreation4Delete = resourceManager.GetString("245",ci);
				txtDeleteFromArchive = resourceManager.GetString("246",ci);

				txtYouHaveSelectedXMails = resourceManager.GetString("260",ci);
				txtNoArchivedItemsSelected = resourceManager.GetString("261",ci);

				// connect
				txtErrorCreatingNewDocInstance = resourceManager.GetString("300",ci);
				txtCreatingNewVersion = resourceManager.GetString("304",ci);

				// restore
				txtRestoreMain = resourceManager.GetString("340",ci);
				txtRestoreDeleteFromArchive = resourceManager.GetString("342",ci);
				txtRestoreBTNRestore = resourceManager.GetString("344",ci);

				// error
				txtQuotaReached = resourceManager.GetString("403",ci);
				txtUploadFailed = resourceManager.GetString("406",ci);
				txtCannotAccessMailboxManager = resourceManager.GetString("407",ci);
				txtMessageIsReadOnly = resourceManager.GetString("620",ci);
				txtCannotSaveChanges = resourceManager.GetString("621",ci);

				// OFT
				txtOFTInProgress = resourceManager.GetString("766",ci);
				txtOFTCompleted = resourceManager.GetString("767",ci);
				txtOFTAborted = resourceManager.GetString("770",ci);

				txtErrorResolvingUser = resourceManager.GetString("803",ci);
				txtConflictResolvingUser = resourceManager.GetString("801",ci);
				txtErrorResolvingInfo = resourceManager.GetString("804",ci);

				txtPleaseContactAdmin = resourceManager.GetString("820",ci);
				txtPSTNotSupported = resourceManager.GetString("821",ci);
				txtWrongInfoStore = resourceManager.GetString("823",ci);
				txtErrorUploadingFilesToServer = resourceManager.GetString("827",ci);
				txtCannotAccessWS = resourceManager.GetString("830",ci);
				txtNoResultFromWS = resourceManager.GetString("831",ci);
				txtExceptionInsideWS = resourceManager.GetString("833",ci);
				txtWrongInput = resourceManager.GetString("834",ci);
				txtFailedUnspecified = resourceManager.GetString("836", ci);
				txtNotAllowed = resourceManager.GetString("837",ci);
				txtGetVersionsInfo = resourceManager.GetString("840",ci);
				txtDoYouWantToRestoreShortcutToVersionX = resourceManager.GetString("842", ci);
				txtCreatingMailFromVersionX = resourceManager.GetString("844", ci);

				// Logged only when every lookup above finished without an exception.
				Logging.DebugMessage("Leaving INTERNATIONALIZATION", Logging.MsgTypes.msgInformation, "InternText.Internationalize");
			}
			catch (Exception ex)
			{
				// The error is logged and swallowed, so callers see no exception and must cope
				// with null fields.
				Logging.DebugMessage("Errors:" + Logging.FormatError(ex), Logging.MsgTypes.msgError, "InternText.Internationalize");
			}
		}
		/// <summary>
		/// Works like InText but with two placeholders and a template looked up by key in ci; for a
		/// key missing in every culture GetString gives null and the Replace call throws
		/// NullReferenceException.
		/// </summary>
		public static string IntText(string lResCode, string In1, string In2)
		{
            string txt = resourceManager.GetString(lResCode, ci);
			txt = txt.Replace("%1", In1);
			txt = txt.Replace("%2", In2);
			return txt;
		}
	}
}
