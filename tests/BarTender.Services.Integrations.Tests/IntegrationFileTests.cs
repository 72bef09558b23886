/*
 * Writes integration files and actions to XML with ToXML and reads them back with FromXML. Action
 * elements are matched to action types by element name. Older file versions are read and saved as
 * the current version, unreadable attributes fall back to defaults, and attributes holding
 * defaults are left out of the text. Passwords are kept out of the written text and are still
 * restored on load.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using BarTender.Services.Integrations.Actions;
using BarTender.Services.Integrations.Integrations;
using Xunit;

namespace BarTender.Services.Integrations.Tests
{
	public class IntegrationFileTests
	{
		[Fact]
		public void SavedFileLoadsBackWithItsIntegrationsActionsAndSecrets()
		{
			var file = new IntegrationFile { Name = "Labels", GUID = Guid.NewGuid() };
			// Selected is a metadata property, and it must come back as written.
			file.Metadata.PropertiesDictionary["Selected"] = "2";

			var socket = new SocketIntegration { Name = "Orders", Port = 9100, TriggerEvent = new CharacterSequenceStreamDataEvent("\r\n", false) };
			socket.Actions.Actions.Add(new PrintAction { Document = @"C:\Labels\Order.btw", Printer = "Zebra" });
			var inner = new ActionGroup { Name = "Inner", LoopIterations = 3, RunType = ActionRunType.UseSingleLineCondition };
			inner.ConditionExpression = new ActionConditionExpression { Expression = "%Count% > 2" };
			inner.Credentials.UserName = "printer";
			inner.Credentials.Password.Value = "s3cret";
			inner.Private_VariableDictionary["Count"] = "7";
			inner.Actions.Add(new SetOneVariableAction { VariableName = "Count", VariableValue = "1" });
			socket.Actions.Actions.Add(inner);
			file.Actions.Actions.Add(socket);

			// The password is not in the written XML in plain text.
			string xml = file.ToXML();
			Assert.DoesNotContain("s3cret", xml);

			IntegrationFile loaded = IntegrationFile.FromXML(xml);
			// The password is encrypted afresh on each save; the rest is written the same.
			Assert.Equal(WithoutPassword(xml), WithoutPassword(loaded.ToXML()));
			Assert.Equal("Labels", loaded.Name);
			Assert.Equal("2", loaded.Metadata.PropertiesDictionary["Selected"]);
			// Loading links the root action group back to the file that holds it.
			Assert.Same(loaded, loaded.Actions.IntegrationFile);

			var loadedSocket = Assert.IsType<SocketIntegration>(Assert.Single(loaded.Actions.Actions));
			Assert.Equal(9100, loadedSocket.Port);
			Assert.Equal("\r\n", (string)Assert.IsType<CharacterSequenceStreamDataEvent>(loadedSocket.TriggerEvent).CharacterSequence);
			var print = Assert.IsType<PrintAction>(loadedSocket.Actions.Actions[0]);
			Assert.Equal(@"C:\Labels\Order.btw", print.Document);
			var loadedInner = Assert.IsType<ActionGroup>(loadedSocket.Actions.Actions[1]);
			Assert.Equal(3, loadedInner.LoopIterations);
			// The GUID is written and read back, not made afresh on load.
			Assert.Equal(inner.GUID, loadedInner.GUID);
			Assert.Equal("%Count% > 2", loadedInner.ConditionExpression.Expression);
			// The password set before saving is restored on load even though it is not in the text
			// as written.
			Assert.Equal("s3cret", loadedInner.Credentials.Password.Value);
			Assert.Equal("7", loadedInner.Private_VariableDictionary["Count"]);
			Assert.Equal("1", Assert.IsType<SetOneVariableAction>(Assert.Single(loadedInner.Actions)).VariableValue);
		}

		[Fact]
		public void OlderFileIsReadAndSavedAsTheCurrentVersion()
		{
			// A file written as version 3 keeps 3 in OriginalVersion, takes ThisVersion as its
			// Version and is saved with Version 4.
			IntegrationFile file = IntegrationFile.FromXML(
				"<IntegrationFile Name=\"Old\" Version=\"3\"><ActionGroup><Actions><PrintAction Name=\"P\" /></Actions></ActionGroup></IntegrationFile>");

			Assert.Equal(3, file.OriginalVersion);
			Assert.Equal(IntegrationFile.ThisVersion, file.Version);
			Assert.Equal("P", Assert.IsType<PrintAction>(Assert.Single(file.Actions.Actions)).Name);
			Assert.Contains("Version=\"4\"", file.ToXML());
			// Empty text is refused with an ArgumentException rather than giving an empty file.
			Assert.Throws<ArgumentException>(() => IntegrationFile.FromXML(""));
		}

		[Fact]
		public void ChildElementsAreFoundAsActionTypesByName()
		{
			// Each child element's name picks its action type, integrations such as
			// FileTriggerIntegration included.
			ActionGroup group = IntegrationAction.FromXML<ActionGroup>(
				"<ActionGroup Name=\"G\"><Actions><ActionGroup /><DelayAction /><FileTriggerIntegration /></Actions></ActionGroup>");

			Assert.Equal(new[] { typeof(ActionGroup), typeof(DelayAction), typeof(FileTriggerIntegration) }, group.Actions.Select(a => a.GetType()));

			// An element with no matching action type fails the whole load, and the inner
			// exception names the type.
			var error = Assert.Throws<InvalidOperationException>(() => IntegrationAction.FromXML<ActionGroup>(
				"<ActionGroup><Actions><TeleportAction /></Actions></ActionGroup>"));
			Assert.Contains("Unable to find action type TeleportAction.", error.InnerException.Message);
		}

		[Fact]
		public void GroupAttributesFallBackToDefaultsAndDefaultsAreNotWritten()
		{
			// LoopIterations of "x" cannot be read and falls back to 1. Timeout is too large for
			// an int and falls back to -1. The missing Name becomes empty and the missing ID
			// becomes a new GUID.
			ActionGroup group = IntegrationAction.FromXML<ActionGroup>("<ActionGroup LoopIterations=\"x\" Timeout=\"99999999999\" />");

			Assert.Equal(string.Empty, group.Name);
			Assert.NotEqual(Guid.Empty, group.GUID);
			Assert.Equal(1, group.LoopIterations);
			Assert.Equal(-1, group.Timeout);
			Assert.True(group.MessagingEnabled);
			Assert.Equal(ActionMessageLevel.Error, group.MinimumMessageLevel);
			// With every value at its default, only ID and RunMethod are written.
			Assert.Equal("<ActionGroup ID=\"" + group.GUID + "\" RunMethod=\"Sequential\" />", group.ToXML());

			group.MessagingEnabled = false;
			// A group with the root group's name writes no Name attribute, while MessagingEnabled
			// set to false is written.
			group.Name = ActionGroup.RootActionGroupCultureInvariantName;
			Assert.Equal("<ActionGroup ID=\"" + group.GUID + "\" RunMethod=\"Sequential\" MessagingEnabled=\"false\" />", group.ToXML());
			// An unknown RunMethod fails the load, unlike an unknown RunType, which the theory
			// below maps to Always.
			Assert.Throws<InvalidOperationException>(() => IntegrationAction.FromXML<ActionGroup>("<ActionGroup RunMethod=\"Sideways\" />"));
		}

		private static string WithoutPassword(string xml)
		{
			// Replaces any non-empty Password element, so two saves of the same file compare
			// equal.
			return Regex.Replace(xml, "<Password>[^<]+</Password>", "<Password />");
		}

		/// <summary>
		/// The older names map to the condition run types, and an unknown name falls back to
		/// Always.
		/// </summary>
		[Theory]
		[InlineData("UseConditionVariable", ActionRunType.UseSingleLineCondition)]
		[InlineData("UseConditionExpression", ActionRunType.UseMultiLineCondition)]
		[InlineData("Never", ActionRunType.Never)]
		[InlineData("Sometimes", ActionRunType.Always)]
		public void OldAndUnknownRunTypeNamesAreMapped(string written, ActionRunType expected)
		{
			ActionGroup group = IntegrationAction.FromXML<ActionGroup>("<ActionGroup RunType=\"" + written + "\" />");

			Assert.Equal(expected, group.RunType);
		}
	}
}
