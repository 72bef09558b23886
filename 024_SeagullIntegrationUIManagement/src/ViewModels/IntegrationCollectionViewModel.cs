/*
 * A screen that shows an IntegrationCollection in a grid, with per-row start and stop commands and
 * a grid height derived from the row count. The commands are RelayCommands that call the button
 * handlers. Each handler checks the administer permission, shows a busy cursor, then calls Start
 * or Stop on the Integration passed as the command parameter. Detail and performance requests for
 * the selected row are published through the event aggregator. The error dialog is opened
 * directly.
 */
using System.Linq.Expressions;
using Caliburn.Micro;
using System.Windows;
using Seagull.IntegrationUI.Management.Models;
using Seagull.Framework.Logging;
using Seagull.IntegrationUI.Management.ViewModels.Messages;
using System.Windows.Input;
using Ninject;
using Seagull.Framework.Exceptions;
using DevExpress.Xpf.Grid;
using Seagull.Wpf;
using Seagull.IntegrationUI.Management.Utilities;

namespace Seagull.IntegrationUI.Management.ViewModels
{
    public class IntegrationCollectionViewModel : Screen 
    {
        private static Log _log = new Log();
        private IEventAggregator _eventAggregator;
        private IntegrationCollection _integrationCollection;
        /// <summary>
        /// Static, so every instance shares these command fields. Each constructor replaces them,
        /// and the lambdas capture that newest instance.
        /// </summary>
        private static ICommand _startIntegrationCommand;
        private static ICommand _stopIntegrationCommand;
        private Integration _selectedIntegrationInGrid;

        [Inject]
        public IntegrationCollectionViewModel()           
        {
            _eventAggregator = IoC.Get<IEventAggregator>();
            // Commands are built here with only an execute delegate, capturing this view model.
            _startIntegrationCommand = new RelayCommand(
            param =>
            {
                StartIntegrationButtonClicked(param);
            });
            _stopIntegrationCommand = new RelayCommand(
            param =>
            {
                StopIntegrationButtonClicked(param);
            });
        }

        #region Properties

        public IntegrationCollection IntegrationCollection
        {
            get
            {
                return _integrationCollection;
            }
            set
            {
                _integrationCollection = value;
                NotifyOfPropertyChange(() => IntegrationCollection);
            }
        }

        /// <summary>
        /// Reads the collection without a null check, so IntegrationCollection must be set before a
        /// binding asks for it.
        /// </summary>
        public bool CanStart
        {
            get
            {
                return _integrationCollection.CanStart;
            }
        }

        /// <summary>
        /// Only if the integration in running, set as true
        /// </summary>
        public bool CanStop
        {
            get
            {
                return _integrationCollection.CanStop;
            }
        }

        public Integration SelectedIntegrationInGrid
        {
            get { return _selectedIntegrationInGrid; }
            set { _selectedIntegrationInGrid = value; NotifyOfPropertyChange(() => SelectedIntegrationInGrid); }
        }

        /// <summary>
        /// Allows 30 units per row plus 30 more, capped at 1000. For example, 5 rows give 180 and
        /// 34 rows give 1050, which is capped to 1000. No collection gives 0.
        /// </summary>
        public int IntegrationCollectionGridMaxHeight
        {
            get
            {
                int value = 0;
                if (this._integrationCollection!=null)
                    value = (this._integrationCollection.Count * 30) + 30;

                if (value > 1000)                
                {
                    value = 1000;
                }

                return value;
            }
        }
        #endregion

        # region Commands

        public ICommand StopIntegrationCommand
        {           
            get
            {
                if (_stopIntegrationCommand == null)
                {
                    _stopIntegrationCommand = new RelayCommand(
                    param =>
                    {
                        StopIntegrationButtonClicked(param);
                    },
                    param => CanClick
                    );
                }
                return _stopIntegrationCommand;
            }            
        }

        public ICommand StartIntegrationCommand
        {            
            get
            {
                if (_startIntegrationCommand == null)
                {
                    _startIntegrationCommand = new RelayCommand(
                    param =>
                    {
                        StartIntegrationButtonClicked(param);
                    },
                    param => CanClick
                    );
                }
                return _startIntegrationCommand;
            }            
        }

        private void StartIntegrationButtonClicked(object obj)
        {
            // Without permission the click is silently ignored, and no busy cursor is shown.
            if (!Utility.HasPermissionToAdministerIntegrations())
            {
                return;
            }
            BusyCursor.Wait();
            // A parameter that is not an Integration leaves nothing started, though the busy
            // cursor has already been requested.
            Integration integration = obj as Integration;
            if (integration != null)
            {
                integration.Start();                
            }
        }

        private void StopIntegrationButtonClicked(object obj)
        {
            if (!Utility.HasPermissionToAdministerIntegrations())
            {
                return;
            }
            BusyCursor.Wait();
            Integration integration = obj as Integration;
            if (integration != null)
            {
                integration.Stop(); 
            }          
        }      

        private bool CanClick
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Publishes whatever row is selected, which can be null.
        /// </summary>
        public void ShowIntegrationPerformance()
        {
            _eventAggregator.Publish(
                new ShowIntegrationPerformanceViewMessage(SelectedIntegrationInGrid)
                );
        }       

        public void ShowIntegrationDetails()
        {
            BusyCursor.Wait();
            if (this._eventAggregator != null)
            {
                _eventAggregator.Publish(new SelectIntegrationMessage(this.SelectedIntegrationInGrid));
            }
        }

        public void ShowErrorMessagesDialog(Integration integration)
        {
            if(integration == null)            
            {
                return;
            }
            BusyCursor.Wait();
            // Shows only the integration's name and its last error message.
            var dialog = new ErrorMessagesViewModel { Name = integration.Name, LastErrorMessage = integration.LastErrorMessage };
            dialog.ShowDialog();                         
        }        

        #endregion

        /// <summary>
        /// Re-raises the change for the same collection instance so bindings read it again.
        /// </summary>
        public void RefreshConnection()                        
        {
            //Force grid to refresh
            NotifyOfPropertyChange(() => IntegrationCollection);
        }

        #region Init
        /// <summary>
        /// Ignores null and assigns the field without raising a property change.
        /// </summary>
        private void InitializeViewModels(IntegrationCollection integrationCollection)
        {            
            if(integrationCollection == null)
            {
                return;
            }
            _integrationCollection = integrationCollection;            
        }       
        #endregion
    }
}
