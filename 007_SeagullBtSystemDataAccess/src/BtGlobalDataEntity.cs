/*
 * Holds one BtGlobalData row in typed DbField, DbBit and DbBlob fields behind plain get/set
 * properties. The constructor registers all twelve fields with the base class in m_dbFields, Id
 * first. The lookup and save methods delegate to the base-class FindKey, Insert and
 * InsertIfNotFound and copy the int they return into Id, replacing any value set before. The lock
 * columns IsLocked, LockHost, LockPID and LockTimeUTC are only stored and returned here; no method
 * in this class sets or checks them.
 */
#pragma warning disable 1591
namespace Seagull.BtSystem.DataAccess
{
  using System;
  public class BtGlobalDataEntity : BaseDataEntity
  {
    /// <summary>
    /// This is the key column, the only field here built with int.MinValue and DbFlags.Key.
    /// </summary>
    DbField<int> m_id = new DbField<int>("Id", int.MinValue, DbFlags.Key);
    DbField<string> m_name = new DbField<string>("Name", DbFlags.None);
    DbField<System.Guid> m_dataGuid = new DbField<System.Guid>("DataGuid", DbFlags.None);
    /// <summary>
    /// IsLocked uses DbBit rather than DbField&lt;bool&gt;, and its property is typed bool.
    /// </summary>
    DbBit m_isLocked = new DbBit("IsLocked", DbFlags.None);
    DbField<string> m_lockHost = new DbField<string>("LockHost", DbFlags.None);
    DbField<int> m_lockPID = new DbField<int>("LockPID", DbFlags.None);
    /// <summary>
    /// Both time fields are DateTime, and the setters store whatever DateTime they are given
    /// without converting it.
    /// </summary>
    DbField<DateTime> m_lockTimeUTC = new DbField<DateTime>("LockTimeUTC", DbFlags.None);
    DbField<DateTime> m_writeTimeUTC = new DbField<DateTime>("WriteTimeUTC", DbFlags.None);
    /// <summary>
    /// The Blob column is a DbBlob, exposed below as byte[].
    /// </summary>
    DbBlob m_blob = new DbBlob("Blob", DbFlags.None);
    DbField<int> m_formatVersion = new DbField<int>("FormatVersion", DbFlags.None);
    DbField<int> m_dataSourceType = new DbField<int>("DataSourceType", DbFlags.None);
    DbField<int> m_parentFolderId = new DbField<int>("ParentFolderId", DbFlags.None);

    public BtGlobalDataEntity()
            : base("BtGlobalData")
    {
      // Registers the fields in declaration order; because they are private, this array is how the
      // base class is given them.
      m_dbFields = new IDbField[]
      {
         m_id,
         m_name,
         m_dataGuid,
         m_isLocked,
         m_lockHost,
         m_lockPID,
         m_lockTimeUTC,
         m_writeTimeUTC,
         m_blob,
         m_formatVersion,
         m_dataSourceType,
         m_parentFolderId,
      };
    }

    #region property methods 

    public int Id
    {
      get { return m_id.Val; }
      set { m_id.Val = value; }
    }
    public string Name
    {
      get { return m_name.Val; }
      set { m_name.Val = value; }
    }
    public System.Guid DataGuid
    {
      get { return m_dataGuid.Val; }
      set { m_dataGuid.Val = value; }
    }
    public bool IsLocked
    {
      get { return m_isLocked.Val; }
      set { m_isLocked.Val = value; }
    }
    public string LockHost
    {
      get { return m_lockHost.Val; }
      set { m_lockHost.Val = value; }
    }
    public int LockPID
    {
      get { return m_lockPID.Val; }
      set { m_lockPID.Val = value; }
    }
    public DateTime LockTimeUTC
    {
      get { return m_lockTimeUTC.Val; }
      set { m_lockTimeUTC.Val = value; }
    }
    public DateTime WriteTimeUTC
    {
      get { return m_writeTimeUTC.Val; }
      set { m_writeTimeUTC.Val = value; }
    }
    /// <summary>
    /// Blob is an array reference and may be null; the property makes no check.
    /// </summary>
    public byte[] Blob
    {
      get { return m_blob.Val; }
      set { m_blob.Val = value; }
    }
    public int FormatVersion
    {
      get { return m_formatVersion.Val; }
      set { m_formatVersion.Val = value; }
    }
    public int DataSourceType
    {
      get { return m_dataSourceType.Val; }
      set { m_dataSourceType.Val = value; }
    }
    public int ParentFolderId
    {
      get { return m_parentFolderId.Val; }
      set { m_parentFolderId.Val = value; }
    }

    #endregion property methods

    #region Entity Methods - [[AddStoredProcMethods('BtGlobalData')]]

    /// <summary>
    /// Stores the FindKey result in Id and returns it; bTransactional and bUseLock are passed
    /// through unchanged.
    /// </summary>
    public int LookupKey(bool bTransactional, bool bUseLock)
    {
      m_id.Val = FindKey(bTransactional, bUseLock, false);
      return m_id.Val;
    }
 
    /// <summary>
    /// Inserts, keeps the returned key in Id and returns it as well.
    /// </summary>
    public int Save()
    {
      m_id.Val = Insert(true);
      return m_id.Val;
    }
    /// <summary>
    /// Same as SaveEntityUnique(3, out bExisted), but with the key as the return value.
    /// </summary>
    public int SaveUnique(out bool bExisted)
    {
      m_id.Val = InsertIfNotFound(true, 3, out bExisted);
      return m_id.Val;
    }

    #endregion Entity Methods

    #region IDbFieldProvider Members

    /// <summary>
    /// Void form of Save for callers working through the base type.
    /// </summary>
    public override void SaveEntity()
    {
      m_id.Val = Insert(true);
    }

    /// <summary>
    /// Passes keyFlag through and overwrites Id with the result.
    /// </summary>
    public override void SaveEntityUnique( int keyFlag, out bool bExisted)
    {
      m_id.Val = InsertIfNotFound(true, keyFlag, out bExisted);
    }
    #endregion
  }
}
#pragma warning restore 1591
