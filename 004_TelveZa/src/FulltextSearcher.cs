/*
 * Runs a mail search for one mailbox and returns a list of searchResultInfo items, with a text
 * message for the caller when something fails. UnifiedSearch uses the shared settings in
 * GlobalStuff to choose between an Exalead HTTP query and the archive web service.
 * GetSearchResultsBalanced tries the cached connected server first, then the retrieve servers and
 * then the archive servers of the location, and stops at the first server that returns a non-null
 * list. Each web service attempt calls either FulltextSearch or AWFulltextSearch and turns the XML
 * reply into result items. The Exalead path reads pages of XML hits and decodes document/site id
 * pairs into a '|'-separated list. That list then goes back through GetSearchResultsBalanced as
 * the query, with the old fulltext method forced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Windows.Forms;
using TelveZa.PAM4ExchangeService;
using System.IO;
using System.Net;
using TelveZa.Cryptography;
using System.Threading;
using Nornenia.UI;

namespace TelveZa
{
    /// <summary>
    /// Runs fulltext searches against the archive web service or an Exalead index
    /// </summary>
    class FulltextSearcher
    {
        /// <summary>
        /// Runs unified search using XmlHttpRequest with Exalead or old fulltext method
        /// </summary>
        /// <param name="query">search text e.g. "test"</param>
        /// <param name="MBXID">search for this mbx</param>
        /// <param name="resCount">max number of search results to return</param>
        /// <param name="locid">location id</param>
        /// <param name="resultText">Search result text, mainly for output errors</param>
        /// <returns>list of search results</returns>
        public List<searchResultInfo> UnifiedSearch(int MBXID, string query, string AdditionalSearchParams, long resCount, int locid, ref string resultText)
        {
            // Without loaded server settings, SearchType can't be read, so the standard balanced
            // search runs and Exalead is never chosen; the later branch reads settings only after
            // this null check.
            if (GlobalStuff.mAllServerSettings == null)
                return GetSearchResultsBalanced(MBXID, query, AdditionalSearchParams, resCount, locid, out resultText, false);
            
            //Exalead search type
            if (GlobalStuff.mAllServerSettings.SearchType == 1 && (!GlobalStuff.IsServerVersionHigher43))
                return RunExaSearch(GlobalStuff.mAllServerSettings.ExaleadSearchType, GlobalStuff.mAllServerSettings.ExaleadSearchURL, query, ref resultText);

            //standard search type
            return GetSearchResultsBalanced(MBXID, query, AdditionalSearchParams, resCount, locid, out resultText, false);
        }

        /// <summary>
        /// Gets search results from one server of possible many server
        /// </summary>
        /// <param name="query"></param>
        /// <param name="resultText"></param>
        /// <param name="useOldFullTextMethod">true to use the old fulltext method</param>
        /// <returns></returns>
        List<searchResultInfo> GetSearchResultsBalanced(int MBXID, string query, string AdditionalSearchParams, long resCount, int locid, out string resultText, bool useOldFullTextMethod)
        {
            // Receives the resultText of whichever server was asked last; it stays "" when no
            // server is OK, so the caller then gets null with an empty message.
            string searchText = "";
            List<WebConnectionParameters> servers;
            bool isOK = false;
            // Stays null unless some server returns a list; only null counts as failure, so an
            // empty list from a server still ends the search.
            List<searchResultInfo> results = null;

            //first try to connect to cached server
            if (locid == GlobalStuff.mDefaultLocationID && GlobalStuff.mBalancer.IsServerOK(GlobalStuff.mConnectedServer))
            {
                // Selects the web service method. The old FulltextSearch is used when the caller
                // forces it (only the Exalead path does) or when the server version is not above
                // 4.3 and SearchType is 0; in every other case AWFulltextSearch is used. The same
                // test is repeated for the retrieve and archive loops.
                if (useOldFullTextMethod || (!GlobalStuff.IsServerVersionHigher43 && GlobalStuff.mAllServerSettings != null && GlobalStuff.mAllServerSettings.SearchType == 0))
                    results = GetSearchResultsFromFullText(MBXID, query, resCount, GlobalStuff.mConnectedServer, out searchText);
                else
                    results = GetSearchResultsFromAwFullText(MBXID, query, AdditionalSearchParams, resCount, GlobalStuff.mConnectedServer, out searchText);
                // Success on the cached server skips both server lists entirely.
                if (results != null) isOK = true;
            }
            // Reached when the location differs from the default, the cached server is not OK, or
            // the cached server returned null.
            if (!isOK)
            {
                //look for retrieve servers
                servers = GlobalStuff.mBalancer.FindServerList(locid, false, true);

                // An empty list from FindServerList is only logged, and the method then goes on to
                // the archive servers.
                if (servers.Count > 0)
                {
                    foreach (WebConnectionParameters server in servers)
                    {
                        // Servers the balancer reports as not OK are skipped without a request, so
                        // they leave searchText unchanged.
                        if (GlobalStuff.mBalancer.IsServerOK(server))
                        {
                            // Same method choice as for the cached server, applied to each
                            // candidate in turn.
                            if (useOldFullTextMethod || (!GlobalStuff.IsServerVersionHigher43 && GlobalStuff.mAllServerSettings != null && GlobalStuff.mAllServerSettings.SearchType == 0))
                                results = GetSearchResultsFromFullText(MBXID, query, resCount, server, out searchText);
                            else
                                results = GetSearchResultsFromAwFullText(MBXID, query, AdditionalSearchParams, resCount, server, out searchText);
                            if (results != null)
                            {
                                // The first non-null list wins, and later servers in the list are
                                // not asked.
                                isOK = true;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    Logging.DebugMessage("No Retrieve server was defined", Logging.MsgTypes.msgDebug, "FulltextSearcher.GetSearchResultsBalanced");
                }
            }
            // Archive servers are tried only after the cached server and every retrieve server
            // have given null.
            if (!isOK)
            {
                //look for archive servers
                servers = GlobalStuff.mBalancer.FindServerList(locid, true, false);
                if (servers.Count > 0)
                {
                    foreach (WebConnectionParameters server in servers)
                    {
                        if (GlobalStuff.mBalancer.IsServerOK(server))
                        {
                            // Same method choice again, so one search uses the same method on
                            // every server it tries.
                            if (useOldFullTextMethod || (!GlobalStuff.IsServerVersionHigher43 && GlobalStuff.mAllServerSettings != null && GlobalStuff.mAllServerSettings.SearchType == 0))
                                results = GetSearchResultsFromFullText(MBXID, query, resCount, server, out searchText);
                            else
                                results = GetSearchResultsFromAwFullText(MBXID, query, AdditionalSearchParams, resCount, server, out searchText);
                            if (results != null)
                            {
                                isOK = true;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    Logging.DebugMessage("No Archive server was defined", Logging.MsgTypes.msgDebug, "FulltextSearcher.GetSearchResultsBalanced");
                }
            }
            // On success the parsers set their text to "", so a non-empty resultText here comes
            // from a failed last attempt.
            resultText = searchText;
            return results;
        }

        /// <summary>
        /// Gets search results from DB using standard fulltext method
        /// </summary>
        /// <param name="query">keyword - e.g. "test" "Killer Whale"</param>
        /// <param name="resultText">Output for error messages</param>
        /// <returns>List of search results of null on error</returns>
        List<searchResultInfo> GetSearchResultsFromFullText(int MBXID, string query, long resCount, WebConnectionParameters myServerName, out string resultText)
        {
            // Declared outside the try so the catch can log the raw reply that failed to parse.
            string result = string.Empty;

            try
            {
                // A null or nameless server gives an error text and null without any request, and
                // the balanced search then moves on to the next server.
                if (myServerName == null)
                {
                    Logging.DebugMessage("ERROR: Unknown server", Logging.MsgTypes.msgError, "FulltextSearcher.GetSearchResults");
                    resultText = "ERROR: Unknown server";
                    return null;
                }
                if (string.IsNullOrEmpty(myServerName.ServerName))
                {
                    Logging.DebugMessage("ERROR: Unknown server", Logging.MsgTypes.msgError, "FulltextSearcher.GetSearchResults");
                    resultText = "ERROR: Unknown server";
                    return null;
                }
                string url = myServerName.Protocol + "://" + myServerName.ServerName + "/exchangePAMWS/exchangePAMWS.asmx";
                Logging.DebugMessage("url = " + url, Logging.MsgTypes.msgDebug, "FulltextSearcher.GetSearchResults");
                using (exchangePAMService Service = new exchangePAMService())
                {
                    // The timeout comes from the global setting, so every server in a balanced
                    // search waits the same time.
                    Service.Timeout = GlobalStuff.mFullTextSearchTimeout;
                    Service.Url = url;
                    // GlobalStuff.creds is shared by all searches. An NTLM entry is added for this
                    // URL only when none exists, because CredentialCache.Add throws when the same
                    // URI prefix and auth type are added twice.
                    if (GlobalStuff.creds != null)
                    {
                        if (GlobalStuff.creds.GetCredential(new Uri(url), "NTLM") == null)
                            GlobalStuff.creds.Add(new Uri(url), "NTLM", GlobalStuff.netCreds);
                    }
                    else
                    {
                        // First use in the process: netCreds is set to the default credentials and
                        // the cache is created, so later calls for other URLs reuse these same
                        // credentials.
                        GlobalStuff.netCreds = GlobalStuff.DefaultNetCreds;
                        GlobalStuff.creds = new CredentialCache();
                        GlobalStuff.creds.Add(new Uri(url), "NTLM", GlobalStuff.netCreds);
                    }
                    Service.Credentials = GlobalStuff.creds;
                    // The proxy gets the same credential cache as the service.
                    Service.Proxy = WebRequest.DefaultWebProxy;
                    Service.Proxy.Credentials = GlobalStuff.creds;
                    // With PreAuthenticate, credentials are sent with later requests to the same
                    // URI after the first authentication.
                    Service.PreAuthenticate = true;

                    //Needing params for search operation with fulltext search

                    FulltextSearchInfo searchInfo = new FulltextSearchInfo();
                    // The search is limited to this one mailbox id.
                    searchInfo.MBXID = MBXID;
                    searchInfo.Query = query;
                    // An unchecked cast: resCount values outside the int range wrap around. The
                    // Exalead path passes -1, which reaches the service unchanged.
                    searchInfo.ResultCount = (int)resCount;                    

                    // The names requested here match the ResultField names that the switch below
                    // maps, compared without regard to case; all 14 slots are filled.
                    searchInfo.Fields = new Field[14];
                    Field CurField = new Field();

                    searchInfo.Fields[0] = new Field();
                    searchInfo.Fields[0].Value = "MessageFrom";

                    searchInfo.Fields[1] = new Field();
                    searchInfo.Fields[1].Value = "Subject";

                    searchInfo.Fields[2] = new Field();
                    searchInfo.Fields[2].Value = searchInfo.Fields[2].Value = "Rank";

                    searchInfo.Fields[3] = new Field();
                    searchInfo.Fields[3].Value = searchInfo.Fields[3].Value = "MessageSize";

                    searchInfo.Fields[4] = new Field();
                    searchInfo.Fields[4].Value = searchInfo.Fields[4].Value = "DocVersion";

                    searchInfo.Fields[5] = new Field();
                    searchInfo.Fields[5].Value = searchInfo.Fields[5].Value = "CreationDate";

                    searchInfo.Fields[6] = new Field();
                    searchInfo.Fields[6].Value = searchInfo.Fields[6].Value = "MessageClass";

                    searchInfo.Fields[7] = new Field();
                    searchInfo.Fields[7].Value = searchInfo.Fields[7].Value = "DOCSEQID";

                    searchInfo.Fields[8] = new Field();
                    searchInfo.Fields[8].Value = searchInfo.Fields[8].Value = "TABLEID";

                    searchInfo.Fields[9] = new Field();
                    searchInfo.Fields[9].Value = searchInfo.Fields[9].Value = "Received";

                    searchInfo.Fields[10] = new Field();
                    searchInfo.Fields[10].Value = searchInfo.Fields[10].Value = "PARENTFOLDER";

                    searchInfo.Fields[11] = new Field();
                    searchInfo.Fields[11].Value = searchInfo.Fields[11].Value = "DOCGUID";

                    searchInfo.Fields[12] = new Field();
                    searchInfo.Fields[12].Value = searchInfo.Fields[12].Value = "MBXID";

                    searchInfo.Fields[13] = new Field();
                    searchInfo.Fields[13].Value = searchInfo.Fields[13].Value = "AttachmentName";

                    Logging.DebugMessage("Query: " + searchInfo.Query, Logging.MsgTypes.msgInformation, "FulltextSearcher.GetSearchResults");
                    // Returns the reply as an XML string. Exceptions from the call go to the outer
                    // catch, which shows a message box.
                    result = Service.FulltextSearch(searchInfo);
                    Logging.DebugMessage("Search Result: " + result, Logging.MsgTypes.msgInformation, "FulltextSearcher.GetSearchResults");                    
                }
                // An empty reply gives null with an empty text, so the balanced search tries the
                // next server.
                if (string.IsNullOrEmpty(result))
                {
                    resultText = "";
                    return null;
                }
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(result);
                // The XPath finds a Results element anywhere in the reply; element names in XPath
                // are case-sensitive.
                XmlNode resultNode = xmlDoc.SelectSingleNode("//Results");
                if(resultNode == null)
                {
                    Logging.DebugMessage("No result node, look for faultstring", Logging.MsgTypes.msgDebug, "FulltextSearcher.GetSearchResults");
                    // With no Results element, the reply is checked for a result element carrying
                    // the server's error. Both branches return null, so failover continues.
                    resultNode = xmlDoc.SelectSingleNode("//result");
                    if(resultNode == null)
                    {
                        Logging.DebugMessage("No result node, nor faultstring node was found", Logging.MsgTypes.msgError, "FulltextSearcher.GetSearchResults");
                        resultText = "Result: " + result;
                        return null;
                    }
                    else
                    {
                        Logging.DebugMessage("Result or faultstring was found", Logging.MsgTypes.msgDebug, "FulltextSearcher.GetSearchResults");
                        // The error attribute text is preferred; otherwise the whole element's XML
                        // becomes the message.
                        if (resultNode.Attributes["error"] != null)
                            resultText = resultNode.Attributes["error"].InnerText;
                        else
                            resultText = "Result: " + resultNode.OuterXml;
                        return null;
                    }
                }

                // One item is added per ResultFields element, so an empty Results element yields
                // an empty list, which still counts as success.
                List<searchResultInfo> mSearchResultList = new List<searchResultInfo>();

                // The path starts with "//", so it matches every ResultFields element in the
                // document, not only those under resultNode.
                XmlNodeList resultRow = resultNode.SelectNodes("//ResultFields");

                // Declared outside the row loop, so it holds the last DOCSEQID value seen so far.
                string cDocSeqId = "";

                if (resultRow == null)
                {
                    Logging.DebugMessage("Failed to locate ResultRow elements", Logging.MsgTypes.msgDebug, "FulltextSearcher.ExtractSearchResults");
                }
                // Each ResultFields element becomes one searchResultInfo.
                foreach (XmlNode searchResultNode in resultRow)
                {
                    //each mail will be a item in this list.
                    searchResultInfo resultItem = new searchResultInfo();

                    //This holds a list of different mail properties (ex: "Message_From", "Returned Path",...)
                    XmlNodeList FieldInfoElements = searchResultNode.SelectNodes("ResultField");

                    //Mail properties analyze
                    foreach (XmlNode FieldNode in FieldInfoElements)
                    {
                        // A Name child is required and a missing one throws into the catch; a
                        // missing Value child leaves the value "".
                        string CurreField = FieldNode.SelectSingleNode("Name").InnerText;
                        string cValue = "";
                        if (FieldNode.SelectSingleNode("Value") != null)
                            cValue = FieldNode.SelectSingleNode("Value").InnerText;

                        // Fields with an empty name are skipped, and unknown names fall through
                        // the switch with no effect.
                        if (CurreField != string.Empty)
                        {
                            switch (CurreField.ToUpperInvariant())
                            {
                                case "MESSAGEFROM":
                                    resultItem.From = cValue;
                                    break;
                                case "SUBJECT":
                                    resultItem.Subject = cValue;
                                    break;
                                case "RANK":
                                    // The fraction is cut off before parsing: "87.6" becomes "87"
                                    // and then 87. Text that can't be parsed leaves cRank at 0, so
                                    // Rank is 0.
                                    if (cValue.Contains("."))
                                        cValue = cValue.Remove(cValue.IndexOf("."));
                                    double cRank; double.TryParse(cValue, out cRank);
                                    resultItem.Rank = (long)Math.Round(cRank);
                                    break;
                                case "MESSAGESIZE":
                                    // Convert.ToInt64 throws on empty or non-numeric text, and
                                    // that sends the whole reply into the catch, so one bad field
                                    // fails the whole search on this server.
                                    resultItem.Size = Convert.ToInt64(cValue);
                                    break;
                                case "DOCVERSION":
                                    resultItem.Version = Convert.ToInt32(cValue);
                                    break;
                                case "CREATIONDATE":
                                    // The date text is converted by Misc.StringToDate; its format
                                    // rules live there.
                                    resultItem.Created = Misc.StringToDate(cValue);
                                    break;
                                case "MESSAGECLASS":
                                    resultItem.MessageClass = cValue;
                                    break;
                                case "DOCSEQID":
                                    // DOCSEQID is not stored on the item; it is only the fallback
                                    // identifier used after the field loop.
                                    cDocSeqId = cValue;
                                    break;
                                case "TABLEID":
                                    // Same rule as MessageSize: a non-numeric value throws and
                                    // fails the whole parse.
                                    resultItem.TableID = Convert.ToInt32(cValue);
                                    break;
                                case "RECEIVED":
                                    resultItem.Received = Misc.StringToDate(cValue);
                                    break;
                                case "PARENTFOLDER":
                                    resultItem.ParentFolder = cValue;
                                    break;
                                case "DOCGUID":
                                    resultItem.PamID = cValue;
                                    break;
                                case "MBXID":
                                    resultItem.OwnerMBXID = Convert.ToInt32(cValue);
                                    break;
                                case "ATTACHMENTNAME":
                                    resultItem.AttachmentName = cValue;
                                    break;
                            }
                        }
                    }
                    // PamID comes from DOCGUID; only when that is missing or empty does the
                    // DOCSEQID value fill it, e.g. DOCGUID "" and DOCSEQID "4711" give PamID
                    // "4711".
                    if (string.IsNullOrEmpty(resultItem.PamID))
                        resultItem.PamID = cDocSeqId;
                    mSearchResultList.Add(resultItem);
                }
                Logging.DebugMessage("Finished. Number of records = " + mSearchResultList.Count, Logging.MsgTypes.msgDebug, "FulltextSearcher.GetSearchResults");
                // Clearing the text marks success for GetSearchResultsBalanced, which passes it on
                // unchanged.
                resultText = "";
                return mSearchResultList;
            }
            catch (Exception ex)
            {
                // Any failure, whether the service call, XML loading or number conversion, is
                // logged with the raw reply and shown to the user in a message box. The null
                // return then lets the balanced search try another server, which can show another
                // box.
                Logging.DebugMessage("Exception: " + Logging.FormatError(ex) + ", Result = " + result,
                    Logging.MsgTypes.msgError, "FulltextSearcher.GetSearchResults");
                PamMsgBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK, MessageBoxIcon.Error);
                resultText = "";
                return null;
            }
        }

        /// <summary>
        /// Gets search results from the DB. This uses PAM 4.2 and higher fulltext search method.
        /// </summary>
        /// <param name="query">Keyword - e.g. "test" "Killer Whale"</param>
        /// <param name="AdditionalSearchParams">Additional search params - such as DOCGUID:"{B2C00EBD-EF6D-42D1-BC05-0D0FA3623AD3}"</param>
        /// <param name="resCount">Number of search results returned</param>
        /// <param name="resultText">Output in case of error or search info</param>
        /// <returns>List of search results if success, otherwise null</returns>
        List<searchResultInfo> GetSearchResultsFromAwFullText(int MBXID, string query, string AdditionalSearchParams, long resCount, WebConnectionParameters myServerName, out string resultText)
        {
            // Kept outside the try so the catch can log the raw reply.
            string result = string.Empty;
            // Reassigned for each item node.
            searchResultInfo resultItem = null;

            try
            {
                // Same server checks as the old method: a missing server or server name gives an
                // error text and null without a request.
                if (myServerName == null)
                {
                    Logging.DebugMessage("ERROR: Unknown server", Logging.MsgTypes.msgError, "FulltextSearcher.GetSearchResults");
                    resultText = "ERROR: Unknown server";
                    return null;
                }
                if (string.IsNullOrEmpty(myServerName.ServerName))
                {
                    Logging.DebugMessage("ERROR: Unknown server", Logging.MsgTypes.msgError, "FulltextSearcher.GetSearchResults");
                    resultText = "ERROR: Unknown server";
                    return null;
                }
                // Same endpoint as the old method; only the service operation called differs.
                string url = myServerName.Protocol + "://" + myServerName.ServerName + "/exchangePAMWS/exchangePAMWS.asmx";
                Logging.DebugMessage("url = " + url, Logging.MsgTypes.msgDebug, "FulltextSearcher.GetSearchResults");
                using (exchangePAMService Service = new exchangePAMService())
                {
                    Service.Timeout = GlobalStuff.mFullTextSearchTimeout;
                    Service.Url = url;
                    // Same shared NTLM credential cache handling as the old method: one entry per
                    // URL, created on first use.
                    if (GlobalStuff.creds != null)
                    {
                        if (GlobalStuff.creds.GetCredential(new Uri(url), "NTLM") == null)
                            GlobalStuff.creds.Add(new Uri(url), "NTLM", GlobalStuff.netCreds);
                    }
                    else
                    {
                        GlobalStuff.netCreds = GlobalStuff.DefaultNetCreds;
                        GlobalStuff.creds = new CredentialCache();
                        GlobalStuff.creds.Add(new Uri(url), "NTLM", GlobalStuff.netCreds);
                    }
                    Service.Credentials = GlobalStuff.creds;
                    Service.Proxy = WebRequest.DefaultWebProxy;
                    Service.Proxy.Credentials = GlobalStuff.creds;
                    Service.PreAuthenticate = true;

                    //Needing params for search operation with AW fulltext search

                    FulltextSearchInfoEx searchInfo = new FulltextSearchInfoEx();
                    // Sent as empty arrays, so no additional mailboxes or extra parameters are
                    // passed and only MBXID is searched.
                    searchInfo.AdditionalMBXIDs = new MailboxToSearch[0];
                    searchInfo.ExtraParams = new ExtraParam[0];
                    searchInfo.MBXID = MBXID;
                    searchInfo.Query = query;
                    // Unchecked cast: resCount values outside the int range wrap around.
                    searchInfo.ResultCount = (int)resCount;
                    // Passed through unchanged; the Exalead path forces the old method, so its ""
                    // never reaches this request.
                    searchInfo.AdditionalSearchParams = AdditionalSearchParams;

                    // The array has 16 slots; the assignments below fill indices 0 to 13.
                    searchInfo.Fields = new Field[16];
                    Field CurField = new Field();

                    searchInfo.Fields[0] = new Field();
                    searchInfo.Fields[0].Value = "MessageFrom";

                    searchInfo.Fields[1] = new Field();
                    searchInfo.Fields[1].Value = "Subject";

                    searchInfo.Fields[2] = new Field();
                    searchInfo.Fields[2].Value = searchInfo.Fields[2].Value = "Rank";

                    searchInfo.Fields[3] = new Field();
                    searchInfo.Fields[3].Value = searchInfo.Fields[3].Value = "MessageSize";

                    searchInfo.Fields[4] = new Field();
                    searchInfo.Fields[4].Value = searchInfo.Fields[4].Value = "DocVersion";

                    searchInfo.Fields[5] = new Field();
                    searchInfo.Fields[5].Value = searchInfo.Fields[5].Value = "CreationDate";

                    searchInfo.Fields[6] = new Field();
                    searchInfo.Fields[6].Value = searchInfo.Fields[6].Value = "MessageClass";

                    searchInfo.Fields[7] = new Field();
                    searchInfo.Fields[7].Value = searchInfo.Fields[7].Value = "DOCSEQID";

                    searchInfo.Fields[8] = new Field();
                    searchInfo.Fields[8].Value = searchInfo.Fields[8].Value = "TABLEID";

                    searchInfo.Fields[9] = new Field();
                    searchInfo.Fields[9].Value = searchInfo.Fields[9].Value = "Received";

                    searchInfo.Fields[10] = new Field();
                    searchInfo.Fields[10].Value = searchInfo.Fields[10].Value = "PARENTFOLDER";

                    searchInfo.Fields[11] = new Field();
                    searchInfo.Fields[11].Value = searchInfo.Fields[11].Value = "DOCGUID";

                    searchInfo.Fields[12] = new Field();
                    searchInfo.Fields[12].Value = searchInfo.Fields[12].Value = "MBXID";

                    searchInfo.Fields[13] = new Field();
                    searchInfo.Fields[13].Value = searchInfo.Fields[13].Value = "AttachmentName";

                    Logging.DebugMessage("Query: " + searchInfo.Query, Logging.MsgTypes.msgInformation, "FulltextSearcher.GetSearchResults");
                    Logging.DebugMessage("AdditionalSearchParams: " + searchInfo.AdditionalSearchParams, Logging.MsgTypes.msgInformation, "FulltextSearcher.GetSearchResults");

                    // A WebException is handled here on its own: it is logged with the URL and
                    // returns null with a connection error text and no message box, so unreachable
                    // servers fail over quietly. Other exceptions reach the outer catch.
                    try
                    {
                        result = Service.AWFulltextSearch(searchInfo);
                    }
                    catch (WebException whexp)
                    {
                        Logging.DebugMessage("Failed to connect to the server! >> Url: " + url + " Exception >> " + Logging.FormatError(whexp),
                            Logging.MsgTypes.msgError, "FulltextSearcher.GetSearchResults");

                        resultText = "ERROR: Failed to connect to the server";
                        return null;
                    }

                    Logging.DebugMessage("Search Result: " + result, Logging.MsgTypes.msgInformation, "FulltextSearcher.GetSearchResults");
                }
                // An empty reply gives null with an empty text, and the next server is tried.
                if (string.IsNullOrEmpty(result))
                {
                    resultText = "";
                    return null;
                }
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(result);
                // Lower-case "results" here, against "Results" in the old method; XPath matching
                // is case-sensitive.
                XmlNode resultNode = xmlDoc.SelectSingleNode("//results");
                if (resultNode == null)
                {
                    Logging.DebugMessage("No result node, look for faultstring", Logging.MsgTypes.msgDebug, "FulltextSearcher.GetSearchResults");
                    // Same error fallback as the old method: a result element's error attribute,
                    // or its XML, becomes the message, and null is returned.
                    resultNode = xmlDoc.SelectSingleNode("//result");
                    if (resultNode == null)
                    {
                        Logging.DebugMessage("No result node, nor faultstring node was found", Logging.MsgTypes.msgError, "FulltextSearcher.GetSearchResults");
                        resultText = "Result: " + result;
                        return null;
                    }
                    else
                    {
                        Logging.DebugMessage("Result or faultstring was found", Logging.MsgTypes.msgDebug, "FulltextSearcher.GetSearchResults");
                        if (resultNode.Attributes["error"] != null)
                            resultText = resultNode.Attributes["error"].InnerText;
                        else
                            resultText = "Result: " + resultNode.OuterXml;
                        return null;
                    }
                }

                List<searchResultInfo> mSearchResultList = new List<searchResultInfo>();
                // Each item element anywhere in the reply is one hit, and its fields are
                // attributes rather than child elements.
                XmlNodeList nodeArray = resultNode.SelectNodes("//item");

                // Holds the last DOCSEQID attribute seen, across all items.
                string cDocSeqId = "";

                if (nodeArray == null)
                {
                    Logging.DebugMessage("Failed to locate ResultRow elements", Logging.MsgTypes.msgDebug, "FulltextSearcher.ExtractSearchResults");
                }
                // Each item node becomes one searchResultInfo.
                foreach (XmlNode searchResultNode in nodeArray)
                {
                    //each mail will be a item in this list.
                    resultItem = new searchResultInfo();

                    //each item node(searchResultItem) has list of attributes (eg: "From" "f","Subject" "FIBO","DocVersion" "0")
                    foreach (XmlAttribute attr in searchResultNode.Attributes)
                    {
                        // Attributes with empty values are skipped, so an empty numeric attribute
                        // never reaches the conversions below.
                        string cValue = attr.Value;
                        if (attr.Value != string.Empty)
                        {
                            // The attribute names differ from the requested field names: FROM,
                            // SIZE, MSGCLASS, RECDATE and FOLDER stand where the old reply used
                            // MessageFrom, MessageSize, MessageClass, Received and ParentFolder.
                            // ENTRYID and ISARCHIVED are read only from this reply.
                            switch (attr.Name.ToUpperInvariant())
                            {
                                case "FROM":
                                    resultItem.From = cValue;
                                    break;
                                case "SUBJECT":
                                    resultItem.Subject = cValue;
                                    break;
                                // Same rank rule as the old method: "12.9" becomes 12, and
                                // unparseable text becomes 0.
                                case "RANK":
                                    if (cValue.Contains("."))
                                        cValue = cValue.Remove(cValue.IndexOf("."));
                                    double cRank; double.TryParse(cValue, out cRank);
                                    resultItem.Rank = (long)Math.Round(cRank);
                                    break;
                                case "SIZE":
                                    // Non-numeric text throws and fails the whole reply through
                                    // the outer catch.
                                    resultItem.Size = Convert.ToInt64(cValue);
                                    break;
                                case "DOCVERSION":
                                    resultItem.Version = Convert.ToInt32(cValue);
                                    break;
                                case "CREATIONDATE":
                                    resultItem.Created = Misc.StringToDate(cValue);
                                    break;
                                case "MSGCLASS":
                                    resultItem.MessageClass = cValue;
                                    break;
                                case "DOCSEQID":
                                    cDocSeqId = cValue;
                                    break;
                                case "TABLEID":
                                    resultItem.TableID = Convert.ToInt32(cValue);
                                    break;
                                case "RECDATE":
                                    resultItem.Received = Misc.StringToDate(cValue);
                                    break;
                                case "FOLDER":
                                    resultItem.ParentFolder = cValue;
                                    break;
                                case "DOCGUID":
                                    resultItem.PamID = cValue;
                                    break;
                                case "MBXID":
                                    resultItem.OwnerMBXID = Convert.ToInt32(cValue);
                                    break;
                                case "ATTACHMENTNAME":
                                    resultItem.AttachmentName = cValue;
                                    break;
                                case "ENTRYID":
                                    resultItem.EntryID = cValue;
                                    break;
                                case "ISARCHIVED":
                                    // True only when the value parses to exactly 1: "1" gives true
                                    // and "0" or "2" give false, while non-numeric text throws.
                                    resultItem.IsArchived = (Convert.ToInt32(cValue) == 1);
                                    break;
                            }
                        }
                    }
                    // Same identifier fallback as the old method: DOCGUID first, otherwise the
                    // latest DOCSEQID.
                    if (string.IsNullOrEmpty(resultItem.PamID))
                        resultItem.PamID = cDocSeqId;
                    mSearchResultList.Add(resultItem);
                }
                Logging.DebugMessage("Finished. Number of records = " + mSearchResultList.Count, Logging.MsgTypes.msgDebug, "FulltextSearcher.GetSearchResults");
                resultText = "";
                return mSearchResultList;
            }
            catch (Exception ex)
            {
                // Non-web failures are logged with the raw reply and shown in a message box, and
                // null lets the balanced search try the next server.
                Logging.DebugMessage("Exception: " + Logging.FormatError(ex) + ", Result = " + result,
                    Logging.MsgTypes.msgError, "FulltextSearcher.GetSearchResults");
                PamMsgBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK, MessageBoxIcon.Error);
                resultText = "";
                return null;
            }
        }

        /// <summary>
        /// Xml Http request to get search results from Exalead
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        List<searchResultInfo> RunExaSearch(long exaType, string exaUri, string query, ref string resultText)
        {
            // Set by the authentication dialog call and read only when that call returns true.
            bool breqAuthentication = false;
            // Holds first the request URL and later the response body, which is then parsed as
            // XML.
            string request = string.Empty;
            // Set by the hit parsers to true when a page has no hits, which ends the paging loop.
            bool fechedAll = false;
            // The result offset sent as _s; the parsers advance it after each page.
            int startDocument = 0;
            // Grows across pages with "docId_siteId|" entries, e.g. "1234_7|1240_7|".
            string idlist = "";
            // Shared with both parsers by ref; paging stops once it reaches 100.
            int searchResultCount = 0;
            string statusText = string.Empty;

            try
            {
                // An empty URI returns null without setting resultText.
                if (string.IsNullOrEmpty(exaUri))
                {
                    Logging.DebugMessage("ERROR: Invalid URI", Logging.MsgTypes.msgError, "FulltextSearcher.RunExaSearch");
                    return null;
                }

                // The lower-case copy is used only for the suffix checks, so the request keeps the
                // original casing.
                var lowerExaUri = exaUri.ToLower();
                // Loops page by page until a page has no hits or 100 ids have been collected.
                while (fechedAll == false && searchResultCount < 100)
                {
                    if (lowerExaUri.EndsWith("/xml?"))
                        request = exaUri + "_q=" + Uri.EscapeDataString(query);
                    else if (lowerExaUri.EndsWith("/xml"))
                        request = exaUri + "?_q=" + Uri.EscapeDataString(query);
                    else if (lowerExaUri.EndsWith("/"))
                        request = exaUri + "_q=" + Uri.EscapeDataString(query);
                    else
                        request = exaUri + "/_q=" + Uri.EscapeDataString(query);

                    // Example: the first page uses "&_s=0", and the next page uses whatever offset
                    // the parser returned.
                    request = request + "&_s=" + startDocument;

                    Logging.DebugMessage("url = " + request, Logging.MsgTypes.msgDebug, "FulltextSearcher.RunExaSearch");

                    HttpWebRequest httpRequest = (HttpWebRequest)HttpWebRequest.Create(request);
                    // A fixed user agent is sent with every Exalead request.
                    httpRequest.UserAgent = "ExaleadConnector/1.0";

                    // When the shared cache exists, an NTLM entry keyed on the base URI (not the
                    // full request URL) is added once and the cache is used. Otherwise the process
                    // default credentials are used, and the shared cache is not created here.
                    if (GlobalStuff.creds != null)
                    {
                        if (GlobalStuff.creds.GetCredential(new Uri(exaUri), "NTLM") == null)
                            GlobalStuff.creds.Add(new Uri(exaUri), "NTLM", GlobalStuff.netCreds);
                        httpRequest.Credentials = GlobalStuff.creds;
                    }
                    else
                    {
                        httpRequest.Credentials = CredentialCache.DefaultCredentials;
                    }

                    // PreAuthenticate sends credentials with later requests to the same URI after
                    // the first authentication.
                    httpRequest.PreAuthenticate = true;
                    httpRequest.KeepAlive = true; //IE seems to do this, so we will make the connection stay open too.
                    httpRequest.Method = "GET";

                    using (HttpWebResponse response = (HttpWebResponse)httpRequest.GetResponse())
                    {
                        // Check to see if an exception condition occurred..
                        if (response.ContentType.StartsWith("text/html") && Connect.DirectShowAuthenticationDialog(exaUri, out breqAuthentication))
                        {
                            // Reached when the reply is HTML and the dialog call returns true. A
                            // false flag restarts the whole search with a new call from offset 0,
                            // dropping the ids gathered so far, while a true flag ends the search
                            // with null.
                            if (breqAuthentication == false)
                            {
                                //Comes back to here if the program needs authentication info to go thru and after a successful auth 
                                //This restarts the request Again
                                return RunExaSearch(exaType, exaUri, query, ref resultText);
                            }
                            else
                                return null;
                        }

                        // The body is read to the end before the response is disposed; the string
                        // replaces the URL held in request.
                        System.IO.Stream responseStream = response.GetResponseStream();
                        System.IO.StreamReader streamReader = new System.IO.StreamReader(responseStream);
                        request = streamReader.ReadToEnd();
                        streamReader.Close();

                        // The HTTP status description is kept to be reported if the search ends
                        // with no hits.
                        statusText = response.StatusDescription;
                        responseStream.Close();
                    }

                    // A body that is not well-formed XML throws into the outer catch, which
                    // returns null.
                    var xdoc = new XmlDocument();
                    xdoc.LoadXml(request);

                    // Type 0 reads the Sender category hits and type 1 reads pamdocid fields.
                    // While idlist is still empty overall, an empty result from the chosen parser
                    // makes the other parser read the same page, and exaType is switched for the
                    // later pages.
                    switch (exaType)
                    {
                        case 0:
                            idlist += GetExaSearchWithoutPreview(xdoc, ref fechedAll, ref startDocument, ref searchResultCount);
                            if (string.IsNullOrEmpty(idlist) == true)
                            {
                                exaType = 1;
                                idlist += GetExaSearchWithPreview(xdoc, ref fechedAll, ref startDocument, ref searchResultCount);
                            }
                            break;

                        case 1:
                            idlist += GetExaSearchWithPreview(xdoc, ref fechedAll, ref startDocument, ref searchResultCount);
                            if (string.IsNullOrEmpty(idlist) == true)
                            {
                                exaType = 0;
                                idlist += GetExaSearchWithoutPreview(xdoc, ref fechedAll, ref startDocument, ref searchResultCount);
                            }

                            break;

                        // Any other configured type returns null without a message.
                        default:
                            return null;
                    }

                    // The search stops with null only when no id has been collected at all and the
                    // last page had no hits; the status text is reported only when it is not "OK".
                    // With ids collected, the loop ends at its condition and the search goes on.
                    if (string.IsNullOrEmpty(idlist) == true)
                    {
                        if (fechedAll == true)
                        {
                            Logging.DebugMessage("No hit found or error in settings", Logging.MsgTypes.msgDebug, "FulltextSearcher.RunExaSearch");
                            if (statusText.ToUpperInvariant() != "OK")
                                resultText = statusText;
                            return null;
                        }
                    }
                }

                // The id list, e.g. "1234_7|1240_7|", becomes the query for the old fulltext
                // method against the connected mailbox and the default location, with -1 as the
                // result count.
                return GetSearchResultsBalanced(GlobalStuff.mConnectedMBXID, idlist, "", -1, GlobalStuff.mDefaultLocationID, out resultText, true);
            }
            catch (Exception ex)
            {
                // Exceptions are only logged: no message box appears and resultText is left as it
                // was.
                Logging.DebugMessage("Exception: " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "FulltextSearcher.RunExaSearch");
                return null;
            }
        }

        /// <summary>
        /// Creates idlist using Exalead search preview is not shown
        /// </summary>
        /// <param name="doc">Xml document includes returned xml data from exalead search</param>
        /// <param name="fechedAll">True if all documents are sent to PAM</param>
        /// <param name="startdocument">Number of documents sent by default</param>
        /// <param name="searchResultCount">Number of returned documents.</param>
        /// <returns>idlist</returns>
        string GetExaSearchWithoutPreview(XmlDocument doc, ref bool fechedAll, ref int startdocument, ref int searchResultCount)
        {
            try
            {
                // Selects every HitCategory inside the HitGroup titled 'Sender' of each Hit; each
                // category's name attribute holds an encoded id pair.
                XmlNodeList hitNodes = doc.SelectNodes("//Hits/Hit/HitGroup[@title='Sender']/HitCategory");
                // A page without such nodes marks the end of paging for the caller.
                fechedAll = hitNodes.Count == 0;
                // The offset moves forward by the number of nodes on the page, counting nodes
                // skipped below, e.g. 0 plus 10 nodes gives 10.
                startdocument = startdocument + hitNodes.Count;
                Logging.DebugMessage("startdocument >> {0}" + startdocument, Logging.MsgTypes.msgDebug, "FulltextSearcher.GetExaSearchWithoutPreview");
                if (hitNodes.Count == 0)
                {
                    Logging.DebugMessage("No hit nodes found", Logging.MsgTypes.msgDebug, "FulltextSearcher.GetExaSearchWithoutPreview");
                    return string.Empty;
                }
                else
                {
                    string idlist = string.Empty;
                    foreach (XmlNode hitNode in hitNodes)
                    {
                        // The counter is shared with the caller across pages and with the other
                        // parser, so the cap is 100 ids per search, not per page.
                        if (searchResultCount >= 100)
                        {
                            Logging.DebugMessage("# Search result count 100, stop searching...", Logging.MsgTypes.msgDebug, "FulltextSearcher.GetExaSearchWithoutPreview");
                            break;
                        }

                        Logging.DebugMessage("# Hit node", Logging.MsgTypes.msgDebug, "FulltextSearcher.GetExaSearchWithoutPreview");
                        // A node without a name attribute is logged, skipped and not counted.
                        XmlNode tempnode = hitNode.Attributes.GetNamedItem("name");
                        if (tempnode != null)
                        {
                            string idpair = tempnode.Value;
                            Logging.DebugMessage("idpair = " + idpair, Logging.MsgTypes.msgDebug, "FulltextSearcher.GetExaSearchWithoutPreview");
                            // The decoded value is split on '|': part 0 is the document id and
                            // part 1 is the site id. A value with no '|' makes ids[1] throw, and
                            // the catch then returns an empty string for the whole page.
                            string decoded = EncodeUtils.Decode6bit(idpair);
                            string[] ids = decoded.Split('|');

                            string docId = ids[0];
                            string siteId = ids[1];

                            // One trailing underscore is removed so the entry has a single
                            // separator, e.g. docId "1234_" and siteId "7" give "1234_7|".
                            if (docId.EndsWith("_"))
                            {
                                docId = docId.Remove(docId.Length - 1);
                            }
                            idlist += docId + "_" + siteId + "|";
                            searchResultCount++;
                        }
                        else
                        {
                            Logging.DebugMessage("No name attribute found", Logging.MsgTypes.msgDebug, "FulltextSearcher.GetExaSearchWithoutPreview");
                        }
                        tempnode = null;
                    }
                    hitNodes = null;
                    return idlist;
                }
            }
            catch (Exception ex)
            {
                // Any failure gives an empty string, and while no ids have been collected yet, the
                // caller then tries the other parser on the same page.
                Logging.DebugMessage("Exception: " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "FulltextSearcher.GetExaSearchWithoutPreview");
                return string.Empty;
            }
        }

        /// <summary>
        /// Creates idlist using Exalead when search preview is shown
        /// </summary>
        /// <param name="doc">Xml document includes returned xml data from exalead search</param>
        /// <param name="fechedAll">True if all documents are sent to PAM</param>
        /// <param name="startdocument">Number of documents sent by default</param>
        /// <param name="searchResultCount">Number of returned documents.</param>
        /// <returns>idlist</returns>
        string GetExaSearchWithPreview(XmlDocument doc, ref bool fechedAll, ref int startdocument, ref int searchResultCount)
        {
            try
            {
                // Every Hit counts here, whether or not it carries a pamdocid field.
                XmlNodeList hitNodes = doc.SelectNodes("//Hits/Hit");
                // Set before the offset is read, so the end flag keeps its value even if reading
                // the offset throws.
                fechedAll = hitNodes.Count == 0;
                // The next offset is the Hits element's end attribute plus one, e.g. end="9" gives
                // 10. A missing Hits element or end attribute throws into the catch.
                startdocument = Convert.ToInt32(doc.SelectSingleNode("//Hits").Attributes["end"].Value) + 1;

                Logging.DebugMessage("startdocument >> {0}" + startdocument, Logging.MsgTypes.msgDebug, "FulltextSearcher.GetExaSearchWithPreview");
                if (hitNodes.Count == 0)
                {
                    Logging.DebugMessage("No hit nodes found", Logging.MsgTypes.msgDebug, "FulltextSearcher.GetExaSearchWithPreview");
                    return string.Empty;
                }
                else
                {
                    string idlist = "";
                    foreach (XmlNode hitNode in hitNodes)
                    {
                        // Same cap of 100 as the other parser, using the shared counter.
                        if (searchResultCount >= 100)
                        {
                            Logging.DebugMessage("# Search result count 100, stop searching...", Logging.MsgTypes.msgDebug, "FulltextSearcher.GetExaSearchWithoutPreview");
                            break;
                        }

                        Logging.DebugMessage("# Hit node", Logging.MsgTypes.msgDebug, "FulltextSearcher.GetExaSearchWithPreview");
                        // Only hits with a pamdocid HitField and a value attribute add an id;
                        // other hits are skipped and not counted.
                        XmlNode firstchild = hitNode.SelectSingleNode("HitField[@name='pamdocid']");
                        if (firstchild != null)
                        {
                            if (firstchild.Attributes["value"] != null)
                            {
                                XmlNode tempnode = firstchild.Attributes.GetNamedItem("value");
                                if (tempnode != null)
                                {
                                    string idpair = tempnode.Value;
                                    Logging.DebugMessage("idpair = " + idpair, Logging.MsgTypes.msgDebug, "FulltextSearcher.GetExaSearchWithPreview");
                                    // Same decoding and splitting as the other parser: document id
                                    // first and site id second after '|', and a value without '|'
                                    // throws into the catch.
                                    string decoded = EncodeUtils.Decode6bit(idpair);
                                    string[] ids = decoded.Split('|');

                                    string docId = ids[0];
                                    string siteId = ids[1];

                                    // Trailing underscore removed, giving entries such as
                                    // "1234_7|".
                                    if (docId.EndsWith("_"))
                                    {
                                        docId = docId.Remove(docId.Length - 1);
                                    }
                                    idlist += docId + "_" + siteId + "|";
                                    searchResultCount++;
                                }
                                tempnode = null;
                            }
                        }
                    }
                    hitNodes = null;
                    return idlist;
                }
            }
            catch (Exception ex)
            {
                // Any failure gives an empty string for this page, and the caller may then try the
                // other parser.
                Logging.DebugMessage("Exception: " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "FulltextSearcher.GetExaSearchWithPreview");
                return string.Empty;
            }
        }
    }
}
