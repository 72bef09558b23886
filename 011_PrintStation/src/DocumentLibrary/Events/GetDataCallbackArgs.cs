using System;
using PrintStation.DocumentLibrary;
using PrintStation.Support;

namespace PrintStation.DocumentLibrary.Events
{
	/// <summary>
	/// Invoked whenever a <see cref="GetDataCallBack"/> is called within a <see cref="Site"/> object
	/// </summary>
	public class GetDataCallbackArgs
	{
		/// <summary>
		/// Retrieves or stores the data associated with the Site
		/// </summary>
		public SiteData SiteData
		{
			get;
			set;
		}

		/// <summary>
		/// Retrieves or stores any exception that might have been generated during a a <see cref="GetDataCallBack"/> call
		/// </summary>
		public Exception Exception
		{
			// Set when the lookup throws or the path does not exist. In those cases SiteData stays
			// null.
			get;
			set;
		}
	}
}
