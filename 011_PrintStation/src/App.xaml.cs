using System.Windows;
using PrintStation.Support;
using Seagull.Framework.About;

namespace PrintStation
{
    /// <summary>
    /// The program: a user with the permission to run the station gets the main window, with the
    /// settings read from Settings.config. On exit the print engine is stopped.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            if (!SecuritySupport.HasRunPermission())
            {
                Shutdown();
                return;
            }

            // The main window closes the splash once it has loaded.
            Splash.Instance.Title = PrintStation.Properties.Resources.Control_MainWindowTitle;
            Splash.Instance.Show();

            Main main = new Main(new AppData());
            MainWindow = main;
            main.Show();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            TaskManagerSingleton.DeleteInstance();
            base.OnExit(e);
        }
    }
}
