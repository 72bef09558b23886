/*
 * Remote object that reads and writes the data service configuration and checks database
 * connectivity, access rights and schema version for a caller. Most database work is passed as a
 * delegate to TestWhileImpersonated, which runs it under the calling thread's Windows identity.
 * That helper returns null on success or an error message on failure, so the delegates report
 * their results through captured locals. Configuration reads and writes go through the shared
 * ServiceProperties instance.
 */
using System.Data;
using System.Xml.Serialization;
using Seagull.BtSystem.DataAccess;
using Seagull.BtSystem.Support;
using Seagull.BtSystem.Diagnostics;
using System;
using System.Security.Principal;
using System.Threading;
using Seagull.BtSystem.BtStringResources;
using System.Xml.Schema;


namespace Seagull.BtSystem.Server {
  /// <summary>
  /// Represents server properties class
  /// </summary>
  public class ServerProperties : MarshalByRefObject, IServerProperties {
    /// <summary>
    /// Shared singleton, so changes made here are seen by every caller of this object.
    /// </summary>
    private readonly ServiceProperties _serviceProperties = ServiceProperties.Instance;


    /// <summary>
    /// overload method for entity LifetimeService
    /// </summary>
    /// <returns></returns>
    public override object InitializeLifetimeService() {
      System.Runtime.Remoting.Lifetime.ILease lease = (System.Runtime.Remoting.Lifetime.ILease)base.InitializeLifetimeService();

      // The lease starts at 30 seconds and each call renews it to 30 seconds, so after a longer
      // idle period the remoting infrastructure may release the object.
      lease.InitialLeaseTime = TimeSpan.FromSeconds(30);
      lease.RenewOnCallTime = TimeSpan.FromSeconds(30);

      return lease;
    }


    public System.Runtime.Remoting.Lifetime.ILease GetLease() {
      return GetLifetimeService() as System.Runtime.Remoting.Lifetime.ILease;
    }


    public string GetServiceProperties(bool connectToDb, int connectionTimeout, object data) {
      int version = 0;
      if (connectToDb) {
        try {
          // If the identity is not a WindowsIdentity the cast throws; the empty catch then leaves
          // version at 0.
          using (WindowsImpersonationContext impersonationContext = ((WindowsIdentity)Thread.CurrentPrincipal.Identity).Impersonate()) {
            using (EntityConnection connection = EntityFactory.CreateConnection(EntityFactory.ConnectionString, connectionTimeout, false, false)) {
              connection.Open();
              version = VersionHelper.TryCheckVersion(connection.Connection);
              connection.Close();
            }
          }
        }
        catch { }
      }

      // A version of 0, because no connection was made or the check failed, is reported as an
      // empty string.
      _serviceProperties.DataServiceOptions.Database.Version = version != 0 ? version.ToString() : string.Empty;
      return XmlDataService.Serialize(_serviceProperties.DataServiceOptions);
    }


    public SetPropertiesResult SetServiceProperties(string xmlNew, string xmlOld, PropertiesActions action, int connectionTimeout, object data) {
      try {
        XmlDataService ds_new = XmlDataService.Deserialize(xmlNew);

        // Only the Default action diffs the new settings against the old XML, and only when old
        // XML is supplied.
        if (action == PropertiesActions.Default) {
          if (xmlOld != null) {
            XmlDataService ds_old = XmlDataService.Deserialize(xmlOld);
            ds_new.Diff(ds_old);
          }
        }

        _serviceProperties.DataServiceOptions.Update(ds_new);
        // Save runs only when Apply succeeds; otherwise HadErrors is returned without a trace
        // entry.
        if (_serviceProperties.Apply(true)) {
          _serviceProperties.Save();
          return SetPropertiesResult.NoErrors;
        }
      }
      catch (Exception exc) {
        DataServiceTrace.TraceErrorNoDb(MsgNum.Err_ServerConfigurationFailure, BtStrings.IDS_AN_ERROR_OCCURRED_WHILE_CHANGING_SERVER_CONFIGURATION, exc);
      }

      return SetPropertiesResult.HadErrors;
    }


