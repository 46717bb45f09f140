/*
 * Shows and edits one component's expiry date and warranty document. The public id and poza fields
 * are read at load, so they must be set before the form is shown. Load reads expiryDate and the
 * stored extension from Components, then shows the file as an image or, for PDF and HTML, offers
 * Open. Browse only picks a file and notes its extension. Save writes both values and, for a newly
 * picked file, copies it to Warranty/Warranty<id><ext> under the startup folder and shows it.
 */
using System;
using System.Data;
using System.Data.Odbc;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;

namespace HardwareInventory
{
    public class Warranty : Form
    {
        HardwareInventory hi = new HardwareInventory();
        /// <summary>
        /// Path below the startup folder, beginning with a slash as built in Save, such as
        /// "/Warranty/Warranty7.jpg"; it is appended straight to Application.StartupPath.
        /// </summary>
        public string poza;
        public string id;
        private OdbcConnection con = new OdbcConnection();

        /// <summary>
        /// Stays "" until Browse picks a file; Save uses this to tell whether a new file must be
        /// copied.
        /// </summary>
        private string warrantyFileType = "";
        /// <summary>
        /// Bitmap shown in the picture box and drawn when printing; it is disposed before each
        /// replacement.
        /// </summary>
        Bitmap image;
        string[] languages = new string[100];
        /// <summary>
        /// Extension read from the database, written back unchanged when Save runs without a new
        /// file.
        /// </summary>
        private string fileTp;

        public Warranty()
        {
            InitializeComponent();
        }

        private void setFields()
        {
            hi.readLang(hi.getLimba());
            languages = hi.daLanguage();

            Text = languages[25];
            groupBox1.Text = languages[40];
            label3.Text = languages[55];
            label9.Text = languages[39];
            btn_W_browse.Text = languages[38];
            btn_Save.Text = languages[30];
            btn_print.Text = languages[69];
            btn_open.Text = languages[70];
        }

        // An image is shown; a PDF or HTML document is opened with Open instead.
        private void showDocument(string file, string fileType)
        {
            // Lowercasing lets a stored ".PDF" or ".Htm" match.
            fileType = fileType.ToLower();
            bool isDocument = fileType == ".pdf" || fileType == ".html" || fileType == ".htm";
            label1.Text = fileType == ".pdf" ? languages[73] : languages[72];
            label1.Visible = isDocument;
            btn_open.Visible = isDocument;
            btn_print.Visible = !isDocument;
            pbWarranty.Visible = !isDocument;
            if (!isDocument)
            {
                pbWarranty.Image = null;
                if (image != null)
                {
                    this.image.Dispose();
                }
                // A file that is not an image, or an empty extension, makes Bitmap throw; the
                // callers' catch then leaves the box empty.
                this.image = new Bitmap(file);
                this.pbWarranty.Image = this.image;
            }
        }

        private void Warranty_Load(object sender, EventArgs e)
        {
            txt_W_file.Text = poza;
            btn_open.Visible = false;

            try
            {
                setFields();
                con = hi.conn;
                con.ConnectionString = hi.cnn.ToString();
                if (con.State == ConnectionState.Closed)
                {
                    con.Open();
                }
                // ODBC binds by position, so the name "@id" plays no part; a null id is sent as an
                // empty string.
                OdbcCommand comanda = new OdbcCommand("SELECT expiryDate, warranty FROM Components WHERE id=?");
                comanda.Connection = con;
                comanda.Parameters.AddWithValue("@id", id ?? "");
                OdbcDataAdapter adap = new OdbcDataAdapter(comanda);
                DataSet ds = new DataSet();
                adap.Fill(ds);
                // With no matching row, Rows[0] throws and the catch leaves the date and document
                // unshown.
                dt_W_date.Value = DateTime.Parse(ds.Tables[0].Rows[0].ItemArray[0].ToString());
                fileTp = ds.Tables[0].Rows[0].ItemArray[1].ToString();
                showDocument(Application.StartupPath + this.poza, fileTp);
            }
            catch
            {
            }
        }

        private void btn_W_browse_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog fileDialog = new OpenFileDialog();

