namespace Seagull.Administration.Module.IntegrationService
{   
    using Ninject.Modules;

    /// <summary>
    /// Ninject module for the Integration Service Administration module.
    /// </summary>
    public class NinjectBindings : NinjectModule
    {
        /// <summary>
        /// Adds additional bindings to the Kernel
        /// </summary>
        public override void Load()
        {
        }
    }
}
