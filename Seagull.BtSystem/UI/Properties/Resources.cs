using System.Drawing;

namespace Seagull.BtSystem.UI.Properties
{
	/// <summary>
	/// Images of the shared UI, embedded in this assembly.
	/// </summary>
	public static class Resources
	{
		/// <summary>
		/// The icon of the System Database Setup wizard (a blank placeholder image).
		/// </summary>
		public static Icon Database_Setup
		{
			get
			{
				using (var stream = typeof(Resources).Assembly.GetManifestResourceStream("Seagull.BtSystem.UI.Properties.Database_Setup.ico"))
				{
					return new Icon(stream);
				}
			}
		}
	}
}
