namespace Seagull.Performance
{
	/// <summary>
	/// The kinds of counter that the performance managers install and write.
	/// </summary>
	public enum PerformanceCounterType
	{
		/// <summary>
		/// A plain count of items.
		/// </summary>
		NumberOfItems,

		/// <summary>
		/// A rate of counts per second.
		/// </summary>
		ItemsPerSecond,

		/// <summary>
		/// A running mean of the values written.
		/// </summary>
		Average,

		/// <summary>
		/// The Windows name of <see cref="NumberOfItems"/>.
		/// </summary>
		NumberOfItems32 = NumberOfItems,

		/// <summary>
		/// The Windows name of <see cref="Average"/>.
		/// </summary>
		AverageCount64 = Average
	}
}
