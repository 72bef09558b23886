/*
 * Restores a database from a backup file on disk, or only switches it back to multi-user mode, by
 * sending a SQL batch over a connection to the master database. Execute fills in a default
 * database name, returns false when the name or file path is empty, and then runs whichever batch
 * ResetMultiUserMode selected. After the batch succeeds it pauses and retries taking the
 * maintenance lock through DbMaintenanceOwner.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text;
using Seagull.BtSystem.DataAccess;
using Seagull.BtSystem.Support;


namespace Seagull.BtSystem.Server
{
  /// <summary>
  /// Represents command to restore BarTender database
  /// </summary>
  internal class DbRestoreCommand : BaseDbCommand
  {
    #region Constants definition
    /// <summary>
    /// Execute connects here instead of to the database being restored, so its own session does not
    /// keep the target database in use.
    /// </summary>
    private const string cnsMasterDatabase = "master";
    
    private const string cnsAlterDatabase = "ALTER DATABASE ";
    private const string cnsRestoreDatabase = "RESTORE DATABASE ";
    /// <summary>
    /// ROLLBACK IMMEDIATE rolls back other sessions' open transactions and disconnects them, so the
    /// database can be switched to single-user mode without waiting.
    /// </summary>
    private const string cnsSingleUser = " SET SINGLE_USER WITH ROLLBACK IMMEDIATE";
    private const string cnsMultiUser = " SET MULTI_USER";
    #endregion


    #region Members
    /// <summary>
    /// Reused by both Prepare methods, and each one empties it first.
    /// </summary>
    private StringBuilder m_builder = new StringBuilder();

    private string m_sDatabase = string.Empty;
    private string m_sDevice = string.Empty;
    /// <summary>
    /// Only settable from outside; when true, Execute sends just the multi-user statement and no
    /// restore.
    /// </summary>
    private bool m_bIsMultiUser = false;
    #endregion


    /// <summary>
    /// Gets or sets database's name to restore
    /// </summary>
    public string DatabaseName
    {
      get
      {
        return m_sDatabase;
      }

      set
      {
        m_sDatabase = value;
      }
    }


    /// <summary>
    /// Gets or sets device's name as physical name of file
    /// </summary>
    public string DeviceName
    {
      get
      {
        return m_sDevice;
      }

      set
      {
        m_sDevice = value;
      }
    }


    /// <summary>
    /// Gets or sets value whether restore command should be used to switch database from single user mode to multi user mode or not
    /// </summary>
    public bool ResetMultiUserMode
    {
      set
      {
        m_bIsMultiUser = value;
      }
    }


    #region Constructors
    public DbRestoreCommand() : base("[dbo].[SpRestoreDatabase]")
    {
    }
    #endregion


    #region Overloads
    /// <summary>
    /// Executes command physically
    /// </summary>
    /// <returns>true if command successfully executed</returns>
    public override bool Execute()
    {
      // Empty names are replaced by the configured database name; the checks below decide whether
      // to stop.
      InitDefaultDatabaseName();
      if (string.IsNullOrEmpty(m_sDatabase))
      {
        return false;
      }

      if (string.IsNullOrEmpty(m_sDevice))
      {
        return false;
      }

      DbProviderProperties properties = DbProviderProperties.Instance;
      string connectionString = properties.ConnectionStringForDatabase(cnsMasterDatabase);


      EntityFactory.ClearConnectionPool();
      using (EntityConnection connection = EntityFactory.CreateConnection(connectionString, false))
      {
        System.Data.Common.DbCommand command = connection.Command;
        // The timeout comes from the base command and applies to the whole batch, including the
        // restore itself.
        command.CommandTimeout = Timeout;
        
        if (m_bIsMultiUser)
        {
          command.CommandText = PrepareMultiUserCommand();
        }
        else
        {
          command.CommandText = PrepareRestoreCommand();
        }

        connection.Open();
        command.ExecuteNonQuery();
        connection.Close();
      };


      DbMaintenanceOwner owner = DbMaintenanceOwner.Instance;
      // Up to six attempts, each after a 5 second pause, so at most about 30 seconds; a failed
      // attempt moves on to the next one, and a success ends the loop.
      for (int i = 0; i < 6; i++)
      {
        try
        {
          System.Threading.Thread.Sleep(5000);
          owner.LockMaintenance(false, true);
        }
        catch
        {
          continue;
        }
        break;
      }

      // True even if every lock attempt failed; errors from the SQL batch are not caught and reach
      // the caller.
      return true;
    }
    #endregion


    #region Implementation
    private bool InitDefaultDatabaseName()
    {
      if (string.IsNullOrEmpty(m_sDatabase))
      {
        DbProviderProperties properties = DbProviderProperties.Instance;
        m_sDatabase = properties.DatabaseName;
      }

      if (!string.IsNullOrEmpty(m_sDatabase))
      {
        m_sDatabase = EntityFactory.SqlAssistant.ConformEntityName(m_sDatabase);
      }

      return !string.IsNullOrEmpty(m_sDatabase);
    }


    private string PrepareRestoreCommand()
    {
      m_builder.Remove(0, m_builder.Length);
      m_builder.Append(cnsAlterDatabase + m_sDatabase + cnsSingleUser + ";");
      // Single quotes in the path are doubled for the SQL literal, e.g. D:\bk\o'x.bak becomes
      // 'D:\bk\o''x.bak'.
      m_builder.Append(cnsRestoreDatabase + m_sDatabase + " FROM DISK = '" + m_sDevice.Replace("'", "''") + "';");
      m_builder.Append(cnsAlterDatabase + m_sDatabase + cnsMultiUser + ";");
      return m_builder.ToString();
    }


    private string PrepareMultiUserCommand()
    {
      m_builder.Remove(0, m_builder.Length);
      m_builder.Append(cnsAlterDatabase + m_sDatabase + cnsMultiUser);
      return m_builder.ToString();
    }
    #endregion
  }
}
