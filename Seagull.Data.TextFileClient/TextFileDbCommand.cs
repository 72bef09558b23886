using System;
using System.Data;
using System.Data.Common;

namespace Seagull.Data.TextFileClient
{
	/// <summary>
	/// A query of a text file. The file has one table, so every query reads all of its records; the
	/// command text is not parsed.
	/// </summary>
	public class TextFileDbCommand : DbCommand
	{
		public override string CommandText { get; set; }

		public override int CommandTimeout { get; set; }

		public override CommandType CommandType { get; set; }

		public override bool DesignTimeVisible { get; set; }

		public override UpdateRowSource UpdatedRowSource { get; set; }

		protected override DbConnection DbConnection { get; set; }

		protected override DbTransaction DbTransaction { get; set; }

		/// <summary>
		/// None: a text file query takes no parameters.
		/// </summary>
		protected override DbParameterCollection DbParameterCollection
		{
			get { return null; }
		}

		public override void Cancel()
		{
		}

		public override void Prepare()
		{
		}

		public override int ExecuteNonQuery()
		{
			throw new NotSupportedException();
		}

		public override object ExecuteScalar()
		{
			throw new NotSupportedException();
		}

		protected override DbParameter CreateDbParameter()
		{
			throw new NotSupportedException();
		}

		protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
		{
			return new TextFileDbDataReader((TextFileDbConnection)this.DbConnection);
		}
	}
}
