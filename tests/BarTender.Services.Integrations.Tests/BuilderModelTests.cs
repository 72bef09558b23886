using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using BarTender.Services.Integrations.Actions;
using BarTender.Services.Integrations.Integrations;
using Seagull.Framework.Serialization;
using Seagull.Repository.FileTargets;
using Seagull.Services.Integration.Server.Tests;
using Xunit;

namespace BarTender.Services.Integrations.Tests
{
	/// <summary>
	/// The model rules the Integration Builder rests on: the action tree (parents, copies, IDs, what may
	/// go where, goto targets), the variables it offers and the mail setup test.
	/// </summary>
	public class BuilderModelTests
	{
		/// <summary>
		/// A file with one integration: Print, a group (Set, Shell) and a select case with two cases,
		/// each case holding a goto.
		/// </summary>
		private static IntegrationFile LoadSampleFile()
		{
			var file = new IntegrationFile { Name = "Labels", SourcePath = @"/data/Labels.btin" };
			// The file-level variable Site and the integration-level Copies let the design-time
			// test check that both levels reach an action, as "North" and "2".
			file.Actions.Private_VariableDictionary["Site"] = "North";
			var integration = new FileTriggerIntegration { Name = "Orders", Description = "Order labels" };
			integration.Private_VariableDictionary["Copies"] = "2";
			// PrintResult is an output of the first root action, so every later action in the
			// integration is expected to see it as an input.
			integration.Actions.Add(new PrintAction { Name = "Print", PrintResponseVariable = "PrintResult" });
			var group = new ActionGroup { Name = "Group" };
			group.Add(new SetOneVariableAction { Name = "Set", VariableName = "Count" });
			// Shell comes after Set in the group, so Shell's inputs include Count but not its own
			// Output.
			group.Add(new ShellCommandAction { Name = "Shell", CommandOutputVariable = "Output" });
			integration.Actions.Add(group);
			var selectCase = new SelectCaseAction { Name = "Select Case" };
			var first = new CaseAction { Name = "Select Case (1)", CaseActionCondition = new CaseActionConditionEquals("1") };
			first.Add(new GotoAction { Name = "Go To", Mode = GotoActionMode.Goto, TargetActionName = "Print" });
			// This is the default case, and its condition matches "2" or "3", which is stored as
			// "2, 3". Its goto names a case by condition "1" instead of naming an action.
			var other = new CaseAction { Name = "Select Case (Other)", IsDefaultCase = true, CaseActionCondition = new CaseActionConditionIsAnyOf(new[] { "2", "3" }) };
			other.Add(new GotoAction { Name = "Go To 2", Mode = GotoActionMode.SelectCase, TargetSelectCaseCondition = "1" });
			selectCase.Add(first);
			selectCase.Add(other);
			integration.Actions.Add(selectCase);
			file.Actions.Add(integration);
			// The builder works on what it loads, so the tree is read back from XML.
			return IntegrationFile.FromXML(file.ToXML());
		}

		/// <summary>
		/// ForEach also visits nested actions, such as the gotos inside cases, and Assert.Single
		/// fails the test when the name is missing or occurs twice.
		/// </summary>
		private static IntegrationAction Find(IntegrationFile file, string name)
		{
			var found = new List<IntegrationAction>();
			file.Actions.ForEach(action => { if (action.Name == name) found.Add(action); });
			return Assert.Single(found);
		}

		[Fact]
		public void LoadedActionsKnowTheirGroupsIntegrationAndRootGroup()
		{
			IntegrationFile file = LoadSampleFile();
			var integration = Assert.IsType<FileTriggerIntegration>(Assert.Single(file.Actions));
			var gotoAction = (GotoAction)Find(file, "Go To");

			// The parent chain runs from the file's root group to the integration and on to its
			// own root group, which is the only root group flagged here.
			Assert.Same(file.Actions, integration.Parent);
			Assert.Same(integration, integration.Actions.Parent);
			Assert.True(integration.Actions.IsRootActionGroup);
			Assert.False(Find(file, "Group").IsRootActionGroup);
			Assert.Same(integration, gotoAction.FindRootIntegration());
			Assert.Same(Find(file, "Select Case"), IntegrationAction.FindAncestor<SelectCaseAction>(gotoAction, null));
			// The predicate rejects the one enclosing select case, whose name is "Select Case", so
			// no ancestor qualifies.
			Assert.Null(IntegrationAction.FindAncestor<SelectCaseAction>(gotoAction, s => s.Name == "Other"));
			Assert.Same(Find(file, "Print"), integration.FindFirstIntegrationAction());

			// Taking an action out of its group leaves it in none; adding puts it at the index.
			var group = (ActionGroup)Find(file, "Group");
			// Set was added first, so index 1 is Shell.
			IntegrationAction shell = group[1];
			Assert.True(group.Remove(shell));
			Assert.Null(shell.Parent);
			Assert.Null(shell.FindRootIntegration());
			// A second Remove reports false, because the action is no longer in the group.
			Assert.False(group.Remove(shell));
			// Inserting at index 0 reorders the group to Shell, Set, and restores Shell's parent.
			group.Add(shell, 0);
			Assert.Same(shell, group[0]);
			Assert.Same(group, shell.Parent);

			// Removing an integration from the file.
			Assert.True(file.Remove(integration));
			Assert.Empty(file.Actions);
		}

