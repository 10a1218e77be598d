using System.Drawing;
using TelveZa.Properties;

namespace TelveZa.Forms
{
    partial class frmFullText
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmFullText));
            this.cmdSearch = new Nornenia.UI.RoundedButton();
            this.cmdCancel = new Nornenia.UI.RoundedButton();
            this.cmdShow = new Nornenia.UI.RoundedButton();
            this.label3 = new System.Windows.Forms.Label();
            this.textBox3 = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.button1 = new Nornenia.UI.RoundedButton();
            this.label4 = new System.Windows.Forms.Label();
            this.button2 = new Nornenia.UI.RoundedButton();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txtSendTo = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txtFrom = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtSubject = new System.Windows.Forms.TextBox();
            this.tabControl = new TabControlEx();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.listView_Advanced = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.dtpicker_fieldValue = new System.Windows.Forms.DateTimePicker();
            this.txt_fieldValue = new System.Windows.Forms.TextBox();
            this.cmb_size = new System.Windows.Forms.ComboBox();
            this.num_fieldValue = new System.Windows.Forms.NumericUpDown();
            this.panel11 = new System.Windows.Forms.Panel();
            this.label12 = new System.Windows.Forms.Label();
            this.panel6 = new System.Windows.Forms.Panel();
            this.btn_addField = new Nornenia.UI.RoundedButton();
            this.cmbOperation = new System.Windows.Forms.ComboBox();
            this.panel10 = new System.Windows.Forms.Panel();
            this.label11 = new System.Windows.Forms.Label();
            this.panel7 = new System.Windows.Forms.Panel();
            this.cmb_Field = new System.Windows.Forms.ComboBox();
            this.panel9 = new System.Windows.Forms.Panel();
            this.label10 = new System.Windows.Forms.Label();
            this.ClearBtn = new Nornenia.UI.RoundedButton();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel8 = new System.Windows.Forms.Panel();
            this.txtSearch = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.txt_Advanced = new System.Windows.Forms.TextBox();
            this.gbAdvancedSearch = new System.Windows.Forms.GroupBox();
            this.picBoxAdSearch = new System.Windows.Forms.PictureBox();
            this.LabelCount = new System.Windows.Forms.Label();
            this.lblSearchResults = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.loadBtn = new Nornenia.UI.RoundedButton();
            this.saveBtn = new Nornenia.UI.RoundedButton();
            this.CheckPin = new System.Windows.Forms.Button();
            this.lvResult = new System.Windows.Forms.ListView();
            this.imgListResult = new System.Windows.Forms.ImageList(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.tabControl.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.num_fieldValue)).BeginInit();
            this.panel11.SuspendLayout();
            this.panel10.SuspendLayout();
            this.panel9.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel8.SuspendLayout();
            this.gbAdvancedSearch.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxAdSearch)).BeginInit();
            this.panel4.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmdSearch
            // 
            this.cmdSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdSearch.BackColor = System.Drawing.Color.Transparent;
            this.cmdSearch.DialogResult = System.Windows.Forms.DialogResult.None;
            this.cmdSearch.Location = new System.Drawing.Point(537, 12);
            this.cmdSearch.Name = "cmdSearch";
            this.cmdSearch.Size = new System.Drawing.Size(80, 20);
            this.cmdSearch.TabIndex = 2;
            this.cmdSearch.Text = "Search";
            this.cmdSearch.Click += new System.EventHandler(this.cmdSearch_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCancel.BackColor = System.Drawing.Color.Transparent;
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.None;
            this.cmdCancel.Location = new System.Drawing.Point(626, 221);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(80, 20);
            this.cmdCancel.TabIndex = 6;
            this.cmdCancel.Text = "Close";
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdShow
            // 
            this.cmdShow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdShow.BackColor = System.Drawing.Color.Transparent;
            this.cmdShow.DialogResult = System.Windows.Forms.DialogResult.None;
            this.cmdShow.Location = new System.Drawing.Point(540, 221);
            this.cmdShow.Name = "cmdShow";
            this.cmdShow.Size = new System.Drawing.Size(80, 20);
            this.cmdShow.TabIndex = 5;
            this.cmdShow.Text = "Show";
            this.cmdShow.Click += new System.EventHandler(this.cmdShow_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 74);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(45, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Sent To";
            // 
            // textBox3
            // 
            this.textBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox3.Location = new System.Drawing.Point(55, 71);
            this.textBox3.Name = "textBox3";
            this.textBox3.Size = new System.Drawing.Size(498, 20);
            this.textBox3.TabIndex = 5;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 48);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(30, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "From";
            // 
            // textBox2
            // 
            this.textBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox2.Location = new System.Drawing.Point(55, 45);
            this.textBox2.Name = "textBox2";
            this.textBox2.Size = new System.Drawing.Size(498, 20);
            this.textBox2.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(43, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Subject";
            // 
            // comboBox1
            // 
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Location = new System.Drawing.Point(91, 97);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(158, 21);
            this.comboBox1.TabIndex = 9;
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.BackColor = System.Drawing.Color.Transparent;
            this.button1.DialogResult = System.Windows.Forms.DialogResult.None;
            this.button1.Location = new System.Drawing.Point(559, 42);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(87, 23);
            this.button1.TabIndex = 6;
            this.button1.Text = "Resolve";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 100);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(79, 13);
            this.label4.TabIndex = 8;
            this.label4.Text = "Recipient Type";
            // 
            // button2
            // 
            this.button2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Right)));
            this.button2.BackColor = System.Drawing.Color.Transparent;
            this.button2.DialogResult = System.Windows.Forms.DialogResult.None;
            this.button2.Location = new System.Drawing.Point(559, 69);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(87, 23);
            this.button2.TabIndex = 7;
            this.button2.Text = "Resolve";
            // 
            // textBox1
            // 
            this.textBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox1.Location = new System.Drawing.Point(55, 19);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(591, 20);
            this.textBox1.TabIndex = 1;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(4, 61);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(44, 13);
            this.label7.TabIndex = 0;
            this.label7.Text = "Sent To";
            // 
            // txtSendTo
            // 
            this.txtSendTo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSendTo.Location = new System.Drawing.Point(64, 58);
            this.txtSendTo.Name = "txtSendTo";
            this.txtSendTo.Size = new System.Drawing.Size(625, 21);
            this.txtSendTo.TabIndex = 3;
            this.txtSendTo.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSendTo_KeyDown);
            this.txtSendTo.Leave += new System.EventHandler(this.txtSendTo_Leave);
            this.txtSendTo.Enter += new System.EventHandler(this.txtSendTo_Enter);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(4, 35);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(31, 13);
            this.label6.TabIndex = 0;
            this.label6.Text = "From";
            // 
            // txtFrom
            // 
            this.txtFrom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFrom.Location = new System.Drawing.Point(64, 32);
            this.txtFrom.Name = "txtFrom";
            this.txtFrom.Size = new System.Drawing.Size(625, 21);
            this.txtFrom.TabIndex = 2;
            this.txtFrom.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtFrom_KeyDown);
            this.txtFrom.Leave += new System.EventHandler(this.txtFrom_Leave);
            this.txtFrom.Enter += new System.EventHandler(this.txtFrom_Enter);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(4, 9);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(43, 13);
            this.label5.TabIndex = 0;
            this.label5.Text = "Subject";
            // 
            // txtSubject
            // 
            this.txtSubject.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSubject.Location = new System.Drawing.Point(64, 6);
            this.txtSubject.Name = "txtSubject";
            this.txtSubject.Size = new System.Drawing.Size(625, 21);
            this.txtSubject.TabIndex = 1;
            this.txtSubject.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSubject_KeyDown);
            this.txtSubject.Leave += new System.EventHandler(this.txtSubject_Leave);
            this.txtSubject.Enter += new System.EventHandler(this.txtSubject_Enter);
            // 
            // tabControl
            // 
            this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl.Controls.Add(this.tabPage1);
            this.tabControl.Controls.Add(this.tabPage2);
            this.tabControl.ItemSize = new System.Drawing.Size(0, 18);
            this.tabControl.Location = new System.Drawing.Point(6, 17);
            this.tabControl.Name = "tabControl";
            this.tabControl.Padding = new System.Drawing.Point(10, 0);
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(703, 126);
            this.tabControl.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.SystemColors.Window;
            this.tabPage1.Controls.Add(this.label7);
            this.tabPage1.Controls.Add(this.txtSubject);
            this.tabPage1.Controls.Add(this.txtSendTo);
            this.tabPage1.Controls.Add(this.label5);
            this.tabPage1.Controls.Add(this.txtFrom);
            this.tabPage1.Controls.Add(this.label6);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(695, 100);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Options";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.SystemColors.Window;
            this.tabPage2.Controls.Add(this.listView_Advanced);
            this.tabPage2.Controls.Add(this.panel2);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Size = new System.Drawing.Size(695, 100);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Advanced";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // listView_Advanced
            // 
            this.listView_Advanced.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.listView_Advanced.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.listView_Advanced.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
            this.listView_Advanced.FullRowSelect = true;
            this.listView_Advanced.Location = new System.Drawing.Point(6, 37);
            this.listView_Advanced.Name = "listView_Advanced";
            this.listView_Advanced.Size = new System.Drawing.Size(679, 57);
            this.listView_Advanced.TabIndex = 1;
            this.listView_Advanced.UseCompatibleStateImageBehavior = false;
            this.listView_Advanced.View = System.Windows.Forms.View.Details;
            this.listView_Advanced.Resize += new System.EventHandler(this.listView_Advanced_Resize);
            this.listView_Advanced.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listView1_MouseDown);
            this.listView_Advanced.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listView_Advanced_KeyDown);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Field";
            this.columnHeader1.Width = 159;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Operation";
            this.columnHeader2.Width = 158;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Value";
            this.columnHeader3.Width = 271;
            // 
            // panel2
            // 
            this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panel2.Controls.Add(this.panel5);
            this.panel2.Controls.Add(this.panel11);
            this.panel2.Controls.Add(this.panel6);
            this.panel2.Controls.Add(this.btn_addField);
            this.panel2.Controls.Add(this.cmbOperation);
            this.panel2.Controls.Add(this.panel10);
            this.panel2.Controls.Add(this.panel7);
            this.panel2.Controls.Add(this.cmb_Field);
            this.panel2.Controls.Add(this.panel9);
            this.panel2.Location = new System.Drawing.Point(6, 4);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(679, 27);
            this.panel2.TabIndex = 0;
            this.panel2.VisibleChanged += new System.EventHandler(this.panel2_VisibleChanged);
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.dtpicker_fieldValue);
            this.panel5.Controls.Add(this.txt_fieldValue);
            this.panel5.Controls.Add(this.cmb_size);
            this.panel5.Controls.Add(this.num_fieldValue);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel5.Location = new System.Drawing.Point(387, 0);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(202, 27);
            this.panel5.TabIndex = 6;
            // 
            // dtpicker_fieldValue
            // 
            this.dtpicker_fieldValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.dtpicker_fieldValue.Location = new System.Drawing.Point(0, 0);
            this.dtpicker_fieldValue.Name = "dtpicker_fieldValue";
            this.dtpicker_fieldValue.Size = new System.Drawing.Size(196, 21);
            this.dtpicker_fieldValue.TabIndex = 3;
            // 
            // txt_fieldValue
            // 
            this.txt_fieldValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txt_fieldValue.Location = new System.Drawing.Point(0, 0);
            this.txt_fieldValue.Name = "txt_fieldValue";
            this.txt_fieldValue.Size = new System.Drawing.Size(196, 21);
            this.txt_fieldValue.TabIndex = 3;
            // 
            // cmb_size
            // 
            this.cmb_size.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmb_size.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmb_size.FormattingEnabled = true;
            this.cmb_size.Items.AddRange(new object[] {
            "KB",
            "MB",
            "GB"});
            this.cmb_size.Location = new System.Drawing.Point(156, 0);
            this.cmb_size.Name = "cmb_size";
            this.cmb_size.Size = new System.Drawing.Size(40, 21);
            this.cmb_size.TabIndex = 4;
            // 
            // num_fieldValue
            // 
            this.num_fieldValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.num_fieldValue.DecimalPlaces = 2;
            this.num_fieldValue.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.num_fieldValue.Location = new System.Drawing.Point(0, 0);
            this.num_fieldValue.Maximum = new decimal(new int[] {
            10000000,
            0,
            0,
            0});
            this.num_fieldValue.Name = "num_fieldValue";
            this.num_fieldValue.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.num_fieldValue.Size = new System.Drawing.Size(150, 21);
            this.num_fieldValue.TabIndex = 3;
            this.num_fieldValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // panel11
            // 
            this.panel11.Controls.Add(this.label12);
            this.panel11.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel11.Location = new System.Drawing.Point(346, 0);
            this.panel11.Name = "panel11";
            this.panel11.Size = new System.Drawing.Size(41, 27);
            this.panel11.TabIndex = 3;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(0, 3);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(33, 13);
            this.label12.TabIndex = 0;
            this.label12.Text = "Value";
            // 
            // panel6
            // 
            this.panel6.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel6.Location = new System.Drawing.Point(336, 0);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(10, 27);
            this.panel6.TabIndex = 1;
            // 
            // btn_addField
            // 
            this.btn_addField.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_addField.BackColor = System.Drawing.Color.Transparent;
            this.btn_addField.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btn_addField.Location = new System.Drawing.Point(595, 0);
            this.btn_addField.Name = "btn_addField";
            this.btn_addField.Size = new System.Drawing.Size(80, 20);
            this.btn_addField.TabIndex = 8;
            this.btn_addField.Text = "Add";
            this.btn_addField.Click += new System.EventHandler(this.btn_addField_Click);
            // 
            // cmbOperation
            // 
            this.cmbOperation.Dock = System.Windows.Forms.DockStyle.Left;
            this.cmbOperation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbOperation.FormattingEnabled = true;
            this.cmbOperation.Location = new System.Drawing.Point(223, 0);
            this.cmbOperation.Name = "cmbOperation";
            this.cmbOperation.Size = new System.Drawing.Size(113, 21);
            this.cmbOperation.TabIndex = 2;
            this.cmbOperation.SelectedIndexChanged += new System.EventHandler(this.cmbOperation_SelectedIndexChanged);
            // 
            // panel10
            // 
            this.panel10.Controls.Add(this.label11);
            this.panel10.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel10.Location = new System.Drawing.Point(164, 0);
            this.panel10.Name = "panel10";
            this.panel10.Size = new System.Drawing.Size(59, 27);
            this.panel10.TabIndex = 1;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(0, 3);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(55, 13);
            this.label11.TabIndex = 0;
            this.label11.Text = "Operation";
            // 
            // panel7
            // 
            this.panel7.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel7.Location = new System.Drawing.Point(154, 0);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(10, 27);
            this.panel7.TabIndex = 0;
            // 
            // cmb_Field
            // 
            this.cmb_Field.Dock = System.Windows.Forms.DockStyle.Left;
            this.cmb_Field.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmb_Field.FormattingEnabled = true;
            this.cmb_Field.Location = new System.Drawing.Point(41, 0);
            this.cmb_Field.Name = "cmb_Field";
            this.cmb_Field.Size = new System.Drawing.Size(113, 21);
            this.cmb_Field.TabIndex = 0;
            this.cmb_Field.SelectedIndexChanged += new System.EventHandler(this.cmb_Field_SelectedIndexChanged);
            // 
            // panel9
            // 
            this.panel9.Controls.Add(this.label10);
            this.panel9.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel9.Location = new System.Drawing.Point(0, 0);
            this.panel9.Name = "panel9";
            this.panel9.Size = new System.Drawing.Size(41, 27);
            this.panel9.TabIndex = 4;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(0, 3);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(29, 13);
            this.label10.TabIndex = 0;
            this.label10.Text = "Field";
            // 
            // ClearBtn
            // 
            this.ClearBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ClearBtn.BackColor = System.Drawing.Color.Transparent;
            this.ClearBtn.DialogResult = System.Windows.Forms.DialogResult.None;
            this.ClearBtn.Location = new System.Drawing.Point(623, 12);
            this.ClearBtn.Name = "ClearBtn";
            this.ClearBtn.Size = new System.Drawing.Size(80, 20);
            this.ClearBtn.TabIndex = 3;
            this.ClearBtn.Text = "Clear";
            this.ClearBtn.Click += new System.EventHandler(this.ClearBtn_Click);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.panel8);
            this.panel3.Controls.Add(this.txt_Advanced);
            this.panel3.Controls.Add(this.gbAdvancedSearch);
            this.panel3.Controls.Add(this.cmdSearch);
            this.panel3.Controls.Add(this.ClearBtn);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Margin = new System.Windows.Forms.Padding(0);
            this.panel3.MinimumSize = new System.Drawing.Size(0, 180);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(717, 187);
            this.panel3.TabIndex = 0;
            // 
            // panel8
            // 
            this.panel8.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panel8.Controls.Add(this.txtSearch);
            this.panel8.Controls.Add(this.label9);
            this.panel8.Location = new System.Drawing.Point(9, 12);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(522, 22);
            this.panel8.TabIndex = 0;
            // 
            // txtSearch
            // 
            this.txtSearch.BackColor = System.Drawing.Color.White;
            this.txtSearch.Location = new System.Drawing.Point(116, 0);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Size = new System.Drawing.Size(403, 21);
            this.txtSearch.TabIndex = 1;
            this.txtSearch.TextChanged += new System.EventHandler(this.txtSearch_TextChanged);
            this.txtSearch.Click += new System.EventHandler(this.txtSearch_Click);
            this.txtSearch.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSearch_KeyDown);
            this.txtSearch.Leave += new System.EventHandler(this.txtSearch_Leave);
            this.txtSearch.Enter += new System.EventHandler(this.txtSearch_Enter);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(0, 3);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(116, 13);
            this.label9.TabIndex = 0;
            this.label9.Text = "Search for the word(s)";
            // 
            // txt_Advanced
            // 
            this.txt_Advanced.BackColor = System.Drawing.SystemColors.Window;
            this.txt_Advanced.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txt_Advanced.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.txt_Advanced.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.txt_Advanced.Location = new System.Drawing.Point(7, 37);
            this.txt_Advanced.Name = "txt_Advanced";
            this.txt_Advanced.ReadOnly = true;
            this.txt_Advanced.Size = new System.Drawing.Size(90, 14);
            this.txt_Advanced.TabIndex = 4;
            this.txt_Advanced.Text = " Advanced Search";
            this.txt_Advanced.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_Advanced_KeyDown);
            this.txt_Advanced.MouseDown += new System.Windows.Forms.MouseEventHandler(this.txt_Advanced_MouseDown);
            this.txt_Advanced.Enter += new System.EventHandler(this.txt_Advanced_Enter);
            // 
            // gbAdvancedSearch
            // 
            this.gbAdvancedSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gbAdvancedSearch.Controls.Add(this.picBoxAdSearch);
            this.gbAdvancedSearch.Controls.Add(this.tabControl);
            this.gbAdvancedSearch.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.gbAdvancedSearch.Location = new System.Drawing.Point(-1, 38);
            this.gbAdvancedSearch.Name = "gbAdvancedSearch";
            this.gbAdvancedSearch.Size = new System.Drawing.Size(725, 171);
            this.gbAdvancedSearch.TabIndex = 4;
            this.gbAdvancedSearch.TabStop = false;
            // 
            // picBoxAdSearch
            // 
            this.picBoxAdSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picBoxAdSearch.Image = ((System.Drawing.Image)(resources.GetObject("picBoxAdSearch.Image")));
            this.picBoxAdSearch.Location = new System.Drawing.Point(691, 2);
            this.picBoxAdSearch.Name = "picBoxAdSearch";
            this.picBoxAdSearch.Size = new System.Drawing.Size(9, 9);
            this.picBoxAdSearch.TabIndex = 11;
            this.picBoxAdSearch.TabStop = false;
            this.picBoxAdSearch.Click += new System.EventHandler(this.picBoxAdSearch_Click);
            // 
            // LabelCount
            // 
            this.LabelCount.AutoSize = true;
            this.LabelCount.Dock = System.Windows.Forms.DockStyle.Left;
            this.LabelCount.Location = new System.Drawing.Point(79, 0);
            this.LabelCount.Name = "LabelCount";
            this.LabelCount.Size = new System.Drawing.Size(15, 13);
            this.LabelCount.TabIndex = 0;
            this.LabelCount.Text = "[]";
            // 
            // lblSearchResults
            // 
            this.lblSearchResults.AutoSize = true;
            this.lblSearchResults.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblSearchResults.Location = new System.Drawing.Point(0, 0);
            this.lblSearchResults.Name = "lblSearchResults";
            this.lblSearchResults.Size = new System.Drawing.Size(79, 13);
            this.lblSearchResults.TabIndex = 0;
            this.lblSearchResults.Text = "Search results:";
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.loadBtn);
            this.panel4.Controls.Add(this.saveBtn);
            this.panel4.Controls.Add(this.CheckPin);
            this.panel4.Controls.Add(this.lvResult);
            this.panel4.Controls.Add(this.cmdCancel);
            this.panel4.Controls.Add(this.cmdShow);
            this.panel4.Controls.Add(this.panel1);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Location = new System.Drawing.Point(0, 187);
            this.panel4.MinimumSize = new System.Drawing.Size(0, 100);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(717, 250);
            this.panel4.TabIndex = 1;
            // 
            // loadBtn
            // 
            this.loadBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.loadBtn.BackColor = System.Drawing.Color.Transparent;
            this.loadBtn.DialogResult = System.Windows.Forms.DialogResult.None;
            this.loadBtn.Location = new System.Drawing.Point(7, 221);
            this.loadBtn.Name = "loadBtn";
            this.loadBtn.Size = new System.Drawing.Size(80, 20);
            this.loadBtn.TabIndex = 2;
            this.loadBtn.Text = "Load";
            this.loadBtn.Click += new System.EventHandler(this.loadBtn_Click);
            // 
            // saveBtn
            // 
            this.saveBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.saveBtn.BackColor = System.Drawing.Color.Transparent;
            this.saveBtn.DialogResult = System.Windows.Forms.DialogResult.None;
            this.saveBtn.Location = new System.Drawing.Point(93, 221);
            this.saveBtn.Name = "saveBtn";
            this.saveBtn.Size = new System.Drawing.Size(80, 20);
            this.saveBtn.TabIndex = 3;
            this.saveBtn.Text = "Save";
            this.saveBtn.Click += new System.EventHandler(this.saveBtn_Click);
            // 
            // CheckPin
            // 
            this.CheckPin.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.CheckPin.BackColor = System.Drawing.Color.Transparent;
            this.CheckPin.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.CheckPin.FlatAppearance.BorderSize = 0;
            this.CheckPin.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CheckPin.Image = ((System.Drawing.Image)(resources.GetObject("CheckPin.Image")));
            this.CheckPin.Location = new System.Drawing.Point(179, 221);
            this.CheckPin.Name = "CheckPin";
            this.CheckPin.Size = new System.Drawing.Size(23, 20);
            this.CheckPin.TabIndex = 4;
            this.CheckPin.UseVisualStyleBackColor = false;
            this.CheckPin.MouseLeave += new System.EventHandler(this.CheckPin_MouseLeave);
            this.CheckPin.MouseMove += new System.Windows.Forms.MouseEventHandler(this.CheckPin_MouseMove);
            this.CheckPin.Click += new System.EventHandler(this.CheckPin_Click);
            // 
            // lvResult
            // 
            this.lvResult.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lvResult.FullRowSelect = true;
            this.lvResult.Location = new System.Drawing.Point(7, 20);
            this.lvResult.MultiSelect = false;
            this.lvResult.Name = "lvResult";
            this.lvResult.OwnerDraw = true;
            this.lvResult.Size = new System.Drawing.Size(699, 195);
            this.lvResult.SmallImageList = this.imgListResult;
            this.lvResult.TabIndex = 1;
            this.lvResult.UseCompatibleStateImageBehavior = false;
            this.lvResult.View = System.Windows.Forms.View.Details;
            this.lvResult.DrawColumnHeader += new System.Windows.Forms.DrawListViewColumnHeaderEventHandler(this.lvResult_DrawColumnHeader);
            this.lvResult.SelectedIndexChanged += new System.EventHandler(this.lvResult_SelectedIndexChanged);
            this.lvResult.DoubleClick += new System.EventHandler(this.lvResult_DoubleClick);
            this.lvResult.DrawSubItem += new System.Windows.Forms.DrawListViewSubItemEventHandler(this.lvResult_DrawSubItem);
            // 
            // imgListResult
            // 
            this.imgListResult.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgListResult.ImageStream")));
            this.imgListResult.TransparentColor = System.Drawing.Color.Transparent;
            this.imgListResult.Images.SetKeyName(0, "mail.gif");
            this.imgListResult.Images.SetKeyName(1, "Arrow_down_transp.ico");
            this.imgListResult.Images.SetKeyName(2, "Arrow_up_transp.ico");
            this.imgListResult.Images.SetKeyName(3, "emaildelete.ico");
            this.imgListResult.Images.SetKeyName(4, "transparent.ico");
            this.imgListResult.Images.SetKeyName(5, "pam_task.ICO");
            this.imgListResult.Images.SetKeyName(6, "open_mail_forward.ico");
            this.imgListResult.Images.SetKeyName(7, "open_mail_reply.ico");
            this.imgListResult.Images.SetKeyName(8, "pam_appointment.ICO");
            this.imgListResult.Images.SetKeyName(9, "pam_contact.ICO");
            this.imgListResult.Images.SetKeyName(10, "pam_doc.ICO");
            this.imgListResult.Images.SetKeyName(11, "pam_note.ICO");
            this.imgListResult.Images.SetKeyName(12, "pam_post.ICO");
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.LabelCount);
            this.panel1.Controls.Add(this.lblSearchResults);
            this.panel1.Location = new System.Drawing.Point(6, 5);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(200, 16);
            this.panel1.TabIndex = 0;
            // 
            // splitter1
            // 
            this.splitter1.BackColor = System.Drawing.SystemColors.ControlLight;
            this.splitter1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitter1.Location = new System.Drawing.Point(0, 187);
            this.splitter1.Margin = new System.Windows.Forms.Padding(0);
            this.splitter1.MinExtra = 210;
            this.splitter1.MinSize = 100;
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(717, 3);
            this.splitter1.TabIndex = 1;
            this.splitter1.TabStop = false;
            this.splitter1.Tag = "";
            // 
            // frmFullText
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(717, 437);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.panel3);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(0, 0);
            this.MinimumSize = new System.Drawing.Size(640, 400);
            this.Name = "frmFullText";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Search";
            this.Load += new System.EventHandler(this.frmFullText_Load);
            this.Resize += new System.EventHandler(this.frmFullText_Resize);
            this.tabControl.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.num_fieldValue)).EndInit();
            this.panel11.ResumeLayout(false);
            this.panel11.PerformLayout();
            this.panel10.ResumeLayout(false);
            this.panel10.PerformLayout();
            this.panel9.ResumeLayout(false);
            this.panel9.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel8.ResumeLayout(false);
            this.panel8.PerformLayout();
            this.gbAdvancedSearch.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picBoxAdSearch)).EndInit();
            this.panel4.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private Nornenia.UI.RoundedButton cmdSearch;
        private Nornenia.UI.RoundedButton cmdCancel;
        private Nornenia.UI.RoundedButton cmdShow;
        private System.Windows.Forms.TextBox textBox1;
        private Nornenia.UI.RoundedButton button2;
        private System.Windows.Forms.Label label4;
        private Nornenia.UI.RoundedButton button1;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBox2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBox3;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtSubject;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtSendTo;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtFrom;
        private bool isAdvanced = true;
        private TabControlEx tabControl;
        private System.Windows.Forms.TabPage tabPage1;
        private Nornenia.UI.RoundedButton ClearBtn;
        private System.Windows.Forms.Label label10;
        private Nornenia.UI.RoundedButton btn_addField;
        private System.Windows.Forms.TextBox txt_fieldValue;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.ComboBox cmb_Field;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.ListView listView_Advanced;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ComboBox cmbOperation;
        private System.Windows.Forms.NumericUpDown num_fieldValue;
        private System.Windows.Forms.DateTimePicker dtpicker_fieldValue;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label LabelCount;
        private System.Windows.Forms.Label lblSearchResults;
        private System.Windows.Forms.Panel panel4;
        private int advancedHeight = 210;
        private System.Windows.Forms.TextBox txtSearch;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.ListView lvResult;
        private int sortesIndex = -1;
        private System.Windows.Forms.ComboBox cmb_size;
        private System.Windows.Forms.GroupBox gbAdvancedSearch;
        private System.Windows.Forms.PictureBox picBoxAdSearch;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TextBox txt_Advanced;
        private System.Windows.Forms.Button CheckPin;
        private Nornenia.UI.RoundedButton saveBtn;
        private Nornenia.UI.RoundedButton loadBtn;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.Panel panel9;
        private System.Windows.Forms.Panel panel10;
        private System.Windows.Forms.Panel panel11;
        private System.Windows.Forms.ImageList imgListResult;
        private System.Windows.Forms.Panel panel6;
    }
}
