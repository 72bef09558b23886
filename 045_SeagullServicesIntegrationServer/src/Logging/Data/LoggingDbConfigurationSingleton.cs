/*
 * Static field initialization builds the single instance, which loads and applies the service
 * properties once. The connection string is read from EntityFactory on every access rather than
 * stored.
 */
using System;
using GF = Seagull.Framework.GeneralFunctions;
using Seagull.BtSystem.DataAccess;
using Seagull.BtSystem.Interfaces;
using Seagull.BtSystem.Server;

namespace Seagull.Services.Integration.Server.Logging.Data
{
	public sealed class LoggingDbConfigurationSingleton
	{
		private static readonly LoggingDbConfigurationSingleton _instance = new LoggingDbConfigurationSingleton();

		private LoggingDbConfigurationSingleton()
		{
			LoadSystemDatabaseConfiguration();
		}

		public static LoggingDbConfigurationSingleton Instance
		{
			get { return _instance; }
		}

		public string ConnectionString
		{
			get { return EntityFactory.ConnectionString; }
		}

		public static void LoadSystemDatabaseConfiguration()
		{
			try
			{
				// make sure properties are loaded
				ServiceProperties.Instance.Load();
				ServiceProperties.Instance.Apply(false);
			}
			catch(Exception)
			{ }
		}
	}
}
