/*
 * Builds integrations in memory, seeds their variables through Private_VariableDictionary and adds
 * actions to Actions in the order they should run. Each test hands the integration to the
 * statically imported Run and checks the integration that comes back. Messages gives the texts a
 * named MessageAction produced, and Find gives a named action so its Status and LastErrorMessage
 * can be read. Conditional and Case at the end wrap a message in a run condition, or actions in a
 * case, so the tests stay short.
 */
using System.Data;
using BarTender.Services.Integrations.Actions;
using Xunit;
using static BarTender.Services.Integrations.Tests.EngineRun;

namespace BarTender.Services.Integrations.Tests
{
	/// <summary>
	/// Variables, run conditions and flow control of integrations run as the integration service runs them.
	/// </summary>
	public class EngineFlowTests
	{
		[Fact]
		public void VariablesAreSetIncrementedAndDecrementedAndOnlyNumbersCount()
		{
			var integration = new Integration();
			integration.Private_VariableDictionary["Start"] = "5";
			// %Start% expands to the value of Start, so Count starts at 5. The increment of 3
			// makes it 8, and the decrement, which sets no ValueForCalculation, takes one off,
			// giving the 7 asserted below.
			integration.Actions.Add(new SetOneVariableAction { VariableName = "Count", VariableValue = "%Start%" });
			integration.Actions.Add(new IncrementVariableAction { VariableName = "Count", ValueForCalculation = 3 });
			integration.Actions.Add(new DecrementVariableAction { VariableName = "Count" });
			integration.Actions.Add(Message("Result", "%Count%"));
			// Start still holds "5" at this point, so this increment succeeds, and the assertion
			// below expects RanToCompletion.
			integration.Actions.Add(new IncrementVariableAction { Name = "Not a number", VariableName = "Start", IgnoreErrors = true });
			integration.Actions.Add(new SetOneVariableAction { VariableName = "Start", VariableValue = "x" });
			// Start now holds "x" and IgnoreErrors is not set, so this action faults. The
			// assertions show that the fault also becomes the status of the whole action list.
			integration.Actions.Add(new IncrementVariableAction { Name = "Text", VariableName = "Start" });

			Integration loaded = Run(integration);

			Assert.Equal(new[] { "7" }, Messages(loaded, "Result"));
			Assert.Equal(IntegrationActionStatus.RanToCompletion, Find(loaded, "Not a number").Status);
			Assert.Equal(IntegrationActionStatus.Faulted, Find(loaded, "Text").Status);
			Assert.Contains("holds \"x\", which is not a number", Find(loaded, "Text").LastErrorMessage);
			Assert.Equal(IntegrationActionStatus.Faulted, loaded.Actions.Status);
		}

		[Fact]
		public void RunConditionsAreEvaluatedOverTheVariablesAndUnreadableOnesAreRefused()
		{
			var integration = new Integration();
			integration.Private_VariableDictionary["Kind"] = "label";
			integration.Private_VariableDictionary["Count"] = "12";
			// Kind is "label", so this single-line condition holds and the message runs once.
			integration.Actions.Add(Conditional("Single", ActionRunType.UseSingleLineCondition, "[%Kind%] = 'label'", ""));
			// The type list declares Count as Decimal, so 12 > 9 compares numbers. Kind is not
			// empty, so this message runs too.
			integration.Actions.Add(Conditional("Multi", ActionRunType.UseMultiLineCondition, "[Count] > 9 And Not IsNullOrEmpty([Kind])", "(Count:Decimal)"));
			// Kind is not in the list, so the condition is false. The action is never run and
			// stays at Created, neither skipped nor faulted.
			integration.Actions.Add(Conditional("False", ActionRunType.UseSingleLineCondition, "[Count] > 9 And [Kind] In ('box', 'case')", ""));

			Integration loaded = Run(integration);

			Assert.Equal(new[] { "ran" }, Messages(loaded, "Single"));
			Assert.Equal(new[] { "ran" }, Messages(loaded, "Multi"));
			Assert.Empty(Messages(loaded, "False"));
			Assert.Equal(IntegrationActionStatus.Created, Find(loaded, "False").Status);

			// The unreadable condition is added after the first run. The integration is then run
			// directly with integration.Run, which throws instead of recording a fault. The
			// message begins with the action's name.
			integration.Actions.Add(Conditional("Unreadable", ActionRunType.UseSingleLineCondition, "[Count] >", ""));
			var refused = Assert.Throws<InvalidIntegrationActionException>(() => integration.Run(new ActionContext(), false));
			Assert.StartsWith("Unreadable: The condition \"[Count] >\" cannot be read", refused.Message);
		}

