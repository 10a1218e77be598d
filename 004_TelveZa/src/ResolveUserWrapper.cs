/*
 * Asks a web service for mailboxes matching account, display name, email or common name and turns
 * its XML string reply into mailboxInfo objects. ResolveUser builds the service URL, makes sure
 * the shared GlobalStuff.creds cache holds NTLM credentials for it, sends the request and passes a
 * reply containing RESULT to ExtractMailboxInfo. Failures are logged and give null; a WebException
 * instead opens the authentication dialog and may retry the whole call.
 */
using System;
using System.Net;
using System.Xml;
using System.Collections.Generic;
using TelveZa.Forms;

namespace TelveZa
{
    /// <summary>
    /// ResolveUserWrapper Class for calling web service methods
    /// </summary>
    public class ResolveUserWrapper
    {
        /// <summary>
        /// This function calls the web service to resolve/find users on the exchange server
        /// </summary>
        /// <param name="resolveInput">A resolveInfo object that specifies the attributes that we want to use to search with</param>
        /// <param name="myServer">The server that we want to connect to</param>
        /// <param name="errorText">Out parameter that contains the error message</param>
        /// <returns>A list of mailbox objects that are resolved on the exchange server with the given attributes in resolveInfo object</returns>
        public List <mailboxInfo> ResolveUser(resolveInfo resolveInput, WebConnectionParameters myServer, ref string errorText, int locationID, out bool cancelled)
        {
            string webresult = "";
            string url = "";
            // errorText is written only when the reply lacks a RESULT element; cancelled changes
            // only through the authentication dialog.
            cancelled = false;
            try
            {
                // A missing server or empty server name returns null without touching errorText or
                // the network.
                if (myServer == null)
                {
                    Logging.DebugMessage("Invalid server specified", Logging.MsgTypes.msgError, "ResolveUserWrapper.ResolveUser");
                    return null;
                }

                if (string.IsNullOrEmpty(myServer.ServerName))
                {
					Logging.DebugMessage("Invalid server specified", Logging.MsgTypes.msgError, "ResolveUserWrapper.ResolveUser");
					return null;
				}


				url = myServer.Protocol + "://" + myServer.ServerName + "/exchangePAMWS/exchangePAMWS.asmx";

				Logging.DebugMessage("URL= " + url, Logging.MsgTypes.msgDebug, "ResolveUserWrapper.ResolveUser");

                using (PAM4ExchangeService.exchangePAMService myService = new PAM4ExchangeService.exchangePAMService())
                {
                    myService.Url = url;

                    // The cache lives in GlobalStuff across calls: an existing one gets an NTLM
                    // entry for this URL only if it has none, while the first call creates it from
                    // DefaultNetCreds, so later URLs reuse GlobalStuff.netCreds.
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
                    myService.Credentials = GlobalStuff.creds;
                    myService.Proxy = WebRequest.DefaultWebProxy;
                    myService.Proxy.Credentials = GlobalStuff.creds;


                    myService.PreAuthenticate = true;

                    PAM4ExchangeService.ResolveUserInfo myResolveUserInfo = new PAM4ExchangeService.ResolveUserInfo();

                    // A null resolveInput throws here and ends in the generic catch, returning
                    // null.
                    myResolveUserInfo.PR_ACCOUNT = resolveInput.AccountName;
                    myResolveUserInfo.PR_DISPLAY_NAME = resolveInput.DisplayName;
                    myResolveUserInfo.PR_EMAIL = resolveInput.EmailAddress;
                    myResolveUserInfo.PR_MHS_COMMON_NAME = resolveInput.CommonName;

                    webresult = myService.ResolveUser(myResolveUserInfo);
                }

                Logging.DebugMessage("The request was sent", Logging.MsgTypes.msgDebug, "ResolveUserWrapper.ResolveUser");

                XmlDocument xmldoc = new XmlDocument();
                // Without an XmlResolver the parser does not fetch external resources named in the
                // reply.
                xmldoc.XmlResolver = null;

                xmldoc.LoadXml(webresult);

                // The // XPath finds RESULT at any depth; without it, an ERROR element puts the
                // whole raw reply into errorText, and no ERROR puts a fixed text there; both
                // return null.
                XmlNode resultNode = xmldoc.SelectSingleNode("//RESULT");
                if (resultNode == null)
                {
                    resultNode = xmldoc.SelectSingleNode("//ERROR");
                    if (resultNode == null)
                    {
                        Logging.DebugMessage("no result node, nor faultstring node was found", Logging.MsgTypes.msgError, "ResolveUserWrapper.ResolveUser");
                        errorText = "No response from server";
                    }
                    else
                    {
                        Logging.DebugMessage("The following error was returned from the server >> " + webresult, Logging.MsgTypes.msgError,
                            "ResolveUserWrapper.ResolveUser");
                        errorText = webresult;
                    }
                    return null;
                }
                else
                {
                    Logging.DebugMessage("return value = " + webresult + " -> return str = " + webresult,
                        Logging.MsgTypes.msgDebug, "ResolveUserWrapper.ResolveUser");

                    xmldoc = null;

                    return ExtractMailboxInfo(webresult, locationID);
                }
            }
            catch (WebException ex)
            {
                GlobalStuff.mConnectionErrorStackTrace = Logging.FormatError(ex);
                Logging.DebugMessage("Failed to connect to the server. Error = " + Logging.FormatError(ex), Logging.MsgTypes.msgError,
                    "ResolveUserWrapper.ResolveUser");

                // The notice is hidden so it does not cover the dialog; a true result recurses
                // with the same arguments, so each further WebException asks again, and the notice
                // is shown again only when the dialog returns false.
                if (GlobalStuff.fInfo != null) GlobalStuff.fInfo.Visible = false;
                if (Connect.ShowAuthenticationDialog(url, ex, out cancelled))
                {
                    return ResolveUser(resolveInput, myServer, ref errorText, locationID, out cancelled);
                }
                else
                {
                    if (GlobalStuff.fInfo != null) GlobalStuff.fInfo.Visible = true;
                }


                return null;
            }
            catch (Exception ex)
            {
                // Also catches XML parse errors and bad entries thrown from ExtractMailboxInfo,
                // storing the formatted error in GlobalStuff.
                GlobalStuff.mConnectionErrorStackTrace = Logging.FormatError(ex);
                Logging.DebugMessage("Error = " + ex.ToString(), Logging.MsgTypes.msgError, "ResolveUserWrapper.ResolveUser");
                return null;
            }
        }

