/*
 * Runs a three-step check of an email trigger integration's mail setup in a dialog, showing each
 * step's progress as a row. OnInitialize fills the step and status text tables, creates the
 * cancellation source and starts a Caliburn.Micro coroutine over MailSetupTesting. Each yielded
 * TestingWork runs its test off the UI thread and reports back through NotifyProcessChanged, which
 * finds or adds the step's row. When the coroutine ends, NotifyResultChanged adds a result row and
 * switches the button text back to close. The button text doubles as state: CloseDialog reads it
 * to decide between cancelling a run and closing the window.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using Caliburn.Micro;
using Action = System.Action;
using Ninject;
using BarTender.Services.Integrations.Integrations;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Messages;
using Seagull.IntegrationUI.Builder.Main.Support.Messages.Events;
using Seagull.Wpf;
using Seagull.Wpf.Mvvm;
using System.Threading;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations.EmailTriggerIntegration {
	public class InternetMailSetupTestViewModel : IntegrationViewModelBase {
		#region Fields
		private global::BarTender.Services.Integrations.Integrations.EmailTriggerIntegration _emailTriggerIntegration;
		/// <summary>
		/// Source and token are set together in OnInitialize, and every TestingWork and test call
		/// receives this one token, so a single Cancel reaches the whole run.
		/// </summary>
		private CancellationTokenSource _cancelTokenSource;
		private CancellationToken _cancelToken = CancellationToken.None;
		/// <summary>
		/// Last step passed to NotifyProcessChanged; CloseDialog marks that row Canceling.
		/// </summary>
		private TestingStep _currentStep;
		private ObservableCollection<StepItem> _testingStepItems;
		/// <summary>
		/// TestingStep.Result has no entry here, so NotifyProcessChanged must never be given it or
		/// the lookup throws.
		/// </summary>
		private Dictionary<TestingStep, string> _testingStepDictionary = new Dictionary<TestingStep, string>();
		private Dictionary<TestingStatus, string> _testingStatusDictionary = new Dictionary<TestingStatus, string>();
		private string _cancelOrClose = Properties.Resources.EmailTriggerIntegration_MailSetupTest_CancelProcess;
		#endregion

		#region Constructors
		[Inject]
		public InternetMailSetupTestViewModel(global::BarTender.Services.Integrations.Integration integration)
			: base(integration) {
			// Starts in close mode; OnInitialize switches to the cancel text when the run begins
			// and NotifyResultChanged switches back when it ends.
			this.CancelOrClose = Properties.Resources.EmailTriggerIntegration_MailSetupTest_CloseDialog;
		}
		#endregion

		#region Properties

		/// <summary>
		/// Casts the base Integration to the email trigger type, caching the cast and recasting
		/// when Integration is replaced by another object; returns null when there is no
		/// integration.
		/// </summary>
		private global::BarTender.Services.Integrations.Integrations.EmailTriggerIntegration EmailTriggerIntegrationEntity {
			get {
				if (null == this.Integration)
					return null;
				if (null == _emailTriggerIntegration)
					_emailTriggerIntegration = this.Integration as global::BarTender.Services.Integrations.Integrations.EmailTriggerIntegration;
				if (_emailTriggerIntegration.Equals(this.Integration) == false)
					_emailTriggerIntegration = this.Integration as global::BarTender.Services.Integrations.Integrations.EmailTriggerIntegration;

				return _emailTriggerIntegration;
			}
		}
		/// <summary>
		/// Created on first read; rows appear in the order GetStepItem first sees each step, so the
		/// Result row comes last.
		/// </summary>
		public ObservableCollection<StepItem> TestingStepItems {
			get {
				if (_testingStepItems == null)
					_testingStepItems = new ObservableCollection<StepItem>();
				return _testingStepItems;
			}
			set {
				if (_testingStepItems == value)
					return;
				_testingStepItems = value;
				NotifyOfPropertyChange(() => this.TestingStepItems);
			}
		}
		/// <summary>
		/// Bound to the grid selection; StepItemRowDoubleClick opens this row's message.
		/// </summary>
		public StepItem SelectedTestingStepItem { get; set; }
		public string CancelOrClose {
			get { return _cancelOrClose; }
			set {
				_cancelOrClose = value;
				NotifyOfPropertyChange(() => this.CancelOrClose);
			}
		}
		#endregion

		#region Methods
		protected override void OnInitialize() {
			base.OnInitialize();
			_cancelTokenSource = new CancellationTokenSource();
			_cancelToken = _cancelTokenSource.Token;
			// Dictionary.Add throws on a duplicate key, so this setup relies on OnInitialize
			// running once per instance.
			_testingStepDictionary.Add(TestingStep.SendTestMessage, Properties.Resources.EmailTriggerIntegration_MailSetupTest_SendingTestMessage);
			_testingStepDictionary.Add(TestingStep.ConnectPop3Server, Properties.Resources.EmailTriggerIntegration_MailSetupTest_ConnectingPop3Server);
			_testingStepDictionary.Add(TestingStep.CheckSentMessage, Properties.Resources.EmailTriggerIntegration_MailSetupTest_CheckingSentMessage);

			_testingStatusDictionary.Add(TestingStatus.Testing, Properties.Resources.EmailTriggerIntegration_MailSetupTest_TestingStatus);
			_testingStatusDictionary.Add(TestingStatus.Succeeded, Properties.Resources.EmailTriggerIntegration_MailSetupTest_SucceededStatus);
			_testingStatusDictionary.Add(TestingStatus.Failed, Properties.Resources.EmailTriggerIntegration_MailSetupTest_FailedStatus);
			_testingStatusDictionary.Add(TestingStatus.Canceled, Properties.Resources.EmailTriggerIntegration_MailSetupTest_CanceledStatus);
			_testingStatusDictionary.Add(TestingStatus.Canceling, Properties.Resources.EmailTriggerIntegration_MailSetupTest_CancelingStatus);

			this.CancelOrClose = Properties.Resources.EmailTriggerIntegration_MailSetupTest_CancelProcess;
			// Subscribe before starting so this run's completion is not missed.
			Coroutine.Completed += OnCoroutineCompleted;
			Coroutine.BeginExecute(MailSetupTesting().GetEnumerator());
		}

		/// <summary>
		/// Opens modally as a centred, resizable tool window; a null result from the window manager
		/// is returned as false.
		/// </summary>
		public bool ShowDialog() {
			BusyCursor.Wait();
			dynamic settings = new System.Dynamic.ExpandoObject();
			settings.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			settings.Title = Seagull.IntegrationUI.Builder.Main.Properties.Resources.EmailTriggerIntegration_MailSetupTest_Title;
			settings.WindowStyle = WindowStyle.ToolWindow;
			settings.ShowInTaskbar = false;
			settings.SizeToContent = SizeToContent.WidthAndHeight;
			settings.ResizeMode = ResizeMode.CanResize;
			var manager = IoC.Get<IWindowManager>();
			return manager.ShowDialog(this, null, settings) ?? false;
		}

		/// <summary>
		/// Opens only for a StepItem whose Message has text, which in practice means a failed step,
		/// since NotifyProcessChanged sets a message only for failures and clears it for every
		/// other status.
		/// </summary>
		public void ShowMessageDetailsDialog(object stepItem) {
			if (stepItem == null)
				return;
			if (!(stepItem is StepItem))
				return;
			if (string.IsNullOrWhiteSpace((stepItem as StepItem).Message))
				return;
			BusyCursor.Wait();
			MessageViewModel messageDetailViewModel = new MessageViewModel((stepItem as StepItem).Message);
			messageDetailViewModel.ShowDialog();
		}

		public void StepItemRowDoubleClick() {
			ShowMessageDetailsDialog(SelectedTestingStepItem);
		}

		/// <summary>
		/// Caliburn.Micro ends the sequence after the last work or at the first error or cancel;
		/// TestingWork raises Completed from a task continuation, hence the hop to the UI thread.
		/// </summary>
		public void OnCoroutineCompleted(object sender, ResultCompletionEventArgs e) {
			Execute.OnUIThread(() => NotifyResultChanged(e.WasCancelled, e.Error));
		}

		/// <summary>
		/// Linear search over the rows; the first report for a step appends its row.
		/// </summary>
		private StepItem GetStepItem(TestingStep step) {
			foreach (var s in TestingStepItems) {
				if (s.Step == step)
					return s;
			}
			var newItem = new StepItem(step);
			TestingStepItems.Add(newItem);
			return newItem;
		}
		/// <summary>
		/// Each comparison skips an assignment equal to the current text, avoiding a change
		/// notification the StepItem setters would otherwise raise. Example: a failed connect sets
		/// the row's status to the failed text and its message to the exception text.
		/// </summary>
		private void NotifyProcessChanged(TestingStep step, TestingStatus status, string message = "") {
			this._currentStep = step;
			var stepItem = GetStepItem(step);
			if (!string.Equals(stepItem.Description, _testingStepDictionary[step]))
				stepItem.Description = _testingStepDictionary[step];
			if (!string.Equals(stepItem.Status, _testingStatusDictionary[status]))
				stepItem.Status = _testingStatusDictionary[status];
			if (!string.Equals(stepItem.Message, message))
				stepItem.Message = message;
		}

		private void NotifyResultChanged(bool isCanceled, Exception error) {
			StepItem resultStepItem = GetStepItem(TestingStep.Result);
			// Cancel takes precedence over an error when both are reported.
			if (isCanceled)
				resultStepItem.Description = Properties.Resources.EmailTriggerIntegration_MailSetupTest_CanceledByUser;
			else if (error != null)
				resultStepItem.Description = Properties.Resources.EmailTriggerIntegration_MailSetupTest_Failed;
			else
				resultStepItem.Description = Properties.Resources.EmailTriggerIntegration_MailSetupTest_Success;
			this.CancelOrClose = Properties.Resources.EmailTriggerIntegration_MailSetupTest_CloseDialog;
		}

		/// <summary>
		/// Binds one step's four callbacks to the shared token, each routed through
		/// NotifyProcessChanged for that step.
		/// </summary>
		public TestingWork CreateTestingWork(TestingStep step, Action testWork) {
			return new TestingWork(
						work: testWork, token: this._cancelToken,
						onWorkingUI: () => NotifyProcessChanged(step, TestingStatus.Testing),
						onSuccessUI: () => NotifyProcessChanged(step, TestingStatus.Succeeded),
						onCanceled: () => NotifyProcessChanged(step, TestingStatus.Canceled),
						onFailUI: (err) => NotifyProcessChanged(step, TestingStatus.Failed, err.Message));
		}

		#endregion

		#region Coroutines
		public IEnumerable<IResult> MailSetupTesting() {
			// The same GUID subject is sent by the first step and searched for by the third, tying
			// the check to this run's own message; each later step starts only after the one
			// before completes without error or cancel.
			var testSubject = Guid.NewGuid().ToString();
			yield return CreateTestingWork(TestingStep.SendTestMessage, () => EmailTriggerIntegrationEntity.TestSendMessage(testSubject, this._cancelToken));
			yield return CreateTestingWork(TestingStep.ConnectPop3Server, () => EmailTriggerIntegrationEntity.TestConnectPop3Server(this._cancelToken));
			yield return CreateTestingWork(TestingStep.CheckSentMessage, () => EmailTriggerIntegrationEntity.TestCheckSentTestMessage(testSubject, this._cancelToken, 60000));
		}
		#endregion

		/// <summary>
		/// In close mode the run has ended, so the window closes. In cancel mode the window stays
		/// open, the current row shows Canceling, and the run ends through the coroutine, whose
		/// completion switches the button back to close.
		/// </summary>
		public void CloseDialog() {
			if (this.CancelOrClose == Properties.Resources.EmailTriggerIntegration_MailSetupTest_CloseDialog) {
				_cancelTokenSource.Cancel();
				TryClose();
			} else {
				NotifyProcessChanged(_currentStep, TestingStatus.Canceling);
				_cancelTokenSource.Cancel();
			}
		}
	}
}