    public DataTable GetDatabaseSchema(object data) {
      DataTable retval = null;

      Action<EntityConnection> action = (connection) => {
        connection.Open();
        DataTable result = VersionHelper.GetDatabaseSchema(connection.Connection);
        connection.Close();
        // Assigned only after every step succeeds, so any failure leaves the method returning
        // null; the error text from the helper is dropped.
        retval = result;
      };

      TestWhileImpersonated(null, false, action);

      return retval;
    }


    public string TestConnection(object data) {
      Action<EntityConnection> action = (connection) => {
        connection.Open();
        connection.Close();
      };

      return TestWhileImpersonated(null, false, action);
    }


    /// <summary>
    /// A null connection string selects the default connection, and testDbVersion is not used in
    /// that branch. Any exception, whether from impersonation, connecting or the action, becomes
    /// the returned message.
    /// </summary>
    private string TestWhileImpersonated(string connectionString = null,
                                        bool testDbVersion = false,
                                        Action<EntityConnection> action = null) {
      try {
        using (WindowsImpersonationContext impersonationContext = ((WindowsIdentity)Thread.CurrentPrincipal.Identity).Impersonate()) {
          if (connectionString == null) {
            using (EntityConnection connection = EntityFactory.CreateConnection(false)) {
              action(connection);
            }

            return null;
          }

          using (EntityConnection connection = EntityFactory.CreateConnection(connectionString, testDbVersion)) {
            action(connection);
          }
        }

        return null;
      }
      catch (Exception exc) {
        return DataServiceTrace.ExceptionCompositeMessage(exc);
      }
    }


    public string TestConnection(string connectionString, bool testDbVersion, object data) {
      Action<EntityConnection> action = (connection) => {
        connection.Open();
        // Switching to master checks that the login can reach the server's master database, not
        // only the database named in the string.
        connection.ChangeDatabase("master");
        connection.Close();
      };

      return TestWhileImpersonated(connectionString, testDbVersion, action);
    }


    public DbAccess TestDbAccess(string connectionString, bool testDbVersion, object data) {
      DbAccess dbAccess = new DbAccess();

      // Insert, update, find and delete run in that order, and each flag is set only after its
      // step succeeds; for example, a failed update leaves CanInsert true, the other flags false,
      // and the message in ErrorMessage.
      Action<EntityConnection> action = (connection) => {
        connection.Open();

        TestEntity entity = EntityFactory.CreateEntity<TestEntity>(connection);

        entity.Value = (short)1;
        entity.Id = entity.Insert(false);
        dbAccess.CanInsert = true;

        entity.Value = (short)2;
        entity.Update(false, true);
        dbAccess.CanUpdate = true;

        entity.Find(false, false, ETableLockType.None);
        dbAccess.CanSelect = true;

        entity.Delete(false);
        dbAccess.CanDelete = true;

        connection.Close();
      };

      dbAccess.ErrorMessage = TestWhileImpersonated(connectionString, testDbVersion, action);

      return dbAccess;
    }


    public bool IsDbUpgradeRequired(string sConnectionString) {
      bool? ret = null;

      // An empty or null argument falls back to the configured connection string.
      string connectionStr = string.IsNullOrEmpty(sConnectionString) ? EntityFactory.ConnectionString : sConnectionString;

      Action<EntityConnection> action = (connection) => {
        int version = 0;
        string dbHost = string.Empty;
        if (DbSchemaVersion.GetVersion(connection.Connection, out version, out dbHost)) {
          ret = DbSchemaVersion.IsUpgradeRequired(version);
        }
      };

      TestWhileImpersonated(connectionStr, false, action);

      // ret stays null when the connection fails or the version cannot be read, and then false is
      // returned.
      return ret.HasValue ? ret.Value : false;
    }


    public int ExpectedSchemaVersion() {
      return DbSchemaVersion.ExpectedSchemaVersion;
    }
  }
}
