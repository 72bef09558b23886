namespace Seagull.Performance
{
	/// <summary>
	/// Whether a performance category holds one instance of its counters or many.
	/// </summary>
	public enum PerformanceCategoryInstanceType
	{
		SingleInstance,

		MultiInstance
	}
}
