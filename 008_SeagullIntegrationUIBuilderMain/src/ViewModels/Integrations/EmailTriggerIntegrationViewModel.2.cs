/*
 * Exposes an email trigger integration's settings to the builder UI by reading them from, and
 * writing them to, the integration object stored in _emailTriggerIntegration. Each setter with a
 * body hands the current value, the new value and an apply lambda to
 * UndoRedoOperation.SubmitAndExecute, and that lambda writes the integration and raises the
 * property-change notifications. Several values are built on first read and cached in fields: the
 * two enum-to-text dictionaries, the check interval wrapper, and the attachment and body storage
 * site view models. ContentSource decides which storage target SaveContentSource reads and writes,
 * and changing ContentSource pushes SaveContentSource through its setter again. The constructor
 * builds the POP3 and SMTP credential helpers and registers three options pages.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BarTender.Services.Integrations;
using Caliburn.Micro;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.Models.Interfaces;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
using BarTender.Services.Integrations.Integrations;
using Seagull.Repository.FileTargets;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations
{
    /// <summary>
    /// The wrapped integration is also passed to IntegrationViewModelBase, so the base class and
    /// this class work on the same object.
    /// </summary>
    public class EmailTriggerIntegrationViewModel:IntegrationViewModelBase
    {
        #region Private Members

        /// <summary>
        /// Qualified with global:: because inside this namespace the simple name
        /// EmailTriggerIntegration resolves to the nested namespace that the Test method uses, not
        /// to this type. It is set once in the constructor, and getters read it live, so the UI
        /// reflects whatever the integration currently holds.
        /// </summary>
        private readonly global::BarTender.Services.Integrations.Integrations.EmailTriggerIntegration _emailTriggerIntegration;
        private IWindowManager _windowManager;
        /// <summary>
        /// The two dictionaries and the interval wrapper stay null until their properties are first
        /// read.
        /// </summary>
        private Dictionary<EmailArrivalAction, string> _emailArrivalActionDictionary = null;
        private Dictionary<MailContentSource, string> _mailContentSourceDictionary = null;
        private TimeInterval _checkInboxEvery = null;

        /// <summary>
        /// File Storage Site View Model for Email Attachements
        /// </summary>
        private FileStorageSiteSelectionViewModel _attachemntFileStorageSiteViewModel = null;

        /// <summary>
        /// File Storage Site View Model for Email Body
        /// </summary>
        private FileStorageSiteSelectionViewModel _bodyFileStorageSiteViewModel = null;

        #endregion

        #region Constructors

        /// <summary>
        /// Ninject uses this constructor when it creates the view model.
        /// </summary>
        [Ninject.InjectAttribute()]
        public EmailTriggerIntegrationViewModel(global::BarTender.Services.Integrations.Integrations.EmailTriggerIntegration integration, IWindowManager windowManager, IEventAggregator eventAggregator) : base(integration)
        {
            _windowManager = windowManager;

            // The integration's name fills the placeholder in the localized title format.
            TypeName = string.Format(Properties.Resources.IntegrationTitleName, integration.Name);

            // Must be assigned before the credential setup below, because those calls read
            // _emailTriggerIntegration.MailSetup and would hit a null field if this line came
            // later.
            _emailTriggerIntegration = integration;

            //Setup credential management for pop3 and smtp setup
            MailSetupPop3Credential = new AccountCredential(_emailTriggerIntegration.MailSetup.Pop3,
            Utility.GetPropertyName(() => _emailTriggerIntegration.MailSetup.Pop3.UserName),
            Utility.GetPropertyName(() => _emailTriggerIntegration.MailSetup.Pop3.Password));

            // Same arrangement as the POP3 credential, but bound to the Smtp object and the names
            // of its UserName and Password properties.
            MailSetupSmtpCredential = new AccountCredential(_emailTriggerIntegration.MailSetup.Smtp,
            Utility.GetPropertyName(() => _emailTriggerIntegration.MailSetup.Smtp.UserName),
            Utility.GetPropertyName(() => _emailTriggerIntegration.MailSetup.Smtp.Password));

            #region Options Pages

            // Each page pairs a localized title with the view type that renders it; the first two
            // are email-specific views.
            AddOptionsPage(Properties.Resources.EmailTriggerIntegration_OptionsViewName_Setup, typeof(Views.Integrations.EmailTriggerIntegration.SetupOptionsView));
            AddOptionsPage(Properties.Resources.EmailTriggerIntegration_OptionsViewName_EmailDetection, typeof(Views.Integrations.EmailTriggerIntegration.InboxOptionsView));

            // The Data page uses the shared integration event data view rather than an
            // email-specific one.
            AddOptionsPage(Properties.Resources.Integration_OptionsViewName_Data, typeof(Views.Integrations.IntegrationEventDataView));

            #endregion
        }
        #endregion
        #region Events


        #region Setup

        /// <summary>
        /// Maps each arrival action to its display text for the UI; it holds two entries, Delete
        /// and ForwardAndDelete.
        /// </summary>
        public Dictionary<EmailArrivalAction, string> EmailArrivalActionDictionary
        {

            get
            {
                // Built on first access and then reused, so every later read returns the same
                // dictionary instance.
                if (_emailArrivalActionDictionary == null)
                {
                    _emailArrivalActionDictionary = new Dictionary<EmailArrivalAction, string>();
                    _emailArrivalActionDictionary.Add(EmailArrivalAction.Delete, Seagull.IntegrationUI.Builder.Main.Properties.Resources.EmailTriggerIntegration_Delete);
                    _emailArrivalActionDictionary.Add(EmailArrivalAction.ForwardAndDelete, Seagull.IntegrationUI.Builder.Main.Properties.Resources.EmailTriggerIntegration_ForwardAndDelete);

                }
                return _emailArrivalActionDictionary;
            }
        }

        /// <summary>
        /// Maps the content source to display text, with entries for Body and Attachments.
        /// </summary>
        public Dictionary<MailContentSource, string> MailContentSourceDictionary
        {

            get
            {
                if (_mailContentSourceDictionary == null)
                {
                    _mailContentSourceDictionary = new Dictionary<MailContentSource, string>();
                    _mailContentSourceDictionary.Add(MailContentSource.Body, Seagull.IntegrationUI.Builder.Main.Properties.Resources.EmailTriggerIntegration_EmailBody);
                    _mailContentSourceDictionary.Add(MailContentSource.Attachments, Seagull.IntegrationUI.Builder.Main.Properties.Resources.EmailTriggerIntegration_Attachments);

                }
                return _mailContentSourceDictionary;
            }
        }


        /// <summary>
        /// How often the inbox is checked for new email
        /// </summary>
        public TimeInterval CheckInboxEvery
        {
            get
            {
                if (_checkInboxEvery == null)
                {
                    // Wraps the integration's stored CheckInterval on first read. The cached
                    // wrapper is not rebuilt when the CheckInterval property below changes the
                    // stored value.
                    _checkInboxEvery = new TimeInterval(_emailTriggerIntegration.CheckInterval);
                }

                return _checkInboxEvery;
            }

            set
            {
                // The old value passed is the cached field itself, not a fresh wrapper built from
                // the integration.
                UndoRedoOperation.SubmitAndExecute(_checkInboxEvery, value, (settingValue) =>
                {
                    _checkInboxEvery = settingValue;
                    // The wrapper and the integration are updated together, and the integration
                    // stores the interval in milliseconds.
                    _emailTriggerIntegration.CheckInterval = settingValue.TimeIntervalMilliseconds;

                    NotifyOfPropertyChange(() => CheckInboxEvery);

                });
            }
        }

        /// <summary>
        /// Does the Integration use Regular Expression to filter email subjects
        /// </summary>
        public bool UseRegularExpression
        {
            get
            {
                // Derived from SubjectFilterType: RegEx gives true, and any other filter type
                // gives false.
                return this.SubjectFilterType == FilterType.RegEx;
            }
            set
            {
                // true maps to RegEx and false to Normal. The lambda assigns through the
                // SubjectFilterType property, so that setter submits its own SubmitAndExecute call
                // and raises its own notification, while this one raises UseRegularExpression.
                UndoRedoOperation.SubmitAndExecute(this.SubjectFilterType, value ? FilterType.RegEx : FilterType.Normal, (settingValue) =>
                {
                    this.SubjectFilterType = settingValue;
                    NotifyOfPropertyChange(() => this.UseRegularExpression);
                });
            }
        }
        /// <summary>
        /// The mail request setup timeout in seconds.
        /// </summary>
        public int MailSetupTimeoutSeconds
        {
            get
            {
                // The stored timeout is in milliseconds, and integer division drops the remainder:
                // 2500 ms reads as 2 seconds.
                return _emailTriggerIntegration.MailSetup.Timeout / 1000;
            }

            set
            {
                // Both values are converted back to milliseconds, so 30 becomes 30000. Because the
                // old value comes from the truncated getter, a stored 2500 is submitted as 2000.
                // Inputs above 2,147,483 seconds exceed the int range once multiplied.
                UndoRedoOperation.SubmitAndExecute(this.MailSetupTimeoutSeconds * 1000, value * 1000, (settingValue) =>
                {
                    _emailTriggerIntegration.MailSetup.Timeout = settingValue;
                    NotifyOfPropertyChange(() => this.MailSetupTimeoutSeconds);
                });
            }
        }

        /// <summary>
        /// String descibing where email will be saved
        /// </summary>
        public string SaveContentSourceDescription
        {
            get
            {
                // Attachments picks the attachment wording, and any other source, such as Body,
                // picks the body wording.
                if (this.ContentSource == MailContentSource.Attachments)
                {
                    return Seagull.IntegrationUI.Builder.Main.Properties.Resources.EmailTriggerIntegration_InboxOption_SaveAttachments;
                }
                else
                {
                    return Seagull.IntegrationUI.Builder.Main.Properties.Resources.EmailTriggerIntegration_InboxOption_SaveBody;
                }
            }
        }

        /// <summary>
        /// Save mail contetnt or not
        /// </summary>
        public bool SaveContentSource
        {
            get
            {
                // There is no stored flag. Saving counts as on when the target for the current
                // source has a non-blank path.
                if (this.ContentSource == MailContentSource.Attachments)
                {
                    return !FolderTarget.IsPathNullOrWhiteSpace(_emailTriggerIntegration.AttachmentFolder);
                }
                else
                {
                    return !FileTarget.IsPathNullOrWhiteSpace(_emailTriggerIntegration.BodyFile);
                }
            }
            set
            {
                // The old value is the derived state for the current ContentSource, read before
                // any change is made.
                UndoRedoOperation.SubmitAndExecute(this.SaveContentSource, value, (settingValue) =>
                {
                    if (this.ContentSource == MailContentSource.Attachments)
                    {
                        if (settingValue == true)
                        {
                            // An existing, non-blank folder is left untouched. A target is
                            // assigned only when none is set.
                            if (FolderTarget.IsPathNullOrWhiteSpace(_emailTriggerIntegration.AttachmentFolder) == true)
                            {
                                // Reading the property creates the attachment view model if
                                // needed. A blank path gets the default for its file system before
                                // the folder target is handed to the integration.
                                if (String.IsNullOrWhiteSpace(this.AttachemntFileStorageSiteSelectionViewModel.Path))
                                    this.AttachemntFileStorageSiteSelectionViewModel.Path = GetDefaultPath(this.AttachemntFileStorageSiteSelectionViewModel.FolderTarget.FileSystem);

                                _emailTriggerIntegration.AttachmentFolder = this.AttachemntFileStorageSiteSelectionViewModel.FolderTarget;
                            }
                        }
                        else
                        {
                            // Turning saving off removes the attachment target by setting it to
                            // null.
                            _emailTriggerIntegration.AttachmentFolder = null;
                        }
                    }
                    else
                    {
                        // The body branch mirrors the attachment branch, but goes through the view
                        // model's FileDataSystem.File instead of a folder target.
                        if (settingValue == true)
                        {
                            if (FileTarget.IsPathNullOrWhiteSpace(_emailTriggerIntegration.BodyFile) == true)
                            {
                                if (String.IsNullOrWhiteSpace(this.BodyFileStorageSiteSelectionViewModel.FileDataSystem.File.Path))
                                    this.BodyFileStorageSiteSelectionViewModel.Path = GetDefaultPath(this.BodyFileStorageSiteSelectionViewModel.FileDataSystem.File.FileSystem);

                                _emailTriggerIntegration.BodyFile = this.BodyFileStorageSiteSelectionViewModel.FileDataSystem.File;
                            }
                        }
                        else
                        {
                            _emailTriggerIntegration.BodyFile = null;
                        }
                    }


                    // Raised once after either branch has run, so bindings re-read the derived
                    // value for the current source.
                    NotifyOfPropertyChange(() => this.SaveContentSource);
                }, false);
            }
        }

        /// <summary>
        /// THe content source for emails
        /// </summary>
        public MailContentSource ContentSource
        {
            get
            {
                return _emailTriggerIntegration.ContentSource;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(this.ContentSource, value, (settingValue) =>
                {
                    _emailTriggerIntegration.ContentSource = settingValue;

                    NotifyOfPropertyChange(() => this.ContentSource);
                    // The description text depends on ContentSource, so it has to be refreshed
                    // here as well.
                    NotifyOfPropertyChange(() => this.SaveContentSourceDescription);

                    // Re-evaluates saving for the newly selected source and pushes that value
                    // through the setter. For example, switching to Body while BodyFile is blank
                    // reads false, so the setter sets BodyFile to null and raises
                    // SaveContentSource; if the new target is already set, it reads true and keeps
                    // that target.
                    this.SaveContentSource = this.SaveContentSource;
                });
            }
        }

        /// <summary>
        /// View Model for Email Attachments
        /// </summary>
        public FileStorageSiteSelectionViewModel AttachemntFileStorageSiteSelectionViewModel
        {
            get
            {
                if (_attachemntFileStorageSiteViewModel == null)
                {
                    // Seeded from the integration's current attachment folder. When that folder is
                    // blank, the helper supplies a new target with a default path instead.
                    _attachemntFileStorageSiteViewModel = this.CreateNewFileStorageSiteSelectionViewModel(_emailTriggerIntegration.AttachmentFolder);
                    // The same handler is attached to both storage view models, and it sorts out
                    // in its body which of them is relevant.
                    _attachemntFileStorageSiteViewModel.PropertyChanged += new PropertyChangedEventHandler(FileStorageSiteSelectionViewModel_PropertyChanged);
                }
                return _attachemntFileStorageSiteViewModel;
            }
        }


        /// <summary>
        /// View Model for Email Body
        /// </summary>
        public FileStorageSiteSelectionViewModel BodyFileStorageSiteSelectionViewModel
        {
            get
            {
                if (_bodyFileStorageSiteViewModel == null)
                {
                    // Built through the FileTarget overload, which also carries the body encoding.
                    _bodyFileStorageSiteViewModel = this.CreateNewFileStorageSiteSelectionViewModel(_emailTriggerIntegration.BodyFile);
                    _bodyFileStorageSiteViewModel.PropertyChanged += new PropertyChangedEventHandler(FileStorageSiteSelectionViewModel_PropertyChanged);
                }
                return _bodyFileStorageSiteViewModel;
            }
        }

        /// <summary>
        /// Keep the body file encoding in sync with the selected file encoding.
        /// </summary>
        private void FileStorageSiteSelectionViewModel_PropertyChanged(object sender, PropertyChangedEventArgs eventArgs)
        {
            // Senders that are not storage site view models are ignored.
            FileStorageSiteSelectionViewModel fileStorageSiteSelection = sender as FileStorageSiteSelectionViewModel;
            if (fileStorageSiteSelection == null)
                return;

            // Only a change of SelectedFileEncoding is handled, and it is matched by the
            // property's name string.
            if (eventArgs.PropertyName == Utility.GetPropertyName(() => fileStorageSiteSelection.SelectedFileEncoding))
            {
                // Only selections that report IsFileTarget copy their encoding into the
                // integration's BodyFileEncoding.
                if (fileStorageSiteSelection.IsFileTarget)
                    _emailTriggerIntegration.BodyFileEncoding = fileStorageSiteSelection.FileDataSystem.Encoding;
            }
        }

        private FileStorageSiteSelectionViewModel CreateNewFileStorageSiteSelectionViewModel(FileTarget source)
        {
            // The new FileDataSystem starts with the integration's saved body encoding, so the
            // selector opens showing it.
            FileDataSystem integration = new FileDataSystem();
            integration.Encoding = _emailTriggerIntegration.BodyFileEncoding;

            // A blank source keeps the fresh FileDataSystem's own File and gives it a default
            // path. Otherwise that File is replaced by the integration's existing target.
            if (FileTarget.IsPathNullOrWhiteSpace(source))
            {
                integration.File.Path = GetDefaultPath(integration.File.FileSystem);
            }
            else
            {
                integration.File = source;
            }
            return new FileStorageSiteSelectionViewModel(integration, true);
        }

        private FileStorageSiteSelectionViewModel CreateNewFileStorageSiteSelectionViewModel(Seagull.Repository.FileTargets.FolderTarget source)
        {

            // A blank source gets a fresh FolderTarget with a default path. The integration is not
            // changed here; its AttachmentFolder stays blank until SaveContentSource is set to
            // true.
            if (FolderTarget.IsPathNullOrWhiteSpace(source))
            {
                FolderTarget integration = new FolderTarget();
                integration.Path = GetDefaultPath(integration.FileSystem);
                return new FileStorageSiteSelectionViewModel(integration);
            }
            else
            {
                return new FileStorageSiteSelectionViewModel(source);
            }
        }

        private string GetDefaultPath(FileSystem fileSystem)
        {
            if (fileSystem is LocalFileSystem)
            {
                return @"C:\";
            }
            else if (fileSystem is LibrarianFileSystem)
            {
                return @"lib://";
            }
            else
            {
                return @"C:\";
            }
        }


        #endregion

        /// <summary>
        /// This property and the mail setup properties that follow share one pattern: the getter
        /// reads the integration's MailSetup.Pop3 or MailSetup.Smtp object directly, and the setter
        /// submits the change and notifies only its own name.
        /// </summary>
        public string MailSetupPop3EmailAddress
        {
            get { return _emailTriggerIntegration.MailSetup.Pop3.EmailAddress; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(this.MailSetupPop3EmailAddress, value, (settingValue) =>
                {
                    _emailTriggerIntegration.MailSetup.Pop3.EmailAddress = settingValue;
                    NotifyOfPropertyChange(() => this.MailSetupPop3EmailAddress);
                });
            }
        }

        public string MailSetupPop3MailServer
        {
            get { return _emailTriggerIntegration.MailSetup.Pop3.MailServer; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(this.MailSetupPop3MailServer, value, (settingValue) =>
                {
                    _emailTriggerIntegration.MailSetup.Pop3.MailServer = settingValue;
                    NotifyOfPropertyChange(() => this.MailSetupPop3MailServer);
                });
            }
        }

        /// <summary>
        /// Created in the constructor; the private setter keeps outside code from replacing it.
        /// </summary>
        public ICredential MailSetupPop3Credential
        {
            get;
            private set;
        }

        public string MailSetupSmtpMailServer
        {
            get { return _emailTriggerIntegration.MailSetup.Smtp.MailServer; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(this.MailSetupSmtpMailServer, value, (settingValue) =>
                {
                    _emailTriggerIntegration.MailSetup.Smtp.MailServer = settingValue;
                    NotifyOfPropertyChange(() => this.MailSetupSmtpMailServer);
                });
            }
        }

        public string MailSetupSmtpEmailAddressFrom
        {
            get { return _emailTriggerIntegration.MailSetup.Smtp.EmailAddressFrom; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(this.MailSetupSmtpEmailAddressFrom, value, (settingValue) =>
                {
                    _emailTriggerIntegration.MailSetup.Smtp.EmailAddressFrom = settingValue;
                    NotifyOfPropertyChange(() => this.MailSetupSmtpEmailAddressFrom);
                });
            }
        }

        public bool MailSetupSmtpRequireAuthentication
        {
            get { return _emailTriggerIntegration.MailSetup.Smtp.RequireAuthentication; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(this.MailSetupSmtpRequireAuthentication, value, (settingValue) =>
                {
                    _emailTriggerIntegration.MailSetup.Smtp.RequireAuthentication = settingValue;
                    NotifyOfPropertyChange(() => this.MailSetupSmtpRequireAuthentication);
                });
            }
        }

        /// <summary>
        /// Only the flag is stored and notified here. No other property is refreshed when it
        /// changes.
        /// </summary>
        public bool MailSetupSmtpUsePop3Setting
        {
            get { return _emailTriggerIntegration.MailSetup.Smtp.UsePop3Setting; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(this.MailSetupSmtpUsePop3Setting, value, (settingValue) =>
                {
                    _emailTriggerIntegration.MailSetup.Smtp.UsePop3Setting = settingValue;
                    NotifyOfPropertyChange(() => this.MailSetupSmtpUsePop3Setting);
                });
            }
        }

        /// <summary>
        /// The SMTP counterpart of MailSetupPop3Credential, also assigned in the constructor.
        /// </summary>
        public ICredential MailSetupSmtpCredential { get; private set; }

        /// <summary>
        /// The reset method further down writes through this setter, so a reset is submitted and
        /// notified like any other edit.
        /// </summary>
        public int MailSetupPop3IncomingPort
        {
            get { return _emailTriggerIntegration.MailSetup.Pop3.IncomingPort; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(this.MailSetupPop3IncomingPort, value, (settingValue) =>
                {
                    _emailTriggerIntegration.MailSetup.Pop3.IncomingPort = settingValue;
                    NotifyOfPropertyChange(() => this.MailSetupPop3IncomingPort);
                });
            }
        }

        /// <summary>
        /// The SMTP reset method writes through this setter in the same way.
        /// </summary>
        public int MailSetupSmtpOutgoingPort
        {
            get { return _emailTriggerIntegration.MailSetup.Smtp.OutgoingPort; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(this.MailSetupSmtpOutgoingPort, value, (settingValue) =>
                {
                    _emailTriggerIntegration.MailSetup.Smtp.OutgoingPort = settingValue;
                    NotifyOfPropertyChange(() => this.MailSetupSmtpOutgoingPort);
                });
            }
        }

        public bool EnableSSL
        {
            get { return _emailTriggerIntegration.EnableSSL; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(this.EnableSSL, value, (settingValue) =>
                {
                    _emailTriggerIntegration.EnableSSL = settingValue;
                    NotifyOfPropertyChange(() => this.EnableSSL);
                });
            }
        }

        /// <summary>
        /// The raw millisecond value. It is separate from CheckInboxEvery, whose cached wrapper
        /// this setter does not touch.
        /// </summary>
        public int CheckInterval
        {
            get { return _emailTriggerIntegration.CheckInterval; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(this.CheckInterval, value, (settingValue) =>
                {
                    _emailTriggerIntegration.CheckInterval = settingValue;
                    NotifyOfPropertyChange(() => this.CheckInterval);
                });
            }
        }

        public string Subject
        {
            get { return _emailTriggerIntegration.Subject; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(this.Subject, value, (settingValue) =>
                {
                    _emailTriggerIntegration.Subject = settingValue;
                    NotifyOfPropertyChange(() => this.Subject);
                });
            }
        }

        /// <summary>
        /// Setting this directly raises only SubjectFilterType; UseRegularExpression is notified
        /// only by its own setter.
        /// </summary>
        public FilterType SubjectFilterType
        {
            get { return _emailTriggerIntegration.SubjectFilterType; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(this.SubjectFilterType, value, (settingValue) =>
                {
                    _emailTriggerIntegration.SubjectFilterType = settingValue;
                    NotifyOfPropertyChange(() => this.SubjectFilterType);
                });
            }
        }

        public EmailArrivalAction EmailDetectionAction 
        { 
            get { return _emailTriggerIntegration.EmailDetectionAction; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(this.EmailDetectionAction, value, (settingValue) =>
                {
                    _emailTriggerIntegration.EmailDetectionAction = settingValue;
                    NotifyOfPropertyChange(() => this.EmailDetectionAction);
                    // IsForwardAndDeleteEmailDetection is derived from this value, so it is
                    // notified along with it.
                    NotifyOfPropertyChange(() => this.IsForwardAndDeleteEmailDetection);
                });
            }

        }

        public bool IsForwardAndDeleteEmailDetection
        {
            get
            {
                // True only for ForwardAndDelete.
                return this.EmailDetectionAction == EmailArrivalAction.ForwardAndDelete;
            }
        }
        public string ForwardTo 
        { 
            get { return _emailTriggerIntegration.ForwardTo; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(this.ForwardTo, value, (settingValue) =>
                {
                    _emailTriggerIntegration.ForwardTo = settingValue;
                    NotifyOfPropertyChange(() => this.ForwardTo);
                });
            }
        }

        /// <summary>
        /// Writing the body target here does not raise SaveContentSource, even though that property
        /// is derived from BodyFile.
        /// </summary>
        public FileTarget BodyFile
        {
            get { return _emailTriggerIntegration.BodyFile; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(this.BodyFile, value, (settingValue) =>
                {
                    _emailTriggerIntegration.BodyFile = settingValue;
                    NotifyOfPropertyChange(() => this.BodyFile);
                });
            }
        }


        /// <summary>
        /// Perform an internet test to connect to the mail Systems
        /// </summary>
        public void Test()
        {
            // The factory is asked for the test view model by the type's Name string and is given
            // the integration, so the test uses the settings currently being edited; the result is
            // then shown with ShowDialog.
            var testInstance = IoC.Get<IViewModelFactory>().GetIntegrationViewModelInstance(typeof(EmailTriggerIntegration.InternetMailSetupTestViewModel).Name, _emailTriggerIntegration) as EmailTriggerIntegration.InternetMailSetupTestViewModel;
            testInstance.ShowDialog();
        }

        /// <summary>
        /// Is internet email test available
        /// </summary>
        public bool CanTest
        {
            // Caliburn.Micro treats a Can-prefixed property as the guard for the matching action,
            // and this one always returns true.
            get { return true; }
        }

        public void ResetPOP3CommunicationPortsToDefaults()
        {
            // Sets the standard POP3 port, 110.
            this.MailSetupPop3IncomingPort = 110;
        }

        public bool CanResetPOP3CommunicationPortsToDefaults
        {
            get { return true; }
        }

        public void ResetSMTPCommunicationPortsToDefaults()
        {
            // Sets the standard SMTP port, 25.
            this.MailSetupSmtpOutgoingPort = 25;
        }

        public bool CanResetSMTPCommunicationPortsToDefaults
        {
            get { return true; }
        }

        #endregion
    }
}
