/*
 * Shows a top-most progress window with a caption, a message line, an image and a cancel button. A
 * caller calls Init to set the caption and the bar maximum and to show the form, then calls Update
 * once per step, polls IsStopped between steps, and ends with Done, which closes the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Nornenia.UI;

namespace TelveZa.Forms
{
    public partial class frmProgress : PamFormEx
    {
        public bool IsStopped = false;
        private Image _img;
        /// <summary>
        /// Step counter shared by Load and Update; it is the next value the bar will show.
        /// </summary>
        private int i = 0;
        public frmProgress(Image img, Icon ico)
        {
            this._img = img;
            base.Icon = ico;
            InitializeComponent();
        }

        private void frmProgress_Load(object sender, EventArgs e)
        {
            this.Text = InternTxt.InternationalizeValue("128");
            this.CancelButton.Text = InternTxt.InternationalizeValue("163");

            pictureBox.Image = _img;
            i = 0;

            // Centres the form over the active explorer window: with Left 100, Width 800 and a
            // form width of 540, Left becomes 100 + 400 - 270 = 230.
            this.Left = GlobalStuff.ActiveExplorer.Left + GlobalStuff.ActiveExplorer.Width / 2 - this.Width / 2;
            this.Top = GlobalStuff.ActiveExplorer.Top + GlobalStuff.ActiveExplorer.Height / 2 - this.Height / 2;

            this.Refresh();
        }
        private void CancelButton_Click(object sender, EventArgs e)
        {
            // Only records the request; the form stays open, so running work must read IsStopped
            // to stop.
            IsStopped = true;
        }
        #region Public Functions
        public void Done()
        {
            IsStopped = false;
            Logging.DebugMessage("Finsihed", Logging.MsgTypes.msgDebug, "frmProgress.Done");
            this.Close();
        }
        public void Update(string msgText)
        {
            // Wraps the counter so the bar stays within its maximum: with Maximum 3, successive
            // calls show 0, 1, 2, 0, 1.
            i = i % pbProgress.Maximum;

            pbProgress.Value = i;
            if (string.IsNullOrEmpty(msgText))
                Logging.DebugMessage(i + "/" + pbProgress.Maximum + " Text = "+ msgText , Logging.MsgTypes.msgDebug, "frmProgress.Update");
            else
                Logging.DebugMessage(i + "/" + pbProgress.Maximum, Logging.MsgTypes.msgDebug, "frmProgress.Update");
            lblText.Text = msgText;
            this.Refresh();
            i++;
        }
        public void Init(string txt, int max_val)
        {
            IsStopped = false;
            Logging.DebugMessage("Caption = " + txt + ", Max = " + max_val, Logging.MsgTypes.msgDebug, "frmProgress.Init");
            lblCaption.Text = txt;
            pbProgress.Value = 0;
            pbProgress.Maximum = max_val;
            this.Show();
            this.Refresh();
        }
        #endregion
    }
}
