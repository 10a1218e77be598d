namespace TelveZa.Forms {
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Nornenia.UI;
	
	internal partial class frmInfo : PamFormEx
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

    //NOTE: The following procedure is required by the Windows Form Designer
    //It can be modified using the Windows Form Designer.  
    //Do not modify it using the code editor.
    private System.Windows.Forms.Label lblText;
    private System.Windows.Forms.Label lblCaption;
    private System.Windows.Forms.PictureBox pictureBox;

    private void InitializeComponent()
    {
      this.lblText = new System.Windows.Forms.Label();
      this.lblCaption = new System.Windows.Forms.Label();
      this.pictureBox = new System.Windows.Forms.PictureBox();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
      this.SuspendLayout();
      // 
      // lblText
      // 
      this.lblText.AutoSize = true;
      this.lblText.Location = new System.Drawing.Point(50, 34);
      this.lblText.MaximumSize = new System.Drawing.Size(350, 0);
      this.lblText.Name = "lblText";
      this.lblText.Size = new System.Drawing.Size(29, 13);
      this.lblText.TabIndex = 7;
      this.lblText.Text = "Text";
      // 
      // lblCaption
      // 
      this.lblCaption.AutoSize = true;
      this.lblCaption.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
      this.lblCaption.Location = new System.Drawing.Point(50, 15);
      this.lblCaption.MaximumSize = new System.Drawing.Size(350, 0);
      this.lblCaption.Name = "lblCaption";
      this.lblCaption.Size = new System.Drawing.Size(50, 13);
      this.lblCaption.TabIndex = 6;
      this.lblCaption.Text = "Caption";
      // 
      // pictureBox
      // 
      this.pictureBox.Image = global::TelveZa.Properties.Resources.messagesave;
      this.pictureBox.Location = new System.Drawing.Point(12, 15);
      this.pictureBox.Name = "pictureBox";
      this.pictureBox.Size = new System.Drawing.Size(32, 32);
      this.pictureBox.TabIndex = 5;
      this.pictureBox.TabStop = false;
      // 
      // frmInfo
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(415, 64);
      this.Controls.Add(this.lblText);
      this.Controls.Add(this.lblCaption);
      this.Controls.Add(this.pictureBox);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Location = new System.Drawing.Point(0, 0);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "frmInfo";
      this.Padding = new System.Windows.Forms.Padding(9);
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.Text = "frmInfo";
      this.Load += new System.EventHandler(this.frmInfo_Load);
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
  }
}
