/*
 * Backs a modal dialog that asks for a file name for a remote backup or restore. Its properties
 * live in change-notifying wrappers created in the constructor. Setting Operation also refreshes
 * the computed Message. ValidateFileName checks that a name is present and then checks path
 * syntax, updating CanAccept as a side effect. ShowDialog opens the window, and Accept or Cancel
 * close it with true or false.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using System.Windows;
using Caliburn.Micro;
using Seagull.Administration.Common;
using Seagull.Administration.Module.SystemDb.Properties;
using Seagull.IO;
using Seagull.Wpf.Mvvm;
using Seagull.Wpf.Mvvm.Exceptions;

namespace Seagull.Administration.Module.SystemDb.ViewModels
{
	public class RemoteFilenameDialogViewModel : ScreenWithValidation<RemoteFilenameDialogViewModel>
	{
		private readonly FileAndPathValidator _fileAndPathValidator;
		private readonly IWindowManager _windowManager;

		private readonly AutoNotifyProperty<bool> _canAccept;

		public RemoteFilenameDialogViewModel(IWindowManager windowManager, FileAndPathValidator fileAndPathValidator)
		{
			_windowManager = windowManager;
			_fileAndPathValidator = fileAndPathValidator;
			// The wrappers must exist before any property is read or set, since every accessor
			// dereferences them.
			_canAccept = new AutoNotifyProperty<bool>(() => CanAccept, NotifyOfPropertyChange, false);
			_fileName = new AutoNotifyProperty<string>(() => FileName, NotifyOfPropertyChange, false);
			_operation = new AutoNotifyProperty<RemoteOperation>(() => Operation, NotifyOfPropertyChange, false);
			DisplayName = Resources.RemoteFilenameDialogViewModel_DisplayName;
		}

		private readonly AutoNotifyProperty<string> _fileName;
		public string FileName
		{
			get { return _fileName.Value; }
			set { _fileName.Value = value; }
		}

		public bool CanAccept
		{
			get { return _canAccept.Value; }
			private set { _canAccept.Value = value; }
		}

		private readonly AutoNotifyProperty<RemoteOperation> _operation;
		public RemoteOperation Operation
		{
			get { return _operation.Value; }
			set
			{
				_operation.Value = value;
				// Message has no backing field, so its change notice must be raised by hand
				// whenever Operation changes.
				NotifyOfPropertyChange(() => Message);
			}
		}

		public string Message
		{
			get
			{
				// Any operation other than Store is worded as a restore.
				string messageOperation = (Operation == RemoteOperation.Store) ? Resources.RemoteFilenameDialog_Backup : Resources.RemoteFilenameDialog_Restore;
				return string.Format(Resources.RemoteFilenameDialog_Message, messageOperation);
			}
		}

		private ValidationResult ValidateFileName()
		{
			var fileName = FileName;
			// RequiredAttribute rejects null, empty and, by default, whitespace-only text, so the
			// path validator only sees non-blank names.
			var fileNameRequired = new RequiredAttribute() {ErrorMessage = Resources.FileNameIsRequired};
			if (!fileNameRequired.IsValid(fileName))
			{
				CanAccept = false;
				return new ValidationResult(fileNameRequired.ErrorMessage);
			}
			if (!_fileAndPathValidator.ValidateFilePathAndName(fileName))
			{
				CanAccept = false;
				return new ValidationResult(Resources.InvalidPathOrFileName);
			}
			// CanAccept always reflects the latest validation outcome, and a failure at either
			// check clears it.
			CanAccept = true;
			return ValidationResult.Success;
		}

		/// <summary>
		/// Closes the view and notify the consumer that the dialog was 'accepted' 
		/// i.e. We would expect the consumer to perform an action with the given filename
		/// </summary>
		public void Accept()
		{
			TryClose(true);
		}

		/// <summary>
		/// Closes the view and notify the consumer that the dialog was rejected 
		/// i.e. We would not expect the filename given to be used in any consumer operation
		/// </summary>
		public void Cancel()
		{
			TryClose(false);
		}

		[Localizable(false)]
		public bool? ShowDialog()
		{
			// The dictionary sets properties on the created window. FindResource throws if the
			// style key is absent from application resources. The result is the dialog result set
			// by Accept or Cancel, or null if the window closes another way.
			return _windowManager.ShowDialog(this, null, new Dictionary<string, object>
			{
				{"ShowInTaskbar", false},
				{"WindowStyle", WindowStyle.ToolWindow},
				{"SizeToContent", SizeToContent.WidthAndHeight},
				{"Style", Application.Current.FindResource("NoVerticalResizeDialogWindowStyle")},
			});
		}
	}
}
