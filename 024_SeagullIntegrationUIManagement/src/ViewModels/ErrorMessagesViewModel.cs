/*
 * Caliburn.Micro screen that shows the last error message for a named item in a modal dialog and
 * can copy that message to the clipboard.
 */
using Caliburn.Micro;
using Ninject;
using Seagull.IntegrationUI.Management.Properties;
using System.Collections.Generic;
using System.Windows;

namespace Seagull.IntegrationUI.Management.ViewModels
{
    public class ErrorMessagesViewModel : Screen
    {
        private readonly IWindowManager _windowManager;
        private readonly IEventAggregator _eventAggregator;

        [Inject]
        public ErrorMessagesViewModel()
        {
            // Services are resolved from the IoC container here rather than passed into the
            // constructor.
            _windowManager = IoC.Get<IWindowManager>();
            _eventAggregator = IoC.Get<IEventAggregator>();
        }

        #region Properties

        public string LastErrorMessage { get; set; }
        public string Name { get; set; }

        #endregion Properties

        #region Methods

        public bool? ShowDialog()
        {
            // Name must be set before this call, since the title is formatted from it.
            DisplayName = string.Format(Resources.ErrorMessagesDialogTitle, Name);
            var dialogOptions = new Dictionary<string, object>();
            dialogOptions.Add("ShowInTaskbar", false);
            // FindResource throws if DialogWindowStyle is not in the application's resources.
            dialogOptions.Add("Style", Application.Current.FindResource("DialogWindowStyle"));
            return _windowManager.ShowDialog(this, null, dialogOptions);
        }

        public void Copy()
        {
            // Clipboard.SetText throws on null, so LastErrorMessage must be set before Copy.
            Clipboard.SetText(LastErrorMessage);
        }

        #endregion Methods
    }
}
