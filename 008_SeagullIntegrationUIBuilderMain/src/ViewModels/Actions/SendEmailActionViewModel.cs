/*
 * Exposes one send-email action to a WPF editor and writes every edit straight into the wrapped
 * SendEmailAction and its SMTP settings. Each editable setter sends the old and new values through
 * UndoRedoOperation.SubmitAndExecute. The write and the change notification both happen inside the
 * submitted lambda, so the model and the view stay in step whichever value is applied. Two lookup
 * tables, for priority labels and for encodings, are built on first read and then cached. The
 * attachment list, the body editor and the credential editor are separate objects, created once in
 * the constructor from the same action. Attachment options are edited on a clone in a dialog and
 * copied back only when the dialog returns true.
 */
using Seagull.Framework.Encryption;
using Seagull.Framework.Undo;
using BarTender.Services.Integrations.Actions;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.Models.Interfaces;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.Wpf;
using System.Collections.Generic;
using System.Linq;
using BarTender.Services.Integrations;
using Caliburn.Micro;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    /// <summary>
    /// Editor model for a send-email action; Caliburn.Micro picks up its public methods and Can*
    /// properties as bindable actions.
    /// </summary>
    class SendEmailActionViewModel : ActionViewModelBase
    {
        /// <summary>
        /// The model being edited; every property below reads from it and writes to it directly,
        /// with no local copy.
        /// </summary>
        private SendEmailAction _sendEmailAction;
        /// <summary>
        /// Created on the first read of MailPriorityDictionary, so every later read returns the
        /// same instance.
        /// </summary>
        private Dictionary<MailPriority, string> _mailPriorityDictionary;
        /// <summary>
        /// Created on the first read of EncodingList; both encoding selectors look up their values
        /// in it.
        /// </summary>
        private Dictionary<ActionTextEncoding, string> _encodingList;

        private MailAttachmentSourceObservableCollection _mailAttachmentsSources;

        public SendEmailActionViewModel(SendEmailAction integrationAction, IntegrationViewModelBase integrationViewModel)
            : base(integrationAction, integrationViewModel)
        {
            _sendEmailAction = integrationAction;
            // The attachment collection wraps the action's own Attachments object, so changes made
            // through it land on the action itself.
            _mailAttachmentsSources = new MailAttachmentSourceObservableCollection(this._sendEmailAction.Attachments, this._variableListProvider);
            // The credential editor gets the SMTP settings object plus the names of its UserName
            // and Password properties, taken from the lambdas, instead of copies of their values.
            MailSetupSmtpCredential = new AccountCredential(_sendEmailAction.MailSetup.Smtp, Utility.GetPropertyName(() => _sendEmailAction.MailSetup.Smtp.UserName), Utility.GetPropertyName<EncryptedString>(() => _sendEmailAction.MailSetup.Smtp.Password));
            // The body editor works on the action's Body object directly.
            DataTargetSourceViewModel = new DataTargetSourceViewModel(_sendEmailAction.Body, _variableListProvider, true, false);
        }

        public Dictionary<MailPriority, string> MailPriorityDictionary
        {
            get
            {
                // Built once, with one display label per priority taken from the localized
                // resources.
                if (_mailPriorityDictionary == null)
                {
                    _mailPriorityDictionary = new Dictionary<MailPriority, string>();
                    _mailPriorityDictionary.Add(MailPriority.High, Resources.SendEmailAction_MailPriorityHigh);
                    _mailPriorityDictionary.Add(MailPriority.Normal, Resources.SendEmailAction_MailPriorityNormal);
                    _mailPriorityDictionary.Add(MailPriority.Low, Resources.SendEmailAction_MailPriorityLow);
                }
                return _mailPriorityDictionary;
            }
        }

        public Dictionary<ActionTextEncoding, string> EncodingList
        {
            get
            {
                if (_encodingList == null)
                {
                    _encodingList = ActionTextEncodingHelper.GetEncodingList(true);
                }
                return _encodingList;
            }
        }
        public PropertyChangedBase DataTargetSourceViewModel { get; private set; }

        #region SendEmail
        /// <summary>
        /// The current value is read before SubmitAndExecute is called, so the undo record captures
        /// the value as it was before the edit.
        /// </summary>
        public string To
        {
            get { return _sendEmailAction.To; }
            set
            {
                // The lambda both writes the model and raises the notification, so whichever value
                // the undo framework passes back is stored and shown.
                UndoRedoOperation.SubmitAndExecute(To, value, x =>
                {
                    _sendEmailAction.To = x;
                    NotifyOfPropertyChange(() => To);
                }, true);
            }
        }
        public string CC
        {
            get { return _sendEmailAction.CC; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(CC, value, x =>
                {
                    _sendEmailAction.CC = x;
                    NotifyOfPropertyChange(() => CC);
                }, true);
            }
        }

        public string BCC
        {
            get { return _sendEmailAction.BCC; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(BCC, value, x =>
                {
                    _sendEmailAction.BCC = x;
                    NotifyOfPropertyChange(() => BCC);
                }, true);
            }
        }
        public string Subject
        {
            get { return _sendEmailAction.Subject; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(Subject, value, x =>
                {
                    _sendEmailAction.Subject = x;
                    NotifyOfPropertyChange(() => Subject);
                }, true);
            }
        }
        public MailPriority Importance
        {
            get { return _sendEmailAction.Priority; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(Importance, value, x =>
                {
                    _sendEmailAction.Priority = x;
                    NotifyOfPropertyChange(() => Importance);
                }, true);
            }
        }
        public MailMessageFormat MailMessageFormat
        {
            get { return _sendEmailAction.MailMessageFormat; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(MailMessageFormat, value, x =>
                {
                    _sendEmailAction.MailMessageFormat = x;
                    NotifyOfPropertyChange(() => MailMessageFormat);
                }, true);
            }
        }
        public string From
        {
            get { return _sendEmailAction.From; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(From, value, x =>
                {
                    _sendEmailAction.From = x;
                    NotifyOfPropertyChange(() => From);
                }, true);
            }
        }
        public string Sender
        {
            get { return _sendEmailAction.Sender; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(Sender, value, x =>
                {
                    _sendEmailAction.Sender = x;
                    NotifyOfPropertyChange(() => Sender);
                }, true);
            }
        }
        public KeyValuePair<ActionTextEncoding, string> SelectedMessageEncoding
        {
            // Single throws unless exactly one entry in EncodingList matches the stored
            // BodyEncoding, so the stored value must be one of the listed keys.
            get { return EncodingList.Single(p => p.Key == _sendEmailAction.BodyEncoding); }
            set
            {
                UndoRedoOperation.SubmitAndExecute(SelectedMessageEncoding, value,
                    settingValue =>
                    {
                        _sendEmailAction.BodyEncoding = settingValue.Key;
                        NotifyOfPropertyChange(() => SelectedMessageEncoding);
                        // Setting the body encoding also moves the subject encoding through its
                        // own setter, which submits a second undoable operation.
                        SelectedSubjectEncoding = settingValue;
                    }, true);
            }
        }
        public KeyValuePair<ActionTextEncoding, string> SelectedSubjectEncoding
        {
            // Follows the same rule as the body encoding: the stored SubjectEncoding must appear
            // exactly once in EncodingList.
            get { return EncodingList.Single(p => p.Key == _sendEmailAction.SubjectEncoding); }
            set
            {
                UndoRedoOperation.SubmitAndExecute(SelectedSubjectEncoding, value,
                    settingValue =>
                    {
                        _sendEmailAction.SubjectEncoding = settingValue.Key;
                        NotifyOfPropertyChange(() => SelectedSubjectEncoding);
                    }, true);
            }
        }

        public bool EnableSmtpSSL
        {
            get { return _sendEmailAction.MailSetup.Smtp.EnableSSL; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(EnableSmtpSSL, value, s =>
                {
                    _sendEmailAction.MailSetup.Smtp.EnableSSL = s;
                    NotifyOfPropertyChange(() => EnableSmtpSSL);
                }, true);
            }
        }
        
        public MailAttachmentSourceObservableCollection MailAttachmentsSources
        {
            get
            {
                return this._mailAttachmentsSources;
            }
        }

        public string MailSetupSmtpMailServer
        {
            get { return _sendEmailAction.MailSetup.Smtp.MailServer; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(MailSetupSmtpMailServer, value, x =>
                {
                    _sendEmailAction.MailSetup.Smtp.MailServer = x;
                    NotifyOfPropertyChange(() => MailSetupSmtpMailServer);
                }, true);
            }
        }

        public bool MailSetupSmtpRequireAuthentication
        {
            get { return _sendEmailAction.MailSetup.Smtp.RequireAuthentication; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(MailSetupSmtpRequireAuthentication, value, x =>
                {
                    _sendEmailAction.MailSetup.Smtp.RequireAuthentication = x;
                    NotifyOfPropertyChange(() => MailSetupSmtpRequireAuthentication);
                }, true);
            }
        }

        public bool MailSetupSmtpUsePop3Setting
        {
            get { return _sendEmailAction.MailSetup.Smtp.UsePop3Setting; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(MailSetupSmtpUsePop3Setting, value, x =>
                {
                    _sendEmailAction.MailSetup.Smtp.UsePop3Setting = x;
                    NotifyOfPropertyChange(() => MailSetupSmtpUsePop3Setting);
                }, true);
            }
        }

        public ICredential MailSetupSmtpCredential { get; private set; }

        public int MailSetupSmtpOutgoingPort
        {
            get { return _sendEmailAction.MailSetup.Smtp.OutgoingPort; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(MailSetupSmtpOutgoingPort, value, x =>
                {
                    _sendEmailAction.MailSetup.Smtp.OutgoingPort = x;
                    NotifyOfPropertyChange(() => MailSetupSmtpOutgoingPort);
                }, true);
            }
        }

        /// <summary>
        /// The timeout is stored in milliseconds and shown in whole seconds. Integer division
        /// truncates, so 2500 ms reads as 2.
        /// </summary>
        public int MailSetupTimeoutSeconds
        {
            get { return _sendEmailAction.MailSetup.Timeout/1000; }
            set
            {
                // Both values are turned back into milliseconds before they are submitted. With
                // 2500 ms stored and 5 entered, the recorded old value is 2000 and the new value
                // is 5000.
                UndoRedoOperation.SubmitAndExecute(MailSetupTimeoutSeconds * 1000, value * 1000, x =>
                {
                    _sendEmailAction.MailSetup.Timeout = x;
                    NotifyOfPropertyChange(() => MailSetupTimeoutSeconds);

                }, true);
            }
        }

        public void ResetCommunicationPortsToDefaults()
        {
            // Goes through the property setter, so the reset can be undone and raises its change
            // notification.
            MailSetupSmtpOutgoingPort = 25;
        }

        /// <summary>
        /// Under the Caliburn.Micro naming convention this guards the method of the same name, and
        /// it always allows it.
        /// </summary>
        public bool CanResetCommunicationPortsToDefaults
        {
            get
            {
                return true;
            }
        }
        #endregion
        #region Attachment Tab

        public void OpenAttachmentOptionDialog()
        {
            // Does nothing unless an attachment source is selected.
            if (this.MailAttachmentsSources != null && this.MailAttachmentsSources.SelectedMailAttachmentSource != null)
            {
                BusyCursor.Wait();
                // The dialog edits a clone, so cancelling leaves the selected attachment
                // untouched.
                var MailAttachmentSource = this.MailAttachmentsSources.SelectedMailAttachmentSource.Data.Clone();

                var popWindow = new AttachmentOptionsViewModel(MailAttachmentSource, this.MailAttachmentsSources.SelectedMailAttachmentSource.AttachmentSourceType, this._variableListProvider);
                var result = popWindow.ShowDialog();

                // Changes are copied back only when ShowDialog returns true; false and null both
                // discard the clone.
                if (result == true && result != null)
                {
                    this.MailAttachmentsSources.SelectedMailAttachmentSource.UpdateMailAttachmentOptions(MailAttachmentSource);
                }
            }
        }
        #endregion

        #region Implementation of ViewModelBase
        #region Property Help Links
        /// <summary>
        /// Names the help page opened for this action.
        /// </summary>
        public override string HelpIndex
        {
            get
            {
                return "Action_SendEmail.htm";
            }
        }

        #endregion

        #endregion
    }
}
