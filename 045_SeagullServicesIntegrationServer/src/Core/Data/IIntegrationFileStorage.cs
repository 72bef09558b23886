/*
 * Declares the storage contract for integration files: keeping a set of them, removing them by
 * object or id, listening for file-system changes through a supplied handler, and reading or
 * stamping per-path metadata such as last-write time and id.
 */
using BarTender.Services.Integrations;
using System;
using System.Collections.Generic;
using System.IO;

namespace Seagull.Services.Integration.Server.Core.Data
{
    public interface IIntegrationFileStorage 
    {
        bool AddIntegrationFile(IntegrationFile file);

        bool RemoveIntegrationFile(IntegrationFile file);

        bool RemoveIntegrationFile(Guid fileId);

        List<IntegrationFile> GetAllIntegrationFiles();

        void DeleteAllIntegrationFiles();

        void WatchIntegrationFiles(FileSystemEventHandler handler);

        DateTime? GetIntegrationFileLastWriteTime(string fileNameWithFullPath);

        void SetIntegrationFileLastWriteTime(string fileNameWithFullPath);

        Guid GetIntegrationFileGUID(string fileNameWithFullPath);
    }
}
