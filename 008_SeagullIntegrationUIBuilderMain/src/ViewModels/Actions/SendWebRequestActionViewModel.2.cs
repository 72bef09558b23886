namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    using System.Collections.Generic;
    using Caliburn.Micro;
    using global::BarTender.Services.Integrations;
    using global::BarTender.Services.Integrations.Actions;

    using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
    using Seagull.IntegrationUI.Builder.Main.Utilities;
    using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;

    /// <summary>
    /// This class provides view model properties for the Send HTTP Request integration action.
    /// </summary>
    internal class SendWebRequestActionViewModel : ActionViewModelBase
    {
        private SendWebRequestAction _sendWebRequestAction;
        /// <summary>
        /// Holds the last timeout in seconds, so the value comes back when the timeout is
        /// re-enabled after being turned off (stored as -1).
        /// </summary>
        private int _sendTimeoutSeconds;

        /// <summary>
        /// Initializes an instance of <see cref="SendWebRequestActionViewModel"/>.
        /// </summary>
        /// <param name="integrationAction">The send web request integration action to be bind to the view.</param>
        /// <param name="parentActionGroupViewModel">The parent action group view model.</param>
        /// <param name="integrationViewModel">The view model of the integration.</param>
        /// <param name="optionsPageContainer">The options page window.</param>
        public SendWebRequestActionViewModel(SendWebRequestAction integrationAction, ActionGroupViewModel parentActionGroupViewModel, IntegrationViewModelBase integrationViewModel, OptionsPageContainerBase optionsPageContainer)
            : base(integrationAction, parentActionGroupViewModel, integrationViewModel, optionsPageContainer)
        {
            _sendWebRequestAction = integrationAction;
            AccountCredential = new Models.Core.AccountCredential(_sendWebRequestAction, Utility.GetPropertyName(() => _sendWebRequestAction.UserName), Utility.GetPropertyName(() => _sendWebRequestAction.Password), Utility.GetPropertyName(() => _sendWebRequestAction.Domain));
            DataTargetSourceViewModel = new DataTargetSourceViewModel(_sendWebRequestAction.Source, _variableListProvider, true, false);

            // Duplicate header names that differ only by case must be collapsed before the header
            // view model wraps the dictionary.
            NormalizeSerializableStringDictionary(_sendWebRequestAction.Headers);
            HttpRequestHeaderStringPairViewModel = new HttpRequestHeaderStringPairViewModel(_sendWebRequestAction.Headers);
        }

        /// <summary>
        /// Gets the view model for the Data target file or string source.
        /// </summary>
        public PropertyChangedBase DataTargetSourceViewModel { get; private set; }

        /// <summary>
        /// Gets the view model for the HTTP request header name value string pairs.
        /// </summary>
        public PropertyChangedBase HttpRequestHeaderStringPairViewModel { get; private set; }        

        /// <summary>
        /// Gets or sets the HTTP request retry count.
        /// </summary>
        public int RetryCount
        {
            get { return _sendWebRequestAction.RetryCount; }

            set { UndoRedoOperation.SubmitAndExecute(RetryCount, value, settingValue => { _sendWebRequestAction.RetryCount = settingValue; NotifyOfPropertyChange(() => RetryCount); }); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to enable HTTP request timeout.
        /// </summary>
        public bool EnableSendTimeout
        {
            // A negative SendTimeout means no timeout. Enabling it restores the cached seconds,
            // and disabling it stores -1.
            get { return _sendWebRequestAction.SendTimeout >= 0; }

            set
            {
                UndoRedoOperation.SubmitAndExecute(EnableSendTimeout, value, settingValue => 
                    { 
                        if (settingValue) 
                        { 
                            if (_sendWebRequestAction.SendTimeout < 0) 
                            { 
                                // Only a disabled timeout is replaced; an already non-negative
                                // value is left unchanged.
                                _sendWebRequestAction.SendTimeout = _sendTimeoutSeconds * 1000; 
                            } 
                        } 
                        else 
                        { 
                            _sendWebRequestAction.SendTimeout = -1; 
                        } 
                        NotifyOfPropertyChange(() => EnableSendTimeout); 
                    }); 
            }
        }

        /// <summary>
        /// Gets or sets the HTTP request timeout.
        /// </summary>
        public int SendTimeoutSeconds
        {
            get
            {
                if (_sendWebRequestAction.SendTimeout >= 0)
                {
                    // Always adjust to seconds instead of half seconds
                    int seconds = (_sendWebRequestAction.SendTimeout + 500) / 1000;
                    _sendWebRequestAction.SendTimeout = seconds * 1000;
                    _sendTimeoutSeconds = seconds;
                }
                
                // While the timeout is disabled, this returns the cached seconds rather than
                // anything derived from -1.
                return _sendTimeoutSeconds;
            }

            // Setting the seconds always writes a non-negative timeout, which also turns
            // EnableSendTimeout on.
            set { UndoRedoOperation.SubmitAndExecute(_sendTimeoutSeconds, value, settingValue => { _sendTimeoutSeconds = settingValue; _sendWebRequestAction.SendTimeout = _sendTimeoutSeconds * 1000; NotifyOfPropertyChange(() => SendTimeoutSeconds); }); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to wrap the data source content as SOAP message.
        /// </summary>
        public bool WrapContentAsSOAPMessage
        {
            get { return _sendWebRequestAction.WrapContentAsSOAPMessage; }

            set { UndoRedoOperation.SubmitAndExecute(WrapContentAsSOAPMessage, value, settingValue => { _sendWebRequestAction.WrapContentAsSOAPMessage = settingValue; NotifyOfPropertyChange(() => WrapContentAsSOAPMessage); }); }
        }

        /// <summary>
        /// Gets or sets the name of the variable in which this action stores the HTTP request response.
        /// </summary>
        public string HTTPRequestResponseVariable
        {
            // The getter passes the stored name through VariableNameHelper.ValidateVariableFormat,
            // and the setter stores the result of ValidateVariableName, so the value is normalized
            // on both paths.
            get { return VariableNameHelper.ValidateVariableFormat(_sendWebRequestAction.HTTPRequestResponseVariable); }

            set { UndoRedoOperation.SubmitAndExecute(HTTPRequestResponseVariable, value, settingValue => { _sendWebRequestAction.HTTPRequestResponseVariable = VariableNameHelper.ValidateVariableName(settingValue); NotifyOfPropertyChange(() => HTTPRequestResponseVariable); }); }
        }

        /// <summary>
        /// Gets or sets a comma-separated list of the status codes that indicate the HTTP request was successful.
        /// </summary>
        public string SuccessfulStatusCodes
        {
            get
            {
                // Reading the value clears a stored list that fails validation, so the model is
                // changed as a side effect of display.
                if (!HttpStatusCodes.IsSuccessfulStatusCodesValid(_sendWebRequestAction.SuccessfulStatusCodes))
                {
                    _sendWebRequestAction.SuccessfulStatusCodes = string.Empty;
                }

                return _sendWebRequestAction.SuccessfulStatusCodes;
            }

            set { UndoRedoOperation.SubmitAndExecute(SuccessfulStatusCodes, value, settingValue => { _sendWebRequestAction.SuccessfulStatusCodes = settingValue; NotifyOfPropertyChange(() => SuccessfulStatusCodes); }); }
        }

        /// <summary>
        /// Gets or sets the authentication method to use for the HTTP request.
        /// </summary>
        public HttpAuthentication Authentication
        {
            get { return _sendWebRequestAction.Authentication; }

            set { UndoRedoOperation.SubmitAndExecute(Authentication, value, settingValue => { _sendWebRequestAction.Authentication = settingValue; NotifyOfPropertyChange(() => Authentication); }); }
        }

        /// <summary>
        /// Gets the companion credential view model while contains UserName, Password and Domain.
        /// </summary>
        public Models.Interfaces.ICredential AccountCredential { get; private set; }

        /// <summary>
        /// Gets or sets the URL to which the HTTP request is sent.
        /// </summary>
        public string URL
        {
            get { return _sendWebRequestAction.URL; }

            set { UndoRedoOperation.SubmitAndExecute(URL, value, settingValue => { _sendWebRequestAction.URL = settingValue; NotifyOfPropertyChange(() => URL); }); }
        }

        /// <summary>
        /// Gets or sets the HTTP method to use with this integration action.
        /// </summary>
        public WebRequestMethod Method
        {
            get { return _sendWebRequestAction.Method; }

            set { UndoRedoOperation.SubmitAndExecute(Method, value, settingValue => { _sendWebRequestAction.Method = settingValue; NotifyOfPropertyChange(() => Method); }); }
        }

        /// <summary>
        /// Gets or sets the HTTP content type.
        /// </summary>
        public HttpContentType ContentType
        {
            get { return _sendWebRequestAction.ContentType; }

            set { UndoRedoOperation.SubmitAndExecute(ContentType, value, settingValue => { _sendWebRequestAction.ContentType = settingValue; NotifyOfPropertyChange(() => ContentType); }); }
        }

        /// <summary>
        /// Gets the help topic relative path used by the context help button.
        /// </summary>
        public override string HelpIndex
        {
            get { return "Action_SendWebRequest.htm"; }
        }

        #region Utility Methods

        /// <summary>
        /// Removes every header whose name matches an earlier one ignoring case, keeping the first.
        /// A snapshot is taken first so that the dictionary is not changed while it is being
        /// enumerated.
        /// </summary>
        private void NormalizeSerializableStringDictionary(SerializableStringDictionary source)
        {
            List<KeyValuePair<string, string>> itemsToProcess = new List<KeyValuePair<string, string>>();
            List<bool> itemsToRemove = new List<bool>();
            foreach (KeyValuePair<string, string> item in source)
            {
                itemsToProcess.Add(new KeyValuePair<string, string>(item.Key, item.Value));
                itemsToRemove.Add(false);
            }

            for (int index = 0; index < itemsToProcess.Count - 1; index++)
            {
                for (int nextIndex = index + 1; nextIndex < itemsToRemove.Count; nextIndex++)
                {
                    // Entries already marked as duplicates are skipped. Each later duplicate is
                    // marked only once, against the first occurrence.
                    if (!itemsToRemove[nextIndex])
                    {
                        KeyValuePair<string, string> currentItem = itemsToProcess[index];
                        if (string.Compare(currentItem.Key, itemsToProcess[nextIndex].Key, true) == 0)
                        {
                            itemsToRemove[nextIndex] = true;
                        }
                    }
                }
            }

            for (int index = 0; index < itemsToRemove.Count; index++)
            {
                if (itemsToRemove[index])
                {
                    // Removal goes by key. If the dictionary's own key lookup ignores case, this
                    // can also remove the first occurrence.
                    source.Remove(itemsToProcess[index].Key);
                }
            }
        }

        #endregion
    }
}
