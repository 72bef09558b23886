using System;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using Caliburn.Micro;
using Seagull.Framework.Encryption;
using Seagull.Framework.Undo;
using BarTender.Services.Integrations;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.Models.Interfaces;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.Wpf.Mvvm.Services;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels
{
    public class IntegrationActionGeneralOptionsViewModelBase : Screen, IHelpIndexProvider
    {
        /// <summary>
        /// The model being edited; its Credentials object is also shared with the nested credential
        /// wrapper.
        /// </summary>
        private readonly IntegrationAction _integrationAction;
        /// <summary>
        /// Static, so the localized level names are built once and shared by every instance.
        /// </summary>
        private static string[] _messageLevels;
        /// <summary>
        /// Holds the check-box state separately from the model, because turning credentials off
        /// replaces the model's Credentials object.
        /// </summary>
        private bool _canUseCredentials;

        public IntegrationActionGeneralOptionsViewModelBase(IntegrationAction integrationAction)
        {
            this._integrationAction = integrationAction;
            // A null Credentials is replaced up front, so the wrapper and the IsValid call below
            // always have an object to work with.
            if (this._integrationAction.Credentials == null)
            {
                this._integrationAction.Credentials = new ActionCredentials();
            }

            // The wrapper holds the same ActionCredentials instance as the model, so edits through
            // it change the model directly while that instance is attached.
            this.ActionCredential = new IntegrationActionCredential(this._integrationAction.Credentials, this.UndoRedoOperation);

            // The check box starts checked only when the stored credentials report themselves
            // valid.
            this._canUseCredentials = integrationAction.Credentials.IsValid();
        }

        public string IntegrationActionName
        {
            get
            {
                // An empty or whitespace name shows a resource title instead: the action-group
                // text for an ActionGroup, the general action title otherwise. The model's Name
                // itself stays unchanged.
                if (string.IsNullOrWhiteSpace(this._integrationAction.Name))
                {
                    if (this._integrationAction is ActionGroup)
                    {
                        return Resources.EditPage_OptionsPageName_Actions;
                    }

                    return Resources.IntegrationAction_Options_Title_Action;
                }

                return this._integrationAction.Name;
            }

            set
            {
                // An empty value is rejected with an error and nothing changes. A whitespace-only
                // value passes this check, and the getter then shows the fallback title.
                if (string.IsNullOrEmpty(value))
                {
                    IoC.Get<INotification>().Notify(Resources.IntegrationAction_GeneralOptions_NameValidation_Empty, Resources.ApplicationTitle, NotificationResultOption.OK, NotificationImage.Error);
                    return;
                }

                // Uniqueness is checked only when the value differs from the shown name, so
                // re-entering the current name doesn't clash with itself.
                if (this.IntegrationActionName != value)
                {
                    // An Integration's name is compared with the DisplayName of every action in
                    // the main integration file. Any other action is checked within the root
                    // action group found from it.
                    if (this._integrationAction is Integration)
                    {
                        if (IoC.Get<DocumentModel>().MainIntegartionFile.Actions.Select(item => item.DisplayName).Contains(value))
                        {
                            IoC.Get<INotification>().Notify(Resources.Integration_GeneralOptions_NameValidation_Duplicated, Resources.ApplicationTitle, NotificationResultOption.OK, NotificationImage.Error);
                            return;
                        }
                    }
                    else if (!BackendHelper.IsNameUniqueInActionGroup(BackendHelper.FindRootActionGroup(this._integrationAction), value))
                    {
                        IoC.Get<INotification>().Notify(Resources.IntegrationAction_GeneralOptions_NameValidation_Duplicated, Resources.ApplicationTitle, NotificationResultOption.OK, NotificationImage.Error);
                        return;
                    }
                }

                // Both unchanged and newly accepted names arrive here and are submitted to the
                // undo/redo operation.
                this.UndoRedoOperation.SubmitAndExecute(this.IntegrationActionName, value, (t) =>
                    {
                        this._integrationAction.Name = t;
                        this.NotifyOfPropertyChange(() => this.IntegrationActionName);
                    });
            }
        }

        public string Description
        {
            get
            {
                return this._integrationAction.Description;
            }

            set
            {
                this.UndoRedoOperation.SubmitAndExecute(this.Description, value, (t) =>
                    {
                        this._integrationAction.Description = t;
                        this.NotifyOfPropertyChange(() => this.Description);
                    });
            }
        }

        public string[] MessageLevels
        {
            get
            {
                // Built lazily on first read. The order Trace, Info, Warning, Error defines
                // indexes 0 to 3, which MinimumMessageLevel converts to and from.
                if (_messageLevels == null)
                {
                    _messageLevels = new[]
                    {
                        Resources.IntegrationAction_GeneralOptions_ActionMessageLevel_Trace,
                        Resources.IntegrationAction_GeneralOptions_ActionMessageLevel_Info,
                        Resources.IntegrationAction_GeneralOptions_ActionMessageLevel_Warning,
                        Resources.IntegrationAction_GeneralOptions_ActionMessageLevel_Error
                    };
                }

                return _messageLevels;
            }
        }

        public int MinimumMessageLevel
        {
            get
            {
                // Maps the enum to a zero-based list index by subtracting one: a level with
                // numeric value 3 gives index 2.
                return (int)this._integrationAction.MinimumMessageLevel - 1;
            }

            set
            {
                this.UndoRedoOperation.SubmitAndExecute(this.MinimumMessageLevel, value, (t) =>
                    {
                        // Adds the one back, so selected index 0 is stored as
                        // (ActionMessageLevel)1.
                        this._integrationAction.MinimumMessageLevel = (ActionMessageLevel)(t + 1);
                        this.NotifyOfPropertyChange(() => this.MinimumMessageLevel);
                    });
            }
        }

        public bool CanUseCredentials
        {
            get
            {
                return this._canUseCredentials;
            }

            set
            {
                this.UndoRedoOperation.SubmitAndExecute(this.CanUseCredentials, value, (t) =>
                    {
                        this._canUseCredentials = t;

                        // Turning credentials on reattaches the wrapper's ActionCredentials to the
                        // model. Turning them off stores a fresh empty object. The wrapper keeps
                        // the old one, so re-enabling restores what was entered before.
                        this._integrationAction.Credentials = t ? ((IntegrationActionCredential) this.ActionCredential)
                            .ActionCredentials
                            : new ActionCredentials();
                        this.NotifyOfPropertyChange(() => this.CanUseCredentials);
                    });
            }
        }

        /// <summary>
        /// Exposed as the interface. CanUseCredentials casts it back to the nested class to reach
        /// its ActionCredentials.
        /// </summary>
        public ICredential ActionCredential { get; private set; }

        protected UndoRedoOperation UndoRedoOperation
        {
            get
            {
                // Resolved from the container on every access rather than cached.
                return IoC.Get<UndoRedoOperation>();
            }
        }

        private static void GetDomainUsername(string fullyUsername, out string domain, out string username)
        {
            const string RegexString = @"^(?<domain>.*)\\(?<username>.*)";
            var match = Regex.Match(fullyUsername, RegexString);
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
            // Inserts the backslash only when both parts are non-empty; otherwise it concatenates.
            // So ("", "user") gives "user" and ("dom", "") gives "dom". Parsing "dom" back yields
            // an empty domain and user name "dom".
            return !string.IsNullOrEmpty(domain) && !string.IsNullOrEmpty(username)
                ? string.Format("{0}\\{1}", domain, username)
                : string.Format("{0}{1}", domain, username);
        }

        /// <summary>
        /// Virtual so derived pages can point DoHelp at their own topic.
        /// </summary>
        public virtual string HelpIndex => "PropertyPage_Integration.htm";

        public virtual void DoHelp()
        {
            HelpHelper.ShowBuilderHelp(this.HelpIndex);
        }

        /// <summary>
        /// Adapts an ActionCredentials object to ICredential, with each change going through the
        /// undo/redo operation it was given.
        /// </summary>
        private class IntegrationActionCredential : PropertyChangedBase, ICredential
        {
            private readonly ActionCredentials _actionCredentials;
            private readonly UndoRedoOperation _undoRedoOperation;
            /// <summary>
            /// Kept only in this wrapper and written only by Domain. The model's Domain is written
            /// by the UserName setter instead.
            /// </summary>
            private string _domain;

            public IntegrationActionCredential(ActionCredentials actionCredentials, UndoRedoOperation undoRedoOperation)
            {
                this._actionCredentials = actionCredentials;
                this._undoRedoOperation = undoRedoOperation;
            }

            public string UserName
            {
                get
                {
                    return this._actionCredentials != null
                        ? GetFullyUsername(this._actionCredentials.Domain, this._actionCredentials.UserName)
                        : string.Empty;
                }

                set
                {
                    // The undo/redo operation stores the joined display string. The apply lambda
                    // splits it again each time it runs, so undo restores both Domain and
                    // UserName.
                    this._undoRedoOperation.SubmitAndExecute(this.UserName, value, (t) =>
                        {
                            string domain, username;
                            GetDomainUsername(t, out domain, out username);
                            this._actionCredentials.Domain = domain;
                            this._actionCredentials.UserName = username;
                            this.NotifyOfPropertyChange(() => this.UserName);
                        });
                }
            }

            public string Domain
            {
                get
                {
                    return this._domain;
                }

                set
                {
                    this._undoRedoOperation.SubmitAndExecute(this.Domain, value, (t) =>
                        {
                            this._domain = t;
                            this.NotifyOfPropertyChange(() => this.Domain);
                        });
                }
            }

            public string Password
            {
                set
                {
                    // Write-only. Each value is wrapped in a new EncryptedString, and the previous
                    // EncryptedString object is the value handed over as the old one.
                    // PasswordLength is notified because it is the readable side of the password.
                    this._undoRedoOperation.SubmitAndExecute(
                        this._actionCredentials.Password,
                        new EncryptedString { Value = value },
                        (t) =>
                        {
                            this._actionCredentials.Password = t;
                            this.NotifyOfPropertyChange(() => this.PasswordLength);
                        });
                }
            }

            public int PasswordLength
            {
                get
                {
                    // Returns 0 when there is no password or no SecureValue; otherwise the length
                    // of the secure value.
                    if (this._actionCredentials.Password != null && this._actionCredentials.Password.SecureValue != null)
                    {
                        return this._actionCredentials.Password.SecureValue.Length;
                    }

                    return 0;
                }
            }

            /// <summary>
            /// Lets CanUseCredentials reattach this exact object to the model.
            /// </summary>
            internal ActionCredentials ActionCredentials
            {
                get
                {
                    return this._actionCredentials;
                }
            }
        }
    }
}
