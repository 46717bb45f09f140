-- HARDMonitor database: the tables and stored procedures DatabaseManager uses.
-- Run against an empty database, e.g. sqlcmd -S .\SQL -d HARDMonitor -i HARDMonitor.sql

CREATE TABLE [dbo].[tblComputerInformation] (
	[ID] INT IDENTITY(1,1) PRIMARY KEY,
	[ComputerIdentificator] VARCHAR(255) NOT NULL UNIQUE,
	[Domain] VARCHAR(255) NULL,
	[Username] VARCHAR(255) NULL,
	[Password] VARCHAR(MAX) NULL,
	[AuthenticationProtocol] BIT NOT NULL
)
GO

CREATE TABLE [dbo].[tblComputersToLog] (
	[ID] INT IDENTITY(1,1) PRIMARY KEY,
	[ComputerID] INT NOT NULL
)
GO

CREATE TABLE [dbo].[tblOperationTypes] (
	[ID] INT IDENTITY(1,1) PRIMARY KEY,
	[Description] VARCHAR(255) NOT NULL,
	[Formula] VARCHAR(MAX) NULL,
	[IsAverage] BIT NOT NULL,
	[BaseReadColumnName] VARCHAR(255) NULL
)
GO

CREATE TABLE [dbo].[tblLogSettings] (
	[ID] INT IDENTITY(1,1) PRIMARY KEY,
	[ComputerToLogID] INT NOT NULL,
	[OperationTypeID] INT NOT NULL,
	[ComponentName] VARCHAR(255) NOT NULL,
	[ComponentInstancePath] VARCHAR(MAX) NOT NULL,
	[ReadColumnName] VARCHAR(255) NOT NULL
)
GO

-- WMI property names; formulas are stored with these IDs in place of the names.
CREATE TABLE [dbo].[tblWMIProperties] (
	[ID] INT IDENTITY(1,1) PRIMARY KEY,
	[PropertyName] VARCHAR(255) NOT NULL UNIQUE
)
GO

INSERT INTO [dbo].[tblWMIProperties] ([PropertyName]) VALUES ('PercentProcessorTime');
INSERT INTO [dbo].[tblWMIProperties] ([PropertyName]) VALUES ('Timestamp_Sys100NS');
INSERT INTO [dbo].[tblWMIProperties] ([PropertyName]) VALUES ('AvailableBytes');
GO

CREATE PROCEDURE [dbo].[GetIDForComputerIdentificator]
	@ComputerIdentificator VARCHAR(255)
AS
SELECT [ID] FROM [dbo].[tblComputerInformation] WHERE [ComputerIdentificator] = @ComputerIdentificator;
GO

-- Puts the computer in the log list (and in the computer table, when unknown) and returns its ID.
CREATE PROCEDURE [dbo].[InsertOrGetIDForComputerIdentificator]
	@ComputerIdentificator VARCHAR(255)
AS
INSERT INTO [dbo].[tblComputerInformation] ([ComputerIdentificator], [Domain], [Username], [Password], [AuthenticationProtocol])
	SELECT @ComputerIdentificator, '', '', '', 1
	WHERE NOT EXISTS (SELECT [ID] FROM [dbo].[tblComputerInformation] WHERE [ComputerIdentificator] = @ComputerIdentificator);
INSERT INTO [dbo].[tblComputersToLog] ([ComputerID])
	SELECT [ID] FROM [dbo].[tblComputerInformation] WHERE [ComputerIdentificator] = @ComputerIdentificator
	AND NOT EXISTS (SELECT [tblComputersToLog].[ID] FROM [dbo].[tblComputersToLog] WHERE [tblComputersToLog].[ComputerID] = [tblComputerInformation].[ID]);
SELECT [ID] FROM [dbo].[tblComputerInformation] WHERE [ComputerIdentificator] = @ComputerIdentificator;
GO

CREATE PROCEDURE [dbo].[InsertComputerData]
	@ComputerIdentificator VARCHAR(255), @Domain VARCHAR(255), @Username VARCHAR(255), @Password VARCHAR(MAX), @AuthenticationProtocol BIT
AS
INSERT INTO [dbo].[tblComputerInformation] ([ComputerIdentificator], [Domain], [Username], [Password], [AuthenticationProtocol])
	VALUES (@ComputerIdentificator, @Domain, @Username, @Password, @AuthenticationProtocol);
GO

