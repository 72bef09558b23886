/*
 * Stands in as integration file storage that keeps nothing: adds and removes report success
 * without storing anything, queries return an empty list, no timestamp or Guid.Empty, and
 * watching, deleting and timestamp updates do nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BarTender.Services.Integrations;

namespace Seagull.Services.Integration.Server.Core.Data
{
	public class NullIntegrationFileStorage : IIntegrationFileStorage
	{
		public bool AddIntegrationFile(IntegrationFile file)
		{
			return true;
		}

		public bool RemoveIntegrationFile(IntegrationFile file)
		{
			return true;
		}

		public bool RemoveIntegrationFile(Guid fileId)
		{
			return true;
		}

		public List<IntegrationFile> GetAllIntegrationFiles()
		{
			// A fresh list each call, so edits a caller makes never carry over.
			return new List<IntegrationFile>();
		}

        public void DeleteAllIntegrationFiles()
        { 
        }

		public void WatchIntegrationFiles(FileSystemEventHandler handler)
		{
		}

		public DateTime? GetIntegrationFileLastWriteTime(string fileNameWithFullPath)
		{
			return null;
		}

		public void SetIntegrationFileLastWriteTime(string fileNameWithFullPath)
		{
		}

		public Guid GetIntegrationFileGUID(string fileNameWithFullPath)
		{
			return Guid.Empty;
		}
	}
}
