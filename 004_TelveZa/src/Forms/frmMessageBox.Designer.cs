namespace TelveZa.Forms {
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using TelveZa;
	using Nornenia.UI;
	
	public partial class frmMessageBox : PamFormEx
	{
    private System.ComponentModel.IContainer components = null;
  
  //Form overrides dispose to clean up the component list.
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if ((components != null))
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    //NOTE: The following procedure is required by the Windows Form Designer
    //It can be modified using the Windows Form Designer.  
    //Do not modify it using the code editor.
    private System.Windows.Forms.PictureBox pictureBox;
    private System.Windows.Forms.Label TextMessage;
    private RoundedButton CommandClose;
    private RoundedButton CommandDetails;
    private System.Windows.Forms.Panel pnlHeader;
    private System.Windows.Forms.Panel pnlDetail;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.TextBox TextDetails;
 
    private void InitializeComponent()
    {
      this.pictureBox = new System.Windows.Forms.PictureBox();
      this.TextMessage = new System.Windows.Forms.Label();
      this.CommandClose = new Nornenia.UI.RoundedButton();
      this.CommandDetails = new Nornenia.UI.RoundedButton();
      this.pnlHeader = new System.Windows.Forms.Panel();
      this.pnlDetail = new System.Windows.Forms.Panel();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.TextDetails = new System.Windows.Forms.TextBox();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
      this.pnlHeader.SuspendLayout();
      this.pnlDetail.SuspendLayout();
      this.groupBox1.SuspendLayout();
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
      // TextMessage
      // 
      this.TextMessage.AutoSize = true;
      this.TextMessage.Location = new System.Drawing.Point(50, 12);
      this.TextMessage.MaximumSize = new System.Drawing.Size(450, 43);
      this.TextMessage.Name = "TextMessage";
      this.TextMessage.Size = new System.Drawing.Size(71, 13);
      this.TextMessage.TabIndex = 0;
      this.TextMessage.Text = "TextMessage";
      // 
      // CommandClose
      // 
      this.CommandClose.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
      this.CommandClose.BackColor = System.Drawing.Color.Transparent;
      this.CommandClose.DialogResult = System.Windows.Forms.DialogResult.None;
      this.CommandClose.Location = new System.Drawing.Point(392, 71);
      this.CommandClose.Name = "CommandClose";
      this.CommandClose.Size = new System.Drawing.Size(111, 20);
      this.CommandClose.TabIndex = 2;
      this.CommandClose.Text = "Close";
      this.CommandClose.Click += new System.EventHandler(this.CommandClose_Click);
      // 
      // CommandDetails
      // 
      this.CommandDetails.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
      this.CommandDetails.BackColor = System.Drawing.Color.Transparent;
      this.CommandDetails.DialogResult = System.Windows.Forms.DialogResult.None;
      this.CommandDetails.Location = new System.Drawing.Point(275, 71);
      this.CommandDetails.Name = "CommandDetails";
      this.CommandDetails.Size = new System.Drawing.Size(111, 20);
      this.CommandDetails.TabIndex = 1;
      this.CommandDetails.Text = "Details...";
      this.CommandDetails.Click += new System.EventHandler(this.CommandDetails_Click);
      // 
      // pnlHeader
      // 
      this.pnlHeader.Controls.Add(this.CommandDetails);
      this.pnlHeader.Controls.Add(this.CommandClose);
      this.pnlHeader.Controls.Add(this.TextMessage);
      this.pnlHeader.Controls.Add(this.pictureBox);
      this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Top;
      this.pnlHeader.Location = new System.Drawing.Point(0, 0);
      this.pnlHeader.Name = "pnlHeader";
      this.pnlHeader.Size = new System.Drawing.Size(514, 100);
      this.pnlHeader.TabIndex = 3;
      // 
      // pnlDetail
      // 
      this.pnlDetail.Controls.Add(this.groupBox1);
      this.pnlDetail.Dock = System.Windows.Forms.DockStyle.Fill;
      this.pnlDetail.Location = new System.Drawing.Point(0, 100);
      this.pnlDetail.Name = "pnlDetail";
      this.pnlDetail.Padding = new System.Windows.Forms.Padding(3, 0, 3, 3);
      this.pnlDetail.Size = new System.Drawing.Size(514, 298);
      this.pnlDetail.TabIndex = 5;
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.TextDetails);
      this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.groupBox1.Location = new System.Drawing.Point(3, 0);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(508, 295);
      this.groupBox1.TabIndex = 0;
      this.groupBox1.TabStop = false;
      // 
      // TextDetails
      // 
      this.TextDetails.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
      this.TextDetails.BackColor = System.Drawing.SystemColors.InactiveBorder;
      this.TextDetails.Location = new System.Drawing.Point(12, 20);
      this.TextDetails.Multiline = true;
      this.TextDetails.Name = "TextDetails";
      this.TextDetails.ReadOnly = true;
      this.TextDetails.ScrollBars = System.Windows.Forms.ScrollBars.Both;
      this.TextDetails.Size = new System.Drawing.Size(490, 266);
      this.TextDetails.TabIndex = 0;
      // 
      // frmMessageBox
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(514, 398);
      this.Controls.Add(this.pnlDetail);
      this.Controls.Add(this.pnlHeader);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.Location = new System.Drawing.Point(0, 0);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.MinimumSize = new System.Drawing.Size(520, 360);
      this.Name = "frmMessageBox";
      this.ShowIcon = false;
      this.Text = "Message";
      this.Load += new System.EventHandler(this.frmMessageBox_Load);
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
      this.pnlHeader.ResumeLayout(false);
      this.pnlHeader.PerformLayout();
      this.pnlDetail.ResumeLayout(false);
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      this.ResumeLayout(false);
    }
    #endregion
	}
}
