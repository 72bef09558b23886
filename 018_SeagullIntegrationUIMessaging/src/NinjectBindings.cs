using Ninject.Modules;

namespace Seagull.IntegrationUI.Messaging
{
    /// <summary>
    /// The message views of a program share one message watcher.
    /// </summary>
    public class NinjectBindings : NinjectModule
    {
        public override void Load()
        {
            Bind<MessageWatcher>().ToSelf().InSingletonScope();
        }
    }
}
