/*
 * Backs the editor for an email-triggered integration: nearly every public property reads from or
 * writes to the wrapped integration object, and each setter hands the old and new value to
 * UndoRedoOperation and raises a change notification for the view. The integration stores only one
 * overwrite mode and one content source, so the view model keeps a separate overwrite choice for
 * body and for attachment content and swaps the matching one in whenever the source changes. Save
 * locations are edited through two lazily created selection view models, and their targets are
 * copied into the integration only when saving is switched on. Derived properties such as the save
 * description and the forward flag are refreshed by the setters they depend on.
 */
using Caliburn.Micro;
using Ninject;
using Seagull.Framework.Encryption;
using Seagull.Framework.Undo;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Actions;
using BarTender.Services.Integrations.Integrations;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.Models.Interfaces;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations.EmailTriggerIntegration;
using Seagull.IntegrationUI.Builder.Main.Views.Integrations.EmailTriggerIntegration;
using Seagull.Repository.FileTargets;
using FileTarget = global::BarTender.Services.Integrations.FileTarget;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations
{
	public class EmailTriggerIntegrationViewModel : IntegrationViewModelBase
	{
		/// <summary>
		/// The model being edited; the setters in this class write straight into it.
		/// </summary>
		private global::BarTender.Services.Integrations.Integrations.EmailTriggerIntegration _emailTriggerIntegration;
		private IWindowManager _windowManager;
		private Dictionary<EmailArrivalAction, string> _emailArrivalActionDictionary;
		private Dictionary<MailContentSource, string> _mailContentSourceDictionary;
		private TimeInterval _checkInboxEvery;
		/// <summary>
		/// Overwrite choice remembered for body content; the integration itself holds only the
		/// value for whichever source is currently selected.
		/// </summary>
		private OverwriteFileOperation _bodyOverwriteFileOperation;
		/// <summary>
		/// Overwrite choice remembered for attachment content, swapped into the integration when
		/// the source changes to attachments.
		/// </summary>
		private OverwriteFileOperation _attachmentsOverwriteFileOperation;
		private FileStorageSiteSelectionViewModel _attachemntFileStorageSiteViewModel;
		private FileStorageSiteSelectionViewModel _bodyFileStorageSiteViewModel;
		/// <summary>
		/// Sentinel key that stands for using the encoding declared by the email itself; it is
		/// matched by reference, never by value, so it cannot collide with an ActionTextEncoding
		/// key.
		/// </summary>
		private static readonly object _emailAttachmentContentEncoding = new object();
		/// <summary>
		/// Built on first read: the sentinel entry first, then one entry per ActionTextEncoding.
		/// </summary>
		private Dictionary<object, string> _attachmentInputEncodingNameDictionary;

		[Inject]
		public EmailTriggerIntegrationViewModel(global::BarTender.Services.Integrations.Integrations.EmailTriggerIntegration integration, IWindowManager windowManager, IEventAggregator eventAggregator)
			: base(integration)
		{
			// TypeName relies on Integration from the base constructor, which has already run by
			// this point.
			_windowManager = windowManager;
			TypeName = string.Format(Resources.IntegrationTitleName, Integration.Name);
			_emailTriggerIntegration = integration;

			// Seeds the per-source overwrite cache from the stored value so switching sources
			// later restores what was loaded.
			if (ContentSource == MailContentSource.Body)
			{

				// Incremental modes are not kept for body content: the stored value is replaced by
				// the body field, which nothing has assigned yet and so holds the enum's default.
				if (_emailTriggerIntegration.OverwriteFileOperation == OverwriteFileOperation.Incremental || _emailTriggerIntegration.OverwriteFileOperation == OverwriteFileOperation.IncrementalNoIndex)
				{
					_emailTriggerIntegration.OverwriteFileOperation = _bodyOverwriteFileOperation;
				}
				else
				{
					_bodyOverwriteFileOperation = _emailTriggerIntegration.OverwriteFileOperation;
				}
			}
			else if (ContentSource == MailContentSource.Attachment)
			{
				_attachmentsOverwriteFileOperation = _emailTriggerIntegration.OverwriteFileOperation;
			}

			// The credential wrappers get the names of the UserName and Password properties, taken
			// from lambda expressions so the names follow any rename of those properties.
			MailSetupPop3Credential = new AccountCredential(
				_emailTriggerIntegration.MailSetup.Pop3,
				Utility.GetPropertyName(() => _emailTriggerIntegration.MailSetup.Pop3.UserName),
				Utility.GetPropertyName(() => _emailTriggerIntegration.MailSetup.Pop3.Password));

			MailSetupSmtpCredential = new AccountCredential(
				_emailTriggerIntegration.MailSetup.Smtp,
				Utility.GetPropertyName(() => _emailTriggerIntegration.MailSetup.Smtp.UserName),
				Utility.GetPropertyName(() => _emailTriggerIntegration.MailSetup.Smtp.Password));

			// Registers three option pages: setup, email detection and event data.
			AddOptionsPage(Resources.EmailTriggerIntegration_OptionsViewName_Setup, typeof(SetupOptionsView));
			AddOptionsPage(Resources.EmailTriggerIntegration_OptionsViewName_EmailDetection, typeof(InboxOptionsView));
			AddOptionsPage(Resources.Integration_OptionsViewName_Data, typeof(EventDataView));
		}

		/// <summary>
		/// Labels for the arrival-action choices, built once on first read; only Delete and
		/// ForwardAndDelete are offered.
		/// </summary>
		public Dictionary<EmailArrivalAction, string> EmailArrivalActionDictionary
		{
			get
			{
				if (_emailArrivalActionDictionary == null)
				{
					_emailArrivalActionDictionary = new Dictionary<EmailArrivalAction, string>();
					_emailArrivalActionDictionary.Add(EmailArrivalAction.Delete, Resources.EmailTriggerIntegration_Delete);
					_emailArrivalActionDictionary.Add(EmailArrivalAction.ForwardAndDelete, Resources.EmailTriggerIntegration_ForwardAndDelete);
				}
				return _emailArrivalActionDictionary;
			}
		}

		/// <summary>
		/// Labels for the content-source choices, built once on first read: body or attachments.
		/// </summary>
		public Dictionary<MailContentSource, string> MailContentSourceDictionary
		{
			get
			{
				if (_mailContentSourceDictionary == null)
				{
					_mailContentSourceDictionary = new Dictionary<MailContentSource, string>();
					_mailContentSourceDictionary.Add(MailContentSource.Body, Resources.EmailTriggerIntegration_EmailBody);
					_mailContentSourceDictionary.Add(MailContentSource.Attachment, Resources.EmailTriggerIntegration_Attachments);
				}
				return _mailContentSourceDictionary;
			}
		}

		/// <summary>
		/// Wraps CheckInterval (milliseconds) as a TimeInterval, created on first read from the
		/// stored value.
		/// </summary>
		public TimeInterval CheckInboxEvery
		{
			get
			{
				if (_checkInboxEvery == null)
				{
					_checkInboxEvery = new TimeInterval(_emailTriggerIntegration.CheckInterval);
				}
				return _checkInboxEvery;
			}
			set
			{
				UndoRedoOperation.SubmitAndExecute(_checkInboxEvery, value, settingValue =>
				{
					_checkInboxEvery = settingValue;
					// The interval is stored back as whole milliseconds; the cast to int drops any
					// fractional part.
					_emailTriggerIntegration.CheckInterval = (int)settingValue.TimeIntervalMilliseconds;
					NotifyOfPropertyChange(() => CheckInboxEvery);
				});
			}
		}

		/// <summary>
		/// Checkbox view of SubjectFilterType: true only for RegularExpression, and clearing it
		/// selects PlainText.
		/// </summary>
		public bool UseRegularExpression
		{
			get
			{
				return SubjectFilterType == FilterType.RegularExpression ? true : false;
			}
			set
			{
				UndoRedoOperation.SubmitAndExecute(SubjectFilterType, value ? FilterType.RegularExpression : FilterType.PlainText, settingValue =>
				{
					SubjectFilterType = settingValue;
					NotifyOfPropertyChange(() => UseRegularExpression);
				});
			}
		}

		/// <summary>
		/// Shows the timeout in seconds while MailSetup.Timeout is stored in milliseconds; integer
		/// division truncates, so 2500 ms shows as 2.
		/// </summary>
		public int MailSetupTimeoutSeconds
		{
			get
			{
				return _emailTriggerIntegration.MailSetup.Timeout / 1000;
			}
			set
			{
				// Both sides are converted to milliseconds before the change is recorded, so undo
				// restores a millisecond value; entering 30 stores 30000.
				UndoRedoOperation.SubmitAndExecute(MailSetupTimeoutSeconds * 1000, value * 1000, settingValue =>
				{
					_emailTriggerIntegration.MailSetup.Timeout = settingValue;
					NotifyOfPropertyChange(() => MailSetupTimeoutSeconds);
				});
			}
		}

		/// <summary>
		/// Label for the save checkbox, chosen by the current content source; the ContentSource
		/// setter raises its change notification.
		/// </summary>
		public string SaveContentSourceDescription
		{
			get
			{
				if (ContentSource == MailContentSource.Attachment)
				{
					return Resources.EmailTriggerIntegration_InboxOption_SaveAttachments;
				}
				return Resources.EmailTriggerIntegration_InboxOption_SaveBody;
			}
		}

		/// <summary>
		/// True when the current source already has a save location with a non-blank path: the
		/// attachment folder for attachments, otherwise the body file.
		/// </summary>
		public bool SaveContentSource
		{
			get
			{
				if (ContentSource == MailContentSource.Attachment)
				{
					return !FolderTarget.IsPathNullOrWhiteSpace(_emailTriggerIntegration.AttachmentFolder);
				}
				return !FileTarget.IsPathNullOrWhiteSpace(_emailTriggerIntegration.BodyFile);
			}
			set
			{
				UndoRedoOperation.SubmitAndExecute(SaveContentSource, value, settingValue =>
				{
					if (ContentSource == MailContentSource.Attachment)
					{
						if (settingValue)
						{
							// A location that is already set is kept, so ticking an already ticked
							// box changes nothing.
							if (FolderTarget.IsPathNullOrWhiteSpace(_emailTriggerIntegration.AttachmentFolder))
							{
								// A blank path in the selection view model is filled with the
								// default root for its file system before the target is handed
								// over.
								if (string.IsNullOrWhiteSpace(AttachemntFileStorageSiteSelectionViewModel.Path))
								{
									AttachemntFileStorageSiteSelectionViewModel.Path = GetDefaultPath(AttachemntFileStorageSiteSelectionViewModel.FolderTarget.FileSystem);
								}
								_emailTriggerIntegration.AttachmentFolder = AttachemntFileStorageSiteSelectionViewModel.FolderTarget;
							}
						}
						else
						{
							// Unticking clears the location, which is how the getter later reports
							// false.
							_emailTriggerIntegration.AttachmentFolder = null;
						}
					}
					else
					{
						if (settingValue)
						{
							if (FileTarget.IsPathNullOrWhiteSpace(_emailTriggerIntegration.BodyFile))
							{
								// The body branch checks the path on the selection's file target,
								// the same object it then assigns to BodyFile.
								if (string.IsNullOrWhiteSpace(BodyFileStorageSiteSelectionViewModel.FileDataSystem.File.Path))
								{
									BodyFileStorageSiteSelectionViewModel.Path = GetDefaultPath(BodyFileStorageSiteSelectionViewModel.FileDataSystem.File.FileSystem);
								}
								_emailTriggerIntegration.BodyFile = BodyFileStorageSiteSelectionViewModel.FileDataSystem.File;
							}
						}
						else
						{
							_emailTriggerIntegration.BodyFile = null;
						}
					}
					NotifyOfPropertyChange(() => SaveContentSource);
				}, false);
			}
		}

		/// <summary>
		/// Overwrite mode used while body content is selected; setting it also writes the shared
		/// integration value.
		/// </summary>
		public OverwriteFileOperation BodyOverwriteFileOperation
		{
			get
			{
				return _bodyOverwriteFileOperation;
			}
			set
			{
				UndoRedoOperation.SubmitAndExecute(BodyOverwriteFileOperation, value, settingValue =>
				{
					_bodyOverwriteFileOperation = settingValue;

					_emailTriggerIntegration.OverwriteFileOperation = settingValue;

					NotifyOfPropertyChange(() => BodyOverwriteFileOperation);
				});
			}
		}

		/// <summary>
		/// Overwrite mode used while attachments are selected; like the body variant it overwrites
		/// the single value stored on the integration.
		/// </summary>
		public OverwriteFileOperation AttachmentsOverwriteFileOperation
		{
			get
			{
				return _attachmentsOverwriteFileOperation;
			}
			set
			{
				UndoRedoOperation.SubmitAndExecute(AttachmentsOverwriteFileOperation, value, settingValue =>
				{
					_attachmentsOverwriteFileOperation = settingValue;

					_emailTriggerIntegration.OverwriteFileOperation = settingValue;

					NotifyOfPropertyChange(() => AttachmentsOverwriteFileOperation);
				});
			}
		}

		/// <summary>
		/// Switching sources changes which overwrite mode and which save location apply.
		/// </summary>
		public MailContentSource ContentSource
		{
			get
			{
				return _emailTriggerIntegration.ContentSource;
			}
			set
			{
				UndoRedoOperation.SubmitAndExecute(ContentSource, value, settingValue =>
				{
					_emailTriggerIntegration.ContentSource = settingValue;

					// Restores the cached overwrite mode for the new source, so a choice made for
					// body content survives a trip to attachments and back.
					if (settingValue == MailContentSource.Body)
					{
						_emailTriggerIntegration.OverwriteFileOperation = _bodyOverwriteFileOperation;
					}
					else if (settingValue == MailContentSource.Attachment)
					{
						_emailTriggerIntegration.OverwriteFileOperation = _attachmentsOverwriteFileOperation;
					}
					NotifyOfPropertyChange(() => ContentSource);
					NotifyOfPropertyChange(() => SaveContentSourceDescription);
					// Assigning the property to itself re-evaluates it for the new source and
					// raises its notification so the checkbox reflects the new source's location.
					SaveContentSource = SaveContentSource;
				});
			}
		}

		/// <summary>
		/// Built on first read from the stored attachment folder, or from a new folder at the
		/// default path when none is set.
		/// </summary>
		public FileStorageSiteSelectionViewModel AttachemntFileStorageSiteSelectionViewModel
		{
			get
			{
				if (_attachemntFileStorageSiteViewModel == null)
				{
					_attachemntFileStorageSiteViewModel = CreateNewFileStorageSiteSelectionViewModel(_emailTriggerIntegration.AttachmentFolder);
					// Both selection view models share one handler, which reacts only to encoding
					// changes on file targets.
					_attachemntFileStorageSiteViewModel.PropertyChanged += new PropertyChangedEventHandler(FileStorageSiteSelectionViewModel_PropertyChanged);
				}

				return _attachemntFileStorageSiteViewModel;
			}
		}

		public FileStorageSiteSelectionViewModel BodyFileStorageSiteSelectionViewModel
		{
			get
			{
				if (_bodyFileStorageSiteViewModel == null)
				{
					// The body selection is created without the binary encoding option.
					_bodyFileStorageSiteViewModel = CreateNewFileStorageSiteSelectionViewModel(_emailTriggerIntegration.BodyFile, false);
					_bodyFileStorageSiteViewModel.PropertyChanged += new PropertyChangedEventHandler(FileStorageSiteSelectionViewModel_PropertyChanged);
				}

				return _bodyFileStorageSiteViewModel;
			}
		}

		/// <summary>
		/// Copies a newly selected file encoding into BodyFileEncoding; changes to any other
		/// property, and senders that are not file targets, are ignored.
		/// </summary>
		private void FileStorageSiteSelectionViewModel_PropertyChanged(object sender, PropertyChangedEventArgs eventArgs)
		{
			FileStorageSiteSelectionViewModel fileStorageSiteSelection = sender as FileStorageSiteSelectionViewModel;

			// Ignores events whose sender is not a FileStorageSiteSelectionViewModel.
			if (fileStorageSiteSelection == default(FileStorageSiteSelectionViewModel)) { return; }

			if (eventArgs.PropertyName == Utility.GetPropertyName(() => fileStorageSiteSelection.SelectedFileEncoding)
				&& fileStorageSiteSelection.IsFileTarget)
			{
				_emailTriggerIntegration.BodyFileEncoding = fileStorageSiteSelection.FileDataSystem.Encoding;
			}
		}

		/// <summary>
		/// Builds the body-file selection: the encoding always comes from the integration, and the
		/// file is either the given target or a new one at the default path when the source has no
		/// usable path.
		/// </summary>
		private FileStorageSiteSelectionViewModel CreateNewFileStorageSiteSelectionViewModel(FileTarget source, bool includingBinaryEncoding)
		{
			FileDataSystem fileDataSystem = new FileDataSystem();
			fileDataSystem.Encoding = _emailTriggerIntegration.BodyFileEncoding;

			if (FileTarget.IsPathNullOrWhiteSpace(source))
			{
				fileDataSystem.File.Path = GetDefaultPath(fileDataSystem.File.FileSystem);
			}
			else
			{
				fileDataSystem.File = source;
			}

			// Configured for saving, with the body file name label.
			return new FileStorageSiteSelectionViewModel(fileDataSystem, includingBinaryEncoding) { DoBrowseForSaving = true, FileNameLabel = Resources.EmailTriggerIntegration_BodyFileName };
		}

		/// <summary>
		/// Folder variant for attachments: a blank or missing source gets a fresh FolderTarget at
		/// the default path, otherwise the given folder is used as is.
		/// </summary>
		private FileStorageSiteSelectionViewModel CreateNewFileStorageSiteSelectionViewModel(FolderTarget source)
		{
			if (FolderTarget.IsPathNullOrWhiteSpace(source))
			{
				FolderTarget folderTarget = new FolderTarget();
				folderTarget.Path = GetDefaultPath(folderTarget.FileSystem);
				return new FileStorageSiteSelectionViewModel(folderTarget);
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
				return "C:\\";
			}
			if (fileSystem is LibrarianFileSystem)
			{
				return "lib://";
			}
			return "C:\\";
		}

		/// <summary>
		/// Fixed encoding for attachments, used only while UseEmailContentEncoding is false.
		/// </summary>
		private ActionTextEncoding AttachmentInputEncoding
		{
			get
			{
				return _emailTriggerIntegration.AttachmentInputEncoding;
			}
			set
			{
				UndoRedoOperation.SubmitAndExecute(AttachmentInputEncoding, value, settingValue =>
				{
					_emailTriggerIntegration.AttachmentInputEncoding = settingValue;
					NotifyOfPropertyChange(() => AttachmentInputEncoding);
				});
			}
		}

		public Dictionary<object, string> AttachmentInputEncodingNameDictionary
		{
			get
			{
				if (_attachmentInputEncodingNameDictionary == null)
				{
					_attachmentInputEncodingNameDictionary = new Dictionary<object, string>();
					_attachmentInputEncodingNameDictionary.Add(_emailAttachmentContentEncoding, Resources.EmailTriggerIntegration_UseEmailAttachmentContentEncoding);

					// GetEncodingList is called with true; each returned encoding becomes a key
					// beside the sentinel.
					foreach (KeyValuePair<ActionTextEncoding, string> keyValuePair in ActionTextEncodingHelper.GetEncodingList(true))
					{
						_attachmentInputEncodingNameDictionary.Add(keyValuePair.Key, keyValuePair.Value);
					}
				}

				return _attachmentInputEncodingNameDictionary;
			}
		}

		/// <summary>
		/// Combo box selection over AttachmentInputEncodingNameDictionary, combining
		/// UseEmailContentEncoding and AttachmentInputEncoding into one entry.
		/// </summary>
		public KeyValuePair<object, string> SelectedAttachmentInputEncoding
		{
			get
			{
				try
				{
					// Picks the sentinel when the email's own encoding is in use, otherwise the
					// entry whose key equals the stored encoding; Single throws when no entry
					// matches.
					return AttachmentInputEncodingNameDictionary.Single(p => UseEmailContentEncoding ?
					   ReferenceEquals(p.Key, _emailAttachmentContentEncoding) : p.Key is ActionTextEncoding && (ActionTextEncoding)p.Key == AttachmentInputEncoding);
				}
				catch
				{
					// When no entry matches, the selection falls back to the None encoding entry.
					return AttachmentInputEncodingNameDictionary.Single(p => p.Key is ActionTextEncoding && (ActionTextEncoding)p.Key == ActionTextEncoding.None);
				}
			}
			set
			{
				UndoRedoOperation.SubmitAndExecute(SelectedAttachmentInputEncoding, value, settingValue =>
				{
					// Selecting the sentinel turns on the email's own encoding and leaves the
					// stored fixed encoding untouched, so it comes back if a fixed encoding is
					// chosen again.
					UseEmailContentEncoding = ReferenceEquals(settingValue.Key, _emailAttachmentContentEncoding);

					if (!UseEmailContentEncoding)
					{
						// The cast is reached only when the key is not the sentinel, so it is an
						// ActionTextEncoding from the dictionary.
						AttachmentInputEncoding = (ActionTextEncoding)settingValue.Key;
					}

					NotifyOfPropertyChange(() => SelectedAttachmentInputEncoding);
				});
			}
		}

		/// <summary>
		/// Flag on the integration saying whether the email's declared encoding overrides the fixed
		/// one; written only through SelectedAttachmentInputEncoding.
		/// </summary>
		private bool UseEmailContentEncoding
		{
			get
			{
				return _emailTriggerIntegration.UseEmailContentEncoding;
			}
			set
			{
				UndoRedoOperation.SubmitAndExecute(UseEmailContentEncoding, value, settingValue =>
				{
					_emailTriggerIntegration.UseEmailContentEncoding = settingValue;
					NotifyOfPropertyChange(() => UseEmailContentEncoding);
				});
			}
		}

		public string MailSetupPop3EmailAddress
		{
			get
			{
				return _emailTriggerIntegration.MailSetup.Pop3.EmailAddress;
			}
			set
			{
				UndoRedoOperation.SubmitAndExecute(MailSetupPop3EmailAddress, value, settingValue =>
				{
					_emailTriggerIntegration.MailSetup.Pop3.EmailAddress = settingValue;
					NotifyOfPropertyChange(() => MailSetupPop3EmailAddress);
				});
			}
		}

		public string MailSetupPop3MailServer
		{
			get
			{
				return _emailTriggerIntegration.MailSetup.Pop3.MailServer;
			}
			set
			{
				UndoRedoOperation.SubmitAndExecute(MailSetupPop3MailServer, value, settingValue =>
				{
					_emailTriggerIntegration.MailSetup.Pop3.MailServer = settingValue;
					NotifyOfPropertyChange(() => MailSetupPop3MailServer);
				});
			}
		}

		/// <summary>
		/// Set once in the constructor; reads and writes the POP3 user name and password through
		/// the property names passed there.
		/// </summary>
		public ICredential MailSetupPop3Credential { get; private set; }

		public string MailSetupSmtpMailServer
		{
			get
			{
				return _emailTriggerIntegration.MailSetup.Smtp.MailServer;
			}
			set
			{
				UndoRedoOperation.SubmitAndExecute(MailSetupSmtpMailServer, value, settingValue =>
				{
					_emailTriggerIntegration.MailSetup.Smtp.MailServer = settingValue;
					NotifyOfPropertyChange(() => MailSetupSmtpMailServer);
				});
			}
		}

		public string MailSetupSmtpEmailAddressFrom
		{
			get
			{
				return _emailTriggerIntegration.MailSetup.Smtp.EmailAddressFrom;
			}
			set
			{
				UndoRedoOperation.SubmitAndExecute(MailSetupSmtpEmailAddressFrom, value, settingValue =>
				{
					_emailTriggerIntegration.MailSetup.Smtp.EmailAddressFrom = settingValue;
					NotifyOfPropertyChange(() => MailSetupSmtpEmailAddressFrom);
				});
			}
		}

		public bool MailSetupSmtpRequireAuthentication
		{
			get
			{
				return _emailTriggerIntegration.MailSetup.Smtp.RequireAuthentication;
			}
			set
			{
				UndoRedoOperation.SubmitAndExecute(MailSetupSmtpRequireAuthentication, value, settingValue =>
				{
					_emailTriggerIntegration.MailSetup.Smtp.RequireAuthentication = settingValue;
					NotifyOfPropertyChange(() => MailSetupSmtpRequireAuthentication);
				});
			}
		}

		/// <summary>
		/// When set, the SMTP side is flagged to reuse the POP3 settings instead of its own.
		/// </summary>
		public bool MailSetupSmtpUsePop3Setting
		{
			get
			{
				return _emailTriggerIntegration.MailSetup.Smtp.UsePop3Setting;
			}
			set
			{
				UndoRedoOperation.SubmitAndExecute(MailSetupSmtpUsePop3Setting, value, settingValue =>
				{
					_emailTriggerIntegration.MailSetup.Smtp.UsePop3Setting = settingValue;
					NotifyOfPropertyChange(() => MailSetupSmtpUsePop3Setting);
				});
			}
		}


		/// <summary>
		/// Set once in the constructor; works on the SMTP user name and password in the same way as
		/// the POP3 credential.
		/// </summary>
		public ICredential MailSetupSmtpCredential { get; private set; }

		public int MailSetupPop3IncomingPort
		{
			get
			{
				return _emailTriggerIntegration.MailSetup.Pop3.IncomingPort;
			}
			set
			{
				UndoRedoOperation.SubmitAndExecute(MailSetupPop3IncomingPort, value, settingValue =>
				{
					_emailTriggerIntegration.MailSetup.Pop3.IncomingPort = settingValue;
					NotifyOfPropertyChange(() => MailSetupPop3IncomingPort);
				});
			}
		}

		public int MailSetupSmtpOutgoingPort
		{
			get
			{
				return _emailTriggerIntegration.MailSetup.Smtp.OutgoingPort;
			}
			set
			{
				UndoRedoOperation.SubmitAndExecute(MailSetupSmtpOutgoingPort, value, settingValue =>
				{
					_emailTriggerIntegration.MailSetup.Smtp.OutgoingPort = settingValue;
					NotifyOfPropertyChange(() => MailSetupSmtpOutgoingPort);
				});
			}
		}

		public bool EnablePop3SSL
		{
			get
			{
				return _emailTriggerIntegration.MailSetup.Pop3.EnableSSL;
			}
			set
			{
				UndoRedoOperation.SubmitAndExecute(EnablePop3SSL, value, settingValue =>
				{
					_emailTriggerIntegration.MailSetup.Pop3.EnableSSL = settingValue;
					NotifyOfPropertyChange(() => EnablePop3SSL);
				});
			}
		}

		public bool EnableSmtpSSL
		{
			get
			{
				return _emailTriggerIntegration.MailSetup.Smtp.EnableSSL;
			}
			set
			{
				UndoRedoOperation.SubmitAndExecute(EnableSmtpSSL, value, settingValue =>
				{
					_emailTriggerIntegration.MailSetup.Smtp.EnableSSL = settingValue;
					NotifyOfPropertyChange(() => EnableSmtpSSL);
				});
			}
		}

		/// <summary>
		/// Raw interval in milliseconds; it writes the same integration value as CheckInboxEvery.
		/// </summary>
		public int CheckInterval
		{
			get
			{
				return _emailTriggerIntegration.CheckInterval;
			}
			set
			{
				UndoRedoOperation.SubmitAndExecute(CheckInterval, value, settingValue =>
				{
					_emailTriggerIntegration.CheckInterval = settingValue;
					NotifyOfPropertyChange(() => CheckInterval);
				});
			}
		}

		/// <summary>
		/// Subject text that incoming mail is matched against, read as plain text or as a regular
		/// expression depending on SubjectFilterType.
		/// </summary>
		public string Subject
		{
			get
			{
				return _emailTriggerIntegration.Subject;
			}
			set
			{
				UndoRedoOperation.SubmitAndExecute(Subject, value, settingValue =>
				{
					_emailTriggerIntegration.Subject = settingValue;
					NotifyOfPropertyChange(() => Subject);
				});
			}
		}

		public FilterType SubjectFilterType
		{
			get
			{
				return _emailTriggerIntegration.SubjectFilterType;
			}
			set
			{
				UndoRedoOperation.SubmitAndExecute(SubjectFilterType, value, settingValue =>
				{
					_emailTriggerIntegration.SubjectFilterType = settingValue;
					NotifyOfPropertyChange(() => SubjectFilterType);
				});
			}
		}

		public EmailArrivalAction EmailDetectionAction
		{
			get
			{
				return _emailTriggerIntegration.EmailDetectionAction;
			}
			set
			{
				UndoRedoOperation.SubmitAndExecute(EmailDetectionAction, value, settingValue =>
				{
					_emailTriggerIntegration.EmailDetectionAction = settingValue;
					NotifyOfPropertyChange(() => EmailDetectionAction);
					// The forward flag is derived from this value, so its notification is raised
					// here too.
					NotifyOfPropertyChange(() => IsForwardAndDeleteEmailDetection);
				});
			}
		}

		/// <summary>
		/// True only for ForwardAndDelete, which is when the forward address applies.
		/// </summary>
		public bool IsForwardAndDeleteEmailDetection
		{
			get
			{
				return EmailDetectionAction == EmailArrivalAction.ForwardAndDelete ? true : false;
			}
		}

		/// <summary>
		/// Forward address, meaningful when IsForwardAndDeleteEmailDetection is true.
		/// </summary>
		public string ForwardTo
		{
			get
			{
				return _emailTriggerIntegration.ForwardTo;
			}
			set
			{
				UndoRedoOperation.SubmitAndExecute(ForwardTo, value, settingValue =>
				{
					_emailTriggerIntegration.ForwardTo = settingValue;
					NotifyOfPropertyChange(() => ForwardTo);
				});

			}
		}

		/// <summary>
		/// Direct access to the stored body file; unlike SaveContentSource it does not consult the
		/// selection view model.
		/// </summary>
		public FileTarget BodyFile
		{
			get
			{
				return _emailTriggerIntegration.BodyFile;
			}
			set
			{
				UndoRedoOperation.SubmitAndExecute(BodyFile, value, settingValue =>
				{
					_emailTriggerIntegration.BodyFile = settingValue;
					NotifyOfPropertyChange(() => BodyFile);
				});
			}
		}

		/// <summary>
		/// Asks the view model factory for the mail setup test view model by its type name, passes
		/// it this integration, and shows it as a dialog.
		/// </summary>
		public void Test()
		{
			InternetMailSetupTestViewModel testInternetMailSetupViewModel = IoC.Get<IViewModelFactory>().GetIntegrationViewModelInstance(typeof(InternetMailSetupTestViewModel).Name, _emailTriggerIntegration) as InternetMailSetupTestViewModel;
			testInternetMailSetupViewModel.ShowDialog();
		}

		public bool CanTest
		{
			get { return true; }
		}

		/// <summary>
		/// Resets the POP3 port to 110, the standard POP3 port; the change goes through the
		/// undoable setter.
		/// </summary>
		public void ResetPOP3CommunicationPortsToDefaults()
		{
			MailSetupPop3IncomingPort = 110;
		}

		public bool CanResetPOP3CommunicationPortsToDefaults
		{
			get { return true; }
		}

		/// <summary>
		/// Resets the SMTP port to 25, the standard SMTP port, likewise undoable.
		/// </summary>
		public void ResetSMTPCommunicationPortsToDefaults()
		{
			MailSetupSmtpOutgoingPort = 25;
		}

		public bool CanResetSMTPCommunicationPortsToDefaults
		{
			get { return true; }
		}
	}
}
