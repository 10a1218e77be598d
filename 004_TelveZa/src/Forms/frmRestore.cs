using System;
using System.Windows.Forms;
using Nornenia.UI;

namespace TelveZa.Forms
{
    /// <summary>
    /// Asks before archived items are restored. The "also delete from archive" choice is not
    /// returned by the dialog: OK stores it in GlobalStuff.mLastDeleteCheckboxStatus (and the
    /// registry), where the callers read it after ShowDialog.
    /// </summary>
    internal partial class frmRestore : PamFormEx
    {
        private string mMessage;

        public frmRestore(string message)
        {
            InitializeComponent();
            mMessage = message;
            InitValues();
        }

        /// <summary>
        /// Sets the texts and starts the check box from the choice made last time.
        /// </summary>
        public void InitValues()
        {
            this.Text = InternTxt.InternationalizeValue("340");
            this.lblText.Text = mMessage;
            this.chkDeleteFromArchive.Text = InternTxt.InternationalizeValue("342");
            this.CommandOk.Text = InternTxt.InternationalizeValue("344");
            this.CommandCancel.Text = InternTxt.InternationalizeValue("163");
            this.chkDeleteFromArchive.Checked = GlobalStuff.mLastDeleteCheckboxStatus;
        }

        private void CommandOk_Click(object sender, EventArgs e)
        {
            Logging.DebugMessage("Delete from archive = " + chkDeleteFromArchive.Checked, Logging.MsgTypes.msgDebug, "frmRestore.CommandOk_Click");
            Config.SaveLASTDELETECHECKBOXSTATUS(chkDeleteFromArchive.Checked);
        }
    }
}
