using System;
using System.Windows.Forms;
using Nornenia.UI;

namespace TelveZa.Forms
{
    /// <summary>
    /// Asks before archived items are deleted. The "also delete from archive" choice is not
    /// returned by the dialog: OK stores it in GlobalStuff.mLastDeleteCheckboxStatus (and the
    /// registry), where the caller reads it after ShowDialog.
    /// </summary>
    internal partial class frmDelete : PamFormEx
    {
        private string mMessage;

        public frmDelete(string message)
        {
            InitializeComponent();
            mMessage = message;
        }

        private void frmDelete_Load(object sender, EventArgs e)
        {
            this.Text = InternTxt.InternationalizeValue("244");
            this.lblText.Text = mMessage;
            this.chkDeleteFromArchive.Text = InternTxt.InternationalizeValue("246");
            this.CommandOk.Text = InternTxt.InternationalizeValue("160");
            this.CommandCancel.Text = InternTxt.InternationalizeValue("163");
            // Starts from the choice made last time, in this dialog or in the restore dialog.
            this.chkDeleteFromArchive.Checked = GlobalStuff.mLastDeleteCheckboxStatus;
        }

        private void CommandOk_Click(object sender, EventArgs e)
        {
            Logging.DebugMessage("Delete from archive = " + chkDeleteFromArchive.Checked, Logging.MsgTypes.msgDebug, "frmDelete.CommandOk_Click");
            Config.SaveLASTDELETECHECKBOXSTATUS(chkDeleteFromArchive.Checked);
        }
    }
}
