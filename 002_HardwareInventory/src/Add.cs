/*
 * Adds a hardware component with its invoice, or a new category or manufacturer name, through
 * ODBC. On load it fills the texts from the language table of a HardwareInventory instance, takes
 * that instance's connection and binds the category and manufacturer lists to their tables. Adding
 * a component inserts a Components row and an Invoices row, then a CRFactComp row joining their
 * ids. It then copies the chosen warranty and invoice files under the startup folder, named after
 * those ids. Every insert goes through execute with positional parameters.
 */
using System;
using System.Data;
using System.Data.Odbc;
using System.IO;
using System.Windows.Forms;

namespace HardwareInventory
{
    /// <summary>
    /// The Administration window: adds a component with its invoice, a category or a manufacturer.
    /// </summary>
    public class Add : Form
    {
        /// <summary>
        /// Used only for its language texts and its connection object; this form never shows it.
        /// </summary>
        HardwareInventory hi = new HardwareInventory();
        private OdbcConnection con = new OdbcConnection();
        string[] languages = new string[100];

        public Add()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Entry i of texts labels the field placed with index i in InitializeComponent, so both
        /// lists must keep the same order; each holds 20 entries, matching labels.
        /// </summary>
        private void setFields()
        {
            hi.readLang(hi.getLimba());
            languages = hi.daLanguage();

            Text = languages[43];
            groupBox1.Text = languages[44];
            groupBox2.Text = languages[45];
            groupBox3.Text = languages[46];
            string[] texts = { languages[64], languages[59], languages[61], languages[57], languages[65], languages[66], languages[68], languages[67], languages[36], languages[55], languages[39],
                languages[58], languages[79], languages[32], languages[33], languages[34], languages[35], languages[36], languages[37], languages[47] };
            for (int i = 0; i < texts.Length; i++)
            {
                labels[i].Text = texts[i];
            }
            btn_C_browse.Text = languages[38];
            btn_I_browse.Text = languages[38];
            btn_addComponent.Text = languages[48];
            btn_addCategory.Text = languages[49];
            btn_addManufacturer.Text = languages[50];
            btn_back.Text = languages[52];
        }

        /// <summary>
        /// SelectedValue then gives the row's id, which the Components insert stores. The table
        /// name is joined into the SQL text, and callers here pass only the fixed names Categories
        /// and Manufacturers.
        /// </summary>
        private void fillList(ComboBox list, string table)
        {
            OdbcDataAdapter adapter = new OdbcDataAdapter(new OdbcCommand("SELECT id, name from " + table, con));
            DataSet ds = new DataSet();
            adapter.Fill(ds);
            list.DataSource = ds.Tables[0];
            list.DisplayMember = "name";
            list.ValueMember = "id";
        }

        private void Add_Load(object sender, EventArgs e)
        {
            // Any exception in these steps is swallowed, and the form stays open with its lists
            // left empty.
            try
            {
                setFields();
                // The form's own connection is swapped for hi's, so the connection opened here and
                // closed on exit is that object.
                con = hi.conn;
                con.ConnectionString = hi.cnn.ToString();
                if (con.State == ConnectionState.Closed)
                {
                    con.Open();
                }
                fillList(cmb_category, "Categories");
                fillList(cmb_manufacturer, "Manufacturers");
            }
            catch { }
        }

        private void browse(TextBox fileBox)
        {
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.Title = languages[60];
            fileDialog.Filter = "All files (*.*)|*.*|Files (*.BMP;*.JPG;*.PNG;*.PDF;*.HTML;*.HTM)|*.BMP;*.JPG;*.GIF;*.PNG;*.PDF;*.HTML;*.HTM";
            // FilterIndex counts from 1, so 2 preselects the image and document filter rather than
            // All files.
            fileDialog.FilterIndex = 2;
            fileDialog.RestoreDirectory = true;
            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                fileBox.Text = fileDialog.FileName;
            }
        }

        private void btn_C_browse_Click(object sender, EventArgs e)
        {
            browse(txt_C_file);
        }

        private void btn_I_browse_Click(object sender, EventArgs e)
        {
            browse(txt_I_file);
        }

        /// <summary>
        /// Gives the extension with its dot, such as ".pdf" for "C:\scan\inv.pdf", or "" when there
        /// is no dot, as with an empty file box. The result is stored in the table and is also the
        /// copied file's suffix.
        /// </summary>
        private static string fileType(string file)
        {
            return file.LastIndexOf('.') < 0 ? "" : file.Substring(file.LastIndexOf('.'));
        }

