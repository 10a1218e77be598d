using System;
using System.Threading;
using Nornenia.UI;
using TelveZa.Properties;

namespace TelveZa.Forms
{
    /// <summary>
    /// Hidden form, made on Outlook's UI thread at startup and never shown. It runs the upload of a
    /// changed archived item as a new version off the UI thread, and brings the outcome back to
    /// the UI thread through its handle.
    /// </summary>
    internal class frmOutlookListener : PamFormEx
    {
        private delegate void DelegateCreateNewDocumentInstanceCompleted(actionResult result);

        public frmOutlookListener()
        {
            this.ShowInTaskbar = false;
            // The handle must exist before a worker calls Invoke: without it InvokeRequired is
            // false and the completion would run on the worker thread.
            CreateHandle();
        }

        /// <summary>
        /// Returns at once. The worker uploads tempFile as a new version of itemInfo, then deletes
        /// the temporary files named in info (the original only when it was a download, not the
        /// offline cache's copy) and reports a failure on the UI thread.
        /// </summary>
        public void BeginCreateNewDocumentInstance(string tempFile, itemInfo itemInfo, int action, bool showDialog, CreateVersionInfo info)
        {
            try
            {
                Logging.DebugMessage("DOCID = " + info.MsgShortcutDOCID + ", file = " + tempFile, Logging.MsgTypes.msgDebug, "frmOutlookListener.BeginCreateNewDocumentInstance");
                // An STA thread, because MAIN.CreateNewDocumentInstance shows its frmInfo on the
                // calling thread when showDialog is set.
                Thread worker = new Thread(delegate()
                {
                    actionResult result = null;
                    try
                    {
                        result = MAIN.CreateNewDocumentInstance(tempFile, itemInfo, action, showDialog);
                    }
                    catch (Exception ex)
                    {
                        Logging.DebugMessage("Error = " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "frmOutlookListener.CreateNewDocumentInstance");
                    }

                    Misc.DeleteFile(info.MsgPathNew);
                    if (!info.IsFromCache)
                        Misc.DeleteFile(info.MsgPathOld);

                    CreateNewDocumentInstanceCompleted(result);
                });
                worker.SetApartmentState(ApartmentState.STA);
                worker.IsBackground = true;
                worker.Start();
            }
            catch (Exception exp)
            {
                Logging.DebugMessage("Error = " + Logging.FormatError(exp), Logging.MsgTypes.msgError, "frmOutlookListener.BeginCreateNewDocumentInstance");
            }
        }

        private void CreateNewDocumentInstanceCompleted(actionResult result)
        {
            try
            {
                if (InvokeRequired)
                {
                    Invoke(new DelegateCreateNewDocumentInstanceCompleted(CreateNewDocumentInstanceCompleted), result);
                }
                else if (result == null || result.Result != Errors.AddinErrors.Success)
                {
                    Misc.ShowError(InternTxt.txtTitleError, InternTxt.txtErrorCreatingNewDocInstance, (result == null) ? "" : result.Text, Resources.error);
                }
            }
            catch (Exception exp)
            {
                Logging.DebugMessage("Error = " + Logging.FormatError(exp), Logging.MsgTypes.msgError, "frmOutlookListener.CreateNewDocumentInstanceCompleted");
            }
        }

        /// <summary>
        /// Called when Outlook quits.
        /// </summary>
        public void KillHim()
        {
            Close();
            Dispose();
        }
    }
}
