namespace Seagull.Performance
{
	/// <summary>
	/// Reads the value of a performance counter.
	/// </summary>
	public interface IPerformanceCounterReader
	{
		float NextValue();
	}
}
