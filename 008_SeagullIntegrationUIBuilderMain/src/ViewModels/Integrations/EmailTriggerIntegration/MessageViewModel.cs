/*
 * A dialog screen that shows the text of an email message. It can copy the text to the clipboard
 * and has a word-wrap toggle whose value is kept in the shared Messaging settings. ShowDialog sets
 * the window title, applies the application's DialogWindowStyle and opens the window modally
 * through the IoC window manager.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;
using Caliburn.Micro;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations.EmailTriggerIntegration
{
    public class MessageViewModel : Screen
    {
        #region fields
        private bool _wrapMessageText = true;
        #endregion

        #region constructors
        public MessageViewModel(string message)
        {
            Message = message;
            // Assigned through the setter, so the saved setting replaces the default of true and
            // is then written straight back and notified.
            WrapText = Seagull.IntegrationUI.Messaging.Properties.Settings.Default.MessageDetails_WrapText;
        }
        #endregion

        #region public properties
        public string Message{get; set;}

        public bool WrapText
        {
            get
            {
                return _wrapMessageText;
            }
            set
            {
                _wrapMessageText = value;
                NotifyOfPropertyChange(() => WrapText);
                IntegrationUI.Messaging.Properties.Settings.Default.MessageDetails_WrapText = _wrapMessageText;
            }
        }
        #endregion

        #region public members
        public bool ShowDialog()
        {
            DisplayName = Properties.Resources.EmailTriggerIntegration_MessageDialog_Title;

            var settings = new Dictionary<string, object>();
            settings.Add("Style", Application.Current.FindResource("DialogWindowStyle"));
            IWindowManager manager = IoC.Get<IWindowManager>();
            bool? result = manager.ShowDialog(this, null, settings);
            // A dialog closed without a result (null) counts as false.
            return result.HasValue && result.Value;
        }

        public void Copy()
        {
            System.Windows.Clipboard.SetText(Message);
        }        
        #endregion
    }
}
