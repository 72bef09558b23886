/*
 * Test pane screen that deploys the document's main integration file to a test service instance on
 * this machine, then shows a dashboard for it or an error screen. Event aggregator messages set
 * three pending fields (_isDirty, _forceDeployment, _selectedIntegration), and
 * DeployActiveDocument consumes and clears them. It only proceeds while the view is active and the
 * document is dirty. Deployment runs on a background task serialized by _viewModelLock, compares
 * checksums with the service's copy, and switches screens back on the UI thread. The last change
 * message that arrives while the pane is hidden is stored and replayed when the pane becomes
 * visible.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

using Caliburn.Micro;

using Ninject;

using Seagull.Framework;
using Seagull.Framework.Caliburn.Micro;
using Seagull.Framework.Extensions;
using Seagull.Framework.Logging;
using Seagull.Framework.Services;
using Seagull.Framework.User.ViewModels;
using Seagull.IntegrationUI.Builder.Main.Jobs;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.Models.Interfaces;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Messages;
using Seagull.IntegrationUI.Management.Models;
using Seagull.IntegrationUI.Management.ViewModels;
using Seagull.IntegrationUI.Messaging;
using Seagull.Services.Integration.Management;
using IntegrationFile = Seagull.Services.Integration.Management.IntegrationFile;
using DeployMethod = BarTender.Services.Integrations.DeployMethod;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels
{
	/// <summary>
	/// The conductor holds the error, loading and dashboard screens and activates one at a time to
	/// reflect the deployment state.
	/// </summary>
	public class TestPageViewModel : Conductor<IScreen>.Collection.OneActive, ITabPageViewModel,
		IHandle<TryLoadAgainMessage>, IHandle<IntegrationChangeMessage>, IHandle<IntegrationActionPropertyChangeMessage>,
		IHandle<TestPanelVisibilityChangeMessage>, IHelpIndexProvider
	{
		private static Log _log = new Log();

		[Inject]
		public TestPageViewModel()
		{
			// Serializes background deployment tasks so that two of them never remove and redeploy
			// the file at the same time.
			_viewModelLock = new object();
			_selectedIntegration = Guid.Empty;

			IsPanelVisible = true;
			IsPanelActive = true;

			var eg = IoC.Get<IEventAggregator>();
			// When enabled in config (default false), each deploy check traces the checksum and
			// XML on both the client and the service side.
			_debugDeploymentUpdates = AppConfigExtensions.Get<bool>("TestView.DebugDeployments", false);

			DisplayName = Resources.TestPageTitle;
			eg.Subscribe(this);
			_document = IoC.Get<DocumentModel>();

			TestPageErrorViewModel = new TestPageErrorViewModel();
			Items.Add(TestPageErrorViewModel);

			TestPageLoadingViewModel = new TestPageLoadingViewModel();
			Items.Add(TestPageLoadingViewModel);

			// The watcher listens on this machine, at the configured port or the service default,
			// for messages from the two integration server sources added below.
			var messageWatcher = IoC.Get<MessageWatcher>();
			messageWatcher.MessageServer = Environment.MachineName;
			messageWatcher.MessageServerPort = AppConfigExtensions.Get<int>("ServiceSettings.DefaultPort", ServiceConstants.DefaultServicePort);
			messageWatcher.ServiceSourcesToWatch.Add("Service.Integration.Server:Service-Test");
			messageWatcher.ServiceSourcesToWatch.Add("Service.Integration.Server:Service");
			messageWatcher.Start();

			IntegrationManagementViewModel = new MainIntegrationDashboardViewModel();
			IntegrationManagementViewModel.ConductWith(this);

			IntegrationManagementViewModel.ShowNavigationButton = false;

			// Re-raising the property change lets the view rebind the dashboard after the service
			// stops.
			IntegrationManagementViewModel.OnIntegrationServiceStopped =
				() => { this.NotifyOfPropertyChange(() => IntegrationManagementViewModel); };

			// When the service comes back, the document is marked dirty. If the view is active, it
			// is force-redeployed at once with no selection; otherwise a forced deployment is
			// queued for the next OnActivate.
			IntegrationManagementViewModel.OnIntegrationServiceRunning =
				() =>
				{
					Execute.OnUIThread(() =>
						{
							_isDirty = true;
							if (IsViewActive)
								DeployActiveDocument(true, Guid.Empty);
							else
							{
								_selectedIntegration = Guid.Empty;
								_forceDeployment = true;
							}
						});
				};

			Items.Add(IntegrationManagementViewModel);
			// The loading screen stays up until the first deployment pass chooses between the
			// dashboard and the error screen.
			ActivateItem(TestPageLoadingViewModel);
		}

		#region Fields

		private DocumentModel _document;
		private object _viewModelLock;
		/// <summary>
		/// Gate for DeployActiveDocument: nothing is deployed unless some message or event set this
		/// since the last pass.
		/// </summary>
		private bool _isDirty;
		/// <summary>
		/// Pending arguments that OnActivate passes into DeployActiveDocument.
		/// </summary>
		private bool _forceDeployment;
		private Guid _selectedIntegration;
		/// <summary>
		/// Most recent IntegrationChangeMessage received while the view was inactive, kept so it
		/// can be replayed when the pane becomes visible.
		/// </summary>
		private IntegrationChangeMessage _lastNonActiveIntegrationChangeMessage;
		private bool _debugDeploymentUpdates;

		private MainIntegrationDashboardViewModel
			_integrationManagementViewModel;

		private TestPageErrorViewModel _testPageErrorViewModel;
		private TestPageLoadingViewModel _testPageLoadingViewModel;
		private bool _isPanelVisible;
		private bool _isPanelActive;
		private bool _isActive;

		#endregion

		public string HelpIndex
		{
			get { return "Testing_TestPane.htm"; }
		}
		public void DoHelp()
		{
			HelpHelper.ShowBuilderHelp(HelpIndex);
		}

		/// <summary>
		/// Gets or sets the integration management view model.
		/// </summary>
		/// <value>The integration management view model.</value>
		public MainIntegrationDashboardViewModel IntegrationManagementViewModel
		{
			get { return _integrationManagementViewModel; }
			set
			{
				_integrationManagementViewModel = value;
				NotifyOfPropertyChange(() => IntegrationManagementViewModel);
			}
		}

		public TestPageErrorViewModel TestPageErrorViewModel
		{
			get { return _testPageErrorViewModel; }
			set
			{
				_testPageErrorViewModel = value;
				NotifyOfPropertyChange(() => TestPageErrorViewModel);
			}
		}

		public TestPageLoadingViewModel TestPageLoadingViewModel
		{
			get { return _testPageLoadingViewModel; }
			set
			{
				_testPageLoadingViewModel = value;
				NotifyOfPropertyChange(() => TestPageLoadingViewModel);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this panel is visible.
		/// </summary>
		public bool IsPanelVisible
		{
			get { return _isPanelVisible; }
			set
			{
				_isPanelVisible = value;
				NotifyOfPropertyChange(() => IsPanelVisible);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance's panel is active.
		/// </summary>
		public bool IsPanelActive
		{
			get { return _isPanelActive; }
			set
			{
				_isPanelActive = value;
				NotifyOfPropertyChange(() => IsPanelActive);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether all integrations are shown in the test pane,
		/// in which case no integration is selected after a deployment.
		/// </summary>
		public bool ShowAllIntegrations { get; set; }

		/// <summary>
		/// Disposes of the view model connections.
		/// </summary>
		public void DisposeServiceResources()
		{
			// Stops the dashboard's monitors; called on every deactivation.
			if (IntegrationManagementViewModel != null)
				IntegrationManagementViewModel.StopMonitors();
		}

		#region Conductor Overrides

		/// <summary>
		/// Called when [activate].
		/// </summary>
		protected override void OnActivate()
		{
			// Passes the pending flags along. DeployActiveDocument clears them only if it gets
			// past its guards, so force is also reset here and never carries over to a later
			// activation.
			DeployActiveDocument(_forceDeployment, _selectedIntegration);
			_forceDeployment = false;

			base.OnActivate();
		}

		/// <summary>
		/// Called when [deactivate].
		/// </summary>
		/// <param name="close">if set to <c>true</c> [close].</param>
		protected override void OnDeactivate(bool close)
		{
			// Once inactive, later messages only record pending state. Any stored change message
			// is dropped.
			base.OnDeactivate(close);
			DisposeServiceResources();
			IsViewActive = false;
			_lastNonActiveIntegrationChangeMessage = null;
		}

		#endregion

		/// <summary>
		/// Gets whether the view is active and should listen for changes
		/// sent on the message aggregator.
		/// </summary>
		/// <value><c>true</c> if this instance is view active; otherwise, <c>false</c>.</value>
		public bool IsViewActive
		{
			get
			{
				// Even while shown, the view counts as inactive whenever the document suppresses
				// test view messages.
				return _isActive && !_document.DisableSendingTestViewMessages;
			}
			private set
			{
				_isActive = value;
			}
		}

		#region Event Handlers

		public void Handle(TryLoadAgainMessage message)
		{
			if (!IsViewActive) return;

			// Retry path: rediscovers service instances, then forces a deployment with no
			// selection.
			var deployTask = IoC.Get<BuilderIntegrationServices>();
			deployTask.FindServiceInstances();

			_isDirty = true;
			DeployActiveDocument(true, Guid.Empty);
		}

		public void Handle(IntegrationChangeMessage message)
		{
			if (message == null) return;

			// Stored only while hidden. When active, the message is applied immediately, so
			// nothing needs to be kept.
			_lastNonActiveIntegrationChangeMessage = (!IsViewActive) ? message : null;

			// Pending state is updated regardless of visibility, but deployment is only triggered
			// while active.
			DeployIntegrationChangeMessage(message);

			if (IsViewActive)
				OnActivate();
		}

		public void Handle(IntegrationActionPropertyChangeMessage message)
		{
			if (message == null) return;

			// An action property change marks the document dirty without forcing, so the checksum
			// comparison decides whether to redeploy.
			_isDirty = true;
			_selectedIntegration = Guid.Empty;
			_forceDeployment = false;

			if (IsViewActive)
				OnActivate();
		}

		public void Handle(TestPanelVisibilityChangeMessage message)
		{
			if (message == null) return;

			// The visibility message drives IsViewActive directly. Becoming visible replays the
			// stored change before activating; hiding stops the monitors through OnDeactivate.
			IsViewActive = message.IsVisible;

			if (IsViewActive)
			{
				if (_lastNonActiveIntegrationChangeMessage != null)
				{
					DeployIntegrationChangeMessage(_lastNonActiveIntegrationChangeMessage);
					_lastNonActiveIntegrationChangeMessage = null;
				}
				OnActivate();
			}
			else
			{
				OnDeactivate(false);
			}
		}

		#endregion

		/// <summary>
		/// Deploys the current document to the Builder Integration Service instance.
		/// This function is marshalled to ensure that no concurrency issues arise from
		/// multiple events firing simultaneously
		/// </summary>
		private void DeployActiveDocument()
		{
			DeployActiveDocument(false, Guid.Empty);
		}

		/// <summary>
		/// Deploys the current document to the Builder Integration Service instance.
		/// This function is marshalled to ensure that no concurrency issues arise from
		/// multiple events firing simultaneously
		/// </summary>
		private void DeployActiveDocument(bool forceDeployment, Guid selectIntegration)
		{
			// An early return here leaves _isDirty and _selectedIntegration pending for the next
			// activation.
			if (_document == null) return;
			if (!IsViewActive) return;
			if (!_isDirty) return;

			_log.Trace("Deploying Active Document...");
			_log.Trace("Force Deployment: {0}", _forceDeployment);
			_log.Trace("Selected Integration: {0}", _selectedIntegration);

			// Cleared before the background work starts, so a message arriving during deployment
			// marks the document dirty again and triggers a new pass.
			_isDirty = false;
			_forceDeployment = false;
			_selectedIntegration = Guid.Empty;

			var deployTask = IoC.Get<BuilderIntegrationServices>();
			BuilderIntegrationServices.WaitUntilServicesAreRunning();
			// If the test production instance is not running, the error screen shows the
			// unavailable message and nothing is deployed.
			if (!deployTask.IsTestProductionServiceInstanceRunning)
			{
				var message = Resources.Msg_TestServicesUnavailable;
				TestPageErrorViewModel.Message = message;

				ActivateItem(TestPageErrorViewModel);
				return;
			}

			// A document with no actions has nothing to test, so the error screen is shown
			// instead.
			if (_document.MainIntegartionFile.Actions.Count == 0)
			{
				var message = Resources.Msg_TestPage_NoIntegrationsToLoad;
				TestPageErrorViewModel.Message = message;

				ActivateItem(TestPageErrorViewModel);
				return;
			}

			// Name, GUID and XML are captured before the task starts, so the deployed content
			// matches the document as it was at this point.
			var serviceInstanceName = _document.TestServiceInstanceName;
			var documentFileName = _document.FileName;
			var documentGuid = _document.MainIntegartionFile.GUID;
			var xmlContent = _document.MainIntegartionFile.ToXML();

			Task.Factory.StartNew(() =>
				{
					try
					{
						lock (_viewModelLock)
						{
							// The connection info filters the dashboard to this document's GUID
							// only.
							var serviceConnectionInfo = GetServiceConnectionInfo(documentGuid);

							var service = new IntegrationService(Environment.MachineName, serviceInstanceName);
							var serviceIntegrationFiles = service.GetIntegrationFileCollection(_debugDeploymentUpdates);

							if (_debugDeploymentUpdates)
							{
								_log.Trace("------ Deploy Check: Client Integration File: Checksum: {0}",
									_document.MainIntegartionFile.Checksum);

								_log.Trace(_document.MainIntegartionFile.ToXML());
							}

							// Redeploys when forced, or when the service's copy is missing or
							// stale. The old copy is removed first, the XML is deployed as a test
							// deployment, and the dashboard is reinitialized.
							if (forceDeployment || IsDeploymentRequired(serviceIntegrationFiles))
							{
								Execute.OnUIThread(() => ActivateItem(TestPageLoadingViewModel));
								service.RemoveIntegrationFile(documentGuid);

								var deploySettings =
									new DeploySettings
									{
										SourcePath = documentFileName,
										XMLContent = xmlContent,
										IsTest = true
									};

								DeployMethod deployMethod;
								service.DeployIntegrationFileFromContent(deploySettings, out deployMethod);
								Execute.OnUIThread(() =>
									{
										IntegrationManagementViewModel
												.InitializeForIntegrationBuilder(serviceConnectionInfo);
									});
							}

							// The dashboard is activated whether or not a deployment happened.
							// Example: a New message for GUID g sets _selectedIntegration to g,
							// OnActivate passes g here, and the dashboard selects g unless
							// ShowAllIntegrations is set.
							Execute.OnUIThread(() =>
								{
									if (selectIntegration != Guid.Empty && !ShowAllIntegrations)
										IntegrationManagementViewModel
											.SelectIntegration(serviceConnectionInfo, documentGuid, selectIntegration);

									ActivateItem(IntegrationManagementViewModel);
								});
						}
					}
					catch (Exception ex)
					{
						// Any failure in the task is logged and shown on the error screen with the
						// flattened exception message.
						var message = string.Format(Resources.Msg_DeployToBuilderIntegrationServiceFailed,
							ex.FlattenMessage());

						_log.Error(message);
						Execute.OnUIThread(() =>
							{
								TestPageErrorViewModel.Message = message;
								ActivateItem(TestPageErrorViewModel);
							});
					}
				});
		}

		private bool IsDeploymentRequired(List<IntegrationFile> serviceIntegrationFiles)
		{
			// Returns true when the service list is null, holds no file with the document's GUID,
			// or holds one with a different checksum. It returns false only when the GUID matches
			// and the checksums are equal.
			if (serviceIntegrationFiles == null) return true;

			var serviceIntegrationFile =
				serviceIntegrationFiles.Find(x => x.GUID == _document.MainIntegartionFile.GUID);

			if (serviceIntegrationFile == null) return true;
			if (serviceIntegrationFiles.Count <= 0) return true;

			if (_debugDeploymentUpdates)
			{
				_log.Trace("------ Deploy Check: Service Integration File: Checksum: {0}",
					serviceIntegrationFile.Checksum);
				_log.Trace(serviceIntegrationFile.ContextXml);
			}

			if (serviceIntegrationFile.Checksum != _document.MainIntegartionFile.Checksum)
				return true;

			return false;
		}

		private IntegrationServiceConnectionInfo GetServiceConnectionInfo(Guid documentGuid)
		{
			// Uses the same port setting as the message watcher, so the dashboard and the watcher
			// talk to the same service.
			return new IntegrationServiceConnectionInfo
			{
				Address = Environment.MachineName,
				ServiceInstanceName = _document.TestServiceInstanceName,
				ServicePort = AppConfigExtensions.Get<int>("ServiceSettings.DefaultPort", ServiceConstants.DefaultServicePort),
				IntegrationFileFilterList = { documentGuid }
			};
		}

		private void DeployIntegrationChangeMessage(IntegrationChangeMessage message)
		{
			if (message == null)
				return;

			// Every change type marks the document dirty. New, SelectionChanged and unknown types
			// select the message's integration without forcing; Delete forces a redeploy and
			// clears the selection.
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
