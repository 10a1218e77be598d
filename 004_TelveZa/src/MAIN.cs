/*
 * Runs the Outlook-side client work for an archiving web service: checking that a server answers,
 * reading a document id and location id from Outlook items, uploading a message file and asking
 * for a new version, and archiving, restoring or deleting lists of items. The batch methods
 * resolve one server per location id through a cache that each batch clears first, send one SOAP
 * request per item, count the outcomes and then show one summary error dialog. The availability
 * check and the upload share a global NTLM credential cache in GlobalStuff, which is created on
 * first use and extended per URL. CreateNewDocumentInstance tries archive servers and then
 * retrieve servers until one accepts both the upload and the follow-up request.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using Redemption;
using Nornenia.UI;
using System.Reflection;

using System.Security.Cryptography.X509Certificates;
using System.Net.Security;

using TelveZa.Properties;

using TelveZa.PAM4ExchangeService;

using TelveZa.Forms;

using Exception = System.Exception;
using Application = System.Windows.Forms.Application;

namespace TelveZa
{
    /// <summary>
    /// Holds only static members, so both caches below are shared by every caller in the process.
    /// </summary>
    internal static class MAIN
    {

        /// <summary>
        /// Maps a location id to the server that FindAccessibleArchiveServer chose for it, so a
        /// batch does not resolve the server again for every item. Each of the three list methods
        /// empties it first, which means a new batch sees current server availability.
        /// </summary>
        private static Dictionary<int, WebConnectionParameters> _archiveServerByLocation = null;
        /// <summary>
        /// Maps a location id to its ServerSettings. Nothing in this class clears it, so settings
        /// stay cached for the life of the process once found.
        /// </summary>
        private static Dictionary<int, ServerSettings> _myServerSettingsCache = null;

        /// <summary>
        /// Returns true when the GetLocations call on the server's web service completes without an
        /// exception, whatever string it returns. Returns false when the connection parameters fail
        /// Connect.VerifyUrlParameters or when any exception is thrown, and logs the reason in both
        /// cases.
        /// </summary>
        public static bool ServerAvailable(WebConnectionParameters server)
        {
            string ret = "";
            String url = "";
            try
            {
                if (Connect.VerifyUrlParameters(server) == false)
                {
                    Logging.DebugMessage("Server name is not defined", Logging.MsgTypes.msgInformation, "MAIN.ServerAvailable");
                    return false;
                }
                url = server.Protocol + "://" + server.ServerName + "/exchangePAMWS/exchangePAMWS.asmx";

                Logging.DebugMessage("Connect to the server >> " + url, Logging.MsgTypes.msgDebug,
                                     "MAIN.ServerAvailable");

                exchangePAMService PAM4ExchangeWebService = new exchangePAMService();

                try
                {
                    // ServicePointManager holds one callback for the whole process, so assigning
                    // it here also governs every later HTTPS request the process makes. The
                    // callback accepts a certificate only when the SSL policy reports no errors.
                    System.Net.ServicePointManager.ServerCertificateValidationCallback =
                        delegate(object sender, 
                        X509Certificate certificate,
                        X509Chain chain, 
                        SslPolicyErrors errors)
                    {
                        return errors == SslPolicyErrors.None;
                    };

                    PAM4ExchangeWebService.Url = url;

                    // The credential cache is keyed by URL and "NTLM". If it already exists, this
                    // URL is added with the current netCreds only when it has no entry yet,
                    // because adding an existing key would throw. If there is no cache yet, it is
                    // created with the default credentials. UploadFileEx uses the same logic, so
                    // both calls share one cache.
                    if (GlobalStuff.creds != null)
                    {
                        if (GlobalStuff.creds.GetCredential(new Uri(url), "NTLM") == null)
                        {
                            GlobalStuff.creds.Add(new Uri(url), "NTLM", GlobalStuff.netCreds);
                        }
                    }
                    else
                    {
                        GlobalStuff.netCreds = GlobalStuff.DefaultNetCreds;
                        GlobalStuff.creds = new CredentialCache();
                        GlobalStuff.creds.Add(new Uri(url), "NTLM", GlobalStuff.netCreds);
                    }

                    PAM4ExchangeWebService.Credentials = GlobalStuff.creds;

                    // The default system proxy gets the same credential cache, so a proxy that
                    // demands NTLM is answered with the same identity as the server.
                    PAM4ExchangeWebService.Proxy = WebRequest.DefaultWebProxy;
                    PAM4ExchangeWebService.Proxy.Credentials = GlobalStuff.creds;
                    PAM4ExchangeWebService.PreAuthenticate = true;
                    
                    // Only the absence of an exception counts here. The returned string is just
                    // logged, and a null result still leads to true.
                    ret = PAM4ExchangeWebService.GetLocations();

                    if (ret != null)
                    {
                        Logging.DebugMessage("ServerAvailable >> " + ret,
                                             Logging.MsgTypes.msgDebug, "MAIN.ServerAvailable");
                    }
                }
                finally
                {
                    // Disposing in finally releases the proxy object even when GetLocations
                    // throws. The exception still reaches the catch blocks below, which turn it
                    // into false.
                    if (PAM4ExchangeWebService != null)
                    {
                        PAM4ExchangeWebService.Dispose();
                    }
                }
                return true;
            }
            catch (WebException ex)
            {
                Logging.DebugMessage(
                    "Failed to connect to the server: " + url + " >> WebException >> " + Logging.FormatError(ex),
                    Logging.MsgTypes.msgError, "MAIN.ServerAvailable");
                return false;
            }
            catch (Exception ex)
            {
                Logging.DebugMessage(
                    "Failed to connect to the server: " + url + " >> Exception >> " + Logging.FormatError(ex),
                    Logging.MsgTypes.msgError, "MAIN.ServerAvailable");
                return false;
            }
        }

        
        /// <summary>
        /// Reads the item's messageClass by late binding, with the member name case-insensitive,
        /// and returns true for PAM messages that are not reports. For example,
        /// "IPM.Note.PamMessage" gives true, while "IPM.Note.PamMessage.Report" gives false. The
        /// test is "&gt; 0", so a class that starts with ".PamMessage" at index 0 is not matched.
        /// No try/catch is used, so a failed member lookup reaches the caller as an exception.
        /// </summary>
        public static bool IsPamMessageBind(object item)
        {
            object[] arg = { };
            var systemType = item.GetType();
            string temp = systemType.InvokeMember("messageClass",
                                                  BindingFlags.Public | BindingFlags.GetProperty |
                                                  BindingFlags.GetField | BindingFlags.Instance | BindingFlags.IgnoreCase, null, item, arg).ToString();

            if (temp.IndexOf(".PamMessage", StringComparison.InvariantCultureIgnoreCase) > 0 && 
                temp.IndexOf("Report", StringComparison.InvariantCultureIgnoreCase) < 0)
                return true;

            return false;
        }

        /// <summary>
        /// Reads a public instance property or field by name, ignoring case, from any object
        /// without needing its compile-time type. Exceptions from InvokeMember reach the caller.
        /// </summary>
        public static object InvokeItemMember(object item, string member)
        {
            object[] arg = {  };
            var systemType = item.GetType();
            return systemType.InvokeMember(member,
                                                  BindingFlags.Public | BindingFlags.GetProperty | BindingFlags.GetField | BindingFlags.Instance | BindingFlags.IgnoreCase,
                                                  null, item, arg);
        }

        /// <summary>
        /// Looks up the DOCID user property and returns the part before the first ';'. For example,
        /// "ab12;3" gives "ab12". When ';' is at index 0 or missing, the whole value is returned. A
        /// null collection, a missing property or any error gives string.Empty.
        /// </summary>
        public static string GetDOCIDFromItem(UserProperties userProperties)
        {
            try
            {
                UserProperty prop = null;
                if(userProperties != null)
                {
                    prop = userProperties.Find("DOCID", true);
                }

                if (prop != null)
                {
                    string docID = prop.Value.ToString();
                    // Setting the local to null drops its reference to the property object once
                    // the value has been read.
                    prop = null;
                    Logging.DebugMessage("# DOCID convert #: " + docID, Logging.MsgTypes.msgDebug, "MAIN.GetDOCIDFromItem");
                    if (docID.IndexOf(";") > 0)
                        return docID.Substring(0, docID.IndexOf(";"));
                    return (docID);
                }

                return string.Empty;
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Error = " + Logging.FormatError(ex), Logging.MsgTypes.msgError,
                                     "MAIN.GetDOCIDFromItem");
                return string.Empty;
            }
        }

        /// <summary>
        /// Reads the named DOCID property through Redemption in the MAPI public-strings property
        /// set, where Outlook stores user-defined properties. With a ';' present it returns the
        /// second piece of the split, so "ab12;3" gives "3", the opposite half from the one
        /// GetDOCIDFromItem keeps. A null field gives "", and an exception gives string.Empty.
        /// </summary>
        public static string GetDOCIDFromRDOItem(RDOMail rdoMail)
        {
            try
            {
                var fieldId = rdoMail.GetIDsFromNames("{00020329-0000-0000-C000-000000000046}", "DOCID");
                var docID = rdoMail.Fields[fieldId];

                if (docID != null)
                {
                    string temp = docID.ToString();
                    if (temp.Contains(";"))
                        return temp.Split(';')[1];
                    else
                        return temp;
                }

                return "";
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Error = " + Logging.FormatError(ex), Logging.MsgTypes.msgError,
                                     "MAIN.GetDOCIDFromRDOItem");
                return string.Empty;
            }
        }

        /// <summary>
        /// The location id is stored in the PamSaveType user property. Returns 0 when the property
        /// is missing, and also when anything throws, including a null collection or a value that
        /// cannot be converted.
        /// </summary>
        public static int GetLocationIDFromItem(UserProperties userProperties)
        {
            try
            {
                UserProperty prop = userProperties.Find("PamSaveType", true);
                if (prop != null)
                {
                    int loc = System.Convert.ToInt32(prop.Value);
                    prop = null;
                    return loc;
                }
                return 0;
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Error = " + Logging.FormatError(ex), Logging.MsgTypes.msgError,
                                     "MAIN.GetLocationIDFromItem");
                return 0;
            }
        }

        /// <summary>
        /// This is the Redemption counterpart of GetLocationIDFromItem, reading PamSaveType from
        /// the public-strings set. It has no try/catch, so lookup and conversion errors reach the
        /// caller instead of becoming 0.
        /// </summary>
        public static int GetLocationIDFromRDOItem(RDOMail rdoMail)
        {
            var fieldId = rdoMail.GetIDsFromNames("{00020329-0000-0000-C000-000000000046}", "PamSaveType");
            return System.Convert.ToInt32(rdoMail.Fields[fieldId]);
        }

        /// <summary>
        /// Shows a modal error box whose caption comes from text key "370".
        /// </summary>
        public static void ShowErrorBox(string msg)
        {
            PamMsgBox.Show(msg, InternTxt.InternationalizeValue("370"), MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
        }

        /// <summary>
        /// Creates a new version of a document by trying servers in two passes. It first tries the
        /// archive servers for the item's location, then, only if none succeeded, the retrieve
        /// servers that FindServerList returns for the other pair of flags. It stops at the first
        /// Success. Messages from failed attempts are collected into one UploadFailed result when
        /// nothing succeeded, and an exception gives FailedUnspecified.
        /// </summary>
        public static actionResult CreateNewDocumentInstance(string msgPath, itemInfo ii, int newType, bool show_dlg)
        {
            actionResult result = null;
            // GlobalStuff.fInfo is shared with UploadFileEx, which hides this wait form while the
            // authentication dialog is open and shows it again afterwards. Clearing it first keeps
            // a form from an earlier call from being touched when show_dlg is false.
            GlobalStuff.fInfo = null;
            try
            {
                if (show_dlg)
                {
                    GlobalStuff.fInfo = new frmInfo(InternTxt.txtCreatingNewVersion, InternTxt.txtPleaseWait,
                                       Resources.information, Resources.appicon);
                }
                // Starts as null. String concatenation treats null as empty, so += can append
                // failure texts from both passes without any setup.
                string errors = null;
                int locationId = ii.LOCATIONID;
                bool success = false;

                #region Archive servers
                List<WebConnectionParameters> serverList = GlobalStuff.mBalancer.FindServerList(locationId, true, false);
                if (serverList.Count > 0)
                {
                    bool cancelled = false;
                    actionResult tmpResult;
                    foreach (WebConnectionParameters tmpArchiveServer in serverList)
                    {
                        // cancelled is set by the previous attempt when the user cancelled
                        // authentication. In that case no further server in this pass is tried.
                        if (cancelled)
                            break; //exit the foreach loop

                        tmpResult = UploadAndCreateVersionEx(tmpArchiveServer, msgPath, ii, newType, out cancelled);

                        // UploadAndCreateVersionEx returns null only if the SOAP call does, so a
                        // null result is logged and the next server is tried.
                        if (tmpResult == null)
                        {
                            Logging.DebugMessage("Upload failed on " + tmpArchiveServer.ServerName,
                                                 Logging.MsgTypes.msgDebug, "MAIN.CreateNewDocumentInstance");
                            continue;
                        }
                        switch (tmpResult.Result)
                        {
                            case Errors.AddinErrors.Success:
                                success = true;
                                result = tmpResult;
                                break;
                            default:
                                errors += tmpResult.Text;
                                break;
                        }
                        if (success)
                        {
                            break; // **** We reached out, do not try another server
                        }                    
                    }
                }
                else
                {
                    Logging.DebugMessage("No Archive server was defined", Logging.MsgTypes.msgDebug,
                                         "MAIN.CreateNewDocumentInstance");
                }
                #endregion
                #region Retrieve servers
                // The retrieve pass runs only when every archive server failed or none was
                // defined. Its cancelled flag starts as false again, so a cancel in the archive
                // pass does not stop this pass.
                if (!success)
                {
                    serverList = GlobalStuff.mBalancer.FindServerList(locationId, false, true);
                    if (serverList.Count > 0)
                    {
                        bool cancelled = false;
                        actionResult tmpResult;
                        foreach (WebConnectionParameters tmpArchiveServer in serverList)
                        {
                            if (cancelled)
                                break; //exit the foreach loop

                            tmpResult = UploadAndCreateVersionEx(tmpArchiveServer, msgPath, ii, newType, out cancelled);

                            if (tmpResult == null)
                            {
                                Logging.DebugMessage("Upload failed on " + tmpArchiveServer.ServerName,
                                                     Logging.MsgTypes.msgDebug, "MAIN.CreateNewDocumentInstance");
                                continue;
                            }
                            switch (tmpResult.Result)
                            {
                                case Errors.AddinErrors.Success:
                                    result = tmpResult;
                                    success = true;
                                    break; // **** We reached out, do not try another server
                                default:
                                    errors += tmpResult.Text;
                                    break;
                            }
                            if (success)
                            {
                                break; // **** We reached out, do not try another server
                            }
                        }
                    }
                    else
                    {
                        Logging.DebugMessage("No Retrieve server was defined", Logging.MsgTypes.msgDebug,
                                             "COutsider.DownloadBalanced");
                    }
                }
                #endregion
                // Example: two archive servers both fail with texts A and B, and no retrieve
                // server is defined. The result is then UploadFailed, with the fixed message, the
                // localized upload error and "AB" joined by newlines.
                if (!success)
                {
                    result = new actionResult();
                    result.Result = Errors.AddinErrors.UploadFailed;

                    result.Text = "Failed to create new version on all defined servers." + Environment.NewLine +
                                  InternTxt.txtErrorUploadingFilesToServer +
                                  Environment.NewLine + errors;
                }

                Logging.DebugMessage("New instance result >> " + result.Result + ", text = " + result.Text,
                                     Logging.MsgTypes.msgDebug, "MAIN.CreateNewDocumentInstance");


                // Closes the wait form only on this normal path. The catch below returns without
                // calling Done.
                if (GlobalStuff.fInfo != null) GlobalStuff.fInfo.Done();

                return (result);
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Error = " + Logging.FormatError(ex), Logging.MsgTypes.msgError, 
                    "MAIN.CreateNewDocumentInstance");
                
                result = new actionResult {Result = Errors.AddinErrors.FailedUnspecified, Text = "Unspecified error = " + Logging.FormatError(ex)};
                return (result);
            }
        }

        /// <summary>
        /// Does one server attempt in two steps: it uploads the message file, and only on upload
        /// code 0 sends a CreateNewInstance SOAP request that names the saved server-side file.
        /// When the upload fails, it returns FailedUnspecified with either an unauthorized-access
        /// text (when cancelled) or the server name, the numeric code and the last error. The SOAP
        /// result is returned as it is.
        /// </summary>
        private static actionResult UploadAndCreateVersionEx(WebConnectionParameters tmpArchiveServer, string msgPath, itemInfo ii, int newType, out bool cancelled)
        {
            try
            {
                string originalFileUploaded = null;
                string ex=null;

                bool uploadResults = false;
                int tmpResult = UploadFileEx(tmpArchiveServer, ii, msgPath, out originalFileUploaded, out ex, out cancelled);
                if (tmpResult == 0)
                {
                    uploadResults = true;
                }
                if (!uploadResults)
                {
                    Logging.DebugMessage("FAILED TO UPLOAD ONE OR MORE FILES to server " + tmpArchiveServer,
                                         Logging.MsgTypes.msgWarning, "MAIN.UploadAndCreateVersionEx");
                    actionResult result01 = new actionResult {Result = Errors.AddinErrors.FailedUnspecified};
                    if (cancelled)
                    {
                        result01.Text = Environment.NewLine + "Unauthorized access.";
                    }
                    else
                    {
                        result01.Text = "Failed to upload MSG file to server " + tmpArchiveServer + " [" + tmpResult +
                                        "]" + Environment.NewLine + ex;
                    }
                    Logging.DebugMessage("Result is >> " + result01.Result + ", text = " + result01.Text,
                                         Logging.MsgTypes.msgDebug,
                                         "MAIN.UploadAndCreateVersionEx");
                    return result01;
                }
                
                // The request reuses the item's identifiers from itemInfo. MSGFileName is the
                // server-side name read from the upload's savedfilename header, and newType
                // becomes MessageType. ArchiveMethod, BodyAsContent and HTMLBody are fixed at 0,
                // false and true.
                NewDocInstanceInfo ni = new NewDocInstanceInfo
                {
                    url = ii.url,
                    ArchiveMethod = 0,
                    BodyAsContent = false,
                    HTMLBody = true,
                    MSGFileName = originalFileUploaded,
                    CurrentUser = ii.RDN,
                    MBXID = ii.MBXID,
                    MessageType = newType,
                    DOCID = ii.DOCID,
                    entryID = ii.entryID,
                    FolderID = ii.FolderID,
                    storeID = ii.storeID,
                    StoreType = ii.StoreType
                };

                actionResult newInstanceResult = SOAP.SOAPCall(ni, "CreateNewInstance", tmpArchiveServer);

                Logging.DebugMessage(
                    "New instance SOAP Call result > " + newInstanceResult.Result + ", text = " +
                    newInstanceResult.Text, Logging.MsgTypes.msgDebug,
                    "MAIN.UploadAndCreateVersionEx");
                return newInstanceResult;
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Error = " + Logging.FormatError(ex), Logging.MsgTypes.msgError,
                                     "MAIN.UploadAndCreateVersionEx");

                actionResult result = new actionResult();
                result.Result = Errors.AddinErrors.FailedUnspecified;
                result.Text = "Unspecified error = " + Logging.FormatError(ex);
                // The out parameter must be assigned on this path too, because the exception may
                // come before UploadFileEx has set it. An unexpected error is therefore never
                // reported as a user cancel.
                cancelled = false;
                return result;
            }
        }

        /// <summary>
        /// Posts the whole file at pathOnClient to the server's Uploader.aspx and passes back the
        /// server-side file name. It returns 0 after the post, -1 when the server is missing or
        /// authentication was not retried, and -200 on any other exception. lastError and cancelled
        /// are always assigned before the method returns.
        /// </summary>
        public static int UploadFileEx(WebConnectionParameters tmpArchiveServer, itemInfo ii, string pathOnClient, out string pathOnServer, out string lastError, out bool cancelled)
        {
            pathOnServer = null;
            lastError = null;
            String urlHandler = "", url = "";
            try
            {
                Logging.DebugMessage("Entered", Logging.MsgTypes.msgDebug, "MAIN.UploadFileEx");

                string fileName;

                if (string.IsNullOrEmpty(pathOnClient))
                {
                    lastError = "No filename was specified, upload terminated";
                    Logging.DebugMessage("No filename was specified, upload terminated", Logging.MsgTypes.msgError,
                                         "MAIN.UploadFileEx");
                    cancelled = false;
                    return 0;
                }

                var originalFilename = Misc.GetFileName(pathOnClient);
                // The requested name puts the current time, formatted by Misc.DateToString, in
                // front of the file's original name with an underscore, so repeated uploads of the
                // same file are sent under different names.
                fileName = Misc.DateToString(DateTime.Now) + "_" + originalFilename;
                Logging.DebugMessage("File name requested = " + fileName, Logging.MsgTypes.msgDebug,
                                     "MAIN.UploadFileEx");
                Logging.DebugMessage("Path on client = " + pathOnClient, Logging.MsgTypes.msgDebug,
                                     "MAIN.UploadFileEx");
                
                if (tmpArchiveServer == null)
                {
                    lastError = "Empty ARCHIVESERVER specified";
                    Logging.DebugMessage("Cannot upload file >> the ARCHIVESERVER is empty", Logging.MsgTypes.msgError,
                                         "MAIN.UploadFileEx");
                    cancelled = false;
                    return -1;
                }

                if (string.IsNullOrEmpty(tmpArchiveServer.ServerName))
                {
                    lastError = "Empty ARCHIVESERVER specified";
                    Logging.DebugMessage("Cannot upload file >> the ARCHIVESERVER is empty", Logging.MsgTypes.msgError,
                                         "MAIN.UploadFileEx");
                    cancelled = false;
                    return -1;
                }

                // The data is posted to urlHandler. The credential cache, however, is keyed by the
                // URL that URLUtils.GetUrlCache returns for it, and that URL is also the one
                // passed to the authentication dialog.
                urlHandler = tmpArchiveServer.Protocol + "://" + tmpArchiveServer.ServerName + "/exchangePAMWS/Uploader.aspx";
                url = URLUtils.GetUrlCache(urlHandler);

                Logging.DebugMessage("Upload url = " + urlHandler, Logging.MsgTypes.msgDebug, "MAIN.UploadFileEx");

                WebClient uploader = new WebClient();
                if (GlobalStuff.creds != null)
                {
                    if (GlobalStuff.creds.GetCredential(new Uri(url), "NTLM") == null)
                    {
                        GlobalStuff.creds.Add(new Uri(url), "NTLM", GlobalStuff.netCreds);
                    }
                }
                else
                {
                    GlobalStuff.netCreds = GlobalStuff.DefaultNetCreds;
                    GlobalStuff.creds = new CredentialCache();
                    GlobalStuff.creds.Add(new Uri(url), "NTLM", GlobalStuff.netCreds);
                }
                uploader.Credentials = GlobalStuff.creds;

                // The server gets the requested file name, the mailbox id and the document id as
                // custom request headers next to the raw bytes.
                uploader.Headers.Add("filename", fileName);
                uploader.Headers.Add("MBXID", ii.MBXID.ToString());
                uploader.Headers.Add("DOCGUID", ii.DOCID);

                byte[] byteArr;
                // The file is opened with ReadWrite access, so the call needs write permission on
                // the file and fails if another process holds it locked against writing. The whole
                // file is read into one buffer and then posted, so memory use grows with file
                // size.
                using (var fileStream = new FileStream(pathOnClient, FileMode.Open, FileAccess.ReadWrite))
                {
                    byteArr = new byte[fileStream.Length];
                    fileStream.Read(byteArr, 0, (int)fileStream.Length);

                    uploader.UploadData(urlHandler, byteArr);
                }

                // The server reports the name it stored the file under in the savedfilename
                // response header. This becomes pathOnServer and, in UploadAndCreateVersionEx,
                // MSGFileName.
                pathOnServer = uploader.ResponseHeaders["savedfilename"];
                Logging.DebugMessage("Path on server = " + pathOnServer, Logging.MsgTypes.msgDebug,
                                     "MAIN.UploadFileEx");

                // The result header is only logged. Success is decided by UploadData finishing
                // without an exception.
                string result = uploader.ResponseHeaders["result"];
                Logging.DebugMessage("Result = " + result, Logging.MsgTypes.msgDebug, "MAIN.UploadFileEx");

                uploader.Dispose();
                uploader = null;

                cancelled = false;
                return 0;
            }
            catch (System.Net.WebException ex)
            {
                Logging.DebugMessage("Failed to connect to the server. Unauthorized access." + Logging.FormatError(ex), 
                    Logging.MsgTypes.msgError, "MAIN.UploadFileEx");
                if (GlobalStuff.fInfo != null) GlobalStuff.fInfo.Visible = false;
                bool shouldRetry = Connect.ShowAuthenticationDialog(url, ex, out cancelled);
                if (shouldRetry)
                {
                    // A retry is a recursive call with the same arguments. Each failed attempt
                    // opens the dialog again, so the loop ends only when the upload succeeds, the
                    // user declines to retry, or a different kind of exception occurs.
                    return UploadFileEx(tmpArchiveServer, ii, pathOnClient, out pathOnServer, out lastError,
                                        out cancelled);
                }
                if (GlobalStuff.fInfo != null) GlobalStuff.fInfo.Visible = true;
                return -1;
            }
            catch (Exception ex)
            {
                lastError = "Failed to upload file. " + Logging.FormatError(ex);
                Logging.DebugMessage("Failed to upload file = " + Logging.FormatError(ex), Logging.MsgTypes.msgError,
                                     "MAIN.UploadFileEx");
                cancelled = false;
                return -200;
            }
        }

        /// <summary>
        /// Archives each item on the server chosen for its location, updates a progress form and
        /// shows one summary error at the end. Already-archived items count as successes.
        /// NotAllowed stops the whole batch at once with its own error dialog, and QuotaReached
        /// ends the loop after the current item. Every other outcome is counted as a failure and
        /// its text is collected. All exceptions are swallowed, and the progress form is closed in
        /// finally.
        /// </summary>
        public static void ArchiveItemList(List<itemInfo> itemList, string txt, int archiveMethod)
        {
            int nrQuotaReached = 0;
            string title, cResult="";

            frmProgress p = new frmProgress(Resources.archive_big, Resources.archive);
            p.Init(txt, itemList.Count);

            Logging.DebugMessage("Entered", Logging.MsgTypes.msgDebug, "MAIN.ArchiveItemList");
            int nrSuccess = 0;
            int nrFailure = 0;
            int nrWrongMessageClass = 0;

            try
            {
                // Emptying the server cache makes this batch resolve servers again instead of
                // reusing choices from an earlier batch.
                if(_archiveServerByLocation!=null && _archiveServerByLocation.Count>0)
                {
                    _archiveServerByLocation.Clear();
                }
            
                for (int i = 0; i < itemList.Count; i++)
                {
                    p.Update(InternTxt.InText(InternTxt.txtArchivingMessageXofY, i.ToString(), itemList.Count.ToString(), "", "", ""));

                    // The Stop check comes after the progress text is set, so the form shows the
                    // item that was about to be processed when the user stopped.
                    if (p.IsStopped) break;
                    
                    WebConnectionParameters tmpArchiveServer = GetMeACorrectServer(itemList[i].LOCATIONID);

                    actionResult result = ArchiveITM(itemList[i], tmpArchiveServer, archiveMethod);

                    switch (result.Result)
                    {
                        case Errors.AddinErrors.Success:
                            nrSuccess++;
                            break;
                        case Errors.AddinErrors.AlreadyArchived:
                            Logging.DebugMessage("Message (Subject) >> " + itemList[i].Subject +" >> is already archived. The shortcut will be created later.", Logging.MsgTypes.msgInformation, "MAIN.ArchiveItemList");
                            nrSuccess++;
                            break;
                        case Errors.AddinErrors.NotAllowed:
                            nrFailure++;
                            cResult = cResult + InternTxt.InternationalizeValue("367") + Environment.NewLine;
                            cResult = cResult + InternTxt.InternationalizeValue("820") + Environment.NewLine;
                            title = InternTxt.InText(InternTxt.txtArchivingFailed, nrFailure.ToString(), nrSuccess.ToString(),
                                                     itemList.Count.ToString(), "", "");
                            Misc.ShowError(InternTxt.txtArchivingResult, title, cResult, Resources.error);
                            // Returning from inside the try still runs finally, which closes the
                            // progress form. Items after this one are not attempted.
                            return;
                        case Errors.AddinErrors.QuotaReached:
                            Logging.DebugMessage("QuotaReached error was returned", Logging.MsgTypes.msgDebug, "MAIN.ArchiveItemList");

                            nrQuotaReached = nrQuotaReached + 1; //count the number of quotas
                            cResult = cResult + InternTxt.txtQuotaReached + Environment.NewLine + result.Text.Replace("\n", "\r\n") +
                                  Environment.NewLine + Environment.NewLine;
                            // Setting i to Count ends the loop: the loop's i++ then makes it Count
                            // + 1, which fails the condition. The items that were not attempted
                            // are counted nowhere.
                            i = itemList.Count;
                            break;
                        case Errors.AddinErrors.WrongMessageClass:
                            Logging.DebugMessage("WrongMessageClass error was returned", Logging.MsgTypes.msgDebug, "MAIN.ArchiveItemList");

                            nrWrongMessageClass++;
                            nrFailure++;
                            cResult = cResult + InternTxt.InternationalizeValue("373") + Environment.NewLine + result.Text.Replace("\n", "\r\n") +
                                  Environment.NewLine + Environment.NewLine;
                            break;
                        default:
                            nrFailure++;
                            cResult = cResult + result.Text.Replace("\n", "\r\n") + Environment.NewLine + Environment.NewLine;
                            break;
                    }
                    // The short sleep and DoEvents let the progress form repaint and handle its
                    // Stop button, because the loop runs on the UI thread.
                    Thread.Sleep(10);
                    Application.DoEvents();
                }
                
                if (p != null) p.Done();

                // Example: five items, two successes, one failure, and a quota stop on the fourth.
                // The title then reports 2 failed out of 4, because the fifth item is never
                // counted, and one extra line names the item not archived because of the quota.
                if ((nrFailure + nrQuotaReached) > 0)
                {                
                    title = InternTxt.InText(InternTxt.txtArchivingFailed, (nrFailure + nrQuotaReached).ToString(), nrSuccess.ToString(),
                                             (nrSuccess + nrFailure + nrQuotaReached).ToString(), "", "");
                    if (nrQuotaReached > 0)
                    {
                        title += Environment.NewLine + InternTxt.InText(InternTxt.txtNotArchivedCauseQuotaReached, nrQuotaReached.ToString(), "", "", "", "");
                    }
                    // No dialog is shown when every failure was WrongMessageClass and no quota was
                    // hit. For example, three failures that are all of the wrong class produce no
                    // message, while one wrong-class failure and one other failure show the
                    // dialog.
                    if (nrQuotaReached > 0 || nrWrongMessageClass != nrFailure)
                    {
                        Misc.ShowError(InternTxt.txtArchivingResult, title, cResult, Resources.error);
                    }
                }
            }
            catch
            {
            }
            finally
            {
                if (p != null) p.Done();
            }
        }

        /// <summary>
        /// Sends one Archive SOAP request for the item, copying its identifiers from itemInfo
        /// together with the chosen archive method. BodyAsContent and HTMLBody are fixed at false
        /// and true. Exceptions are logged and returned as FailedUnspecified with the exception
        /// message.
        /// </summary>
        public static actionResult ArchiveITM(itemInfo ii, WebConnectionParameters tmpArchiveServer, int archiveMethod)
        {
            actionResult result;
            try
            {
                archiveInfo ai = new archiveInfo
                {
                    url = ii.url,
                    ArchiveMethod = archiveMethod,
                    BodyAsContent = false,
                    HTMLBody = true,
                    CurrentUser = ii.RDN,
                    MBXID = ii.MBXID,
                    DOCID = ii.DOCID,
                    entryID = ii.entryID,
                    FolderID = ii.FolderID,
                    storeID = ii.storeID,
                    StoreType = ii.StoreType
                };
                result = SOAP.SOAPCall(ai, "Archive", tmpArchiveServer);
                return (result);
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Error = " + ex.Message, Logging.MsgTypes.msgError,
                                     "MAIN.ArchiveITM");
                result = new actionResult();
                result.Result = Errors.AddinErrors.FailedUnspecified;
                result.Text = "Unspecified error = " + ex.Message;
                return (result);
            }
        }

        /// <summary>
        /// Restores each item from the server chosen for its location and shows one summary error
        /// if any item failed. Unlike ArchiveItemList, NotAllowed only adds a failure and the loop
        /// goes on. Every item is restored at version 0 with its shortcut deleted. There is no
        /// try/catch here, so an exception from progress updates or server lookup reaches the
        /// caller and leaves the progress form open.
        /// </summary>
        public static void RestoreItemList(List<itemInfo> itemList, string txt, bool DeleteFromArchive, bool DeleteOldVersion)
        {
            string cResult = "";
            int nrSuccess = 0, nrFailure = 0;

            string title;
            
            frmProgress p = new frmProgress(Resources.restore_big, Resources.restore);
            p.Init(txt, itemList.Count);

            // Clears the shared server cache so this batch resolves servers again, as the other
            // list methods do.
            if (_archiveServerByLocation != null && _archiveServerByLocation.Count > 0)
            {
                _archiveServerByLocation.Clear();
            }


            int i = 0;
            for (i = 0; i < itemList.Count; i++)
            {
                p.Update(InternTxt.InText(InternTxt.txtRestoringMessageXofY, i.ToString(), itemList.Count.ToString(), "", "", ""));

                if (p.IsStopped) break;
                
                WebConnectionParameters tmpArchiveServer = GetMeACorrectServer(itemList[i].LOCATIONID);

                actionResult result = RestoreITM(itemList[i], tmpArchiveServer, DeleteFromArchive, DeleteOldVersion, 0, true);
                switch (result.Result)
                {
                    case Errors.AddinErrors.Success:
                        nrSuccess++;
                        break;
                    case Errors.AddinErrors.NotAllowed:
                        nrFailure++;
                        cResult = cResult + InternTxt.InternationalizeValue("368") + Environment.NewLine + result.Text.Replace("\n", "\r\n") +
                                  Environment.NewLine + InternTxt.InternationalizeValue("820") + Environment.NewLine;

                        break;
                    default:
                        nrFailure++;
                        cResult = cResult + result.Text.Replace("\n", "\r\n") + Environment.NewLine + Environment.NewLine;
                        break;
                }
                // Lets the progress form repaint and react to Stop between items on the UI thread.
                Thread.Sleep(10);
                Application.DoEvents();
            }
            if (p != null) p.Done();
            if (nrFailure != 0)
            {
                title = InternTxt.InText(InternTxt.txtRestoringFailed, nrFailure.ToString(), nrSuccess.ToString(),
                                                            (nrSuccess + nrFailure).ToString(), "", "");
                Misc.ShowError(InternTxt.txtRestoringResult, title, cResult, Resources.error);
            }
        }

        /// <summary>
        /// Returns the cached server for a location, or asks the balancer and caches the answer.
        /// The answer is cached even when it is null, so within one batch an unreachable location
        /// is not looked up again. Each later item of that location gets the same null, and the
        /// call that receives it reports the failure.
        /// </summary>
        private static WebConnectionParameters GetMeACorrectServer(int locationID)
        {
            if(_archiveServerByLocation==null)
            {
                _archiveServerByLocation = new Dictionary<int, WebConnectionParameters>();
            }
            if (_archiveServerByLocation.ContainsKey(locationID))
            {
                return _archiveServerByLocation[locationID];
            }
            else
            {
                WebConnectionParameters server = GlobalStuff.mBalancer.FindAccessibleArchiveServer(locationID);
                _archiveServerByLocation.Add(locationID, server);
                return (server);
            }
        }

        /// <summary>
        /// Caches settings per location id, but only when the balancer returns non-null. A location
        /// without settings is therefore asked for again on every call, while a found entry is kept
        /// because nothing in this class clears this cache.
        /// </summary>
        public static ServerSettings GetMeACorrectServerSettings(int locationID)
        {
            if (_myServerSettingsCache == null)
            {
                _myServerSettingsCache = new Dictionary<int, ServerSettings>();
            }
            if (_myServerSettingsCache.ContainsKey(locationID))
            {
                return _myServerSettingsCache[locationID];
            }
            else
            {
                ServerSettings sets = GlobalStuff.mBalancer.GetServerSettings(locationID);
                if (sets != null)
                {
                    _myServerSettingsCache.Add(locationID, sets);
                }
                return (sets);
            }
        }

        /// <summary>
        /// Sends one Restore SOAP request carrying the delete options, the version number and the
        /// shortcut flag. A null server or any other exception, including one from building the
        /// request, becomes a FailedUnspecified result with the exception message.
        /// </summary>
        public static actionResult RestoreITM(itemInfo ii, WebConnectionParameters tmpArchiveServer, bool delFromArchive, bool DelOldVersions, int mailVersion, bool DeleteShortcut)
        {
            actionResult result;
            try
            {
                string url = tmpArchiveServer.Protocol + "://" + tmpArchiveServer.ServerName + "/exchangePAMWS/exchangePAMWS.asmx";

                RestoreInfo ri = new RestoreInfo
                {
                    CurrentUser = ii.RDN,
                    MBXID = ii.MBXID,
                    DeleteFromArchive = delFromArchive,
                    DeleteOldVersions = DelOldVersions,
                    DOCID = ii.DOCID,
                    EntryId = ii.entryID,
                    FolderId = ii.FolderID,
                    StoreId = ii.storeID,
                    StoreType = ii.StoreType,
                    Version = mailVersion,
                    DeleteShortcut = DeleteShortcut
                };
                result = SOAP.SOAPCall(ri, "Restore", tmpArchiveServer);
                ri = null;

            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Error = " + ex.Message, Logging.MsgTypes.msgError,
                                     "MAIN.RestoreITM");
                result = new actionResult();
                result.Result = Errors.AddinErrors.FailedUnspecified;
                result.Text = "Unspecified error = " + ex.Message;
            }
            return (result);
        }

        /// <summary>
        /// Deletes a list of items in one of two ways. When delFromArchive is false, only the local
        /// shortcut messages are deleted, with no progress updates, no Stop check and no result
        /// counting. When it is true, each item is deleted on the server for its location, failures
        /// are counted, and a summary is shown if any occurred.
        /// </summary>
        public static void DeleteItemList(List<itemInfo> itemList, string txt, bool delFromArchive)
        {
            string title, cResult="";
            int nrSuccess = 0;
            int nrFailure = 0;
            
            frmProgress p = new frmProgress(Resources.delete_big, Resources.delete);
            p.Init(txt, itemList.Count);

            if (_archiveServerByLocation != null && _archiveServerByLocation.Count > 0)
            {
                _archiveServerByLocation.Clear();
            }

            int i = 0;
            if (!delFromArchive)
            {
                // The return value of DeleteShortcutMessage is ignored here, so a failed local
                // delete is only logged and never reaches the summary. In this branch nrFailure
                // stays 0, so no dialog appears.
                for (i = 0; i < itemList.Count; i++)
                {
                    DeleteShortcutMessage(itemList[i]);
                }
            }
            else
            {
                for (i = 0; i < itemList.Count; i++)
                {
                    p.Update("Deleting message " + i + " out of " + itemList.Count);
                    if (p.IsStopped) break;

                    // Uses the same per-location server cache as archive and restore, which was
                    // cleared at the start of this method.
                    WebConnectionParameters tmpArchiveServer = GetMeACorrectServer(itemList[i].LOCATIONID);

                    actionResult result = DeleteITM(itemList[i], delFromArchive, tmpArchiveServer);
                    switch (result.Result)
                    {
                        case Errors.AddinErrors.Success:
                            nrSuccess++;
                            break;
                        case Errors.AddinErrors.NotAllowed:
                            nrFailure++;
                            cResult = cResult + InternTxt.InternationalizeValue("369") + Environment.NewLine + result.Text.Replace("\n", "\r\n") +
                                  Environment.NewLine + Environment.NewLine;
                            break;
                        default:
                            nrFailure++;
                            cResult = cResult + result.Text.Replace("\n", "\r\n") + Environment.NewLine + Environment.NewLine;
                            break;
                    }
                    // Lets the progress form repaint and react to Stop between server deletes on
                    // the UI thread.
                    Thread.Sleep(10);
                    Application.DoEvents();
                }
            }

            if (p != null) p.Done();
            if (nrFailure != 0)
            {
                title = InternTxt.InText(InternTxt.txtDeletingFailed, nrFailure.ToString(), nrSuccess.ToString(),
                                                            (nrSuccess + nrFailure).ToString(), "", "");

                Misc.ShowError(InternTxt.txtDeletingResult, title, cResult, Resources.delete_big);
            }            
        }

        /// <summary>
        /// Sends one DeleteFromArchive SOAP request for the item. Older versions are always
        /// included, because DeleteOldVersions is fixed at true. Exceptions become
        /// FailedUnspecified with the exception message.
        /// </summary>
        public static actionResult DeleteITM(itemInfo ii, bool delFromArchive, WebConnectionParameters tmpArchiveServer)
        {
            try
            {
                DeleteInfo di = new DeleteInfo
                {
                    URL = ii.url,
                    DeleteFromArchive = delFromArchive,
                    DeleteOldVersions = true,
                    CurrentUser = ii.RDN,
                    MBXID = ii.MBXID,
                    DOCID = ii.DOCID,
                    EntryId = ii.entryID,
                    FolderId = ii.FolderID,
                    StoreId = ii.storeID,
                    StoreType = ii.StoreType
                };
                return (SOAP.SOAPCall(di, "DeleteFromArchive", tmpArchiveServer));
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Error = " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "MAIN.DeleteITM");
                return (new actionResult { Result = Errors.AddinErrors.FailedUnspecified, Text = "Unspecified error = " + ex.Message });
            }
        }

        /// <summary>
        /// Deletes the item from its Outlook store through the Redemption session, opened by its
        /// entry id and store id. It returns false and logs the error when the lookup or the delete
        /// throws, including when ii is null.
        /// </summary>
        public static bool DeleteShortcutMessage(itemInfo ii)
        {
            try
            {
                // A different flags value is passed to GetMessageFromID when the item lives in the
                // primary information store. A missing store id keeps the default value.
                object type = 528;

                if(ii != null && !string.IsNullOrEmpty(ii.storeID) && InfoStores.IsPrimaryInfoStore(ii.storeID))
                {
                    type = 16;
                }

                RDOMail rdoMail = GlobalStuff.mRDOSession.GetMessageFromID(ii.entryID, ii.storeID, type);
                rdoMail.Delete();
                rdoMail = null;

                return true;
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Error = " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "MAIN.DeleteShortcutMessage");
                return false;
            }
        }

        /// <summary>
        /// Formats a size by method. Method 1 always uses bytes, and method 2 scales to the largest
        /// unit the value strictly exceeds. Any other method gives the bare number. Scaled values
        /// are rounded to two decimals and printed with the current culture's decimal separator.
        /// Examples: 1572864 gives "1.5 MB", exactly 1048576 gives "1024 KB", and 1024 gives "1024
        /// B".
        /// </summary>
        public static string FormatCustomNumber(long num, int method)
        {
            try
            {
                if (method == 1)
                    return num.ToString() + " B";
                if (method == 2)
                {
                    if (num > 1048576)
                    {
                        Double x;

                        x = Math.Round((Double)num / 1048576, 2);
                        return x + " MB";
                    }
                    if (num > 1024)
                    {
                        Double x;
                        x = Math.Round((Double)num / 1024, 2);
                        return x.ToString() + " KB";
                    }
                    return num.ToString() + " B";
                }

                return num.ToString();
            }
            catch (Exception ex)
            {
                // Errors are logged and shown as "0" so the caller always gets a displayable
                // string.
                Logging.DebugMessage("FormatCustomNumber >> " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "MAIN.FormatCustomNumber");
                return "0";
            }
            
        }
    }
}
