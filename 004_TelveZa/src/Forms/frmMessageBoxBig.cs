/*
 * Shows a message with an icon above a list of folder limit entries, sorted so later ByDate values
 * come first. Callers set Title, Message, MessageIcon and DetailStruct before the form loads; the
 * Load handler copies them into the controls, rebuilds the list columns with localized headers and
 * fills the rows through ViewData. The constructor places the window over the center of
 * GlobalStuff.ActiveExplorer. The details button and the small picture both call SwitchDetails,
 * which toggles between a taller resizable window and a short fixed tool window.
 */
using System.Windows.Forms;

namespace TelveZa.Forms
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using Nornenia.UI;

	public class frmMessageBoxBig : PamFormEx
	{
		private System.ComponentModel.IContainer components;
		private PictureBox pictureBox;
		private Label tbMessage;
		private Nornenia.UI.RoundedButton CommandClose;
		private Nornenia.UI.RoundedButton btnDetails;
		private TextBox tbDetails;
		private GroupBox grbDetails;
		private FlowLayoutPanel flowButtons;
		private Panel pnlTop;
		private Nornenia.UI.RoundedButton btnNo;
		private Nornenia.UI.RoundedButton btnYes;
		private Nornenia.UI.RoundedButton btnCancel;
		private RichTextBox rtbDetails;
		private PictureBox pbDetails;
		private Panel pnlMidle;
		private TextBox tbShowDetails;
		private Label lbShowDetails;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.pictureBox = new System.Windows.Forms.PictureBox();
			this.tbMessage = new System.Windows.Forms.Label();
			this.CommandClose = new Nornenia.UI.RoundedButton();
			this.btnDetails = new Nornenia.UI.RoundedButton();
			this.tbDetails = new System.Windows.Forms.TextBox();
			this.grbDetails = new System.Windows.Forms.GroupBox();
			this.pbDetails = new System.Windows.Forms.PictureBox();
			this.tbShowDetails = new System.Windows.Forms.TextBox();
			this.flowButtons = new System.Windows.Forms.FlowLayoutPanel();
			this.btnCancel = new Nornenia.UI.RoundedButton();
			this.btnNo = new Nornenia.UI.RoundedButton();
			this.btnYes = new Nornenia.UI.RoundedButton();
			this.rtbDetails = new System.Windows.Forms.RichTextBox();
			this.pnlTop = new System.Windows.Forms.Panel();
			this.lbShowDetails = new System.Windows.Forms.Label();
			this.pnlMidle = new System.Windows.Forms.Panel();
			this.lvDetails = new System.Windows.Forms.ListView();
			this.folder = new System.Windows.Forms.ColumnHeader();
			this.limit = new System.Windows.Forms.ColumnHeader();
			this.value = new System.Windows.Forms.ColumnHeader();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
			this.grbDetails.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbDetails)).BeginInit();
			this.flowButtons.SuspendLayout();
			this.pnlTop.SuspendLayout();
			this.pnlMidle.SuspendLayout();
			this.SuspendLayout();
			// 
			// pictureBox
			// 
			this.pictureBox.Image = global::TelveZa.Properties.Resources.messagesave;
			this.pictureBox.Location = new System.Drawing.Point(12, 12);
			this.pictureBox.Name = "pictureBox";
			this.pictureBox.Size = new System.Drawing.Size(32, 32);
			this.pictureBox.TabIndex = 2;
			this.pictureBox.TabStop = false;
			// 
			// tbMessage
			// 
			this.tbMessage.AutoSize = true;
			this.tbMessage.Location = new System.Drawing.Point(50, 12);
			this.tbMessage.MaximumSize = new System.Drawing.Size(450, 43);
			this.tbMessage.Name = "tbMessage";
			this.tbMessage.Size = new System.Drawing.Size(71, 13);
			this.tbMessage.TabIndex = 0;
			this.tbMessage.Text = "TextMessage";
			// 
			// CommandClose
			// 
			this.CommandClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.CommandClose.BackColor = System.Drawing.Color.Transparent;
			this.CommandClose.DialogResult = System.Windows.Forms.DialogResult.None;
			this.CommandClose.Location = new System.Drawing.Point(246, 3);
			this.CommandClose.Name = "CommandClose";
			this.CommandClose.Size = new System.Drawing.Size(28, 20);
			this.CommandClose.TabIndex = 2;
			this.CommandClose.Text = "Close";
			this.CommandClose.Visible = false;
			this.CommandClose.Click += new System.EventHandler(this.CommandClose_Click);
			// 
			// btnDetails
			// 
			this.btnDetails.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnDetails.BackColor = System.Drawing.Color.Transparent;
			this.btnDetails.DialogResult = System.Windows.Forms.DialogResult.None;
			this.btnDetails.Location = new System.Drawing.Point(451, 24);
			this.btnDetails.Name = "btnDetails";
			this.btnDetails.Size = new System.Drawing.Size(32, 20);
			this.btnDetails.TabIndex = 1;
			this.btnDetails.Text = "+";
			this.btnDetails.Visible = false;
			this.btnDetails.Click += new System.EventHandler(this.CommandDetails_Click);
			// 
			// tbDetails
			// 
			this.tbDetails.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.tbDetails.Location = new System.Drawing.Point(412, 24);
			this.tbDetails.Multiline = true;
			this.tbDetails.Name = "tbDetails";
			this.tbDetails.ReadOnly = true;
			this.tbDetails.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.tbDetails.Size = new System.Drawing.Size(23, 20);
			this.tbDetails.TabIndex = 0;
			this.tbDetails.Visible = false;
			// 
			// grbDetails
			// 
			this.grbDetails.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.grbDetails.Controls.Add(this.pbDetails);
			this.grbDetails.Location = new System.Drawing.Point(367, 12);
			this.grbDetails.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
			this.grbDetails.Name = "grbDetails";
			this.grbDetails.Size = new System.Drawing.Size(32, 11);
			this.grbDetails.TabIndex = 0;
			this.grbDetails.TabStop = false;
			this.grbDetails.Visible = false;
			// 
			// pbDetails
			// 
			this.pbDetails.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.pbDetails.Location = new System.Drawing.Point(-28, 3);
			this.pbDetails.Name = "pbDetails";
			this.pbDetails.Size = new System.Drawing.Size(9, 9);
			this.pbDetails.TabIndex = 3;
			this.pbDetails.TabStop = false;
			this.pbDetails.Click += new System.EventHandler(this.pbDetails_Click);
			// 
			// tbShowDetails
			// 
			this.tbShowDetails.BackColor = System.Drawing.SystemColors.Window;
			this.tbShowDetails.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.tbShowDetails.Cursor = System.Windows.Forms.Cursors.Arrow;
			this.tbShowDetails.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.tbShowDetails.Location = new System.Drawing.Point(319, 24);
			this.tbShowDetails.Name = "tbShowDetails";
			this.tbShowDetails.ReadOnly = true;
			this.tbShowDetails.Size = new System.Drawing.Size(40, 14);
			this.tbShowDetails.TabIndex = 3;
			this.tbShowDetails.Text = " Details ";
			this.tbShowDetails.Visible = false;
			this.tbShowDetails.WordWrap = false;
			// 
			// flowButtons
			// 
			this.flowButtons.Controls.Add(this.btnCancel);
			this.flowButtons.Controls.Add(this.btnNo);
			this.flowButtons.Controls.Add(this.btnYes);
			this.flowButtons.Controls.Add(this.CommandClose);
			this.flowButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.flowButtons.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
			this.flowButtons.Location = new System.Drawing.Point(0, 250);
			this.flowButtons.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
			this.flowButtons.Name = "flowButtons";
			this.flowButtons.Size = new System.Drawing.Size(514, 25);
			this.flowButtons.TabIndex = 1;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.BackColor = System.Drawing.Color.Transparent;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(432, 3);
			this.btnCancel.Margin = new System.Windows.Forms.Padding(3, 3, 12, 3);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(70, 20);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Cancel";
			// 
			// btnNo
			// 
			this.btnNo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnNo.BackColor = System.Drawing.Color.Transparent;
			this.btnNo.DialogResult = System.Windows.Forms.DialogResult.No;
			this.btnNo.Location = new System.Drawing.Point(356, 3);
			this.btnNo.Name = "btnNo";
			this.btnNo.Size = new System.Drawing.Size(70, 20);
			this.btnNo.TabIndex = 3;
			this.btnNo.Text = "No";
			// 
			// btnYes
			// 
			this.btnYes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnYes.BackColor = System.Drawing.Color.Transparent;
			this.btnYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this.btnYes.Location = new System.Drawing.Point(280, 3);
			this.btnYes.Name = "btnYes";
			this.btnYes.Size = new System.Drawing.Size(70, 20);
			this.btnYes.TabIndex = 2;
			this.btnYes.Text = "Yes";
			// 
			// rtbDetails
			// 
			this.rtbDetails.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.rtbDetails.BackColor = System.Drawing.SystemColors.Window;
			this.rtbDetails.Location = new System.Drawing.Point(483, 12);
			this.rtbDetails.Name = "rtbDetails";
			this.rtbDetails.ReadOnly = true;
			this.rtbDetails.Size = new System.Drawing.Size(28, 24);
			this.rtbDetails.TabIndex = 1;
			this.rtbDetails.Text = "";
			this.rtbDetails.Visible = false;
			this.rtbDetails.WordWrap = false;
			// 
			// pnlTop
			// 
			this.pnlTop.Controls.Add(this.rtbDetails);
			this.pnlTop.Controls.Add(this.pictureBox);
			this.pnlTop.Controls.Add(this.tbShowDetails);
			this.pnlTop.Controls.Add(this.tbMessage);
			this.pnlTop.Controls.Add(this.tbDetails);
			this.pnlTop.Controls.Add(this.grbDetails);
			this.pnlTop.Controls.Add(this.btnDetails);
			this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlTop.Location = new System.Drawing.Point(0, 0);
			this.pnlTop.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
			this.pnlTop.Name = "pnlTop";
			this.pnlTop.Size = new System.Drawing.Size(514, 54);
			this.pnlTop.TabIndex = 3;
			// 
			// lbShowDetails
			// 
			this.lbShowDetails.AutoSize = true;
			this.lbShowDetails.Location = new System.Drawing.Point(12, 5);
			this.lbShowDetails.MaximumSize = new System.Drawing.Size(450, 43);
			this.lbShowDetails.Name = "lbShowDetails";
			this.lbShowDetails.Size = new System.Drawing.Size(101, 13);
			this.lbShowDetails.TabIndex = 4;
			this.lbShowDetails.Text = "Folders out by limit:";
			// 
			// pnlMidle
			// 
			this.pnlMidle.Controls.Add(this.lvDetails);
			this.pnlMidle.Controls.Add(this.lbShowDetails);
			this.pnlMidle.Controls.Add(this.flowButtons);
			this.pnlMidle.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlMidle.Location = new System.Drawing.Point(0, 54);
			this.pnlMidle.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
			this.pnlMidle.Name = "pnlMidle";
			this.pnlMidle.Size = new System.Drawing.Size(514, 275);
			this.pnlMidle.TabIndex = 4;
			// 
			// lvDetails
			// 
			this.lvDetails.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.lvDetails.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.folder,
			this.limit,
			this.value});
			this.lvDetails.FullRowSelect = true;
			this.lvDetails.Location = new System.Drawing.Point(12, 23);
			this.lvDetails.MultiSelect = false;
			this.lvDetails.Name = "lvDetails";
			this.lvDetails.Size = new System.Drawing.Size(490, 224);
			this.lvDetails.TabIndex = 2;
			this.lvDetails.UseCompatibleStateImageBehavior = false;
			this.lvDetails.View = System.Windows.Forms.View.Details;
			// 
			// folder
			// 
			this.folder.Text = "Folder";
			this.folder.Width = 192;
			// 
			// limit
			// 
			this.limit.Text = "Limit";
			this.limit.Width = 134;
			// 
			// value
			// 
			this.value.Text = "Value";
			this.value.Width = 157;
			// 
			// frmMessageBoxBig
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(514, 329);
			this.Controls.Add(this.pnlMidle);
			this.Controls.Add(this.pnlTop);
			this.Location = new System.Drawing.Point(0, 0);
			this.MinimumSize = new System.Drawing.Size(520, 120);
			this.Name = "frmMessageBoxBig";
			this.ShowIcon = false;
			this.Text = "Message";
			this.Load += new System.EventHandler(this.frmMessageBoxBig_Load);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
			this.grbDetails.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pbDetails)).EndInit();
			this.flowButtons.ResumeLayout(false);
			this.pnlTop.ResumeLayout(false);
			this.pnlTop.PerformLayout();
			this.pnlMidle.ResumeLayout(false);
			this.pnlMidle.PerformLayout();
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Read only by the Load handler, so a value set after the form has loaded does not reach
		/// tbMessage.
		/// </summary>
		public string Message
		{
			get
			{
				return this._text;
			}
			set
			{
				this._text = value;
			}
		}

		public string Details
		{
			get
			{
				return this._detailText;
			}
			set
			{
				this._detailText = value;
			}
		}

		public List<FolderLimitDetails> DetailStruct
		{
			get
			{
				return this._detailStruct;
			}
			set
			{
				this._detailStruct = value;
			}
		}

		public string Title
		{
			get
			{
				return this._title;
			}
			set
			{
				this._title = value;
			}
		}

		/// <summary>
		/// Copied into pictureBox on Load, replacing the designer's default image; a null value
		/// leaves the picture empty.
		/// </summary>
		public Image MessageIcon
		{
			get
			{
				return this._icon;
			}
			set
			{
				this._icon = value;
			}
		}

		#endregion

		#region Variables
		private ListView lvDetails;
		private ColumnHeader folder;
		private ColumnHeader limit;
		private ColumnHeader value;

		private string _text = null;
		private string _detailText = null;
		/// <summary>
		/// Starts true, so the first SwitchDetails call takes the branch that enlarges the window.
		/// </summary>
		private bool _detailsVisible = true;
		/// <summary>
		/// Starts as an empty list, so a caller that never sets DetailStruct gets an empty table; a
		/// null set through DetailStruct reaches Sort in ViewData and throws.
		/// </summary>
		private List<FolderLimitDetails> _detailStruct = new List<FolderLimitDetails>();
		private string _title = null;
		private Image _icon = null;
		#endregion

		#region Constructor
		public frmMessageBoxBig()
		{
			//
			// Required for Windows Form Designer support
			//
			this.InitializeComponent();

			// Centers on the explorer using the form's current size; for example, explorer Left
			// 100 and Width 1000 with a form Width of 530 gives 100 + 500 - 265 = 335.
			this.Left = GlobalStuff.ActiveExplorer.Left + GlobalStuff.ActiveExplorer.Width / 2 - this.Width / 2;
			this.Top = GlobalStuff.ActiveExplorer.Top + GlobalStuff.ActiveExplorer.Height / 2 - this.Height / 2;
		}
		#endregion

		#region Form Actions

		private void frmMessageBoxBig_Load(object sender, EventArgs e)
		{
			if (_title == null || _title == "")
			{
				this.Text = InternTxt.InternationalizeValue("142");
			}
			else
			{
				this.Text = _title;
			}
			this.btnYes.Text = InternTxt.InternationalizeValue("161");
			this.btnNo.Text = InternTxt.InternationalizeValue("162");
			this.btnCancel.Text = InternTxt.InternationalizeValue("163");
			this.lbShowDetails.Text = InternTxt.InternationalizeValue("446");

			this.tbMessage.Text = this._text;
			this.pictureBox.Image = this._icon;

			lvDetails.View = View.Details;
			// The designer's columns are removed and rebuilt so the headers carry localized text.
			lvDetails.Columns.Clear();

			ColumnHeader colHead;

			// Ten pixels are held back and the rest is split one half, one quarter, one quarter;
			// with the designer width of 490 this gives 240, 120 and 120.
			int nRemainingWidth = lvDetails.Width - 10;

			colHead = new ColumnHeader();
			colHead.Name = "folder"; 
			colHead.Text = InternTxt.InternationalizeValue("877");
			colHead.Tag = InternTxt.InternationalizeValue("877");
			colHead.Width = nRemainingWidth/2;
			lvDetails.Columns.Add(colHead);

			colHead = new ColumnHeader();
			colHead.Name = "limit"; 
			colHead.Text = InternTxt.InternationalizeValue("442");
			colHead.Tag = InternTxt.InternationalizeValue("442");
			colHead.Width = nRemainingWidth/4;
			lvDetails.Columns.Add(colHead);

			colHead = new ColumnHeader();
			colHead.Name = "value"; 
			colHead.Text = InternTxt.InternationalizeValue("447");
			colHead.Tag = InternTxt.InternationalizeValue("447");
			colHead.Width = nRemainingWidth/4;
			lvDetails.Columns.Add(colHead);

			ViewData();
		}
		#endregion

		#region ListView

		private void ViewData()
		{
			lvDetails.Items.Clear();
			// Sorts the caller's own list in place, so the DetailStruct list is reordered too;
			// List.Sort is not stable, so entries with equal dates may come out in any order.
			_detailStruct.Sort(new FolderLimitDetailsComparer());

			foreach (FolderLimitDetails limitInfo in _detailStruct)
			{
				ListViewItem item = new ListViewItem();

				// Text and the two subitems follow the column order folder, limit, value.
				item.Text = limitInfo.FolderName;
				item.SubItems.Add(limitInfo.Limit);
				item.SubItems.Add(limitInfo.Value);
				
				lvDetails.Items.Add(item);
			}
		}
		#endregion

		private void CommandClose_Click(object sender, EventArgs e)
		{

		}

		private void CommandDetails_Click(object sender, EventArgs e)
		{
			SwitchDetails();
		}

		private void pbDetails_Click(object sender, EventArgs e)
		{
			SwitchDetails();
		}

		private void SwitchDetails()
		{
			// The enlarging branch leaves pbDetails' image as it is; the shrinking branch also
			// hides rtbDetails and sets the plus image.
			if (_detailsVisible)
			{
				this._detailsVisible = false;
				this.MinimumSize = new Size(520, 240);
				this.FormBorderStyle = FormBorderStyle.Sizable;
				this.Height = 360;
				this.MinimizeBox = true;
				this.MaximizeBox = true;
			}
			else
			{
				this._detailsVisible = true;
				this.rtbDetails.Visible = false;
				this.MinimumSize = new Size(520, 145);
				this.MinimizeBox = false;
				this.MaximizeBox = false;
				this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
				this.Height = 145;
				this.pbDetails.Image = TelveZa.Properties.Resources.plus;
			}
		}
	}
}
