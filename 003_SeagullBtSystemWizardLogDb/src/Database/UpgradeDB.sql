-- Brings a system database of an earlier schema version to the current one (151), in one
-- transaction with the setup wizard. Version 151 is the only one the data access layer (part
-- 007) lists, with no changes of its own; the upgrade records it, creating the version table
-- where the database has none.
USE [$(dbname)]
GO
-- RESOURCE: IDS_SCRIPT_VERSION
IF OBJECT_ID(N'[dbo].[DsDbVersionUpdates]', N'U') IS NULL
CREATE TABLE [dbo].[DsDbVersionUpdates] (
    [UpdateID] int IDENTITY(-2147483647,1) NOT NULL CONSTRAINT [PK_DsDbVersionUpdates] PRIMARY KEY,
    [VersionID] int NOT NULL
)
GO
IF NOT EXISTS (SELECT [VersionID] FROM [dbo].[DsDbVersionUpdates] WHERE [VersionID] = 151)
INSERT INTO [dbo].[DsDbVersionUpdates] ([VersionID]) VALUES (151)
GO