                fileDialog.Title = languages[60];
                fileDialog.InitialDirectory = Application.StartupPath + "\\";
                fileDialog.Filter = "All files (*.*)|*.*|Files (*.BMP;*.JPG;*.PNG;*.PDF;*.HTML;*.HTM)|*.BMP;*.JPG;*.GIF;*.PNG;*.PDF;*.HTML;*.HTM";
                fileDialog.FilterIndex = 2;
                fileDialog.RestoreDirectory = true;

                if (fileDialog.ShowDialog() == DialogResult.OK)
                {
                    txt_W_file.Text = fileDialog.FileName;
                    // The extension keeps its dot. For a name without a dot, Substring(-1) throws
                    // after the text box is already set, so the old extension stays.
                    warrantyFileType = fileDialog.FileName.Substring(fileDialog.FileName.LastIndexOf('.'));
                }
            }
            catch { }
        }

        private void btn_Save_Click(object sender, EventArgs e)
        {
            try
            {
                string ora = "";
                // ora holds the file to copy and is set only when Browse picked one.
                if (warrantyFileType == "")
                {
                    warrantyFileType = fileTp;
                }
                else
                {
                    ora = txt_W_file.Text;
                }
                if (con.State == ConnectionState.Closed)
                {
                    con.Open();
                }
                // Values are added in marker order: date, extension, then id.
                OdbcCommand comanda = new OdbcCommand("update Components set expiryDate= ?, warranty= ? WHERE id=?");
                comanda.Connection = con;
                comanda.Parameters.AddWithValue("@expiryDate", dt_W_date.Value.Date);
                comanda.Parameters.AddWithValue("@warranty", warrantyFileType ?? "");
                comanda.Parameters.AddWithValue("@id", id ?? "");
                comanda.ExecuteNonQuery();

                if (ora != "")
                {
                    // A Bitmap made from a file keeps it locked, so it is released before
                    // File.Copy overwrites that same path.
                    pbWarranty.Image = null;
                    if (image != null)
                    {
                        this.image.Dispose();
                        this.image = null;
                    }
                    // For id "7" and ".png" this gives "/Warranty/Warranty7.png".
                    poza = "/Warranty/Warranty" + id + warrantyFileType;
                    File.Copy(ora, Application.StartupPath + poza, true);
                    fileTp = warrantyFileType;
                    showDocument(Application.StartupPath + poza, warrantyFileType);
                }
                MessageBox.Show(languages[41]);
            }
            catch
            {
                MessageBox.Show(languages[42]);
            }
        }

        private void pd_PrintPage(object sender, PrintPageEventArgs ev)
        {
            // The image fits the page's printable area, keeping its proportions.
            Rectangle area = ev.MarginBounds;
            // Scales down only. For a 650 by 900 margin area and a 1300 by 900 image, scale is
            // min(1, 0.5, 1) = 0.5, so it draws 650 by 450. Smaller images print at their own
            // size.
            float scale = Math.Min(1f, Math.Min((float)area.Width / image.Width, (float)area.Height / image.Height));
            ev.Graphics.DrawImage(image, area.Left, area.Top, image.Width * scale, image.Height * scale);
        }

        private void btn_print_Click(object sender, EventArgs e)
        {
            try
            {
                PrintDialog pd = new PrintDialog();
                if (pd.ShowDialog() == DialogResult.OK && image != null)
                {
                    PrintDocument document = new PrintDocument();
                    document.PrinterSettings = pd.PrinterSettings;
                    document.PrintPage += new PrintPageEventHandler(pd_PrintPage);
                    // HasMorePages is never set, so one page prints.
                    document.Print();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btn_open_Click(object sender, EventArgs e)
        {
            try
            {
                // Hands the file to the shell, which opens it with the program set for its type.
                System.Diagnostics.Process.Start(Path.GetFullPath(Application.StartupPath + poza.Trim()));
            }
            catch { }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing && image != null)
            {
                image.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.dt_W_date = new System.Windows.Forms.DateTimePicker();
            this.label9 = new System.Windows.Forms.Label();
            this.txt_W_file = new System.Windows.Forms.TextBox();
            this.btn_W_browse = new System.Windows.Forms.Button();
            this.btn_Save = new System.Windows.Forms.Button();
            this.btn_print = new System.Windows.Forms.Button();
            this.btn_open = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.pbWarranty = new System.Windows.Forms.PictureBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
                this.label3, this.dt_W_date, this.label9, this.txt_W_file, this.btn_W_browse, this.btn_Save, this.btn_print, this.btn_open });
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(300, 200);
            this.groupBox1.Text = "Warranty";
            // 
            // label3, dt_W_date
            // 
            this.label3.Location = new System.Drawing.Point(10, 25);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(280, 18);
            this.label3.Text = "Expiry date:";
            this.dt_W_date.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dt_W_date.Location = new System.Drawing.Point(10, 45);
            this.dt_W_date.Name = "dt_W_date";
            this.dt_W_date.Size = new System.Drawing.Size(150, 20);
            // 
            // label9, txt_W_file, btn_W_browse
            // 
            this.label9.Location = new System.Drawing.Point(10, 75);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(280, 18);
            this.label9.Text = "Warranty Document:";
            this.txt_W_file.Location = new System.Drawing.Point(10, 95);
            this.txt_W_file.Name = "txt_W_file";
            this.txt_W_file.ReadOnly = true;
            this.txt_W_file.Size = new System.Drawing.Size(190, 20);
            this.btn_W_browse.Image = global::HardwareInventory.Properties.Resources.Folder16x16_24_bit;
            this.btn_W_browse.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btn_W_browse.Location = new System.Drawing.Point(205, 93);
            this.btn_W_browse.Name = "btn_W_browse";
            this.btn_W_browse.Size = new System.Drawing.Size(85, 24);
            this.btn_W_browse.Text = "Browse";
            this.btn_W_browse.Click += new System.EventHandler(this.btn_W_browse_Click);
            // 
            // btn_Save, btn_print, btn_open
            // 
            this.btn_Save.Image = global::HardwareInventory.Properties.Resources._378;
            this.btn_Save.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btn_Save.Location = new System.Drawing.Point(10, 135);
            this.btn_Save.Name = "btn_Save";
            this.btn_Save.Size = new System.Drawing.Size(110, 26);
            this.btn_Save.Text = "Update Record";
            this.btn_Save.Click += new System.EventHandler(this.btn_Save_Click);
            this.btn_print.Image = global::HardwareInventory.Properties.Resources._42;
            this.btn_print.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btn_print.Location = new System.Drawing.Point(130, 135);
            this.btn_print.Name = "btn_print";
            this.btn_print.Size = new System.Drawing.Size(75, 26);
            this.btn_print.Text = "&Print";
            this.btn_print.Click += new System.EventHandler(this.btn_print_Click);
            this.btn_open.Location = new System.Drawing.Point(215, 135);
            this.btn_open.Name = "btn_open";
            this.btn_open.Size = new System.Drawing.Size(75, 26);
            this.btn_open.Text = "&Open";
            this.btn_open.Click += new System.EventHandler(this.btn_open_Click);
            // 
            // label1, pbWarranty
            // 
            this.label1.Location = new System.Drawing.Point(330, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(300, 40);
            this.label1.Text = "label1";
            this.pbWarranty.Location = new System.Drawing.Point(330, 20);
            this.pbWarranty.Name = "pbWarranty";
            this.pbWarranty.Size = new System.Drawing.Size(300, 360);
            this.pbWarranty.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // 
            // Warranty
            // 
            this.ClientSize = new System.Drawing.Size(645, 395);
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.groupBox1, this.label1, this.pbWarranty });
            this.Name = "Warranty";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Warranty";
            this.Load += new System.EventHandler(this.Warranty_Load);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.DateTimePicker dt_W_date;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox txt_W_file;
        private System.Windows.Forms.Button btn_W_browse;
        private System.Windows.Forms.Button btn_Save;
        private System.Windows.Forms.Button btn_print;
        private System.Windows.Forms.Button btn_open;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox pbWarranty;
    }
}
