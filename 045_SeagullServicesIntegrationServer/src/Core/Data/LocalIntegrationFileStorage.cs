using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using BarTender.Services.Integrations;
using Seagull.Framework.Extensions;
using Seagull.Framework.Logging;
using Seagull.Framework.Services.Host;
using Seagull.Services.Integration.Server.Properties;

namespace Seagull.Services.Integration.Server.Core.Data
{
	/// <summary>
	/// Keeps the deployed integration files as documents named by their IDs (&lt;ID&gt;.btin) in a folder
	/// of the machine's program data, Seagull\Services\Integrations\&lt;instance name&gt;. The last write
	/// time of each document it has written or read is kept, so that its own writes can be told from
	/// changes made by others.
	/// </summary>
	public class LocalIntegrationFileStorage : IIntegrationFileStorage
	{
		private const string FileExtension = ".btin";

		private static Log _log = new Log();

		private readonly string _folder;

		private readonly ConcurrentDictionary<string, DateTime> _lastWriteTimes = new ConcurrentDictionary<string, DateTime>(StringComparer.OrdinalIgnoreCase);

		private FileSystemWatcher _watcher;

		public LocalIntegrationFileStorage()
		{
			string instanceName = WcfDomainCache.GetValue("InstanceName") as string;
			_folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Seagull", "Services", "Integrations", instanceName ?? string.Empty);
			Directory.CreateDirectory(_folder);
		}

		public bool AddIntegrationFile(IntegrationFile file)
		{
			string path = GetPath(file.GUID);
			File.WriteAllText(path, file.ToXML());
			SetIntegrationFileLastWriteTime(path);
			return true;
		}

		public bool RemoveIntegrationFile(IntegrationFile file)
		{
			return RemoveIntegrationFile(file.GUID);
		}

		public bool RemoveIntegrationFile(Guid fileId)
		{
			string path = GetPath(fileId);
			DateTime lastWriteTime;
			_lastWriteTimes.TryRemove(path, out lastWriteTime);

			try
			{
				if (!File.Exists(path))
				{
					return false;
				}

				File.Delete(path);
				return true;
			}
			catch (Exception ex)
			{
				_log.Error(IntegrationResources.Msg_IntegrationFile_RemoveFailed + " {1}", path, ex.FlattenMessage());
				return false;
			}
		}

		/// <summary>
		/// Documents that cannot be read are logged and left out.
		/// </summary>
		public List<IntegrationFile> GetAllIntegrationFiles()
		{
			var files = new List<IntegrationFile>();
			foreach (string path in Directory.GetFiles(_folder, "*" + FileExtension))
			{
				try
				{
					files.Add(IntegrationFile.LoadDocument(path));
					SetIntegrationFileLastWriteTime(path);
				}
				catch (Exception ex)
				{
					_log.Error(IntegrationResources.Msg_IntegrationFile_LoadFailed + " {1}", path, ex.FlattenMessage());
				}
			}

			return files;
		}

		public void DeleteAllIntegrationFiles()
		{
			foreach (string path in Directory.GetFiles(_folder, "*" + FileExtension))
			{
				RemoveIntegrationFile(GetIntegrationFileGUID(path));
			}
		}

		/// <summary>
		/// The handler is told of each document of the folder that changes or is deleted.
		/// </summary>
		public void WatchIntegrationFiles(FileSystemEventHandler handler)
		{
			_watcher = new FileSystemWatcher(_folder, "*" + FileExtension);
			_watcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.LastWrite;
			_watcher.Changed += handler;
			_watcher.Deleted += handler;
			_watcher.EnableRaisingEvents = true;
		}

		public DateTime? GetIntegrationFileLastWriteTime(string fileNameWithFullPath)
		{
			DateTime lastWriteTime;
			return _lastWriteTimes.TryGetValue(fileNameWithFullPath, out lastWriteTime) ? lastWriteTime : (DateTime?)null;
		}

		public void SetIntegrationFileLastWriteTime(string fileNameWithFullPath)
		{
			_lastWriteTimes[fileNameWithFullPath] = File.GetLastWriteTime(fileNameWithFullPath);
		}

		public Guid GetIntegrationFileGUID(string fileNameWithFullPath)
		{
			Guid guid;
			return Guid.TryParse(Path.GetFileNameWithoutExtension(fileNameWithFullPath), out guid) ? guid : Guid.Empty;
		}

		private string GetPath(Guid fileId)
		{
			return Path.Combine(_folder, fileId.ToString() + FileExtension);
		}
	}
}
