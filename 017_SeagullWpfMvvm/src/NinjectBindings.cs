using Ninject.Modules;
using Seagull.Wpf.Mvvm.Services;

namespace Seagull.Wpf.Mvvm
{
    /// <summary>
    /// The user-interaction services the view models are handed; a host that loads the Ninject
    /// modules of its assemblies loads this one.
    /// </summary>
    public class NinjectBindings : NinjectModule
    {
        public override void Load()
        {
            Bind<INotification>().To<NotificationService>().InSingletonScope();
            Bind<IFileNameService>().To<FileNameService>().InSingletonScope();
        }
    }
}
