/*
 * Application class that hooks the application domain's UnhandledException event when constructed
 * and writes each reported exception's flattened message and stack trace to one static Log shared
 * by every instance.
 */
using System;
using System.Windows;
using Seagull.Framework.Extensions;
using Seagull.Framework.Logging;
using Seagull.Framework;
using Seagull.IntegrationUI.Builder.Main.Models.Core;

namespace Seagull.IntegrationUI.Builder.Main
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private static Log _log = new Log();

        public App()
        {
            // Registering in the constructor puts the handler in place before startup code runs.
            // The handler only logs the exception.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
        }

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            if (e.ExceptionObject != null)
            {
                var exception = (Exception)e.ExceptionObject;
                var message = string.Format("An unexpected application domain error occurred. Details: {0}, Stack Trace: {1}",
                                            exception.FlattenMessage(),
                                            exception.StackTrace != null ? exception.StackTrace : string.Empty);
                _log.Error(message);
            }
        }
    }
}
