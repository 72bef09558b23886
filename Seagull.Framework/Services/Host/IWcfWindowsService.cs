namespace Seagull.Framework.Services.Host
{
	/// <summary>
	/// A set of WCF services that a Windows service starts and stops.
	/// </summary>
	public interface IWcfWindowsService
	{
		/// <summary>Starts the services.</summary>
		void Start();

		/// <summary>Stops the services.</summary>
		void Stop();
	}
}
