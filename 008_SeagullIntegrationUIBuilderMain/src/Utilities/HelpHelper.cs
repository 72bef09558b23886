using System;
using System.Reflection;
using System.Windows.Forms;
using Caliburn.Micro;
using Seagull.BarTender.Print;
using Seagull.Framework.About;
using Seagull.Framework.Extensions;
using Seagull.Framework.Logging;
using Seagull.Framework.Utility;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.Wpf;
using Seagull.Wpf.Controls;
using Seagull.Wpf.Mvvm.Services;

namespace Seagull.IntegrationUI.Builder.Main.Utilities
{
    /// <summary>
    /// Provides reusable methods and properties for the application shell and its integrations
    /// in order to show help and more products.
    /// </summary>
    public class HelpHelper
    {
        #region Static Members

        /// <summary>
        /// The default help file name, Help\IntegrationBuilder.chm, as referenced from the main exe directory.
        /// </summary>
        public static readonly string DefaultHelpFileName = @"Help\IntegrationBuilder.chm";

        /// <summary>
        /// A default help index, for helping screens to default to the correct main help leaf.
        /// </summary>
        public static readonly string DefaultHelpIndex = "IntegrationBuilder_Main.html";

        /// <summary>
        /// The log for this class.
        /// </summary>
        private static Log _log = new Log();

        /// <summary>
        /// Shows the help file for the build, using the specified help index; with null meaning the default.
        /// </summary>
        /// <param name="helpIndex">The help topic to show.</param>
        public static void ShowBuilderHelp(string helpIndex = null)
        {
            // Get the default path (the same directory as the executing assembly).
            var paths = HelpHelper.GetDefaultHelpPath(HelpHelper.DefaultHelpFileName);

            // Call the help
            try 
            {
                // Show the help.
                if (string.IsNullOrEmpty(helpIndex))
                {
                    // A null parent leaves the help window unowned. The localized file is picked
                    // starting from the default path beside the assembly.
                    Help.ShowHelp(null, HelpUtility.GetLocalizedHelpFilePath(paths));
                }
                else
                {
                    // The index is passed as the topic to open, for example DefaultHelpIndex.
                    Help.ShowHelp(null, HelpUtility.GetLocalizedHelpFilePath(paths), helpIndex);
                }
            }
            catch(Exception ex)
            {
                // Notify with an isolated notification class.

                var noteService = IoC.Get<INotification>();
                // Any failure, such as a missing help file, is shown to the user and logged rather
                // than thrown.
                var message = string.Format(Resources.Msg_OpenHelpFailed, ex.FlattenMessage());

                // Notify the user, log it.
                noteService.Notify(message, Resources.ApplicationTitle);
                _log.Error(message);
            }
        }

        /// <summary>
        /// Shows the About dialog with data collected from the class that calls the method.
        /// </summary>
        public static void ShowAbout()
        {
            BusyCursor.Wait();

            var about = new AboutDialog();
            about.Title = Resources.ApplicationTitle;
            // Data is collected before the modal ShowDialog call, which blocks until the dialog
            // closes.
            about.CollectData();
            about.CenterOnOwner();
            about.ShowDialog();
        }

        /// <summary>
        /// Shows the getting started page.
        /// </summary>
        public static void ShowGettingStarted()
        {
            var noteService = IoC.Get<INotification>();
            noteService.Notify("Not Implemented");
        }

        /// <summary>
        /// Shows more information on a specific topic.
        /// </summary>
        public static void ShowMoreInformation()
        {
            HelpUtility.ShowSeagullOnTheWeb();
        }

        /// <summary>
        /// Returns the path to help file as referenced from <see cref="Assembly.GetExecutingAssembly()"/>'s
        /// <see cref="Assembly.Location"/> method minus the file name plus the help file name.
        /// </summary>
        /// <param name="helpFileName">Name and path of the default help file.</param>
        public static string GetDefaultHelpPath(string helpFileName)
        {
            // Uses the folder of this assembly, not necessarily that of the started executable.
            // For example, "C:\App\X.dll" gives "C:\App\Help\IntegrationBuilder.chm".
            return
                System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly()
                    .Location) + @"\" + helpFileName;
        }

        #endregion
    }
}
