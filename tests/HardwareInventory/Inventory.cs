/*
 * Builds a fresh database and file folders for each test, seeds it with two components each linked
 * to one invoice, and gives the tests ways to read and drive the program's windows. MakeDatabase
 * must run first: it points ODBC at the test output's configuration, runs the schema script, then
 * inserts rows through Execute, which opens a new connection for every statement using the
 * program's own connection string. Field and SetField reach private controls by reflection, and
 * AnsweringMessageBoxes keeps modal message boxes from blocking a click. CleanUp removes what
 * MakeDatabase wrote to the program folder.
 */
using System;
using System.Data.Odbc;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Tests.HardwareInventory
{
    /// <summary>
    /// The program's folder (Application.StartupPath, here the test host's) with the language
    /// file and a hardinfo.mdb made from the schema through the Access driver stand-in, holding
    /// two components with their invoices; and ways to work the windows as a user does.
    /// </summary>
    internal static class Inventory
    {
        /// <summary>
        /// Every file and folder MakeDatabase and Document write goes under this path.
        /// </summary>
        internal static readonly string Folder = Application.StartupPath;
        /// <summary>
        /// CleanUp removes only these entries under Folder; anything else written there stays.
        /// </summary>
        private static readonly string[] s_madeHere = { "English.txt", "hardinfo.mdb", "Invoice", "Warranty", "documents" };

        internal static void MakeDatabase()
        {
            // unixODBC reads its driver configuration from the directory named in ODBCSYSINI, so
            // this must be set before the first connection opens.
            Environment.SetEnvironmentVariable("ODBCSYSINI", AppDomain.CurrentDomain.BaseDirectory);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "English.txt"), Path.Combine(Folder, "English.txt"), true);
            // Deleting the old database first makes the schema script build it from scratch;
            // File.Delete does nothing when the file is absent.
            File.Delete(Path.Combine(Folder, "hardinfo.mdb"));
            Directory.CreateDirectory(Path.Combine(Folder, "Warranty"));
            Directory.CreateDirectory(Path.Combine(Folder, "Invoice"));
            Directory.CreateDirectory(Path.Combine(Folder, "documents"));
            // Statements end at a ';' that ends a line (a trigger's body holds its own).
            foreach (string statement in Regex.Split(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Database", "hardinfo.sql")), @";\s*$", RegexOptions.Multiline))
                if (statement.Trim().Length > 0)
                    Execute(statement);
            // The numeric category and manufacturer arguments of AddComponent below assume the
            // first row inserted into each table gets id 1 and the second id 2.
            Execute("INSERT INTO Categories (name) VALUES (?)", "Monitor");
            Execute("INSERT INTO Categories (name) VALUES (?)", "Printer");
            Execute("INSERT INTO Manufacturers (name) VALUES (?)", "Dell");
            Execute("INSERT INTO Manufacturers (name) VALUES (?)", "HP");
            // The first component is expected to get id 1 and the warranty file Warranty1.pdf; the
            // tests look rows up by these ids.
            AddComponent("Screen 24", 1, 1, "SN-100", "192.0.2.5", "PC1", "Office 1", "SALES", "flat panel wide", new DateTime(2027, 6, 1), "Shop A", new DateTime(2025, 5, 1), "monthly order");
            AddComponent("Laser", 2, 2, "SN-200", "192.0.2.6", "PC2", "Office 2", "ACCOUNTS", "network printer", new DateTime(2026, 1, 1), "Shop B", new DateTime(2024, 9, 1), "yearly order");
        }

        private static void AddComponent(string name, int category, int manufacturer, string serial, string ip, string pc, string location, string workgroup, string notes,
            DateTime expiry, string contact, DateTime invoiceDate, string invoiceNotes)
        {
            // The warranty column holds only the extension; the file itself is written below under
            // the component's id.
            Execute("INSERT INTO Components (name, category, manufacturer, serialNumber, ip, pcName, pcLocation, workgroup, notes, expiryDate, warranty) VALUES (?,?,?,?,?,?,?,?,?,?,?)",
                name, category, manufacturer, serial, ip, pc, location, workgroup, notes, expiry, ".pdf");
            Execute("INSERT INTO Invoices (invoiceDate, contact, phone, fax, email, www, notes, invoice) VALUES (?,?,?,?,?,?,?,?)",
                invoiceDate, contact, "555", "556", "shop@example.com", "www.example.com", invoiceNotes, ".pdf");
            // Links the newest component to the newest invoice, which pairs them correctly only
            // because each call inserts exactly one of each just before.
            Execute("INSERT INTO CRFactComp (idComp, idFact) SELECT max(Components.id), max(Invoices.id) FROM Components, Invoices");
            // The id comes back as text, for example "1" on the first call, giving
            // Warranty/Warranty1.pdf.
            string id = Scalar("SELECT max(id) FROM Components");
            File.WriteAllText(Path.Combine(Folder, "Warranty", "Warranty" + id + ".pdf"), "%PDF-1.4");
        }

        private static OdbcConnection Open()
        {
            // A main window is built only to borrow its connection string, so the tests reach the
            // same database the program uses.
            OdbcConnection connection = new OdbcConnection(new global::HardwareInventory.HardwareInventory().cnn.ToString());
            connection.Open();
            return connection;
        }

        internal static void Execute(string sql, params object[] values)
        {
            // The result is discarded; a statement that returns no row gives null, which
            // Convert.ToString turns into an empty string.
            Scalar(sql, values);
        }

        internal static string Scalar(string sql, params object[] values)
        {
            using (OdbcConnection connection = Open())
            {
                OdbcCommand command = new OdbcCommand(sql, connection);
                foreach (object value in values)
                    command.Parameters.AddWithValue("?", value);
                // The connection closes when the using block ends, after the result has been read.
                return Convert.ToString(command.ExecuteScalar());
            }
        }

        /// <summary>
        /// Writes a text file into the documents folder and returns its full path; that folder
        /// exists only after MakeDatabase.
        /// </summary>
        internal static string Document(string name, string text)
        {
            string file = Path.Combine(Folder, "documents", name);
            File.WriteAllText(file, text);
            return file;
        }

        internal static void CleanUp()
        {
            foreach (string name in s_madeHere)
            {
                string path = Path.Combine(Folder, name);
                // Folders are removed with their contents, so the warranty files go too.
                if (Directory.Exists(path))
                    Directory.Delete(path, true);
                else if (File.Exists(path))
                    File.Delete(path);
            }
        }

        internal static T Field<T>(object window, string name)
        {
            // The cast throws if the field holds something other than a T, and a missing field
            // makes GetValue fail, so a renamed or retyped control shows up as a failing test.
            return (T)window.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(window);
        }

        internal static void SetField(object window, string name, object value)
        {
            // Unlike Field, this looks only at non-public fields.
            window.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(window, value);
        }

        /// <summary>Clicks the button, answering OK to any message box it shows; gives back the last one's text.</summary>
        internal static string Click(object window, string button)
        {
            return AnsweringMessageBoxes(() => Field<Button>(window, button).PerformClick());
        }

        internal static string AnsweringMessageBoxes(Action action)
        {
            string message = null;
            // A Windows Forms timer ticks through the message loop, so it still fires while a
            // modal box pumps messages inside action, and can close it.
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms)
                    if (form.GetType().Name == "MessageBoxForm")
                    {
                        // Mono's message box keeps its text here.
                        message = Field<string>(form, "msgbox_text");
                        // Setting DialogResult on a modal form closes it, so action resumes as if
                        // OK had been pressed; when several boxes appear, message keeps the last
                        // one's text.
                        form.DialogResult = DialogResult.OK;
                        break;
                    }
            };
            timer.Start();
            try { action(); }
            finally { timer.Stop(); timer.Dispose(); }
            // Lets the closed box finish going away before the caller continues.
            Application.DoEvents();
            // Null when no message box appeared.
            return message;
        }
    }
}
