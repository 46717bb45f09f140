/*
 * Searches an inventory database of components and lists the matches in an editable grid, where a
 * row can be saved, deleted or have its warranty or invoice opened. Load translates the labels
 * from a language file, opens one shared ODBC connection, fills the category and manufacturer
 * lists, then shows every component. cauta builds the search from the checked filters and passes
 * the result to fillDataGrid, which lays it out by column position. The grid handlers reuse the
 * same connection and reopen it when it is closed, as it is after the Administration button.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Odbc;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace HardwareInventory
{
    public partial class HardwareInventory : Form
    {
        /// <summary>
        /// One connection shared by every query on this form; Load sets its connection string, and
        /// later methods only reopen it if it is closed.
        /// </summary>
        public OdbcConnection conn = new OdbcConnection();
        /// <summary>
        /// Holds the most recent search command built by cauta.
        /// </summary>
        public OdbcCommand comm;
        /// <summary>
        /// Line n of the chosen language file becomes entry n; setFields and the delete prompts
        /// read fixed positions up to 80.
        /// </summary>
        public string[] language = new string[100];
        IFormatProvider culture = new CultureInfo("en-US");
        /// <summary>
        /// Access driver pointed at hardinfo.mdb in the program's startup folder; Load and the fill
        /// methods copy this into conn.
        /// </summary>
        public OdbcConnectionStringBuilder cnn = new OdbcConnectionStringBuilder(@"Driver={Microsoft Access Driver (*.mdb)};Dbq=" + Application.StartupPath + "\\hardinfo.mdb" + ";Uid=admin;Pwd=");
        private string parametruLimba;

        public HardwareInventory()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Reads the language name from the current user's registry and falls back to "English"
        /// when it cannot be read.
        /// </summary>
        public string getLimba()
        {
            try
            {
                parametruLimba = "";
                // OpenSubKey returns null when the key is absent, so the next line throws and the
                // empty catch leaves parametruLimba empty, which triggers the fallback.
                Microsoft.Win32.RegistryKey objRegKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Ultimate Systems\HardInfo");
                parametruLimba = objRegKey.GetValue("language").ToString();
                
                objRegKey.Close();
            }
            catch
            {}
            if (parametruLimba == "")
            {
                parametruLimba = "English";
            }
            return parametruLimba;
        }
        public string[] daLanguage()
        {
            return language;
        }
        /// <summary>
        /// Loads "&lt;lang&gt;.txt" from the startup folder into language, one entry per line, in
        /// file order.
        /// </summary>
        public void readLang(string lang)
        {
            try
            {
                string file = Application.StartupPath + "\\" + lang + ".txt";
                StreamReader myStreamReader = new StreamReader(file);
                String Line = "";
                int i = 0;
                // A null from ReadLine means end of file. A 101st line overflows the array, and
                // the catch keeps the 100 lines already stored.
                while (Line != null)
                {
                    Line = myStreamReader.ReadLine();
                    if (Line != null)
                    {
                        language[i] = Line;
                        i++;
                    }
                }
                myStreamReader.Close();
            }
            catch
            { }
        }
        /// <summary>
        /// Copies the query result into the grid by column position, so the SELECT's field order
        /// must stay as written in cauta and Load: 0 name up to 12 contact, then 13 component id
        /// and 14 invoice id.
        /// </summary>
        private void fillDataGrid(DataSet ds)
        {
            try
            {
                // Rows.Clear makes row i below line up with result row i, since the grid has no
                // blank new row to offset the indexes.
                dg_results.Rows.Clear();
            }
            catch { }
            try
            {
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    dg_results.Rows.Add();
                    dg_results["id", i].Value = ds.Tables[0].Rows[i].ItemArray[13].ToString();
                    dg_results["Component", i].Value = ds.Tables[0].Rows[i].ItemArray[0];
                    dg_results["Workgroup", i].Value = ds.Tables[0].Rows[i].ItemArray[1];
                    dg_results["PC", i].Value = ds.Tables[0].Rows[i].ItemArray[2];
                    dg_results["PCLocation", i].Value = ds.Tables[0].Rows[i].ItemArray[3];
                    dg_results["Manufacturer", i].Value = ds.Tables[0].Rows[i].ItemArray[4];
                    dg_results["Category", i].Value = ds.Tables[0].Rows[i].ItemArray[5];
                    dg_results["SN", i].Value = ds.Tables[0].Rows[i].ItemArray[6];
                    dg_results["IP", i].Value = ds.Tables[0].Rows[i].ItemArray[7];
                    dg_results["Contact", i].Value = ds.Tables[0].Rows[i].ItemArray[12];
                    // The link text is a relative path: for component id 7 it is
                    // "/Warranty/Warranty7" followed by the stored warranty value.
                    // dg_results_CellClick hands it to the warranty window, and Delete removes
                    // that file.
                    dg_results["Warranty", i].Value = @"/Warranty/Warranty" + ds.Tables[0].Rows[i].ItemArray[13].ToString() + ds.Tables[0].Rows[i].ItemArray[8];
                    dg_results["Invoice", i].Value = @"/Invoice/Invoice" + ds.Tables[0].Rows[i].ItemArray[14].ToString() + ds.Tables[0].Rows[i].ItemArray[9];
                    dg_results["Notes", i].Value = ds.Tables[0].Rows[i].ItemArray[10];
                    // Column 11 is the Expiry Date column, whose designer name differs from the
                    // query's ExpiryDate alias.
                    dg_results[11, i].Value = ds.Tables[0].Rows[i].ItemArray[11];
                    // The hidden InvoiceID column feeds the invoice window's id when the Invoice
                    // link is clicked.
                    dg_results["InvoiceID", i].Value = ds.Tables[0].Rows[i].ItemArray[14];
                }
            }
            catch { }
        }
        /// <summary>
        /// Runs the search: each checked filter adds one " and ..." clause to the join and pushes
        /// its value(s) onto valori in the same order.
        /// </summary>
        public void cauta()
        {
            try
            {
                // Load sets the connection string, and Close keeps it, so a bare Open here
                // reconnects.
                if (conn.State == ConnectionState.Closed)
                {
                    conn.Open();
                }
                string filtru = "";
                // ODBC parameters are positional "?" marks, so valori must match the clauses one
                // to one and in order. With Category and SN ("abc") checked, filtru is " and
                // a.category = ? and a.serialNumber like ?" and valori holds the selected id, then
                // "%abc%".
                List<object> valori = new List<object>();
                if (ckCategory.Checked) { 
                    filtru = filtru + " and a.category = ?"; 
                    // SelectedValue is the id column because fillCategory set ValueMember to "id".
                    valori.Add(cmb_type.SelectedValue);
                }
                if (ckManufacturer.Checked) { 
                    filtru = filtru + " and a.manufacturer = ?"; 
                    valori.Add(cmb_manufacturer.SelectedValue);
                }
                if (ckSN.Checked) {
                    filtru = filtru + " and a.serialNumber like ?"; 
                    // Wrapping the text in % turns LIKE into a substring match, so an empty box
                    // matches any value.
                    valori.Add("%" + txt_serial.Text + "%");
                }
                if (ckIP.Checked) { 
                    filtru = filtru + " and a.ip like ?"; 
                    valori.Add("%" + txt_ip.Text + "%");
                }
                if (ckPCName.Checked) { 
                    filtru = filtru + " and a.pcName like ?"; 
                    valori.Add("%" + txt_pcName.Text + "%");
                }
                if (ckPCLocation.Checked)
                {
                    filtru = filtru + " and a.pcLocation like ?";
                    valori.Add("%" + txt_pcLocation.Text + "%");
                }
                if (ckWorkgroup.Checked) 
                { 
                    filtru = filtru + " and a.workgroup like ?"; 
                    valori.Add("%" + txt_workgroup.Text + "%");
                }
                if (ckContact.Checked) { 
                    filtru = filtru + " and c.contact like ?"; 
                    valori.Add("%" + txt_contact.Text + "%");
                }
                if (ckExpiryDate.Checked) { 
                    filtru = filtru + " and a.expiryDate >= ?"; 
                    // Date drops the time of day, so the comparison starts at midnight of the
                    // picked day.
                    valori.Add(dt_date.Value.Date);
                }
                if (ckInvoiceDate.Checked) { 
                    filtru = filtru + " and c.invoiceDate >= ?"; 
                    valori.Add(dt_InvoiceDate.Value.Date);
                }
                if (ckKeywords.Checked)
                {
                    // In this mode the whole keyword text is one substring that must appear in
                    // either the invoice notes or the component notes.
                    if (radioKeywords.Checked)
                    {
                        filtru = filtru + " and (c.notes like ? or a.notes like ?)";
                        valori.Add("%" + txt_Keywords.Text + "%");
                        valori.Add("%" + txt_Keywords.Text + "%");
                    }
                    else if (radioKeywordsAny.Checked)
                    {
                        // In this mode each word is matched on its own. "dell, hp" splits into
                        // "dell" and "hp" and gives "((c.notes like ? or a.notes like ?) or
                        // (c.notes like ? or a.notes like ?))" with four values.
                        char[] delimeter = new char[] { ',', ' ' };
                        string[] cuvinte = txt_Keywords.Text.Split(delimeter, StringSplitOptions.RemoveEmptyEntries);
                        string conditii = "";
                        for (int i = 0; i < cuvinte.Length; i++)
                        {
                            if (conditii != "")
                            {
                                conditii = conditii + " or ";
                            }
                            conditii = conditii + "(c.notes like ? or a.notes like ?)";
                            valori.Add("%" + cuvinte[i] + "%");
                            valori.Add("%" + cuvinte[i] + "%");
                        }
                        // If the text holds only commas or spaces there are no words, so no clause
                        // or values are added and this filter is ignored.
                        if (conditii != "")
                        {
                            filtru = filtru + " and (" + conditii + ")";
                        }
                    }
                   
                }
                if (ckComponentName.Checked)
                { 
                    filtru = filtru + " and a.name like ?"; 
                    valori.Add("%" + txt_componenName.Text + "%");
                }
                string query;
                // The implicit join returns one row per component-invoice link in CRFactComp, so a
                // component with no link is not listed.
                query = "SELECT a.name as Component, a.workgroup as Workgroup, a.pcName as PC, a.pcLocation as PCLocation, a.manufacturer as Manufacturer, a.category as Category, a.serialNumber as SN, a.ip as IP, a.warranty as Warranty, c.invoice as Invoice, a.notes as Notes, a.expiryDate as ExpiryDate, c.contact as Contact, a.id as id, c.id as InvoiceID FROM Components a, CRFactComp b, Invoices c WHERE a.id=b.idComp and b.idFact=c.id " + filtru;
                comm = new OdbcCommand(query);
                foreach (object valoare in valori)
                {
                    comm.Parameters.AddWithValue("?", valoare);
                }
                OdbcDataAdapter adp = new OdbcDataAdapter();
                adp.SelectCommand = comm;
                comm.Connection = conn;
                DataSet ds = new DataSet();
                // A failure anywhere above is swallowed by the catch, and the grid keeps its
                // previous rows.
                adp.Fill(ds);
                fillDataGrid(ds);

            }
            catch { }
        }
        private void btn_search_Click(object sender, EventArgs e)
        {
            cauta();
        }
        /// <summary>
        /// Loads Categories into both the search combo and the grid's Category column, so the grid
        /// shows names while storing ids.
        /// </summary>
        private void fillCategory()
        {
            try
            {
                if (conn.State == ConnectionState.Closed)
                {
                    conn.ConnectionString = cnn.ToString();
                    conn.Open();
                }
                OdbcCommand command = new OdbcCommand("SELECT id, name from Categories");
                OdbcDataAdapter adapter = new OdbcDataAdapter();
                adapter.SelectCommand = command;
                command.Connection = conn;
                DataSet ds = new DataSet();
                adapter.Fill(ds);
                cmb_type.DataSource = ds.Tables[0];
                cmb_type.DisplayMember = "name";
                cmb_type.ValueMember = "id";
                cmb_type.Text = "";
                // The grid column shares the same DataTable, so the category values fillDataGrid
                // writes must be ids from this table.
                Category.DataSource = ds.Tables[0];
                Category.DisplayMember = "name";
                Category.ValueMember = "id";
            }
            catch
            { }
        }
        /// <summary>
        /// Same as fillCategory, for Manufacturers and the Manufacturer column.
        /// </summary>
        private void fillManufacturer()
        {
            try
            {
                if (conn.State == ConnectionState.Closed)
                {
                    conn.ConnectionString = cnn.ToString();
                    conn.Open();
                }
                OdbcCommand command = new OdbcCommand("SELECT id, name from Manufacturers");
                OdbcDataAdapter adapter = new OdbcDataAdapter();
                adapter.SelectCommand = command;
                command.Connection = conn;
                DataSet ds = new DataSet();
                adapter.Fill(ds);
                cmb_manufacturer.DataSource = ds.Tables[0];
                cmb_manufacturer.DisplayMember = "name";
                cmb_manufacturer.ValueMember = "id";
                cmb_manufacturer.Text = "";
                Manufacturer.DataSource = ds.Tables[0];
                Manufacturer.DisplayMember = "name";
                Manufacturer.ValueMember = "id";
            }
            catch { }
        }
        /// <summary>
        /// Sets every caption from the language file. A missing file leaves the entries null and
        /// the captions empty.
        /// </summary>
        private void setFields()
        {
            parametruLimba = getLimba();
            readLang(parametruLimba);
            groupBox1.Text = language[0];
            groupBox3.Text = language[74];
            label1.Text = language[1];
            ckComponentName.Text = language[2];
            ckCategory.Text = language[3]; 
            ckManufacturer.Text = language[4]; 
            ckSN.Text = language[5];
            ckExpiryDate.Text = language[6]; 
            ckInvoiceDate.Text = language[7]; 
            ckIP.Text = language[8]; 
            ckPCName.Text = language[9];
            ckPCLocation.Text = language[71]; 
            ckWorkgroup.Text = language[10]; 
            ckContact.Text = language[11]; 
            ckKeywords.Text = language[12]; 
            radioKeywords.Text = language[13]; 
            radioKeywordsAny.Text = language[14];
            btn_search.Text = language[15]; 
            btn_reset.Text = language[16]; 
            btn_add.Text = language[17];
            btnExit.Text = language[80];

            // Columns 14 and 15 (id, InvoiceID) are hidden and get no caption; 16 is Delete.
            dg_results.Columns[0].HeaderText = language[18];
            dg_results.Columns[1].HeaderText = language[19];
            dg_results.Columns[2].HeaderText = language[20];
            dg_results.Columns[3].HeaderText = language[72];
            dg_results.Columns[4].HeaderText = language[21];
            dg_results.Columns[5].HeaderText = language[22];
            dg_results.Columns[6].HeaderText = language[23];
            dg_results.Columns[7].HeaderText = language[24];
            dg_results.Columns[8].HeaderText = language[25];
            dg_results.Columns[9].HeaderText = language[26];
            dg_results.Columns[10].HeaderText = language[27];
            dg_results.Columns[11].HeaderText = language[28];
            dg_results.Columns[12].HeaderText = language[29];
            dg_results.Columns[13].HeaderText = language[30];          
            dg_results.Columns[16].HeaderText = language[75];

            label2.Text = language[31];
        }
        /// <summary>
        /// Startup order matters: captions first, then the connection, then the lookup lists before
        /// the grid so its combo columns have a data source when fillDataGrid sets their values. An
        /// exception skips every later step.
        /// </summary>
        private void HardwareInventory_Load(object sender, EventArgs e)
        {
            try
            {
                setFields();
                conn.ConnectionString = cnn.ToString();
                conn.Open();
                radioKeywords.Checked = true;
                string localFolder = Application.StartupPath;
                // The Invoice and Warranty folders hold the files the grid's link paths point to.
                if (!Directory.Exists(localFolder + "\\Invoice"))
                {
                    Directory.CreateDirectory(localFolder + "\\Invoice");
                }
                if (!Directory.Exists(localFolder + "\\Warranty"))
                {
                    Directory.CreateDirectory(localFolder + "\\Warranty");
                }
                fillCategory();
                fillManufacturer();
                // Same SELECT as cauta with no filter, so every linked component is listed at
                // start.
                OdbcCommand command = new OdbcCommand("SELECT a.name as Component, a.workgroup as Workgroup, a.pcName as PC, a.pcLocation as PCLocation, a.manufacturer as Manufacturer, a.category as Category, a.serialNumber as SN, a.ip as IP, a.warranty as Warranty, c.invoice as Invoice, a.notes as Notes, a.expiryDate as ExpiryDate, c.contact as Contact, a.id as id, c.id as InvoiceID FROM Components a, CRFactComp b, Invoices c WHERE a.id=b.idComp and b.idFact=c.id ");
                OdbcDataAdapter adapter = new OdbcDataAdapter(command);
                DataSet ds = new DataSet();
                command.Connection = conn;
                adapter.Fill(ds);
                fillDataGrid(ds);
            }
            catch { }
        }
        /// <summary>
        /// Closes the shared connection and hides this form rather than closing it, so
        /// HardwareInventory_FormClosing does not end the application.
        /// </summary>
        private void btn_add_Click(object sender, EventArgs e)
        {
            Add wnd = new Add();
            conn.Close();
            this.Hide();
            wnd.Show();
        }
        /// <summary>
        /// A user closing this form ends the whole application, including hidden forms. When
        /// Application.Exit itself causes the close, the reason is ApplicationExitCall and Exit is
        /// not called again.
        /// </summary>
        private void HardwareInventory_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason != CloseReason.ApplicationExitCall)
                Application.Exit();
        }
        /// <summary>
        /// Acts on the clicked column's index: 8 Warranty link, 9 Invoice link, 13 Save, 16 Delete.
        /// ColumnIndex stays the same when the user reorders columns, and a header click arrives
        /// with RowIndex -1.
        /// </summary>
        private void dg_results_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (e.ColumnIndex == 8)
                {
                    Warranty warrantyWnd = new Warranty();
                    // poza gets the relative file path built in fillDataGrid, and id the component
                    // id.
                    warrantyWnd.poza = dg_results[e.ColumnIndex, e.RowIndex].Value.ToString();
                    warrantyWnd.id = dg_results["id", e.RowIndex].Value.ToString();
                    warrantyWnd.Show();
                }
                if (e.ColumnIndex == 9)
                {
                    InvoiceWindow contractWnd = new InvoiceWindow();
                    // The invoice window gets the invoice's id from the hidden column, not the
                    // component's.
                    contractWnd.id = dg_results["InvoiceID", e.RowIndex].Value.ToString();
                    contractWnd.poza = dg_results[e.ColumnIndex, e.RowIndex].Value.ToString();
                    contractWnd.Show();
                }
                if (e.ColumnIndex == 13)
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    OdbcCommand command;
                    // Values are bound in the order of the "?" marks, with id last for the WHERE.
                    // Any null cell makes ToString throw, so nothing is updated and the message is
                    // shown.
                    command = new OdbcCommand("update Components set name= ?,category= ?,workgroup= ?,ip= ?,pcName= ?,pcLocation= ?,manufacturer= ?,serialNumber= ?,notes= ? WHERE id=?");
                    command.Parameters.AddWithValue("?", dg_results["Component", e.RowIndex].Value.ToString());
                    // The combo cell's value is the category id, matching what fillDataGrid wrote.
                    command.Parameters.AddWithValue("?", dg_results["Category", e.RowIndex].Value.ToString());
                    command.Parameters.AddWithValue("?", dg_results["Workgroup", e.RowIndex].Value.ToString());
                    command.Parameters.AddWithValue("?", dg_results["IP", e.RowIndex].Value.ToString());
                    command.Parameters.AddWithValue("?", dg_results["PC", e.RowIndex].Value.ToString());
                    command.Parameters.AddWithValue("?", dg_results["PCLocation", e.RowIndex].Value.ToString());
                    command.Parameters.AddWithValue("?", dg_results["Manufacturer", e.RowIndex].Value.ToString());
                    command.Parameters.AddWithValue("?", dg_results["SN", e.RowIndex].Value.ToString());
                    command.Parameters.AddWithValue("?", dg_results["Notes", e.RowIndex].Value.ToString());
                    command.Parameters.AddWithValue("?", dg_results["id", e.RowIndex].Value.ToString());
                    command.Connection = conn;                  
                    command.ExecuteNonQuery();
                }
                if (e.ColumnIndex == 16)
                {
                    // language entries 76 to 78 are the delete prompt, its title and the
                    // confirmation.
                    DialogResult dr = MessageBox.Show(language[76], language[77], MessageBoxButtons.OKCancel);
                    if (dr == DialogResult.OK)
                    {
                        if (conn.State == ConnectionState.Closed)
                        {
                            conn.Open();
                        }
                        OdbcCommand command;
                        // The component row is deleted before its CRFactComp links. The Invoices
                        // row is kept, and the grid row stays until the next search.
                        command = new OdbcCommand("delete from Components WHERE id=?");
                        command.Parameters.AddWithValue("?", dg_results["id", e.RowIndex].Value.ToString());
                        command.Connection = conn;
                        command.ExecuteNonQuery();
                        command = new OdbcCommand("delete from CRFactComp WHERE idComp=?");
                        command.Parameters.AddWithValue("?", dg_results["id", e.RowIndex].Value.ToString());
                        command.Connection = conn;
                        command.ExecuteNonQuery();
                        // The link value starts with "/", so the result is the startup folder
                        // followed by "//Warranty/Warranty<id>…".
                        File.Delete(Application.StartupPath + "/" + dg_results["Warranty", e.RowIndex].Value.ToString());
                        MessageBox.Show(language[78]);
                    }
                }
            }
            catch (Exception ex)
            {
                // A row's Save or Delete that fails says why; a header click (row -1) says nothing.
                if (e.RowIndex >= 0)
                    MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Clears every filter and sets the keyword mode back to all-words. The combo selections
        /// and the current results are not touched.
        /// </summary>
        private void btn_reset_Click(object sender, EventArgs e)
        {
            try
            {
                ckCategory.Checked = false; ckComponentName.Checked = false; ckContact.Checked = false; ckExpiryDate.Checked = false; ckInvoiceDate.Checked = false; ckIP.Checked = false;
                ckKeywords.Checked = false; ckManufacturer.Checked = false; ckPCName.Checked = false; ckPCLocation.Checked = false; ckSN.Checked = false;
                ckWorkgroup.Checked = false; radioKeywords.Checked = true; radioKeywordsAny.Checked = false;
                txt_componenName.Text = ""; txt_contact.Text = ""; txt_ip.Text = ""; txt_Keywords.Text = "";
                txt_pcName.Text = ""; txt_pcLocation.Text = ""; txt_serial.Text = ""; txt_workgroup.Text = "";
                dt_date.Value = DateTime.Today; dt_InvoiceDate.Value = DateTime.Today;
            }
            catch { }
        }
        /// <summary>
        /// Exits the application, which also raises FormClosing with reason ApplicationExitCall.
        /// </summary>
        private void btnExit_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

    }
}
