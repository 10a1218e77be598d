namespace TelveZa.Forms {
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Nornenia.UI;

	internal partial class frmOfflineFolders : PamFormEx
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
    private System.Windows.Forms.TreeView TreeFolders;
    private RoundedButton CommandOk;
    private RoundedButton CommandClose;

    private void InitializeComponent()
    {
      this.TreeFolders = new System.Windows.Forms.TreeView();
      this.CommandOk = new Nornenia.UI.RoundedButton();
      this.CommandClose = new Nornenia.UI.RoundedButton();
      this.SuspendLayout();
      // 
      // TreeFolders
      // 
      this.TreeFolders.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
      | System.Windows.Forms.AnchorStyles.Left) 
      | System.Windows.Forms.AnchorStyles.Right)));
      this.TreeFolders.CheckBoxes = true;
      this.TreeFolders.Location = new System.Drawing.Point(13, 13);
      this.TreeFolders.Name = "TreeFolders";
      this.TreeFolders.Size = new System.Drawing.Size(368, 330);
      this.TreeFolders.TabIndex = 0;
      // 
      // CommandOk
      // 
      this.CommandOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.CommandOk.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.CommandOk.Location = new System.Drawing.Point(195, 349);
      this.CommandOk.Name = "CommandOk";
      this.CommandOk.Size = new System.Drawing.Size(90, 20);
      this.CommandOk.TabIndex = 1;
      this.CommandOk.Text = "OK";
      this.CommandOk.Click += new System.EventHandler(this.CommandOk_Click);
      // 
      // CommandClose
      // 
      this.CommandClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.CommandClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.CommandClose.Location = new System.Drawing.Point(291, 349);
      this.CommandClose.Name = "CommandClose";
      this.CommandClose.Size = new System.Drawing.Size(90, 20);
      this.CommandClose.TabIndex = 2;
      this.CommandClose.Text = "Cancel";
      // 
      // frmOfflineFolders
      // 
      this.AcceptButton = this.CommandOk;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.CommandClose;
      this.ClientSize = new System.Drawing.Size(394, 379);
      this.Controls.Add(this.TreeFolders);
      this.Controls.Add(this.CommandOk);
      this.Controls.Add(this.CommandClose);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "frmOfflineFolders";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Folder settings";
      this.Load += new System.EventHandler(this.frmOfflineFolders_Load);
      this.ResumeLayout(false);
    }
    #endregion
	}
}
