namespace Seagull.Services.Deployment
{
	/// <summary>
	/// Where a deployment goes: the integration service, or the interactive (desktop) instance of
	/// the user's session.
	/// </summary>
	public enum DeploymentType
	{
		Service,
		Interactive
	}
}
