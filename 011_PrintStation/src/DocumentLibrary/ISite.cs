using System;
using PrintStation.DocumentLibrary.Events;

namespace PrintStation.DocumentLibrary
{
    /// <summary>
    /// A document library site: a named root folder whose folders and documents the station shows.
    /// </summary>
    public interface ISite : IDisposable
    {
        string Name { get; }

        string RootFolder { get; }

        string Title { get; set; }

        Guid SiteId { get; set; }

        event FolderChange FolderChanged;

        event EventHandler SiteDeleted;

        SiteData GetDataForPath(string path, bool filter);

        void GetDataAsyncForPath(string path, bool filter, GetDataCallBack callback);

        void InitalizeRootPath();
    }
}
