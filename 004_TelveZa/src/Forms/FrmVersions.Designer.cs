namespace TelveZa.Forms
{
    public partial class FrmVersions
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmVersions));
            this.lvVersions = new System.Windows.Forms.ListView();
            this.imListVersions = new System.Windows.Forms.ImageList(this.components);
            this.cmdReplace = new Nornenia.UI.RoundedButton();
            this.cmdCreate = new Nornenia.UI.RoundedButton();
            this.cmdCancel = new Nornenia.UI.RoundedButton();
            this.cmdDisplay = new Nornenia.UI.RoundedButton();
            this.CheckPin = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lvVersions
            // 
            this.lvVersions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvVersions.FullRowSelect = true;
            this.lvVersions.Location = new System.Drawing.Point(13, 12);
            this.lvVersions.MultiSelect = false;
            this.lvVersions.Name = "lvVersions";
            this.lvVersions.Size = new System.Drawing.Size(640, 343);
            this.lvVersions.SmallImageList = this.imListVersions;
            this.lvVersions.TabIndex = 0;
            this.lvVersions.UseCompatibleStateImageBehavior = false;
            this.lvVersions.View = System.Windows.Forms.View.Details;
            this.lvVersions.SelectedIndexChanged += new System.EventHandler(this.lvVersions_SelectedIndexChanged);
            this.lvVersions.DoubleClick += new System.EventHandler(this.lvVersions_DoubleClick);
            this.lvVersions.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lvVersions_MouseDown);
            // 
            // imListVersions
            // 
            this.imListVersions.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imListVersions.ImageStream")));
            this.imListVersions.TransparentColor = System.Drawing.Color.Transparent;
            this.imListVersions.Images.SetKeyName(0, "mail.gif");
            this.imListVersions.Images.SetKeyName(1, "Arrow_down_transp.ico");
            this.imListVersions.Images.SetKeyName(2, "Arrow_up_transp.ico");
            this.imListVersions.Images.SetKeyName(3, "transparent.ico");
            // 
            // cmdReplace
            // 
            this.cmdReplace.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdReplace.BackColor = System.Drawing.Color.Transparent;
            this.cmdReplace.DialogResult = System.Windows.Forms.DialogResult.None;
            this.cmdReplace.Location = new System.Drawing.Point(11, 361);
            this.cmdReplace.Name = "cmdReplace";
            this.cmdReplace.Size = new System.Drawing.Size(108, 20);
            this.cmdReplace.TabIndex = 1;
            this.cmdReplace.Text = "Replace";
            this.cmdReplace.Click += new System.EventHandler(this.cmdReplace_Click);
            // 
            // cmdCreate
            // 
            this.cmdCreate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdCreate.BackColor = System.Drawing.Color.Transparent;
            this.cmdCreate.DialogResult = System.Windows.Forms.DialogResult.None;
            this.cmdCreate.Location = new System.Drawing.Point(125, 361);
            this.cmdCreate.Name = "cmdCreate";
            this.cmdCreate.Size = new System.Drawing.Size(108, 20);
            this.cmdCreate.TabIndex = 2;
            this.cmdCreate.Text = "Create";
            this.cmdCreate.Click += new System.EventHandler(this.cmdCreate_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCancel.BackColor = System.Drawing.Color.Transparent;
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.None;
            this.cmdCancel.Location = new System.Drawing.Point(545, 361);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(108, 20);
            this.cmdCancel.TabIndex = 5;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdDisplay
            // 
            this.cmdDisplay.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdDisplay.BackColor = System.Drawing.Color.Transparent;
            this.cmdDisplay.DialogResult = System.Windows.Forms.DialogResult.None;
            this.cmdDisplay.Location = new System.Drawing.Point(431, 361);
            this.cmdDisplay.Name = "cmdDisplay";
            this.cmdDisplay.Size = new System.Drawing.Size(108, 20);
            this.cmdDisplay.TabIndex = 4;
            this.cmdDisplay.Text = "Display";
            this.cmdDisplay.Click += new System.EventHandler(this.cmdDisplay_Click);
            // 
            // CheckPin
            // 
            this.CheckPin.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.CheckPin.BackColor = System.Drawing.Color.Transparent;
            this.CheckPin.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.CheckPin.FlatAppearance.BorderSize = 0;
            this.CheckPin.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CheckPin.Image = global::TelveZa.Properties.Resources.pin;
            this.CheckPin.Location = new System.Drawing.Point(239, 361);
            this.CheckPin.Name = "CheckPin";
            this.CheckPin.Size = new System.Drawing.Size(23, 20);
            this.CheckPin.TabIndex = 3;
            this.CheckPin.UseVisualStyleBackColor = false;
            this.CheckPin.MouseLeave += new System.EventHandler(this.CheckPin_MouseLeave);
            this.CheckPin.MouseMove += new System.Windows.Forms.MouseEventHandler(this.CheckPin_MouseMove);
            this.CheckPin.Click += new System.EventHandler(this.CheckPin_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lvVersions);
            this.panel1.Controls.Add(this.CheckPin);
            this.panel1.Controls.Add(this.cmdDisplay);
            this.panel1.Controls.Add(this.cmdCancel);
            this.panel1.Controls.Add(this.cmdReplace);
            this.panel1.Controls.Add(this.cmdCreate);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(665, 393);
            this.panel1.TabIndex = 0;
            // 
            // FrmVersions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(665, 393);
            this.Controls.Add(this.panel1);
            this.Location = new System.Drawing.Point(0, 0);
            this.MinimumSize = new System.Drawing.Size(500, 300);
            this.Name = "FrmVersions";
            this.ShowIcon = false;
            this.Text = "Versions";
            this.Load += new System.EventHandler(this.FrmVersions_Load);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListView lvVersions;
        private Nornenia.UI.RoundedButton cmdReplace;
        private Nornenia.UI.RoundedButton cmdCreate;
        private Nornenia.UI.RoundedButton cmdCancel;
        private Nornenia.UI.RoundedButton cmdDisplay;
        private System.Windows.Forms.Button CheckPin;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ImageList imListVersions;
    }
}
