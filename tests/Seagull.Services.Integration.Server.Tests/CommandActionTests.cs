/*
 * Runs the script, shell command and PowerShell command actions inside a deployed integration
 * through the IntegrationFileRun base. Each test deploys one event followed by a chain of actions
 * and waits up to 20 seconds for completion. It then checks folders whose names come from
 * variables, and the status and error of single actions by their index in the chain. A failing
 * action set to ignore errors lets the later actions still run.
 */
using System.IO;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Actions;
using Xunit;

namespace Seagull.Services.Integration.Server.Tests
{
	using Integration = global::BarTender.Services.Integrations.Integration;

	/// <summary>
	/// The script, shell command and PowerShell command actions of a deployed integration.
	/// </summary>
	public class CommandActionTests : IntegrationFileRun
	{
		/// <summary>
		/// Sets IgnoreErrors on the given action and returns the same instance so it can be built
		/// inline.
		/// </summary>
		private static T IgnoringErrors<T>(T action) where T : IntegrationAction
		{
			action.IgnoreErrors = true;
			return action;
		}

		[Fact]
		public void ACSharpScriptSetsAVariableTheNextActionReadsAndOneThatDoesNotCompileFails()
		{
			var input = new SetVariablesAction();
			input.Private_VariableDictionary["Base"] = "run";
			// Base is "run" and the sum of 1, 2, 3 is 6, so Made becomes "run-6", the folder the
			// last action creates.
			var script = new ScriptAction { Type = DotNetScriptType.CSharp, Script = { Value = "Variables.Made = Variables.Base + \"-\" + Enumerable.Range(1, 3).Sum();" } };
			var broken = IgnoringErrors(new ScriptAction { Type = DotNetScriptType.CSharp, Script = { Value = "Variables.Made = ;" } });

			Integration integration = Deploy(OneEvent(), input, broken, script, MakeFolder("%Made%"));

			Assert.Equal(WaitStatus.Completed, integration.Wait(20000));
			// If the folder is missing, the script action's own error (index 2) is shown as the
			// failure message.
			Assert.True(Directory.Exists(Path.Combine(Folder, "run-6")), integration.Actions.Actions[2].LastErrorMessage);
			Assert.Equal(IntegrationActionStatus.Faulted, integration.Actions.Actions[1].Status);
			Assert.StartsWith("Line 1:", integration.Actions.Actions[1].LastErrorMessage);
		}

		[Fact]
		public void AShellCommandsOutputAndErrorsGoIntoVariablesAndItsExitCodeFailsItUnlessIgnored()
		{
			// printf writes "hi" to output and "oops" to the error stream, then the command exits
			// with 3. IgnoreCommandFailure keeps that exit code from failing the action, so the
			// folder made is "hi-oops".
			var ignored = new ShellCommandAction { Command = { Value = "printf %Word%; printf oops >&2; exit 3" }, IgnoreCommandFailure = true };
			var input = new SetVariablesAction();
			input.Private_VariableDictionary["Word"] = "hi";
			var failing = IgnoringErrors(new ShellCommandAction { Command = { Value = "exit 4" } });

			Integration integration = Deploy(OneEvent(), input, failing, ignored, MakeFolder("%ShellCommandOutput%-%ShellCommandErrors%"));

			Assert.Equal(WaitStatus.Completed, integration.Wait(20000));
			Assert.True(Directory.Exists(Path.Combine(Folder, "hi-oops")));
			Assert.Equal(IntegrationActionStatus.Faulted, integration.Actions.Actions[1].Status);
			Assert.StartsWith("The command ended with exit code 4.", integration.Actions.Actions[1].LastErrorMessage);
			Assert.Equal(IntegrationActionStatus.RanToCompletion, integration.Actions.Actions[2].Status);
		}

		[Fact]
		public void APowerShellCommandFailsWithTheErrorOfTheMissingProgram()
		{
			// The test expects this action to fault with an error that mentions powershell,
			// because the program is absent where the test runs.
			Integration integration = Deploy(OneEvent(), new PowerShellCommandAction { Command = { Value = "Write-Output 1" } });

			Assert.Equal(WaitStatus.Completed, integration.Wait(20000));
			IntegrationAction powerShell = integration.Actions.Actions[0];
			Assert.Equal(IntegrationActionStatus.Faulted, powerShell.Status);
			Assert.Contains("powershell", powerShell.LastErrorMessage);
		}
	}
}
