-- Librarian vault tables and the transaction query of VaultWatcher, for the system database
-- (SQL Server). Run once against that database; every statement checks whether its object exists.
-- Paths are full vault paths ("lib://Folder/File.btw"); the root folder is "lib://". Times of
-- items and revisions are UTC; transactions keep the writer's local and UTC time as ticks.

IF OBJECT_ID(N'dbo.SystemData', N'U') IS NULL
CREATE TABLE dbo.SystemData (
	DataID int IDENTITY(1,1) PRIMARY KEY,
	Name nvarchar(256) NOT NULL,
	Value varbinary(max) NULL,
	ModifiedTime bigint NOT NULL DEFAULT 0
)
GO

IF OBJECT_ID(N'dbo.LibFileStates', N'U') IS NULL
CREATE TABLE dbo.LibFileStates (
	StateID int NOT NULL PRIMARY KEY,		-- 0..15: the bit of the state's FileState right
	Name nvarchar(128) NOT NULL,
	Published bit NOT NULL DEFAULT 0,
	AllowedOnCheckIn bit NOT NULL DEFAULT 1,
	DefaultOnCheckIn bit NOT NULL DEFAULT 0,
	AllowedPreviousStates bigint NOT NULL DEFAULT 0	-- bits (1 << StateID) of the states it may follow
)
GO

IF OBJECT_ID(N'dbo.LibItems', N'U') IS NULL
BEGIN
	CREATE TABLE dbo.LibItems (
		ItemID int IDENTITY(1,1) PRIMARY KEY,
		Path nvarchar(850) NOT NULL,
		Name nvarchar(260) NOT NULL,
		IsDirectory bit NOT NULL,
		IsDeleted bit NOT NULL DEFAULT 0,
		HeadRevision int NOT NULL DEFAULT 0,
		LockUser nvarchar(256) NULL,		-- Windows account (DOMAIN\user) holding the check-out
		DraftRevision int NULL,				-- set while the item is in draft
		Sddl nvarchar(max) NULL,			-- access list of the item; items without one inherit
		CreatedTime datetime NOT NULL DEFAULT GETUTCDATE(),
		TransactionID int NULL				-- last transaction on the item
	)
	CREATE INDEX IX_LibItems_Path ON dbo.LibItems (Path)
	INSERT INTO dbo.LibItems (Path, Name, IsDirectory) VALUES (N'lib://', N'', 1)
END
GO

IF OBJECT_ID(N'dbo.LibRevisions', N'U') IS NULL
CREATE TABLE dbo.LibRevisions (
	ItemID int NOT NULL REFERENCES dbo.LibItems (ItemID),
	Revision int NOT NULL,
	FileData varbinary(max) NULL,
	Size bigint NOT NULL DEFAULT 0,
	Comment nvarchar(max) NULL,
	StateID int NULL REFERENCES dbo.LibFileStates (StateID),
	ModifiedTime datetime NOT NULL DEFAULT GETUTCDATE(),
	TransactionID int NULL,
	PRIMARY KEY (ItemID, Revision)
)
GO

IF OBJECT_ID(N'dbo.LibTransactions', N'U') IS NULL
CREATE TABLE dbo.LibTransactions (
	TransactionID int IDENTITY(1,1) PRIMARY KEY,
	ItemID int NOT NULL,
	Revision int NULL,
	Type int NOT NULL,					-- TransactionType: 0 Add, 1 Delete, 2 Rename, 3 CheckIn, 4 CheckOut,
										-- 5 Revert, 6 AddComment, 7 Undelete, 8 Rollback, 9 ChangeState
	Path nvarchar(850) NOT NULL,		-- path of the item at the time of the transaction
	Comment nvarchar(max) NULL,
	TimeLocal bigint NOT NULL,
	TimeUTC bigint NOT NULL,
	UserName nvarchar(256) NULL,
	DomainUserName nvarchar(256) NULL,
	UserDisplayName nvarchar(256) NULL,
	UserPrincipalName nvarchar(256) NULL,
	Computer nvarchar(256) NULL
)
GO

IF OBJECT_ID(N'dbo.SPGetLibTransactions', N'P') IS NOT NULL
	DROP PROCEDURE dbo.SPGetLibTransactions
GO

-- Transactions after @BeginningTransactionID and/or written between @StartTime and @EndTime
-- (ticks, local or UTC as the flag says), oldest first.
CREATE PROCEDURE dbo.SPGetLibTransactions
	@BeginningTransactionID bigint = NULL,
	@UseLocalDateTimeFilter bit = 0,
	@UseUTCDateTimeFilter bit = 0,
	@StartTime bigint = NULL,
	@EndTime bigint = NULL
AS
	SELECT TransactionID, ItemID, Revision, Type, Path, Comment, TimeLocal, TimeUTC, UserName, Computer
	FROM dbo.LibTransactions
	WHERE (@BeginningTransactionID IS NULL OR TransactionID > @BeginningTransactionID)
		AND (@UseLocalDateTimeFilter = 0 OR TimeLocal BETWEEN @StartTime AND @EndTime)
		AND (@UseUTCDateTimeFilter = 0 OR TimeUTC BETWEEN @StartTime AND @EndTime)
	ORDER BY TransactionID
GO
