using System.ComponentModel;
using System.Diagnostics;

namespace Seagull.Administration.Module.SystemDb.Models
{
    /// <summary>
    /// The system service's message logging and cache settings; stored values are raised as
    /// changes while refreshing, and Save stores the values set.
    /// </summary>
    public interface ISystemDbSetupModel : INotifyPropertyChanged
    {
        bool LogToEventLog { get; set; }

        TraceLevel EventLogTraceLevel { get; set; }

        bool LogToSystemDb { get; set; }

        TraceLevel SystemDbTraceLevel { get; set; }

        bool IsCacheEnabled { get; set; }

        /// <summary>
        /// Gets or sets the cache size in MB.
        /// </summary>
        int CacheSize { get; set; }

        void Save();

        void StartRefreshing();

        void StopRefreshing();
    }
}
