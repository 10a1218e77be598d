/*
 * archiveInfo is a plain holder of values describing one item to archive. SessionKeyWrapper asks
 * the server's web service for a session key. It uses either the credential cache in GlobalStuff
 * or the logged-on user's default credentials, and returns an empty string on any failure.
 */
using System;
using System.Windows.Forms;


using Outlook = Microsoft.Office.Interop.Outlook;

namespace TelveZa
{
    class archiveInfo
    {
        public string url;
        public Boolean BodyAsContent;
        public Boolean HTMLBody;
        public int ArchiveMethod;
        public string CurrentUser;
        public int MBXID;
        public string entryID;
        public string FolderID;
        public string storeID;
        public string DOCID;
        public int StoreType;
    }

    class SessionKeyWrapper
    {
        private const string soapSession = "GetSession";

        /// <summary>
        /// myServerName[0] is the host and myServerName[1] the scheme; a null array or empty host
        /// returns "" at once, and an array with fewer than two entries throws into the catch,
        /// which also returns "".
        /// </summary>
        public string GetSessionKey(string[] myServerName)
        {
            string sess = "";

            try
            {
                if(myServerName == null)
                {
                    Logging.DebugMessage("ERROR: Unknown server", Logging.MsgTypes.msgError, "SessionKeyWrapper.GetSessionKey");
                    return "";
                }
                if(string.IsNullOrEmpty(myServerName[0]))
                {
                    Logging.DebugMessage("ERROR: Unknown server", Logging.MsgTypes.msgError, "SessionKeyWrapper.GetSessionKey");
                    return "";
                }

                string mytheUrl = myServerName[1] + "://" + myServerName[0] + "/exchangePAMWS/exchangePAMWS.asmx";

                using (TelveZa.PAM4ExchangeService.exchangePAMService ws = new TelveZa.PAM4ExchangeService.exchangePAMService())
                {
                    ws.Url = mytheUrl;

                    // use credentials if known, otherwise use default (user is already logged in)
                    if (GlobalStuff.creds != null)
                    {
                        // CredentialCache.Add throws for a URI and scheme pair that is already
                        // present, so netCreds is added under NTLM only the first time this URL is
                        // seen; PreAuthenticate then sends the credentials with the first request.
                        if ( GlobalStuff.creds.GetCredential(new Uri(mytheUrl), "NTLM") == null )
                        {
                            GlobalStuff.creds.Add(new Uri(mytheUrl), "NTLM", GlobalStuff.netCreds);
                        }
                        ws.Credentials = GlobalStuff.creds;
                        ws.PreAuthenticate = true;
                    }
                    else
                    {
                        ws.Credentials = System.Net.CredentialCache.DefaultCredentials;
                    }
                    ws.Proxy = System.Net.WebRequest.DefaultWebProxy;
                    ws.Proxy.Credentials = GlobalStuff.creds;

                    sess = ws.GetSession();
                }
                return sess;
            }
            catch (Exception e)
            {
                Logging.DebugMessage("Error = " + Logging.FormatError(e) + ", Result = " + sess, Logging.MsgTypes.msgError, "SessionKeyWrapper.GetSessionKey");
                return "";
            }
        }
    }
}
