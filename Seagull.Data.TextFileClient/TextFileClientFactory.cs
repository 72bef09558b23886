using System.Data.Common;

namespace Seagull.Data.TextFileClient
{
	/// <summary>
	/// The text file client as an ADO.NET data provider. It has no data adapter: text files are read only.
	/// </summary>
	public sealed class TextFileClientFactory : DbProviderFactory
	{
		public static readonly TextFileClientFactory Instance = new TextFileClientFactory();

		private TextFileClientFactory()
		{
		}

		public override DbConnection CreateConnection()
		{
			return new TextFileDbConnection();
		}

		public override DbCommand CreateCommand()
		{
			return new TextFileDbCommand();
		}
	}
}
