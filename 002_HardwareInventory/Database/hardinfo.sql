-- hardinfo.mdb: the tables HardwareInventory reads and writes.
CREATE TABLE Categories (id INTEGER PRIMARY KEY, name VARCHAR(255) NOT NULL);
CREATE TABLE Manufacturers (id INTEGER PRIMARY KEY, name VARCHAR(255) NOT NULL);
CREATE TABLE Components (id INTEGER PRIMARY KEY, name VARCHAR(255), category INTEGER, manufacturer INTEGER,
	serialNumber VARCHAR(255), ip VARCHAR(50), pcName VARCHAR(255), pcLocation VARCHAR(255), workgroup VARCHAR(255),
	notes VARCHAR(2000), expiryDate DATE, warranty VARCHAR(10));
CREATE TABLE Invoices (id INTEGER PRIMARY KEY, invoiceDate DATE, contact VARCHAR(255), phone VARCHAR(50), fax VARCHAR(50),
	email VARCHAR(255), www VARCHAR(255), notes VARCHAR(2000), invoice VARCHAR(10));
-- Links each component to its invoice.
CREATE TABLE CRFactComp (id INTEGER PRIMARY KEY, idComp INTEGER NOT NULL, idFact INTEGER NOT NULL);
-- As an Access Date/Time column does, invoiceDate turns a date given as text in the short date form
-- into a date: MM/dd/yyyy, the invariant culture's form, which the program writes under Mono here.
CREATE TRIGGER InvoiceDateAsDate AFTER UPDATE OF invoiceDate ON Invoices WHEN NEW.invoiceDate LIKE '__/__/____'
BEGIN UPDATE Invoices SET invoiceDate = substr(NEW.invoiceDate, 7, 4) || '-' || substr(NEW.invoiceDate, 1, 2) || '-' || substr(NEW.invoiceDate, 4, 2) || ' 00:00:00.000' WHERE id = NEW.id; END;
