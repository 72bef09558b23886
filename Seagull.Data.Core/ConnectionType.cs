using System;

namespace Seagull.Data.Core
{
	/// <summary>
	/// The kind of a database connection. Each kind is a flag of its own, so that a set of kinds (such as
	/// <see cref="Data"/> | <see cref="File"/>) can say which kinds the database setup offers.
	/// </summary>
	[Flags]
	public enum ConnectionType
	{
		/// <summary>
		/// No kind chosen: the database setup offers every kind.
		/// </summary>
		NotSet = 0,

		OleDb = 1 << 0,
		Access = 1 << 1,
		SqlCE35 = 1 << 2,
		SqlCE40 = 1 << 3,
		SqlCE50 = 1 << 4,
		Odbc = 1 << 5,
		SqlServer = 1 << 6,
		Db2 = 1 << 7,
		Oracle = 1 << 8,

		/// <summary>
		/// A delimited text file, read by Seagull.Data.TextFileClient.
		/// </summary>
		Text = 1 << 9,
		Cdi = 1 << 10,

		/// <summary>
		/// An Excel workbook, read through OLE DB.
		/// </summary>
		ExcelSetup = 1 << 11,
		CustomDll = 1 << 12,

		/// <summary>
		/// Any ADO.NET data provider, named by its invariant name.
		/// </summary>
		CustomDot_NET = 1 << 13,
		ODBCSetup = 1 << 14,
		ODataSetup = 1 << 15,
		OleDBSetup = 1 << 16,
		XMLSetup = 1 << 17,
		SAPIDocSetup = 1 << 18,

		/// <summary>
		/// A text file whose records are a sample of the data to come.
		/// </summary>
		SampleFileSetup = 1 << 19,

		/// <summary>
		/// The database kinds.
		/// </summary>
		Data = OleDb | Access | SqlCE35 | SqlCE40 | SqlCE50 | Odbc | SqlServer | Db2 | Oracle | Cdi | CustomDll | CustomDot_NET | ODBCSetup | ODataSetup | OleDBSetup,

		/// <summary>
		/// The file kinds.
		/// </summary>
		File = Text | ExcelSetup | XMLSetup | SAPIDocSetup | SampleFileSetup,

		/// <summary>
		/// The kinds read through an ADO.NET data provider (System.Data.Common), whose records can be
		/// queried and updated.
		/// </summary>
		Internal = OleDb | Access | Odbc | SqlServer | ExcelSetup | CustomDot_NET | ODBCSetup | OleDBSetup
	}
}
