using System;

namespace Seagull.Framework.Services.Host
{
	/// <summary>
	/// One service for <see cref="WcfServicesController"/>: the service class and the host that runs it.
	/// </summary>
	[Serializable]
	public class WcfServiceItem
	{
		/// <summary>Name of the service in log messages.</summary>
		public string ServiceDescription { get; set; }

		/// <summary>Name of the assembly holding the service class.</summary>
		public string ServiceAssemblyName { get; set; }

		/// <summary>Name of the service class (simple or full).</summary>
		public string ServiceClassName { get; set; }

		/// <summary>Host class: a <see cref="MarshalByRefObject"/> implementing <see cref="IWcfServiceHost"/>.</summary>
		public Type ServiceHost { get; set; }
	}
}
