namespace Seagull.Security
{
	/// <summary>
	/// Which security features the licensed edition includes.
	/// </summary>
	public static class SecurityFeatureLicensing
	{
		public enum SecurityFeature
		{
			/// <summary>Security administration and logging.</summary>
			SecurityAdmin,
			/// <summary>Electronic signatures.</summary>
			ElectronicSignatures,
		}
	}
}
