/*
 * Dialog model for naming a new encryption key. ShowDialog records the names already in use,
 * clears Key and shows the dialog; on an accepted, valid name it builds a key element from the
 * trimmed name. ValidateKey states the rules, and CanAccept follows HasErrors, announced again
 * every time Key changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Caliburn.Micro;
using Seagull.Administration.Module.Security.Properties;
using Seagull.Security;
using Seagull.Wpf.Mvvm;

namespace Seagull.Administration.Module.Security.ViewModels
{
    /// <summary>
    /// Dialog asking for the name of a new document encryption key; the name must be given and
    /// must not name a key already defined.
    /// </summary>
    public class NewEncryptionKeyViewModel : ScreenWithValidation<NewEncryptionKeyViewModel>
    {
        private readonly IWindowManager _windowManager;
        private readonly AutoNotifyProperty<string> _key;
        private List<string> _definedKeys = new List<string>();

        public NewEncryptionKeyViewModel(IWindowManager windowManager)
        {
            _windowManager = windowManager;
            _key = new AutoNotifyProperty<string>(() => Key, NotifyOfPropertyChange, false);
            DisplayName = Resources.NewEncryptionKeyViewModel_DisplayName;
        }

        public string Key
        {
            get { return _key.Value; }
            set
            {
                _key.Value = value;
                // Raised here because CanAccept is computed, and bindings would not otherwise
                // re-read it when Key changes.
                NotifyOfPropertyChange(() => CanAccept);
            }
        }

        public bool CanAccept
        {
            get { return !HasErrors; }
        }

        /// <summary>
        /// Asks for the new key; null when the dialog was cancelled.
        /// </summary>
        public EncryptionKeyElement ShowDialog(IEnumerable<EncryptionKeyViewModel> keys)
        {
            _definedKeys = keys.Select(k => k.KeyElement.EncryptionKeyName).ToList();
            // Every showing starts with an empty name, so nothing typed in an earlier showing
            // carries over.
            Key = string.Empty;
            // CanAccept is checked again after closing, so a true dialog result with an invalid
            // name still yields null.
            if (_windowManager.ShowDialog(this, null, new Dictionary<string, object> { { "ShowInTaskbar", false } }) == true && CanAccept)
            {
                // The stored name is trimmed, so "  Main " becomes "Main", and it is stamped with
                // the local time.
                return new EncryptionKeyElement { EncryptionKeyName = Key.Trim(), CreationDate = DateTime.Now };
            }

            return null;
        }

        public void Accept()
        {
            TryClose(true);
        }

        public void Cancel()
        {
            TryClose(false);
        }

        private ValidationResult ValidateKey()
        {
            if (string.IsNullOrWhiteSpace(Key))
            {
                return new ValidationResult(Resources.NewEncryptionKeyViewModel_ValidateKey_KeyRequired);
            }

            // The entry is trimmed and case is ignored, so " main" is rejected when "Main" already
            // exists.
            if (_definedKeys.Any(k => string.Equals(k, Key.Trim(), StringComparison.OrdinalIgnoreCase)))
            {
                return new ValidationResult(Resources.NewEncryptionKeyViewModel_ValidateKey_KeyAlreadyDefined);
            }

            return ValidationResult.Success;
        }
    }
}