		[Fact]
		public void SelectCaseRunsTheFirstMatchingCaseOrTheDefaultAndGoesToAnotherCase()
		{
			var integration = new Integration();
			integration.Private_VariableDictionary["Size"] = "7";
			// Size is 7, so the case for "3" does not match and the range 5 to 10 is the first
			// case that does.
			var select = new SelectCaseAction { ConditionVariableName = "Size" };
			select.Add(Case(new CaseActionConditionEquals("3"), Message("Three", "3")));
			// This goto jumps to the case whose condition is written "1, 2", so its message runs
			// and the message after the goto never does.
			select.Add(Case(new CaseActionConditionInBetween("5", "10"), Message("Five to ten", "5-10"),
				new GotoAction { Mode = GotoActionMode.SpecifySelectCase, TargetSelectCaseCondition = "1, 2" }, Message("After goto", "x")));
			select.Add(Case(new CaseActionConditionIsAnyOf(new[] { "1", "2" }), Message("One or two", "1,2")));
			// %Size% expands to 7 and would match, but the assertions show it never runs. Only the
			// first matching case runs, and nothing after the goto's target runs either.
			select.Add(Case(new CaseActionConditionEquals("%Size%"), Message("Itself", "7")));
			// Missing is never set, so the case for "1" does not match.
			var other = new SelectCaseAction { ConditionVariableName = "Missing" };
			other.Add(Case(new CaseActionConditionEquals("1"), Message("Other one", "1")));
			CaseAction defaultCase = Case(new CaseActionConditionEquals("0"), Message("Default", "default"));
			// IsDefaultCase makes this case run when no other case in its select matches, which is
			// why "default" is reported.
			defaultCase.IsDefaultCase = true;
			other.Add(defaultCase);
			integration.Actions.Add(select);
			integration.Actions.Add(other);

			Integration loaded = Run(integration);

			Assert.Equal(new[] { "5-10" }, Messages(loaded, "Five to ten"));
			Assert.Equal(new[] { "1,2" }, Messages(loaded, "One or two"));
			Assert.Empty(Messages(loaded, "After goto"));
			Assert.Empty(Messages(loaded, "Three"));
			Assert.Empty(Messages(loaded, "Itself"));
			Assert.Empty(Messages(loaded, "Other one"));
			Assert.Equal(new[] { "default" }, Messages(loaded, "Default"));
		}

		[Fact]
		public void LoopsRepeatTheirActionsUntilTheyEndOrBreak()
		{
			var integration = new Integration();
			integration.Private_VariableDictionary["Runs"] = "0";
			integration.Private_VariableDictionary["Repeats"] = "0";
			// Down starts empty so the countdown below appends its digits to nothing.
			integration.Private_VariableDictionary["Down"] = "";
			var forLoop = new ForLoopActionGroup { StartValue = "1", EndValue = "%End%", LoopVariable = "i" };
			// End is set only after the loop is built, so EndValue's %End% is expanded when the
			// loop runs, which gives 9.
			integration.Private_VariableDictionary["End"] = "9";
			var select = new SelectCaseAction { ConditionVariableName = "i" };
			select.Add(Case(new CaseActionConditionEquals("2"), new GotoAction { Mode = GotoActionMode.Continue }));
			select.Add(Case(new CaseActionConditionEquals("4"), new GotoAction { Mode = GotoActionMode.Break }));
			forLoop.Add(select);
			// Runs goes up only for i = 1 and i = 3, so it is 2 when the loop ends, and Last is
			// left at 3.
			forLoop.Add(new IncrementVariableAction { VariableName = "Runs" });
			forLoop.Add(new SetOneVariableAction { VariableName = "Last", VariableValue = "%i%" });
			// With IsIncrement false, j counts 3, 2, 1, and appending each value to Down gives
			// "321".
			var countDown = new ForLoopActionGroup { StartValue = "3", EndValue = "1", LoopVariable = "j", IsIncrement = false };
			countDown.Add(new SetOneVariableAction { VariableName = "Down", VariableValue = "%Down%%j%" });
			// Runs is read as a Decimal, so the loop increments it from 2 to 5, running three
			// times.
			var whileLoop = new WhileActionGroup
			{
				RunType = ActionRunType.UseSingleLineCondition,
				ConditionExpression = new ActionConditionExpression { Expression = "[Runs] < 5", VariableDataTypeString = "(Runs:Decimal)" }
			};
			whileLoop.Add(new IncrementVariableAction { VariableName = "Runs" });
			// LoopIterations of 3 runs the group's actions three times, so Repeats ends at 3.
			var repeated = new ActionGroup { LoopIterations = 3 };
			repeated.Add(new IncrementVariableAction { VariableName = "Repeats" });
			integration.Actions.Add(forLoop);
			integration.Actions.Add(countDown);
			integration.Actions.Add(whileLoop);
			integration.Actions.Add(repeated);
			integration.Actions.Add(Message("Result", "%Last% %Runs% %Down% %Repeats%"));

			Integration loaded = Run(integration);

			// The for loop runs for 1 and 3 (2 continues, 4 breaks); the while loop counts on to 5.
			Assert.Equal(new[] { "3 5 321 3" }, Messages(loaded, "Result"));
		}

