/*
 * Registers the controller view model factory with Ninject in singleton scope, so each request to
 * the kernel gets the same factory instance.
 */
using Ninject.Modules;
using Seagull.Administration.Module.WindowsServices.Models;
using Seagull.Administration.Module.WindowsServices.Views;
using Seagull.Administration.Module.WindowsServices.ViewModels;

namespace Seagull.Administration.Module.WindowsServices
{
    public class NinjectBindings : NinjectModule
    {
        public override void Load()
        {
            Bind<WindowsServiceControllerViewModelFactory>().ToSelf().InSingletonScope();
        }
    }
}