        /// <summary>
        /// ODBC binds "?" markers by position, so values must come in marker order, and the name
        /// "?" plays no part. Returns the first column of the first row, which is null for an
        /// insert.
        /// </summary>
        private object execute(string sql, params object[] values)
        {
            OdbcCommand comanda = new OdbcCommand(sql, con);
            foreach (object value in values)
            {
                comanda.Parameters.AddWithValue("?", value);
            }
            return comanda.ExecuteScalar();
        }

        // The component and its invoice are linked through CRFactComp; their documents are
        // copied where the main window's links find them.
        private void btn_addComponent_Click(object sender, EventArgs e)
        {
            try
            {
                if (con.State == ConnectionState.Closed)
                {
                    con.Open();
                }
                // SelectedValue carries the ids bound in fillList; Date drops the time of day.
                execute("insert into Components (name, category, manufacturer, serialNumber, ip, pcName, pcLocation, workgroup, notes, expiryDate, warranty) values (?,?,?,?,?,?,?,?,?,?,?)",
                    txt_name.Text, cmb_category.SelectedValue, cmb_manufacturer.SelectedValue, txt_serial.Text, txt_ip.Text, txt_pcName.Text, txt_pcLocation.Text,
                    txt_workgroup.Text, txt_C_notes.Text, dt_expiry.Value.Date, fileType(txt_C_file.Text));
                // The largest id is the row just inserted only while ids grow with each insert and
                // nothing else inserts in between.
                string idComp = execute("select max(id) from Components").ToString();
                execute("insert into Invoices (invoiceDate, contact, phone, fax, email, www, notes, invoice) values (?,?,?,?,?,?,?,?)",
                    dt_invoice.Value.Date, txt_contact.Text, txt_phone.Text, txt_fax.Text, txt_email.Text, txt_www.Text, txt_I_notes.Text, fileType(txt_I_file.Text));
                string idFact = execute("select max(id) from Invoices").ToString();
                execute("insert into CRFactComp (idComp, idFact) values (?,?)", idComp, idFact);
                // Files are copied after the inserts because their names carry the new ids. For id
                // 7 and "scan.JPG" the copy is Warranty/Warranty7.JPG, and the column holds
                // ".JPG". If a copy fails, the inserted rows remain and the failure message shows.
                if (txt_C_file.Text != "")
                {
                    File.Copy(txt_C_file.Text, Application.StartupPath + "/Warranty/Warranty" + idComp + fileType(txt_C_file.Text), true);
                }
                if (txt_I_file.Text != "")
                {
                    File.Copy(txt_I_file.Text, Application.StartupPath + "/Invoice/Invoice" + idFact + fileType(txt_I_file.Text), true);
                }
                MessageBox.Show(languages[53]);
            }
            catch
            {
                MessageBox.Show(languages[54]);
            }
        }

        /// <summary>
        /// Inserts txt_newName's text as is, so an empty box inserts an empty name. The list is
        /// then reloaded so the new entry can be chosen at once.
        /// </summary>
        private void addName(string table, ComboBox list)
        {
            try
            {
                if (con.State == ConnectionState.Closed)
                {
                    con.Open();
                }
                execute("insert into " + table + " (name) values (?)", txt_newName.Text);
                fillList(list, table);
                MessageBox.Show(languages[53]);
            }
            catch
            {
                MessageBox.Show(languages[54]);
            }
        }

        private void btn_addCategory_Click(object sender, EventArgs e)
        {
            addName("Categories", cmb_category);
        }

        private void btn_addManufacturer_Click(object sender, EventArgs e)
        {
            addName("Manufacturers", cmb_manufacturer);
        }

        private void btn_back_Click(object sender, EventArgs e)
        {
            Close();
        }

