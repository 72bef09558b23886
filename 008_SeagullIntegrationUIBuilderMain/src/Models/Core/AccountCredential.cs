/*
 * Wraps a user name, password and optional domain that live on another model object, reading and
 * writing them by property name through ClassUtility. The constructor copies the model's current
 * values into fields. Each setter submits the old and new value to the undo/redo operation. The
 * field assignment, the write back to the model and the change notification all run inside the
 * submitted delegate, so undo and redo repeat all three. Without a model, values are kept only in
 * the fields.
 */
using Caliburn.Micro;
using Seagull.Framework.Encryption;
using Seagull.Framework.Undo;
using Seagull.Framework.Utility;
using Seagull.IntegrationUI.Builder.Main.Models.Interfaces;
using System;

namespace Seagull.IntegrationUI.Builder.Main.Models.Core
{
    /// <summary>
    /// This is a class to handle global authenitication credentials for all Integration UI Builder Account views.
    /// </summary>
    public class AccountCredential : PropertyChangedBase, ICredential
    {
        /// <summary>
        /// Resolved from the IoC container on every access, so the container must be set up before
        /// any setter runs.
        /// </summary>
        protected UndoRedoOperation UndoRedoOperation { get { return IoC.Get<UndoRedoOperation>(); } }

        #region Member Variables

        private object _model;
        /// <summary>
        /// Property names on _model. A null domain name means the model has no domain, and the
        /// Domain setter then drops every write.
        /// </summary>
        private String _usernamePropertyName;
        private String _passwordPropertyName;
        private String _domainPropertyName;

        private string _username;
        private string _domain;
        protected EncryptedString _password;

        #endregion

        #region Presentation Model

        public string UserName
        {
            get { return _username; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(UserName, value, delegate(string settingValue)
                {
                    _username = settingValue;
                    if (_model != null)
                    {
                        ClassUtility.SetValue(_model, settingValue, _usernamePropertyName);
                    }
                    NotifyOfPropertyChange(() => UserName);
                });
            }
        }

        public string Domain
        {
            get { return _domain; }
            set
            {
                // With no domain property name, writes are ignored, so Domain keeps its
                // constructed value. That value is null for the parameterless constructor.
                if (_domainPropertyName == null)
                    return;
                
                UndoRedoOperation.SubmitAndExecute(Domain, value, delegate(string settingValue)
                {
                    _domain = settingValue;
                    if (_model != null)
                    {
                        ClassUtility.SetValue(_model, settingValue, _domainPropertyName);
                    }
                    NotifyOfPropertyChange(() => Domain);
                });
            }
        }

        public string Password
        {
            set
            {
                // Every incoming value gets a new EncryptedString, and the previous object is kept
                // as the undo value. Only PasswordLength is notified because Password has no
                // getter.
                UndoRedoOperation.SubmitAndExecute(_password, new EncryptedString() { Value = value }, delegate(EncryptedString settingValue)
                {
                    _password = settingValue;
                    if (_model != null)
                    {
                        ClassUtility.SetValue(_model, settingValue, _passwordPropertyName);
                    }
                    NotifyOfPropertyChange(() => PasswordLength);
                });
            }
        }

        public int PasswordLength
        {
            // Zero when there is no password or no secure value; otherwise the length of
            // SecureValue.
            get { return (_password != null && _password.SecureValue != null) ? _password.SecureValue.Length : 0; }
        }

        #endregion

        #region .Ctor

        public AccountCredential(object model, String usernameProperty, String passwordProperty, String domainProperty = null)
        {
            _model = model;
            _usernamePropertyName = usernameProperty;
            _passwordPropertyName = passwordProperty;
            _domainPropertyName = domainProperty;

            if (_model != null)
            {
                // Grab underlying model values.
                _username = ClassUtility.GetValue<String>(_model, _usernamePropertyName);
                _password = ClassUtility.GetValue<EncryptedString>(_model, _passwordPropertyName);

                if (_domainPropertyName != null)
                {
                    _domain = ClassUtility.GetValue<String>(_model, _domainPropertyName);
                }
            }
        }

        /// <summary>
        /// No model is attached, so setters only update fields, and Domain ignores all writes
        /// because its property name stays null.
        /// </summary>
        public AccountCredential()
        {
            _model = null;
            _domain = null;
        }

        #endregion
    }
}
