using System;
using System.Data.Common;
using System.IO;
using Seagull.BtSystem.BtStringResources;
using Seagull.BtSystem.DataAccess;
using Seagull.BtSystem.Diagnostics;


namespace Seagull.BtSystem.Server
{
  /// <summary>
  /// The maintenance of the system database the service uses, done for its remote clients. Backup
  /// and archive files are files of the database server.
  /// </summary>
  public class DbMaintenance : MarshalByRefObject, IDbMaintenance
  {
    private const string cnsBackup = "BACKUP DATABASE @database TO DISK = @file";

    // The print job history (job states, then the jobs left without any) and the logged messages
    // older than @before; the message log is there only where messages were logged into the database.
    private const string cnsDelete =
      "DELETE FROM [dbo].[BtJobStatus] WHERE [ChangeDateTime] < @before;" +
      "DELETE FROM [dbo].[BtPrintJobs] WHERE NOT EXISTS (SELECT * FROM [dbo].[BtJobStatus] WHERE [BtJobStatus].[PrintJobID] = [BtPrintJobs].[PrintJobID]);" +
      "IF OBJECT_ID(N'[dbo].[MessageLog]', N'U') IS NOT NULL DELETE FROM [dbo].[MessageLog] WHERE [EventDateTime] < @before;";

    private const string cnsRebuildIndexes =
      "ALTER INDEX ALL ON [dbo].[BtJobStatus] REBUILD;" +
      "ALTER INDEX ALL ON [dbo].[BtPrintJobs] REBUILD;" +
      "IF OBJECT_ID(N'[dbo].[MessageLog]', N'U') IS NOT NULL ALTER INDEX ALL ON [dbo].[MessageLog] REBUILD;";


    public override object InitializeLifetimeService()
    {
      System.Runtime.Remoting.Lifetime.ILease lease = (System.Runtime.Remoting.Lifetime.ILease)base.InitializeLifetimeService();

      lease.InitialLeaseTime = TimeSpan.FromSeconds(30);
      lease.RenewOnCallTime = TimeSpan.FromSeconds(30);

      return lease;
    }


    public bool IsMaintenanceRunning()
    {
      return DbMaintenanceOwner.Instance.IsLocked;
    }


    public void Backup(string fileName)
    {
      Locked(connection => BackupTo(connection, fileName));
    }


    /// <summary>
    /// The restore leaves the lock released, also when the backup was taken while it was held.
    /// </summary>
    public void Restore(string fileName)
    {
      if (!new DbRestoreCommand { DeviceName = fileName }.Execute())
      {
        throw new InvalidOperationException(string.Format(BtStrings.IDS_DB_OP_FAIL_NO_SQL, "RESTORE DATABASE"));
      }
    }


    public void Purge()
    {
      Locked(connection => Delete(connection, DateTime.MaxValue));
    }


    /// <summary>
    /// The task is read from the options file, where the console stores it; the time of the run and
    /// its error (empty after a success) are saved there.
    /// </summary>
    public void RunScheduledMaintenance()
    {
      ServiceProperties properties = ServiceProperties.Instance;
      properties.Load();

      XmlDataService options = properties.DataServiceOptions;
      if (options.Maintenance == null)
      {
        options.Maintenance = new DataServiceMaintenance();
      }
      if (options.Maintenance.Tasks == null || options.Maintenance.Tasks.Length == 0)
      {
        options.Maintenance.Tasks = new DataServiceMaintenanceTasksTask[] { new DataServiceMaintenanceTasksTask() };
      }
      DataServiceMaintenanceTasksTask task = options.Maintenance.Tasks[0];

      DateTime started = DateTime.Now;
      try
      {
        Locked(connection =>
        {
          if (task.Archive)
          {
            BackupTo(connection, ArchiveFileName(task, started));
          }
          Delete(connection, DeleteBefore(task, started));
          Execute(connection, cnsRebuildIndexes);
        });
        task.LastRunError = string.Empty;
      }
      catch (Exception exc)
      {
        task.LastRunError = DataServiceTrace.ExceptionCompositeMessage(exc);
        throw;
      }
      finally
      {
        task.LastRunTime = started;
        properties.Save();
      }
    }


    /// <summary>
    /// Runs the action on a connection to the database while this computer holds the maintenance
    /// lock; a lock held by another computer stops it.
    /// </summary>
    private static void Locked(Action<EntityConnection> action)
    {
      DbMaintenanceOwner owner = DbMaintenanceOwner.Instance;
      if (!owner.LockMaintenance(true, false))
      {
        throw new InvalidOperationException(BtStrings.IDS_DB_MAINTENANCE_RUNNING);
      }

      try
      {
        using (EntityConnection connection = EntityFactory.CreateConnection(false))
        {
          connection.Open();
          action(connection);
        }
      }
      finally
      {
        owner.LockMaintenance(false, false);
      }
    }


    private static void BackupTo(EntityConnection connection, string fileName)
    {
      Execute(connection, cnsBackup, "@database", DbProviderProperties.Instance.DatabaseName, "@file", fileName);
    }


    private static void Delete(EntityConnection connection, DateTime before)
    {
      Execute(connection, cnsDelete, "@before", before.Ticks);
    }


    /// <summary>
    /// Runs the statements without a time limit, with the parameters given as name, value, name, ...
    /// </summary>
    private static void Execute(EntityConnection connection, string sql, params object[] parameters)
    {
      DbCommand command = connection.Command;
      command.CommandText = sql;
      command.CommandTimeout = 0;
      command.Parameters.Clear();
      for (int i = 0; i < parameters.Length; i += 2)
      {
        DbParameter parameter = command.CreateParameter();
        parameter.ParameterName = (string)parameters[i];
        parameter.Value = parameters[i + 1];
        command.Parameters.Add(parameter);
      }
      command.ExecuteNonQuery();
    }


    private static DateTime DeleteBefore(DataServiceMaintenanceTasksTask task, DateTime now)
    {
      switch (task.DeleteAfterAgeUnit)
      {
        case PeriodUnitType.Weeks:
          return now.AddDays(-7 * task.DeleteAfterAge);
        case PeriodUnitType.Months:
          return now.AddMonths(-task.DeleteAfterAge);
        default:
          return now.AddDays(-task.DeleteAfterAge);
      }
    }


    /// <summary>
    /// With the date and time appended, "D:\Archive\SysDb.bak" becomes
    /// "D:\Archive\SysDb_20240131020000.bak".
    /// </summary>
    private static string ArchiveFileName(DataServiceMaintenanceTasksTask task, DateTime now)
    {
      if (!task.AppendDateTime)
      {
        return task.ArchiveFile;
      }

      return Path.Combine(Path.GetDirectoryName(task.ArchiveFile) ?? string.Empty,
                          Path.GetFileNameWithoutExtension(task.ArchiveFile) + "_" + now.ToString("yyyyMMddHHmmss") + Path.GetExtension(task.ArchiveFile));
    }
  }
}
