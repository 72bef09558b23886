namespace Weight
{
	/// <summary>
	/// The units a weight is given in; None when a scale does not say.
	/// </summary>
	public enum WeightUnits
	{
		None,
		Pounds,
		Ounces,
		Kilograms,
		Grams
	}
}