		[Fact]
		public void ForEachRecordRunsItsActionsWithTheFieldsOfEachRecord()
		{
			var records = new DbRecordSet();
			DataTable table = records.Tables.Add("Orders");
			table.Columns.Add("Item");
			table.Columns.Add("Qty");
			table.Rows.Add("Bolt", "4");
			table.Rows.Add("Nut", "6");
			// Each record's fields become variables named with the prefix followed by the column,
			// here Order.Item and Order.Qty.
			var forEach = new ForEachDatabaseRecordAction { RecordSet = records, FieldVariableNamePrefix = "Order." };
			forEach.Add(new SetOneVariableAction { VariableName = "Items", VariableValue = "%Items%%Order.Item%x%Order.Qty% " });
			var integration = new Integration();
			integration.Private_VariableDictionary["Items"] = "";
			integration.Actions.Add(forEach);
			// RecordCount is never seeded here, yet it reads 2 after the loop, one for each table
			// row.
			integration.Actions.Add(Message("Result", "%Items%of %RecordCount%"));

			Integration loaded = Run(integration);

			Assert.Equal(new[] { "Boltx4 Nutx6 of 2" }, Messages(loaded, "Result"));
		}

		[Fact]
		public void GotoJumpsToAReachableActionAndStopEndsTheActionsWithItsError()
		{
			var integration = new Integration();
			integration.Actions.Add(new SetOneVariableAction { VariableName = "Step", VariableValue = "1" });
			// The goto skips the action that would set Step to "skipped", so Report sees 1.
			integration.Actions.Add(new GotoAction { TargetActionName = "Report" });
			integration.Actions.Add(new SetOneVariableAction { VariableName = "Step", VariableValue = "skipped" });
			integration.Actions.Add(Message("Report", "step %Step%"));
			// With ReportError set, Stop ends the list as Faulted and its expanded message becomes
			// the list's LastErrorMessage, so "After stop" never runs.
			integration.Actions.Add(new StopAction { ReportError = true, ErrorMessage = "stopped after step %Step%" });
			integration.Actions.Add(Message("After stop", "x"));

			Integration loaded = Run(integration);

			Assert.Equal(new[] { "step 1" }, Messages(loaded, "Report"));
			Assert.Empty(Messages(loaded, "After stop"));
			Assert.Equal(IntegrationActionStatus.Faulted, loaded.Actions.Status);
			Assert.Equal("stopped after step 1", loaded.Actions.LastErrorMessage);

			var unreachable = new Integration();
			var group = new ActionGroup();
			group.Add(Message("Inside", "x"));
			// The goto's target sits inside a later group. The jump fails with the error asserted
			// below, and nothing in the group runs.
			unreachable.Actions.Add(new GotoAction { Name = "Jump", TargetActionName = "Inside" });
			unreachable.Actions.Add(group);
			loaded = Run(unreachable);
			Assert.Equal("Jump: the action Inside cannot be reached from here.", Find(loaded, "Jump").LastErrorMessage);
			Assert.Empty(Messages(loaded, "Inside"));
		}

		/// <summary>
		/// Builds a message reporting "ran" that runs only when the expression, read with the given
		/// variable types, holds.
		/// </summary>
		private static MessageAction Conditional(string name, ActionRunType runType, string expression, string types)
		{
			MessageAction message = Message(name, "ran");
			message.RunType = runType;
			message.ConditionExpression = new ActionConditionExpression { Expression = expression, VariableDataTypeString = types };
			return message;
		}

		/// <summary>
		/// Builds a case with the condition that selects it, holding the given actions in order.
		/// </summary>
		private static CaseAction Case(CaseActionCondition condition, params IntegrationAction[] actions)
		{
			var caseAction = new CaseAction { CaseActionCondition = condition };
			foreach (IntegrationAction action in actions)
			{
				caseAction.Add(action);
			}
			return caseAction;
		}
	}
}
