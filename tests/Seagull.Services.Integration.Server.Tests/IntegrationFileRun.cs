using System;
using System.IO;
using System.Threading;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Actions;
using BarTender.Services.Integrations.Integrations;
using Seagull.Data.Core;
using Seagull.Data.XmlSerialization;
using Seagull.Framework.Serialization;
using Seagull.Framework.Services.Host;
using Xunit;

namespace Seagull.Services.Integration.Server.Tests
{
	using Integration = global::BarTender.Services.Integrations.Integration;

	/// <summary>
	/// An integration file deployed to the integration server as the integration service deploys it, so
	/// that its integration starts at once; the test's input and output files are in Folder.
	/// </summary>
	public abstract class IntegrationFileRun : IDisposable
	{
		protected readonly string Folder = Path.Combine(Path.GetTempPath(), "IntegrationRun-" + Guid.NewGuid().ToString("N"));
		private readonly string _instanceName = "Test-" + Guid.NewGuid().ToString("N");
		protected IntegrationServer _server;

		protected IntegrationFileRun()
		{
			Directory.CreateDirectory(Folder);
			WcfDomainCache.SetValue("InstanceName", _instanceName);
		}

		/// <summary>
		/// The integration server's local storage of the test's instance.
		/// </summary>
		protected string StorageFolder
		{
			get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Seagull", "Services", "Integrations", _instanceName); }
		}

		public virtual void Dispose()
		{
			if (_server != null)
			{
				// An integration that does not end when cancelled fails the test instead of holding the run.
				Assert.True(System.Threading.Tasks.Task.Run(() => _server.StopIntegrations()).Wait(30000));
			}
			Directory.Delete(Folder, true);
			if (Directory.Exists(StorageFolder))
			{
				Directory.Delete(StorageFolder, true);
			}
		}

		/// <summary>
		/// Deploys a file holding the integration with the actions, and returns the running integration.
		/// </summary>
		protected Integration Deploy(Integration integration, params IntegrationAction[] actions)
		{
			integration.Actions.Actions.AddRange(actions);
			var file = new IntegrationFile { Name = "Test", GUID = Guid.NewGuid() };
			file.Actions.Actions.Add(integration);
			_server = new IntegrationServer();
			DeployMethod deployMethod;
			_server.DeployIntegrationFile(file.ToXML(), Path.Combine(Folder, "Test.btin"), false, false, out deployMethod);
			return _server.FindIntegration(file.GUID, integration.GUID);
		}

		/// <summary>
		/// A trigger of one event, at once.
		/// </summary>
		protected static TimeTriggerIntegration OneEvent()
		{
			return new TimeTriggerIntegration { IntervalMilliseconds = 0, MaxTriggerCount = 1 };
		}

		/// <summary>
		/// An action that makes the folder of that name (variables in it resolved) in Folder.
		/// </summary>
		protected CreateFolderAction MakeFolder(string name)
		{
			return new CreateFolderAction { Folder = { Path = Path.Combine(Folder, name) } };
		}

		/// <summary>
		/// The database setup (as the builder's database setup writes it) of a delimited text file whose
		/// first record holds the field names.
		/// </summary>
		protected static string TextFileSetup(string file, string delimiter)
		{
			var setup = new DatabaseSetupData();
			setup.DatabaseConnections.Add(new DatabaseConnectionData { Name = "Text", Type = ConnectionType.Text, ConnectionString = "Data Source=" + file + ";Delimiter=\"" + delimiter + "\"" });
			setup.RecordSets.Add(new Seagull.Data.XmlSerialization.RecordSetData { Connection = "Text", SQL = "SELECT * FROM " + Path.GetFileName(file) });
			return Serializer.ToString(setup);
		}

		protected static void WaitFor(Func<bool> condition)
		{
			for (int i = 0; i < 400 && !condition(); i++)
			{
				Thread.Sleep(25);
			}
			Assert.True(condition());
		}
	}
}
