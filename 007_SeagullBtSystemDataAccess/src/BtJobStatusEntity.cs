/*
 * Carries one BtJobStatus row: a JobStatusID key and seven columns. ChangeDateTime and UTC are
 * held as long, and ChangeDaylightSavings as a DbBit. Each property reads or writes its field's
 * Val directly. The constructor puts all eight fields in m_dbFields, and every lookup or save call
 * copies the int returned by the base class into JobStatusID.
 */
#pragma warning disable 1591
namespace Seagull.BtSystem.DataAccess
{
  using System;
  public class BtJobStatusEntity : BaseDataEntity
  {
    /// <summary>
    /// This is the key column, the only one built with int.MinValue and DbFlags.Key.
    /// </summary>
    DbField<int> m_jobStatusID = new DbField<int>("JobStatusID", int.MinValue, DbFlags.Key);
    /// <summary>
    /// Kept as a long, not a DateTime; nothing in this class converts it or relates it to UTC or
    /// TimeZone.
    /// </summary>
    DbField<long> m_changeDateTime = new DbField<long>("ChangeDateTime", DbFlags.None);
    DbBit m_changeDaylightSavings = new DbBit("ChangeDaylightSavings", DbFlags.None);
    /// <summary>
    /// JobStateID, PrinterStatusID and PrintJobID are plain int columns, and this class does not
    /// check that they refer to anything.
    /// </summary>
    DbField<int> m_jobStateID = new DbField<int>("JobStateID", DbFlags.None);
    DbField<int> m_printerStatusID = new DbField<int>("PrinterStatusID", DbFlags.None);
    DbField<int> m_printJobID = new DbField<int>("PrintJobID", DbFlags.None);
    /// <summary>
    /// TimeZone is an int whose unit this class does not fix.
    /// </summary>
    DbField<int> m_timeZone = new DbField<int>("TimeZone", DbFlags.None);
    DbField<long> m_uTC = new DbField<long>("UTC", DbFlags.None);

    public BtJobStatusEntity()
            : base("BtJobStatus")
    {
      m_dbFields = new IDbField[]
      {
         m_jobStatusID,
         m_changeDateTime,
         m_changeDaylightSavings,
         m_jobStateID,
         m_printerStatusID,
         m_printJobID,
         m_timeZone,
         m_uTC,
      };
    }

    #region property methods 

    public int JobStatusID
    {
      get { return m_jobStatusID.Val; }
      set { m_jobStatusID.Val = value; }
    }
    public long ChangeDateTime
    {
      get { return m_changeDateTime.Val; }
      set { m_changeDateTime.Val = value; }
    }
    public bool ChangeDaylightSavings
    {
      get { return m_changeDaylightSavings.Val; }
      set { m_changeDaylightSavings.Val = value; }
    }
    public int JobStateID
    {
      get { return m_jobStateID.Val; }
      set { m_jobStateID.Val = value; }
    }
    public int PrinterStatusID
    {
      get { return m_printerStatusID.Val; }
      set { m_printerStatusID.Val = value; }
    }
    public int PrintJobID
    {
      get { return m_printJobID.Val; }
      set { m_printJobID.Val = value; }
    }
    public int TimeZone
    {
      get { return m_timeZone.Val; }
      set { m_timeZone.Val = value; }
    }
    public long UTC
    {
      get { return m_uTC.Val; }
      set { m_uTC.Val = value; }
    }

    #endregion property methods

    #region Entity Methods - [[AddStoredProcMethods('BtJobStatus')]]

    /// <summary>
    /// Stores the key in JobStatusID and then returns it, so the two always match.
    /// </summary>
    public int LookupKey(bool bTransactional, bool bUseLock)
    {
      m_jobStatusID.Val = FindKey(bTransactional, bUseLock, false);
      return m_jobStatusID.Val;
    }
 
    /// <summary>
    /// Calls Insert(true), keeps the key and returns it.
    /// </summary>
    public int Save()
    {
      m_jobStatusID.Val = Insert(true);
      return m_jobStatusID.Val;
    }
    /// <summary>
    /// keyFlag is 3 here; to pass another value, call SaveEntityUnique.
    /// </summary>
    public int SaveUnique(out bool bExisted)
    {
      m_jobStatusID.Val = InsertIfNotFound(true, 3, out bExisted);
      return m_jobStatusID.Val;
    }

    #endregion Entity Methods

    #region IDbFieldProvider Members

    /// <summary>
    /// Performs the same insert as Save, with no return value.
    /// </summary>
    public override void SaveEntity()
    {
      m_jobStatusID.Val = Insert(true);
    }

    public override void SaveEntityUnique( int keyFlag, out bool bExisted)
    {
      m_jobStatusID.Val = InsertIfNotFound(true, keyFlag, out bExisted);
    }
    #endregion
  }
}
#pragma warning restore 1591
