namespace Seagull.IntegrationUI.Messaging.ViewModels.Filtering
{
	/// <summary>
	/// How a filter expression compares its Left with its Right.
	/// </summary>
	public enum FilterCondition
	{
	}
}
