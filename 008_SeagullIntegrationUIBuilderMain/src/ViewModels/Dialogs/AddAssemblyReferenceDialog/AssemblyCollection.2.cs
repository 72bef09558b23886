namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Dialogs.AddAssemblyReferenceDialog
{
    /// <summary>
    /// The sources from which an assembly reference can be added.
    /// </summary>
    public enum AssemblyCollection
    {
        /// <summary>
        /// .NET Assemblies
        /// </summary>
        DotNet,

        /// <summary>
        /// COM
        /// </summary>
        COM,

        /// <summary>
        /// Browse
        /// </summary>
        Browse,

        /// <summary>
        /// Recent
        /// </summary>
        Recent
    }
}