        // The main window only hid itself: a new one, with the lists as they now are, takes its place.
        private void Add_FormClosed(object sender, FormClosedEventArgs e)
        {
            con.Close();
            new HardwareInventory().Show();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Slot i is created by place while the form is built and gets its text later in setFields.
        /// </summary>
        private Label[] labels = new Label[20];

        // Places a label with its field below it, as the other windows lay theirs out.
        private void place(GroupBox box, int index, Control field, int x, int y)
        {
            labels[index] = new Label();
            labels[index].Location = new System.Drawing.Point(x, y);
            labels[index].Size = new System.Drawing.Size(150, 16);
            field.Location = new System.Drawing.Point(x, y + 17);
            field.Size = new System.Drawing.Size(150, 20);
            box.Controls.Add(labels[index]);
            box.Controls.Add(field);
        }

        /// <summary>
        /// Fields go in two columns, at x 10 and 175, with rows 45 pixels apart.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.txt_name = new System.Windows.Forms.TextBox();
            this.cmb_category = new System.Windows.Forms.ComboBox();
            this.cmb_manufacturer = new System.Windows.Forms.ComboBox();
            this.txt_serial = new System.Windows.Forms.TextBox();
            this.txt_ip = new System.Windows.Forms.TextBox();
            this.txt_pcName = new System.Windows.Forms.TextBox();
            this.txt_pcLocation = new System.Windows.Forms.TextBox();
            this.txt_workgroup = new System.Windows.Forms.TextBox();
            this.txt_C_notes = new System.Windows.Forms.TextBox();
            this.dt_expiry = new System.Windows.Forms.DateTimePicker();
            this.txt_C_file = new System.Windows.Forms.TextBox();
            this.btn_C_browse = new System.Windows.Forms.Button();
            this.dt_invoice = new System.Windows.Forms.DateTimePicker();
            this.txt_contact = new System.Windows.Forms.TextBox();
            this.txt_phone = new System.Windows.Forms.TextBox();
            this.txt_fax = new System.Windows.Forms.TextBox();
            this.txt_email = new System.Windows.Forms.TextBox();
            this.txt_www = new System.Windows.Forms.TextBox();
            this.txt_I_notes = new System.Windows.Forms.TextBox();
            this.txt_I_file = new System.Windows.Forms.TextBox();
            this.btn_I_browse = new System.Windows.Forms.Button();
            this.txt_newName = new System.Windows.Forms.TextBox();
            this.btn_addComponent = new System.Windows.Forms.Button();
            this.btn_addCategory = new System.Windows.Forms.Button();
            this.btn_addManufacturer = new System.Windows.Forms.Button();
            this.btn_back = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // groupBox1: the component
            // 
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Size = new System.Drawing.Size(340, 330);
            this.groupBox1.Text = "New component";
            this.cmb_category.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmb_manufacturer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.dt_expiry.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.txt_C_file.ReadOnly = true;
            place(groupBox1, 0, txt_name, 10, 20);
            place(groupBox1, 1, cmb_category, 175, 20);
            place(groupBox1, 2, cmb_manufacturer, 10, 65);
            place(groupBox1, 3, txt_serial, 175, 65);
            place(groupBox1, 4, txt_ip, 10, 110);
            place(groupBox1, 5, txt_pcName, 175, 110);
            place(groupBox1, 6, txt_pcLocation, 10, 155);
            place(groupBox1, 7, txt_workgroup, 175, 155);
            place(groupBox1, 8, txt_C_notes, 10, 200);
            place(groupBox1, 9, dt_expiry, 175, 200);
            place(groupBox1, 10, txt_C_file, 10, 245);
            this.btn_C_browse.Image = global::HardwareInventory.Properties.Resources.Folder16x16_24_bit;
            this.btn_C_browse.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btn_C_browse.Location = new System.Drawing.Point(175, 260);
            this.btn_C_browse.Size = new System.Drawing.Size(85, 24);
            this.btn_C_browse.Text = "Browse";
            this.btn_C_browse.Click += new System.EventHandler(this.btn_C_browse_Click);
            this.groupBox1.Controls.Add(this.btn_C_browse);
            this.btn_addComponent.Image = global::HardwareInventory.Properties.Resources.ok_up;
            this.btn_addComponent.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btn_addComponent.Location = new System.Drawing.Point(10, 295);
            this.btn_addComponent.Size = new System.Drawing.Size(150, 26);
            this.btn_addComponent.Text = "Add component";
            this.btn_addComponent.Click += new System.EventHandler(this.btn_addComponent_Click);
            this.groupBox1.Controls.Add(this.btn_addComponent);
            // 
            // groupBox2: its invoice
            // 
            this.groupBox2.Location = new System.Drawing.Point(362, 12);
            this.groupBox2.Size = new System.Drawing.Size(340, 330);
            this.groupBox2.Text = "Its invoice";
            this.dt_invoice.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.txt_I_file.ReadOnly = true;
            place(groupBox2, 11, dt_invoice, 10, 20);
            place(groupBox2, 12, txt_contact, 175, 20);
            place(groupBox2, 13, txt_phone, 10, 65);
            place(groupBox2, 14, txt_fax, 175, 65);
            place(groupBox2, 15, txt_email, 10, 110);
            place(groupBox2, 16, txt_www, 175, 110);
            place(groupBox2, 17, txt_I_notes, 10, 155);
            place(groupBox2, 18, txt_I_file, 10, 200);
            this.btn_I_browse.Image = global::HardwareInventory.Properties.Resources.Folder16x16_24_bit;
            this.btn_I_browse.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btn_I_browse.Location = new System.Drawing.Point(175, 215);
            this.btn_I_browse.Size = new System.Drawing.Size(85, 24);
            this.btn_I_browse.Text = "Browse";
            this.btn_I_browse.Click += new System.EventHandler(this.btn_I_browse_Click);
            this.groupBox2.Controls.Add(this.btn_I_browse);
            // 
            // groupBox3: a category or a manufacturer
            // 
            this.groupBox3.Location = new System.Drawing.Point(12, 350);
            this.groupBox3.Size = new System.Drawing.Size(690, 75);
            this.groupBox3.Text = "New category or manufacturer";
            place(groupBox3, 19, txt_newName, 10, 20);
            this.btn_addCategory.Location = new System.Drawing.Point(175, 35);
            this.btn_addCategory.Size = new System.Drawing.Size(150, 26);
            this.btn_addCategory.Text = "Add category";
            this.btn_addCategory.Click += new System.EventHandler(this.btn_addCategory_Click);
            this.btn_addManufacturer.Location = new System.Drawing.Point(335, 35);
            this.btn_addManufacturer.Size = new System.Drawing.Size(150, 26);
            this.btn_addManufacturer.Text = "Add manufacturer";
            this.btn_addManufacturer.Click += new System.EventHandler(this.btn_addManufacturer_Click);
            this.groupBox3.Controls.Add(this.btn_addCategory);
            this.groupBox3.Controls.Add(this.btn_addManufacturer);
            // 
            // btn_back
            // 
            this.btn_back.Image = global::HardwareInventory.Properties.Resources._76;
            this.btn_back.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btn_back.Location = new System.Drawing.Point(602, 435);
            this.btn_back.Size = new System.Drawing.Size(100, 26);
            this.btn_back.Text = "&Back";
            this.btn_back.Click += new System.EventHandler(this.btn_back_Click);
            // 
            // Add
            // 
            this.ClientSize = new System.Drawing.Size(714, 472);
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.groupBox1, this.groupBox2, this.groupBox3, this.btn_back });
            this.Name = "Add";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Administration";
            this.Load += new System.EventHandler(this.Add_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Add_FormClosed);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.TextBox txt_name;
        private System.Windows.Forms.ComboBox cmb_category;
        private System.Windows.Forms.ComboBox cmb_manufacturer;
        private System.Windows.Forms.TextBox txt_serial;
        private System.Windows.Forms.TextBox txt_ip;
        private System.Windows.Forms.TextBox txt_pcName;
        private System.Windows.Forms.TextBox txt_pcLocation;
        private System.Windows.Forms.TextBox txt_workgroup;
        private System.Windows.Forms.TextBox txt_C_notes;
        private System.Windows.Forms.DateTimePicker dt_expiry;
        /// <summary>
        /// Read-only, so its path comes only from browse; when empty, no warranty file is copied.
        /// </summary>
        private System.Windows.Forms.TextBox txt_C_file;
        private System.Windows.Forms.Button btn_C_browse;
        private System.Windows.Forms.DateTimePicker dt_invoice;
        private System.Windows.Forms.TextBox txt_contact;
        private System.Windows.Forms.TextBox txt_phone;
        private System.Windows.Forms.TextBox txt_fax;
        private System.Windows.Forms.TextBox txt_email;
        private System.Windows.Forms.TextBox txt_www;
        private System.Windows.Forms.TextBox txt_I_notes;
        private System.Windows.Forms.TextBox txt_I_file;
        private System.Windows.Forms.Button btn_I_browse;
        private System.Windows.Forms.TextBox txt_newName;
        private System.Windows.Forms.Button btn_addComponent;
        private System.Windows.Forms.Button btn_addCategory;
        private System.Windows.Forms.Button btn_addManufacturer;
        private System.Windows.Forms.Button btn_back;
    }
}
