namespace Seagull.Framework.Services
{
	/// <summary>
	/// Values shared by the services and their clients.
	/// </summary>
	public static class ServiceConstants
	{
		/// <summary>
		/// TCP port of the integration services when the setting "ServiceSettings.DefaultPort" is absent.
		/// </summary>
		public const int DefaultServicePort = 8550;
	}
}
