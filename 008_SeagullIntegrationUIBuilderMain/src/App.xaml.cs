/*
 * Logs any exception that reaches the application domain without being handled. The constructor
 * subscribes the handler. The handler writes the flattened message and the stack trace as one
 * error entry on a log that all instances share.
 */
using System;
using System.Windows;
using Seagull.Framework.Extensions;
using Seagull.Framework.Logging;

namespace Seagull.IntegrationUI.Builder.Main
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Standard logging instance.
        /// </summary>
        private static Log _log = new Log();

        public App()
        {
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
        }

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            if (e.ExceptionObject != null)
            {
                var exception = (Exception)e.ExceptionObject;
                // When the stack trace is null, an empty string is used in its place, so the entry
                // always has both parts.
                var message = String.Format("An unexpected application domain error occurred. Details: {0}, Stack Trace: {1}", exception.FlattenMessage(), exception.StackTrace != null ? exception.StackTrace : String.Empty);
                _log.Error(message);
            }
        }
    }
}
