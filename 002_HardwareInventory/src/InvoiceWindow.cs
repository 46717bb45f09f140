/*
 * Shows and edits one row of the Invoices table over ODBC, along with the document attached to it.
 * Callers set poza and id before the form loads, because the Load handler reads both. Loading does
 * four things in order: it fills the captions from the languages array, picks an image or
 * open-externally view from the extension of poza, loads the bitmap, and reads the row by id.
 * Browse records a newly chosen file and its extension. Save writes the row and, when a new file
 * was chosen, copies it under Invoice in the startup folder and refreshes the view.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Drawing.Printing;
using System.Data.Odbc;

namespace HardwareInventory
{
    public class InvoiceWindow : Form
    {
        HardwareInventory hi = new HardwareInventory();
        /// <summary>
        /// Path relative to Application.StartupPath and joined by plain concatenation, so it must
        /// begin with a separator, as in "/Invoice/Invoice7.png".
        /// </summary>
        public string poza;
        /// <summary>
        /// Key of the Invoices row; a null id is sent to the database as an empty string.
        /// </summary>
        public string id;
        /// <summary>
        /// Replaced by hi.conn during Load, so Save relies on Load having run first.
        /// </summary>
        private OdbcConnection con = new OdbcConnection();

        /// <summary>
        /// Extension of a file chosen in this session, dot included; empty means no new file was
        /// chosen.
        /// </summary>
        private string billFileType = "";
        /// <summary>
        /// Bitmap shown in pbInvoice. It is disposed before every replacement and again in Dispose.
        /// </summary>
        Bitmap image;
        private StreamReader streamToPrint;
        private int width;
        private int height;
        /// <summary>
        /// Caption strings looked up by fixed index; setFields replaces the whole array.
        /// </summary>
        string[] languages = new string[100];
        /// <summary>
        /// Extension stored in the row's invoice column. Save falls back to it and btn_open uses it
        /// to pick a launch form.
        /// </summary>
        private string fileTp;

        public InvoiceWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must run before any handler reads languages; Load calls it first, and Browse and Save
        /// read entries 60, 62 and 63.
        /// </summary>
        private void setFields()
        {
            hi.readLang(hi.getLimba());
            languages = hi.daLanguage();

            groupBox1.Text = languages[51];
            label3.Text = languages[7];
            label4.Text = languages[11];
            label5.Text = languages[32];
            label6.Text = languages[33];
            label7.Text = languages[34];
            label8.Text = languages[35];
            label10.Text = languages[36];
            label9.Text = languages[37];
            btn_B_browse.Text = languages[38];
            btn_Save.Text = languages[30];
            Text = languages[26];

            btn_print.Text = languages[69];
            btn_open.Text = languages[70];

        }

        private void InvoiceWindow_Load(object sender, EventArgs e)
        {
            txt_B_file.Text = poza;
            btn_open.Visible = false;

            try
            {
                setFields();
                // If poza is null, GetExtension returns null, ToLower throws, and the outer catch
                // skips the whole database load.
                string poza_origine = Path.GetExtension(poza).ToLower();
                // A PictureBox cannot render PDF or HTML, so these types show a message in label1
                // and the Open button instead of the preview and Print.
                if (poza_origine == ".pdf")
                {
                    label1.Text = languages[73];
                    label1.Visible = true;
                    pbInvoice.Visible = false;
                    btn_open.Visible = true;
                    btn_print.Visible = false;
                }
                else if (poza_origine == ".html" || poza_origine == ".htm")
                {
                    label1.Text = languages[72];
                    label1.Visible = true;
                    pbInvoice.Visible = false;
                    btn_open.Visible = true;
                    btn_print.Visible = false;
                }
                else
                {
                    pbInvoice.Visible = true;
                    label1.Visible = false;
                    this.pbInvoice.SizeMode = PictureBoxSizeMode.Zoom;
                    if (image != null)
                    {
                        this.image.Dispose();
                    }
                    try
                    {
                        // The inner catch leaves the preview empty when the file is missing or is
                        // not an image, so the record fields still load.
                        this.image = new Bitmap(Application.StartupPath + this.poza);
                        this.pbInvoice.Image = this.image;
                    }
                    catch { }
                }
                con = hi.conn;
                con.ConnectionString = hi.cnn.ToString();
                if (con.State == ConnectionState.Closed)
                {
                    con.Open();
                }
                // ODBC binds ? markers by position and ignores parameter names. The order of the
                // Add calls must match the order of the markers.
                string sqlDescr = "SELECT invoiceDate, contact, phone, fax, email, www, notes, invoice FROM Invoices WHERE id=?";
                OdbcCommand comanda = new OdbcCommand(sqlDescr);
                comanda.Connection = con;
                comanda.Parameters.AddWithValue("@id", id ?? "");
                OdbcDataAdapter adap = new OdbcDataAdapter(comanda);
                DataSet ds = new DataSet();
                adap.Fill(ds);

                // Only the first row is read. If the id matches nothing, Rows[0] throws and the
                // empty catch leaves the fields blank. DateTime.Parse uses the current culture.
                dt_B_date.Value = DateTime.Parse(ds.Tables[0].Rows[0].ItemArray[0].ToString());
                txt_B_contact.Text = ds.Tables[0].Rows[0].ItemArray[1].ToString();
                txt_B_phone.Text = ds.Tables[0].Rows[0].ItemArray[2].ToString();
                txt_B_fax.Text = ds.Tables[0].Rows[0].ItemArray[3].ToString();
                txt_B_email.Text = ds.Tables[0].Rows[0].ItemArray[4].ToString();
                txt_B_www.Text = ds.Tables[0].Rows[0].ItemArray[5].ToString();
                txt_B_notes.Text = ds.Tables[0].Rows[0].ItemArray[6].ToString();
                fileTp = ds.Tables[0].Rows[0].ItemArray[7].ToString();
            }
            catch
            {
            }
        }

        private void btn_B_browse_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog fileDialog = new OpenFileDialog();

                fileDialog.Title = languages[60];
                fileDialog.InitialDirectory = Application.StartupPath + "\\";
                // The second entry, the document types, is selected by FilterIndex 2 because the
                // index counts from 1.
                fileDialog.Filter = "All files (*.*)|*.*|Files (*.BMP;*.JPG;*.PNG;*.PDF;*.HTML;*.HTM)|*.BMP;*.JPG;*.GIF;*.PNG;*.PDF;*.HTML;*.HTM";
                fileDialog.FilterIndex = 2;
                fileDialog.RestoreDirectory = true;

                if (fileDialog.ShowDialog() == DialogResult.OK)
                {
                    txt_B_file.Text = fileDialog.FileName;

                    // Takes the text from the last dot, so "C:\docs\bill.pdf" gives ".pdf". A name
                    // with no dot makes Substring(-1) throw, and the catch keeps the old
                    // billFileType while the text box already shows the new name.
                    billFileType = fileDialog.FileName.Substring(fileDialog.FileName.LastIndexOf('.'));
                }
            }
            catch { }
            
        }

        private void btn_Save_Click(object sender, EventArgs e)
        {
            try
            {
                string ora = "";
                // With no new file, the stored extension is written back unchanged and ora stays
                // empty, so nothing is copied.
                if (billFileType == "")
                {
                    billFileType = fileTp;
                }
                else
                {
                    ora = txt_B_file.Text;
                }
                if (con.State == ConnectionState.Closed)
                {
                    con.Open();
                }
                // Nine positional markers: the eight columns in this order, then id for the WHERE
                // clause.
                string sqlDescr = "update Invoices set " +
                    "contact= ?," +
                    "phone= ?," +
                    "fax= ?," +
                    "email= ?," +
                    "www= ?," +
                    "notes= ?," +
                    "invoice= ?," +
                    "invoiceDate= ? " +
                    "WHERE id=?";

                OdbcCommand comanda = new OdbcCommand(sqlDescr);
                comanda.Connection = con;
                comanda.Parameters.AddWithValue("@contact", txt_B_contact.Text);
                comanda.Parameters.AddWithValue("@phone", txt_B_phone.Text);
                comanda.Parameters.AddWithValue("@fax", txt_B_fax.Text);
                comanda.Parameters.AddWithValue("@email", txt_B_email.Text);
                comanda.Parameters.AddWithValue("@www", txt_B_www.Text);
                comanda.Parameters.AddWithValue("@notes", txt_B_notes.Text);
                comanda.Parameters.AddWithValue("@invoice", billFileType ?? "");
                // The date is stored as a short-date string in the current culture, which Load
                // parses back with DateTime.Parse.
                comanda.Parameters.AddWithValue("@invoiceDate", dt_B_date.Value.ToShortDateString());
                comanda.Parameters.AddWithValue("@id", id ?? "");
                comanda.ExecuteNonQuery();
                
                // The database update has already run here, so a failed copy below still leaves
                // the new field values saved but shows the error message.
                if (ora != "")
                {
                    string numeFile;
                    try
                    {
                        // GDI+ keeps the source file of a Bitmap locked, so the preview is
                        // released before File.Copy may overwrite that same file.
                        pbInvoice.Image = null;
                        if (image != null)
                        {
                            this.image.Dispose();
                        }
                    }
                    catch { }

                    // For id "7" and ".png" this gives StartupPath\Invoice\Invoice7.png. If the
                    // Invoice folder does not exist, Copy throws and the catch shows
                    // languages[63].
                    numeFile = Application.StartupPath + "\\Invoice\\Invoice" + id.ToString() + billFileType.ToString();

                    System.IO.File.Copy(ora, numeFile, true);
                    // Kept in the same slash-prefixed relative form that Load, Printing and
                    // btn_open join to StartupPath.
                    poza = "/Invoice/Invoice" + id + billFileType;
                    fileTp = billFileType;
                    string poza_origine = billFileType.ToLower();
                    if (poza_origine == ".pdf")
                    {
                        label1.Text = languages[73];
                        label1.Visible = true;
                        pbInvoice.Visible = false;
                        btn_open.Visible = true;
                        btn_print.Visible = false;
                    }
                    else if (poza_origine == ".html" || poza_origine == ".htm")
                    {
                        label1.Text = languages[72];
                        label1.Visible = true;
                        pbInvoice.Visible = false;
                        btn_open.Visible = true;
                        btn_print.Visible = false;
                    }
                    else
                    {
                        pbInvoice.Visible = true;
                        label1.Visible = false;
                        btn_open.Visible = false;
                        btn_print.Visible = true;
                        this.pbInvoice.SizeMode = PictureBoxSizeMode.Zoom;
                        if (image != null)
                        {
                            this.image.Dispose();
                        }
                        this.image = new Bitmap(Application.StartupPath + poza);
                        this.pbInvoice.Image = this.image;
                    }
                }
                // Reached only when every step succeeded; any exception above goes to the message
                // at 243 instead.
                MessageBox.Show(languages[62]);
            }
            catch
            {                
                MessageBox.Show(languages[63]);
            }
            
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The form owns the preview bitmap, so it is released together with the designer
            // components.
            if (disposing && image != null)
            {
                image.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Fits the image into a 535×742 box and keeps its aspect ratio. An image below both limits
        /// prints at its own size. For a 1600×1000 image, 1000/742 ≈ 1.35 is smaller than 1600/535
        /// ≈ 2.99, so width is the limit: wid = 535 and alt = 1000/2.99 ≈ 334. The image is drawn
        /// 30 units from the left edge on one page.
        /// </summary>
        private void pd_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs ev)
        {
            int wid = 0;
            int alt = 0;
            // Sizes come from image while drawing uses pbInvoice.Image; Load and Save set both to
            // the same bitmap.
            height = this.image.Height;
            width = this.image.Width;
            if (height < 742 && width < 535)
            {
                alt = height;
                wid = width;
            }
            else
            {
                // The .0 literals force floating-point division, so the larger ratio picks which
                // side is clamped.
                if (height / 742.0 >= width / 535.0)
                {
                    alt = 742;
                    wid = Convert.ToInt32(width / (height / 742.0));
                }
                else
                {
                    wid = 535;
                    alt = Convert.ToInt32(height / (width / 535.0));
                }
            }

            Rectangle m = new Rectangle(30, 0, wid, alt);
            ev.Graphics.DrawImage(pbInvoice.Image, m);
        }

        public void Printing(PrinterSettings printerSettings)
        {
            try
            {
                // Opening the file first makes a missing document abort with a message box before
                // anything reaches the printer; finally closes it even if printing fails.
                this.streamToPrint = new StreamReader(Application.StartupPath + poza);
                try
                {
                    PrintDocument pd = new PrintDocument();
                    pd.PrinterSettings = printerSettings;
                    pd.PrintPage += new PrintPageEventHandler(pd_PrintPage);
                    // Print the document.
                    pd.Print();
                }
                finally
                {
                    streamToPrint.Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btn_print_Click(object sender, EventArgs e)
        {
            try
            {
                PrintDialog pd = new PrintDialog();
                DialogResult result = pd.ShowDialog();

                if (result == DialogResult.OK)
                {
                    // Printing runs only when the user confirms the dialog; Cancel does nothing.
                    this.Printing(pd.PrinterSettings);
                }
            }
            catch { }
        }

        private void btn_open_Click(object sender, EventArgs e)
        {
            try
            {
                if (fileTp == ".htm" || fileTp == ".html")
                {
                    string plik = "file:///" + Application.StartupPath + poza.Trim();

                    System.Diagnostics.Process.Start(plik);
                }
                else
                {
                    System.Diagnostics.Process.Start(Application.StartupPath + poza.Trim());
                }
            }
            catch { }
        }

        /// <summary>
        /// Stays null unless the designer adds components; Dispose checks it before use.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Designer layout. Minimum and maximum size are equal, which together with MaximizeBox =
        /// false keeps the window at a fixed size.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btn_open = new System.Windows.Forms.Button();
            this.btn_print = new System.Windows.Forms.Button();
            this.btn_Save = new System.Windows.Forms.Button();
            this.btn_B_browse = new System.Windows.Forms.Button();
            this.txt_B_notes = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.txt_B_file = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.txt_B_www = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.txt_B_email = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txt_B_fax = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txt_B_phone = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txt_B_contact = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.dt_B_date = new System.Windows.Forms.DateTimePicker();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.pbInvoice = new System.Windows.Forms.PictureBox();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbInvoice)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btn_open);
            this.groupBox1.Controls.Add(this.btn_print);
            this.groupBox1.Controls.Add(this.btn_Save);
            this.groupBox1.Controls.Add(this.btn_B_browse);
            this.groupBox1.Controls.Add(this.txt_B_notes);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.txt_B_file);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.txt_B_www);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.txt_B_email);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.txt_B_fax);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.txt_B_phone);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.txt_B_contact);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.dt_B_date);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Location = new System.Drawing.Point(9, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(366, 714);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            // 
            // btn_open
            // 
            this.btn_open.Location = new System.Drawing.Point(209, 375);
            this.btn_open.Name = "btn_open";
            this.btn_open.Size = new System.Drawing.Size(137, 23);
            this.btn_open.TabIndex = 32;
            this.btn_open.UseVisualStyleBackColor = true;
            this.btn_open.Click += new System.EventHandler(this.btn_open_Click);
            // 
            // btn_print
            // 
            this.btn_print.Image = global::HardwareInventory.Properties.Resources._42;
            this.btn_print.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btn_print.Location = new System.Drawing.Point(271, 404);
            this.btn_print.Name = "btn_print";
            this.btn_print.Padding = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.btn_print.Size = new System.Drawing.Size(75, 23);
            this.btn_print.TabIndex = 31;
            this.btn_print.Text = "&Print";
            this.btn_print.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btn_print.UseVisualStyleBackColor = true;
            this.btn_print.Click += new System.EventHandler(this.btn_print_Click);
            // 
            // btn_Save
            // 
            this.btn_Save.Image = global::HardwareInventory.Properties.Resources._378;
            this.btn_Save.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btn_Save.Location = new System.Drawing.Point(199, 433);
            this.btn_Save.Name = "btn_Save";
            this.btn_Save.Padding = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.btn_Save.Size = new System.Drawing.Size(147, 23);
            this.btn_Save.TabIndex = 30;
            this.btn_Save.Text = "Update Record";
            this.btn_Save.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btn_Save.UseVisualStyleBackColor = true;
            this.btn_Save.Click += new System.EventHandler(this.btn_Save_Click);
            // 
            // btn_B_browse
            // 
            this.btn_B_browse.Image = global::HardwareInventory.Properties.Resources.Folder16x16_24_bit;
            this.btn_B_browse.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btn_B_browse.Location = new System.Drawing.Point(263, 336);
            this.btn_B_browse.Name = "btn_B_browse";
            this.btn_B_browse.Padding = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.btn_B_browse.Size = new System.Drawing.Size(83, 23);
            this.btn_B_browse.TabIndex = 27;
            this.btn_B_browse.Text = "Browse";
            this.btn_B_browse.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btn_B_browse.UseVisualStyleBackColor = true;
            this.btn_B_browse.Click += new System.EventHandler(this.btn_B_browse_Click);
            // 
            // txt_B_notes
            // 
            this.txt_B_notes.Location = new System.Drawing.Point(90, 205);
            this.txt_B_notes.Multiline = true;
            this.txt_B_notes.Name = "txt_B_notes";
            this.txt_B_notes.Size = new System.Drawing.Size(256, 99);
            this.txt_B_notes.TabIndex = 24;
            // 
            // label10
            // 
            this.label10.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label10.Location = new System.Drawing.Point(8, 212);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(82, 13);
            this.label10.TabIndex = 29;
            this.label10.Text = "Notes:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txt_B_file
            // 
            this.txt_B_file.Location = new System.Drawing.Point(11, 338);
            this.txt_B_file.Name = "txt_B_file";
            this.txt_B_file.Size = new System.Drawing.Size(246, 20);
            this.txt_B_file.TabIndex = 25;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(17, 321);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(97, 13);
            this.label9.TabIndex = 28;
            this.label9.Text = "Invoice Document:";
            // 
            // txt_B_www
            // 
            this.txt_B_www.Location = new System.Drawing.Point(88, 174);
            this.txt_B_www.Name = "txt_B_www";
            this.txt_B_www.Size = new System.Drawing.Size(258, 20);
            this.txt_B_www.TabIndex = 23;
            // 
            // label8
            // 
            this.label8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label8.Location = new System.Drawing.Point(8, 180);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(82, 13);
            this.label8.TabIndex = 26;
            this.label8.Text = "Website:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txt_B_email
            // 
            this.txt_B_email.Location = new System.Drawing.Point(88, 143);
            this.txt_B_email.Name = "txt_B_email";
            this.txt_B_email.Size = new System.Drawing.Size(258, 20);
            this.txt_B_email.TabIndex = 21;
            // 
            // label7
            // 
            this.label7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label7.Location = new System.Drawing.Point(8, 149);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(82, 13);
            this.label7.TabIndex = 18;
            this.label7.Text = "E-Mail Address:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txt_B_fax
            // 
            this.txt_B_fax.Location = new System.Drawing.Point(88, 112);
            this.txt_B_fax.Name = "txt_B_fax";
            this.txt_B_fax.Size = new System.Drawing.Size(258, 20);
            this.txt_B_fax.TabIndex = 19;
            // 
            // label6
            // 
            this.label6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label6.Location = new System.Drawing.Point(8, 117);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(82, 13);
            this.label6.TabIndex = 22;
            this.label6.Text = "Fax Nr.:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txt_B_phone
            // 
            this.txt_B_phone.Location = new System.Drawing.Point(88, 81);
            this.txt_B_phone.Name = "txt_B_phone";
            this.txt_B_phone.Size = new System.Drawing.Size(258, 20);
            this.txt_B_phone.TabIndex = 17;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(8, 88);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(82, 13);
            this.label5.TabIndex = 20;
            this.label5.Text = "Phone Nr.:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txt_B_contact
            // 
            this.txt_B_contact.Location = new System.Drawing.Point(88, 50);
            this.txt_B_contact.Name = "txt_B_contact";
            this.txt_B_contact.Size = new System.Drawing.Size(258, 20);
            this.txt_B_contact.TabIndex = 15;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(8, 55);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(82, 13);
            this.label4.TabIndex = 16;
            this.label4.Text = "Contact:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // dt_B_date
            // 
            this.dt_B_date.Location = new System.Drawing.Point(88, 19);
            this.dt_B_date.Name = "dt_B_date";
            this.dt_B_date.Size = new System.Drawing.Size(258, 20);
            this.dt_B_date.TabIndex = 14;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(8, 23);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(82, 13);
            this.label3.TabIndex = 13;
            this.label3.Text = "Invoice Date:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.SystemColors.Control;
            this.label1.Location = new System.Drawing.Point(403, 253);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(524, 109);
            this.label1.TabIndex = 33;
            this.label1.Text = "label1";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pbInvoice
            // 
            this.pbInvoice.ErrorImage = null;
            this.pbInvoice.Location = new System.Drawing.Point(381, 12);
            this.pbInvoice.Name = "pbInvoice";
            this.pbInvoice.Size = new System.Drawing.Size(569, 708);
            this.pbInvoice.TabIndex = 1;
            this.pbInvoice.TabStop = false;
            // 
            // InvoiceWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(950, 730);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.pbInvoice);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(966, 766);
            this.MinimumSize = new System.Drawing.Size(966, 766);
            this.Name = "InvoiceWindow";
            this.Load += new System.EventHandler(this.InvoiceWindow_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbInvoice)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.PictureBox pbInvoice;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btn_Save;
        private System.Windows.Forms.Button btn_B_browse;
        private System.Windows.Forms.TextBox txt_B_notes;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox txt_B_file;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox txt_B_www;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txt_B_email;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txt_B_fax;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txt_B_phone;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txt_B_contact;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.DateTimePicker dt_B_date;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btn_print;
        private System.Windows.Forms.Button btn_open;
        private System.Windows.Forms.Label label1;
    }
}
