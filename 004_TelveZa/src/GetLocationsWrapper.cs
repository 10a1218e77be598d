/*
 * Fetches the list of location servers from a SOAP web service at a fixed path on a configured
 * host and turns the returned XML into locationInfo objects. Both SOAPGetLocationServers overloads
 * build the service URL, register NTLM credentials in the shared GlobalStuff credential cache,
 * call GetLocationServers, and hand the LOCATIONSERVERS node to ExtractLocationInfo. The
 * one-argument form parses through GetLocationsInfo and also reads the server version into
 * GlobalStuff.IsServerVersionHigher43. On connection failures both forms write a readable message
 * to GlobalStuff.mConnectionErrorStackTrace and may open an authentication dialog, with
 * GlobalStuff.connectionCount limiting how often. When its flag is set, the two-argument form
 * falls back to GlobalStuff.mArchiveServer on failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Net;
using System.Windows.Forms;
using System.Xml;
using System.Text.RegularExpressions;
using System.Net.Security;

namespace TelveZa
{
    /// <summary>
    /// Holds no instance state of its own; everything shared between calls (credentials, retry
    /// counter, error text, version flag) lives in GlobalStuff.
    /// </summary>
    class GetLocationsWrapper
    {
        private const string soapActionGetLocationServers = "GetLocationServers";

        /// <summary>
        /// Returns the parsed location list, or null on any failure, including an unknown server, a
        /// fault reply, an unreachable host, or too many authentication retries.
        /// </summary>
        public List<locationInfo> SOAPGetLocationServers(WebConnectionParameters myServerName)
        {
            // Starts empty so that the error logs below can include it even when the call failed
            // before any reply arrived.
            string result = "";
            // A null parameter object or an empty server name cannot form a URL, so the method
            // stops before touching the network.
            if (myServerName == null || string.IsNullOrEmpty(myServerName.ServerName))
            {
                Logging.DebugMessage("ERROR: Unknown server", Logging.MsgTypes.msgError, "GetLocationsWrapper.SOAPGetLocationServers");
                return null;
            }

            // Fills a missing protocol in place on the caller's object, so later calls with the
            // same object reuse the default.
            if (string.IsNullOrEmpty(myServerName.Protocol))
            {
                myServerName.Protocol = GlobalStuff.mProtocol;
            }
            bool useProxy;
            string webAddress = myServerName.Protocol + "://" + myServerName.ServerName + "/exchangePAMWS/exchangePAMWS.asmx";
            Logging.DebugMessage("url= " + webAddress, Logging.MsgTypes.msgDebug, "GetLocationsWrapper.SOAPGetLocationServers");
            string sVersion;
            System.Net.HttpWebResponse response;
            try
            {

                // The using block disposes the service proxy even when the SOAP call throws.
                using (PAM4ExchangeService.exchangePAMService service = new PAM4ExchangeService.exchangePAMService())
                {
                    // Replaces the process-wide certificate callback, so for every HTTPS request
                    // in the process a certificate is accepted only when validation reports no SSL
                    // policy errors.
                    ServicePointManager.ServerCertificateValidationCallback = (obj, certificate, chain, errors) => errors == SslPolicyErrors.None;
                    service.Url = webAddress;
                    // The credential cache is shared across calls; an entry for this URL and NTLM
                    // is added only if missing, because CredentialCache.Add throws on a duplicate
                    // URL and scheme pair.
                    if (GlobalStuff.creds != null)
                    {
                        if (GlobalStuff.creds.GetCredential(new Uri(webAddress), "NTLM") == null)
                            GlobalStuff.creds.Add(new Uri(webAddress), "NTLM", GlobalStuff.netCreds);
                    }
                    else
                    {
                        // On the first call there is no cache yet, so it is seeded with the
                        // default credentials for this URL.
                        GlobalStuff.netCreds = GlobalStuff.DefaultNetCreds;
                        GlobalStuff.creds = new CredentialCache();
                        GlobalStuff.creds.Add(new Uri(webAddress), "NTLM", GlobalStuff.netCreds);
                    }

                    // The same cache serves both the service and the default proxy, so a proxy
                    // that asks for NTLM gets the same credentials.
                    service.Credentials = GlobalStuff.creds;
                    service.Proxy = System.Net.WebRequest.DefaultWebProxy;
                    service.Proxy.Credentials = GlobalStuff.creds;
                    // PreAuthenticate sends the credentials on later requests without waiting for
                    // a 401 challenge first.
                    service.PreAuthenticate = true;

                    // The reply is an XML string; it is parsed only after the using block ends, by
                    // GetLocationsInfo.
                    result = service.GetLocationServers(-1);

                    //get server version
                    try
                    {
                        Logging.DebugMessage("Get server version info entered...", Logging.MsgTypes.msgDebug, "GetLocationsWrapper.SOAPGetLocationServers");
                        // Reset first, so the flag stays false if the version call throws or the
                        // reply holds no version number.
                        GlobalStuff.IsServerVersionHigher43 = false;
                        sVersion = service.Version("");
                        if (!string.IsNullOrEmpty(sVersion))
                        {
                            Logging.DebugMessage("Get server version info, Result = " + sVersion, Logging.MsgTypes.msgDebug, "GetLocationsWrapper.SOAPGetLocationServers");
                            // The return value only goes to the log; the lasting effect is the
                            // flag that ResolveServerVersion may set.
                            sVersion = ResolveServerVersion(sVersion);
                            Logging.DebugMessage("Get server version >> " + sVersion, Logging.MsgTypes.msgDebug, "GetLocationsWrapper.SOAPGetLocationServers");
                        }
                    }
                    catch (Exception exVersionGet)
                    {
                        Logging.DebugMessage("Failed to get version info. Error = " + Logging.FormatError(exVersionGet) + ", Result = " + result, Logging.MsgTypes.msgError, "GetLocationsWrapper.SOAPGetLocationServers");
                    }

                }
                Logging.DebugMessage("Return from url >> " + webAddress, Logging.MsgTypes.msgDebug, "GetLocationsWrapper.SOAPGetLocationServers");
                return GetLocationsInfo(result);
            }
            catch (WebException wex)
            {
                // With no response at all (DNS failure, refused connection, timeout and the like)
                // there is nothing to retry with credentials, so the method stops here.
                if (wex.Response == null)
                {
                    GlobalStuff.mConnectionErrorStackTrace = "Addin is unable to connect to the server! Please contact your administrator, probably IIS application pool is not running! \r\n";
                    GlobalStuff.mConnectionErrorStackTrace += "Error: \r\n";
                    GlobalStuff.mConnectionErrorStackTrace += Logging.FormatError(wex);
                    Logging.DebugMessage("Failed to connect to the server. Error = " + Logging.FormatError(wex) + ", Result = " + result, Logging.MsgTypes.msgError, "GetLocationsWrapper.SOAPGetLocationServers");
                    return null;
                }

                // Only a protocol error carries an HTTP status; any other status with a response
                // also ends below without a retry.
                if (wex.Status == WebExceptionStatus.ProtocolError)
                {
                    response = wex.Response as System.Net.HttpWebResponse;
                    // Only status 401 (or 200) passes this check, so only an authentication
                    // failure reaches the retry logic further down.
                    if (response.StatusCode != HttpStatusCode.OK
                        && response.StatusCode != HttpStatusCode.Unauthorized)
                    {
                        GlobalStuff.mConnectionErrorStackTrace = "Addin is unable to connect to the server! Wrong status returned >> Status code = {0}. Please contact your administrator to check IIS settings! \r\n";
                        // Puts the numeric status into the {0} slot, for example a 500 reply
                        // yields "Status code = 500".
                        GlobalStuff.mConnectionErrorStackTrace = string.Format(GlobalStuff.mConnectionErrorStackTrace, Convert.ToInt32(response.StatusCode).ToString());
                        GlobalStuff.mConnectionErrorStackTrace += "Error: \r\n";
                        GlobalStuff.mConnectionErrorStackTrace += Logging.FormatError(wex);
                        Logging.DebugMessage("Wrong status returned >> Status code = " + Convert.ToInt32(response.StatusCode).ToString() + Logging.FormatError(wex) + ", Result = " + result, Logging.MsgTypes.msgError, "GetLocationsWrapper.SOAPGetLocationServers");
                        return null;
                    }
                }
                else
                {
                    GlobalStuff.mConnectionErrorStackTrace = "Addin is unable to connect to the server! Contact your administrator, IIS application pool is not running! \r\n";
                    GlobalStuff.mConnectionErrorStackTrace += "Error: \r\n";
                    GlobalStuff.mConnectionErrorStackTrace += Logging.FormatError(wex);
                    Logging.DebugMessage("Failed to connect to the server. Error = " + Logging.FormatError(wex) + ", Result = " + result, Logging.MsgTypes.msgError, "GetLocationsWrapper.SOAPGetLocationServers");
                    return null;
                }


                // The counter is shared in GlobalStuff, so it counts failed attempts across these
                // recursive calls: attempts 1 to 3 show the dialog, the fourth resets it to 0 and
                // gives up.
                GlobalStuff.connectionCount++;
                if (GlobalStuff.connectionCount <= 3)
                {
                    Logging.DebugMessage("Failed to connect to the server. Error = " + Logging.FormatError(wex) + ", Result = " + result, Logging.MsgTypes.msgError, "GetLocationsWrapper.SOAPGetLocationServers");
                    // Hides the info form while the authentication dialog is open and shows it
                    // again when the user declines without choosing the proxy.
                    if (GlobalStuff.fInfo != null)
                        GlobalStuff.fInfo.Visible = false;
                    // If the dialog reports success the whole call is repeated with the same
                    // parameters, and the credentials it now uses come from GlobalStuff.
                    if (Connect.ShowAuthenticationDialog(webAddress, wex, out useProxy))
                    {
                        return SOAPGetLocationServers(myServerName);
                    }
                    else
                    {
                        // When the dialog leaves useProxy true, the counter is cleared so a later
                        // attempt starts again with three tries.
                        if (useProxy)
                        {
                            GlobalStuff.connectionCount = 0;
                            return null;
                        }
                        else
                        {
                            if(GlobalStuff.fInfo != null)
                                GlobalStuff.fInfo.Visible = true;
                        }
                    }
                }
                else
                { 
                    GlobalStuff.connectionCount = 0;
                    return null;
                }
                return null;
                
            }
            catch (Exception ex)
            {
                // Any other failure, such as a SOAP fault exception or unparseable XML, keeps only
                // the formatted error as the message for the user.
                GlobalStuff.mConnectionErrorStackTrace = Logging.FormatError(ex);
                Logging.DebugMessage("Failed to load location info. Error = " + Logging.FormatError(ex) + ", Result = " + result, Logging.MsgTypes.msgError, "GetLocationsWrapper.SOAPGetLocationServers");
                return null;
            }
        }

        /// <summary>
        /// Pulls a dotted four-part version out of free text and sets
        /// GlobalStuff.IsServerVersionHigher43 when the version is 4.3 or above; returns the
        /// matched text, or "" when nothing matches.
        /// </summary>
        private string ResolveServerVersion(string version)
        {
            try
            {
                string result = "";
                // Each part may be empty because of the star quantifier, but the three literal
                // dots are required, so a three-part version such as "4.3.1" does not match.
                string patternVersion = "[0-9]*\\.[0-9]*\\.[0-9]*\\.[0-9]*";

                if (string.IsNullOrEmpty(version))
                    return result;

                if (Regex.IsMatch(version, patternVersion) == false)
                    return result;

                Match m = Regex.Match(version, patternVersion);
                if (m == null || string.IsNullOrEmpty(m.Value))
                    return result;

                string[] ver = m.Value.Split('.');
                if (ver != null && ver.Length > 0)
                {
                    // A match always has three dots, so the split gives four parts and this check
                    // passes.
                    if (ver.Length > 2)
                    {
                        result = m.Value;

                        int az = -1;
                        //is the server version 4.3 or higher?
                        if (int.TryParse(ver[0], out az))
                        {
                            if (az > 4)
                                GlobalStuff.IsServerVersionHigher43 = true;
                            else if (az == 4)
                                if (int.TryParse(ver[1], out az))
                                    if (az > 2)
                                        GlobalStuff.IsServerVersionHigher43 = true;
                        }
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Failed to resolve server version info. Error = " + Logging.FormatError(ex) + ", Result = " + version,
                    Logging.MsgTypes.msgError, "GetLocationsWrapper.ResolveServerVersion");
                return "";
            }
        }

        /// <summary>
        /// Parses a GetLocationServers reply string; returns the list when a LOCATIONSERVERS
        /// element is present, and null for a fault reply, a reply with neither element, or XML
        /// that fails to load.
        /// </summary>
        public List<locationInfo> GetLocationsInfo(string resultXML)
        {
            try
            {

                XmlDocument xDoc = new XmlDocument();
                // With no resolver the parser does not fetch external DTDs or entities named in
                // the reply.
                xDoc.XmlResolver = null;
                xDoc.LoadXml(resultXML);
                // The leading // finds the element at any depth, so it is found whether or not it
                // sits inside a SOAP envelope.
                XmlNode xResultNode = xDoc.SelectSingleNode("//LOCATIONSERVERS");
                if (xResultNode == null)
                {
                    Logging.DebugMessage("no result node, look for faultstring", Logging.MsgTypes.msgDebug, "GetLocationsWrapper.GetLocationInfo");
                    xResultNode = xDoc.SelectSingleNode("//faultstring");

                    if (xResultNode == null)
                    {
                        Logging.DebugMessage("no result or fault node was found", Logging.MsgTypes.msgError, "GetLocationsWrapper.GetLocationInfo");
                        return null;
                    }
                    else
                    {
                        // The fault text is only logged; callers cannot tell a fault from any
                        // other null result.
                        resultXML = xResultNode.InnerText;
                        Logging.DebugMessage("Faultstring was found = " + resultXML, Logging.MsgTypes.msgDebug, "GetLocationsWrapper.GetLocationInfo");
                        return null;
                    }
                }
                else
                {
                    Logging.DebugMessage("result was found = " + resultXML, Logging.MsgTypes.msgDebug, "GetLocationsWrapper.GetLocationInfo");
                    List<locationInfo> result = ExtractLocationInfo(xResultNode);
                    return result;
                }
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Failed to get location info. Error >> " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "GetLocationsWrapper.GetLocationInfo");
                return null;
                
            }
        }

        /// <summary>
        /// Same service call as the one-argument form, but with no version lookup, no default
        /// protocol, and a fallback: when isRetrieveServer is true, any failure retries once
        /// against GlobalStuff.mArchiveServer with the flag false, so that retry cannot fall back
        /// again by itself.
        /// </summary>
        public List<locationInfo> SOAPGetLocationServers(WebConnectionParameters myServerName, bool isRetrieveServer)
        {
            string result = "";
            bool useProxy;

            // The URL is built before the null check so the log line below can always be written;
            // a null parameter gives an empty address.
            string webAddress = myServerName == null ? "" : myServerName.Protocol + "://" + myServerName.ServerName + "/exchangePAMWS/exchangePAMWS.asmx";
            Logging.DebugMessage("url= " + webAddress, Logging.MsgTypes.msgDebug, "GetLocationsWrapper.SOAPGetLocationServers");
            try
            {
                if (myServerName == null || string.IsNullOrEmpty(myServerName.ServerName))
                {
                    Logging.DebugMessage("ERROR: Unknown server", Logging.MsgTypes.msgError, "GetLocationsWrapper.SOAPGetLocationServers");
                    if (isRetrieveServer)
                        return SOAPGetLocationServers(GlobalStuff.mArchiveServer, false);
                    else
                        return null;
                }
                // Created outside the inner try so the finally block below can dispose it whatever
                // the SOAP call does.
                PAM4ExchangeService.exchangePAMService service = new PAM4ExchangeService.exchangePAMService();

                try
                {
                    ServicePointManager.ServerCertificateValidationCallback = (obj, certificate, chain, errors) => errors == SslPolicyErrors.None;
                    service.Url = webAddress;

                    if (GlobalStuff.creds != null)
                    {
                        if(GlobalStuff.creds.GetCredential(new Uri(webAddress), "NTLM") == null)
                            GlobalStuff.creds.Add(new Uri(webAddress), "NTLM", GlobalStuff.netCreds);
                    }
                    else
                    {
                        GlobalStuff.netCreds = GlobalStuff.DefaultNetCreds;
                        GlobalStuff.creds = new CredentialCache();
                        GlobalStuff.creds.Add(new Uri(webAddress), "NTLM", GlobalStuff.netCreds);
                    }

                    service.Credentials = GlobalStuff.creds; 
                    service.Proxy = System.Net.WebRequest.DefaultWebProxy;
                    service.Proxy.Credentials = GlobalStuff.creds;
                    service.PreAuthenticate = true;

                    result = service.GetLocationServers(-1);
                }
                finally
                {
                    // Disposal happens before the reply is parsed, so the string result is all
                    // that is used afterwards.
                    if (service != null)
                        service.Dispose();
                }
                Logging.DebugMessage("url = " + webAddress, Logging.MsgTypes.msgDebug, "GetLocationsWrapper.SOAPGetLocationServers");
                XmlDocument xDoc = new XmlDocument();
                xDoc.XmlResolver = null;
                xDoc.LoadXml(result);
                // Parsing is repeated inline here instead of going through GetLocationsInfo, so
                // that each failure branch can decide on the archive fallback.
                XmlNode xResultNode = xDoc.SelectSingleNode("//LOCATIONSERVERS");
                if (xResultNode == null)
                {
                    Logging.DebugMessage("no result node, look for faultstring", Logging.MsgTypes.msgDebug, "GetLocationsWrapper.SOAPGetLocationServers");
                    xResultNode = xDoc.SelectSingleNode("//faultstring");
                    if (xResultNode == null)
                    {
                        Logging.DebugMessage("no result or fault node was found", Logging.MsgTypes.msgError, "GetLocationsWrapper.SOAPGetLocationServers");
                        if (isRetrieveServer)
                            return SOAPGetLocationServers(GlobalStuff.mArchiveServer, false);
                        else
                            return null;
                    }
                    else
                    {
                        result = xResultNode.InnerText;
                        Logging.DebugMessage("Faultstring was found = " + result, Logging.MsgTypes.msgDebug, "GetLocationsWrapper.SOAPGetLocationServers");
                        if (isRetrieveServer)
                            return SOAPGetLocationServers(GlobalStuff.mArchiveServer, false);
                        else
                            return null;
                    }
                }
                else if (xResultNode != null)
                {
                    Logging.DebugMessage("result was found = " + result, Logging.MsgTypes.msgDebug, "GetLocationsWrapper.SOAPGetLocationServers");
                    List<locationInfo> locations = ExtractLocationInfo(xResultNode);
                    // ExtractLocationInfo returns null only after an exception, such as a
                    // non-numeric attribute; an empty list is returned as it is and does not
                    // trigger the fallback.
                    if (locations == null)
                    {
                        if (isRetrieveServer)
                            return SOAPGetLocationServers(GlobalStuff.mArchiveServer, false);
                    }
                    return locations;
                }

                xDoc = null;
                Logging.DebugMessage("return value = " + result, Logging.MsgTypes.msgDebug, "GetLocationsWrapper.SOAPGetLocationServers");
                if (isRetrieveServer)
                    return SOAPGetLocationServers(GlobalStuff.mArchiveServer, false);
                else
                    return null;
            }
            catch (WebException wex)
            {
                // With the flag set, the archive fallback comes before the retry counter, so the
                // dialog is only reached from a call made with isRetrieveServer false.
                GlobalStuff.mConnectionErrorStackTrace = Logging.FormatError(wex);

                if (isRetrieveServer)
                    return SOAPGetLocationServers(GlobalStuff.mArchiveServer, false);

                // Shares GlobalStuff.connectionCount with the one-argument overload, so failures
                // in either count toward the same limit of three.
                GlobalStuff.connectionCount++;
                if (GlobalStuff.connectionCount <= 3)
                {
                    Logging.DebugMessage("Failed to connect to the server. Error = " + Logging.FormatError(wex) + ", Result = " + result, Logging.MsgTypes.msgError, "GetLocationsWrapper.SOAPGetLocationServers");
                    if (GlobalStuff.fInfo != null)
                        GlobalStuff.fInfo.Visible = false;
                    if (Connect.ShowAuthenticationDialog(webAddress, wex, out useProxy))
                    {
                        // After a successful dialog the retry targets GlobalStuff.mRetrieveServer
                        // with the fallback flag on, not necessarily the server that just failed.
                        return SOAPGetLocationServers(GlobalStuff.mRetrieveServer, true);
                    }
                    else
                    {
                        if (useProxy)
                        {
                            GlobalStuff.connectionCount = 0;
                            return null;
                        }
                        else
                        {
                            if(GlobalStuff.fInfo != null)
                                GlobalStuff.fInfo.Visible = true;
                        }
                    }
                }
                else
                {
                    GlobalStuff.connectionCount = 0;
                    return null;
                }
                return null;
            }
            catch (Exception ex)
            {
                // Non-web failures, such as XML that cannot be loaded, still go to the archive
                // server when the flag is set.
                GlobalStuff.mConnectionErrorStackTrace = Logging.FormatError(ex);
                Logging.DebugMessage("Failed to load location info. Error = " + Logging.FormatError(ex) + ", Result = " + result, Logging.MsgTypes.msgError, "GetLocationsWrapper.SOAPGetLocationServers");
                if (isRetrieveServer)
                    return SOAPGetLocationServers(GlobalStuff.mArchiveServer, false);

                return null;
            }

        }

        /// <summary>
        /// Turns each direct LocationServer child of the given node into a locationInfo; returns an
        /// empty list when there are no children, and null if any entry throws, discarding the
        /// entries already read.
        /// </summary>
        private List<locationInfo> ExtractLocationInfo(XmlNode XML)
        {
            try
            {
                List<locationInfo> li = new List<locationInfo>();
                // A relative path without // matches only direct children, not deeper descendants.
                XmlNodeList ln = XML.SelectNodes("LocationServer");
                foreach (XmlNode n in ln)
                {
                    locationInfo argument = new locationInfo();
                    // Missing attributes are skipped and leave the field at its default; a present
                    // but non-numeric value makes Convert.ToInt32 throw, which ends the whole
                    // extraction.
                    XmlNode t = n.Attributes.GetNamedItem("LOCATIONID");
                    if (t != null) argument.LOCATIONID = Convert.ToInt32(t.InnerText);
                    t = n.Attributes.GetNamedItem("SERVERID");
                    if (t != null) argument.SERVERID = Convert.ToInt32(t.InnerText);
                    t = n.Attributes.GetNamedItem("NAME");
                    if (t != null) argument.ServerName = (t.InnerText);
                    t = n.Attributes.GetNamedItem("SERVERTYPE");
                    if (t != null) argument.ServerType = Convert.ToInt32(t.InnerText);

                    //resolve the connection protocol of the location server
                    t = n.Attributes.GetNamedItem("PROTOCOLHTTPS");
                    // A value of 1 gives "https" and any other number gives "http"; without the
                    // attribute the global default protocol is used.
                    if(t != null)
                        if (Convert.ToInt32(t.InnerText) == 1)
                            argument.LocationOptions = "https";
                        else
                            argument.LocationOptions = "http";
                    else
                        argument.LocationOptions = GlobalStuff.mProtocol;

                    Logging.DebugMessage(
                        "Location server added: " + argument.LOCATIONID + " | " +
                        argument.ServerName + " | " +
                        argument.ServerType + " | protocol: " +
                        argument.LocationOptions, Logging.MsgTypes.msgDebug, "GetLocationsWrapper.ExtractLocationInfo");
                    li.Add(argument);
                }
                ln = null;
                return li;
                
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Failed to extract location information " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "GetLocationsWrapper.ExtractLocationInfo");
                return null;
            }
        }
    }
}
