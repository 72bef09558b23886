namespace Seagull.IntegrationUI.Management.ViewModels
{
    /// <summary>
    /// Whether the deployment plan dialog adds a plan, edits one or adds a copy of one.
    /// </summary>
    public enum DeploymentPlanType
    {
        New,
        Edit,
        Duplicate
    }
}
