using System.Windows;
using Caliburn.Micro;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Dialogs.CloudAccountSetupDialog;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels
{
    /// <summary>
    /// The one application-wide model that views bind to through
    /// <c>{x:Static viewModels:ApplicationRoot.Instance}</c>. It holds the message a dialog is
    /// showing; a view hides its message area while there is none.
    /// </summary>
    public class ApplicationRoot : PropertyChangedBase
    {
        private static readonly ApplicationRoot _instance = new ApplicationRoot();

        private DialogMessageModel _activeDialogMessageModel;

        /// <summary>
        /// Gets the application's root model.
        /// </summary>
        public static ApplicationRoot Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Gets or sets the message the active dialog shows, or null when it shows none.
        /// </summary>
        public DialogMessageModel ActiveDialogMessageModel
        {
            get { return _activeDialogMessageModel; }
            set
            {
                _activeDialogMessageModel = value;
                NotifyOfPropertyChange(() => ActiveDialogMessageModel);
            }
        }

        /// <summary>
        /// Once a view is shown, the window holding it keeps its first size as its minimum
        /// (WindowManager sets the minimums to 0), as the dialogs' own ContentRendered handlers do.
        /// </summary>
        public void Window_ContentRendered(object source)
        {
            var element = source as DependencyObject;
            var window = element != null ? Window.GetWindow(element) : null;
            if (window == null)
            {
                return;
            }

            if (window.MinHeight == 0)
            {
                window.MinHeight = window.ActualHeight;
            }
            if (window.MinWidth == 0)
            {
                window.MinWidth = window.ActualWidth;
            }
        }
    }
}
