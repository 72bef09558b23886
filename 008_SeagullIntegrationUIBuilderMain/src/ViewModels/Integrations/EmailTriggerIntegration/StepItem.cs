/*
 * Holds one row of the mail setup test: which step it is, plus its description, status and message
 * texts. Every assignment to a text setter raises a change notification, even when the value is
 * unchanged, so callers compare first.
 */
using Caliburn.Micro;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations.EmailTriggerIntegration {
	public class StepItem : PropertyChangedBase {
		private string _description = "";
		private string _status = "";
		private string _message = "";

		public StepItem(TestingStep step) {
			this.Step = step;
		}

		public TestingStep Step { get; set; }
		public string Description {
			get { return _description; }
			set {
				_description = value;
				NotifyOfPropertyChange(() => this.Description);
			}
		}
		public string Status {
			get { return _status; }
			set {
				_status = value;
				NotifyOfPropertyChange(() => this.Status);
			}
		}
		public string Message {
			get { return _message; }
			set {
				_message = value;
				NotifyOfPropertyChange(() => this.Message);
			}
		}
	}
}
