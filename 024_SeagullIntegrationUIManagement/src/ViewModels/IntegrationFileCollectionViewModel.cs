/*
 * Presents an IntegrationFileCollection model as a bindable list of IntegrationFileViewModel items
 * through a LinkedBindableCollection, which maps each model to its view model and back. Selecting
 * a view model writes the matching model into the collection's ActiveItem. After each change,
 * NotifyControls re-raises the Can guards and the selection. Load, Remove, Reload and
 * RefreshConnection change the model collection. Two event-aggregator handlers remove a file on
 * request and show the performance view, with a refresh timer, for a single integration.
 * Initialize must have run with a non-null collection before the list, guards or selection are
 * used.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using Caliburn.Micro;
using Ninject;
using Seagull.Framework.Logging;
using Seagull.IntegrationUI.Management.Models;
using Seagull.IntegrationUI.Management.Models.Interfaces;
using Seagull.IntegrationUI.Management.ViewModels.Interfaces;
using Seagull.IntegrationUI.Management.ViewModels.Messages;
using Seagull.IntegrationUI.Management.Utilities;
using Seagull.Librarian.LocationSetup;
using Seagull.Wpf.Mvvm;
using Seagull.Wpf.Mvvm.Services;
using Action = System.Action;

namespace Seagull.IntegrationUI.Management.ViewModels
{
    public class IntegrationFileCollectionViewModel : Screen, IHandle<RemoveIntegrationFileMessage>, ICollectionViewModel, IHandle<ShowIntegrationPerformanceViewMessage>
    {
        private static Log _log = new Log();
        private readonly IKernel _kernel;
        private readonly IEventAggregator _eventAggregator;
        private readonly INotification _notification;
        /// <summary>
        /// Built once in Initialize. Indexing it with a view model gives the model, and indexing it
        /// with a model gives the view model; every selection path relies on this.
        /// </summary>
        private LinkedBindableCollection<IntegrationFileViewModel, IntegrationFile> _integrationFileViewModels;
        private IntegrationFileCollection _integrationFileCollection;
        private IntegrationFileDialog _fileDialog;
        private IntegrationFileViewModel _selectedIntegrationFileViewModel;
        private IntegrationViewModel _selectedIntegrationViewModel;
        private DotNetLocationManager _folderLocationManager = new DotNetLocationManager();
        private object _refreshConnectionLock = new object();
        private bool _skipRefresh;
        private object _skipRefreshLock = new object();

        /// <summary>
        /// Services are resolved from the Caliburn IoC container rather than injected. A null
        /// collection leaves the list unbuilt until ModelCollection is set.
        /// </summary>
        [Inject]
        public IntegrationFileCollectionViewModel(IntegrationFileCollection integrationFileCollection)
        {
            _kernel = IoC.Get<IKernel>();
            _eventAggregator = IoC.Get<IEventAggregator>();
            _notification = IoC.Get<INotification>();
            _fileDialog = IoC.Get<IntegrationFileDialog>();

            Initialize(integrationFileCollection);

            if (_eventAggregator != null)
            {
                _eventAggregator.Subscribe(this);
            }
        }

        public IModelCollection ModelCollection
        {
            get { return _integrationFileViewModels.Source as IModelCollection; }
            // Values that are not an IntegrationFileCollection are ignored. Initialize builds the
            // list only on its first call, so later assignments swap the tracked collection and
            // the linked list's Source here. The CollectionChanged handler stays on the first
            // collection.
            set
            {
                if (!(value is IntegrationFileCollection))
                {
                    return;
                }

                Initialize(value as IntegrationFileCollection);

                if (value is IntegrationFileCollection)
                {
                    _integrationFileCollection = value as IntegrationFileCollection;
                }

                _integrationFileViewModels.Source = value as BindableCollection<IntegrationFile>;
                NotifyOfPropertyChange(() => ModelCollection);
            }
        }

        /// <summary>
        /// These follow Caliburn.Micro's CanX guard convention for the Load, Remove and Reload
        /// actions. Remove and Reload also need a selection.
        /// </summary>
        public bool CanLoad
        {
            get { return _integrationFileCollection.CanLoad; }
        }

        public bool CanRemove
        {
            get { return _integrationFileCollection.CanRemove && SelectedIntegrationFileViewModel != null; }
        }

        public bool CanReload
        {
            get { return _integrationFileCollection.CanReload && SelectedIntegrationFileViewModel != null; }
        }

        public ObservableCollection<IntegrationFileViewModel> IntegrationFileCollectionViewModels
        {
            get { return _integrationFileViewModels; }
        }

        public IntegrationFileViewModel SelectedIntegrationFileViewModel
        {
            get { return _selectedIntegrationFileViewModel; }
            // Keeps the model's ActiveItem in step with the UI selection by translating the view
            // model to its model through the linked list. It then refreshes the guards that depend
            // on the selection.
            set
            {
                _selectedIntegrationFileViewModel = value;
                if (value == null)
                {
                    _integrationFileCollection.ActiveItem = null;
                }
                else
                {
                    _integrationFileCollection.ActiveItem = _integrationFileViewModels[value];
                }
                NotifyControls();
            }
        }

        /// <summary>
        /// The model behind the current selection, or null when nothing is selected.
        /// </summary>
        private IntegrationFile SelectedIntegrationFile
        {
            get
            {
                if (SelectedIntegrationFileViewModel == null)
                {
                    return null;
                }

                return _integrationFileViewModels[SelectedIntegrationFileViewModel];
            }
        }

        public IntegrationViewModel SelectedIntegrationViewModel
        {
            get { return _selectedIntegrationViewModel; }
            set
            {
                _selectedIntegrationViewModel = value;
                NotifyOfPropertyChange(() => SelectedIntegrationViewModel);
            }
        }

        /// <summary>
        /// Collapsed until a ShowIntegrationPerformanceViewMessage supplies an integration, and
        /// again after that integration's file is removed.
        /// </summary>
        public Visibility ShowIntegrationPerformanceView
        {
            get
            {
                if (SelectedIntegrationViewModel == null)
                    return Visibility.Collapsed;
                return Visibility.Visible;
            }
        }

        /// <summary>
        /// Opens the file dialog and loads the chosen path inside its callback. Any error messages
        /// from the load are joined one per line and shown in a dialog named after the file without
        /// its extension. The code after Open sees the loaded file only if the callback ran before
        /// Open returned; in that case the new file becomes the selection.
        /// </summary>
        public void Load()
        {
            IntegrationFile integrationFile = null;
            _fileDialog.Open((string selectedFileName) =>
            {
                List<String> errorMessages = null;
                if (_integrationFileCollection != null)
                {
                    integrationFile = _integrationFileCollection.Load(selectedFileName, out errorMessages);
                }

                if (errorMessages != null && errorMessages.Count > 0)
                {
                    StringBuilder errors = new StringBuilder();
                    foreach (var errorMessage in errorMessages)
                    {
                        errors.AppendLine(errorMessage);
                    }
                    new ErrorMessagesViewModel()
                    {
                        Name = Path.GetFileNameWithoutExtension(selectedFileName),
                        LastErrorMessage = errors.ToString()
                    }.ShowDialog();
                }
            });

            if (integrationFile != null)
            {
                SelectedIntegrationFileViewModel = _integrationFileViewModels[integrationFile];
            }
            
            NotifyControls();

            if (integrationFile != null)
            {
                SkipRefresh = true;
            }

            NotifyOfPropertyChange(() => IntegrationFileCollectionViewModels);
        }

        public void Remove()
        {
            try
            {
                IntegrationFile removedIntegrationFile = SelectedIntegrationFile;
                if (removedIntegrationFile == null)
                {
                    return;
                }

                // Selection moves to the item before the removed one, or to the new first item.
                // Example: removing index 2 selects index 1. Removing index 0 selects the former
                // index 1, which is index 0 after the removal.
                int index = _integrationFileCollection.IndexOf(removedIntegrationFile) - 1;
                if (index < 0)
                {
                    index = 0;
                }

                _integrationFileCollection.Remove(removedIntegrationFile.GUID);
                // An empty collection clears the selection, and through the setter also clears the
                // model's ActiveItem.
                if (_integrationFileViewModels.Source.Count == 0)
                {
                    SelectedIntegrationFileViewModel = null;
                }
                else
                {
                    var selectedIntegrationFile = _integrationFileViewModels.Source[index];
                    if (selectedIntegrationFile != null)
                    {
                        SelectedIntegrationFileViewModel = _integrationFileViewModels[selectedIntegrationFile];
                    }
                }

                NotifyControls();
                SkipRefresh = true;

                NotifyOfPropertyChange(() => IntegrationFileCollectionViewModels);
            }
            catch (Exception ex)
            {
                // A failed removal is reported as a warning notification instead of being
                // rethrown.
                string message = string.Format(Properties.Resources.IntegrationFile_UnableToRemove, SelectedIntegrationFile.Name,
                                               ex.Message);
                _notification.Notify(message, Properties.Resources.MessageHeader, NotificationResultOption.OkOnly, NotificationImage.Warning, NotificationResult.Ok);
            }
        }

        /// <summary>
        /// Reloads through the model collection. An exception becomes a warning notification
        /// instead of propagating.
        /// </summary>
        public void Reload()
        {
            try
            {
                _integrationFileCollection.Reload();
                NotifyControls();
                SkipRefresh = true;
            }
            catch (Exception ex)
            {
                string message = string.Format(Properties.Resources.IntegrationFileDialog_UnableToOpen, "File.xml", ex.Message);
                _notification.Notify(message, Properties.Resources.MessageHeader, NotificationResultOption.OkOnly, NotificationImage.Warning, NotificationResult.Ok);
            }
        }
        
        /// <summary>
        /// Rebuilds the list from the service. It remembers the GUID of the selected file
        /// (Guid.Empty when none) and clears both the collection and the selection. It reloads only
        /// when a service client exists and IsAlive returns true. It then reselects the file with
        /// the same GUID if that file came back. If the service is not alive, the list stays empty.
        /// </summary>
        public void RefreshConnection()
        {
            Guid activeItemGuid = (SelectedIntegrationFile != null) ? SelectedIntegrationFile.GUID : Guid.Empty;
            _integrationFileCollection.Clear();
            SelectedIntegrationFileViewModel = null;

            if (_integrationFileCollection.ServiceClient != null && _integrationFileCollection.ServiceClient.IsAlive())
            {
                _integrationFileCollection.ServiceClient.LoadIntegrationFileCollection(_integrationFileCollection);
            }

            if (activeItemGuid != Guid.Empty && _integrationFileCollection.Count > 0)
            {
                var selectedIntegrationFile = _integrationFileCollection.Where(integrationFile => integrationFile.GUID == activeItemGuid).FirstOrDefault();
                if (selectedIntegrationFile != null)
                {
                    SelectedIntegrationFileViewModel = _integrationFileViewModels[selectedIntegrationFile];
                }
            }
        }

        /// <summary>
        /// Every read and write goes through _skipRefreshLock.
        /// </summary>
        private bool SkipRefresh
        {
            get
            {
                lock (_skipRefreshLock)
                {
                    return _skipRefresh;
                }
            }
            set
            {
                lock (_skipRefreshLock)
                {
                    _skipRefresh = value;
                }
            }
        }

        #region Notification Methods

        private void IntegrationFileCollection_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            NotifyControls();
        }
    
        /// <summary>
        /// Called after every model change so that CanLoad, CanRemove, CanReload and the selection
        /// binding are re-evaluated.
        /// </summary>
        private void NotifyControls()
        {
            NotifyOfPropertyChange(() => CanLoad);
            NotifyOfPropertyChange(() => CanRemove);
            NotifyOfPropertyChange(() => CanReload);
            NotifyOfPropertyChange(() => SelectedIntegrationFileViewModel);
        }
        #endregion Notification Methods
    
        #region Helper Methods

        /// <summary>
        /// Does nothing for null, or once the list exists. The first call stores the collection,
        /// hooks CollectionChanged, builds the linked list with a factory that wraps each model in
        /// a new IntegrationFileViewModel, and takes any ActiveItem already set on the model as the
        /// selection.
        /// </summary>
        private void Initialize(IntegrationFileCollection integrationFileCollection)
        {
            if (integrationFileCollection == null)
            {
                return;
            }

            if (_integrationFileViewModels == null)
            {
                _integrationFileCollection = integrationFileCollection;
                integrationFileCollection.CollectionChanged += IntegrationFileCollection_CollectionChanged;
                _integrationFileViewModels = new LinkedBindableCollection<IntegrationFileViewModel, IntegrationFile>(integrationFileCollection, integrationFileItem => { return new IntegrationFileViewModel(integrationFileItem); });

                if (_integrationFileCollection.ActiveItem != null)
                {
                    SelectedIntegrationFileViewModel = _integrationFileViewModels[_integrationFileCollection.ActiveItem];
                }
            }
        }
        #endregion Helper Methods

        #region IHandle<RemoveIntegrationFileMessage> Members

        /// <summary>
        /// The message is dropped without permission to administer integrations. The file is
        /// selected first because Remove acts on the selection. If the performance view shows an
        /// integration from that file (matching file GUID), its timer is disposed and the view
        /// hidden before removal. DeletedIntegrationFileMessage is published after Remove returns.
        /// </summary>
        public void Handle(RemoveIntegrationFileMessage message)
        {
            if (message == null)
            {
                return;
            }

            if (message.IntegrationFileViewModel != null)
            {
                if (!Utility.HasPermissionToAdministerIntegrations())
                    return;

                SelectedIntegrationFileViewModel = message.IntegrationFileViewModel;
                if (SelectedIntegrationFileViewModel.IntegrationFile != null && SelectedIntegrationViewModel != null 
                    && SelectedIntegrationViewModel.Integration != null && SelectedIntegrationFileViewModel.IntegrationFile.GUID == SelectedIntegrationViewModel.Integration.IntegrationFileGUID)
                {
                    SelectedIntegrationViewModel.DisposeTimer();
                    SelectedIntegrationViewModel = null;
                    NotifyOfPropertyChange(() => ShowIntegrationPerformanceView);
                }
                Remove();

                _eventAggregator.Publish(new DeletedIntegrationFileMessage(message.IntegrationFileViewModel));
            }
        }

        #endregion

        #region IHandle<ShowIntegrationPerformanceViewMessage> Members

        /// <summary>
        /// The first message creates an IntegrationViewModel conducted by this screen. Later
        /// messages reuse it and dispose its current timer first. In both cases the integration is
        /// then replaced and a new timer created before the view is shown.
        /// </summary>
        public void Handle(ShowIntegrationPerformanceViewMessage message)
        {
            if (message == null)
            {
                return;
            }

            if (message.Integration == null)
            {
                return;
            }

            if (SelectedIntegrationViewModel == null)
            {
                SelectedIntegrationViewModel = new IntegrationViewModel(AppSource.AdminConsole, message.Integration);
                SelectedIntegrationViewModel.ConductWith(this);
            }
            else
            {
                SelectedIntegrationViewModel.DisposeTimer();
            }

            SelectedIntegrationViewModel.Integration = message.Integration;
            SelectedIntegrationViewModel.CreateTimer();

            NotifyOfPropertyChange(() => SelectedIntegrationViewModel);
            NotifyOfPropertyChange(() => ShowIntegrationPerformanceView);            
        }

        #endregion
    }
}
