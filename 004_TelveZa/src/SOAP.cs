/*
 * Sends requests to the exchangePAMWS web service and turns its XML replies into values the add-in
 * uses. Every call builds the service URL from the connection's protocol and server name, makes
 * sure the shared GlobalStuff credential cache holds an NTLM entry for that URL, and gives that
 * cache to both the service and the proxy. GetAllAddinSettings returns the reply's result or fault
 * text. SOAPCall maps an action name to a service method and reduces the reply to an actionResult
 * code and text. GetVersionsInfoBalanced walks servers chosen by the balancer through
 * GetVersionsInfo until one yields a version list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelveZa.PAM4ExchangeService;
using System.Net;
using System.Xml;
using System.Security.Cryptography;

using TelveZa.Errors;


namespace TelveZa
{
    /// <summary>
    /// For soap calls
    /// </summary>
    static class SOAP
    {
        /// <summary>
        /// SOAPCall compares its action argument with these names and also searches the reply for
        /// "//" + action + "Result", so each name must match the reply's element prefix; for
        /// example Restore is read from //RestoreResult.
        /// </summary>
        public const string soapArchive = "Archive";
        public const string soapRestore = "Restore";
        public const string soapGetAllSettings = "GetAllSettingsForMailboxUser";
        public const string soapDeleteFromArchive = "DeleteFromArchive";
        public const string soapNewDocumentInstance = "CreateNewInstance";
        public const string soapGetVersionsInfo = "GetVersionsInfo";

        /// <summary>
        /// Returns an empty string when the server is unknown, when the request throws, or when the
        /// reply holds neither a result nor a faultstring node. A reply that is not XML is returned
        /// unchanged.
        /// </summary>
        public static string GetAllAddinSettings(int MBXID, WebConnectionParameters myServerName)
        {
            string strTmp = "";
            try
            {
                if (myServerName == null || string.IsNullOrEmpty(myServerName.Protocol) || string.IsNullOrEmpty(myServerName.ServerName))
                {
                    Logging.DebugMessage("ERROR: Unknown server", Logging.MsgTypes.msgError, "SOAP.GetAllAddinSettings");
                    return "";
                }
                string sURL = myServerName.Protocol + "://" + myServerName.ServerName + "/exchangePAMWS/exchangePAMWS.asmx";
                using (TelveZa.PAM4ExchangeService.exchangePAMService exS = new TelveZa.PAM4ExchangeService.exchangePAMService())
                {
                    exS.Url = sURL;
                    // The cache is shared by all calls. The first call seeds it with
                    // DefaultNetCreds, and later calls add an entry only when none exists for this
                    // URL, because CredentialCache.Add throws on a duplicate URI and auth type
                    // pair.
                    if (GlobalStuff.creds != null)
                    {
                        if (GlobalStuff.creds.GetCredential(new Uri(sURL), "NTLM") == null)
                            GlobalStuff.creds.Add(new Uri(sURL), "NTLM", GlobalStuff.netCreds);
                    }
                    else
                    {
                        GlobalStuff.netCreds = GlobalStuff.DefaultNetCreds;
                        GlobalStuff.creds = new System.Net.CredentialCache();
                        GlobalStuff.creds.Add(new Uri(sURL), "NTLM", GlobalStuff.netCreds);
                    }
                    exS.Credentials = GlobalStuff.creds;
                    exS.Proxy = WebRequest.DefaultWebProxy; exS.Proxy.Credentials = GlobalStuff.creds;
                    // With PreAuthenticate set, requests after the first successful authentication
                    // send the credentials without waiting for a challenge.
                    exS.PreAuthenticate = true;
                    strTmp = exS.GetAllSettingsForMailboxUser(MBXID); 
                }
                XmlDocument doc;
                XmlNode rezult;

                try
                {
                    doc = new XmlDocument();
                    // Without a resolver, LoadXml fetches no external resources referenced by the
                    // reply.
                    doc.XmlResolver = null;
                    doc.LoadXml(strTmp);

                    rezult = doc.SelectSingleNode("//GetAllSettingsForMailboxUserResult");
                    if (rezult == null)
                    {
                        Logging.DebugMessage("no result node, look for faultstring", Logging.MsgTypes.msgDebug, "SOAP.GetAllAddinSettings");
                        // A SOAP fault is read the same way as a result, so the string returned
                        // may be either the settings or the fault message.
                        rezult = doc.SelectSingleNode("//faultstring");
                    }
                    if (rezult == null)
                    {
                        Logging.DebugMessage("no result node, nor faultstring node was found", Logging.MsgTypes.msgError, "SOAP.GetAllAddinSettings");
                        Misc.ShowError(InternTxt.txtTitleError, InternTxt.txtCannotAccessWS, InternTxt.InternationalizeValue("838"), Properties.Resources.server);
                        return "";
                    }

                    strTmp = rezult.InnerText;
                    Logging.DebugMessage("result or faultstring was found = " + strTmp, Logging.MsgTypes.msgDebug, "SOAP.GetAllAddinSettings");
                    
                    return strTmp;
                }
                catch
                {
                    // The reply was not parseable XML, so the raw text is returned as it came.
                    Logging.DebugMessage("return str = " + strTmp, Logging.MsgTypes.msgDebug, "SOAP.GetAllAddinSettings");
                    return strTmp;
                }

            }
            catch (Exception ex)
            {
                // The formatted error is kept in a shared field as well as logged, so other code
                // can show it later.
                GlobalStuff.mConnectionErrorStackTrace = Logging.FormatError(ex);
                Logging.DebugMessage("Error = " + Logging.FormatError(ex) + ", Result = " + strTmp, Logging.MsgTypes.msgError, "SOAP.GetAllAddinSettings");
                return "";
            }
        } // GetAllSettings
        /// <summary>
        /// Calls the web service for the given action
        /// </summary>
        /// <param name="oInput">Input object for the action</param>
        /// <param name="strAction">Type of action</param>
        /// <param name="strServerName">Connection parameters of the WebServer</param>
        /// <returns>Action result</returns>
        public static actionResult SOAPCall(object oInput, string strAction, WebConnectionParameters strServerName)
        {
            // Starts as a generic failure; each path below overwrites it or returns it as is.
            actionResult myActionResult = new actionResult();
            myActionResult.Result = AddinErrors.failed;
            myActionResult.Text = "Failed";
            
            if (strServerName == null)
            {
                Logging.DebugMessage("ERROR: Server is unknown!", Logging.MsgTypes.msgError, "SOAP.SOAPCall");
                myActionResult.Result = AddinErrors.ServerUnknown;
                myActionResult.Text = "Failed : Server unknown";
                return myActionResult;
            }
            // Unlike GetAllAddinSettings, only the server name is checked here, not the protocol.
            if (string.IsNullOrEmpty(strServerName.ServerName))
            {
                Logging.DebugMessage("ERROR: Server is unknown!", Logging.MsgTypes.msgError, "SOAP.SOAPCall");
                myActionResult.Result = AddinErrors.ServerUnknown;
                myActionResult.Text = "Failed : Server unknown";
                return myActionResult;
            } 
            Logging.DebugMessage("Server = " + strServerName.ServerName + " >> Action = " + strAction, Logging.MsgTypes.msgDebug, "SOAP.SOAPCall");
            // Stays null for Archive, which returns early, for an action name matching no
            // constant, and when the request throws; each of these returns myActionResult
            // unchanged at the null check below.
            string strTmp = null;
            try
            {
                string sURL = strServerName.Protocol + "://" + strServerName.ServerName + "/exchangePAMWS/exchangePAMWS.asmx";

                using (TelveZa.PAM4ExchangeService.exchangePAMService exS = new TelveZa.PAM4ExchangeService.exchangePAMService())
                {
                    exS.Url = sURL;
                    if (GlobalStuff.creds != null)
                    {
                        if (GlobalStuff.creds.GetCredential(new Uri(sURL), "NTLM") == null)
                            GlobalStuff.creds.Add(new Uri(sURL), "NTLM", GlobalStuff.netCreds);
                    }
                    else
                    {
                        GlobalStuff.netCreds = GlobalStuff.DefaultNetCreds;
                        GlobalStuff.creds = new System.Net.CredentialCache();
                        GlobalStuff.creds.Add(new Uri(sURL), "NTLM", GlobalStuff.netCreds);
                    }
                    exS.Credentials = GlobalStuff.creds;
                    exS.Proxy = WebRequest.DefaultWebProxy; exS.Proxy.Credentials = GlobalStuff.creds;
                    exS.PreAuthenticate = true;
                    archiveInfo input;
                    // Archive is the only action that calls a typed service method, so its error
                    // code and text come straight from ArchiveResultEx and no XML is parsed.
                    if (strAction == soapArchive)
                    {
                        input = (archiveInfo)oInput;
                        ArchiveInfoEx input2 = new ArchiveInfoEx();
                        input2.Action = 0;
                        input2.ENTRYID = input.entryID;
                        input2.ExtraInfo = new ExtraArchiveInfoEx();
                        input2.ExtraInfo.Flags = 0;
                        input2.ExtraInfo.Value = 0;
                        input2.ExtraInfo.StringValue = "";
                        input2.Flags = input.StoreType;
                        input2.HSMINFO = new HSMInfoEx();
                        input2.HSMINFO.RetentionCategoryID = input.ArchiveMethod;
                        input2.MBXID = input.MBXID; 
                        // The service expects a folder path rather than the item URL, so
                        // GetAbsolutePath strips the server prefix and the item name.
                        input2.ParentFolder = GetAbsolutePath(input.url);
                        input2.STOREID = "";
                        ArchiveResultEx myResult = exS.ArchiveEx(input2);
                        myActionResult.Result = (AddinErrors)myResult.ErrorCode;
                        myActionResult.Text = myResult.ErrorText;
                        return myActionResult;
                    }
                    else if (strAction == soapRestore)
                    {
                        // Restore and DeleteFromArchive pass the input through by cast; an input
                        // of the wrong type throws InvalidCastException, which the catch below
                        // reports as CannotSendRequest.
                        strTmp = exS.Restore((RestoreInfo)oInput);
                        
                    }
                    else if (strAction == soapDeleteFromArchive)
                    {
                        strTmp = exS.DeleteFromArchive((DeleteInfo)oInput);
                        
                    }
                    else if (strAction == soapNewDocumentInstance)
                    {
                        NewDocInstanceInfo myInstanceInfo = (NewDocInstanceInfo)oInput;
                        // Copies the caller's fields one by one into the service's NewInstanceInfo
                        // type.
                        NewInstanceInfo myNewInstanceInfo = new NewInstanceInfo();
                        myNewInstanceInfo.ArchiveMethod = myInstanceInfo.ArchiveMethod;
                        myNewInstanceInfo.BodyAsContent = myInstanceInfo.BodyAsContent;
                        myNewInstanceInfo.CurrentUser = myInstanceInfo.CurrentUser;
                        myNewInstanceInfo.DOCID = myInstanceInfo.DOCID;
                        myNewInstanceInfo.EntryId = myInstanceInfo.entryID;
                        myNewInstanceInfo.FolderId = myInstanceInfo.FolderID;
                        myNewInstanceInfo.HTMLBody = myInstanceInfo.HTMLBody;
                        myNewInstanceInfo.MBXID = myInstanceInfo.MBXID;
                        myNewInstanceInfo.MessageType = myInstanceInfo.MessageType;
                        myNewInstanceInfo.MSGFileName = myInstanceInfo.MSGFileName;
                        myNewInstanceInfo.StoreId = myInstanceInfo.storeID;
                        myNewInstanceInfo.StoreType = myInstanceInfo.StoreType;
                        myNewInstanceInfo.URL = myInstanceInfo.url;
                        
                        strTmp = exS.CreateNewInstance(myNewInstanceInfo);
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches every failure in the block, including cast errors, not only network
                // errors.
                Logging.DebugMessage("Cannot send request, host probably not accessible! Error = " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "SOAP.SOAPCall");
                myActionResult.Result = AddinErrors.CannotSendRequest;
                myActionResult.Text = "Failed : Cannot send request, host probably not accessible! Err = " + ex.Message;
            }
            if (strTmp == null) return myActionResult;

            XmlDocument doc;
            try
            {
                doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.LoadXml(strTmp);
            }
            catch (Exception ex)
            {
                // A reply that is not XML is read as plain text of the form "code words...". For
                // example "12 Item not found" gives Result (AddinErrors)12 and Text "Item not
                // found " with a trailing space.
                string[] dtSeparator = { " " };
                string[] Temp;
                Temp = strTmp.Split(dtSeparator, System.StringSplitOptions.RemoveEmptyEntries);
                doc = null;
                myActionResult.Text = "";
                double d;
                // The first word counts as a code only if it parses as a number; otherwise the
                // result becomes MSXMLFailed.
                if (Temp.Length > 0 && double.TryParse(Temp[0], out d))
                {
                    int iErrorCode = System.Convert.ToInt32(Temp[0]);
                    myActionResult.Result = (AddinErrors)iErrorCode;
                    for (int i = 1; i < Temp.Length; i++)
                    {
                        myActionResult.Text += Temp[i] + " ";
                    }
                }
                else
                {
                    Logging.DebugMessage("Cannot create XmlDocument! Error = " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "SOAP.SOAPCall");
                    myActionResult.Result = AddinErrors.MSXMLFailed;
                    myActionResult.Text = "Failed : Cannot create XmlDocument! Error = " + ex.Message;
                }
                return myActionResult;

            }

            // For example, the Restore action looks for a RestoreResult element anywhere in the
            // reply.
            XmlNode rezult = doc.SelectSingleNode("//" + strAction + "Result");
            if (rezult == null)
            {
                Logging.DebugMessage("No result node, look for faultstring", Logging.MsgTypes.msgWarning, "SOAP.SOAPCall");
                // If a faultstring node is found, the result stays NoResultNode; if not, it
                // becomes NoFaultNode. In both cases nothing more is read from the reply.
                myActionResult.Result = AddinErrors.NoResultNode;
                myActionResult.Text = "Failed : No result node fount in SOAP call's response text";
                rezult = doc.SelectSingleNode("//faultstring");
                if (rezult == null)
                {
                    Logging.DebugMessage("No result node, nor faultstring node was found", Logging.MsgTypes.msgError, "SOAP.SOAPCall");
                    myActionResult.Result = AddinErrors.NoFaultNode;
                    myActionResult.Text = "Failed : No result node NOR faultstring node found in SOAP call's response text";
                }
                return myActionResult;
            }

            Logging.DebugMessage("Result or faultstring was found = " + rezult.InnerText, Logging.MsgTypes.msgDebug, "SOAP.SOAPCall");
            // A path starting with "//" searches the whole document, not only below rezult, so the
            // first code and text elements in the reply are used.
            int iError = System.Convert.ToInt32(rezult.SelectSingleNode("//code").InnerText);
            myActionResult.Result = (AddinErrors)iError;
            myActionResult.Text = rezult.SelectSingleNode("//text").InnerText;
            return myActionResult;
        } // SOAPCall

        private static string GetAbsolutePath(string url)
        {
            string strTmp = "";
            string[] Temp = url.Split(new char[] { '/' });
            if (Temp[3].ToUpperInvariant() == (@"public").ToUpperInvariant())
            {
                for (int i = 4; i < Temp.Length - 1; i++)
                {
                    strTmp += Temp[i] + "/";
                }
            }
            else
            {
                for (int i = 5; i < Temp.Length - 1; i++)
                {
                    strTmp += Temp[i] + "/";
                }
            }
            strTmp = strTmp.Substring(0, strTmp.Length - 1);
            return strTmp;
        }

        /// <summary>
        /// Get Versions using the new load balancer structure
        /// </summary>
        /// <param name="DOCID"></param>
        /// <param name="locid"></param>
        /// <returns></returns>
        public static List<versionInfo> GetVersionsInfoBalanced(string DOCID,int locid)
        {
            // Tries servers in three tiers and returns the first non-null list, or null when every
            // server fails or the balancer throws.
            bool bSuccess = false;
            List<WebConnectionParameters> servers;
            List<versionInfo> myTmp = null;
            try
            {
               
                // Try current server
                if (locid == GlobalStuff.mDefaultLocationID && GlobalStuff.mBalancer.IsServerOK(GlobalStuff.mConnectedServer))
                {
                    myTmp = GetVersionsInfo(DOCID, GlobalStuff.mConnectedServer);
                    if (myTmp != null) bSuccess = true;
                }
                // Try any other device in the current location
                if (!bSuccess)
                {
                    // Second, each server the balancer lists for this location is tried in order,
                    // stopping at the first one that returns a list.
                    servers = GlobalStuff.mBalancer.FindServerList(locid, false, true); // Preferme
                    if (servers.Count > 0)
                    {
                        foreach (WebConnectionParameters server in servers)
                        {
                            myTmp = GetVersionsInfo(DOCID, server);
                            if (myTmp != null)
                            {
                                bSuccess = true; break;
                            }
                        }
                    }
                }
                // Then look at other locations
                if (!bSuccess)
                {
                    // Third, the balancer is asked again with the two flags swapped, and those
                    // servers are tried the same way.
                    servers = GlobalStuff.mBalancer.FindServerList(locid, true, false); // preferothers
                    if (servers.Count > 0)
                    {
                        foreach (WebConnectionParameters server in servers)
                        {
                            myTmp = GetVersionsInfo(DOCID, server);
                            if (myTmp != null)
                            {
                                bSuccess = true; break;
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Some errors in function: " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "SOAP.GetVersionsInfoBalanced");
            }
            return myTmp;
        }
        /// <summary>
        /// Returns null on every kind of failure, which the balanced caller treats as a signal to
        /// try the next server.
        /// </summary>
        private static List<versionInfo> GetVersionsInfo(string DOCID, WebConnectionParameters server)
        {
            string strResult = null;
            try
            {
                string sURL = server.Protocol + "://" + server.ServerName + "/exchangePAMWS/exchangePAMWS.asmx";
                using (TelveZa.PAM4ExchangeService.exchangePAMService exS = new TelveZa.PAM4ExchangeService.exchangePAMService())
                {
                    exS.Url = sURL;
                    if (GlobalStuff.creds != null)
                    {
                        if (GlobalStuff.creds.GetCredential(new Uri(sURL), "NTLM") == null)
                            GlobalStuff.creds.Add(new Uri(sURL), "NTLM", GlobalStuff.netCreds);
                    }
                    else
                    {
                        GlobalStuff.netCreds = GlobalStuff.DefaultNetCreds;
                        GlobalStuff.creds = new System.Net.CredentialCache();
                        GlobalStuff.creds.Add(new Uri(sURL), "NTLM", GlobalStuff.netCreds);
                    }
                    exS.Credentials = GlobalStuff.creds;
                    exS.Proxy = WebRequest.DefaultWebProxy; exS.Proxy.Credentials = GlobalStuff.creds;
                    exS.PreAuthenticate = true;
                    strResult = exS.GetVersionsInfo(DOCID); 
                }
                XmlDocument myDoc = new XmlDocument();
                myDoc.XmlResolver = null;
                myDoc.LoadXml(strResult);
                // Looks for the GetVersionsInfoResult element anywhere in the reply.
                XmlNode Result = myDoc.SelectSingleNode("//" + soapGetVersionsInfo + "Result");
                if (Result == null)
                {
                    Logging.DebugMessage("no result node, look for faultstring", Logging.MsgTypes.msgDebug, "SOAP.GetVersionsInfo");
                    Result = myDoc.SelectSingleNode("//faultstring");
                    // A faultstring node makes the call count as failed.
                    if (Result != null)
                    {
                        Logging.DebugMessage("no result node, nor faultstring node was found", Logging.MsgTypes.msgError, "SOAP.GetVersionsInfo");
                        return null;
                    }
                    Logging.DebugMessage("result or faultstring was found", Logging.MsgTypes.msgDebug, "SOAP.GetVersionsInfo");
                    // Could be an error
                    Result = myDoc.SelectSingleNode("//ERROR");
                    // An ERROR element in the reply also counts as failure; the whole reply is
                    // logged.
                    if (Result != null)
                    {// an Error was returned
                        Logging.DebugMessage("The following error was returned from the server >> " + strResult, Logging.MsgTypes.msgError, "SOAP.GetVersionsInfo");
                        return null;
                    }
                    // Version data is read only from a RESULT element.
                    Result = myDoc.SelectSingleNode("//RESULT");
                    if (Result != null)
                    {// extract results
                        return ExtractVersionsInfo(Result);
                    }
                    else
                    {
                        Logging.DebugMessage("GetVersionsInfo >> Unknown result from version info >> " + strResult, 
                                            Logging.MsgTypes.msgError, "SOAP.GetVersionsInfo");

                    }
                }
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Error = " + ex.Message + ", Result = " + strResult, Logging.MsgTypes.msgError, "SOAP.GetVersionsInfo");
            }
            // Reached after any exception and after every branch that does not return a list.
            return null;
        } // GetVersionsInfo
        /// <summary>
        /// Extract the versions info from the given nodelist
        /// </summary>
        /// <param name="Node"></param>
        /// <returns></returns>
        private static List<versionInfo> ExtractVersionsInfo(XmlNode Node)
        {
            try
            {
                Logging.DebugMessage("Extracting version info", Logging.MsgTypes.msgDebug, "SOAP.ExtractVersionsInfo");
                List<versionInfo> vInfo = new List<versionInfo>();
                // COUNT is only logged; the list is built from the VERSIONINFO children. A missing
                // COUNT throws, so the whole result becomes null.
                int iCnt = System.Convert.ToInt32(Node.SelectSingleNode("COUNT").InnerText);
                Logging.DebugMessage("Version count A = " + iCnt, Logging.MsgTypes.msgDebug, "SOAP.ExtractVersionsInfo");

                XmlNodeList nList = Node.SelectNodes("VERSIONINFO");
                Logging.DebugMessage("Version count B = " + nList.Count, Logging.MsgTypes.msgDebug, "SOAP.ExtractVersionsInfo");
                // Each VERSIONINFO node must have every child read below; a missing one makes
                // SelectSingleNode return null, the access throws, and the catch returns null for
                // the whole list.
                foreach (XmlNode node in nList)
                {
                    versionInfo aVersion = new versionInfo();
                    aVersion.PamID = node.SelectSingleNode("PAMID").InnerText;
                    aVersion.From = node.SelectSingleNode("FROM").InnerText;
                    aVersion.Subject = node.SelectSingleNode("SUBJECT").InnerText;
                    aVersion.Size = System.Convert.ToInt64(node.SelectSingleNode("SIZE").InnerText);
                    aVersion.Created = Misc.StringToDate(node.SelectSingleNode("CREATIONDATE").InnerText);
                    aVersion.MessageClass = node.SelectSingleNode("MESSAGECLASS").InnerText;
                    aVersion.Version = System.Convert.ToInt32(node.SelectSingleNode("VERSION").InnerText);
                    // Only the received time is converted to local time; the creation date is kept
                    // as Misc.StringToDate returns it.
                    aVersion.Received = TimeZone.CurrentTimeZone.ToLocalTime(Misc.StringToDate(node.SelectSingleNode("RECEIVED").InnerText));

                    vInfo.Add(aVersion);
                }
                // Done!
                Logging.DebugMessage("was a success", Logging.MsgTypes.msgDebug, "SOAP.ExtractVersionsInfo");
                // An empty list is returned as null, so a document with no versions looks the same
                // to callers as a failed call.
                if (vInfo.Count > 0)
                    return vInfo;
                else return null;
                
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Error = " + ex.Message, Logging.MsgTypes.msgError, "SOAP.ExtractVersionsInfo");
            }
            return null;
        } // ExtractVersionsInfo
    }
}
