using System;

namespace SupportCollector
{
	static class Program
	{
		/// <summary>
		/// The entry point that the suite's programs start (SeagullAppManager.LaunchSupportCollector).
		/// The wizard it opened (contact details, region, file choice, packaging and upload) is not
		/// part of the code base, so the program ends at once.
		/// </summary>
		[STAThread]
		static void Main()
		{
		}
	}
}
