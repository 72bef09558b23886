using System.ComponentModel;

namespace Seagull.Administration.Module.SystemDb.Models
{
    /// <summary>
    /// The system database the system service is set up to use; the values are read again while
    /// refreshing and changes are raised.
    /// </summary>
    public interface IConnectionStatusModel : INotifyPropertyChanged
    {
        bool DatabaseIsSetUp { get; }

        string DatabaseServerName { get; }

        string DatabaseName { get; }

        /// <summary>
        /// Gets the schema version as stored, in hundredths (e.g. "1050" for 10.50).
        /// </summary>
        string DatabaseVersion { get; }

        void StartRefreshing();

        void StopRefreshing();
    }
}
