/*
 * A file system of one named account, shown as a onedrive URL built from the account name.
 */
using System;

namespace BarTender.Services.Integrations
{
    [Serializable]
    public class OneDriveFileSystem : AccountNamedFileSystem
    {
        public OneDriveFileSystem()
        {
        }

        public override string ToString()
        {
            return String.Format("onedrive://{0}/", AccountName);
        }
    }
}
