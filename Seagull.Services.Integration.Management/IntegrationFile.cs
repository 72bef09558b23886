using System;

namespace Seagull.Services.Integration.Management
{
	/// <summary>
	/// An integration file deployed on an integration service.
	/// </summary>
	public class IntegrationFile
	{
		public Guid GUID { get; set; }

		public string Name { get; set; }

		/// <summary>
		/// Hash of the deployed content; equal to the file's own checksum while unchanged.
		/// </summary>
		public string Checksum { get; set; }

		/// <summary>
		/// The deployed content (XML); null when it was not asked for.
		/// </summary>
		public string ContextXml { get; set; }
	}
}
