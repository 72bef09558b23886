/*
 * Wraps a ServiceSettings table and provides helpers to delete the settings database file and to
 * convert string fields to typed values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Seagull.Framework.Extensions;

namespace Seagull.Services.PrintScheduler.Server.Data
{
	public class PrintSchedulerDb
	{
		#region Fields
		private ServiceSettings _serviceSettingsTable;
		#endregion

		#region Constructors
		public PrintSchedulerDb()
		{
			_serviceSettingsTable = new ServiceSettings();
		}

		public PrintSchedulerDb(Guid instanceID)
		{
			_serviceSettingsTable = new ServiceSettings();
		}
		#endregion


		#region Properties

		public ServiceSettings Settings
		{
			get { return _serviceSettingsTable; }
		}
		#endregion

		/// <summary>
		/// Exceptions from the check or the delete are swallowed, so the call returns normally even
		/// if the file remains.
		/// </summary>
		public void DeleteDatabase()
		{
			try
			{
				if (File.Exists(PrintSchedulerDbConfigurationSingleton.Instance.DatabaseFilePath))
				{
					File.Delete(PrintSchedulerDbConfigurationSingleton.Instance.DatabaseFilePath);
				}
			}
			catch
			{

			}

		}

		/// <summary>
		/// Any exception from the key lookup or the conversion gives default(T); for example, a
		/// missing key with T = int returns 0.
		/// </summary>
		public static T ConvertField<T>(string key, Dictionary<string, string> fields)
		{
			var converted = default(T);
			try
			{
				converted = fields[key].ChangeType<T>();
			}
			catch
			{
			}
			return converted;
		}
	}
}
