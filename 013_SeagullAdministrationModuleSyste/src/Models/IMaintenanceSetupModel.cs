using System;
using System.ComponentModel;
using Seagull.BtSystem;

namespace Seagull.Administration.Module.SystemDb.Models
{
    /// <summary>
    /// The schedule and settings of the system database maintenance; stored values are raised as
    /// changes while refreshing, and Save stores the values set.
    /// </summary>
    public interface IMaintenanceSetupModel : INotifyPropertyChanged
    {
        bool IsMaintenanceEnabled { get; set; }

        int DeleteAfterAge { get; set; }

        PeriodUnitType DeleteAfterAgeUnit { get; set; }

        bool ArchiveDeletedRecords { get; set; }

        string ArchiveFile { get; set; }

        bool AppendDateAndTimeToArchive { get; set; }

        DataServiceMaintenanceTasksTaskFrequencyType MaintenanceRecurrence { get; set; }

        DateTime MaintenanceStartTime { get; set; }

        DayOfWeek MaintenanceDayOfWeek { get; set; }

        void Save();

        void StartRefreshing();

        void StopRefreshing();
    }
}
