using System;
using System.Runtime.Serialization;

namespace Seagull.Services.Integration.Contracts.Management
{
	/// <summary>
	/// An integration file deployed on the integration service.
	/// </summary>
	[DataContract]
	public class IntegrationFileContract
	{
		[DataMember]
		public Guid GUID { get; set; }

		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public string Checksum { get; set; }

		/// <summary>The file's content (XML); null unless asked for.</summary>
		[DataMember]
		public string ContextXml { get; set; }
	}
}
