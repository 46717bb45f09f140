/*
 * Drives the main window under xUnit, which builds a new instance of this class for every test, so
 * each test gets a fresh database, a shown main window and clean-up afterwards. Helpers read the
 * result grid by reflection, set one filter at a time after a reset, and call the grid's
 * cell-click handler directly to press the per-row Save and Delete buttons. The tests check the
 * loaded rows, each search filter, reset, saving and deleting a row, and that Exit ends a program
 * running on its own thread.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using MainWindow = global::HardwareInventory.HardwareInventory;

namespace Tests.HardwareInventory
{
    public class WindowTests : IDisposable
    {
        private readonly MainWindow m_main;

        public WindowTests()
        {
            Inventory.MakeDatabase();
            // The window is built after the database so it finds the seeded rows.
            m_main = new MainWindow();
            m_main.Show();
            // Pumps pending messages so the work triggered by Show runs before a test reads the
            // grid.
            Application.DoEvents();
        }

        public void Dispose()
        {
            // The window is disposed before CleanUp deletes the database it was opened on.
            m_main.Dispose();
            Inventory.CleanUp();
        }

        private DataGridView Grid
        {
            // Read on every use, so it reflects whatever grid the window holds now.
            get { return Inventory.Field<DataGridView>(m_main, "dg_results"); }
        }

        private string[] Names()
        {
            string[] names = new string[Grid.Rows.Count];
            for (int i = 0; i < names.Length; i++)
                names[i] = Convert.ToString(Grid["Component", i].Value);
            return names;
        }

        private void ClickCell(string column, int row)
        {
            // Invoking the private handler with the column's index raises the same event a click
            // on that cell would.
            MethodInfo handler = typeof(MainWindow).GetMethod("dg_results_CellClick", BindingFlags.NonPublic | BindingFlags.Instance);
            // Wrapped so any confirmation or result box the handler shows gets answered.
            Inventory.AnsweringMessageBoxes(() => handler.Invoke(m_main, new object[] { Grid, new DataGridViewCellEventArgs(Grid.Columns[column].Index, row) }));
        }

        private string[] Search(string check, string field, object value)
        {
            // Reset first so only the single filter set below is active.
            Inventory.Click(m_main, "btn_reset");
            Inventory.Field<CheckBox>(m_main, check).Checked = true;
            Control control = Inventory.Field<Control>(m_main, field);
            // Combo boxes take an id, date pickers a DateTime and any other control a string, so
            // value must suit the control or the cast throws.
            if (control is ComboBox)
                ((ComboBox)control).SelectedValue = value;
            else if (control is DateTimePicker)
                ((DateTimePicker)control).Value = (DateTime)value;
            else
                control.Text = (string)value;
            Inventory.Click(m_main, "btn_search");
            return Names();
        }

        [Fact]
        public void MainWindowListsEveryComponentWithItsInvoice()
        {
            // The asserted order is the order the seed inserted them.
            Assert.Equal(new[] { "Screen 24", "Laser" }, Names());
            Assert.Equal("Shop A", Grid["Contact", 0].Value);
            // Invoice 1 with its stored .pdf extension gives this path.
            Assert.Equal("/Invoice/Invoice1.pdf", Grid["Invoice", 0].Value);
            Assert.Equal("/Warranty/Warranty2.pdf", Grid["Warranty", 1].Value);
            Assert.Equal("Component", Grid.Columns[0].HeaderText);
            // Two categories were seeded, so the type list holds just those.
            Assert.Equal(2, Inventory.Field<ComboBox>(m_main, "cmb_type").Items.Count);
        }

        [Fact]
        public void EachFilterNarrowsTheList()
        {
            // "las" returns Laser, so the name filter matches part of a name regardless of case.
            Assert.Equal(new[] { "Laser" }, Search("ckComponentName", "txt_componenName", "las"));
            Assert.Equal(new[] { "Screen 24" }, Search("ckCategory", "cmb_type", 1));
            Assert.Equal(new[] { "Laser" }, Search("ckManufacturer", "cmb_manufacturer", 2));
            Assert.Equal(new[] { "Screen 24" }, Search("ckSN", "txt_serial", "100"));
            // The date lies between the two seeded expiry dates, and only the component expiring
            // after it is returned.
            Assert.Equal(new[] { "Screen 24" }, Search("ckExpiryDate", "dt_date", new DateTime(2026, 6, 1)));
            // Likewise only the component invoiced after this date is returned.
            Assert.Equal(new[] { "Screen 24" }, Search("ckInvoiceDate", "dt_InvoiceDate", new DateTime(2025, 1, 1)));
            // ".6" matches only the second address, by its last part.
            Assert.Equal(new[] { "Laser" }, Search("ckIP", "txt_ip", ".6"));
            Assert.Equal(new[] { "Laser" }, Search("ckPCName", "txt_pcName", "PC2"));
            Assert.Equal(new[] { "Screen 24" }, Search("ckPCLocation", "txt_pcLocation", "Office 1"));
            Assert.Equal(new[] { "Laser" }, Search("ckWorkgroup", "txt_workgroup", "ACC"));
            Assert.Equal(new[] { "Screen 24" }, Search("ckContact", "txt_contact", "Shop A"));

            // With the default all-words matching, both words are in the screen's notes.
            Assert.Equal(new[] { "Screen 24" }, Search("ckKeywords", "txt_Keywords", "panel wide"));
            Inventory.Field<RadioButton>(m_main, "radioKeywordsAny").Checked = true;
            Inventory.Field<TextBox>(m_main, "txt_Keywords").Text = "wide yearly";
            Inventory.Click(m_main, "btn_search");
            // Any-word matching: "wide" is in the screen's notes and "yearly" in the printer's
            // invoice notes, so both rows match.
            Assert.Equal(new[] { "Screen 24", "Laser" }, Names());
            Inventory.Field<TextBox>(m_main, "txt_Keywords").Text = "wide, nothing";
            Inventory.Click(m_main, "btn_search");
            // Here only the screen matches either word.
            Assert.Equal(new[] { "Screen 24" }, Names());
        }

        [Fact]
        public void ResetClearsEveryFilter()
        {
            Search("ckComponentName", "txt_componenName", "las");
            // Ticked without a value, to check that reset also unticks a box set outside a search.
            Inventory.Field<CheckBox>(m_main, "ckIP").Checked = true;

            Inventory.Click(m_main, "btn_reset");

            Assert.False(Inventory.Field<CheckBox>(m_main, "ckComponentName").Checked);
            Assert.False(Inventory.Field<CheckBox>(m_main, "ckIP").Checked);
            Assert.Equal("", Inventory.Field<TextBox>(m_main, "txt_componenName").Text);
            Inventory.Click(m_main, "btn_search");
            // With no filter left the search returns both seeded rows.
            Assert.Equal(2, Names().Length);
        }

        [Fact]
        public void SaveButtonUpdatesTheRowsComponent()
        {
            // These edits touch only the grid cells; the database changes only on Save.
            Grid["Component", 1].Value = "Laser Jet";
            Grid["Notes", 1].Value = "second floor";

            ClickCell("Save", 1);

            // Grid row 1 is the second seeded component, id 2; || joins strings in the database's
            // SQL.
            Assert.Equal("Laser Jet|second floor", Inventory.Scalar("SELECT name || '|' || notes FROM Components WHERE id = 2"));
        }

        [Fact]
        public void DeleteButtonRemovesTheComponentItsLinkAndItsWarranty()
        {
            // Row 0 is the component with id 1, whose warranty file is Warranty1.pdf.
            ClickCell("Delete", 0);

            Assert.Equal("0", Inventory.Scalar("SELECT count(*) FROM Components WHERE id = 1"));
            Assert.Equal("0", Inventory.Scalar("SELECT count(*) FROM CRFactComp WHERE idComp = 1"));
            Assert.False(File.Exists(Path.Combine(Inventory.Folder, "Warranty", "Warranty1.pdf")));
            // A fresh search shows the grid after a new query rather than what it held before.
            Inventory.Click(m_main, "btn_search");
            Assert.Equal(new[] { "Laser" }, Names());
        }

        [Fact]
        public void ExitEndsTheProgram()
        {
            // Exit closes every open window: here the program is only the window it runs.
            m_main.Dispose();
            MainWindow main = null;
            Thread program = new Thread(() =>
            {
                main = new MainWindow();
                // Exit is clicked once the window is shown, when the message loop is already
                // running.
                main.Shown += delegate { Inventory.Field<Button>(main, "btnExit").PerformClick(); };
                Application.Run(main);
            });
            program.Start();

            // Join gives false if the program has not ended within a minute, failing the test
            // instead of hanging it.
            Assert.True(program.Join(60000));
            // main is written on the program thread before Run; the completed Join makes that
            // write visible here.
            Assert.True(main.IsDisposed);
        }
    }
}
