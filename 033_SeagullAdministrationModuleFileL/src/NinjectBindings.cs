/*
 * Registers DotNetLocationManager and LocationResolution with Ninject as singletons, so every
 * injection from a kernel that loads this module shares one instance of each.
 */
#region

using Ninject.Modules;
using Seagull.Librarian.LocationSetup;

#endregion

namespace Seagull.Administration.Module.FileLocations
{
  public class NinjectBindings : NinjectModule
  {
    public override void Load()
    {
      Bind<DotNetLocationManager>().ToSelf().InSingletonScope();
      Bind<LocationResolution>().ToSelf().InSingletonScope();
    }
  }
}
