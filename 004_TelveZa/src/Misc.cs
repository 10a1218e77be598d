/*
 * Static helpers for the add-in: a non-modal error dialog, path and file-name string handling,
 * file and temp-folder deletion, a numeric ID built from character sums, hex encoding of entry
 * IDs, and a 14-digit UTC date string format. The largest part installs Outlook form templates.
 * PublishPersonalForms calls DownloadForms, which uses DownloadOneForm to fetch eight .oft files
 * from the server into a FormCache folder. It then passes each file to a typed Publish*Form helper
 * that registers it in the personal forms registry. Failures are reported through log calls and
 * accumulated error text rather than exceptions.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using AddinOfflineSync;
using Microsoft.Office.Interop.Outlook;
using TelveZa.Forms;
using Nornenia.UI;

namespace TelveZa
{
    internal static class Misc
    {
        private const string hexa_digits = "0123456789ABCDEF";

        /// <summary>
        /// Uses Show, so the dialog is non-modal and the method returns at once. If building the
        /// dialog throws, a plain message box with localized text and the exception message is
        /// shown instead.
        /// </summary>
        public static void ShowError(string titleText, string txt, string detailText, Image MessageIcon)
        {
            try
            {
                var oError = new frmMessageBox();
                oError.MessageIcon = MessageIcon;
                oError.Message = txt;
                oError.Details = detailText;
                oError.Title = InternTxt.mProductName + " - " + titleText;
                oError.TopMost = true;
                oError.Show();
                oError = null;
            }
            catch (Exception ex)
            {
                PamMsgBox.Show(InternTxt.InternationalizeValue("841") + " " + ex.Message);
            }
        } // ShowError
        
        /// <summary>
        /// Replaces both path separators with HTML numeric character references. For example
        /// "A/B\C" becomes "A&amp;#47;B&amp;#92;C". Null or empty input gives "".
        /// </summary>
        public static string EncodeFolderName(string FolderName)
        {
            if (string.IsNullOrEmpty(FolderName))
                return "";

            string sRV = FolderName.Replace("/", "&#47;");
            sRV = sRV.Replace("\\", "&#92;");

            return sRV;
        } // EncodeFolderName

        /// <summary>
        /// Splits on backslash only and returns the last piece. "C:\a\b.txt" gives "b.txt", a
        /// string with no backslash comes back whole, a trailing backslash gives "", and null
        /// throws.
        /// </summary>
        public static string GetFileName(string pt)
        {
            string[] fn = pt.Split('\\');
            return fn[fn.Length - 1];
        } // GetFileName

        /// <summary>
        /// Errors from the first attempt are swallowed, and the file is tried once more after a
        /// garbage collection.
        /// </summary>
        public static void DeleteFile(string fname)
        {
            try
            {
                if (File.Exists(fname))
                    File.Delete(fname);
            }
            catch
            {
                try
                {
                    // Collecting, waiting for finalizers and collecting again lets finalizers of
                    // unreachable objects run before the retry, which can close file handles still
                    // held by this process.
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    GC.Collect();

                    if (File.Exists(fname))
                        File.Delete(fname);
                }
                catch (Exception ex)
                {
                    Logging.DebugMessage("Cannot delete file = " + fname + " -> " + 
                        Logging.FormatError(ex), Logging.MsgTypes.msgError, "Misc.DeleteFile");
                }
            }
        } // DeleteFile

        /// <summary>
        /// Builds a 24-digit string: the sum of the ASCII codes of folderPath, padded or cut to its
        /// last 8 digits, followed by the sum for FolderID padded to 16. Example: "AB" sums to 131
        /// and "1" to 49, giving "00000131" + "0000000000000049". Strings holding the same
        /// characters in any order give the same sum.
        /// </summary>
        public static string GenerateID(string folderPath, string FolderID)
        {
            string sRV;
            long iVal = 0;
            long iVal2 = 0;
            string i;

            // Encoding.ASCII turns a non-ASCII character into '?', so each such character adds 63.
            for (int itmp = 0; itmp < folderPath.Length; itmp++)
                iVal += Encoding.ASCII.GetBytes(folderPath.Substring(itmp, 1))[0];

            for (int itmp = 0; itmp < FolderID.Length; itmp++)
                iVal2 += Encoding.ASCII.GetBytes(FolderID.Substring(itmp, 1))[0];

            i = "00000000" + iVal.ToString();
            sRV = i.Substring(i.Length - 8);

            i = "0000000000000000" + iVal2.ToString();
            sRV += i.Substring(i.Length - 16);

            Logging.DebugMessage("# ID: " + sRV + " Path: " + folderPath, Logging.MsgTypes.msgDebug, 
                "Misc.GenerateID");

            return sRV;
        } // GenerateID

        /// <summary>
        /// The cast throws if entryID isn't a byte array; null passes the cast and returns null.
        /// Each byte becomes two uppercase hex digits, so {0x0A, 0xFF} gives "0AFF".
        /// </summary>
        public static string EntryIDToString(object entryID)
        {
            Byte[] id = (Byte[])entryID;
            if (id != null)
            {
                return string.Join(string.Empty, Array.ConvertAll(id, x => x.ToString("X2")));
            }
            else
            {
                return null;
            }
        } // EntryIDToString

        /// <summary>
        /// Reads fixed positions of a yyyymmddhhmmss string: year at 0-3, then two digits each for
        /// month, day, hour, minute and second. Characters past 14 are ignored, and a shorter
        /// string makes Substring throw. The result is marked UTC without any conversion.
        /// </summary>
        public static DateTime StringToDate(string uni_dstring)
        {
            int yyyy = Convert.ToInt32(uni_dstring.Substring(0, 4));
            int mm = Convert.ToInt32(uni_dstring.Substring(4, 2));
            int dd = Convert.ToInt32(uni_dstring.Substring(6, 2));
            int hh = Convert.ToInt32(uni_dstring.Substring(8, 2));
            int nn = Convert.ToInt32(uni_dstring.Substring(10, 2));
            int ss = Convert.ToInt32(uni_dstring.Substring(12, 2));
            return new DateTime(yyyy, mm, dd, hh, nn, ss, DateTimeKind.Utc);
        } // StringToDate

        // datestring = yyyymmddhhmmss !! UTC!!
        public static string DateToString(DateTime d)
        {
            // The Kind of d is neither checked nor converted, so a local time is written as is;
            // only UTC input round-trips through StringToDate unchanged.
            string sRV = d.Year.ToString("0000") + d.Month.ToString("00") + d.Day.ToString("00") +
                         d.Hour.ToString("00") + d.Minute.ToString("00") + d.Second.ToString("00");
            return sRV;
        } // DateToString

        /// <summary>
        /// Adds a backslash only when pt1 lacks one, so "C:\x" and "y" give "C:\x\y". A leading
        /// backslash on pt2 is kept, and a null pt1 throws.
        /// </summary>
        public static string PathMerge(string pt1, string pt2)
        {
            if (!pt1.EndsWith("\\"))
                pt1 += "\\";
            return pt1 + pt2;
        } // PathMerge

        /// <summary>
        /// A missing file makes FileInfo.Length throw, so -1 marks both a missing file and any
        /// other error, while an empty file returns 0.
        /// </summary>
        public static long FileSize(string fname)
        {
            try
            {
                var oFile = new FileInfo(fname);
                long fs = oFile.Length;
                oFile = null;
                return fs;
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Cannot get file size! File = " + fname + " -> " + ex.Message,
                    Logging.MsgTypes.msgError, "Misc.FileSize");
                return -1; // No file or error
            }
        } // FileSize

        /// <summary>
        /// Deletes only the files directly in the temp path; subfolders are left alone. If the
        /// folder itself is missing, GetFiles throws and the outer catch logs it.
        /// </summary>
        public static void DeleteTempFiles()
        {
            DirectoryInfo dirInfo;
            FileInfo[] files;

            try
            {
                bool bOK = true;

                string sCachePath = Config.GetTempPath();
                Logging.DebugMessage("DELETING Cache " + sCachePath, Logging.MsgTypes.msgDebug, 
                    "Misc.DeleteTempFiles");

                dirInfo = new DirectoryInfo(sCachePath);
                files = dirInfo.GetFiles();

                foreach (var fil in files)
                {
                    try
                    {
                        // A file that can't be deleted is logged and skipped, so the rest are
                        // still tried; bOK only controls the final success log.
                        fil.Delete();
                    }
                    catch (Exception ex)
                    {
                        Logging.DebugMessage("File " + fil.FullName + " wasn't deleted -> Error = " +
                                             Logging.FormatError(ex), Logging.MsgTypes.msgError,
                            "Misc.DeleteTempFiles");
                        bOK = false;
                    }
                } // For fi

                dirInfo = null;
                files = null;

                if (bOK)
                    Logging.DebugMessage("Files deleteted successfuly! ", Logging.MsgTypes.msgInformation, 
                        "Misc.DeleteTempFiles");
            }
            catch (Exception ex)
            {
                Logging.DebugMessage(ex.Message, Logging.MsgTypes.msgError, "Misc.DeleteTempFiles");
            }
        } // DeleteTempFiles

        /// <summary>
        /// Returns true only when every download succeeded and all eight forms were published.
        /// errorText is passed by ref and appended to, so any text the caller put in it is kept. A
        /// download error replaces errorText and stops before anything is published.
        /// </summary>
        public static bool PublishPersonalForms(ref string errorText)
        {
            string strPath;
            string errormessage;
            bool error = false;

            try
            {
                var strCache = "";
                // Only the existence of mCache is checked, but mBasePath is what gets created.
                // DownloadForms creates the FormCache subfolder itself.
                if (!Directory.Exists(GlobalStuff.mCache))
                {
                    Logging.DebugMessage("The base folder does not exist", Logging.MsgTypes.msgError, 
                        "Misc.PublishPersonalForms");

                    Directory.CreateDirectory(GlobalStuff.mBasePath);
                }

                strCache = Path.Combine(GlobalStuff.mCache, "FormCache");

                DownloadForms(strCache, out errormessage);
                if (!string.IsNullOrEmpty(errormessage))
                {
                    Logging.DebugMessage("Failed to download Outlook forms.", Logging.MsgTypes.msgDebug, 
                        "Misc.PublishPersonalForms");
                    errorText = errormessage;
                    return false;
                }

                // Not appoinment or contact  
                strPath = Path.Combine(strCache, @"PamMessage.oft");
                // Each publish is tried even after an earlier one fails, so one broken template
                // doesn't block the others; error just records that at least one failed.
                if (!PublishForm(strPath, "PamMessage", out errormessage))
                {
                    Logging.DebugMessage("Failed to publish form.", Logging.MsgTypes.msgError, 
                        "Misc.PublishPersonalForms");
                    errorText = errorText + errormessage + Environment.NewLine;
                    error = true;
                }

                strPath = Path.Combine(strCache, @"PamMessage.Replied.oft");
                if (!PublishForm(strPath, "PamMessage.Replied", out errormessage))
                {
                    Logging.DebugMessage("Failed to publish form.", Logging.MsgTypes.msgError, 
                        "Misc.PublishPersonalForms");
                    errorText = errorText + errormessage + Environment.NewLine;
                    error = true;
                }

                strPath = Path.Combine(strCache, @"PamMessage.Forwarded.oft");
                if (!PublishForm(strPath, "PamMessage.Forwarded", out errormessage))
                {
                    Logging.DebugMessage("Failed to publish form.", Logging.MsgTypes.msgError, 
                        "Misc.PublishPersonalForms");
                    errorText = errorText + errormessage + Environment.NewLine;
                    error = true;
                }

                strPath = Path.Combine(strCache, @"PamMessage.Document.oft");
                if (!PublishForm(strPath, "PamMessage.Document", out errormessage))
                {
                    Logging.DebugMessage("Failed to publish form.", Logging.MsgTypes.msgError, 
                        "Misc.PublishPersonalForms");
                    errorText = errorText + errormessage + Environment.NewLine;
                    error = true;
                }

                strPath = Path.Combine(strCache, @"PamMessage.Post.oft");
                if (!PublishForm(strPath, "PamMessage.Post", out errormessage))
                {
                    Logging.DebugMessage("Failed to publish form.", Logging.MsgTypes.msgError, 
                        "Misc.PublishPersonalForms");
                    errorText = errorText + errormessage + Environment.NewLine;
                    error = true;
                }

                // Appointment
                strPath = Path.Combine(strCache, @"IPM.Appointment.oft");
                // The appointment, contact and task templates are published with the same display
                // name as the message form.
                if (!PublishAppointmentForm(strPath, "PamMessage", out errormessage))
                {
                    Logging.DebugMessage("Failed to publish appointment form.", Logging.MsgTypes.msgError,
                        "Misc.PublishPersonalForms");
                    errorText = errorText + errormessage + Environment.NewLine;
                    error = true;
                }

                // Contact
                strPath = Path.Combine(strCache, @"IPM.Contact.oft");
                if (!PublishContactForm(strPath, "PamMessage", out errormessage))
                {
                    Logging.DebugMessage("Failed to publish contact form.", Logging.MsgTypes.msgError,
                        "Misc.PublishPersonalForms");
                    errorText = errorText + errormessage + Environment.NewLine;
                    error = true;
                }

                // Task
                strPath = Path.Combine(strCache, @"IPM.Task.oft");
                if (!PublishTaskForm(strPath, "PamMessage", out errormessage))
                {
                    Logging.DebugMessage("Failed to publish task form.", Logging.MsgTypes.msgError,
                        "Misc.PublishPersonalForms");
                    errorText = errorText + errormessage + Environment.NewLine;
                    error = true;
                }

                if (error)
                {
                    Logging.DebugMessage("Some forms were not published into the Personal Forms Library",
                        Logging.MsgTypes.msgInformation, "Misc.PublishPersonalForms");
                    return false;
                }

                Logging.DebugMessage("Forms were successfully published into the Personal Forms Library",
                    Logging.MsgTypes.msgInformation, "Misc.PublishPersonalForms");
                return true;
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Failed to publish forms into Personal Forms Library. Exception: " +
                    Logging.FormatError(ex), Logging.MsgTypes.msgError, "Misc.PublishPersonalForms");
                errorText = errorText + "Exception: " + Logging.FormatError(ex) + Environment.NewLine;
                return false;
            }
        } // PublishPersonalForms

        /// <summary>
        /// Loads the template as a mail item, sets its form display name and publishes it to the
        /// personal registry. If the template isn't a mail item, the as-cast yields null and the
        /// next line throws, which returns false. The three typed helpers below follow the same
        /// steps for their item types.
        /// </summary>
        private static bool PublishForm(string strPath, string strName, out string errorText)
        {
            try
            {
                var oMail = GlobalStuff.oApp.CreateItemFromTemplate(strPath) as MailItem;
                FormDescription oFormDescr = oMail.FormDescription;

                oFormDescr.DisplayName = strName;
                oFormDescr.PublishForm(OlFormRegistry.olPersonalRegistry);
                // Discarding closes the temporary item without saving it anywhere.
                oMail.Close(OlInspectorClose.olDiscard);

                if (oMail != null && System.Runtime.InteropServices.Marshal.IsComObject(oMail))
                {
                    // Releasing the runtime-callable wrappers drops this process's references to
                    // the Outlook objects now, instead of waiting for garbage collection.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(oMail);
                    oMail = null;
                }
                if (oFormDescr != null && System.Runtime.InteropServices.Marshal.IsComObject(oFormDescr))
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(oFormDescr);
                    oFormDescr = null;
                }

                errorText = "";
                return true;
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Failed to publish a form. Exception: " + Logging.FormatError(ex), 
                    Logging.MsgTypes.msgError, "Misc.PublishForm");
                errorText = "Failed to publish a form." + Environment.NewLine + ex.Message;
                return false;
            }
        } // PublishForm

        private static bool PublishAppointmentForm(string strPath, string strName, out string errorText)
        {
            try
            {
                var oAppointment = GlobalStuff.oApp.CreateItemFromTemplate(strPath) as AppointmentItem;
                FormDescription oFormDescr = oAppointment.FormDescription;

                oFormDescr.DisplayName = strName;
                oFormDescr.PublishForm(OlFormRegistry.olPersonalRegistry);
                oAppointment.Close(OlInspectorClose.olDiscard);

                if (oAppointment != null && System.Runtime.InteropServices.Marshal.IsComObject(oAppointment))
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(oAppointment);
                    oAppointment = null;
                }
                if (oFormDescr != null && System.Runtime.InteropServices.Marshal.IsComObject(oFormDescr))
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(oFormDescr);
                    oFormDescr = null;
                }
        
                errorText = "";
                return true;
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Failed to publish appointment form. Exception: " + 
                    Logging.FormatError(ex), Logging.MsgTypes.msgError, "Misc.PublishAppointmentForm");
                errorText = "Failed to publish appointment form." + Environment.NewLine + ex.Message;
                return false;
            }
        } // PublishAppointmentForm

        private static bool PublishContactForm(string strPath, string strName, out string errorText)
        {
            try
            {
                var oContact = GlobalStuff.oApp.CreateItemFromTemplate(strPath) as ContactItem;
                FormDescription oFormDescr = oContact.FormDescription;

                oFormDescr.DisplayName = strName;
                oFormDescr.PublishForm(OlFormRegistry.olPersonalRegistry);
                oContact.Close(OlInspectorClose.olDiscard);

                if (oContact != null && System.Runtime.InteropServices.Marshal.IsComObject(oContact))
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(oContact);
                    oContact = null;
                }
                if (oFormDescr != null && System.Runtime.InteropServices.Marshal.IsComObject(oFormDescr))
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(oFormDescr);
                    oFormDescr = null;
                }
                
                errorText = "";
                return true;
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Failed to publish contact form. Exception: " + 
                    Logging.FormatError(ex), Logging.MsgTypes.msgError, "Misc.PublishContactForm");
                errorText = "Failed to publish contact form." + Environment.NewLine + ex.Message;
                return false;
            }
        } // PublishContactForm

        private static bool PublishTaskForm(string strPath, string strName, out string errorText)
        {
            try
            {
                var oTask = GlobalStuff.oApp.CreateItemFromTemplate(strPath) as TaskItem;
                FormDescription oFormDescr = oTask.FormDescription;

                oFormDescr.DisplayName = strName;
                oFormDescr.PublishForm(OlFormRegistry.olPersonalRegistry);
                oTask.Close(OlInspectorClose.olDiscard);

                if (oTask != null && System.Runtime.InteropServices.Marshal.IsComObject(oTask))
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(oTask);
                    oTask = null;
                }
                if (oFormDescr != null && System.Runtime.InteropServices.Marshal.IsComObject(oFormDescr))
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(oFormDescr);
                    oFormDescr = null;
                }
                
                errorText = "";
                return true;
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Failed to publish task form. Exception: " + 
                    Logging.FormatError(ex), Logging.MsgTypes.msgError, "Misc.PublishTaskForm");
                errorText = "Failed to publish task form." + Environment.NewLine + ex.Message;
                return false;
            }
        } // PublishTaskForm

        /// <summary>
        /// Downloads each template into location. errorText stays empty only if every download
        /// succeeded; PublishPersonalForms uses an empty errorText as its success test. A failed
        /// download is recorded and the remaining ones are still tried.
        /// </summary>
        private static void DownloadForms(string location, out string errorText)
        {
            errorText = "";
            string URL = "";

            try
            {
                // Create folder if it doesn't exist
                if (!Directory.Exists(location))
                {
                    try
                    {
                        Directory.CreateDirectory(location);
                    }
                    catch
                    {
                        // A folder that can't be created is recorded but doesn't stop the method;
                        // the downloads that follow then fail and add their own messages.
                        errorText = "Invalid path: " + location + Environment.NewLine;
                        Logging.DebugMessage(errorText, Logging.MsgTypes.msgError, 
                            "Misc.DownloadForms");
                    }
                }

                // Download form files
                WebConnectionParameters oParams = GlobalStuff.mBalancer.FindAccessibleServer(
                    GlobalStuff.mDefaultLocationID);
                // The server is chosen by the balancer for the default location, and each form
                // name is passed as the FORM query value. If FindAccessibleServer throws, URL is
                // still "" in the catch message.
                URL = oParams.Protocol + "://" + oParams.ServerName + "/exchangePAMWS/GetForm.aspx"; 

                string errMsg;
                if (!DownloadOneForm(URL + "?FORM=PamMessage", Path.Combine(location, "PamMessage.oft"), 
                    out errMsg))
                {
                    Logging.DebugMessage("Failed to download form: PamMessage.oft", 
                        Logging.MsgTypes.msgDebug, "Misc.DownloadForms");
                    errorText = errorText + "Failed to download form: PamMessage.oft" + Environment.NewLine + 
                                errMsg + Environment.NewLine;
                }
                if (!DownloadOneForm(URL + "?FORM=PamMessage.Replied", 
                    Path.Combine(location, "PamMessage.Replied.oft"), out errMsg))
                {
                    Logging.DebugMessage("Failed to download form: PamMessage.Replied.oft", 
                        Logging.MsgTypes.msgDebug, "Misc.DownloadForms");
                    errorText = errorText + "Failed to download form: PamMessage.Replied.oft" + 
                                Environment.NewLine + errMsg + Environment.NewLine;
                }
                if (!DownloadOneForm(URL + "?FORM=PamMessage.Forwarded", 
                    Path.Combine(location, "PamMessage.Forwarded.oft"), out errMsg))
                {
                    Logging.DebugMessage("Failed to download form: PamMessage.Forwarded.oft",
                        Logging.MsgTypes.msgDebug, "Misc.DownloadForms");
                    errorText = errorText + "Failed to download form: PamMessage.Forwarded.oft" +
                                Environment.NewLine + errMsg + Environment.NewLine;
                }
                if (!DownloadOneForm(URL + "?FORM=PamMessage.Document", 
                    Path.Combine(location, "PamMessage.Document.oft"), out errMsg))
                {
                    Logging.DebugMessage("Failed to download form: PamMessage.Document.oft", 
                        Logging.MsgTypes.msgDebug, "Misc.DownloadForms");
                    errorText = errorText + "Failed to download form: PamMessage.Document.oft" +
                                Environment.NewLine + errMsg + Environment.NewLine;
                }
                if (!DownloadOneForm(URL + "?FORM=PamMessage.Post", 
                    Path.Combine(location, "PamMessage.Post.oft"), out errMsg))
                {
                    Logging.DebugMessage("Failed to download form: PamMessage.Post.oft", 
                        Logging.MsgTypes.msgDebug, "Misc.DownloadForms");
                    errorText = errorText + "Failed to download form: PamMessage.Post.oft" + 
                                Environment.NewLine + errMsg + Environment.NewLine;
                }
                if (!DownloadOneForm(URL + "?FORM=IPM.Appointment", 
                    Path.Combine(location, "IPM.Appointment.oft"), out errMsg))
                {
                    Logging.DebugMessage("Failed to download form: IPM.Appointment.oft", 
                        Logging.MsgTypes.msgDebug, "Misc.DownloadForms");
                    errorText = errorText + "Failed to download form: IPM.Appointment.oft" +
                                Environment.NewLine + errMsg + Environment.NewLine;
                }
                if (!DownloadOneForm(URL + "?FORM=IPM.Contact", Path.Combine(location, "IPM.Contact.oft"), 
                    out errMsg))
                {
                    Logging.DebugMessage("Failed to download form: IPM.Contact.oft",
                        Logging.MsgTypes.msgDebug, "Misc.DownloadForms");
                    errorText = errorText + "Failed to download form: IPM.Contact.oft" + 
                                Environment.NewLine + errMsg + Environment.NewLine;
                }
                if (!DownloadOneForm(URL + "?FORM=IPM.Task", Path.Combine(location, "IPM.Task.oft"), 
                    out errMsg))
                {
                    Logging.DebugMessage("Failed to download form: IPM.Task.oft",
                        Logging.MsgTypes.msgDebug, "Misc.DownloadForms");
                    errorText = errorText + "Failed to download form: IPM.Task.oft" + Environment.NewLine + 
                                errMsg + Environment.NewLine;
                }
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Failed to download forms from the URL: " + URL + " Exception: " + 
                    Logging.FormatError(ex), Logging.MsgTypes.msgError, "Misc.DownloadForms");
                errorText = errorText + "Failed to download forms from URL: " + URL + Environment.NewLine +
                            " Exception: " + Logging.FormatError(ex);
            }
        } // DownloadForms

        /// <summary>
        /// Returns true and an empty errMsg when the response body has been written to location;
        /// otherwise it returns false with the formatted exception.
        /// </summary>
        private static bool DownloadOneForm(string url, string location, out string errMsg)
        {
            WebResponse fileResponse = null;
            FileStream fs = null;
            try
            {
                // Removing an existing copy first keeps an older template from staying in place
                // under this name.
                if (File.Exists(location))
                    File.Delete(location);


                Logging.DebugMessage("Filename = " + location, Logging.MsgTypes.msgDebug, 
                    "Misc.DownloadOneForm");
                Logging.DebugMessage("Download URL = " + url, Logging.MsgTypes.msgDebug, 
                    "Misc.DownloadOneForm");

                var responseCookies = new CookieContainer();                
                var requestFile = (HttpWebRequest)WebRequest.Create(url);

                // Set credentials in request                
                string sCache = URLUtils.GetUrlCache(url);

                // GlobalStuff.creds is shared by all downloads. On first use it is created with
                // the default network credentials. Afterwards an NTLM entry is added only for a
                // URL prefix that has none, so an existing entry for that prefix is kept.
                if (GlobalStuff.creds != null)
                {
                    if (GlobalStuff.creds.GetCredential(new Uri(sCache), "NTLM") == null)
                        GlobalStuff.creds.Add(new Uri(sCache), "NTLM", GlobalStuff.netCreds);
                }
                else
                {
                    GlobalStuff.netCreds = GlobalStuff.DefaultNetCreds;
                    GlobalStuff.creds = new CredentialCache();
                    GlobalStuff.creds.Add(new Uri(sCache), "NTLM", GlobalStuff.netCreds);
                }

                requestFile.Credentials = GlobalStuff.creds.GetCredential(new Uri(sCache), "NTLM");
                // PreAuthenticate lets later requests to the same prefix send the authorization
                // header without waiting for a challenge.
                requestFile.PreAuthenticate = true;
                requestFile.CookieContainer = responseCookies;

                // Get response
                fileResponse = requestFile.GetResponse();
                Logging.DebugMessage("Form was downloaded from the URL: " + url, Logging.MsgTypes.msgDebug, 
                    "Misc.DownloadOneForm");

                // Process data
                Stream sF = fileResponse.GetResponseStream();
                fs = File.Open(location, FileMode.Create, FileAccess.Write, FileShare.None);
                var d = new BinaryReader(sF);
                var w = new BinaryWriter(fs);
                long iLen = 0;
                byte[] bBuffer;
                do
                {
                    // BinaryReader.ReadBytes returns fewer than the requested bytes only at end of
                    // stream, so a short chunk ends the loop. Example: 70000 bytes read as 32768,
                    // 32768 and 4464. An exact multiple of 32768 ends with one empty read that
                    // writes nothing.
                    bBuffer = d.ReadBytes(32768);
                    w.Write(bBuffer);
                    // iLen counts the bytes copied.
                    iLen = iLen + bBuffer.Length;
                } while (bBuffer.Length == 32768);
        
                Logging.DebugMessage("Form was saved to the path: " + location, Logging.MsgTypes.msgDebug, 
                    "Misc.DownloadOneForm");

                // Close streams
                if (d != null)
                {
                    d.Close();
                    d = null;
                }
                if (w != null)
                {
                    w.Close();
                    w = null;
                }
                if (fs != null)
                {
                    fs.Close();
                    fs = null;
                }
                if (sF != null)
                {
                    sF.Close();
                    sF.Dispose();
                }
                if (fileResponse != null)
                {
                    fileResponse.Close();
                    fileResponse = null;
                }

                errMsg = string.Empty;
                return true;
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Failed to download forms from the URL: " + url + " Exception: " +
                    Logging.FormatError(ex), Logging.MsgTypes.msgError, "Misc.DownloadOneForm");
                errMsg = Logging.FormatError(ex);
                try
                {
                    // Closing the file and the response also releases the readers and streams
                    // that wrap them.
                    if (fs != null)
                        fs.Close();
                    if (fileResponse != null)
                        fileResponse.Close();
                }
                catch
                {
                }
                // FileMode.Create has already truncated or created the file, so a failure during
                // the copy can leave a partial file at location.
                return false;
            }
        } // DownloadOneForm
    } // Class
} // NameSpace
