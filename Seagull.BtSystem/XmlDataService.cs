using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Seagull.BtSystem
{
	/// <summary>
	/// The options document of the system data service (root element DataService): the database it
	/// uses and its settings. The service keeps it in its options file and hands it to its clients
	/// as XML text.
	/// </summary>
	[Serializable]
	[XmlRoot("DataService")]
	public class XmlDataService
	{
		public DataServiceDatabase Database = new DataServiceDatabase();

		public DataServiceSettings Settings = new DataServiceSettings();

		/// <summary>
		/// The scheduled maintenance of the database; null (left out of the document) until it is
		/// set up.
		/// </summary>
		public DataServiceMaintenance Maintenance;

		/// <summary>
		/// Names ("Section.Member") of the members that differ from the document given to Diff;
		/// null when Diff was not called, meaning every member counts as changed.
		/// </summary>
		private List<string> m_changed;

		/// <summary>
		/// The options file of the system data service of this computer: DataService.xml in the
		/// Seagull\System folder of the common application data.
		/// </summary>
		public static string LocalFileName { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Seagull", "System", "DataService.xml");

		public static string Serialize(XmlDataService dataService)
		{
			// Without an XML declaration, so the text names no encoding and may be saved as UTF-8.
			StringBuilder text = new StringBuilder();
			using (XmlWriter writer = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true, Indent = true }))
			{
				new XmlSerializer(typeof(XmlDataService)).Serialize(writer, dataService);
			}
			return text.ToString();
		}

		public static XmlDataService Deserialize(string xml)
		{
			using (StringReader reader = new StringReader(xml))
			{
				return (XmlDataService)new XmlSerializer(typeof(XmlDataService)).Deserialize(reader);
			}
		}

		/// <summary>
		/// Marks as changed only the members whose values differ from <paramref name="old"/>, so
		/// that <see cref="Update"/> with this document leaves every other member of the target as
		/// it is (a change made meanwhile by someone else is kept).
		/// </summary>
		public void Diff(XmlDataService old)
		{
			m_changed = new List<string>();
			ForEachMember(this, old, (name, field, mine, theirs) =>
			{
				if (ValueText(field.GetValue(mine)) != ValueText(field.GetValue(theirs)))
					m_changed.Add(name);
			});
		}

		/// <summary>
		/// Takes over the changed members of <paramref name="source"/> (all of them when it was not
		/// diffed).
		/// </summary>
		public void Update(XmlDataService source)
		{
			ForEachMember(this, source, (name, field, mine, theirs) =>
			{
				if (source.m_changed == null || source.m_changed.Contains(name))
					field.SetValue(mine, field.GetValue(theirs));
			});
		}

		private static void ForEachMember(XmlDataService target, XmlDataService other, Action<string, FieldInfo, object, object> action)
		{
			object[] mine = { target.Database, target.Settings };
			object[] theirs = { other.Database, other.Settings };
			for (int i = 0; i < mine.Length; i++)
			{
				foreach (FieldInfo field in mine[i].GetType().GetFields())
					action(mine[i].GetType().Name + "." + field.Name, field, mine[i], theirs[i]);
			}
		}

		private static string ValueText(object value)
		{
			IEnumerable items = value as IEnumerable;
			if (items == null || value is string)
				return Convert.ToString(value, CultureInfo.InvariantCulture);
			return string.Join("\n", items.Cast<object>());
		}
	}

	/// <summary>
	/// The system database: its connection string, and the schema version read from it (empty
	/// when unknown).
	/// </summary>
	[Serializable]
	public class DataServiceDatabase
	{
		public string ConnectionString;

		public string Version;
	}

	/// <summary>
	/// Settings of the data service: where its remoting channels listen, its print job status
	/// tracking, where its messages are logged, and its cache.
	/// </summary>
	[Serializable]
	public class DataServiceSettings
	{
		public int TcpPortDataService = 5160;

		public string IpcPortDataService = "SystemDataService";

		/// <summary>
		/// The group allowed to use the IPC channel; "Users" lets everyone in.
		/// </summary>
		public string IpcAuthorizedGroupDataService = "Users";

		/// <summary>
		/// The URI under which the data service object is published on both channels.
		/// </summary>
		public string DataServiceSingleton = "DataService";

		/// <summary>
		/// Whether the states of submitted print jobs are followed through the printer monitor.
		/// </summary>
		public bool EnableDalListener = true;

		public bool PerformancePublish = false;

		/// <summary>
		/// Printer models whose job states are not followed.
		/// </summary>
		[XmlArrayItem("Printer")]
		public DataServiceSettingsPrinter[] IgnoreStatusPrinters;

		public bool LogToEventLog = true;

		public TraceLevel EventLogTraceLevel = TraceLevel.Warning;

		public bool LogToSystemDb = true;

		public TraceLevel SystemDbTraceLevel = TraceLevel.Warning;

		public bool EnableCache;

		/// <summary>
		/// The size of the cache in MB.
		/// </summary>
		public int CacheSize = 100;
	}

	[Serializable]
	public class DataServiceSettingsPrinter
	{
		[XmlAttribute]
		public string ModelName;

		public override string ToString()
		{
			return ModelName;
		}
	}
}
