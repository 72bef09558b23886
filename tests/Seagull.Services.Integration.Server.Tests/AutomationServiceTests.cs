/*
 * Drives IntegrationAutomationService.ExecuteAction the way a client does. Each test builds an
 * IntegrationActionRequest and sends it as the XML from ToXML. It then checks the integer Status
 * and WaitStatus on the reply, and parses ResultXml with ActionResponse.FromXML for per-action
 * statuses, messages and variables. Every test gets its own temp folder path under a fresh GUID.
 * Dispose removes that folder recursively if any action or test created it.
 */
using System;
using System.IO;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Actions;
using Seagull.Services.Integration.Contracts;
using Xunit;

namespace Seagull.Services.Integration.Server.Tests
{
	/// <summary>
	/// The automation service's ExecuteAction as a client calls it: the request XML in, the run's
	/// statuses and the response XML out.
	/// </summary>
	public class AutomationServiceTests : IDisposable
	{
		/// <summary>
		/// The folder is only named here, not created, so tests can use its existence as proof that
		/// an action ran; Dispose checks for it before deleting.
		/// </summary>
		private readonly string _folder = Path.Combine(Path.GetTempPath(), "Automation-" + Guid.NewGuid().ToString("N"));

		public void Dispose()
		{
			if (Directory.Exists(_folder))
			{
				Directory.Delete(_folder, true);
			}
		}

		/// <summary>
		/// A new service instance for every call, so two Execute calls share nothing except what
		/// they leave on disk.
		/// </summary>
		private static ExecuteActionResponse Execute(IntegrationActionRequest request)
		{
			return new IntegrationAutomationService().ExecuteAction(new ExecuteActionRequest { XML = request.ToXML() });
		}

		private static SetVariablesAction SetVariable(string name, string value)
		{
			var action = new SetVariablesAction();
			// The single entry in Private_VariableDictionary is what later "%Target%" references
			// in the same request resolve to.
			action.Private_VariableDictionary[name] = value;
			return action;
		}

		[Fact]
		public void ExecuteActionRunsTheActionsAndAnswersWithTheirOutcome()
		{
			var request = new IntegrationActionRequest { Name = "Make folder", Version = "2.0", ReturnVariablesInResponse = true };
			request.Actions.Add(SetVariable("Target", Path.Combine(_folder, "out")));
			// "%Target%" is substituted when the action runs, so the folder made is _folder/out,
			// which the first assertion checks.
			request.Actions.Add(new CreateFolderAction { Folder = { Path = "%Target%" } });
			// Nobody is never set; the expected text below keeps "%Nobody%" verbatim rather than
			// replacing it with an empty string.
			request.Actions.Add(new MessageAction { Level = ActionMessageLevel.Info, Message = { Value = "made %Target% for %Nobody%" } });

			ExecuteActionResponse response = Execute(request);

			Assert.True(Directory.Exists(Path.Combine(_folder, "out")));
			Assert.Equal((int)IntegrationActionStatus.RanToCompletion, response.Status);
			Assert.Equal((int)WaitStatus.Completed, response.WaitStatus);
			Assert.Equal(string.Empty, response.LastErrorMessage);
			var result = ActionResponse.FromXML<IntegrationActionResponse>(response.ResultXml);
			Assert.Equal("2.0", result.Version);
			Assert.Equal(request.GUID, result.ID);
			Assert.Equal(WaitStatus.Completed, result.WaitStatus);
			// One response per action added, three in all, each expected to be RanToCompletion.
			Assert.Equal(3, result.ActionResponses.Count);
			Assert.All(result.ActionResponses, action => Assert.Equal(IntegrationActionStatus.RanToCompletion, action.ActionStatus));
			// Only the MessageAction adds a message here, at Info level, so exactly one is
			// expected.
			ActionMessage message = Assert.Single(result.Messages);
			Assert.Equal("made " + Path.Combine(_folder, "out") + " for %Nobody%", message.Text);
			// The variables come back only because the request set ReturnVariablesInResponse.
			Assert.Equal(Path.Combine(_folder, "out"), result.VariablesDictionary["Target"]);
		}

