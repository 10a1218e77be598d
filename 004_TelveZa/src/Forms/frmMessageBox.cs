/*
 * Shows a message dialog whose text, details, title and image are set through properties before
 * display and copied into the controls only on Load. A Details button toggles between the full
 * designed height, which includes the details panel, and a height without it; the dialog opens in
 * the shorter state and hides the button when there is no detail text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TelveZa;
using Nornenia.UI;

namespace TelveZa.Forms
{
	public partial class frmMessageBox : PamFormEx
	{
    private bool mDetailsVisible;
	  private string mText;
	  private string mDetailText;
    private string mTitle;
    private Image mIcon = null;

    public string Message
	  {
      get { return mText; }
      set { mText = value; }
	  }

    public string Details
    {
      get { return mDetailText; }
      set { mDetailText = value; }
    }

    public string Title
    {
      get { return mTitle; }
      set { mTitle = value; }
    }

    public Image MessageIcon
    {
      get { return mIcon; }
      set { mIcon = value; }
    }

    public frmMessageBox()
		{
			InitializeComponent();

      if (GlobalStuff.ActiveExplorer != null)
      {
        this.Left = GlobalStuff.ActiveExplorer.Left + GlobalStuff.ActiveExplorer.Width / 2 - this.Width / 2;
        this.Top = GlobalStuff.ActiveExplorer.Top + GlobalStuff.ActiveExplorer.Height / 2 - this.Height / 2;
      }
      else
      {
        this.StartPosition = FormStartPosition.CenterScreen;
      }
      // Taken right after InitializeComponent, so it is the full height including pnlDetail; both
      // branches of SwitchDetails size the form from it.
      _initHeight = this.Height;
    }

    private void CommandClose_Click(object sender, EventArgs e)
    {
        this.Close();
    }

    private void CommandDetails_Click(object sender, EventArgs e)
    {
      SwitchDetails(mDetailsVisible);
    }

    private int _initHeight;

    /// <summary>
    /// Branches on mDetailsVisible; when shrinking, MinimumSize drops to 120 before Height is cut,
    /// since a form cannot be shorter than its minimum; with pnlDetail 298 high the new height is
    /// _initHeight - 298.
    /// </summary>
    private void SwitchDetails(bool newVal)
    {
      if (mDetailsVisible)
      {
        mDetailsVisible = false;
        this.MinimumSize = new Size(520, 360);
        this.Height = _initHeight;
        TextDetails.Visible = true;
        CommandDetails.Text = InternTxt.InternationalizeValue("753");
      }
      else
      {
        mDetailsVisible = true;
        TextDetails.Visible = false;
        this.MinimumSize = new Size(520, 120);
        this.Height = _initHeight - pnlDetail.Height;
        CommandDetails.Text = InternTxt.InternationalizeValue("754");
      }
    }

    private void frmMessageBox_Load(object sender, EventArgs e)
    {
      if (String.IsNullOrEmpty(mTitle))
      {
        Text = InternTxt.InternationalizeValue("140");
      }
      else
      {
        Text = mTitle;
      }
      CommandDetails.Text = InternTxt.InternationalizeValue("754");
      CommandClose.Text = InternTxt.InternationalizeValue("166");
      TextDetails.Text = mDetailText;
      TextMessage.Text = mText;
      this.pictureBox.Image = mIcon;

      // mDetailsVisible starts false, so this takes the shrinking branch and sets the button text.
      SwitchDetails(false);
      if (string.IsNullOrEmpty(mDetailText))
      {
        CommandDetails.Visible = false;
      }
    }
	}
}
