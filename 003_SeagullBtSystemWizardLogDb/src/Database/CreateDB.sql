-- The system database: the tables the data access layer of the system data service (part 007)
-- works with, the print job states it records, and the schema version it checks. The setup
-- wizard runs this script in one transaction, batch by batch (up to each GO); $(dbname) stands
-- for the database name and RESOURCE names the progress message of a batch.
USE [$(dbname)]
GO
-- RESOURCE: IDS_SCRIPT_TABLES
CREATE TABLE [dbo].[SystemData] (
    [DataID] int IDENTITY(1,1) NOT NULL CONSTRAINT [PK_SystemData] PRIMARY KEY,
    [Name] nvarchar(256) NOT NULL CONSTRAINT [UQ_SystemData_Name] UNIQUE,
    [Value] varbinary(max) NULL,
    [ModifiedTime] bigint NOT NULL
)
CREATE TABLE [dbo].[JobStates] (
    [JobStateID] int IDENTITY(1,1) NOT NULL CONSTRAINT [PK_JobStates] PRIMARY KEY,
    [Code] nvarchar(4) NOT NULL CONSTRAINT [UQ_JobStates_Code] UNIQUE
)
CREATE TABLE [dbo].[PrinterStatus] (
    [PrinterStatusID] int IDENTITY(1,1) NOT NULL CONSTRAINT [PK_PrinterStatus] PRIMARY KEY,
    [Status] nvarchar(400) NOT NULL
)
CREATE TABLE [dbo].[BtPrintJobs] (
    [PrintJobID] int IDENTITY(1,1) NOT NULL CONSTRAINT [PK_BtPrintJobs] PRIMARY KEY,
    [GUID] uniqueidentifier NOT NULL CONSTRAINT [UQ_BtPrintJobs_GUID] UNIQUE,
    [CurrentJobStatusID] int NULL,
    [CurrentJobStateID] int NULL CONSTRAINT [FK_BtPrintJobs_JobStates] REFERENCES [dbo].[JobStates] ([JobStateID]),
    [ErrorOccurred] bit NOT NULL CONSTRAINT [DF_BtPrintJobs_ErrorOccurred] DEFAULT (0)
)
CREATE TABLE [dbo].[BtJobStatus] (
    [JobStatusID] int IDENTITY(1,1) NOT NULL CONSTRAINT [PK_BtJobStatus] PRIMARY KEY,
    [ChangeDateTime] bigint NOT NULL,
    [ChangeDaylightSavings] bit NOT NULL,
    [JobStateID] int NOT NULL CONSTRAINT [FK_BtJobStatus_JobStates] REFERENCES [dbo].[JobStates] ([JobStateID]),
    [PrinterStatusID] int NULL,
    [PrintJobID] int NOT NULL CONSTRAINT [FK_BtJobStatus_BtPrintJobs] REFERENCES [dbo].[BtPrintJobs] ([PrintJobID]),
    [TimeZone] int NOT NULL,
    [UTC] bigint NOT NULL
)
CREATE INDEX [IX_BtJobStatus_PrintJobID] ON [dbo].[BtJobStatus] ([PrintJobID])
CREATE TABLE [dbo].[Test] (
    [Id] int IDENTITY(1,1) NOT NULL CONSTRAINT [PK_Test] PRIMARY KEY,
    [Value] smallint NULL
)
GO
-- RESOURCE: IDS_SCRIPT_STATES
INSERT INTO [dbo].[JobStates] ([Code]) VALUES
    (N'CREA'), (N'SPOO'), (N'STAR'), (N'PAUS'), (N'RESU'), (N'CANC'),
    (N'SENT'), (N'PRIN'), (N'COMP'), (N'ERRO'), (N'UNKO')
GO
-- RESOURCE: IDS_SCRIPT_VERSION
CREATE TABLE [dbo].[DsDbVersionUpdates] (
    [UpdateID] int IDENTITY(-2147483647,1) NOT NULL CONSTRAINT [PK_DsDbVersionUpdates] PRIMARY KEY,
    [VersionID] int NOT NULL
)
INSERT INTO [dbo].[DsDbVersionUpdates] ([VersionID]) VALUES (151)
GO
