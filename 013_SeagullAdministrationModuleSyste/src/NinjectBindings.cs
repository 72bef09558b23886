using Ninject.Modules;
using Seagull.Administration.Module.SystemDb.Models;

namespace Seagull.Administration.Module.SystemDb
{
    /// <summary>
    /// The system database pages share one data model (their unsaved-changes flags), one view of
    /// the database the system service is set up to use, and one model of each of its settings
    /// and tasks.
    /// </summary>
    public class NinjectBindings : NinjectModule
    {
        public override void Load()
        {
            Bind<SharedDataModel>().ToSelf().InSingletonScope();
            Bind<IConnectionStatusModel>().To<ConnectionStatusModel>().InSingletonScope();
            Bind<ISystemDbSetupModel>().To<SystemDbSetupModel>().InSingletonScope();
            Bind<IMaintenanceSetupModel>().To<MaintenanceSetupModel>().InSingletonScope();
            Bind<IMaintenanceStatusModel>().To<MaintenanceStatusModel>().InSingletonScope();
            Bind<IAdminTasksModel>().To<AdminTasksModel>().InSingletonScope();
        }
    }
}
