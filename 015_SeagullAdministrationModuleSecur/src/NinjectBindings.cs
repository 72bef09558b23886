/*
 * Registers the security model and the user search view model with Ninject, so each resolves to
 * one shared instance per kernel.
 */
using Ninject.Modules;
using Seagull.Administration.Common;
using Seagull.Administration.Common.Models;

namespace Seagull.Administration.Module.Security
{
    public class NinjectBindings : NinjectModule
    {
        public override void Load()
        {
            // Security view models
            Bind<SecurityModel>().ToSelf().InSingletonScope();
            Bind<ViewModels.UserSearchViewModel>().ToSelf().InSingletonScope();
        }
    }
}
