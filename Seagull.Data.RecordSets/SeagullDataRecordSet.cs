using System;
using Seagull.Data.Core;
using Seagull.Data.Databases;
using Seagull.Data.XmlSerialization;
using Seagull.Data.XmlSerialization.XmlSerializationUtility;
using Seagull.Framework.Serialization;
using BarTender.Services.Integrations.Integrations;

namespace Seagull.Data.RecordSets
{
	/// <summary>
	/// The records of a database setup (its setup XML): the primary record set, read through the
	/// database interface of its connection. The record set opens when first asked for.
	/// </summary>
	public class SeagullDataRecordSet : IDisposable
	{
		private readonly string _connectionInfo;
		private readonly string _databaseConnectionsPath;
		private RecordSet _primaryRecordSet;
		private bool _opened;

		/// <param name="connectionInfo">The setup XML.</param>
		/// <param name="databaseConnectionsPath">The folder of the connection files the setup may name; empty for none.</param>
		public SeagullDataRecordSet(string connectionInfo, string databaseConnectionsPath)
		{
			_connectionInfo = connectionInfo;
			_databaseConnectionsPath = databaseConnectionsPath;
		}

		/// <summary>
		/// Gets or sets which records an integration takes. The record set reads every record of the
		/// setup's query, as <see cref="AllRecordsDbDetectionMethod"/> takes them.
		/// </summary>
		public DbDetectionMethod DetectionMethod { get; set; }

		/// <summary>
		/// Gets the setup's primary record set; null when the setup has none, when it joins several
		/// record sets, or when its connection is not found.
		/// </summary>
		/// <exception cref="InvalidOperationException">The setup XML cannot be read.</exception>
		/// <exception cref="NotSupportedException">No data provider reads the connection kind here.</exception>
		public RecordSet PrimaryRecordSet
		{
			get
			{
				if (!_opened)
				{
					_opened = true;
					DatabaseSetupData setup = Serializer.FromString<DatabaseSetupData>(_connectionInfo);
					RecordSetData recordSetData = setup.GetPrimaryRecordSetData();
					if (recordSetData != null && !(recordSetData is MultiRecordSetData))
					{
						DatabaseErrorCode errorCode;
						string errorMessage;
						DatabaseConnectionData connectionData = XmlSerializationUtility.GetDatabaseConnectionData(recordSetData.Connection, setup.DatabaseConnections, _databaseConnectionsPath, out errorCode, out errorMessage);
						DatabaseInterface databaseInterface = DatabaseInterfaceFactory.CreateDatabaseInterface(connectionData, recordSetData);
						if (databaseInterface != null)
						{
							_primaryRecordSet = new RecordSet(databaseInterface.CreateDatabaseRecordSet());
						}
					}
				}

				return _primaryRecordSet;
			}
		}

		/// <summary>
		/// Closes the primary record set.
		/// </summary>
		public void Dispose()
		{
			if (_primaryRecordSet != null)
			{
				_primaryRecordSet.Close();
			}
		}
	}
}
