namespace Seagull.IntegrationUI.Messaging.ViewModels.Filtering
{
	/// <summary>
	/// How the expressions of a group are joined.
	/// </summary>
	public enum FilterConjuction
	{
		And,
		Or
	}
}
