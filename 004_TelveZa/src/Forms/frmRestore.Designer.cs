namespace TelveZa.Forms {
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Nornenia.UI;

	internal partial class frmRestore : PamFormEx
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
    private System.Windows.Forms.Label lblText;
    private System.Windows.Forms.CheckBox chkDeleteFromArchive;
    private RoundedButton CommandOk;
    private RoundedButton CommandCancel;

    private void InitializeComponent()
    {
      this.pictureBox = new System.Windows.Forms.PictureBox();
      this.lblText = new System.Windows.Forms.Label();
      this.chkDeleteFromArchive = new System.Windows.Forms.CheckBox();
      this.CommandOk = new Nornenia.UI.RoundedButton();
      this.CommandCancel = new Nornenia.UI.RoundedButton();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
      this.SuspendLayout();
      // 
      // pictureBox
      // 
      this.pictureBox.Image = global::TelveZa.Properties.Resources.restore_big;
      this.pictureBox.Location = new System.Drawing.Point(12, 15);
      this.pictureBox.Name = "pictureBox";
      this.pictureBox.Size = new System.Drawing.Size(32, 32);
      this.pictureBox.TabIndex = 4;
      this.pictureBox.TabStop = false;
      // 
      // lblText
      // 
      this.lblText.Location = new System.Drawing.Point(50, 15);
      this.lblText.Name = "lblText";
      this.lblText.Size = new System.Drawing.Size(353, 40);
      this.lblText.TabIndex = 3;
      this.lblText.Text = "Text";
      // 
      // chkDeleteFromArchive
      // 
      this.chkDeleteFromArchive.AutoSize = true;
      this.chkDeleteFromArchive.Location = new System.Drawing.Point(53, 62);
      this.chkDeleteFromArchive.Name = "chkDeleteFromArchive";
      this.chkDeleteFromArchive.Size = new System.Drawing.Size(120, 17);
      this.chkDeleteFromArchive.TabIndex = 0;
      this.chkDeleteFromArchive.Text = "Delete from archive";
      this.chkDeleteFromArchive.UseVisualStyleBackColor = true;
      // 
      // CommandOk
      // 
      this.CommandOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
      this.CommandOk.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.CommandOk.Location = new System.Drawing.Point(217, 92);
      this.CommandOk.Name = "CommandOk";
      this.CommandOk.Size = new System.Drawing.Size(90, 20);
      this.CommandOk.TabIndex = 1;
      this.CommandOk.Text = "Restore";
      this.CommandOk.Click += new System.EventHandler(this.CommandOk_Click);
      // 
      // CommandCancel
      // 
      this.CommandCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
      this.CommandCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.CommandCancel.Location = new System.Drawing.Point(313, 92);
      this.CommandCancel.Name = "CommandCancel";
      this.CommandCancel.Size = new System.Drawing.Size(90, 20);
      this.CommandCancel.TabIndex = 2;
      this.CommandCancel.Text = "Cancel";
      // 
      // frmRestore
      // 
      this.AcceptButton = this.CommandOk;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.CommandCancel;
      this.ClientSize = new System.Drawing.Size(415, 122);
      this.Controls.Add(this.pictureBox);
      this.Controls.Add(this.lblText);
      this.Controls.Add(this.chkDeleteFromArchive);
      this.Controls.Add(this.CommandOk);
      this.Controls.Add(this.CommandCancel);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "frmRestore";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Restore";
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion
	}
}
