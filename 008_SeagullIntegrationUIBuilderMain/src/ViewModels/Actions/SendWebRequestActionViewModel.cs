/*
 * View model that exposes a SendWebRequestAction's settings to the editor. Each setter hands the
 * old value, the new value and a lambda to UndoRedoOperation.SubmitAndExecute; the lambda writes
 * the model and raises the change notification, so the same code runs for edits and for undo or
 * redo. The constructor wraps the credential fields by property name, builds a data-source view
 * model, and removes case-insensitive duplicate headers before the header view model is created
 * over the same dictionary. The model stores the send timeout in milliseconds, with a negative
 * value meaning disabled, while the view works in whole seconds.
 */
using Caliburn.Micro;
using Seagull.Framework;
using Seagull.Framework.Encryption;
using Seagull.IntegrationUI.Builder.Main.Models;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.Models.Interfaces;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Actions;
using System.Collections.Generic;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    internal class SendWebRequestActionViewModel : ActionViewModelBase
    {
        private SendWebRequestAction _sendWebRequestAction;
        /// <summary>
        /// Holds the last whole-second timeout shown or set. It starts at 0 and refills the model
        /// when the timeout is re-enabled.
        /// </summary>
        private int _sendTimeoutSeconds;

        public SendWebRequestActionViewModel(SendWebRequestAction integrationAction, IntegrationViewModelBase integrationViewModel)
            : base(integrationAction, integrationViewModel)
        {
            _sendWebRequestAction = integrationAction;
            // The credential fields are named through expressions over the model's UserName,
            // Password and Domain properties rather than string literals.
            this.AccountCredential = new AccountCredential(
                    _sendWebRequestAction,
                    Utility.GetPropertyName(() => _sendWebRequestAction.UserName),
                    Utility.GetPropertyName(() => _sendWebRequestAction.Password),
                    Utility.GetPropertyName(() => _sendWebRequestAction.Domain));
            this.DataTargetSourceViewModel = new DataTargetSourceViewModel(_sendWebRequestAction.Source, _variableListProvider, true, false);
            // This must run before the header view model is built over Headers, so that view model
            // never sees the duplicates.
            NormalizeSerializableStringDictionary(_sendWebRequestAction.Headers);
            this.HttpRequestHeaderStringPairViewModel = new HttpRequestHeaderStringPairViewModel(_sendWebRequestAction.Headers);
        }

        public PropertyChangedBase DataTargetSourceViewModel
        {
            get;
            private set;
        }

        public PropertyChangedBase HttpRequestHeaderStringPairViewModel
        {
            get;
            private set;
        }

        public int RetryCount
        {
            get
            {
                return _sendWebRequestAction.RetryCount;
            }

            set
            {
                UndoRedoOperation.SubmitAndExecute(this.RetryCount, value, settingValue =>
                {
                    _sendWebRequestAction.RetryCount = settingValue;
                    NotifyOfPropertyChange(() => this.RetryCount);
                });
            }
        }

        public bool EnableSendTimeout
        {
            get
            {
                // Any non-negative millisecond value, including 0, counts as enabled.
                return _sendWebRequestAction.SendTimeout >= 0;
            }

            set
            {
                UndoRedoOperation.SubmitAndExecute(this.EnableSendTimeout, value, settingValue =>
                {
                    if (settingValue)
                    {
                        // An already enabled timeout keeps its value. A disabled one is refilled
                        // from _sendTimeoutSeconds, e.g. 30 gives 30000, or 0 if
                        // SendTimeoutSeconds was never read while enabled nor set.
                        if (_sendWebRequestAction.SendTimeout < 0)
                        {
                            _sendWebRequestAction.SendTimeout = _sendTimeoutSeconds * 1000;
                        }
                    }
                    else
                    {
                        // -1 marks the timeout disabled, while _sendTimeoutSeconds keeps the old
                        // value for re-enabling.
                        _sendWebRequestAction.SendTimeout = -1;
                    }
                    NotifyOfPropertyChange(() => this.EnableSendTimeout);
                });
            }
        }

        public int SendTimeoutSeconds
        {
            get
            {
                // While enabled, the getter rounds the model to the nearest second and writes it
                // back outside the undo history. E.g. 2499 ms becomes 2 s and 2000 ms, while 2500
                // ms becomes 3 s and 3000 ms. While disabled, it returns the remembered value.
                if (_sendWebRequestAction.SendTimeout >= 0)
                {
                    int sendTimeoutSeconds = (int)(_sendWebRequestAction.SendTimeout + 500) / 1000;
                    _sendWebRequestAction.SendTimeout = sendTimeoutSeconds * 1000;
                    _sendTimeoutSeconds = sendTimeoutSeconds;
                }
                return _sendTimeoutSeconds;
            }

            set
            {
                // The undo entry records the remembered seconds as the old value. Setting 0 or
                // more also enables a disabled timeout, since EnableSendTimeout reads the sign of
                // the model value.
                UndoRedoOperation.SubmitAndExecute(_sendTimeoutSeconds, value, settingValue =>
                {
                    _sendTimeoutSeconds = settingValue;
                    _sendWebRequestAction.SendTimeout = _sendTimeoutSeconds * 1000;
                    NotifyOfPropertyChange(() => this.SendTimeoutSeconds);
                });
            }
        }

        public bool WrapContentAsSOAPMessage
        {
            get
            {
                return _sendWebRequestAction.WrapContentAsSOAPMessage;
            }

            set
            {
                UndoRedoOperation.SubmitAndExecute(this.WrapContentAsSOAPMessage, value, settingValue =>
                {
                    _sendWebRequestAction.WrapContentAsSOAPMessage = settingValue;
                    NotifyOfPropertyChange(() => this.WrapContentAsSOAPMessage);
                });
            }
        }

        public string HTTPRequestResponseVariable
        {
            // Reads pass the stored name through ValidateVariableFormat, while writes store the
            // result of ValidateVariableName.
            get { return VariableNameHelper.ValidateVariableFormat(_sendWebRequestAction.HTTPRequestResponseVariable); }
            set
            {
                UndoRedoOperation.SubmitAndExecute(this.HTTPRequestResponseVariable, value, settingValue =>
                {
                    _sendWebRequestAction.HTTPRequestResponseVariable = VariableNameHelper.ValidateVariableName(settingValue);
                    NotifyOfPropertyChange(() => this.HTTPRequestResponseVariable);
                });
            }
        }

        public string SuccessfulStatusCodes
        {
            get
            {
                // A value that HttpStatusCodes rejects is cleared on the model when read, outside
                // the undo history.
                if (!HttpStatusCodes.IsSuccessfulStatusCodesValid(_sendWebRequestAction.SuccessfulStatusCodes))
                {
                    _sendWebRequestAction.SuccessfulStatusCodes = string.Empty;
                }
                return _sendWebRequestAction.SuccessfulStatusCodes;
            }

            set
            {
                UndoRedoOperation.SubmitAndExecute(this.SuccessfulStatusCodes, value, settingValue =>
                {
                    _sendWebRequestAction.SuccessfulStatusCodes = settingValue;
                    NotifyOfPropertyChange(() => this.SuccessfulStatusCodes);
                });
            }
        }

        public HttpAuthentication Authentication
        {
            get
            {
                return _sendWebRequestAction.Authentication;
            }

            set
            {
                UndoRedoOperation.SubmitAndExecute(Authentication, value, settingValue =>
                {
                    _sendWebRequestAction.Authentication = settingValue;
                    NotifyOfPropertyChange(() => this.Authentication);
                });
            }
        }

        public ICredential AccountCredential
        {
            get;
            private set;
        }

        public string URL
        {
            get
            {
                return _sendWebRequestAction.URL;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(this.URL, value, settingValue =>
                {
                    _sendWebRequestAction.URL = settingValue;
                    NotifyOfPropertyChange(() => this.URL);
                });
            }
        }

        public WebRequestMethod Method
        {
            get
            {
                return _sendWebRequestAction.Method;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(this.Method, value, settingValue =>
                {
                    _sendWebRequestAction.Method = settingValue;
                    NotifyOfPropertyChange(() => this.Method);
                });
            }
        }

        public string ContentType
        {
            get
            {
                return _sendWebRequestAction.ContentType;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(this.ContentType, value, settingValue =>
                {
                    _sendWebRequestAction.ContentType = settingValue;
                    NotifyOfPropertyChange(() => this.ContentType);
                });
            }
        }

        /// <summary>
        /// Keeps the first entry, in enumeration order, of each group of keys that are equal
        /// ignoring case, and removes the rest. E.g. Accept, accept and ACCEPT leave only Accept.
        /// </summary>
        private void NormalizeSerializableStringDictionary(SerializableStringDictionary source)
        {
            // Keys are copied out first so removal happens only after enumeration of the
            // dictionary ends; set[j] marks entry j for removal.
            List<KeyValuePair<string, string>> pairs = new List<KeyValuePair<string, string>>();
            List<bool> set = new List<bool>();
            foreach (var item in source)
            {
                pairs.Add(new KeyValuePair<string,string>(item.Key, item.Value));
                set.Add(false);
            }

            for (int i = 0; i < pairs.Count - 1; i++)
            {
                for (int j = i + 1; j < set.Count; j++)
                {
                    // Entries that are already marked are skipped, so each duplicate is flagged
                    // once.
                    if (!set[j])
                    {
                        var before = pairs[i];
                        if (string.Compare(before.Key, pairs[j].Key, true) == 0)
                        {
                            set[j] = true;
                        }
                    }
                }
            }

            for (int i = 0; i < set.Count; i ++)
            {
                if (set[i])
                {
                    // Each duplicate is removed by its exact key.
                    source.Remove(pairs[i].Key);
                }
            }
        }

        public override string HelpIndex
        {
            // Help topic file shown for this action.
            get { return "Action_SendWebRequest.htm"; }
        }
    }
}
