/*
 * Page screen for one selected integration. The header slot holds an IntegrationViewModel, and the
 * content slot holds the integration's action collection view model. Both are created with null
 * models in the constructor. Choosing a file or integration updates these children and calls
 * UpdateMessageViewModel. That method creates the live and history message view models on the
 * server's message watcher the first time it can. On every call it points their filters at the
 * current file, integration and service instance. ChangeViewModelMessage swaps the header and
 * refreshes the content collection.
 */
using System;
using System.Linq.Expressions;
using Caliburn.Micro;
using Seagull.IntegrationUI.Management.Models;
using Seagull.IntegrationUI.Management.Utilities;
using Seagull.Framework.Logging;
using Seagull.IntegrationUI.Management.ViewModels.Messages;
using Seagull.IntegrationUI.Messaging.ViewModels;
using Seagull.Wpf;
using Ninject;
using Seagull.IntegrationUI.Management.ViewModels.Interfaces;
using Seagull.IntegrationUI.Management;

namespace Seagull.IntegrationUI.Management.ViewModels
{    
    public class IntegrationsPageViewModel : PageViewModel, IHandle<ChangeViewModelMessage>,
        IPage<PageIdentifiers>
    {        
        private IntegrationFile _integrationFile;

        /// <summary>
        /// The child view models start empty and are filled when a file or integration is selected.
        /// The integration view model is conducted by this page.
        /// </summary>
        [Inject]
        public IntegrationsPageViewModel(AppSource appSource)            
        {
            Integration integration = null;
            IntegrationViewModel = new IntegrationViewModel(appSource, integration);
            IntegrationViewModel.ConductWith(this);
            HeaderViewModel = IntegrationViewModel;

            IntegrationActionCollection integrationActionCollection = null;
            IntegrationActionCollectionViewModel = new IntegrationActionCollectionViewModel(integrationActionCollection);
            ContentViewModel = IntegrationActionCollectionViewModel;            
        }

        #region Properties 
        public IntegrationViewModel IntegrationViewModel { get; set; }       
        public IntegrationActionCollectionViewModel IntegrationActionCollectionViewModel { get; set; }

        /// <summary>
        /// A null file leaves the current header, content and filters unchanged. The integration
        /// shown is the file collection's ActiveItem, which is read without checking that
        /// IntegrationCollection exists.
        /// </summary>
        public IntegrationFile IntegrationFile { 
            get { return _integrationFile; } 
        
            set
            {
                _integrationFile = value;
                if(_integrationFile == null)                
                {
                    return;
                }
                Integration integration = _integrationFile.IntegrationCollection.ActiveItem;
                IntegrationViewModel.Integration = integration;
                HeaderViewModel = this.IntegrationViewModel;
                if (integration != null)
                {
                    IntegrationActionCollectionViewModel.ModelCollection = integration.ActionCollection;
                    ContentViewModel = this.IntegrationActionCollectionViewModel;
                }
                if (integration != null)
                {
                    // Filters use the file's GUID and the integration's IntegrationGUID.
                    UpdateMessageViewModel(IntegrationServer, _integrationFile.GUID, integration.IntegrationGUID);
                }
            }
        }

        /// <summary>
        /// Null-safe in both steps: returns null when there is no file or no collection.
        /// </summary>
        public Integration ActiveIntegration
        {
            get
            {
                if (IntegrationFile == null)
                {
                    return null;
                }
                if (IntegrationFile.IntegrationCollection == null)
                {
                    return null;
                }
                return IntegrationFile.IntegrationCollection.ActiveItem;
            }
            // Assigning null does nothing. The file filter key passed here is the integration's
            // own GUID. The content collection is replaced only when the integration has one.
            set
            {
                Integration integration = value;
                if (integration != null)
                {
                    IntegrationViewModel.Integration = integration;
                    HeaderViewModel = this.IntegrationViewModel;
                    UpdateMessageViewModel(IntegrationServer, integration.GUID, integration.IntegrationGUID);
                    if (integration.ActionCollection != null)
                    {
                        this.IntegrationActionCollectionViewModel.ModelCollection = integration.ActionCollection;
                    }
                }
            }
        }        

        private HistoryMessagesViewModel _historyMessagesViewModel;
        public HistoryMessagesViewModel HistoryMessagesViewModel
        {
            get { return _historyMessagesViewModel; }
            set
            {
                _historyMessagesViewModel = value;
                NotifyOfPropertyChange(() => HistoryMessagesViewModel);
            }
        }
        public IntegrationServer IntegrationServer { get; set; }
        #endregion

        /// <summary>
        /// Order matters. IntegrationServer is set first so that both setters below pass it to
        /// UpdateMessageViewModel. The final call runs last, so its filter keys win: the file's
        /// GUID and the integration's GUID. Both arguments are dereferenced, so neither may be
        /// null.
        /// </summary>
        public void SelectIntegrationFile(IntegrationFile integrationFile, Integration integration, IntegrationServer integrationServer)
        {
            IntegrationServer = integrationServer;
            IntegrationFile = integrationFile;
            ActiveIntegration = integration;
            UpdateMessageViewModel(integrationServer, integrationFile.GUID, integration.GUID);          
        }
     
        #region Messages

        /// <summary>
        /// Ignores null messages and view models that are not IntegrationViewModel. The
        /// integration's GUID is used as both the file and the integration filter key.
        /// </summary>
        public void Handle(ChangeViewModelMessage message)
        {
            if(message == null)
            {
                return;
            }            
            IntegrationViewModel integrationViewModel = message.ViewModel as IntegrationViewModel;
            if(integrationViewModel == null)
            {
                return;
            }
            UpdateMessageViewModel(IntegrationServer, integrationViewModel.Integration.GUID, integrationViewModel.Integration.GUID);
            HeaderViewModel = integrationViewModel;
            // The content collection is replaced only when the current content screen is an
            // ICollectionViewModel.
            if (this.ContentViewModel is ICollectionViewModel)
            {
                ICollectionViewModel collectionViewModel = this.ContentViewModel as ICollectionViewModel;
                collectionViewModel.ModelCollection = message.ModelCollection;
            }
        }

        /// <summary>
        /// Each message view model is created at most once per page. It is created the first time a
        /// server with a MessageWatcher arrives. Later calls only retarget the filters, even for a
        /// different server.
        /// </summary>
        private void UpdateMessageViewModel(IntegrationServer integrationServer, Guid integrationFileFilterKey, Guid integrationFilterKey)
        {
            if (integrationServer != null && integrationServer.MessageWatcher != null &&
                MessagesViewModel == null)
            {
                MessagesViewModel = new MessagesViewModel(integrationServer.MessageWatcher);
                MessagesViewModel.ConductWith(this);
            }
            // MessagesViewModel is typed as IScreen in the base page, hence the type check.
            if (MessagesViewModel is MessagesViewModel)
            {
                MessagesViewModel messagesViewModel = MessagesViewModel as MessagesViewModel;
                messagesViewModel.IntegrationFileFilterKey = integrationFileFilterKey;
                messagesViewModel.IntegrationFilterKey = integrationFilterKey;
                // Reads the server's file collection, so integrationServer must be non-null
                // whenever a messages view model already exists.
                messagesViewModel.HistoryFilterItems = integrationServer.IntegrationFileCollection.HistoryFilterList;
                if (integrationServer != null)
                {
                    messagesViewModel.ServiceInstanceNameFilterKey = integrationServer.ServiceConnectionInfo.ServiceInstanceName;
                }
            }

            if (integrationServer != null && integrationServer.MessageWatcher != null
                && HistoryMessagesViewModel == null)
            {
                HistoryMessagesViewModel = new HistoryMessagesViewModel(integrationServer.MessageWatcher);
                HistoryMessagesViewModel.ConductWith(this);
            }
            // Mirrors the block above for the history view.
            if (HistoryMessagesViewModel != null)
            {
                HistoryMessagesViewModel messagesViewModel = HistoryMessagesViewModel;
                messagesViewModel.IntegrationFileFilterKey = integrationFileFilterKey;
                messagesViewModel.IntegrationFilterKey = integrationFilterKey;
                messagesViewModel.HistoryFilterItems = integrationServer.IntegrationFileCollection.HistoryFilterList;                
                if (integrationServer != null)
                {
                    messagesViewModel.ServiceInstanceNameFilterKey = integrationServer.ServiceConnectionInfo.ServiceInstanceName;
                }
            }            
        }

        #endregion
        /// <summary>
        /// Identifies this screen as the Integrations page.
        /// </summary>
        public PageIdentifiers ID
        {
            get { return PageIdentifiers.Integrations; }
        }
    }    
}
