/*
 * Runs one test action as a Caliburn.Micro result. The action runs on a thread-pool task and any
 * exception it throws is captured. A continuation then picks the cancel, fail or success callback,
 * each marshalled to the UI thread, and raises Completed.
 */
using Caliburn.Micro;
using Action = System.Action;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations.EmailTriggerIntegration {
	public class TestingWork : IResult {
		private CancellationToken _cancelToken = CancellationToken.None;
		private readonly Action _onWorkingUI = null;
		private readonly Action _work = null;
		private readonly Action _onSuccessUI = null;
		private readonly Action _onCanceledUI = null;
		private readonly Action<Exception> _onFailUI = null;
		public TestingWork(Action work, CancellationToken token, Action onWorkingUI, Action onSuccessUI, Action onCanceled, Action<Exception> onFailUI) {
			this._work = work;
			this._cancelToken = token;
			this._onWorkingUI = onWorkingUI;
			this._onSuccessUI = onSuccessUI;
			this._onCanceledUI = onCanceled;
			this._onFailUI = onFailUI;
		}

		/// <summary>
		/// Read at completion, not at start: if cancel is requested after a test has already
		/// succeeded, the step still reports canceled rather than succeeded.
		/// </summary>
		public bool IsCanceled {
			get {
				return this._cancelToken.IsCancellationRequested;
			}
		}

		#region IResult  Members
		public void Execute(ActionExecutionContext context) {
			Exception error = null;
			var task = Task.Factory.StartNew(() => {
				try {
					if (_work != null) {
						Caliburn.Micro.Execute.OnUIThread(() => this._onWorkingUI.Invoke());
						this._work.Invoke();
					}
				} catch (Exception err) {
					error = err;
				}
			});

			// Cancel and error are checked separately, so a test that throws after cancel gets
			// both callbacks; success requires neither.
			task.ContinueWith(antecedent => {
				if (IsCanceled) {
					if (this._onCanceledUI != null) {
						Caliburn.Micro.Execute.OnUIThread(() => this._onCanceledUI.Invoke());
					}
				}
				if (error != null) {
					if (this._onFailUI != null) {
						Caliburn.Micro.Execute.OnUIThread(() => this._onFailUI.Invoke(error));
					}
				}
				if (error == null && IsCanceled == false) {
					if (this._onSuccessUI != null) {
						Caliburn.Micro.Execute.OnUIThread(() => this._onSuccessUI.Invoke());
					}
				}
				// Raised on the continuation's thread, not the UI thread; the coroutine treats an
				// error or a cancel as the end of the sequence.
				this.Completed(this, new ResultCompletionEventArgs { Error = error, WasCancelled = IsCanceled });
			});
		}

		/// <summary>
		/// An event that is raised when the result has completed execution.
		/// </summary>
		public event EventHandler<ResultCompletionEventArgs> Completed = delegate { };
		#endregion
	}
}
