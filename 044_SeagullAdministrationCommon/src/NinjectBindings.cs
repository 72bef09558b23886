namespace Seagull.Administration.Common
{
    using Ninject.Modules;
    using Seagull.Administration.Common.Models;

    /// <summary>
    /// One status model of each kind for the whole console; the module pages are handed them.
    /// </summary>
    public class NinjectBindings : NinjectModule
    {
        /// <inheritdoc/>
        public override void Load()
        {
            Bind<ISystemServiceStatusModel>().To<SystemServiceStatusModel>().InSingletonScope();
            Bind<ISystemDbStatusModel>().To<SystemDbStatusModel>().InSingletonScope();
        }
    }
}
