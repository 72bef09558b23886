namespace BarTender.Services.Integrations
{
	#region Using Directives
	using BarTender.Services.Integrations.Integrations;

	#endregion

	/// <summary>
	/// Settings for scanning a folder for new files. This contract fixes no units or ranges for the
	/// interval, size and age values.
	/// </summary>
	public interface IFileFolderOptions
	{
		/// <summary>
		/// Gets/sets the folder to scan.
		/// </summary>
		/// <value>
		/// The scan folder.
		/// </value>
		FolderTarget ScanFolder
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets a value indicating whether to include the sub folders when scanning for files.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if include sub folders; otherwise, <c>false</c>.
		/// </value>
		bool IncludeSubFolders
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the type of detection method used to detect new files.
		/// </summary>
		/// <value>The detection method.</value>
		DetectionMethod DetectionMethod
		{
			get;
			set;
		}

		/// <summary>
		/// Gets a value indicating whether this instance can use notification detection method.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance can use notification detection method; otherwise, <c>false</c>.
		/// </value>
		/// <remarks>
		/// Some feature combinations do not allow the notification just to be disabled. This propery indicates whether
		/// or not the notification method is enabled.
		/// </remarks>
		bool CanUseNotificationDetectionMethod
		{
			// Read-only: this reports whether the notification method may be chosen, and callers
			// cannot set it.
			get;
		}

		/// <summary>
		/// Gets or sets the polling interval.
		/// </summary>
		/// <value>The polling interval.</value>
		int PollingInterval
		{
			get;
			set;
		}

		/// <summary>
		/// The file filter.
		/// </summary>
		string Filter
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets a value indicating whether the FileFilter masks files to be ignored instead of including.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if the FileFilter masks files to be ignored; otherwise, <c>false</c>.
		/// </value>
		FilterType FilterType
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the size of the detected file maximum.
		/// </summary>
		/// <value>
		/// The size of the detected file maximum.
		/// </value>
		int DetectedFileMaximumSize
		{
			get;
			// Nothing in this contract requires the minimum to stay at or below
			// DetectedFileMaximumSize.
			set;
		}

		/// <summary>
		/// Gets or sets the size of the detected file minimum.
		/// </summary>
		/// <value>
		/// The size of the detected file minimum.
		/// </value>
		int DetectedFileMinimumSize
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the detected file age.
		/// </summary>
		/// <value>
		/// The detected file age.
		/// </value>
		int DetectedFileAge
		{
			get;
			set;
		}
	}
}
