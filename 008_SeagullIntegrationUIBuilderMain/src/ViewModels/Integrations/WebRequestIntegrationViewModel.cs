namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations
{
    using System.Linq;
    using Caliburn.Micro;
    using Framework.Collections;
    using Models.Core;
    using Seagull.IntegrationUI.Builder.Main.Utilities;
    using Seagull.IntegrationUI.Builder.Main.Views.Integrations.WebRequestIntegration;
    using Seagull.IntegrationUI.Builder.Main.Views.Integrations;
    using System;
    using System.Collections.ObjectModel;
    using System.Windows;
    using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
    using Seagull.IntegrationUI.Builder.Main.Views.Controls;
    using global::BarTender.Services.Integrations;
    using global::BarTender.Services.Integrations.Integrations;

    /// <summary>
    /// ViewModel for WebRequestIntegrationView
    /// </summary>
    public class WebRequestIntegrationViewModel : IntegrationViewModelBase
    {
        /// <summary>
        /// Edits the integration model directly. Each setter goes through UndoRedoOperation and
        /// raises notifications for the properties derived from it.
        /// </summary>
        private WebRequestIntegration _webRequestIntegration;
        private VariableListProvider _responseVariableListProvider;
        private object _sourceTypes;
        private ActionGroup _savedResponseActionGroup;
        private ActionOptionsPageContainer _responseActionOptionsPageContainer;
        private ObservableCollection<SourceItem> _sourceItems;
        private ObservableCollection<SourceItem> _sourceItemsWithActionSummary;

        #region [ Constructors ]
        
        /// <summary>
        /// Initializes a new instance of the WebRequestIntegrationViewModel class.
        /// </summary>
        /// <param name="integration"></param>
        public WebRequestIntegrationViewModel(WebRequestIntegration integration)
            : base(integration)
        {
            _webRequestIntegration = integration;
            // The group is kept so that turning ProcessActionsBeforeSending off and on again
            // restores it.
            _savedResponseActionGroup = _webRequestIntegration.ResponseAction;

            TypeName = string.Format(Properties.Resources.IntegrationTitleName, integration.Name);

            AddOptionsPage(Properties.Resources.WebRequestIntegration_OptionsPageName_Server, typeof(ServerOptionsView));
            AddOptionsPage(Properties.Resources.Integration_OptionsViewName_Data, typeof(IntegrationEventDataView));
            AddOptionsPage(Properties.Resources.Integration_OptionsViewName_Response, typeof(ResponseOptionsView));

            ResponseHeadersStringPairViewModel = new StringPairViewModel<ObservableStringPair>(_webRequestIntegration.ResponseHeaders);
            // The filter follows ResponseWaitForCompletion. The same mapping is repeated in that
            // property's setter, and the two must stay identical.
            _responseVariableListProvider = new VariableListProvider(integration)
            {
                Filter = _webRequestIntegration.ResponseWaitForCompletion ? VariableListProvider.VariableAvailableWhen.TriggerEventCompleted : VariableListProvider.VariableAvailableWhen.TriggerEventArrived
            };
            ResponseDataSourceViewModel = new DataTargetSourceViewModel(_webRequestIntegration.ResponseData, _responseVariableListProvider, false, false);
            // Seeds the list for the stored format; the ResponseFormat setter swaps it afterwards.
            SourceTypes = GetSourceItemList(_webRequestIntegration.ResponseFormat);
        }

        #endregion [ Constructors ]

        #region [ Overrides ]

        /// <summary>
        /// Called when an activation is processed.
        /// </summary>
        protected override void OnActivate()
        {
            base.OnActivate();

            RefreshProperties();
        }

        /// <summary>
        /// Called when a view is attached.
        /// </summary>
        /// <param name="view">The view.</param>
        /// <param name="context">The context.</param>
        protected override void OnViewAttached(object view, object context)
        {
            base.OnViewAttached(view, context);

            // If we have navigated back to the Server Options View refresh the properties.

            if (Equals(typeof(ServerOptionsView).Name, context))
            {
                RefreshProperties();
            }
        }

        /// <summary>
        /// Refreshes the properties.
        /// </summary>
        private void RefreshProperties()
        {
            // Force a update of the WebServiceUrl Path if there are any unresolved variables in the
            // service name.
            if (DynamicConcurrentDictionary.HasUnresolvedVariables(ServiceName))
            {
                NotifyOfPropertyChange(() => WebServiceURL);
            }
        }
        
        /// <summary>
        /// Called when attaching a view to the view model.
        /// </summary>
        public override void OnViewAttaching(object view, object context)
        {
            var responseOptionsView = view as ResponseOptionsView;
            if (responseOptionsView != null)
            {
                // The response page gets this provider, whose filter tracks
                // ResponseWaitForCompletion.
                InsertVariableControl.SetVariableListProvider(responseOptionsView, _responseVariableListProvider);
            }
        }
        #endregion [ Overrides ]

        #region [ Properties ]

        /// <summary>
        /// Gets or sets the Port for the local http listener
        /// </summary>
        /// <value>The port.</value>
        public int Port
        {
            get
            {
                return _webRequestIntegration.Port;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(Port, value, settingValue =>
                {
                    _webRequestIntegration.Port = settingValue;

                    NotifyOfPropertyChange(() => Port);
                    // WebServiceURL is derived from Port and ServiceName, so both setters raise
                    // it.
                    NotifyOfPropertyChange(() => WebServiceURL); // this has changed
                });
            }
        }

        /// <summary>
        /// Gets or sets the Service Name for the local http listener
        /// </summary>
        /// <value>The name of the service.</value>
        public string ServiceName
        {
            get
            {
                return _webRequestIntegration.ServiceName;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(ServiceName, value, settingValue =>
                {
                    _webRequestIntegration.ServiceName = settingValue;

                    NotifyOfPropertyChange(() => ServiceName);
                    NotifyOfPropertyChange(() => WebServiceURL); // this has changed
                });
            }
        }

        /// <summary>
        /// Gets the web service URL path.
        /// </summary>
        public string WebServiceURL 
        {
            get
            {
                var serviceName = ServiceName;
                if (DynamicConcurrentDictionary.HasUnresolvedVariables(serviceName))
                {
                    // Shows design-time values in place of unresolved variables so the displayed
                    // path is concrete.
                    serviceName = Integration.GetDesignTimeVariables().SubstituteTwice(serviceName);
                }

                return Port == 80 
                    ? string.Format("http://<host>{0}", WebRequestIntegration.GetUrlPathPrefix(serviceName).TrimEnd('/')) 
                    : string.Format("http://<host>:{0}{1}", Port, WebRequestIntegration.GetUrlPathPrefix(serviceName).TrimEnd('/'));
            }
        }

        /// <summary>
        /// Gets or sets the authentication type.
        /// </summary>
        /// <value>
        /// The authentication type.
        /// </value>
        public WebRequestAuthenticationType Authentication 
        {
            get
            {
                return _webRequestIntegration.Authentication;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(Authentication, value, settingValue =>
                {
                    _webRequestIntegration.Authentication = settingValue;

                    NotifyOfPropertyChange(() => Authentication); 
                });
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to send the response to client.
        /// </summary>
        /// <value>
        /// <c>true</c> if [send response to client]; otherwise, <c>false</c>.
        /// </value>
        public bool SendResponseToClient
        {
            get
            {
                return _webRequestIntegration.SendResponseToClient;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(SendResponseToClient, value, settingValue =>
                {
                    _webRequestIntegration.SendResponseToClient = settingValue;

                    NotifyOfPropertyChange(() => SendResponseToClient);
                });
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to wait for completion.
        /// </summary>
        /// <value>
        /// <c>true</c> if [wait for completion]; otherwise, <c>false</c>.
        /// </value>
        public bool ResponseWaitForCompletion
        {
            get
            {
                return _webRequestIntegration.ResponseWaitForCompletion;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(ResponseWaitForCompletion, value, settingValue =>
                {
                    _webRequestIntegration.ResponseWaitForCompletion = settingValue;
                    // Keeps the variables offered in the response view in step with this setting.
                    // It is the same mapping as in the constructor.
                    _responseVariableListProvider.Filter = settingValue ? VariableListProvider.VariableAvailableWhen.TriggerEventCompleted : VariableListProvider.VariableAvailableWhen.TriggerEventArrived;
                    NotifyOfPropertyChange(() => ResponseWaitForCompletion);
                });
            }
        }

        /// <summary>
        /// Gets or sets the Response Format.
        /// </summary>
        /// <value>
        /// The response format.
        /// </value>
        public ResponseFormat ResponseFormat
        {
            get
            {
                return _webRequestIntegration.ResponseFormat;
            }
            set
            {
                var existingDataSourceType = ResponseDataSourceViewModel.SourceType;
                // Without this, switching to PlainText or OctetStream would leave the data source
                // on ActionSummary. That entry is absent from the list those formats get.
                if (value != ResponseFormat.XML && value != ResponseFormat.JSON &&
                    existingDataSourceType == DataTargetSource.ActionSummary)
                {
                    // The action summary is only available for XML or JSON, so we need to change the
                    // datasource if it is pointing to an action summary
                    existingDataSourceType = DataTargetSource.Embedded;
                }

                // Create our undo redo values, we need ResponseFormat & SourceTypes for the current settings
                // and the respective values for the new value
                var undoValue = new Tuple<ResponseFormat, ObservableCollection<SourceItem>, DataTargetSource>(
                    ResponseFormat,
                    GetSourceItemList(ResponseFormat),
                    ResponseDataSourceViewModel.SourceType);

                var redoValue = new Tuple<ResponseFormat, ObservableCollection<SourceItem>, DataTargetSource>(
                    value,
                    GetSourceItemList(value),
                    existingDataSourceType);

                UndoRedoOperation.SubmitAndExecute(undoValue, redoValue, settingValue =>
                {
                    _webRequestIntegration.ResponseFormat = settingValue.Item1;
                   
                    // if the data source type is unchanged, switch it to another value first
                    // so that the user interface picks up the new SourceType, as it does not
                    // notice when we set this property from the code
                    if (settingValue.Item3 == ResponseDataSourceViewModel.SourceType)
                    {
                        // Example: if the target is Embedded and Embedded is already selected,
                        // this sets Variable and the next assignment sets Embedded again. If the
                        // target is Variable, this sets Embedded first. Either way the view sees a
                        // real change.
                        ResponseDataSourceViewModel.SourceType = settingValue.Item3 != DataTargetSource.Embedded ? DataTargetSource.Embedded : DataTargetSource.Variable;
                    }

                    // The source list is swapped before the source type is set, so the list
                    // already holds the entry being selected, such as ActionSummary when undo
                    // returns to XML or JSON.
                    SourceTypes = settingValue.Item2;
                    ResponseDataSourceViewModel.SourceType = settingValue.Item3;
                    NotifyOfPropertyChange(() => ResponseFormat);
                });
            }
        }
        
        /// <summary>
        /// Gets or sets the response target source types list for the views comboboxes
        /// </summary>
        public object SourceTypes
        {
            get
            {
                return _sourceTypes;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(SourceTypes, value, settingValue =>
                {
                    _sourceTypes = settingValue;

                    NotifyOfPropertyChange(() => SourceTypes);
                });
            }
        }

        /// <summary>
        /// Gets the response data source view model.
        /// </summary>
        public DataTargetSourceViewModel ResponseDataSourceViewModel { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether [process actions before sending].
        /// </summary>
        /// <value>
        /// <c>true</c> if [process actions before sending]; otherwise, <c>false</c>.
        /// </value>
        public bool ProcessActionsBeforeSending
        {
            get
            {
                // There is no separate flag; this is true exactly while a response action group is
                // attached.
                return _webRequestIntegration.ResponseAction != null;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(ProcessActionsBeforeSending, value, settingValue =>
                {
                    if (settingValue)
                    {
                        // Re-enabling reattaches the group set aside when this was last disabled,
                        // so its actions survive the toggle and its undo. A new empty group is
                        // created only on the first enable.
                        if (_savedResponseActionGroup == null)
                            _savedResponseActionGroup = new ActionGroup();
                        _webRequestIntegration.ResponseAction = _savedResponseActionGroup;
                    }
                    else
                    {
                        // The detached group is kept, not discarded, so re-enabling restores the
                        // same actions.
                        _savedResponseActionGroup = _webRequestIntegration.ResponseAction;
                        _webRequestIntegration.ResponseAction = null;
                    }

                    NotifyOfPropertyChange(() => ProcessActionsBeforeSending);
                    // The container can change from null to built after the first enable.
                    NotifyOfPropertyChange(() => ResponseActionOptionsPageContainer);
                });
            }
        }

        /// <summary>
        /// Gets the response action options page container.
        /// </summary>
        public OptionsPageContainerBase ResponseActionOptionsPageContainer
        {
            get
            {
                // The container is built once and then reused. It stays null until a response
                // action group has existed. Toggling detaches and reattaches that same group
                // instance, so the cached container keeps pointing at it.
                if (_responseActionOptionsPageContainer == null)
                {
                    if (_savedResponseActionGroup != null)
                    {
                        // Change the name so that it suits the Response Action.
                        _savedResponseActionGroup.Name = Builder.Main.Properties.Resources.WebRequestIntegration_ResponseActions_OptionsPageName;
                        _responseActionOptionsPageContainer = new ActionOptionsPageContainer(_savedResponseActionGroup, this, false);
                    }
                }
                return _responseActionOptionsPageContainer;
            }
        }

        /// <summary>
        /// Gets the response headers string pair view model.
        /// </summary>
        public PropertyChangedBase ResponseHeadersStringPairViewModel { get; private set;}

        /// <summary>
        /// Gets the source item list.
        /// </summary>
        /// <param name="responseFormat">The response format.</param>
        private ObservableCollection<SourceItem> GetSourceItemList(ResponseFormat responseFormat)
        {
            // JSON and XML share one list that includes ActionSummary. OctetStream and PlainText
            // share another list without it. Any other format gets null.
            switch (responseFormat)
            {
                case ResponseFormat.JSON:
                case ResponseFormat.XML:
                    if (_sourceItemsWithActionSummary == null)
                    {
                        _sourceItemsWithActionSummary = new ObservableCollection<SourceItem>
                            {
                                new SourceItem
                                {
                                    Key = DataTargetSource.Embedded, 
                                    Value = Builder.Main.Properties.Resources.WebRequestIntegration_ResponseDataSourceType_EmbeddedTemplate,
                                },
                                new SourceItem
                                {
                                    Key = DataTargetSource.Variable, 
                                    Value = Builder.Main.Properties.Resources.DataSystemItem_Variable,
                                },
                                new SourceItem
                                {
                                    Key = DataTargetSource.LinkedFile,
                                    Value = Builder.Main.Properties.Resources.DataSystemItem_ExternalFile
                                },
                                new SourceItem
                                {
                                    Key = DataTargetSource.ActionSummary,
                                    Value = Builder.Main.Properties.Resources.WebRequestIntegration_ResponseDataSourceType_ActionSummary
                                }
                            };
                    }
                    return _sourceItemsWithActionSummary;
                case ResponseFormat.OctetStream:
                case ResponseFormat.PlainText:
                    if (_sourceItems == null)
                    {
                        _sourceItems = new ObservableCollection<SourceItem>
                        {
                            new SourceItem
                            {
                                Key = DataTargetSource.Embedded, 
                                Value = Builder.Main.Properties.Resources.WebRequestIntegration_ResponseDataSourceType_EmbeddedTemplate,
                            },
                            new SourceItem
                            {
                                Key = DataTargetSource.Variable, 
                                Value = Builder.Main.Properties.Resources.DataSystemItem_Variable,
                            },
                            new SourceItem
                            {
                                Key = DataTargetSource.LinkedFile,
                                Value = Builder.Main.Properties.Resources.DataSystemItem_ExternalFile
                            }
                        };
                    }
                    return _sourceItems;
            }
            return null;
        }
        #endregion [ Properties ]
    }
}
