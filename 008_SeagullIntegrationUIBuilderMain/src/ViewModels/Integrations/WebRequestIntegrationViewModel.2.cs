using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using Caliburn.Micro;
using Seagull.Framework;
using Seagull.Framework.Collections;
using Seagull.Framework.Undo;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Integrations;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
using Seagull.IntegrationUI.Builder.Main.Views.Controls;
using Seagull.IntegrationUI.Builder.Main.Views.Integrations;
using Seagull.IntegrationUI.Builder.Main.Views.Integrations.WebRequestIntegration;
using Path = Seagull.Repository.Path;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations
{
    /// <summary>
    /// View model that supports web request integrations.
    /// </summary>
    public class WebRequestIntegrationViewModel : IntegrationViewModelBase
    {
        #region Fields

        private WebRequestIntegration _webRequestIntegration;
        private VariableListProvider _responseVariableListProvider;
        private ActionGroup _savedResponseActionGroup;
        private ActionOptionsPageContainer _responseActionOptionsPageContainer;
        #endregion // Fields

        /// <summary>
        /// Initializes a new instance of the <see cref="WebRequestIntegrationViewModel"/> class.
        /// </summary>
        /// <param name="integration">Integration object.</param>
        public WebRequestIntegrationViewModel(WebRequestIntegration integration)
            : base(integration)
        {
            _webRequestIntegration = integration;
            // The current response action group is kept so that turning
            // ProcessActionsBeforeSending off and on again restores the same group rather than a
            // new one.
            _savedResponseActionGroup = _webRequestIntegration.ResponseAction;

            this.TypeName = string.Format(Resources.IntegrationTitleName, integration.Name);

            AddOptionsPage(Resources.WebRequestIntegration_OptionsPageName_Server, typeof(ServerOptionsView));
            AddOptionsPage(Resources.Integration_OptionsViewName_Data, typeof(IntegrationEventDataView));
            AddOptionsPage(Resources.Integration_OptionsViewName_Response, typeof(ResponseOptionsView));
            // Header edits go straight to the integration's ResponseHeaders collection.
            ResponseHeadersStringPairViewModel = new StringPairViewModel<ObservableStringPair>(_webRequestIntegration.ResponseHeaders);

            // Response variables include every action's variables only when the response waits for
            // the actions to complete; ResponseWaitForCompletion keeps this flag in step.
            _responseVariableListProvider = new VariableListProvider(integration)
            {
                UseAllActionsVariables = _webRequestIntegration.ResponseWaitForCompletion,
            };
            this.ResponseDataSourceViewModel = new DataTargetSourceViewModel(_webRequestIntegration.ResponseData, _responseVariableListProvider, false, false);
            // Choosing ActionSummary as the response source may force the format to JSON, which is
            // handled here.
            this.ResponseDataSourceViewModel.PropertyChanged += ResponseDataSourceViewModel_PropertyChanged;
        }

        #region Overrides

        /// <summary>
        /// Refresh UI after activated.
        /// </summary>
        protected override void OnActivate()
        {
            base.OnActivate();
            this.RefreshProperties();
        }

        /// <summary>
        /// Called when a view is attached to this view model.
        /// </summary>
        /// <param name="view">View being attached.</param>
        /// <param name="context">The context in which the view appears.</param>
        protected override void OnViewAttached(object view, object context)
        {
            base.OnViewAttached(view, context);
            
            // Only the server tab shows the URL, so it is refreshed when that tab's view comes
            // back.
            if (object.Equals(typeof(ServerOptionsView).Name, context))
            {
                // Refresh UI after switching from another tab back into this one
                this.RefreshProperties();
            }
        }

        /// <summary>
        /// Refresh user interface UI on options view being activated.
        /// </summary>
        private void RefreshProperties()
        {
            // A URL without variables changes only through Port or ServiceName, which already
            // raise their own notifications; a URL with variables also depends on sample values
            // that can change elsewhere.
            if (_webRequestIntegration.ServiceName.HasUnresolvedVariables())
            {
                this.NotifyOfPropertyChange(() => this.WebServiceURL);
            }
        }

        /// <summary>
        /// Called when an attached view's Loaded event fires.
        /// </summary>
        /// <param name="view">View attached.</param>
        /// <param name="context">The context in which the view appears.</param>
        public override void OnViewAttaching(object view, object context)
        {
            ResponseOptionsView responseOptionsView = view as ResponseOptionsView;
            if (responseOptionsView != null)
            {
                // The response view's insert-variable control must offer the response variable
                // list, not the integration's default list.
                InsertVariableControl.SetVariableListProvider(responseOptionsView, _responseVariableListProvider);
            }
        }

        #endregion // Overrides

        #region Properties

        /// <summary>
        /// Gets or sets web service listen port.
        /// </summary>
        public int Port
        {
            get
            {
                return _webRequestIntegration.Port;
            }
            set
            {
                // Every change is routed through undo/redo; the setter lambda runs both on first
                // execution and on undo or redo, so it must also raise the notification for the
                // derived URL.
                UndoRedoOperation.SubmitAndExecute<int>
                (
                    this.Port,
                    value,
                    settingValue =>
                    {
                        _webRequestIntegration.Port = settingValue;
                        this.NotifyOfPropertyChange(() => this.Port);
                        this.NotifyOfPropertyChange(() => this.WebServiceURL);
                    },
                    true
                );
            }
        }

        /// <summary>
        /// Gets or sets web service name.
        /// </summary>
        public string ServiceName
        {
            get
            {
                return _webRequestIntegration.ServiceName;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute<string>
                (
                    this.ServiceName,
                    value,
                    settingValue =>
                    {
                        _webRequestIntegration.ServiceName = settingValue;
                        this.NotifyOfPropertyChange(() => this.ServiceName);
                        this.NotifyOfPropertyChange(() => this.WebServiceURL);
                    },
                    true
                );
            }
        }

        /// <summary>
        /// Gets a prefix of web request url path.
        /// </summary>
        public string WebServiceURL
        {
            get
            {
                string serviceName = this.ServiceName;

                // Variables are replaced by their sample values so the shown URL is a preview, not
                // the runtime address.
                if (this.ServiceName.HasUnresolvedVariables())
                {
                    VariableDictionary variables = new VariableDictionary();

                    //Add each custom variable
                    foreach (VariableInfoExt variable in this.VariableListProvider.IntegrationFileCustomVariableList)
                    {
                        // Add is called for every name; a duplicate name between these lists or
                        // the built-in names below could throw, depending on VariableDictionary.
                        variables.Add(variable.VariableName, variable.DisplayableSampleValue);
                    }

                    List<VariableInfo> customVariableInfoList = this.Integration.GetCustomVariableInfoList();
                    if (customVariableInfoList != null)
                    {
                        foreach (VariableInfo variableInfo in customVariableInfoList)
                        {
                            variables.Add(variableInfo.VariableName, variableInfo.SampleValue);
                        }
                    }

                    string integrationFilePath = IoC.Get<DocumentModel>().MainIntegartionFile.SourcePath;

                    variables.Add("IntegrationFileName", System.IO.Path.GetFileName(integrationFilePath));
                    variables.Add("IntegrationFileNameWithoutExtension", System.IO.Path.GetFileNameWithoutExtension(integrationFilePath));
                    variables.Add("IntegrationFilePath", integrationFilePath);
                    // The folder value is built from the full file path with a separator appended,
                    // not from the folder's name.
                    variables.Add("IntegrationFileFolder", Path.AppendDirectorySeparator(integrationFilePath));
                    variables.Add("IntegrationName", this.Integration.Name);
                    variables.Add("IntegrationDescription", this.Integration.Description);

                    // Substituting twice resolves a sample value that itself contains a variable.
                    serviceName = variables.SubstituteTwice(serviceName);
                }

                if (this.Port == 80)
                {
                    return string.Format("http://<host>{0}", WebRequestIntegration.GetUrlPathPrefix(serviceName).TrimEnd('/'));
                }
                else
                {
                    return string.Format("http://<host>:{0}{1}", this.Port, WebRequestIntegration.GetUrlPathPrefix(serviceName).TrimEnd('/'));
                }
            }
        }

        /// <summary>
        /// Gets or sets authentication type of web request.
        /// </summary>
        public WebRequestAuthenticationType Authentication
        {
            get
            {
                return _webRequestIntegration.Authentication;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute<WebRequestAuthenticationType>
                (
                     this.Authentication,
                     value,
                     settingValue =>
                     {
                         _webRequestIntegration.Authentication = settingValue;
                         this.NotifyOfPropertyChange(() => this.Authentication);
                     },
                     true
                 );
            }
        }

        /// <summary>
        /// Gets or sets a value whether send the response back to the client after Integration is completed.
        /// </summary>
        public bool SendResponseToClient
        {
            get
            {
                return _webRequestIntegration.SendResponseToClient;
            }
            set
            {
                this.UndoRedoOperation.SubmitAndExecute<bool>
                (
                    this.SendResponseToClient,
                    value,
                    settingValue =>
                    {
                        _webRequestIntegration.SendResponseToClient = settingValue;
                        this.NotifyOfPropertyChange(() => this.SendResponseToClient);
                    },
                    true
                );
            }
        }
        
        /// <summary>
        /// Gets or sets a value whether to wait for actions to complete before sending response to client.
        /// </summary>
        public bool ResponseWaitForCompletion
        {
            get
            {
                return _webRequestIntegration.ResponseWaitForCompletion;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute<bool>
                (
                     this.ResponseWaitForCompletion,
                     value,
                     settingValue =>
                     {
                         _webRequestIntegration.ResponseWaitForCompletion = settingValue;
                         _responseVariableListProvider.UseAllActionsVariables = settingValue;
                         this.NotifyOfPropertyChange(() => this.ResponseWaitForCompletion);
                     },
                     true
                 );
            }
        }

        /// <summary>
        /// Gets or sets type of output from web request.
        /// </summary>
        public ResponseFormat ResponseFormat
        {
            get
            {
                return _webRequestIntegration.ResponseFormat;
            }
            set
            {
                Tuple<ResponseFormat, DataTargetSource> oldValue = new Tuple<ResponseFormat, DataTargetSource>(this.ResponseFormat, this.ResponseDataSourceViewModel.SourceType);
                DataTargetSource correctedDataTargetSource = this.ResponseDataSourceViewModel.SourceType;
                // ActionSummary data needs JSON or XML, so switching to any other format also
                // falls the source back to Embedded.
                if ((value != ResponseFormat.JSON && value != ResponseFormat.XML) && correctedDataTargetSource == DataTargetSource.ActionSummary)
                {
                    correctedDataTargetSource = DataTargetSource.Embedded;
                }

                // Format and source are stored as one undo step, so undo restores both together.
                Tuple<ResponseFormat, DataTargetSource> newValue = new Tuple<ResponseFormat, DataTargetSource>(value, correctedDataTargetSource);
                
                this.UndoRedoOperation.SubmitAndExecute<Tuple<ResponseFormat, DataTargetSource>>
                (
                    oldValue,
                    newValue,
                    settingValue =>
                    {
                        _webRequestIntegration.ResponseFormat = settingValue.Item1;
                        this.ResponseDataSourceViewModel.SourceType = settingValue.Item2;
                        this.NotifyOfPropertyChange(() => this.ResponseFormat);
                    },
                    true
                );
            }
        }

        /// <summary>
        /// Gets response data view model.
        /// </summary>
        public DataTargetSourceViewModel ResponseDataSourceViewModel { get; private set; }
        
        /// <summary>
        /// Gets or sets a value whether to process actions before sending response to client.
        /// </summary>
        public bool ProcessActionsBeforeSending
        {
            get
            {
                // Being enabled means only that ResponseAction is not null; the group itself is
                // kept aside while disabled.
                return _webRequestIntegration.ResponseAction != null;
            }
            set
            {
                this.UndoRedoOperation.SubmitAndExecute<bool>
                (
                    this.ProcessActionsBeforeSending,
                    value,
                    settingValue =>
                    {
                        if (settingValue == true)
                        {
                            //Restore response action
                            if (_savedResponseActionGroup == null)
                            {
                                // The first time it is enabled with no group saved, an empty group
                                // is created.
                                _savedResponseActionGroup = new ActionGroup();
                            }
                            _webRequestIntegration.ResponseAction = this._savedResponseActionGroup;
                        }
                        else
                        {
                            //Save response action
                            _savedResponseActionGroup = _webRequestIntegration.ResponseAction;
                            // The detached group lives only in _savedResponseActionGroup until it
                            // is enabled again.
                            _webRequestIntegration.ResponseAction = null;
                        }

                        this.NotifyOfPropertyChange(() => this.ProcessActionsBeforeSending);
                        this.NotifyOfPropertyChange(() => this.ResponseActionOptionsPageContainer);
                    },
                    true
                 );
            }
        }

        /// <summary>
        /// Gets options page container for response action.
        /// </summary>
        public OptionsPageContainerBase ResponseActionOptionsPageContainer
        {
            get
            {
                // The container is built once and then cached; its group is renamed, and a later
                // replacement of ResponseAction does not rebuild the container.
                if (_responseActionOptionsPageContainer == null && _savedResponseActionGroup != null)
                {
                    // This reads the saved group, which is set whether processing is enabled or
                    // disabled.
                    _savedResponseActionGroup.Name = Resources.WebRequestIntegration_ResponseActions_OptionsPageName;
                    _responseActionOptionsPageContainer = new ActionOptionsPageContainer(_savedResponseActionGroup, this, false);                    
                }
                return _responseActionOptionsPageContainer;
            }
        }

        /// <summary>
        /// Gets view model that hold response headers.
        /// </summary>
        public PropertyChangedBase ResponseHeadersStringPairViewModel { get; private set; }

        #endregion // Properties

        #region Events

        /// <summary>
        /// Update property information when response data view model property changed.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">A <see cref="PropertyChangedEventArgs"/> that contains the event data.</param>
        private void ResponseDataSourceViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            DataTargetSourceViewModel dataTargetSourceViewModel = sender as DataTargetSourceViewModel;
            if (dataTargetSourceViewModel != null)
            {
                if (e.PropertyName == Utility.GetPropertyName(() => dataTargetSourceViewModel.SourceType))
                {
                    // If user changed the target data source to ActionSummary while the response format is not set to JSON or XML,
                    // Set the response format as default. (because use action summary data requires JSON or XML)
                    if (dataTargetSourceViewModel.SourceType == DataTargetSource.ActionSummary &&
                        this.ResponseFormat != ResponseFormat.JSON &&
                        this.ResponseFormat != ResponseFormat.XML)
                    {
                        // Setting ResponseFormat here records a separate undo step of its own.
                        this.ResponseFormat = ResponseFormat.JSON;
                    }
                }
            }
        }

        #endregion // Events
    }
}
