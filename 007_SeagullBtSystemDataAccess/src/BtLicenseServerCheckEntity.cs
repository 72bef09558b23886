/*
 * Maps a BtLicenseServerCheck row whose key is made of two flagged fields, LicenseServerID and
 * PrintJobID. The lookup and save methods write the int returned by the base class only into
 * LicenseServerID, so PrintJobID keeps whatever the caller set through its property. The other
 * columns hold a DbBit for AsyncCheck and ints for the result, the reason string, Retries and
 * Timout. All seven fields are listed in m_dbFields, with the key fields first.
 */
#pragma warning disable 1591
namespace Seagull.BtSystem.DataAccess
{
  public class BtLicenseServerCheckEntity : BaseDataEntity
  {
    /// <summary>
    /// The first of the two key-flagged fields, and the one the methods below write into.
    /// </summary>
    DbField<int> m_licenseServerID = new DbField<int>("LicenseServerID", int.MinValue, DbFlags.Key);
    /// <summary>
    /// Built with the same int.MinValue and DbFlags.Key as LicenseServerID. Only LicenseServerID,
    /// though, receives the values returned by the lookup and insert methods.
    /// </summary>
    DbField<int> m_printJobID = new DbField<int>("PrintJobID", int.MinValue, DbFlags.Key);
    DbBit m_asyncCheck = new DbBit("AsyncCheck", DbFlags.None);
    DbField<int> m_checkResultID = new DbField<int>("CheckResultID", DbFlags.None);
    DbField<int> m_checkTypeReasonStringID = new DbField<int>("CheckTypeReasonStringID", DbFlags.None);
    /// <summary>
    /// Retries and Timout are plain ints; no method here reads them or acts on them.
    /// </summary>
    DbField<int> m_retries = new DbField<int>("Retries", DbFlags.None);
    DbField<int> m_timout = new DbField<int>("Timout", DbFlags.None);

    public BtLicenseServerCheckEntity()
            : base("BtLicenseServerCheck")
    {
      // LicenseServerID and PrintJobID lead the array, in the same order as they are declared.
      m_dbFields = new IDbField[]
      {
         m_licenseServerID,
         m_printJobID,
         m_asyncCheck,
         m_checkResultID,
         m_checkTypeReasonStringID,
         m_retries,
         m_timout,
      };
    }

    #region property methods 

    public int LicenseServerID
    {
      get { return m_licenseServerID.Val; }
      set { m_licenseServerID.Val = value; }
    }
    public int PrintJobID
    {
      get { return m_printJobID.Val; }
      set { m_printJobID.Val = value; }
    }
    public bool AsyncCheck
    {
      get { return m_asyncCheck.Val; }
      set { m_asyncCheck.Val = value; }
    }
    public int CheckResultID
    {
      get { return m_checkResultID.Val; }
      set { m_checkResultID.Val = value; }
    }
    public int CheckTypeReasonStringID
    {
      get { return m_checkTypeReasonStringID.Val; }
      set { m_checkTypeReasonStringID.Val = value; }
    }
    public int Retries
    {
      get { return m_retries.Val; }
      set { m_retries.Val = value; }
    }
    public int Timout
    {
      get { return m_timout.Val; }
      set { m_timout.Val = value; }
    }

    #endregion property methods

    #region Entity Methods - [[AddStoredProcMethods('BtLicenseServerCheck')]]

    /// <summary>
    /// Only LicenseServerID takes the FindKey result; PrintJobID keeps the value set before.
    /// </summary>
    public int LookupKey(bool bTransactional, bool bUseLock)
    {
      m_licenseServerID.Val = FindKey(bTransactional, bUseLock, false);
      return m_licenseServerID.Val;
    }
 
    public int Save()
    {
      m_licenseServerID.Val = Insert(true);
      return m_licenseServerID.Val;
    }
    /// <summary>
    /// Uses keyFlag 3, whereas SaveEntityUnique accepts any value.
    /// </summary>
    public int SaveUnique(out bool bExisted)
    {
      m_licenseServerID.Val = InsertIfNotFound(true, 3, out bExisted);
      return m_licenseServerID.Val;
    }

    #endregion Entity Methods

    #region IDbFieldProvider Members

    public override void SaveEntity()
    {
      m_licenseServerID.Val = Insert(true);
    }

    /// <summary>
    /// The value from InsertIfNotFound is written to LicenseServerID whether or not bExisted comes
    /// back true.
    /// </summary>
    public override void SaveEntityUnique( int keyFlag, out bool bExisted)
    {
      m_licenseServerID.Val = InsertIfNotFound(true, keyFlag, out bExisted);
    }
    #endregion
  }
}
#pragma warning restore 1591
