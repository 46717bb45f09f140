/*
 * Drives the HardwareInventory forms in-process. Each test gets a fresh database and document
 * folder from Inventory.MakeDatabase, shows a window and pumps its messages with
 * Application.DoEvents. Controls are set by name through Inventory.Field and SetField, and
 * Inventory.Click presses a button and returns the message it shows. Results are read back with
 * Inventory.Scalar, from the files copied under Inventory.Folder and from the main window's search
 * grid. xUnit disposes the class after each test, so Dispose closes every form still open and
 * calls Inventory.CleanUp.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using global::HardwareInventory;
using Xunit;
using MainWindow = global::HardwareInventory.HardwareInventory;

namespace Tests.HardwareInventory
{
    public class DocumentWindowTests : IDisposable
    {
        public DocumentWindowTests()
        {
            Inventory.MakeDatabase();
        }

        public void Dispose()
        {
            // Copied first because disposing a form removes it from Application.OpenForms, which
            // can't change while it is enumerated.
            foreach (Form form in new System.Collections.ArrayList(Application.OpenForms))
                form.Dispose();
            Inventory.CleanUp();
        }

        [Fact]
        public void InvoiceWindowShowsItsInvoiceAndSavesChangesAndANewDocument()
        {
            // id picks the invoice record and poza is its document path. A .pdf path makes the
            // open button visible.
            InvoiceWindow window = new InvoiceWindow { id = "2", poza = "/Invoice/Invoice2.pdf" };
            window.Show();
            Application.DoEvents();
            Assert.Equal("Shop B", Inventory.Field<TextBox>(window, "txt_B_contact").Text);
            Assert.Equal(new DateTime(2024, 9, 1), Inventory.Field<DateTimePicker>(window, "dt_B_date").Value.Date);
            Assert.True(Inventory.Field<Button>(window, "btn_open").Visible);

            Inventory.Field<TextBox>(window, "txt_B_contact").Text = "Shop C";
            // What Browse leaves behind when a picture is chosen.
            string picture = Path.Combine(Inventory.Folder, "documents", "bill.png");
            using (Bitmap bitmap = new Bitmap(4, 4))
                bitmap.Save(picture, ImageFormat.Png);
            Inventory.Field<TextBox>(window, "txt_B_file").Text = picture;
            // Set as Browse would set it. Save copies the chosen file as Invoice plus the id with
            // this extension and stores the extension in the invoice column.
            Inventory.SetField(window, "billFileType", ".png");

            Assert.Equal("The invoice was saved.", Inventory.Click(window, "btn_Save"));
            Assert.NotNull(Inventory.Field<PictureBox>(window, "pbInvoice").Image);
            Assert.Equal("Shop C|.png", Inventory.Scalar("SELECT contact || '|' || invoice FROM Invoices WHERE id = 2"));
            // The chosen picture is copied byte for byte.
            Assert.Equal(File.ReadAllBytes(picture), File.ReadAllBytes(Path.Combine(Inventory.Folder, "Invoice", "Invoice2.png")));

            // A PDF whose name is in capitals is still a PDF.
            Inventory.Field<TextBox>(window, "txt_B_file").Text = Inventory.Document("BILL.PDF", "%PDF-1.4 bill");
            Inventory.SetField(window, "billFileType", ".PDF");
            Assert.Equal("The invoice was saved.", Inventory.Click(window, "btn_Save"));
            Assert.True(Inventory.Field<Button>(window, "btn_open").Visible);

            // The date saved as the window writes it is still a date to the invoice-date filter.
            MainWindow main = new MainWindow();
            main.Show();
            Application.DoEvents();
            Inventory.Field<CheckBox>(main, "ckInvoiceDate").Checked = true;
            // From a date before both invoices, the search returns both rows, one of them with the
            // contact just saved.
            Inventory.Field<DateTimePicker>(main, "dt_InvoiceDate").Value = new DateTime(2024, 8, 1);
            Inventory.Click(main, "btn_search");
            DataGridView grid = Inventory.Field<DataGridView>(main, "dg_results");
            Assert.Equal(2, grid.Rows.Count);
            Assert.Contains("Shop C", new[] { grid["Contact", 0].Value, grid["Contact", 1].Value });
        }

        [Fact]
        public void InvoiceWindowShowsItsRecordWhenTheDocumentCantBeShown()
        {
            // No document was chosen, or the picture is gone.
            foreach (string document in new[] { "/Invoice/Invoice1", "/Invoice/Invoice1.png" })
            {
                // Either path leaves the document unshown, and the record's fields are still
                // filled.
                InvoiceWindow window = new InvoiceWindow { id = "1", poza = document };
                window.Show();
                Application.DoEvents();
                Assert.Equal("Shop A", Inventory.Field<TextBox>(window, "txt_B_contact").Text);
                window.Dispose();
            }
        }

        [Fact]
        public void PrintedInvoicePictureIsScaledDownToFitThePage()
        {
            // A black picture of twice the printable area in each direction.
            using (Bitmap bitmap = new Bitmap(1070, 1484))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                    graphics.Clear(Color.Black);
                bitmap.Save(Path.Combine(Inventory.Folder, "Invoice", "Invoice1.png"), ImageFormat.Png);
            }
            InvoiceWindow window = new InvoiceWindow { id = "1", poza = "/Invoice/Invoice1.png" };
            window.Show();
            Application.DoEvents();

            using (Bitmap page = new Bitmap(1200, 1600))
            using (Graphics graphics = Graphics.FromImage(page))
            {
                graphics.Clear(Color.White);
                Rectangle bounds = new Rectangle(0, 0, 1200, 1600);
                // pd_PrintPage is private, so it is invoked by reflection with a null sender and a
                // 1200 x 1600 page.
                typeof(InvoiceWindow).GetMethod("pd_PrintPage", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(window, new object[] { null, new PrintPageEventArgs(graphics, bounds, bounds, null) });
                // Twice the 535 x 742 page area: printed at half size.
                Assert.Equal(Color.Black.ToArgb(), page.GetPixel(300, 400).ToArgb());
                // Halving leaves the picture 535 wide and 742 high, so pixels at x 600 or y 800
                // are past it and stay white.
                Assert.Equal(Color.White.ToArgb(), page.GetPixel(600, 400).ToArgb());
                Assert.Equal(Color.White.ToArgb(), page.GetPixel(300, 800).ToArgb());
            }
        }

        [Fact]
        public void WarrantyWindowShowsTheExpiryDateAndSavesANewDateAndDocument()
        {
            Warranty window = new Warranty { id = "1", poza = "/Warranty/Warranty1.pdf" };
            window.Show();
            Application.DoEvents();
            Assert.Equal(new DateTime(2027, 6, 1), Inventory.Field<DateTimePicker>(window, "dt_W_date").Value.Date);
            Assert.True(Inventory.Field<Button>(window, "btn_open").Visible);

            Inventory.Field<DateTimePicker>(window, "dt_W_date").Value = new DateTime(2028, 3, 4);
            Inventory.Field<TextBox>(window, "txt_W_file").Text = Inventory.Document("warranty.htm", "<html>warranty</html>");
            Inventory.SetField(window, "warrantyFileType", ".htm");
            // Save stores the extension and the new expiry date, and copies the file as Warranty
            // plus the id with that extension.
            Inventory.Click(window, "btn_Save");

            Assert.Equal(".htm", Inventory.Scalar("SELECT warranty FROM Components WHERE id = 1"));
            Assert.Equal(new DateTime(2028, 3, 4), DateTime.Parse(Inventory.Scalar("SELECT expiryDate FROM Components WHERE id = 1")));
            Assert.Equal("<html>warranty</html>", File.ReadAllText(Path.Combine(Inventory.Folder, "Warranty", "Warranty1.htm")));

            MainWindow main = new MainWindow();
            main.Show();
            Application.DoEvents();
            // The grid's Warranty column shows the path built from folder, id and stored
            // extension.
            Assert.Equal("/Warranty/Warranty1.htm", Inventory.Field<DataGridView>(main, "dg_results")["Warranty", 0].Value);
        }

        [Fact]
        public void AdministrationAddsAComponentWithItsInvoiceACategoryAndAManufacturer()
        {
            Add window = new Add();
            window.Show();
            Application.DoEvents();
            Inventory.Field<TextBox>(window, "txt_newName").Text = "Scanner";
            // The same name box serves for a new category and a new manufacturer.
            Inventory.Click(window, "btn_addCategory");
            Inventory.Field<TextBox>(window, "txt_newName").Text = "Canon";
            Inventory.Click(window, "btn_addManufacturer");

            Inventory.Field<TextBox>(window, "txt_name").Text = "Scan 9000";
            // The category list's value is the category id, read back from the database.
            Inventory.Field<ComboBox>(window, "cmb_category").SelectedValue = Convert.ToInt32(Inventory.Scalar("SELECT id FROM Categories WHERE name = 'Scanner'"));
            Inventory.Field<TextBox>(window, "txt_serial").Text = "SN-900";
            Inventory.Field<TextBox>(window, "txt_contact").Text = "Shop D";
            Inventory.Field<TextBox>(window, "txt_I_file").Text = Inventory.Document("scan-bill.pdf", "%PDF-1.4 bill");
            Inventory.Click(window, "btn_addComponent");

            // Back shows a main window with the lists as they now are.
            Inventory.Click(window, "btn_back");
            MainWindow main = null;
            foreach (Form form in Application.OpenForms)
                if (form is MainWindow)
                    main = (MainWindow)form;
            Assert.NotNull(main);
            // Each list has three items after the new category and manufacturer.
            Assert.Equal(3, Inventory.Field<ComboBox>(main, "cmb_type").Items.Count);
            Assert.Equal(3, Inventory.Field<ComboBox>(main, "cmb_manufacturer").Items.Count);
            Inventory.Field<CheckBox>(main, "ckSN").Checked = true;
            Inventory.Field<TextBox>(main, "txt_serial").Text = "SN-900";
            Inventory.Click(main, "btn_search");
            DataGridView grid = Inventory.Field<DataGridView>(main, "dg_results");
            Assert.Equal(1, grid.Rows.Count);
            Assert.Equal("Shop D", grid["Contact", 0].Value);
            // The new component's invoice is the third one and is copied as Invoice3.pdf.
            Assert.Equal("%PDF-1.4 bill", File.ReadAllText(Path.Combine(Inventory.Folder, "Invoice", "Invoice3.pdf")));
        }
    }
}
