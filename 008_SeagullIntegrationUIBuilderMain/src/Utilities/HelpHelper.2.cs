/*
 * Opens the compiled help file that sits beside the executing assembly, at its default page or at
 * a given topic. When opening it fails, the error is shown through the INotification service from
 * IoC and written to the log. The same class also shows the About dialog and the more-information
 * page, and has a getting-started entry point.
 */
namespace Seagull.IntegrationUI.Builder.Main.Utilities
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Windows.Forms;
    using Caliburn.Micro;
    using Framework.About;
    using Framework.Extensions;
    using Framework.Logging;
    using Framework.Utility;
    using Seagull.Wpf;
    using Wpf.Mvvm.Services;

    public class HelpHelper
    {
        #region Private Fields
        private static readonly Log _log = new Log();
        #endregion

        #region Public Static Fields/Properties
        public static readonly string DefaultHelpFileName = @"Help\IntegrationBuilder.chm";
        public static readonly String DefaultHelpIndex = @"IntegrationBuilder_Main.html";
        #endregion

        #region Public Static Methods
        /// <summary>
        /// A null or empty helpIndex opens the help file's default page; otherwise the value is
        /// passed as the keyword argument of Help.ShowHelp.
        /// </summary>
        public static void ShowBuilderHelp(string helpIndex = null)
        {
            // The path is built outside the try block, and only the localized lookup and the
            // viewer call are guarded.
            var helpFilePath = GetDefaultHelpPath(DefaultHelpFileName);
            try
            {
                if (string.IsNullOrEmpty(helpIndex))
                {
                    Help.ShowHelp(null, HelpUtility.GetLocalizedHelpFilePath(helpFilePath));
                }
                else
                {
                    Help.ShowHelp(null, HelpUtility.GetLocalizedHelpFilePath(helpFilePath), helpIndex);
                }
            }
            catch (Exception exception)
            {
                INotification notification = IoC.Get<INotification>();
                var message = string.Format(Properties.Resources.Msg_OpenHelpFailed, exception.FlattenMessage());
                notification.Notify(message, Properties.Resources.ApplicationTitle);

                _log.Error(message);
            }
        }

        public static void ShowAbout()
        {
            BusyCursor.Wait();
            // The dialog's title is the application title, and it is centred on its owner and
            // shown modally.
            var aboutDialog = new AboutDialog()
            {
                Title = Properties.Resources.ApplicationTitle
            };
            aboutDialog.CollectData();
            aboutDialog.CenterOnOwner();
            aboutDialog.ShowDialog();
        }

        public static void ShowGettingStarted()
        {
            INotification notification = IoC.Get<INotification>();
            notification.Notify("Not Implemented");
        }

        public static void ShowMoreInformation()
        {
            HelpUtility.ShowSeagullOnTheWeb();
        }

        public static string GetDefaultHelpPath(string helpFileName)
        {
            // For example, an assembly in C:\App gives C:\App\Help\IntegrationBuilder.chm; the
            // name is appended with a literal backslash.
            return string.Concat(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "\\", helpFileName);
        }
        #endregion

    }
}
