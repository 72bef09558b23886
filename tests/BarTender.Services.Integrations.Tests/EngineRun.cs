using System.Collections.Generic;
using System.Linq;
using BarTender.Services.Integrations.Actions;
using Xunit;

namespace BarTender.Services.Integrations.Tests
{
	/// <summary>
	/// Runs an integration as the integration service (045) does: its file is saved and loaded back, and
	/// the loaded integration runs in the background with a new context until it ends.
	/// </summary>
	internal static class EngineRun
	{
		public static Integration Run(Integration integration, int timeout = 10000)
		{
			var file = new IntegrationFile { Name = "Engine" };
			file.Actions.Actions.Add(integration);
			var loaded = (Integration)IntegrationFile.FromXML(file.ToXML()).Actions.Actions[0];

			loaded.Run(new ActionContext(), true);

			Assert.Equal(WaitStatus.Completed, loaded.Wait(timeout));
			return loaded;
		}

		/// <summary>
		/// The action of the loaded integration that has the name.
		/// </summary>
		public static IntegrationAction Find(Integration loaded, string name)
		{
			return loaded.SelfAndDescendants().Single(action => action.Name == name);
		}

		/// <summary>
		/// The texts of the messages the named action added in its last run.
		/// </summary>
		public static IEnumerable<string> Messages(Integration loaded, string name)
		{
			return Find(loaded, name).RunMessages.Select(message => message.Text);
		}

		public static MessageAction Message(string name, string text)
		{
			return new MessageAction { Name = name, Message = DataTarget.CreateDataTarget(text) };
		}
	}
}