		[Fact]
		public void CopiesKeepTheirIdsUntilNewOnesAreGeneratedForTheCopyAndAllItHolds()
		{
			IntegrationFile file = LoadSampleFile();
			var selectCase = (SelectCaseAction)Find(file, "Select Case");

			// A clone keeps every GUID and has no parent, while its cases are re-parented to the
			// clone and keep the default flag.
			var copy = Assert.IsType<SelectCaseAction>(selectCase.Clone());
			Assert.Null(copy.Parent);
			Assert.Equal(selectCase.GUID, copy.GUID);
			var copiedCases = copy.Cases();
			Assert.Equal(selectCase.Cases().Select(c => c.GUID), copiedCases.Select(c => c.GUID));
			Assert.All(copiedCases, c => Assert.Same(copy, c.Parent));
			Assert.True(copiedCases[1].IsDefaultCase);

			var before = new List<Guid>();
			copy.ForEach(action => before.Add(action.GUID));
			IntegrationFile.GenerateNewGUIDs(copy);
			var after = new List<Guid>();
			copy.ForEach(action => after.Add(action.GUID));
			// Five IDs are expected: the select case, its two cases and their two gotos, so
			// ForEach visits the copy itself as well as everything inside it.
			Assert.Equal(5, after.Distinct().Count());
			Assert.Empty(after.Intersect(before));

			// A file saved as a new one gets a new ID for itself and for every action in it.
			var ids = new List<Guid> { file.GUID };
			file.Actions.ForEach(action => ids.Add(action.GUID));
			file.GenerateNewGUIDs();
			Assert.DoesNotContain(file.GUID, ids);
			file.Actions.ForEach(action => Assert.DoesNotContain(action.GUID, ids));
		}

		[Fact]
		public void GroupsAndActionsAgreeOnlyToLinksThatKeepTheTreeValid()
		{
			IntegrationFile file = LoadSampleFile();
			var integration = (Integration)file.Actions[0];
			var group = (ActionGroup)Find(file, "Group");
			var selectCase = (SelectCaseAction)Find(file, "Select Case");
			var caseAction = (CaseAction)Find(file, "Select Case (1)");
			IntegrationAction print = Find(file, "Print");

			// Print may move into Group, since both sides agree to the link.
			Assert.True(group.CanAcceptNewChild(print) && print.CanAcceptNewParent(group));
			// A select case holds cases only, and a case goes only into a select case.
			Assert.False(selectCase.CanAcceptNewChild(print));
			Assert.False(print.CanAcceptNewParent(selectCase));
			Assert.True(selectCase.CanAcceptNewChild(new CaseAction()) && new CaseAction().CanAcceptNewParent(selectCase));
			Assert.False(caseAction.CanAcceptNewParent(group));
			// No group takes itself or a group holding it.
			Assert.False(group.CanAcceptNewChild(group));
			// A case may not take the select case that holds it, nor (next line) the root group
			// above it, since either would make a cycle.
			Assert.False(caseAction.CanAcceptNewChild(selectCase));
			Assert.False(caseAction.CanAcceptNewChild(integration.Actions));
			// Integrations live in the file's group only.
			Assert.False(group.CanAcceptNewChild(new Integration()));
			Assert.False(new Integration().CanAcceptNewParent(group));
			Assert.True(file.Actions.CanAcceptNewChild(new Integration()) && new Integration().CanAcceptNewParent(file.Actions));
			// The file's root group takes integrations only, so an ordinary action is refused
			// there.
			Assert.False(file.Actions.CanAcceptNewChild(print));
		}

