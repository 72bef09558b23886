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
	}
}
