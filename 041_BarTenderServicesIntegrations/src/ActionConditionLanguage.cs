namespace BarTender.Services.Integrations
{
	/// <summary>
	/// Defines the languages in which an action condition can be expressed.
	/// </summary>
	public enum ActionConditionLanguage
	{
		/// <summary>
		/// The condition is expressed as criteria.
		/// </summary>
		Criteria = 0,
		/// <summary>The Integration Builder's name for <see cref="Criteria"/>; XML keeps that one.</summary>
		Default = Criteria,
	}
}
