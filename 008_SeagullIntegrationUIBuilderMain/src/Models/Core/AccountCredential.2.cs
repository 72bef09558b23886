/*
 * Holds a user name, password and optional domain for editing, optionally mirrored onto properties
 * of another object that are named by string. Each public setter goes through the undo/redo
 * service fetched from IoC, passing the old value, the new value and a private Update method. That
 * method stores the field, writes the value back to the model when one exists and raises change
 * notification. The password is kept as an EncryptedString, and only its length is readable.
 */
using System.Linq.Expressions;
using Caliburn.Micro;
using Seagull.Framework.Encryption;
using Seagull.Framework.Extensions;
using Seagull.Framework.Undo;
using Seagull.Framework.Utility;
using Seagull.IntegrationUI.Builder.Main.Models.Interfaces;

namespace Seagull.IntegrationUI.Builder.Main.Models.Core
{
    public class AccountCredential : PropertyChangedBase, ICredential
    {
        public AccountCredential()
        {
            _model = null;
            _domain = null;
        }

        /// <summary>
        /// Initial values are read from the model only when it is non-null. Without a domain
        /// property name the domain stays null and later Domain assignments are dropped.
        /// </summary>
        public AccountCredential(object model, string usernameProperty, string passwordProperty, string domainProperty = null)
        {
            _model = model;
            _usernamePropertyName = usernameProperty;
            _passwordPropertyName = passwordProperty;
            _domainPropertyName = domainProperty;

            if(_model != null)
            {
                _username = ClassUtility.GetValue<string>(_model, _usernamePropertyName);
                _password = ClassUtility.GetValue<EncryptedString>(_model, _passwordPropertyName);
                if(_domainPropertyName != null)
                {
                    _domain = ClassUtility.GetValue<string>(_model, _domainPropertyName);
                }
            }
        }

        protected UndoRedoOperation UndoRedoOperation
        {
            // Resolved on every access, so the service must be registered in the IoC container
            // before any setter runs.
            get { return IoC.Get<UndoRedoOperation>(); }
        }

        public string UserName
        {
            get { return _username; }
            set { UndoRedoOperation.SubmitAndExecute(UserName, value, v => UpdateUserName(v), updateCurrentValues: true); }
        }

        public string Domain
        {
            get { return _domain; }
            set
            {
                // Without a domain property name, as after the parameterless constructor, the
                // assignment is ignored and nothing is submitted to the undo service.
                if (_domainPropertyName != null)
                {
                    UndoRedoOperation.SubmitAndExecute(Domain, value, v => UpdateDomainValue(v), updateCurrentValues: true);
                }
            }
        }

        public string Password
        {
            set 
            {
                // Plain text is wrapped in a new EncryptedString. The previous value passed along
                // is the stored EncryptedString object, not text.
                UndoRedoOperation.SubmitAndExecute(_password, new EncryptedString { Value = value }, v => UpdatePassword(v), updateCurrentValues: true);
            }
        }

        public int PasswordLength 
        { 
            get 
            {
                // Yields 0 when no password was ever set or its secure value is null; otherwise
                // SecureValue.Length.
                if (_password != null && _password.SecureValue != null)
                {
                    return _password.SecureValue.Length;
                }
                return 0;
            } 
        }

        private void UpdateUserName(string settingValue)
        {
            _username = settingValue;
            if (_model != null)
            {
                ClassUtility.SetValue<string>(_model, settingValue, _usernamePropertyName);
            }
            NotifyOfPropertyChange(() => UserName);
        }

        private void UpdateDomainValue(string settingValue)
        {
            _domain = settingValue;
            if (_model != null)
            {
                ClassUtility.SetValue<string>(_model, settingValue, _domainPropertyName);
            }
            NotifyOfPropertyChange(() => Domain);
        }

        private void UpdatePassword(EncryptedString settingValue)
        {
            _password = settingValue;
            if (_model != null)
            {
                ClassUtility.SetValue<EncryptedString>(_model, settingValue, _passwordPropertyName);
            }
            // Password has no getter, so the length is what the view is told to refresh.
            NotifyOfPropertyChange(() => PasswordLength);
        }

        private object _model;
        private string  _usernamePropertyName;
        private string _passwordPropertyName;
        private string _domainPropertyName;
        private string _username;
        private string _domain;
        protected EncryptedString _password;
    }
}
