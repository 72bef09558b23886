namespace Seagull.Security
{
	/// <summary>
	/// An application right: the application (<see cref="SecurityApplication"/>) in the high 16
	/// bits and the right's bit of the application's Allow/Deny masks in the low 16 bits. Bit 0 of
	/// each application is its administrative right.
	/// </summary>
	public enum SecurityPermission : uint
	{
		None = 0,

		OpenPublished = 0x00020002,
		ViewPublishedFile = 0x00020004,
		EditVaultFile = 0x00020008,
		ModifyFiles = 0x00020010,
		ViewAllRevisionsModify = 0x00020020,
		SubmitEdits = 0x00020040,
		CreateItems = 0x00020080,
		AddFiles = 0x00020100,
		AddComment = 0x00020200,
		AddChangeSet = 0x00020400,

		PrintStationAdminister = 0x00040001,
		PrintStationRun = 0x00040002,
		PrintStationExitFullScreen = 0x00040004,

		FormatEncrypt = 0x00050001,
		FormatImmutable = 0x00050002,

		IntegrationAdmin = 0x00060001,
		IntegrationBuilder = 0x00060002,
		IntegrationBuilderAccess = 0x00060004,
		PerformIntegrationTask = 0x00060008,
		Publish = 0x00060010,
		Unpublish = 0x00060020,

		SysDbMaint = 0x00070001,
		AdminConsoleSystemDatabaseRights = 0x00070002,

		UpdateCallAccountingDataBase = 0x00080001,

		SecurityAdministration = 0x000E0001,
		ModifySecurity = 0x000E0002,
		SystemSecurityManage = 0x000E0004,
		SecuritySetup = 0x000E0008,
		ManageAnyLogging = 0x000E0010,
		admin_security = SecurityAdministration,
	}

	/// <summary>
	/// Rights on single library files, as bits of the file's own access list.
	/// </summary>
	public enum FileSystemPermission : uint
	{
		None = 0,
		Acquire = 0x00020800,
	}
}
