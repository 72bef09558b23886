using System;
using System.IO;
using System.Xml.Linq;

namespace Seagull.Librarian.Core.DataAccess
{
	/// <summary>
	/// Reads the configuration of the system service, whose database holds the vault.
	/// </summary>
	internal static class BtSystemSupport
	{
		/// <summary>
		/// The service configuration file: &lt;DataService&gt;&lt;Database&gt;&lt;ConnectionString&gt;...
		/// </summary>
		public static string ServiceConfigFile
		{
			get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Seagull", "System", "DataService.xml"); }
		}

		/// <summary>
		/// The configuration, or null when the service has none; the elements it lacks are null.
		/// </summary>
		public static XmlDataService GetServiceConfig()
		{
			if (!File.Exists(ServiceConfigFile))
			{
				return null;
			}

			XElement database = XDocument.Load(ServiceConfigFile).Root.Element("Database");
			XmlDataService service = new XmlDataService();
			if (database != null)
			{
				XElement connectionString = database.Element("ConnectionString");
				service.Database = new XmlDataService.DatabaseElement();
				if (connectionString != null)
				{
					service.Database.ConnectionString = new XmlDataService.ValueElement { Value = connectionString.Value };
				}
			}
			return service;
		}
	}

	/// <summary>
	/// The part of the system service configuration that the vault reads.
	/// </summary>
	internal class XmlDataService
	{
		public DatabaseElement Database;

		public class DatabaseElement
		{
			public ValueElement ConnectionString;
		}

		public class ValueElement
		{
			public string Value;
		}
	}
}
