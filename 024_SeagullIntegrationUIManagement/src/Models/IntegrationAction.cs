using Seagull.Wpf.Mvvm;

namespace Seagull.IntegrationUI.Management.Models
{
    /// <summary>
    /// An action of an integration as the action list shows it.
    /// </summary>
    public class IntegrationAction : PropertyNotifierBase
    {
        private string _name = string.Empty;
        private bool _isEnabled = true;
        private string _lastErrorMessage = string.Empty;

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value, () => Name); }
        }

        /// <summary>
        /// False for an action that never runs.
        /// </summary>
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { SetProperty(ref _isEnabled, value, () => IsEnabled); }
        }

        public string LastErrorMessage
        {
            get { return _lastErrorMessage; }
            set { SetProperty(ref _lastErrorMessage, value, () => LastErrorMessage); }
        }

        public bool IsActionGroup
        {
            get { return this is ActionGroup; }
        }
    }
}
