using System;
using System.Linq;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using Caliburn.Micro;
using Seagull.IO;
using Seagull.Wpf.Mvvm.Services;
using Seagull.Librarian.Core;
using BarTender.Services.Integrations;
using Seagull.Framework.Extensions;
using Seagull.Framework.Core;
using Seagull.IntegrationUI.Builder.Main.Models;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.Wpf;
using Seagull.Framework.Undo;
using Seagull.Framework;
using Seagull.Framework.Encryption;
using Seagull.IntegrationUI.Builder.Main.Models.Interfaces;
using BackendHelper = Seagull.IntegrationUI.Builder.Main.Utilities.BackendHelper;
using Resources = Seagull.IntegrationUI.Builder.Main.Properties.Resources;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels
{
    /// <summary>
    /// A view model that edits general options for an integration action.
    /// </summary>
    public class IntegrationActionGeneralOptionsViewModelBase : Screen, IHelpIndexProvider
    {
        private IntegrationAction _integrationAction;
        private bool _enableCredential;

        /// <summary>
        /// Initializes a new instance of <see cref="Seagull.IntegrationUI.Builder.Main.ViewModels.IntegrationActionGeneralOptionsViewModelBase" />
        /// </summary>
        /// <param name="integrationAction">The <see cref="Seagull.Integrations.IntegrationAction"/> to edit.</param>
        public IntegrationActionGeneralOptionsViewModelBase(IntegrationAction integrationAction)
        {
            _integrationAction = integrationAction;
            _enableCredential = true;

            // Creating an empty credentials object here means the wrapper and the IsValid call
            // below never see a null.
            if (_integrationAction.Credentials == null)
            {
                _integrationAction.Credentials = new ActionCredentials();
            }
            ActionCredential = new IntegrationActionCredential(_integrationAction.Credentials, UndoRedoOperation);
            // The field is assigned directly rather than through CanUseCredentials, so building
            // the view model records no undo step.
            _canUseCredentials = integrationAction.Credentials.IsValid();
        }

        /// <summary>
        /// Gets or sets the name of the <see cref="Seagull.Integrations.IntegrationAction"/>.
        /// </summary>
        public string IntegrationActionName
        {
            get
            {
                // An empty or whitespace name shows a placeholder title instead. Action groups get
                // one resource string and every other action gets another.
                return string.IsNullOrWhiteSpace(_integrationAction.Name) ?
                    _integrationAction is ActionGroup ? Resources.EditPage_OptionsPageName_Actions
                        :
                        Resources.IntegrationAction_Options_Title_Action
                    : _integrationAction.Name;
            }
            set
            {
                if (string.IsNullOrWhiteSpace(value))
                {
                    IoC.Get<INotification>().Notify(Resources.IntegrationAction_GeneralOptions_NameValidation_Empty, Resources.ApplicationTitle, NotificationResultOption.OK, NotificationImage.Warning);
                    return;
                }
                // Comparing against the displayed name skips the uniqueness checks when the value
                // is unchanged, so re-entering the current name is never reported as a duplicate
                // of itself.
                if (IntegrationActionName != value)
                {
                    if (_integrationAction is Integration)
                    {
                        // For an Integration, the new name is checked against the DisplayName of
                        // every action in the main integration file.
                        if (IoC.Get<DocumentModel>().MainIntegartionFile.Actions.Select(item => item.DisplayName).Contains(value))
                        {
                            IoC.Get<INotification>().Notify(Resources.Integration_GeneralOptions_NameValidation_Duplicated, Resources.ApplicationTitle, NotificationResultOption.OK, NotificationImage.Warning);
                            return;
                        }
                    }
                    else if (!(BackendHelper.IsNameUniqueInActionGroup(BackendHelper.FindRootActionGroup(_integrationAction), value) && !string.Equals(value, Resources.EditPage_OptionsPageName_Actions, StringComparison.InvariantCultureIgnoreCase) && !string.Equals(value, "Actions", StringComparison.InvariantCultureIgnoreCase)))
                    {
                        // Reached when the name is not unique within the action's root action
                        // group. It is also reached when the name equals the localized "Actions"
                        // page name or the literal "Actions", compared without regard to case.
                        IoC.Get<INotification>().Notify(Resources.IntegrationAction_GeneralOptions_NameValidation_Duplicated, Resources.ApplicationTitle, NotificationResultOption.OK, NotificationImage.Warning);
                        return;
                    }
                }

                Action<string> setter = settingValue =>
                                        {
                                            var oldSettingValue = _integrationAction.Name;
                                            _integrationAction.Name = settingValue;
                                            // Uses the overload defined below, which sends the old
                                            // and new names with the change event instead of only
                                            // the property name.
                                            NotifyOfPropertyChange(this, () => IntegrationActionName, oldSettingValue, settingValue);
                                        };
                UndoRedoOperation.SubmitAndExecute(IntegrationActionName, value, setter, true);
            }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        public string Description
        {
            get
            {
                return _integrationAction.Description;
            }
            set
            {
                Action<string> setter = settingValue =>
                {
                    _integrationAction.Description = settingValue;
                    NotifyOfPropertyChange(() => Description);
                };
                UndoRedoOperation.SubmitAndExecute(Description, value, setter);
            }
        }

        private static string[] _messageLevels;
        /// <summary>
        /// Gets the collection of all <see cref="Seagull.Integrations.ActionMessageLevel"/>s.
        /// </summary>
        public string[] MessageLevels
        {
            get
            {
                // The array is built once and shared by all instances. Its order, Trace, Info,
                // Warning, Error, is the index order that MinimumMessageLevel uses.
                return _messageLevels ?? (_messageLevels = new[]
                    {
                        Resources.IntegrationAction_GeneralOptions_ActionMessageLevel_Trace,
                        Resources.IntegrationAction_GeneralOptions_ActionMessageLevel_Info,
                        Resources.IntegrationAction_GeneralOptions_ActionMessageLevel_Warning,
                        Resources.IntegrationAction_GeneralOptions_ActionMessageLevel_Error
                    });
            }
        }
        /// <summary>
        /// Gets or sets the minimum <see cref="Seagull.Integrations.ActionMessageLevel"/> that an <see cref="Seagull.Integrations.IntegrationAction"/> can log without causing the entire
        /// <see cref="Seagull.Integrations.Integration"/> to be flagged <see cref="Seagull.Integrations.IntegrationActionCompletionStatus.CompleteWithErrors"/> when the <see cref="Seagull.Integrations.IntegrationAction"/> completes.
        /// </summary>
        public int MinimumMessageLevel
        {
            get
            {
                // Converts between the enum and a zero-based list index. The getter subtracts 1
                // and the setter adds 1, so choosing index 2 stores enum value 3, which reads back
                // as 2.
                return (int)_integrationAction.MinimumMessageLevel - 1;
            }
            set
            {
                Action<int> setter = settingValue =>
                {
                    _integrationAction.MinimumMessageLevel = (ActionMessageLevel)(settingValue + 1);
                    NotifyOfPropertyChange(() => MinimumMessageLevel);
                };
                UndoRedoOperation.SubmitAndExecute(MinimumMessageLevel, value, setter);
            }
        }

        private bool _canUseCredentials;

        public bool CanUseCredentials
        {
            get
            {
                return _canUseCredentials;
            }

            set
            {
                Action<bool> setter =
                    settingValue =>
                    {
                        _canUseCredentials = settingValue;
                        // Turning credentials on puts back the wrapper's credentials object, which
                        // keeps what was typed before. Turning them off replaces Credentials with
                        // a new empty object, and undoing that step restores the wrapper's object
                        // again.
                        _integrationAction.Credentials = settingValue ? (ActionCredential as IntegrationActionCredential).ActionCredentials : new ActionCredentials();

                        NotifyOfPropertyChange(() => CanUseCredentials);
                    };

                UndoRedoOperation.SubmitAndExecute(CanUseCredentials, value, setter);
            }
        }

        public bool EnableCredential
        {
            get { return _enableCredential; }
            // Unlike the other setters, this flag is not recorded for undo. It raises a
            // notification only when the value actually changes.
            set
            {
                if (_enableCredential != value)
                {
                    _enableCredential = value;
                    NotifyOfPropertyChange(() => EnableCredential);
                }
            }
        }

        public ICredential ActionCredential
        {
            get;
            private set;
        }

        protected UndoRedoOperation UndoRedoOperation
        {
            get
            {
                // Resolved from the container on every access rather than cached.
                return IoC.Get<UndoRedoOperation>();
            }
        }

        #region Helper Methods
        /// <summary>
        /// Exposes the action's credentials to the view through ICredential, recording each edit
        /// with the undo/redo service passed in.
        /// </summary>
        private class IntegrationActionCredential : PropertyChangedBase, ICredential
        {
            private ActionCredentials _actionCredentials;
            private UndoRedoOperation _undoRedoOperation;

            public IntegrationActionCredential(ActionCredentials actionCredentials, UndoRedoOperation undoRedoOperation)
            {
                _actionCredentials = actionCredentials;
                _undoRedoOperation = undoRedoOperation;
            }

            public string UserName
            {
                get
                {
                    return _actionCredentials == null ? string.Empty : GetFullyUsername(_actionCredentials.Domain, _actionCredentials.UserName);
                }
                set
                {
                    Action<string> setter = settingValue =>
                    {
                        string domain;
                        string username;
                        GetDomainUsername(settingValue, out domain, out username);

                        _actionCredentials.Domain = domain;
                        _actionCredentials.UserName = username;
                        NotifyOfPropertyChange(() => UserName);
                    };
                    _undoRedoOperation.SubmitAndExecute(UserName, value, setter);
                }
            }

            public string Domain
            {
                get
                {
                    // This value lives only in _domain and is not written to the credentials. The
                    // stored domain is set only through UserName.
                    return _domain;
                }
                set
                {
                    Action<string> setter = settingValue =>
                    {
                        _domain = settingValue;
                        NotifyOfPropertyChange(() => Domain);
                    };
                    _undoRedoOperation.SubmitAndExecute(Domain, value, setter);
                }
            }
            private string _domain;

            public string Password
            {
                set
                {
                    Action<EncryptedString> setter = settingValue =>
                    {
                        _actionCredentials.Password = settingValue;
                        NotifyOfPropertyChange(() => PasswordLength);
                    };
                    // The password is write-only. Each new value is wrapped in a fresh
                    // EncryptedString, and the current Password object is submitted as the old
                    // value, so undo puts it back.
                    _undoRedoOperation.SubmitAndExecute(_actionCredentials.Password, new EncryptedString { Value = value }, setter);
                }
            }

            public int PasswordLength
            {
                get
                {
                    // Returns the length of the secure value, or 0 when no password or secure
                    // value is set.
                    if (_actionCredentials.Password != null && _actionCredentials.Password.SecureValue != null)
                    {
                        return _actionCredentials.Password.SecureValue.Length;
                    }
                    return 0;
                }
            }

            internal ActionCredentials ActionCredentials
            {
                // Gives the outer class the wrapped credentials object, so CanUseCredentials can
                // restore it to the action.
                get { return _actionCredentials; }
            }
        }

        private static void GetDomainUsername(string fullyUsername, out string domain, out string username)
        {
            // Because the first group is greedy, the split happens at the last backslash: "a\b\c"
            // gives domain "a\b" and username "c".
            const string regex = @"^(?<domain>.*)\\(?<username>.*)";
            var match = Regex.Match(fullyUsername, regex);

            if (match.Success)
            {
                domain = match.Groups["domain"].Value;
                username = match.Groups["username"].Value;
            }
            else
            {
                domain = string.Empty;
                username = fullyUsername;
            }
        }

        private static string GetFullyUsername(string domain, string username)
        {
            // The backslash is added only when both parts are non-empty. Domain "" and user "u"
            // give "u", and domain "CORP" and user "" give "CORP".
            return string.IsNullOrEmpty(domain) || string.IsNullOrEmpty(username) ? string.Format("{0}{1}", domain, username) : string.Format("{0}\\{1}", domain, username);
        }
        
        private void NotifyOfPropertyChange<T>(object source, Expression<Func<T>> property, object oldValue, object newValue)
        {
            // The event is raised only while notifications are on, and always on the UI thread. It
            // carries the source, the member name taken from the expression, and the old and new
            // values.
            if (IsNotifying)
            {
                Execute.OnUIThread(() => OnPropertyChanged(new PropertyChangedEventArgsEx(source, property.GetMemberInfo().Name, oldValue, newValue)));
            }
        }
        #endregion

        public virtual string HelpIndex
        {
            // Subclasses override this to point DoHelp at their own help page.
            get { return "PropertyPage_Integration.htm"; }
        }

        public virtual void DoHelp()
        {
            // Passes the possibly overridden HelpIndex, so a subclass changes the page by
            // overriding only that property.
            HelpHelper.ShowBuilderHelp(HelpIndex);
        }
    }
}