		[Fact]
		public void GotoFindsItsTargetsAndCasesAndReachesOnlyEnclosingGroups()
		{
			IntegrationFile file = LoadSampleFile();
			var gotoAction = (GotoAction)Find(file, "Go To");
			var selectCase = (SelectCaseAction)Find(file, "Select Case");
			var root = ((Integration)file.Actions[0]).Actions;

			Assert.Same(Find(file, "Print"), gotoAction.FindTargetAction("Print"));
			// The culture-invariant root name finds the integration's own root group rather than
			// an action.
			Assert.Same(root, gotoAction.FindTargetAction(ActionGroup.RootActionGroupCultureInvariantName));
			Assert.Null(gotoAction.FindTargetAction("Deleted"));

			// Go To sits in case 1 of the select case in the root group. It can reach Print and
			// the select case, which are in the enclosing root group, and the sibling case "Select
			// Case (Other)". It cannot reach Set, which is inside Group, nor itself.
			Assert.True(gotoAction.IsReachable(Find(file, "Print")));
			Assert.True(gotoAction.IsReachable(selectCase));
			Assert.True(gotoAction.IsReachable(Find(file, "Select Case (Other)")));
			Assert.False(gotoAction.IsReachable(Find(file, "Set")));
			Assert.False(gotoAction.IsReachable(gotoAction));

			// Cases are found by their condition as stored, which does not depend on the culture.
			Assert.Equal(new[] { "1", "2, 3" }, selectCase.Cases().Select(c => c.CaseActionCondition.ToCultureInvariantRepresentation()));
			Assert.Same(selectCase.Cases()[1], gotoAction.FindCaseAction(selectCase, "2, 3"));
			Assert.Null(gotoAction.FindCaseAction(selectCase, "4"));
			// An InBetween condition is stored as its two operands joined by " - ", and a new one
			// starts with "1" and "10".
			Assert.Equal("1 - 10", new CaseActionConditionInBetween("1", "10").ToCultureInvariantRepresentation());
			Assert.Equal(CaseActionConditionType.InBetween, new CaseActionConditionInBetween().ConditionType);
			Assert.Equal(new[] { "1", "10" }, new CaseActionConditionInBetween().GetOperands());
			int comparison;
			// "12" parses as 12, which is greater than 3, so the comparison is positive; "*" is
			// not a number, so the call returns false.
			Assert.True(CaseActionCondition.TryCompareNumber("12", 3m, out comparison) && comparison > 0);
			Assert.False(CaseActionCondition.TryCompareNumber("*", 3m, out comparison));

			// The default case, and compound names made from the holder's name.
			Assert.Same(selectCase.Cases()[1], selectCase.DefaultCase);
			// The second case was the one built with IsDefaultCase, so index 1 is expected.
			Assert.Equal(1, selectCase.DefaultCaseIndex);
			CaseAction caseAction = selectCase.Cases()[0];
			// A compound name is the holder's name followed by the short name in brackets: "Select
			// Case" with "1" gives "Select Case (1)". The reverse strips that form, a name not in
			// it comes back unchanged, and an empty short name gives an empty string.
			Assert.Equal("Select Case (1)", caseAction.GetCompoundName("1"));
			Assert.Equal("1", caseAction.GetShortNameFromCompoundName("Select Case (1)"));
			Assert.Equal("Print", caseAction.GetShortNameFromCompoundName("Print"));
			Assert.Equal(string.Empty, caseAction.GetCompoundName(""));
		}