        /// <summary>
        /// Builds one mailboxInfo per MAILBOXINFO element at any depth; a reply with none gives an
        /// empty list, not null.
        /// </summary>
        private List<mailboxInfo> ExtractMailboxInfo(string xml, int locationID)
        {
            List<mailboxInfo> lst = new List<mailboxInfo>();

            XmlDocument xmldoc = new XmlDocument();
            xmldoc.XmlResolver = null;
            mailboxInfo newitem;

            xmldoc.LoadXml(xml);
            XmlNodeList xmlnl = xmldoc.SelectNodes("//MAILBOXINFO");
            foreach (XmlNode xnl in xmlnl)
            {
                newitem = new mailboxInfo();
                // These six elements are required: a missing one makes the indexer return null and
                // throws, as does a non-numeric MBXID, so one bad entry makes ResolveUser return
                // null.
                newitem.MBXID = Convert.ToInt32(xnl["MBXID"].InnerText);
                newitem.RDN = xnl["RDN"].InnerText;
                newitem.DisplayName = xnl["DISPLAYNAME"].InnerText;
                newitem.Alias = xnl["ALIAS"].InnerText;
                newitem.EmailAddress = xnl["EMAILADDRESS"].InnerText;
                newitem.ExchangeServer = xnl["EXCHANGESERVER"].InnerText;
                // LOCATIONID is optional; an entry without it and locationID 3 gets LocationID 3.
                XmlElement el = xnl["LOCATIONID"];
                if (el != null)
                {
                    newitem.LocationID = Convert.ToInt32(el.InnerText);
                }
                else
                {
                    newitem.LocationID = locationID;
                }
                lst.Add(newitem);
            }
            return lst;
        }
    }
}
