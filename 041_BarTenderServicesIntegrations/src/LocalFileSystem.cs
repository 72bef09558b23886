namespace BarTender.Services.Integrations
{
    using System;

    /// <summary>
    /// This file system connector refers to the default file system
    /// that is local to the host environment.
    /// </summary>
    [Serializable]
    public class LocalFileSystem : FileSystem
    {
        /// <summary>
        /// Overridden to return the unique token for this file system connector.
        /// </summary>
        public override string ToString()
        {
            // Every instance yields the same fixed token, so local connectors cannot be told apart
            // by ToString.
            return "file:";
        }
    }
}
