namespace Seagull.Data.Formatting
{
	/// <summary>
	/// The side the padding is added on.
	/// </summary>
	public enum PadAlignment
	{
		Left,
		Right
	}

	/// <summary>
	/// The horizontal alignment of formatted text.
	/// </summary>
	public enum TextAlignment
	{
		Left,
		Center,
		Right
	}
}