CREATE PROCEDURE [dbo].[UpdateComputerInformation]
	@ComputerIdentificator VARCHAR(255), @Domain VARCHAR(255), @Username VARCHAR(255), @Password VARCHAR(MAX), @AuthenticationProtocol BIT
AS
UPDATE [dbo].[tblComputerInformation] SET [Domain] = @Domain, [Username] = @Username, [Password] = @Password,
	[AuthenticationProtocol] = @AuthenticationProtocol WHERE [ComputerIdentificator] = @ComputerIdentificator;
GO

CREATE PROCEDURE [dbo].[DeleteComputerFromComputerInformation]
	@ComputerIdentificator VARCHAR(255)
AS
DELETE FROM [dbo].[tblComputerInformation] WHERE [ComputerIdentificator] = @ComputerIdentificator;
GO

-- Takes the computer's ID: removes its log settings and takes it off the log list.
CREATE PROCEDURE [dbo].[DeleteLogSettingsForComputer]
	@ComputerIdentificator INT
AS
DELETE FROM [dbo].[tblLogSettings] WHERE [ComputerToLogID] = @ComputerIdentificator;
DELETE FROM [dbo].[tblComputersToLog] WHERE [ComputerID] = @ComputerIdentificator;
GO

CREATE PROCEDURE [dbo].[GetComponentManagerForComputerName]
	@CompIdentificator VARCHAR(255)
AS
SELECT [tblLogSettings].[ComponentName], [tblLogSettings].[ComponentInstancePath], [tblLogSettings].[ReadColumnName]
	FROM [dbo].[tblLogSettings], [dbo].[tblComputerInformation]
	WHERE [tblLogSettings].[ComputerToLogID] = [tblComputerInformation].[ID] AND [tblComputerInformation].[ComputerIdentificator] = @CompIdentificator;
GO

CREATE PROCEDURE [dbo].[GetComponentManagerForOperationID]
	@OperationID INT, @CompID INT
AS
SELECT [ComponentName], [ComponentInstancePath], [ReadColumnName] FROM [dbo].[tblLogSettings]
	WHERE [OperationTypeID] = @OperationID AND [ComputerToLogID] = @CompID;
GO

CREATE PROCEDURE [dbo].[GetFormulaManagerForOperationID]
	@OperationID INT
AS
SELECT [Description], [Formula], [IsAverage], [BaseReadColumnName] FROM [dbo].[tblOperationTypes] WHERE [ID] = @OperationID;
GO

CREATE PROCEDURE [dbo].[GetPropertyIDFromName]
	@PropertyName VARCHAR(255)
AS
SELECT [ID] FROM [dbo].[tblWMIProperties] WHERE [PropertyName] = @PropertyName;
GO

CREATE PROCEDURE [dbo].[GetPropertyNameFromID]
	@Identifier INT
AS
SELECT [PropertyName] FROM [dbo].[tblWMIProperties] WHERE [ID] = @Identifier;
GO

-- Returns the ID of the operation type with this description and formula, adding it when new.
CREATE PROCEDURE [dbo].[GetOperationTypeIDFromDescription]
	@Description VARCHAR(255), @Formula VARCHAR(MAX), @IsAverage BIT, @BaseReadColumnName VARCHAR(255) = NULL
AS
INSERT INTO [dbo].[tblOperationTypes] ([Description], [Formula], [IsAverage], [BaseReadColumnName])
	SELECT @Description, @Formula, @IsAverage, @BaseReadColumnName
	WHERE NOT EXISTS (SELECT [ID] FROM [dbo].[tblOperationTypes] WHERE [Description] = @Description AND [Formula] = @Formula);
SELECT [ID] FROM [dbo].[tblOperationTypes] WHERE [Description] = @Description AND [Formula] = @Formula;
GO

CREATE PROCEDURE [dbo].[InsertComponentManagertoLogSettingsTable]
	@ComputerToLogID INT, @OperationTypeID INT, @ComponentName VARCHAR(255), @ComponentInstancePath VARCHAR(MAX), @ReadColumnName VARCHAR(255)
AS
INSERT INTO [dbo].[tblLogSettings] ([ComputerToLogID], [OperationTypeID], [ComponentName], [ComponentInstancePath], [ReadColumnName])
	VALUES (@ComputerToLogID, @OperationTypeID, @ComponentName, @ComponentInstancePath, @ReadColumnName);
GO
