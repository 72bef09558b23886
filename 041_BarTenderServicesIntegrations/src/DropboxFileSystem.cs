using System;
using Seagull.Framework;
using Seagull.Framework.Serialization;
using System.Xml.Serialization;

namespace BarTender.Services.Integrations
{
    /// <summary>
    /// Convenient class for handling Dropbox connections
    /// </summary>
    [Serializable]
    public class DropboxFileSystem : AccountNamedFileSystem
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public DropboxFileSystem()
            : base()
        {

        }

        public override string ToString()
        {
            return string.Format("Dropbox://{0}", AccountName);
        }
    }
}
