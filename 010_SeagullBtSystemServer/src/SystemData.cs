using System;
using System.Linq;

using Seagull.BtSystem;
using Seagull.BtSystem.DataAccess;
using Seagull.BtSystem.Support;
using Seagull.BtSystem.Diagnostics;


namespace Seagull.BtSystem.Server
{
  /// <summary>
  /// Represents system data
  /// </summary>
  public class SystemData : MarshalByRefObject, ISystemData
  {
    #region Methods

    /// <summary>
    /// overload method for entity LifetimeService
    /// </summary>
    /// <returns></returns>
    public override object InitializeLifetimeService()
    {
      System.Runtime.Remoting.Lifetime.ILease lease = (System.Runtime.Remoting.Lifetime.ILease)base.InitializeLifetimeService();

      // The lease starts at 30 s and each call extends it to 30 s. A proxy left unused for about
      // 30 s lets the server object expire.
      lease.InitialLeaseTime = TimeSpan.FromSeconds(30);
      lease.RenewOnCallTime = TimeSpan.FromSeconds(30);

      return lease;
    }


    /// <summary>
    /// Gets data from system table
    /// </summary>
    /// <param name="name">Entry name within system table</param>
    /// <param name="data">User-defined data</param>
    /// <returns>Array with raw data or null in case of error</returns>
    public byte[] GetData(string name, object data)
    {
      byte[] retVal = null;

      using (EntityConnection connection = EntityFactory.CreateConnection(false))
      {
        connection.Open();

        SystemDataEntity entity = EntityFactory.CreateEntity<SystemDataEntity>(connection);
        entity.Name = name;
        entity.Find(false, true, ETableLockType.None);
        retVal = entity.Value;
      };

      return retVal;
    }


    /// <summary>
    /// Updates data or inserts new one into system table
    /// </summary>
    /// <param name="name">Entry name within system table</param>
    /// <param name="value">Raw data to be saved</param>
    /// <param name="data">User-defined data</param>
    /// <returns>true if data saved successfully</returns>
    public bool SaveData(string name, byte[] value, object data)
    {
      bool bRetVal = false;

      using (EntityConnection connection = EntityFactory.CreateConnection(false))
      {
        connection.Open();
        connection.BeginTransaction();

        SystemDataEntity entity = EntityFactory.CreateEntity<SystemDataEntity>(connection);
        entity.Name = name;
        entity.Find(true, true, ETableLockType.None);

        // Name is assigned again after Find so that the saved row carries the requested name.
        entity.Name = name;
        entity.Value = value;
        // Local time is stored as ticks. GetLastWriteTime rebuilds it with new DateTime(ticks),
        // which gives Kind Unspecified.
        entity.ModifiedTime = DateTime.Now.Ticks;
        // A valid DataID after Find means the row already exists and is updated; otherwise Save
        // creates it.
        if (Utils.IsValidID(entity.DataID))
        {
          entity.Update(true, true);
        }
        else
        {
          entity.Save();
        }
        connection.CommitTransaction();

        bRetVal = Utils.IsValidID(entity.DataID);
      };

      return bRetVal;
    }


    /// <summary>
    /// Detects whether server can really establish valid connection to database
    /// </summary>
    /// <param name="errMsg">Error message</param>
    /// <param name="data">User-defined data</param>
    /// <returns>true in case if connection established</returns>
    public bool CanConnect(ref string errMsg, object data)
    {
      // Without a real configuration this returns false and leaves errMsg unchanged.
      if (!ServiceProperties.Instance.HasRealConfig)
      {
        return false;
      }

      try
      {
        using (EntityConnection connection = EntityFactory.CreateConnection(false))
        {
          connection.Open();
        }

        return true;
      }
      catch (Exception exc)
      {
        errMsg = exc.Message;
        return false;
      }
    }


    /// <summary>
    /// Returns last time when entry change occured in database
    /// </summary>
    /// <param name="name">Entry name within system table</param>
    /// <returns>DateTime when entry was saved for the last time</returns>
    public DateTime GetLastWriteTime(string name)
    {
      // DateTime with zero ticks (DateTime.MinValue) is returned when no entry with this name
      // exists.
      DateTime dtRetVal = new DateTime(0);

      using (EntityConnection connection = EntityFactory.CreateConnection(false))
      {
        connection.Open();
        connection.BeginTransaction();

        SystemDataEntity entity = EntityFactory.CreateEntity<SystemDataEntity>(connection);
        entity.Name = name;
        entity.Find(true, true, ETableLockType.None);
        if (Utils.IsValidID(entity.DataID))
        {
          dtRetVal = new DateTime(entity.ModifiedTime);
        }
      };

      return dtRetVal;
    }
    #endregion
  }
}
