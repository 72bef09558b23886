/*
 * Edits a SendEmailAction through bindable properties whose getters read straight from the action,
 * so the view model keeps no copy of message or mail-setup data. Every setter passes the current
 * value, the new value and an apply lambda to UndoRedoOperation.SubmitAndExecute. The lambda is
 * the only place that writes the model and raises the change notification, so each edit can be
 * replayed from the undo history. The constructor wraps the SMTP credentials and the message body
 * in helper objects for their own editors. The remaining members add lookup lists, the
 * seconds-to-milliseconds timeout conversion, the linked body and subject encodings and a port
 * reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Xml.Serialization;
using Caliburn.Micro;
using Seagull.Data;
using Seagull.Framework.Encryption;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.Models.Interfaces;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Interfaces;
using Seagull.IntegrationUI.Builder.Main.VariableLibrary;
using Seagull.IntegrationUI.Builder.Main.Views.Controls;
using Seagull.IntegrationUI.Builder.Main.Views.Shared;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Actions;
using Seagull.Text.Symbols;


namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    internal class SendEmailActionViewModel : ActionViewModelBase
	{
        /// <summary>
        /// The model every property reads and writes; it is the same object passed to the base
        /// constructor.
        /// </summary>
        SendEmailAction _sendEmailAction;

        public SendEmailActionViewModel(SendEmailAction integrationAction, ActionGroupViewModel parentActionGroupViewModel, IntegrationViewModelBase integrationViewModel, OptionsPageContainerBase optionsPageContainer)
			:base(integrationAction, parentActionGroupViewModel, integrationViewModel, optionsPageContainer)
        {
			// Must be assigned before the next two lines, which dereference it.
			_sendEmailAction = integrationAction;
            // The credential editor gets the SMTP settings object plus the names of its UserName
            // and Password properties, taken from lambdas by Utility.GetPropertyName, so a
            // property rename breaks the build instead of the binding.
            MailSetupSmtpCredential = new AccountCredential(_sendEmailAction.MailSetup.Smtp, Utility.GetPropertyName(() => _sendEmailAction.MailSetup.Smtp.UserName), Utility.GetPropertyName(() => _sendEmailAction.MailSetup.Smtp.Password), null);
            // The body editor works directly on the action's Body object, so its edits need no
            // forwarding from this class.
            DataTargetSourceViewModel = new DataTargetSourceViewModel(_sendEmailAction.Body, _variableListProvider, false, false);
        }

        #region custom properties

        Dictionary<MailPriority, string> _mailPriorityDictionary;
        /// <summary>
        /// Priority strings for combobox
        /// </summary>
        public Dictionary<MailPriority, string> MailPriorityDictionary
        {
            get
            {
                // Built lazily on the first read and then reused, so the combobox always gets the
                // same instance, with entries in the order High, Normal, Low.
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

        Dictionary<ActionTextEncoding, string> _encodingList;
        public Dictionary<ActionTextEncoding, string> EncodingList
        {
            get
            {
                if (_encodingList == null)
                {
                    // Built once. Both selected-encoding getters search this dictionary with
                    // Single, which throws if the action's encoding is not one of its keys.
                    _encodingList = ActionTextEncodingHelper.GetEncodingList(true);
                }
                return _encodingList;
            }
        }
        #endregion

        // MailSetup tab
        InternetMailSetupPage _selectedInternetMailSetupPage;
        public InternetMailSetupPage SelectedInternetMailSetupPage
        {
            get { return _selectedInternetMailSetupPage; }
            set
            {
                // Unlike the other setters, this one stores only view-model state, not model data,
                // yet still goes through the undo history. It passes two extra true arguments that
                // none of the other setters use.
                UndoRedoOperation.SubmitAndExecute(SelectedInternetMailSetupPage, value, (settingValue) =>
                {
                    _selectedInternetMailSetupPage = settingValue;
                    NotifyOfPropertyChange(() => SelectedInternetMailSetupPage);
                }, true, true);
            }
        }

        // Email tab
        public PropertyChangedBase DataTargetSourceViewModel { get; private set; }
        
        /// <summary>
        /// Gets or sets the email address(s) to which the message will be sent
        /// </summary>
        public string To
        {
            get
            {
                return _sendEmailAction.To;
            }
            set
            {
                // The current value is read through this same getter before the change and handed
                // over with the new value. The lambda both applies the value and raises To, so the
                // binding refreshes whenever the lambda runs.
                UndoRedoOperation.SubmitAndExecute(To, value, (settingValue) =>
                {
                    _sendEmailAction.To = settingValue;
                    NotifyOfPropertyChange(() => To);
                });
            }
        }

        /// <summary>
        /// Gets or sets the email address(s) to which the message will be copied
        /// </summary>
        public string CC
        {
            get
            {
                return _sendEmailAction.CC;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(CC, value, (settingValue) =>
                {
                    _sendEmailAction.CC = settingValue;
                    NotifyOfPropertyChange(() => CC);
                });
            }
        }

        /// <summary>
        /// Gets or sets the email address(s) to which the message will be blind copied
        /// </summary>
        public string BCC
        {
            get
            {
                return _sendEmailAction.BCC;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(BCC, value, (settingValue) =>
                {
                    _sendEmailAction.BCC = settingValue;
                    NotifyOfPropertyChange(() => BCC);
                });
            }
        }

        /// <summary>
        /// Gets or sets the subject line of the email message
        /// </summary>
        public string Subject
        {
            get
            {
                return _sendEmailAction.Subject;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(Subject, value, (settingValue) =>
                {
                    _sendEmailAction.Subject = settingValue;
                    NotifyOfPropertyChange(() => Subject);
                });
            }
        }

        /// <summary>
        /// Gets or sets the priority rating of the email message
        /// </summary>
        public MailPriority Importance
        {
            get
            {
                return _sendEmailAction.Priority;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(Importance, value, (settingValue) =>
                {
                    // The model names this Priority; the view model exposes it as Importance, and
                    // the combobox keys come from MailPriorityDictionary.
                    _sendEmailAction.Priority = settingValue;
                    NotifyOfPropertyChange(() => Importance);
                });
            }
        }

        /// <summary>
        /// Gets or sets a boolean that determines whether the email message contains plain text or HTML
        /// </summary>
        public bool MessageIsHtml
        {
            get
            {
                return _sendEmailAction.BodyIsHtml;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(MessageIsHtml, value, (settingValue) =>
                {
                    _sendEmailAction.BodyIsHtml = settingValue;
                    NotifyOfPropertyChange(() => MessageIsHtml);
                });
            }
        }

        /// <summary>
        /// Gets or sets the email address of the email sender
        /// </summary>
        public string From
        {
            get
            {
                return _sendEmailAction.From;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(From, value, (settingValue) =>
                {
                    _sendEmailAction.From = settingValue;
                    NotifyOfPropertyChange(() => From);
                });
            }
        }
        /// <summary>
        /// Gets or sets the email address of the sender if originating on someone else's behalf
        /// </summary>
        public string Sender
        {
            get
            {
                return _sendEmailAction.Sender;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(Sender, value, (settingValue) =>
                {
                    _sendEmailAction.Sender = settingValue;
                    NotifyOfPropertyChange(() => Sender);
                });
            }
        }

        /// <summary>
        /// Gets or sets the encoding used by the recipient to decode the message body.
        /// </summary>
        public KeyValuePair<ActionTextEncoding, string> SelectedMessageEncoding
        {
            get
            {
                // Returns the whole key/display-name pair so a combobox bound to EncodingList can
                // select the matching entry.
                return EncodingList.Single(p => p.Key == _sendEmailAction.BodyEncoding);
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(SelectedMessageEncoding, value, (settingValue) =>
                {
                    _sendEmailAction.BodyEncoding = settingValue.Key;
                    NotifyOfPropertyChange(() => SelectedMessageEncoding);
                    // Choosing a body encoding also sets the subject encoding through its own
                    // setter. That setter submits a separate undo step from inside this lambda.
                    // For example, picking encoding X stores X as BodyEncoding and then X as
                    // SubjectEncoding. Changing the subject alone leaves the body encoding as it
                    // was.
                    SelectedSubjectEncoding = settingValue;
                });
            }
        }

        /// <summary>
        /// Gets or sets the encoding used by the recipient to decode the message subject.
        /// </summary>
        public KeyValuePair<ActionTextEncoding, string> SelectedSubjectEncoding
        {
            get
            {
                return EncodingList.Single(p => p.Key == _sendEmailAction.SubjectEncoding);
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(SelectedSubjectEncoding, value, (settingValue) =>
                {
                    _sendEmailAction.SubjectEncoding = settingValue.Key;
                    NotifyOfPropertyChange(() => SelectedSubjectEncoding);
                });
            }
        }

        // MailSetup tab
        public bool EnableSSL
        {
            // Stored on the action itself rather than under MailSetup.Smtp, unlike the server and
            // port properties below.
            get { return _sendEmailAction.EnableSSL; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(EnableSSL, value, (settingValue) =>
                {
                    _sendEmailAction.EnableSSL = settingValue;
                    NotifyOfPropertyChange(() => EnableSSL);
                });
            }
        }

        // MailSetup.Smtp (InternetMailSetup) tab
        /// <summary>
        /// Gets or sets the mail server IP address or DNS name.
        /// </summary>
        /// <value>The mail server.</value>
        public string MailSetupSmtpMailServer
        {
            get
            {
                // Reads through MailSetup.Smtp each time, so it depends on those nested objects
                // being present on the action.
                return _sendEmailAction.MailSetup.Smtp.MailServer;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(MailSetupSmtpMailServer, value, (settingValue) =>
                {
                    _sendEmailAction.MailSetup.Smtp.MailServer = settingValue;
                    NotifyOfPropertyChange(() => MailSetupSmtpMailServer);
                });
            }
        }
        public bool MailSetupSmtpRequireAuthentication
        {
            get { return _sendEmailAction.MailSetup.Smtp.RequireAuthentication; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(MailSetupSmtpRequireAuthentication, value, (settingValue) =>
                {
                    _sendEmailAction.MailSetup.Smtp.RequireAuthentication = settingValue;
                    NotifyOfPropertyChange(() => MailSetupSmtpRequireAuthentication);
                });
            }
        }

        public bool MailSetupSmtpUsePop3Setting
        {
            get { return _sendEmailAction.MailSetup.Smtp.UsePop3Setting; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(MailSetupSmtpUsePop3Setting, value, (settingValue) =>
                {
                    _sendEmailAction.MailSetup.Smtp.UsePop3Setting = settingValue;
                    NotifyOfPropertyChange(() => MailSetupSmtpUsePop3Setting);
                });
            }
        }

        /// <summary>
        /// Assigned once in the constructor; the credential object writes UserName and Password
        /// into the SMTP settings itself.
        /// </summary>
        public ICredential MailSetupSmtpCredential { get; private set; }

        public int MailSetupSmtpOutgoingPort 
        {
            get
            {
                return _sendEmailAction.MailSetup.Smtp.OutgoingPort;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(MailSetupSmtpOutgoingPort, value, (settingValue) =>
                {
                    _sendEmailAction.MailSetup.Smtp.OutgoingPort = settingValue;
                    NotifyOfPropertyChange(() => MailSetupSmtpOutgoingPort);
                });
            }
        }

		public int MailSetupTimeoutSeconds 
		{
			get
			{
				// MailSetup.Timeout holds milliseconds, and integer division drops any remainder.
				// A model value of 2500 therefore shows as 2 seconds.
				return _sendEmailAction.MailSetup.Timeout / 1000;
			}
			set
			{
				// Both values submitted here are in milliseconds, so the lambda stores them
				// unchanged. Entering 30 submits 30000, and the getter then shows 30000 / 1000 =
				// 30.
				UndoRedoOperation.SubmitAndExecute(MailSetupTimeoutSeconds * 1000, value * 1000, (settingValue) =>
				{
					_sendEmailAction.MailSetup.Timeout = settingValue;
					NotifyOfPropertyChange(() => MailSetupTimeoutSeconds);
				});
			}
		}
		public void ResetCommunicationPortsToDefaults()
		{
			// Goes through the property setter, so the reset to the fixed value 25 is undoable and
			// notifies the view like any manual edit.
			MailSetupSmtpOutgoingPort = 25;
		}
		/// <summary>
		/// In the Caliburn.Micro convention, a Can property guards the action of the same name;
		/// this one always returns true, so the reset is always enabled.
		/// </summary>
		public bool CanResetCommunicationPortsToDefaults { get { return true; } }

		
		public override string HelpIndex
		{
            // The help topic page opened for this action.
            get { return "Action_SendEmail.htm"; }
		}
	}
}
