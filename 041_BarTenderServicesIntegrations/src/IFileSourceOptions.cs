namespace BarTender.Services.Integrations
{
	/// <summary>
	/// Provides access to file source options.
	/// </summary>
	public interface IFileSourceOptions
	{
		/// <summary>
		/// Gets / sets whether multiple servers are used to scan for files.
		/// </summary>
		/// <value>
		/// true if multiple servers are used; otherwise, false.
		/// </value>
		bool MultipleServerScanning { get; set; }

		/// <summary>
		/// Gets a value indicating whether this instance can use multiple server scanning.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance can use multiple server scanning; otherwise, <c>false</c>.
		/// </value>
		bool CanUseMultipleServerScanning { get; }

		/// <summary>
		/// Gets or sets the maximum length of time, measured in milliseconds, to wait for locked files to be released.
		/// </summary>
		/// <value>
		/// The wait time in milliseconds.
		/// </value>
		int LockedFileTimeout { get; set; }
	}
}
