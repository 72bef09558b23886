#region Using Directives

using Seagull.Framework.Extensions;
#endregion

namespace BarTender.Services.Integrations
{
	/// <summary>
	/// Defines which particular deployment schedule method is being referred to.
	/// </summary>
	public enum DeploymentScheduleMethod
	{
		/// <summary>
		/// Deploys the integration immediately without scheduling.  If a deployment is already in progress this operation will fail and return an error.
		/// </summary>
		Immediately = 0,

		/// <summary>
		/// A particular date has been specified.  If none is specified then we utilize the current date.
		/// </summary>
		OnSpecifiedDate = 1,

		/// <summary>
		/// A particular day of a particular week has been specified.  If none is specified then we utilize the current date.
		/// </summary>
		OnSpecifiedDayOfWeek = 2,

		/// <summary>
		/// A particular day of a particular month has been specified.  If none is specified then we utilize the current date.
		/// </summary>
		OnSpecifiedDayOfMonth = 3,

		/// <summary>
		/// A particular weekday in a particular month has been specified.  If none is specified then we utilize the current date.
		/// </summary>
		OnSpecifiedWeekDayOfMonth = 4,

		/// <summary>
		/// Deploys the integration when a print template associated with the integration is published in the Librarian.
		/// </summary>
		WhenPublishedInLibrarian = 5
	}
}
