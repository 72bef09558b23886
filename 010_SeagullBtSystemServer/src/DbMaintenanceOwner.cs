using System;
using System.Text;
using Seagull.BtSystem.DataAccess;
using Seagull.BtSystem.Support;


namespace Seagull.BtSystem.Server
{
  /// <summary>
  /// Which computer holds the maintenance lock of the system database: its name is kept in the
  /// SystemData entry "MaintenanceOwner" (empty when nobody holds it).
  /// </summary>
  public class DbMaintenanceOwner
  {
    private const string cnsOwnerEntry = "MaintenanceOwner";

    private static readonly DbMaintenanceOwner m_instance = new DbMaintenanceOwner();


    public static DbMaintenanceOwner Instance
    {
      get
      {
        return m_instance;
      }
    }


    /// <summary>
    /// Whether a computer holds the lock. Database errors throw.
    /// </summary>
    public bool IsLocked
    {
      get
      {
        using (EntityConnection connection = EntityFactory.CreateConnection(false))
        {
          connection.Open();

          SystemDataEntity entity = EntityFactory.CreateEntity<SystemDataEntity>(connection);
          entity.Name = cnsOwnerEntry;
          entity.Find(false, true, ETableLockType.None);
          return entity.Value != null && Encoding.Unicode.GetString(entity.Value).Length > 0;
        }
      }
    }


    /// <summary>
    /// Takes (<paramref name="bLock"/>) or gives up the lock for this computer. A lock held by
    /// another computer is changed only with <paramref name="bForce"/>, else false is returned.
    /// Database errors throw.
    /// </summary>
    public bool LockMaintenance(bool bLock, bool bForce)
    {
      using (EntityConnection connection = EntityFactory.CreateConnection(false))
      {
        connection.BeginTransaction();

        SystemDataEntity entity = EntityFactory.CreateEntity<SystemDataEntity>(connection);
        entity.Name = cnsOwnerEntry;
        entity.Find(true, true, ETableLockType.Exclusive);

        string owner = entity.Value == null ? string.Empty : Encoding.Unicode.GetString(entity.Value);
        if (owner.Length > 0 && !Utils.CompareNetBiosName(owner, Utils.LocalMachineName) && !bForce)
        {
          return false;
        }

        entity.Name = cnsOwnerEntry;
        entity.Value = Encoding.Unicode.GetBytes(bLock ? Utils.LocalMachineName : string.Empty);
        entity.ModifiedTime = DateTime.Now.Ticks;
        if (Utils.IsValidID(entity.DataID))
        {
          entity.Update(true, true);
        }
        else
        {
          entity.Save();
        }

        connection.CommitTransaction();
        return true;
      }
    }
  }
}
