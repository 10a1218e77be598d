/*
 * Downloads an archived document by its ID over HTTP into a local .msg file and returns that
 * file's path. DownloadBalanced picks the servers to try and calls HTTPDownloadSession, which
 * wraps HTTPDownloadEx. HTTPDownloadEx makes one session request to collect cookies and a response
 * body, uses that body to encode the real request's parameters, then streams the reply to disk.
 * NTLM credentials are shared through GlobalStuff.creds, which the first download creates.
 * itemInfo and CInfoStore are plain data holders, and CInfoStore also sorts a store by its kind.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Microsoft.Win32.SafeHandles;
using System.Runtime.InteropServices;

namespace TelveZa
{
    /// <summary>
    /// Plain record of one item's identifiers and metadata; only the constructor does any work,
    /// setting ReceivedTime to DateTime.MinValue.
    /// </summary>
    public class itemInfo
    {
        public string url;
        public int MBXID;
        public string entryID;
        public string FolderID;
        public string storeID;
        public DateTime ReceivedTime ;
        public string DOCID;
        public int LOCATIONID;
        public int StoreType;
        public string RDN;
        public string Subject;

        public itemInfo()
        {
            this.ReceivedTime = DateTime.MinValue;
        }
    }

    internal class DownloadStuff
    {
        private string mLastError = "";
        private string _AddinGUID = "658A47C7-FA91-4ee1-AE79-710886DD4F30";
        /// <summary>
        /// Read once from GlobalStuff.mConnectedServer when the object is built; reassigning that
        /// global later does not change this field.
        /// </summary>
        private WebConnectionParameters _defaultServer = GlobalStuff.mConnectedServer;

        public DownloadStuff()
        {
        }

        /// <summary>
        /// Tries servers in up to three tiers: the connected server when locid is the default
        /// location, then the retrieve servers for locid, then the load-balancing archives for
        /// locid. It returns true only when an attempt yields a non-empty path, which is then left
        /// in fname. Example: the default server is OK but returns "" without a cancel, so the
        /// retrieve list is walked; if no server there yields a file, the archive list is walked.
        /// </summary>
        public bool DownloadBalanced(string DOCID, int locid,int docVersion,ref string fname, ref string errorText,out bool cancelled)
        {
            cancelled = false;
            fname = "";
            errorText = "";
            bool result_OK = false;
            try
            {
                Logging.DebugMessage("Get retrieve server on location >> "+locid+" and the actually connected server is >> "+_defaultServer, Logging.MsgTypes.msgDebug, "COutsider.DownloadBalanced");
                //(locid == GlobalStuff.mDefaultLocationID) - is default server
                if (locid == GlobalStuff.mDefaultLocationID && GlobalStuff.mBalancer.IsServerOK(_defaultServer))
                {
                        //Try to download the message from default server
                        fname = HTTPDownloadSession(DOCID, GlobalStuff.mConnectedServer,docVersion,out cancelled);
                        // errorText is refreshed from mLastError after every attempt, so it
                        // reflects the last server tried.
                        errorText = mLastError;
                        if (fname.Length > 0)
                        {
                            result_OK = true;
                        }
                }

                // A cancel reported by the default-server attempt skips both fallback tiers;
                // inside the loops below, a cancel does not stop the walk to the next server.
                if (!result_OK && !cancelled)
                {
                    //try other retrieve server assigned to current location
                    List<WebConnectionParameters> _servers = GlobalStuff.mBalancer.FindServerList(locid, false, true);
                    // FindServerList(locid, false, true) gives the retrieve servers; when the list
                    // is empty this tier only logs and the archive tier runs.
                    if (_servers.Count > 0)
                    {
                        foreach (WebConnectionParameters server in _servers)
                        {
                            // Servers that fail IsServerOK are skipped without any download
                            // attempt.
                            if (GlobalStuff.mBalancer.IsServerOK(server))
                            {
                                fname = HTTPDownloadSession(DOCID, server, docVersion,out cancelled);
                                errorText = mLastError;
                                if (fname.Length > 0)
                                {
                                    result_OK = true;
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        Logging.DebugMessage("No Retrieve server was defined", Logging.MsgTypes.msgDebug, "COutsider.DownloadBalanced");
                    }

                    // The archive tier, fetched with FindServerList(locid, true, false), runs only
                    // when no retrieve server produced a file.
                    if (!result_OK)
                    {
                        //try Archives which are set to "Load balancing"
                        _servers = GlobalStuff.mBalancer.FindServerList(locid, true, false);
                        if (_servers.Count > 0)
                        {
                            foreach (WebConnectionParameters server in _servers)
                            {
                                if (GlobalStuff.mBalancer.IsServerOK(server))
                                {
                                    fname = HTTPDownloadSession(DOCID, server, docVersion,out cancelled);
                                    errorText = mLastError;
                                    if (fname.Length > 0)
                                    {
                                        result_OK = true;
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            Logging.DebugMessage("No Archive server was defined", Logging.MsgTypes.msgDebug, "COutsider.DownloadBalanced");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and the method returns result_OK as it stood, so a
                // failure before a success yields false.
                Logging.DebugMessage("Some errors in function: " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "COutsider.DownloadBalanced");
            }

            return result_OK;
        }


        /// <summary>
        /// HTTP download
        /// </summary>
        /// <param name="DOCID"></param>
        /// <param name="server"></param>
        /// <param name="docVersion"></param>
        /// <param name="cancelled"></param>
        /// <returns></returns>
        private string HTTPDownloadSession(string DOCID,WebConnectionParameters server,int docVersion,out bool cancelled)
        {
            // Turns a null or empty result into "", so callers can test fname.Length without a
            // null check.
            string fileName = HTTPDownloadEx(DOCID,server,docVersion,out cancelled);
            if (String.IsNullOrEmpty(fileName))
            {
                //reset the session
                Logging.DebugMessage("Reset of session key. Session timeout occured.", Logging.MsgTypes.msgError, "DownloadStuff.HTTPDownloadSession");
                return "";
            }

            return fileName;
        }

        /// <summary>
        /// HTTPDownload
        /// </summary>
        /// <param name="DOCID"></param>
        /// <param name="server"></param>
        /// <returns></returns>
        public string HTTPDownloadEx(string DOCID, WebConnectionParameters server,int docVersion,out bool cancelled)
        {
            String url = "";
            // Given a value up front so the WebException handler has a URL for the authentication
            // dialog even if the failure comes before GetUrlCache runs.
            String url_with_auth = server.Protocol + "://" + server.ServerName + "/exchangePAMWS";            
            HttpWebResponse myHttpWebResponse = null;
            FileStream outputStream = null;
            try
            {
                // The timestamp prefix keeps repeated downloads of the same DOCID apart whenever
                // the date text differs.
                string fName = Misc.DateToString(DateTime.Now)+"_"+DOCID + ".msg"; //ext is msg for sure!!

                Logging.DebugMessage("Downloading document = " + DOCID + " from server: " + server, Logging.MsgTypes.msgDebug, "DownloadStuff.HTTPDownloadEx");
                // Cookies
                CookieContainer container = new CookieContainer();
                //Make first request in order to create session with cookies.
                url = server.Protocol + "://" + server.ServerName + "/exchangePAMWS/GetFile.aspx";  

                // This URL, not the request URL, is the key for every credential cache lookup and
                // insertion in both requests.
                url_with_auth = URLUtils.GetUrlCache(url);
                
                HttpWebRequest myHttpWebRequest1 = (HttpWebRequest)WebRequest.Create(url);
                // The first download ever creates the cache seeded with DefaultNetCreds; later
                // calls only add GlobalStuff.netCreds for a URL that has no NTLM entry yet.
                if (GlobalStuff.creds != null)
                {
                    if (GlobalStuff.creds.GetCredential(new System.Uri(url_with_auth), "NTLM") == null)
                    {
                        GlobalStuff.creds.Add(new System.Uri(url_with_auth), "NTLM", GlobalStuff.netCreds);
                    }
                }
                else
                {
                    GlobalStuff.netCreds = GlobalStuff.DefaultNetCreds;
                    GlobalStuff.creds = new CredentialCache();
                    GlobalStuff.creds.Add(new System.Uri(url_with_auth), "NTLM", GlobalStuff.netCreds);
                }
                myHttpWebRequest1.Credentials = (ICredentials)GlobalStuff.creds.GetCredential(new System.Uri(url_with_auth), "NTLM");
                myHttpWebRequest1.PreAuthenticate = true;

                myHttpWebRequest1.CookieContainer = container;
                //Add callerID : not mandatory - just for information
                string OUTLOOK_ADDIN_IDENTIFICATION = TelveZa.Cryptography.EncodeUtils.Encode6bit(_AddinGUID);
                // The encoded _AddinGUID is sent as the REQUESTSESSION header on the session
                // request only.
                myHttpWebRequest1.Headers.Add("REQUESTSESSION", OUTLOOK_ADDIN_IDENTIFICATION);
                // This first request opens the session: its body is read fully into s, and its
                // cookies are copied into container so the file request reuses the same session.
                HttpWebResponse myHttpWebResponse1 = (HttpWebResponse)myHttpWebRequest1.GetResponse();

                Stream responseStream1 = myHttpWebResponse1.GetResponseStream();
                StreamReader sr1 = new StreamReader(responseStream1);
                String s = sr1.ReadToEnd();
                sr1.Close();
                responseStream1.Close();
                // Copy the cookies
                container.Add(myHttpWebResponse1.Cookies);
                // Don't forget to close the response.
                myHttpWebResponse1.Close();

                //set docVersion=0 to use regular way
                string strParams = "DOCID=" + DOCID;
                // A docVersion of zero or less leaves out DOCVERSION. Example: DOCID ABC with
                // version 2 gives "DOCID=ABC&DOCVERSION=2&TS=…&OUTLOOKVERSION=…".
                if (docVersion > 0)
                {
                    strParams += "&DOCVERSION=" + docVersion;
                }
                strParams += "&TS=" + Misc.DateToString(DateTime.Now);//can be used as divider
                strParams += "&OUTLOOKVERSION=" + GlobalStuff.oApp.Application.Version;
                // With a session body s, the parameters are XOR-encoded using s and prefixed;
                // otherwise they are 6-bit encoded and sent as PARAM.
                if (s!=null)
                {
                    string paramEnc = "02BB015A_" + TelveZa.Cryptography.EncodeUtils.EncodeXOR(strParams, s);
                    url = server.Protocol + "://" + server.ServerName + "/exchangePAMWS/GetFile.aspx?" + paramEnc;
                }
                else
                {
                    string paramEnc = TelveZa.Cryptography.EncodeUtils.Encode6bit(strParams); 
                    url = server.Protocol + "://" + server.ServerName + "/exchangePAMWS/GetFile.aspx?PARAM=" + paramEnc;
                }

                HttpWebRequest myHttpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                myHttpWebRequest.CookieContainer = container;
                // The file request repeats the credential lookup under url_with_auth and falls
                // back to the process's default credentials only when no cache exists.
                if (GlobalStuff.creds != null)
                {
                    if (GlobalStuff.creds.GetCredential(new System.Uri(url_with_auth), "NTLM") == null)
                    {
                        GlobalStuff.creds.Add(new System.Uri(url_with_auth), "NTLM", GlobalStuff.netCreds);
                    }
                    myHttpWebRequest.Credentials = (ICredentials)GlobalStuff.creds.GetCredential(new System.Uri(url_with_auth), "NTLM");
                    myHttpWebRequest.PreAuthenticate = true;
                }
                else
                {
                    myHttpWebRequest.Credentials = CredentialCache.DefaultCredentials;
                }

                Logging.DebugMessage("Local filename = " + fName, Logging.MsgTypes.msgDebug, "DownloadStuff.HTTPDownloadEx");
                Logging.DebugMessage("Local path     = " + GlobalStuff.mBasePath, Logging.MsgTypes.msgDebug, "DownloadStuff.HTTPDownloadEx");
                Logging.DebugMessage("Download server= " + server.Protocol + "://" + server.ServerName, Logging.MsgTypes.msgDebug, "DownloadStuff.HTTPDownloadEx");

                myHttpWebResponse = (HttpWebResponse)myHttpWebRequest.GetResponse();
                
                Stream responseStream = myHttpWebResponse.GetResponseStream();
                //local file name
                string _locFname = Misc.PathMerge(GlobalStuff.mBasePath, fName);
                //create local directory
                try
                {
                    // A failure to create the directory is only logged; File.Open below then
                    // throws and the general handler returns "".
                    if (!Directory.Exists(GlobalStuff.mBasePath))
                    {
                        Directory.CreateDirectory(GlobalStuff.mBasePath);
                    }
                }
                catch (Exception ex)
                {
                    Logging.DebugMessage("Failed to create temp directory: " + GlobalStuff.mBasePath + " Exception >> " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "DownloadStuff.HTTPDownloadEx");
                }
                //create work file
                outputStream = File.Open(_locFname, FileMode.Create, FileAccess.Write, FileShare.None);
                BinaryReader br = new BinaryReader(responseStream);
                BinaryWriter bw = new BinaryWriter(outputStream);
                long sizeDownloaded = 0;
                //copy
                byte[] bytes = null;
                // Copies in 32768-byte reads and stops after the first short read. Example: 70000
                // bytes give reads of 32768, 32768 and 4464; exactly 65536 bytes give a third,
                // empty read that writes nothing.
                do
                {
                    bytes = br.ReadBytes(32768);
                    bw.Write(bytes);
                    sizeDownloaded += bytes.Length;
                } while (bytes.Length == 32768);
                br.Close();//close reader        
                bw.Close();//close writer
                outputStream.Close();//close stream        
                responseStream.Close();
                myHttpWebResponse.Close();
                Logging.DebugMessage("File was downloaded successfully and file is probably correct", Logging.MsgTypes.msgDebug, "DownloadStuff.HTTPDownloadEx");
                cancelled = false;
                return _locFname;
            }
            catch (WebException ex)
            {
                //try another connection
                Logging.DebugMessage("Failed to connect to the server. Unauthorized access." + Logging.FormatError(ex), Logging.MsgTypes.msgError, "DownloadStuff.HTTPDownloadEx");
                if (GlobalStuff.fInfo != null)
                {
                    // The info form is hidden so the authentication dialog is not covered; it is
                    // shown again only when no retry follows.
                    GlobalStuff.fInfo.Visible = false;
                }

                // When the dialog accepts, the whole download restarts recursively, including a
                // new session request, and the dialog's cancelled value is passed on.
                if (Connect.ShowAuthenticationDialog(url_with_auth, ex, out cancelled))
                {
                    return HTTPDownloadEx(DOCID, server, docVersion,out cancelled);
                }
                else
                {
                    if (GlobalStuff.fInfo != null)
                    {
                        GlobalStuff.fInfo.Visible = true;
                    }
                }

                return "";
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Failed to download file from the archive server: " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "DownloadStuff.HTTPDownloadEx");
                // Any other failure is reported as not cancelled, so DownloadBalanced goes on to
                // the fallback servers.
                cancelled = false;
                return "";

            }
            finally
            {
                // Closing the file and the response also releases the readers and streams that
                // wrap them.
                if (outputStream != null)
                    outputStream.Close();
                if (myHttpWebResponse != null)
                    myHttpWebResponse.Close();
            }
        }
    }//endof class DownloadStuff

    /// <summary>
    /// Describes one message store; a new instance has empty ID and DisplayName, kind skUnknown and
    /// no mailbox info.
    /// </summary>
    internal class CInfoStore
    {
        public string DisplayName;
        public string ID;
        public Redemption.TxStoreKind StoreType;
        public mailboxInfo mbxInfo;

        public CInfoStore()
        {
            ID = "";
            DisplayName = "";
            StoreType = Redemption.TxStoreKind.skUnknown;
            mbxInfo = null;
        }

        /// <summary>
        /// True only for the public-folders store kind.
        /// </summary>
        public bool IsPublic()
        {
            if (StoreType == Redemption.TxStoreKind.skPublicFolders)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Treats both the ANSI and the Unicode PST formats as PST.
        /// </summary>
        public bool IsPST()
        {
            if (StoreType == Redemption.TxStoreKind.skPstAnsi ||
                StoreType == Redemption.TxStoreKind.skPstUnicode)//ansi pst or unicode pst
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Accepts primary and delegate Exchange mailboxes, public folders and both PST formats;
        /// the default skUnknown and every other kind return false.
        /// </summary>
        public bool IsSupportedStore()
        {
            //supported storagetypes
            if (StoreType == Redemption.TxStoreKind.skPrimaryExchangeMailbox ||
                StoreType == Redemption.TxStoreKind.skDelegateExchangeMailbox ||
                StoreType == Redemption.TxStoreKind.skPublicFolders ||
                StoreType == Redemption.TxStoreKind.skPstAnsi ||
                StoreType == Redemption.TxStoreKind.skPstUnicode)
            {
                return true;
            }
            else
            {
                return false;
            }

        }
    }//enf of class CInfoStore    
}
