namespace Seagull.IntegrationUI.Management.Models
{
    /// <summary>
    /// The color a status is shown in.
    /// </summary>
    public enum IntegrationActionStatusColor
    {
        Gray,
        Green,
        Red
    }
}
