/*
 * Runs an HTTP request on a thread-pool thread and reports the outcome through the OnFinish event.
 * StartAsyncWebServiceCall queues WebServiceCall through a delegate's BeginInvoke. WebServiceCall
 * stores the success flag, status code and error message in instance fields. ProcessingCompleted
 * runs when the work ends, completes the call and passes those fields to OnFinish subscribers.
 */
using System;
using System.Net;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Security.Cryptography.X509Certificates;

namespace TelveZa
{
    class BackgroundWeb
    {
        private delegate void DelegateAsyncWebServiceCall(string url);
        public delegate void OnFinishEventHandler(bool bSuccess, int lInfo, string bsInfo);
        /// <summary>
        /// Raised on the worker thread, not the caller's, with the success flag, the HTTP status
        /// code and the error message, which is null on success.
        /// </summary>
        public event OnFinishEventHandler OnFinish;

        /// <summary>
        /// WebServiceCall writes these and ProcessingCompleted reads them after it finishes, so
        /// they carry the result between the two.
        /// </summary>
        private bool _result;
        private int _httpCode;
        private string _error;
        public BackgroundWeb()
        {
        }
        public void StartAsyncWebServiceCall(string url)
        {
            DelegateAsyncWebServiceCall webServiceCallDelegate = WebServiceCall;
            AsyncCallback callback = ProcessingCompleted;

            // Async call the delegate with a callback method
            webServiceCallDelegate.BeginInvoke(url, callback, null);
        }
        void ProcessingCompleted(IAsyncResult asyncResult)
        {
            AsyncResult asyncObj = (AsyncResult)asyncResult;
            DelegateAsyncWebServiceCall call = (DelegateAsyncWebServiceCall)asyncObj.AsyncDelegate;

            // Completes the asynchronous call; WebServiceCall catches its own exceptions, so the
            // outcome is read from the fields.
            call.EndInvoke(asyncResult);

            if (OnFinish != null)
                OnFinish(_result, _httpCode, _error);

        }
        void WebServiceCall(string url)
        {
            HttpWebRequest request;
            HttpWebResponse response;


            try
            {
                // Reset first so that a request failing before any response reports a status code
                // of 0.
                _httpCode = 0;
                request = (HttpWebRequest)WebRequest.Create(url);

                if (GlobalStuff.creds != null)
                {
                    if( GlobalStuff.creds.GetCredential(new Uri(url), "NTLM") == null )
                        GlobalStuff.creds.Add(new Uri(url), "NTLM", GlobalStuff.netCreds);
                    request.Credentials = GlobalStuff.creds;
                    request.PreAuthenticate = true;
                }
                else
                {
                    request.Credentials = CredentialCache.DefaultCredentials;
                }
                response = (HttpWebResponse)request.GetResponse();
                _httpCode = (int)response.StatusCode;
                response.Close();
                _result = true;
                _error = null;
            }
            catch (Exception e)
            {
                Logging.DebugMessage("WebServiceCall failed: " + Logging.FormatError(e),
                    Logging.MsgTypes.msgError,
                    "WebServiceCall");
                _error = e.Message;
                _result = false;

            }
        }
    }
}
