using System;
using Seagull.Security.Licensing;

namespace Seagull.Security.SecurityCenter
{
	/// <summary>
	/// Edition helpers of the Security Center (administration console) pages.
	/// </summary>
	public static class BarTenderEditionsExtensions
	{
		/// <summary>
		/// The edition and every higher one, for example Automation.OrAbove() is Automation and
		/// Enterprise. A trial is not included: it needs its own flag.
		/// </summary>
		public static BarTenderEditions OrAbove(this BarTenderEditions edition)
		{
			BarTenderEditions result = BarTenderEditions.None;
			foreach (BarTenderEditions value in Enum.GetValues(typeof(BarTenderEditions)))
			{
				if (value != BarTenderEditions.Trial && value >= edition && value != BarTenderEditions.None)
					result |= value;
			}
			return result;
		}
	}
}
