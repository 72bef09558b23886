using Seagull.Repository;

namespace PrintStation.DocumentLibrary
{
    /// <summary>
    /// A folder of a site: the site, the folder's path and the folder itself.
    /// </summary>
    public class LocationData
    {
        public LocationData(ISite site, string path, RepositoryFolder folder)
        {
            Site = site;
            Path = path;
            Folder = folder;
        }

        public ISite Site { get; private set; }

        public string Path { get; private set; }

        /// <summary>
        /// Null when only the path is known.
        /// </summary>
        public RepositoryFolder Folder { get; private set; }
    }
}