		[Fact]
		public void AFailingActionEndsTheRunUnlessItIgnoresErrors()
		{
			// A plain file is written so that any folder path beneath it cannot be created, making
			// the first two actions fail.
			Directory.CreateDirectory(_folder);
			string file = Path.Combine(_folder, "file");
			File.WriteAllText(file, "x");
			var request = new IntegrationActionRequest();
			// The first action fails but IgnoreErrors lets the run go on. The second fails and
			// ends the run. The third never starts and stays Created, as the status array below
			// expects.
			request.Actions.Add(new CreateFolderAction { Folder = { Path = Path.Combine(file, "ignored") }, IgnoreErrors = true });
			request.Actions.Add(new CreateFolderAction { Folder = { Path = Path.Combine(file, "sub") } });
			request.Actions.Add(new CreateFolderAction { Folder = { Path = Path.Combine(_folder, "never") } });

			ExecuteActionResponse response = Execute(request);

			Assert.Equal((int)IntegrationActionStatus.Faulted, response.Status);
			Assert.Equal((int)WaitStatus.Faulted, response.WaitStatus);
			Assert.False(Directory.Exists(Path.Combine(_folder, "never")));
			var result = ActionResponse.FromXML<IntegrationActionResponse>(response.ResultXml);
			Assert.Equal(new[] { IntegrationActionStatus.Faulted, IntegrationActionStatus.Faulted, IntegrationActionStatus.Created },
				result.ActionResponses.ConvertAll(action => action.ActionStatus).ToArray());
			// Two error-level messages, one for each failed action, including the ignored one.
			Assert.Equal(2, result.Messages.Count);
			Assert.All(result.Messages, message => Assert.Equal(ActionMessageLevel.Error, message.Level));
			// The top-level error is that of the action that ended the run (index 1), not the
			// ignored failure at index 0.
			Assert.Equal(result.ActionResponses[1].LastErrorMessage, response.LastErrorMessage);
		}

		[Fact]
		public void ARequestThatFailsValidationRunsNothing()
		{
			var request = new IntegrationActionRequest { Name = "Print" };
			request.Actions.Add(new CreateFolderAction { Folder = { Path = _folder } });
			// PrintServer "Remote" is what fails validation; the expected error ends with the
			// PrintServer sentence below.
			request.Actions.Add(new PrintAction { PrintServer = "Remote" });

			ExecuteActionResponse response = Execute(request);

			// Validation covers the whole request before anything runs, so even the earlier
			// CreateFolderAction never runs and the status stays Created.
			Assert.False(Directory.Exists(_folder));
			Assert.Equal((int)IntegrationActionStatus.Created, response.Status);
			Assert.Equal((int)WaitStatus.Faulted, response.WaitStatus);
			Assert.EndsWith(": PrintServer cannot be run by this service.", response.LastErrorMessage);
			Assert.Equal(response.LastErrorMessage, ActionResponse.FromXML<IntegrationActionResponse>(response.ResultXml).LastErrorMessage);

			// The same invalid request sent without waiting reports WaitStatus None instead of
			// Faulted.
			request.WaitForResponse = false;
			Assert.Equal((int)WaitStatus.None, Execute(request).WaitStatus);
		}

		[Fact]
		public void TheAnswerComesWhenTheWaitEndsOrAtOnceWhenNoneIsAsked()
		{
			// A 200 ms wait against a 3000 ms delay: the reply comes back Timedout with the run
			// still Running, and the folder action has not been reached yet.
			var request = new IntegrationActionRequest { WaitForResponseTimeout = 200 };
			request.Actions.Add(new DelayAction { DelayMilliseconds = 3000 });
			request.Actions.Add(new CreateFolderAction { Folder = { Path = _folder } });

			ExecuteActionResponse timedOut = Execute(request);

			Assert.Equal((int)WaitStatus.Timedout, timedOut.WaitStatus);
			Assert.Equal((int)IntegrationActionStatus.Running, timedOut.Status);
			Assert.False(Directory.Exists(_folder));

			request.WaitForResponse = false;
			// With the delay removed and no wait requested, the reply returns at once. The folder
			// appears later, so the loop polls every 50 ms up to 100 times, about 5 seconds.
			request.Actions.RemoveAt(0);
			ExecuteActionResponse notWaited = Execute(request);
			Assert.Equal((int)WaitStatus.None, notWaited.WaitStatus);
			for (int i = 0; i < 100 && !Directory.Exists(_folder); i++)
			{
				System.Threading.Thread.Sleep(50);
			}
			Assert.True(Directory.Exists(_folder));
		}

		[Fact]
		public void ARequestThatCannotBeReadIsAnsweredWithAFaultedResponse()
		{
			// NoSuchAction is not a known action element. The service still answers, with Status 0
			// and a result that is itself Faulted, carrying one message that names the element.
			ExecuteActionResponse response = new IntegrationAutomationService().ExecuteAction(new ExecuteActionRequest { XML = "<IntegrationActionRequest><Actions><NoSuchAction /></Actions></IntegrationActionRequest>" });

			Assert.Equal(0, response.Status);
			var result = ActionResponse.FromXML<IntegrationActionResponse>(response.ResultXml);
			Assert.Equal(IntegrationActionStatus.Faulted, result.ActionStatus);
			Assert.Contains("NoSuchAction", Assert.Single(result.Messages).Text);
		}
	}
}