		[Fact]
		public void ActionsSeeTheVariablesSetBeforeThemAndTheirDesignTimeValues()
		{
			IntegrationFile file = LoadSampleFile();
			var integration = (Integration)file.Actions[0];
			IntegrationAction shell = Find(file, "Shell");
			IntegrationAction gotoAction = Find(file, "Go To");

			// Variables set earlier in the same group and in the groups around it, not later ones.
			Assert.Equal(new[] { "Count", "PrintResult" }, shell.GetInputVariableInfoList().Select(v => v.VariableName));
			// The goto comes after every setter, so it sees them all, including
			// ShellCommandErrors, which Shell adds beyond Output. The list is sorted so the check
			// does not depend on walk order.
			Assert.Equal(new[] { "Count", "Output", "PrintResult", "ShellCommandErrors" }, gotoAction.GetInputVariableInfoList().Select(v => v.VariableName).OrderBy(n => n));
			Assert.Equal(new[] { "Count", "Output", "ShellCommandErrors" }, ((ActionGroup)Find(file, "Group")).GetAllActionsOutputVariableInfoList().Select(v => v.VariableName));

			// The trigger's own variables arrive with its event.
			Assert.DoesNotContain(integration.GetBuiltInVariableInfoList(false), v => v.VariableName == VariableNames.FilePath);
			Assert.Contains(integration.GetBuiltInVariableInfoList(true), v => v.VariableName == VariableNames.FilePath);
			// SocketContentsBytes is typed as a byte array, and a name no action defines falls
			// back to string.
			Assert.Equal(typeof(byte[]), new SocketIntegration().GetVariableType(VariableNames.SocketContentsBytes));
			Assert.Equal(typeof(string), shell.GetVariableType("Unknown"));

			VariableDictionary variables = shell.GetDesignTimeVariables();
			Assert.Equal("Orders", variables[VariableNames.IntegrationName]);
			Assert.Equal("2", variables["Copies"]);
			Assert.Equal("North", variables["Site"]);
			// The file name is taken from SourcePath "/data/Labels.btin" without its folder.
			Assert.Equal("Labels.btin", variables[VariableNames.IntegrationFileName]);
			variables["Path"] = "%Site%/%Copies%";
			// The first pass turns %Path% into "%Site%/%Copies%" and the second into "North/2".
			// %Unset% has no value, so it stays as written.
			Assert.Equal("/North/2/%Unset%", variables.SubstituteTwice("/%Path%/%Unset%"));

			// Lower-case "eventdata" still counts as a predefined name.
			Assert.True(VariableNames.IsPredefinedVariableName("eventdata"));
			Assert.False(VariableNames.IsPredefinedVariableName("Copies"));
			Assert.True(VariableDictionary.IsRunTimeVariable(VariableNames.CurrentDate));
			Assert.False(VariableDictionary.IsRunTimeVariable(VariableNames.EventData));
			Assert.Equal("%FilePath%", VariableNames.GetVariableWithTags("FilePath", true));
			// A name that already carries its percent tags is not wrapped a second time.
			Assert.Equal("%FilePath%", VariableNames.GetVariableWithTags("%FilePath%"));
		}

		[Fact]
		public void ANewSetVariablesActionTakesItsTypeNameFromItsNameAsTheOtherActionsDo()
		{
			var action = new SetVariablesAction();
			Assert.Equal("Integration - Set Variables", action.TypeName);

			action.Name = string.Empty;
			// With an empty Name, DisplayName falls back to the type name.
			Assert.Equal("Integration - Set Variables", action.DisplayName);
		}

		[Fact]
		public void BuilderNamesOfEnumMembersAndFlagsAreWrittenAsTheFileFormatHasThem()
		{
			var gotoAction = new GotoAction { Mode = GotoActionMode.SelectCase, TargetSelectCaseCondition = "1" };
			var schedule = new ScheduledEventIntegration { ScheduleMethod = ScheduleMethod.EveryWeek };
			var socket = new SendSocketAction { Protocol = SocketProtocol.UDP };
			var attachment = new MailAttachmentDataTarget { ContentType = MailContentType.Pdf };
			var print = new PrintAction { WaitForCompletion = false };

			// The XML uses the file format's names rather than the enum members: SelectCase
			// becomes SpecifySelectCase, EveryWeek becomes Weekly, UDP becomes Udp, Pdf becomes
			// ApplicationPdf, and WaitForCompletion false is written inverted as
			// Asynchronous="true".
			Assert.Contains("Mode=\"SpecifySelectCase\"", gotoAction.ToXML());
			Assert.Contains("ScheduleMethod=\"Weekly\"", schedule.ToXML());
			Assert.Contains("Protocol=\"Udp\"", socket.ToXML());
			Assert.Contains("<ContentType>ApplicationPdf</ContentType>", Serializer.ToString(attachment));
			Assert.Contains("Asynchronous=\"true\"", print.ToXML());
			// A new PrintAction read back from its own XML waits for completion.
			Assert.True(IntegrationAction.FromXML<PrintAction>(new PrintAction().ToXML()).WaitForCompletion);
			Assert.True(MailContentType.Pdf.IsBinaryType());
			Assert.False(MailContentType.TextXml.IsBinaryType());
		}

		[Fact]
		public void APortOrTimeoutEqualToTheOtherDefaultIsKeptThroughSavingAndLoading()
		{
			// Each value must be read back as written, not replaced by a default on load.
			Assert.Equal(5170, IntegrationAction.FromXML<ReadSocketAction>(new ReadSocketAction { Port = 5170 }.ToXML()).Port);
			Assert.Equal(0, IntegrationAction.FromXML<BarTenderBatchAction>(new BarTenderBatchAction { BatchScriptTimeout = 0 }.ToXML()).BatchScriptTimeout);
		}

