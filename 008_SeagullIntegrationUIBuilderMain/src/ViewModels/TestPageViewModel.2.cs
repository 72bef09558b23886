/*
 * Drives the test pane: a conductor holding an error view, a loading view and an integration
 * dashboard, of which one is active at a time. Editor messages and service callbacks do not deploy
 * directly. Instead they record pending state in _isDirty, _forceDeployment and
 * _selectedIntegration, which DeployActiveDocument consumes while the pane is active. Deployment
 * runs on a background task that compares checksums with the test service, redeploys the
 * document's main integration file when needed, then returns to the UI thread to show the
 * dashboard or an error. While the pane is inactive, state builds up and is applied on the next
 * activation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Caliburn.Micro;
using Ninject;
using Seagull.Framework.Logging;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.Models.Interfaces;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Management.Models;
using Seagull.IntegrationUI.Management.ViewModels;
using Seagull.Services.Integration.Management;
using Seagull.Framework.Extensions;
using Seagull.Framework.Services;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Messages;
using Seagull.IntegrationUI.Messaging;
using Seagull.Services.Integration;
using Seagull.UI.Core.DialogManagement;
using Log = Seagull.Framework.Logging.Log;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels
{
	public class TestPageViewModel : Conductor<IScreen>.Collection.OneActive,
		ITabPageViewModel,
		IHandle<TryLoadAgainMessage>,
		IHandle<IntegrationChangeMessage>,
		IHandle<IntegrationActionPropertyChangeMessage>,
		IHandle<TestPanelVisibilityChangeMessage>,
		IHelpIndexProvider
	{
		//---------------------------------------------------------
		[Inject]
		public TestPageViewModel()
		{
			var eventAggregator = IoC.Get<IEventAggregator>();
			// Read from application configuration, defaulting to false. When true, deployment
			// checks also trace client and service checksums and XML.
			_debugDeploymentUpdates = AppConfigExtensions.Get<bool>("TestView.DebugDeployments", false);

			DisplayName = Resources.TestPageTitle;

			// Subscribing in the constructor means the Handle methods can run before the pane is
			// ever activated; until IsViewActive is true they only record state.
			eventAggregator.Subscribe(this);
			_document = IoC.Get<DocumentModel>();

			TestPageErrorViewModel = new TestPageErrorViewModel();
			Items.Add(TestPageErrorViewModel);

			TestPageLoadingViewModel = new TestPageLoadingViewModel();
			Items.Add(TestPageLoadingViewModel);

			// The watcher uses this machine at the configured service port, or the default port,
			// and watches both listed service sources. It is started once, here.
			var messageWtatcher = IoC.Get<MessageWatcher>();
			messageWtatcher.MessageServer = Environment.MachineName;
			messageWtatcher.MessageServerPort = AppConfigExtensions.Get<int>(
				"ServiceSettings.DefaultPort",
				ServiceConstants.DefaultServicePort);
			messageWtatcher.ServiceSourcesToWatch.Add("Service.Integration.Server:Service-Test");
			messageWtatcher.ServiceSourcesToWatch.Add("Service.Integration.Server:Service");
			messageWtatcher.Start();

			IntegrationManagementViewModel = new MainIntegrationDashboardViewModel();
			IntegrationManagementViewModel.ConductWith(this);
			IntegrationManagementViewModel.ShowNavigationButton = false;

			// When the integration service stops, only a property notification is raised so the
			// view rebinds the dashboard.
			IntegrationManagementViewModel.OnIntegrationServiceStopped =
				() => NotifyOfPropertyChange(() => IntegrationManagementViewModel);

			// Runs on the UI thread, where the message handlers also update the pending fields. If
			// the pane is active, the document is redeployed at once with force. Otherwise dirty
			// and force are recorded so the next OnActivate redeploys it.
			IntegrationManagementViewModel.OnIntegrationServiceRunning = () =>
				Caliburn.Micro.Execute.OnUIThread(() =>
					{
						if (IsViewActive)
						{
							_isDirty = true;
							const bool forceDeployment = true;
							var selectIntegration = Guid.Empty;
							DeployActiveDocument(forceDeployment, selectIntegration);
						}
						else
						{
							_isDirty = true;
							_selectedIntegration = Guid.Empty;
							_forceDeployment = true;
						}
					});

			Items.Add(IntegrationManagementViewModel);
			// Loading is the first view shown until a deployment pass switches to the dashboard or
			// the error view.
			ActivateItem(TestPageLoadingViewModel);
		}

		/// <summary>
		/// Serialises the background deployment tasks, so the remove-then-deploy steps of one task
		/// cannot interleave with those of another.
		/// </summary>
		private readonly object _viewModelLock = new object();
		private DocumentModel _document;
		/// <summary>
		/// Pending-deployment state, together with the next two fields: handlers and callbacks set
		/// it, and DeployActiveDocument reads and resets it.
		/// </summary>
		private bool _isDirty;
		private bool _forceDeployment;
		private Guid _selectedIntegration = Guid.Empty;
		/// <summary>
		/// Holds an IntegrationChangeMessage received while the pane was inactive, so it can be
		/// replayed when a TestPanelVisibilityChangeMessage makes the pane active. It is cleared
		/// only when a change arrives while the pane is active.
		/// </summary>
		private IntegrationChangeMessage _lastNonActiveIntegrationChangeMessage;
		private MainIntegrationDashboardViewModel _integrationManagementViewModel;
		private TestPageErrorViewModel _testPageErrorViewModel;
		private TestPageLoadingViewModel _testPageLoadingViewModel;
		private bool _isPanelVisible = true;
		private bool _isPanelActive = true;
		private bool _isActive;
		private bool _debugDeploymentUpdates;
		private static Log _log = new Log();

		#region Debug Message (Builder->Watch)
		//---------------------------------------------------------
		public void DoHelp()
		{
			HelpHelper.ShowBuilderHelp(HelpIndex);
		}
		//---------------------------------------------------------
		public string HelpIndex
		{
			get { return @"Testing_TestPane.htm"; }
		}

		//---------------------------------------------------------
		public MainIntegrationDashboardViewModel IntegrationManagementViewModel
		{
			get { return _integrationManagementViewModel; }
			set
			{
				_integrationManagementViewModel = value;
				NotifyOfPropertyChange(() => IntegrationManagementViewModel);
			}
		}

		//---------------------------------------------------------
		public TestPageErrorViewModel TestPageErrorViewModel
		{
			get { return _testPageErrorViewModel; }
			set
			{
				_testPageErrorViewModel = value;
				NotifyOfPropertyChange(() => TestPageErrorViewModel);
			}
		}

		//---------------------------------------------------------
		public TestPageLoadingViewModel TestPageLoadingViewModel
		{
			get { return _testPageLoadingViewModel; }
			set
			{
				_testPageLoadingViewModel = value;
				NotifyOfPropertyChange(() => TestPageLoadingViewModel);
			}
		}

		//--------------------------------------------------------- 
		public bool IsPanelVisible
		{
			get { return _isPanelVisible; }
			set
			{
				_isPanelVisible = value;
				NotifyOfPropertyChange(() => IsPanelVisible);
			}
		}

		//--------------------------------------------------------- 
		public bool IsPanelActive
		{
			get { return _isPanelActive; }
			set
			{
				_isPanelActive = value;
				NotifyOfPropertyChange(() => IsPanelActive);
			}
		}

		//---------------------------------------------------------
		public bool ShowAllIntegrations { get; set; }

		//---------------------------------------------------------
		public void DisposeServiceResources()
		{
			// Stops the dashboard's monitors when a dashboard exists and does nothing otherwise.
			// It runs on every deactivation.
			if (IntegrationManagementViewModel != null)
			{
				IntegrationManagementViewModel.StopMonitors();
			}
		}

		//---------------------------------------------------------
		protected override void OnActivate()
		{
			// Deploys before base activation using the pending force and selection fields. If
			// nothing is marked dirty, no deployment happens.
			DeployActiveDocument(_forceDeployment, _selectedIntegration);
			base.OnActivate();
		}

		//---------------------------------------------------------
		protected override void OnDeactivate(bool close)
		{
			// After deactivating, the monitors are stopped and the pane is marked inactive, so
			// later messages only record state.
			base.OnDeactivate(close);
			DisposeServiceResources();
			IsViewActive = false;
		}
		#endregion

		#region Editing Doc Changes

		//---------------------------------------------------------
		public bool IsViewActive
		{
			// False whenever the document disables test-view messages, even while the panel is
			// shown; every deployment path checks this.
			get { return _isActive && !_document.DisableSendingTestViewMessages; }
			private set { _isActive = value; }
		}

		//Try Load View Message (Usually sent with the Test Timer after a period of not available...
		//---------------------------------------------------------
		public void Handle(TryLoadAgainMessage message)
		{
			// Acts only while active: it rediscovers the service instances, then forces a redeploy
			// with no integration selected.
			if (!IsViewActive) return;

			var builderIntegrationServices = IoC.Get<BuilderIntegrationServices>();
			builderIntegrationServices.FindServiceInstances();

			_isDirty = true;
			const bool forceDeployment = true;
			var selectIntegration = Guid.Empty;
			DeployActiveDocument(forceDeployment, selectIntegration);
		}

		//Main Integration Change -- etc Integration Tree Change
		//Does not contain the Integration Name....
		//---------------------------------------------------------
		public void Handle(IntegrationChangeMessage message)
		{
			if (message == null) return;

			// The message is remembered only while the pane is inactive, and a change received
			// while active clears the remembered one. Its state is applied either way but is
			// deployed at once only when active.
			_lastNonActiveIntegrationChangeMessage = !IsViewActive ? message : null;
			DeployIntegrationChangeMessage(message);
			if (IsViewActive) OnActivate();
		}

		//Same Integration Internal Changed...
		//---------------------------------------------------------
		public void Handle(IntegrationActionPropertyChangeMessage message)
		{
			if (message == null) return;

			// Marks the document dirty without force, so a redeploy happens only if the service
			// checksum differs. Any pending selection is dropped.
			_isDirty = true;
			_selectedIntegration = Guid.Empty;
			_forceDeployment = false;
			if (IsViewActive) OnActivate();
		}

		//---------------------------------------------------------
		public void Handle(TestPanelVisibilityChangeMessage message)
		{
			if (message == null) return;

			// Sets _isActive. The getter still reports false when the document disables test-view
			// messages, and in that case the deactivate branch below runs.
			IsViewActive = message.IsVisible;
			if (IsViewActive == true) //Just Activated...
			{
				// Replays the change missed while inactive so its selection or force applies to
				// this activation. The stored message is not cleared here.
				if (_lastNonActiveIntegrationChangeMessage != null)
				{
					DeployIntegrationChangeMessage(_lastNonActiveIntegrationChangeMessage);
				}
				OnActivate();
			}
			else //Just Deactived...
			{
				OnDeactivate(false);
			}
		}
		#endregion

		//---------------------------------------------------------
		private void DeployActiveDocument()
		{
			const bool forceDeployment = false;
			var selectIntegration = Guid.Empty;
			DeployActiveDocument(forceDeployment, selectIntegration);
		}

		//---------------------------------------------------------
		private void DeployActiveDocument(bool forceDeployment, Guid selectIntegration)
		{
			// Three guards: no document, pane inactive, or nothing pending. The parameters, not
			// the fields, decide force and selection for this pass.
			if (_document == null) return;
			if (IsViewActive == false) return;
			if (_isDirty == false) return;

			_log.Trace("Deploying Active Document...");
			_log.Trace("Force Deployment: {0}", _forceDeployment.ToString());
			_log.Trace("Selected Integration: {0}", _selectedIntegration.ToString());

			// Pending state is reset before the work starts, so a change arriving during
			// deployment marks the document dirty again for the next pass.
			_isDirty = false;
			_forceDeployment = false;
			_selectedIntegration = Guid.Empty;
			var builderIntegrationServices = IoC.Get<BuilderIntegrationServices>();
			// This static wait runs on the calling thread, before the running-instance check
			// below.
			BuilderIntegrationServices.WaitUntilServicesAreRunning();

			// Without a running test instance the error view is shown. Because pending state is
			// already reset, only a new message or callback triggers another attempt.
			if (!builderIntegrationServices.IsTestProductionServiceInstanceRunning)
			{
				var message = Resources.Msg_TestServicesUnavailable;
				TestPageErrorViewModel.Message = message;
				ActivateItem(TestPageErrorViewModel);
				return;
			}

			// A main file with no actions has nothing to test, so the error view is shown instead
			// of deploying.
			if (_document.MainIntegartionFile.Actions.Count == 0)
			{
				var message = Resources.Msg_TestPage_NoIntegrationsToLoad;
				TestPageErrorViewModel.Message = message;
				ActivateItem(TestPageErrorViewModel);
				return;
			}

			// Captured on the calling thread so the task deploys the document as it was at this
			// moment, including its XML.
			var path = _document.TestServiceInstanceName;
			var sourcePath = _document.FileName;
			var docGuid = _document.MainIntegartionFile.GUID;
			var xmlContent = _document.MainIntegartionFile.ToXML();

			Task.Factory.StartNew(
				() =>
					{
						try
						{
							// Only one deployment runs at a time; a second task waits here until
							// the first has finished its service calls and posted its UI updates.
							lock (_viewModelLock)
							{
								var serviceInfo = GetServiceConnectionInfo(docGuid);
								var bis = new IntegrationService(Environment.MachineName, path);
								var serviceIntegrationFiles = bis.GetIntegrationFileCollection(_debugDeploymentUpdates);

								if (_debugDeploymentUpdates)
								{
									_log.Trace(
										"------ Deploy Check: Client Integration File: Checksum: {0}",
										_document.MainIntegartionFile.Checksum);
									_log.Trace(_document.MainIntegartionFile.ToXML());
								}

								// Deploys when forced, or when the service copy is missing or has
								// a different checksum. Otherwise the deployed copy is left in
								// place and only the selection and activation below run.
								if (forceDeployment || IsDeploymentRequired(serviceIntegrationFiles))
								{
									Execute.OnUIThread(() => ActivateItem(TestPageLoadingViewModel));

									// Any existing copy with the same GUID is removed first, then
									// the XML snapshot is deployed as a test file.
									bis.RemoveIntegrationFile(docGuid);

									var deploySettings = new DeploySettings();
									deploySettings.SourcePath = sourcePath;
									deploySettings.XMLContent = xmlContent;
									deploySettings.IsTest = true;

									DeployMethod deployMethod;
									bis.DeployIntegrationFileFromContent(deploySettings, out deployMethod);

									// The dashboard is reinitialised, filtered to this document's
									// GUID, only after a fresh deployment.
									Execute.OnUIThread(
										() => IntegrationManagementViewModel.InitializeForIntegrationBuilder(serviceInfo));
								}

								//Lets Select our dude...
								Execute.OnUIThread(() =>
									{
										// Selects the requested integration unless none was
										// requested or ShowAllIntegrations is set. The dashboard
										// is activated after every pass that reaches this point.
										if (selectIntegration != Guid.Empty && ShowAllIntegrations == false)
										{
											IntegrationManagementViewModel.SelectIntegration(
												serviceInfo, docGuid, selectIntegration);
										}
										ActivateItem(IntegrationManagementViewModel);
									});

							}
						}
						catch (Exception e)
						{
							// Any exception in the task, including from service calls, ends up
							// here. The flattened message is logged and then shown in the error
							// view on the UI thread.
							var message = string.Format(Resources.Msg_DeployToBuilderIntegrationServiceFailed,
							                            e.FlattenMessage());
							_log.Error(message);
							Execute.OnUIThread(() =>
								{
									TestPageErrorViewModel.Message = message;
									ActivateItem(TestPageErrorViewModel);
								});
						}
					});
		}

		//---------------------------------------------------------
		private bool IsDeploymentRequired(List<IntegrationFile> serviceIntegrationFiles)
		{
			// Returns true when a redeploy is needed: a null list, no service copy with the
			// document's GUID, or a checksum mismatch. Example: the service reports checksum X for
			// that GUID while the document has Y, so it returns true; equal checksums return
			// false.
			if (serviceIntegrationFiles == null)
			{
				return true;
			}

			// Reads the document's current GUID, and below its current checksum, rather than the
			// snapshot taken before the task started.
			var serviceIntegrationFile = serviceIntegrationFiles.Find(x => x.GUID == _document.MainIntegartionFile.GUID);

			if (serviceIntegrationFile == null)
			{
				return true;
			}

			if (serviceIntegrationFiles.Count <= 0)
			{
				return true;
			}

			if (_debugDeploymentUpdates)
			{
				_log.Trace("------ Deploy Check: Service Integration File: Checksum: {0}", serviceIntegrationFile.Checksum);
				_log.Trace(serviceIntegrationFile.ContextXml);
			}
			if (serviceIntegrationFile.Checksum != _document.MainIntegartionFile.Checksum)
			{
				return true;
			}

			return false;
		}

		//---------------------------------------------------------
		private IntegrationServiceConnectionInfo GetServiceConnectionInfo(Guid documentGuid)
		{
			// Targets this machine, the document's test instance and the configured port. The
			// filter list limits the dashboard to this document's integration file.
			var serviceInfo =
				new IntegrationServiceConnectionInfo
					{
						Address = Environment.MachineName,
						ServiceInstanceName = _document.TestServiceInstanceName,
						ServicePort =
							AppConfigExtensions.Get<int>("ServiceSettings.DefaultPort",
									   ServiceConstants.DefaultServicePort),
						IntegrationFileFilterList = { documentGuid }
					};
			return serviceInfo;
		}

		//---------------------------------------------------------
		private void DeployIntegrationChangeMessage(IntegrationChangeMessage message)
		{
			if (message == null) return;

			// Every case marks the document dirty. New and SelectionChanged keep force off and
			// request selection of the message's integration. Delete forces a redeploy regardless
			// of checksums and selects nothing. Unknown types behave like SelectionChanged.
			switch (message.Type)
			{
				case IntegrationChangeMessage.ChangeType.New:
					_isDirty = true;
					_forceDeployment = false;
					_selectedIntegration = message.IntegrationGUID;
					break;

				case IntegrationChangeMessage.ChangeType.Delete:
					_isDirty = true;
					_forceDeployment = true;
					_selectedIntegration = Guid.Empty;
					break;

				case IntegrationChangeMessage.ChangeType.SelectionChanged:
				default:
					_isDirty = true;
					_forceDeployment = false;
					_selectedIntegration = message.IntegrationGUID;
					break;
			}
		}
	}
}
