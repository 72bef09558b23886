/*
 * XML-serializable logging settings: whether circular logging is on, and a record age limit held
 * as ticks. Both are converted through the framework Serializer.
 */
using System;
using System.Xml.Serialization;
using Seagull.Framework.Serialization;

namespace Seagull.Services.Integration.Server.Logging.Data
{
	[Serializable]
	public class SettingsProperties
	{
		[XmlElement]
		public bool CircularLogEnabled { get; set; }

		[XmlElement]
		public long RemoveLogRecordsOlderThanTicks { get; set; }

		public static SettingsProperties FromXML(string xml)
		{
			// Null or empty input throws ArgumentException before any parsing.
			if (string.IsNullOrEmpty(xml))
				throw new ArgumentException("The xml string must not be empty or null.");

			return Serializer.FromString<SettingsProperties>(xml);
		}

		public virtual string ToXML()
		{
			return Serializer.ToString(this);
		}
	}
}
