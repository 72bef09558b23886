using Ninject.Modules;
using Seagull.Administration.Module.SystemDb.Models;

namespace Seagull.Administration.Module.SystemDb
{
    /// <summary>
    /// The system database pages share one data model (their unsaved-changes flags) and one view
    /// of the database the system service is set up to use.
    /// </summary>
    public class NinjectBindings : NinjectModule
    {
        public override void Load()
        {
            Bind<SharedDataModel>().ToSelf().InSingletonScope();
            Bind<IConnectionStatusModel>().To<ConnectionStatusModel>().InSingletonScope();
        }
    }
}