		[Fact]
		public void MailAttachmentsReadTheirFileSystemFromTheFolderOrFile()
		{
			var folder = new MailAttachmentFolderTarget(new MailAttachmentDataTarget { Name = "Label", ContentType = MailContentType.ApplicationZip });
			// An attachment built from the folder target takes Name and ContentType from the
			// folder's data target.
			var file = new MailAttachmentDataTarget(folder, true);
			var text = new MailAttachmentDataTarget(false);
			var ftp = new FTPFileSystem { Host = "files" };

			Assert.Equal("Label", file.Name);
			Assert.Equal(MailContentType.ApplicationZip, file.ContentType);
			// A file attachment defaults to Auto and a text one to TextPlain; a text attachment
			// has no file system at all.
			Assert.Equal(MailContentType.Auto, MailAttachmentDataTarget.GetDefaultMailContentType(file));
			Assert.Equal(MailContentType.TextPlain, MailAttachmentDataTarget.GetDefaultMailContentType(text));
			Assert.Null(text.GetFileSystem());
			foreach (MailAttachmentSource source in new MailAttachmentSource[] { folder, file })
			{
				// Both sources start on the local file system. After SetFileSystem, a clone keeps
				// an FTP file system that IsSameFileSystem accepts as the same one.
				Assert.IsType<LocalFileSystem>(source.GetFileSystem());
				source.SetFileSystem(ftp);
				Assert.Same(ftp, source.GetFileSystem());
				var copy = source.Clone();
				Assert.IsType(source.GetType(), copy);
				Assert.True(ftp.IsSameFileSystem(copy.GetFileSystem()));
			}
		}

		[Fact]
		public void PropertyFileOfADatabaseIntegrationIsReadUntilDeleted()
		{
			// A fresh GUID-named folder keeps runs apart, and the finally block deletes it even
			// when an assert fails.
			string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			Directory.CreateDirectory(folder);
			try
			{
				var integration = new DatabaseIntegration();
				Assert.Null(integration.ReadPropertiesFromFile<DatabaseIntegration>(folder));

				var running = new DatabaseIntegration { GUID = integration.GUID, DetectionMethod = new FieldIncreasingDbDetectionMethod { FieldName = "Id" } };
				// The property file is named after the integration's GUID plus ".xml", which lets
				// an integration with the same GUID read the running one's detection method.
				File.WriteAllText(Path.Combine(folder, integration.GUID + ".xml"), running.ToXML());
				Assert.Equal("Id", integration.ReadPropertiesFromFile<DatabaseIntegration>(folder).DetectionMethod.FieldName);

				integration.DeletePropertyFile(folder);
				Assert.Null(integration.ReadPropertiesFromFile<DatabaseIntegration>(folder));
				// A second delete, with no file left, must not throw.
				integration.DeletePropertyFile(folder);
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}

		[Fact]
		public void MailSetupTestLogsInToThePop3MailboxAndWaitsForTheTestMessage()
		{
			using (var server = new MailServer())
			{
				// Only the second message carries the test subject "1234".
				server.Mailbox.Add("Subject: Hello\r\n\r\n");
				server.Mailbox.Add("Subject: 1234\r\n\r\n");
				var integration = new EmailTriggerIntegration();
				integration.MailSetup.Pop3.MailServer = "127.0.0.1";
				integration.MailSetup.Pop3.IncomingPort = server.Pop3Port;
				integration.MailSetup.Pop3.UserName = "reader";
				integration.MailSetup.Pop3.Password.Value = "pw";
				integration.MailSetup.Timeout = 5000;

				integration.TestConnectPop3Server(CancellationToken.None);
				integration.TestCheckSentTestMessage("1234", CancellationToken.None, 2000);
				// "5678" is not in the mailbox, so the wait gives up after 500 ms with a
				// TimeoutException.
				Assert.Throws<TimeoutException>(() => integration.TestCheckSentTestMessage("5678", CancellationToken.None, 500));

				integration.MailSetup.Pop3.Password.Value = "wrong";
				// A wrong password surfaces as MailKit's AuthenticationException from the connect
				// test.
				Assert.Throws<MailKit.Security.AuthenticationException>(() => integration.TestConnectPop3Server(CancellationToken.None));
			}
		}
	}

	internal static class SelectCaseActionTestExtensions
	{
		public static List<CaseAction> Cases(this SelectCaseAction selectCase)
		{
			// Only the CaseAction children are returned, in their order in the select case.
			return selectCase.Actions.OfType<CaseAction>().ToList();
		}
	}
}
