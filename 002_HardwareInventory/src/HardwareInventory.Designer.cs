namespace HardwareInventory
{
    partial class HardwareInventory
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HardwareInventory));
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.btnExit = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.dg_results = new System.Windows.Forms.DataGridView();
            this.Component = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Workgroup = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PC = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PCLocation = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Manufacturer = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.Category = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.SN = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IP = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Warranty = new System.Windows.Forms.DataGridViewLinkColumn();
            this.Invoice = new System.Windows.Forms.DataGridViewLinkColumn();
            this.Notes = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ExpiriDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Contact = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Save = new System.Windows.Forms.DataGridViewButtonColumn();
            this.id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.InvoiceID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Delete = new System.Windows.Forms.DataGridViewButtonColumn();
            this.btn_add = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.ckPCLocation = new System.Windows.Forms.CheckBox();
            this.txt_pcLocation = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.radioKeywordsAny = new System.Windows.Forms.RadioButton();
            this.radioKeywords = new System.Windows.Forms.RadioButton();
            this.ckInvoiceDate = new System.Windows.Forms.CheckBox();
            this.dt_InvoiceDate = new System.Windows.Forms.DateTimePicker();
            this.ckKeywords = new System.Windows.Forms.CheckBox();
            this.txt_Keywords = new System.Windows.Forms.TextBox();
            this.ckComponentName = new System.Windows.Forms.CheckBox();
            this.txt_componenName = new System.Windows.Forms.TextBox();
            this.ckContact = new System.Windows.Forms.CheckBox();
            this.ckWorkgroup = new System.Windows.Forms.CheckBox();
            this.ckPCName = new System.Windows.Forms.CheckBox();
            this.ckIP = new System.Windows.Forms.CheckBox();
            this.ckExpiryDate = new System.Windows.Forms.CheckBox();
            this.ckSN = new System.Windows.Forms.CheckBox();
            this.ckManufacturer = new System.Windows.Forms.CheckBox();
            this.ckCategory = new System.Windows.Forms.CheckBox();
            this.txt_contact = new System.Windows.Forms.TextBox();
            this.txt_workgroup = new System.Windows.Forms.TextBox();
            this.txt_pcName = new System.Windows.Forms.TextBox();
            this.txt_ip = new System.Windows.Forms.TextBox();
            this.dt_date = new System.Windows.Forms.DateTimePicker();
            this.txt_serial = new System.Windows.Forms.TextBox();
            this.cmb_manufacturer = new System.Windows.Forms.ComboBox();
            this.cmb_type = new System.Windows.Forms.ComboBox();
            this.btn_reset = new System.Windows.Forms.Button();
            this.btn_search = new System.Windows.Forms.Button();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dg_results)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.btnExit);
            this.groupBox3.Controls.Add(this.label2);
            this.groupBox3.Controls.Add(this.dg_results);
            this.groupBox3.Controls.Add(this.btn_add);
            this.groupBox3.Location = new System.Drawing.Point(14, 287);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(985, 440);
            this.groupBox3.TabIndex = 2;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Results";
            // 
            // btnExit
            // 
            this.btnExit.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnExit.Image = global::HardwareInventory.Properties.Resources._76;
            this.btnExit.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnExit.Location = new System.Drawing.Point(0, 400);
            this.btnExit.Name = "btnExit";
            this.btnExit.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.btnExit.Size = new System.Drawing.Size(95, 35);
            this.btnExit.TabIndex = 40;
            this.btnExit.Text = "E&xit";
            this.btnExit.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnExit.UseVisualStyleBackColor = true;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // label2
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(7, 16);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(0, 13);
            label2.TabIndex = 39;
            // dg_results
            dg_results.AllowUserToAddRows = false;
            dg_results.AllowUserToDeleteRows = false;
            dg_results.AllowUserToOrderColumns = true;
            dg_results.BackgroundColor = System.Drawing.SystemColors.ControlDark;
            dg_results.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dg_results.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            Component,
            Workgroup,
            PC,
            PCLocation,
            Manufacturer,
            Category,
            SN,
            IP,
            Warranty,
            Invoice,
            Notes,
            ExpiriDate,
            Contact,
            Save,
            id,
            InvoiceID,
            Delete});
            dg_results.GridColor = System.Drawing.SystemColors.ControlLight;
            dg_results.Location = new System.Drawing.Point(6, 32);
            dg_results.Name = "dg_results";
            dg_results.Size = new System.Drawing.Size(973, 356);
            dg_results.TabIndex = 0;
            dg_results.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dg_results_CellClick);
            // 
            // Component
            // 
            this.Component.HeaderText = "Component";
            this.Component.Name = "Component";
            // 
            // Workgroup
            // 
            this.Workgroup.HeaderText = "WorkGroup";
            this.Workgroup.Name = "Workgroup";
            // 
            // PC
            // 
            this.PC.HeaderText = "PC";
            this.PC.Name = "PC";
            // 
            // PCLocation
            // 
            this.PCLocation.HeaderText = "PCLocation";
            this.PCLocation.Name = "PCLocation";
            // 
            // Manufacturer
            // 
            this.Manufacturer.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;
            this.Manufacturer.HeaderText = "Manufacturer";
            this.Manufacturer.Name = "Manufacturer";
            // 
            // Category
            // 
            this.Category.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;
            this.Category.HeaderText = "Category";
            this.Category.Name = "Category";
            // 
            // SN
            // 
            this.SN.HeaderText = "SN";
            this.SN.Name = "SN";
            // 
            // IP
            // 
            this.IP.HeaderText = "IP";
            this.IP.Name = "IP";
            // 
            // Warranty
            // 
            this.Warranty.HeaderText = "Warranty";
            this.Warranty.Name = "Warranty";
            this.Warranty.ReadOnly = true;
            // 
            // Invoice
            // 
            this.Invoice.HeaderText = "Invoice";
            this.Invoice.Name = "Invoice";
            this.Invoice.ReadOnly = true;
            // 
            // Notes
            // 
            this.Notes.HeaderText = "Notes";
            this.Notes.Name = "Notes";
            // 
            // ExpiriDate
            this.ExpiriDate.DefaultCellStyle.Format = "d";
            this.ExpiriDate.DefaultCellStyle.NullValue = null;
            this.ExpiriDate.HeaderText = "Expiry Date";
            this.ExpiriDate.Name = "ExpiriDate";
            this.ExpiriDate.ReadOnly = true;
            // 
            // Contact
            // 
            this.Contact.HeaderText = "Contact";
            this.Contact.Name = "Contact";
            this.Contact.ReadOnly = true;
            // 
            // Save
            // 
            this.Save.HeaderText = "Save";
            this.Save.Name = "Save";
            this.Save.Text = "Save";
            this.Save.ToolTipText = "Save";
            this.Save.UseColumnTextForButtonValue = true;
            // 
            // id
            // 
            this.id.HeaderText = "id";
            this.id.Name = "id";
            this.id.ReadOnly = true;
            this.id.Visible = false;
            // 
            // InvoiceID
            // 
            this.InvoiceID.HeaderText = "InvoiceID";
            this.InvoiceID.Name = "InvoiceID";
            this.InvoiceID.ReadOnly = true;
            this.InvoiceID.Visible = false;
            // 
            // Delete
            // 
            this.Delete.HeaderText = "Delete";
            this.Delete.Name = "Delete";
            this.Delete.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Delete.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.Delete.Text = "Delete";
            this.Delete.ToolTipText = "Delete";
            this.Delete.UseColumnTextForButtonValue = true;
            // 
            // btn_add
            // 
            this.btn_add.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_add.Image = global::HardwareInventory.Properties.Resources.database_list124x24_24_bit;
            this.btn_add.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btn_add.Location = new System.Drawing.Point(817, 400);
            this.btn_add.Name = "btn_add";
            this.btn_add.Padding = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.btn_add.Size = new System.Drawing.Size(165, 35);
            this.btn_add.TabIndex = 18;
            this.btn_add.Text = "Administration";
            this.btn_add.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btn_add.UseVisualStyleBackColor = true;
            this.btn_add.Click += new System.EventHandler(this.btn_add_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.pictureBox2);
            this.groupBox1.Controls.Add(this.pictureBox1);
            this.groupBox1.Controls.Add(this.ckPCLocation);
            this.groupBox1.Controls.Add(this.txt_pcLocation);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.radioKeywordsAny);
            this.groupBox1.Controls.Add(this.radioKeywords);
            this.groupBox1.Controls.Add(this.ckInvoiceDate);
            this.groupBox1.Controls.Add(this.dt_InvoiceDate);
            this.groupBox1.Controls.Add(this.ckKeywords);
            this.groupBox1.Controls.Add(this.txt_Keywords);
            this.groupBox1.Controls.Add(this.ckComponentName);
            this.groupBox1.Controls.Add(this.txt_componenName);
            this.groupBox1.Controls.Add(this.ckContact);
            this.groupBox1.Controls.Add(this.ckWorkgroup);
            this.groupBox1.Controls.Add(this.ckPCName);
            this.groupBox1.Controls.Add(this.ckIP);
            this.groupBox1.Controls.Add(this.ckExpiryDate);
            this.groupBox1.Controls.Add(this.ckSN);
            this.groupBox1.Controls.Add(this.ckManufacturer);
            this.groupBox1.Controls.Add(this.ckCategory);
            this.groupBox1.Controls.Add(this.txt_contact);
            this.groupBox1.Controls.Add(this.txt_workgroup);
            this.groupBox1.Controls.Add(this.txt_pcName);
            this.groupBox1.Controls.Add(this.txt_ip);
            this.groupBox1.Controls.Add(this.dt_date);
            this.groupBox1.Controls.Add(this.txt_serial);
            this.groupBox1.Controls.Add(this.cmb_manufacturer);
            this.groupBox1.Controls.Add(this.cmb_type);
            this.groupBox1.Controls.Add(this.btn_reset);
            this.groupBox1.Controls.Add(this.btn_search);
            this.groupBox1.Location = new System.Drawing.Point(14, 9);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(985, 272);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = global::HardwareInventory.Properties.Resources.office_up;
            this.pictureBox2.Location = new System.Drawing.Point(96, 27);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(59, 50);
            this.pictureBox2.TabIndex = 42;
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::HardwareInventory.Properties.Resources.search;
            this.pictureBox1.Location = new System.Drawing.Point(43, 27);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(47, 50);
            this.pictureBox1.TabIndex = 41;
            this.pictureBox1.TabStop = false;
            // 
            // ckPCLocation
            this.ckPCLocation.AutoSize = true;
            this.ckPCLocation.Location = new System.Drawing.Point(521, 42);
            this.ckPCLocation.Name = "ckPCLocation";
            this.ckPCLocation.Size = new System.Drawing.Size(15, 14);
            this.ckPCLocation.TabIndex = 40;
            this.ckPCLocation.UseVisualStyleBackColor = true;
            // 
            // txt_pcLocation
            this.txt_pcLocation.Location = new System.Drawing.Point(674, 40);
            this.txt_pcLocation.Name = "txt_pcLocation";
            this.txt_pcLocation.Size = new System.Drawing.Size(300, 20);
            this.txt_pcLocation.TabIndex = 39;
            // 
            // label1
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(0, 13);
            this.label1.TabIndex = 38;
            // 
            // radioKeywordsAny
            this.radioKeywordsAny.AutoSize = true;
            this.radioKeywordsAny.Location = new System.Drawing.Point(827, 216);
            this.radioKeywordsAny.Name = "radioKeywordsAny";
            this.radioKeywordsAny.Size = new System.Drawing.Size(14, 13);
            this.radioKeywordsAny.TabIndex = 37;
            this.radioKeywordsAny.TabStop = true;
            this.radioKeywordsAny.UseVisualStyleBackColor = true;
            // 
            // radioKeywords
            this.radioKeywords.AutoSize = true;
            this.radioKeywords.Location = new System.Drawing.Point(674, 216);
            this.radioKeywords.Name = "radioKeywords";
            this.radioKeywords.Size = new System.Drawing.Size(14, 13);
            this.radioKeywords.TabIndex = 36;
            this.radioKeywords.TabStop = true;
            this.radioKeywords.UseVisualStyleBackColor = true;
            // 
            // ckInvoiceDate
            this.ckInvoiceDate.AutoSize = true;
            this.ckInvoiceDate.Location = new System.Drawing.Point(22, 225);
            this.ckInvoiceDate.Name = "ckInvoiceDate";
            this.ckInvoiceDate.Size = new System.Drawing.Size(15, 14);
            this.ckInvoiceDate.TabIndex = 33;
            this.ckInvoiceDate.UseVisualStyleBackColor = true;
            // 
            // dt_InvoiceDate
            this.dt_InvoiceDate.CustomFormat = "";
            this.dt_InvoiceDate.Location = new System.Drawing.Point(165, 222);
            this.dt_InvoiceDate.Name = "dt_InvoiceDate";
            this.dt_InvoiceDate.Size = new System.Drawing.Size(300, 20);
            this.dt_InvoiceDate.TabIndex = 32;
            // 
            // ckKeywords
            this.ckKeywords.AutoSize = true;
            this.ckKeywords.Location = new System.Drawing.Point(521, 192);
            this.ckKeywords.Name = "ckKeywords";
            this.ckKeywords.Size = new System.Drawing.Size(15, 14);
            this.ckKeywords.TabIndex = 31;
            this.ckKeywords.UseVisualStyleBackColor = true;
            // 
            // txt_Keywords
            this.txt_Keywords.Location = new System.Drawing.Point(674, 190);
            this.txt_Keywords.Name = "txt_Keywords";
            this.txt_Keywords.Size = new System.Drawing.Size(300, 20);
            this.txt_Keywords.TabIndex = 30;
            // 
            // ckComponentName
            this.ckComponentName.AutoSize = true;
            this.ckComponentName.Location = new System.Drawing.Point(22, 74);
            this.ckComponentName.Name = "ckComponentName";
            this.ckComponentName.Size = new System.Drawing.Size(15, 14);
            this.ckComponentName.TabIndex = 29;
            this.ckComponentName.UseVisualStyleBackColor = true;
            // 
            // txt_componenName
            this.txt_componenName.Location = new System.Drawing.Point(165, 72);
            this.txt_componenName.Name = "txt_componenName";
            this.txt_componenName.Size = new System.Drawing.Size(300, 20);
            this.txt_componenName.TabIndex = 28;
            // 
            // ckContact
            this.ckContact.AutoSize = true;
            this.ckContact.Location = new System.Drawing.Point(521, 162);
            this.ckContact.Name = "ckContact";
            this.ckContact.Size = new System.Drawing.Size(15, 14);
            this.ckContact.TabIndex = 26;
            this.ckContact.UseVisualStyleBackColor = true;
            // 
            // ckWorkgroup
            this.ckWorkgroup.AutoSize = true;
            this.ckWorkgroup.Location = new System.Drawing.Point(521, 132);
            this.ckWorkgroup.Name = "ckWorkgroup";
            this.ckWorkgroup.Size = new System.Drawing.Size(15, 14);
            this.ckWorkgroup.TabIndex = 25;
            this.ckWorkgroup.UseVisualStyleBackColor = true;
            // 
            // ckPCName
            this.ckPCName.AutoSize = true;
            this.ckPCName.Location = new System.Drawing.Point(521, 102);
            this.ckPCName.Name = "ckPCName";
            this.ckPCName.Size = new System.Drawing.Size(15, 14);
            this.ckPCName.TabIndex = 24;
            this.ckPCName.UseVisualStyleBackColor = true;
            // 
            // ckIP
            this.ckIP.AutoSize = true;
            this.ckIP.Location = new System.Drawing.Point(521, 72);
            this.ckIP.Name = "ckIP";
            this.ckIP.Size = new System.Drawing.Size(15, 14);
            this.ckIP.TabIndex = 23;
            this.ckIP.UseVisualStyleBackColor = true;
            // 
            // ckExpiryDate
            this.ckExpiryDate.AutoSize = true;
            this.ckExpiryDate.Location = new System.Drawing.Point(22, 195);
            this.ckExpiryDate.Name = "ckExpiryDate";
            this.ckExpiryDate.Size = new System.Drawing.Size(15, 14);
            this.ckExpiryDate.TabIndex = 22;
            this.ckExpiryDate.UseVisualStyleBackColor = true;
            // 
            // ckSN
            this.ckSN.AutoSize = true;
            this.ckSN.Location = new System.Drawing.Point(22, 164);
            this.ckSN.Name = "ckSN";
            this.ckSN.Size = new System.Drawing.Size(15, 14);
            this.ckSN.TabIndex = 21;
            this.ckSN.UseVisualStyleBackColor = true;
            // 
            // ckManufacturer
            this.ckManufacturer.AutoSize = true;
            this.ckManufacturer.Location = new System.Drawing.Point(22, 134);
            this.ckManufacturer.Name = "ckManufacturer";
            this.ckManufacturer.Size = new System.Drawing.Size(15, 14);
            this.ckManufacturer.TabIndex = 20;
            this.ckManufacturer.UseVisualStyleBackColor = true;
            // 
            // ckCategory
            this.ckCategory.AutoSize = true;
            this.ckCategory.Location = new System.Drawing.Point(22, 104);
            this.ckCategory.Name = "ckCategory";
            this.ckCategory.Size = new System.Drawing.Size(15, 14);
            this.ckCategory.TabIndex = 19;
            this.ckCategory.UseVisualStyleBackColor = true;
            // 
            // txt_contact
            this.txt_contact.Location = new System.Drawing.Point(674, 160);
            this.txt_contact.Name = "txt_contact";
            this.txt_contact.Size = new System.Drawing.Size(300, 20);
            this.txt_contact.TabIndex = 17;
            // 
            // txt_workgroup
            this.txt_workgroup.Location = new System.Drawing.Point(674, 130);
            this.txt_workgroup.Name = "txt_workgroup";
            this.txt_workgroup.Size = new System.Drawing.Size(300, 20);
            this.txt_workgroup.TabIndex = 16;
            // 
            // txt_pcName
            this.txt_pcName.Location = new System.Drawing.Point(674, 100);
            this.txt_pcName.Name = "txt_pcName";
            this.txt_pcName.Size = new System.Drawing.Size(300, 20);
            this.txt_pcName.TabIndex = 15;
            // 
            // txt_ip
            this.txt_ip.Location = new System.Drawing.Point(674, 70);
            this.txt_ip.Name = "txt_ip";
            this.txt_ip.Size = new System.Drawing.Size(300, 20);
            this.txt_ip.TabIndex = 14;
            // 
            // dt_date
            this.dt_date.CustomFormat = "";
            this.dt_date.Location = new System.Drawing.Point(165, 192);
            this.dt_date.Name = "dt_date";
            this.dt_date.Size = new System.Drawing.Size(300, 20);
            this.dt_date.TabIndex = 13;
            // 
            // txt_serial
            this.txt_serial.Location = new System.Drawing.Point(165, 162);
            this.txt_serial.Name = "txt_serial";
            this.txt_serial.Size = new System.Drawing.Size(300, 20);
            this.txt_serial.TabIndex = 12;
            // 
            // cmb_manufacturer
            this.cmb_manufacturer.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cmb_manufacturer.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cmb_manufacturer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmb_manufacturer.Location = new System.Drawing.Point(165, 132);
            this.cmb_manufacturer.Name = "cmb_manufacturer";
            this.cmb_manufacturer.Size = new System.Drawing.Size(300, 21);
            this.cmb_manufacturer.TabIndex = 11;
            // 
            // cmb_type
            this.cmb_type.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cmb_type.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cmb_type.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmb_type.Location = new System.Drawing.Point(165, 102);
            this.cmb_type.Name = "cmb_type";
            this.cmb_type.Size = new System.Drawing.Size(300, 21);
            this.cmb_type.TabIndex = 10;
            // 
            // btn_reset
            this.btn_reset.Image = global::HardwareInventory.Properties.Resources.cancel_up;
            this.btn_reset.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btn_reset.Location = new System.Drawing.Point(674, 235);
            this.btn_reset.Name = "btn_reset";
            this.btn_reset.Padding = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.btn_reset.Size = new System.Drawing.Size(100, 30);
            this.btn_reset.TabIndex = 9;
            this.btn_reset.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btn_reset.UseVisualStyleBackColor = true;
            this.btn_reset.Click += new System.EventHandler(this.btn_reset_Click);
            // 
            // btn_search
            this.btn_search.Image = global::HardwareInventory.Properties.Resources.ok_up;
            this.btn_search.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btn_search.Location = new System.Drawing.Point(874, 235);
            this.btn_search.Name = "btn_search";
            this.btn_search.Padding = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.btn_search.Size = new System.Drawing.Size(100, 30);
            this.btn_search.TabIndex = 8;
            this.btn_search.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btn_search.UseVisualStyleBackColor = true;
            this.btn_search.Click += new System.EventHandler(this.btn_search_Click);
            // 
            // HardwareInventory
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Menu;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(1008, 732);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(1024, 768);
            this.MinimumSize = new System.Drawing.Size(1024, 768);
            this.Name = "HardwareInventory";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "HARDInventory 1.0";
            this.Load += new System.EventHandler(this.HardwareInventory_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.HardwareInventory_FormClosing);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dg_results)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btn_reset;
        private System.Windows.Forms.Button btn_search;
        private System.Windows.Forms.DateTimePicker dt_date;
        private System.Windows.Forms.TextBox txt_serial;
        private System.Windows.Forms.ComboBox cmb_manufacturer;
        private System.Windows.Forms.TextBox txt_ip;
        private System.Windows.Forms.TextBox txt_contact;
        private System.Windows.Forms.TextBox txt_workgroup;
        private System.Windows.Forms.TextBox txt_pcName;
        private System.Windows.Forms.DataGridView dg_results;
        private System.Windows.Forms.Button btn_add;
        private System.Windows.Forms.ComboBox cmb_type;
        private System.Windows.Forms.CheckBox ckIP;
        private System.Windows.Forms.CheckBox ckExpiryDate;
        private System.Windows.Forms.CheckBox ckSN;
        private System.Windows.Forms.CheckBox ckManufacturer;
        private System.Windows.Forms.CheckBox ckCategory;
        private System.Windows.Forms.CheckBox ckContact;
        private System.Windows.Forms.CheckBox ckWorkgroup;
        private System.Windows.Forms.CheckBox ckPCName;
        private System.Windows.Forms.CheckBox ckComponentName;
        private System.Windows.Forms.TextBox txt_componenName;
        private System.Windows.Forms.CheckBox ckInvoiceDate;
        private System.Windows.Forms.DateTimePicker dt_InvoiceDate;
        private System.Windows.Forms.CheckBox ckKeywords;
        private System.Windows.Forms.TextBox txt_Keywords;
        private System.Windows.Forms.RadioButton radioKeywordsAny;
        private System.Windows.Forms.RadioButton radioKeywords;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox ckPCLocation;
        private System.Windows.Forms.TextBox txt_pcLocation;
        private System.Windows.Forms.DataGridViewTextBoxColumn Component;
        private System.Windows.Forms.DataGridViewTextBoxColumn Workgroup;
        private System.Windows.Forms.DataGridViewTextBoxColumn PC;
        private System.Windows.Forms.DataGridViewTextBoxColumn PCLocation;
        private System.Windows.Forms.DataGridViewComboBoxColumn Manufacturer;
        private System.Windows.Forms.DataGridViewComboBoxColumn Category;
        private System.Windows.Forms.DataGridViewTextBoxColumn SN;
        private System.Windows.Forms.DataGridViewTextBoxColumn IP;
        private System.Windows.Forms.DataGridViewLinkColumn Warranty;
        private System.Windows.Forms.DataGridViewLinkColumn Invoice;
        private System.Windows.Forms.DataGridViewTextBoxColumn Notes;
        private System.Windows.Forms.DataGridViewTextBoxColumn ExpiriDate;
        private System.Windows.Forms.DataGridViewTextBoxColumn Contact;
        private System.Windows.Forms.DataGridViewButtonColumn Save;
        private System.Windows.Forms.DataGridViewTextBoxColumn id;
        private System.Windows.Forms.DataGridViewTextBoxColumn InvoiceID;
        private System.Windows.Forms.DataGridViewButtonColumn Delete;
        private System.Windows.Forms.Button btnExit;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pictureBox2;
    }
}
