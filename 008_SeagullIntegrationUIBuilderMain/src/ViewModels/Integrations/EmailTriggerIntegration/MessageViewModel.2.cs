/*
 * View model for a dialog that shows a message from the email trigger integration. It offers text
 * wrapping that is remembered in application settings and a command to copy the text. ShowDialog
 * opens the dialog modally through Caliburn.Micro's window manager and reports whether it closed
 * with a true result.
 */
using Caliburn.Micro;
using System.Windows;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations.EmailTriggerIntegration
{
    public class MessageViewModel : Screen
    {
        #region Private Variables

        private bool _wrapMessageText = true;

        #endregion

        #region Constructors

        public MessageViewModel(string message)
        {
            this.Message = message;
            // Going through the WrapText setter writes the stored value back to the settings and
            // raises notification. The settings change in memory only, as nothing here calls Save.
            this.WrapText = Seagull.IntegrationUI.Messaging.Properties.Settings.Default.MessageDetails_WrapText;
        }

        #endregion

        #region Properties

        public string Message { get; set; }

        public bool WrapText
        {
            get { return this._wrapMessageText; }
            set
            {
                this._wrapMessageText = value;
                this.NotifyOfPropertyChange(() => this.WrapText);

                Seagull.IntegrationUI.Messaging.Properties.Settings.Default.MessageDetails_WrapText = _wrapMessageText;
            }
        }
        #endregion

        #region Window Management

        public bool ShowDialog()
        {
            base.DisplayName = Seagull.IntegrationUI.Builder.Main.Properties.Resources.EmailTriggerIntegration_MessageDialog_Title;

            dynamic settings = new System.Dynamic.ExpandoObject();
            settings.WindowStyle = WindowStyle.ThreeDBorderWindow;
            settings.ShowInTaskbar = false;
            settings.SizeToContent = SizeToContent.WidthAndHeight;
            settings.ResizeMode = ResizeMode.CanResize;
            settings.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            IWindowManager manager = IoC.Get<IWindowManager>();
            bool? result = manager.ShowDialog(this, null, settings);
            // A null result counts as false.
            return (result.HasValue && result.Value);
        }
        #endregion

        #region Commands

        public void Copy()
        {
            // Clipboard.SetText throws on a null Message.
            System.Windows.Clipboard.SetText(Message);
        }
        #endregion
    }
}
