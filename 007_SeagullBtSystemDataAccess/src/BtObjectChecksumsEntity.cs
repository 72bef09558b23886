/*
 * Wraps one BtObjectChecksums row: a ChecksumID key and four int columns, FormatID, ObjectNameID,
 * ObjectTypeStringID and Value. Properties pass straight through to each field's Val. The
 * constructor registers all five fields in m_dbFields, and each lookup or save call copies the
 * base class's int result into ChecksumID.
 */
#pragma warning disable 1591
namespace Seagull.BtSystem.DataAccess
{
  public class BtObjectChecksumsEntity : BaseDataEntity
  {
    /// <summary>
    /// This is the key column, the only field here with int.MinValue and DbFlags.Key.
    /// </summary>
    DbField<int> m_checksumID = new DbField<int>("ChecksumID", int.MinValue, DbFlags.Key);
    /// <summary>
    /// FormatID is an ordinary column here, not a key, although in BtFormatsEntity the same name is
    /// the key.
    /// </summary>
    DbField<int> m_formatID = new DbField<int>("FormatID", DbFlags.None);
    DbField<int> m_objectNameID = new DbField<int>("ObjectNameID", DbFlags.None);
    DbField<int> m_objectTypeStringID = new DbField<int>("ObjectTypeStringID", DbFlags.None);
    /// <summary>
    /// Value is an int column that is set only through its property.
    /// </summary>
    DbField<int> m_value = new DbField<int>("Value", DbFlags.None);

    public BtObjectChecksumsEntity()
            : base("BtObjectChecksums")
    {
      m_dbFields = new IDbField[]
      {
         m_checksumID,
         m_formatID,
         m_objectNameID,
         m_objectTypeStringID,
         m_value,
      };
    }

    #region property methods 

    public int ChecksumID
    {
      get { return m_checksumID.Val; }
      set { m_checksumID.Val = value; }
    }
    public int FormatID
    {
      get { return m_formatID.Val; }
      set { m_formatID.Val = value; }
    }
    public int ObjectNameID
    {
      get { return m_objectNameID.Val; }
      set { m_objectNameID.Val = value; }
    }
    public int ObjectTypeStringID
    {
      get { return m_objectTypeStringID.Val; }
      set { m_objectTypeStringID.Val = value; }
    }
    public int Value
    {
      get { return m_value.Val; }
      set { m_value.Val = value; }
    }

    #endregion property methods

    #region Entity Methods - [[AddStoredProcMethods('BtObjectChecksums')]]

    /// <summary>
    /// Replaces ChecksumID with the value FindKey returns.
    /// </summary>
    public int LookupKey(bool bTransactional, bool bUseLock)
    {
      m_checksumID.Val = FindKey(bTransactional, bUseLock, false);
      return m_checksumID.Val;
    }
 
    public int Save()
    {
      m_checksumID.Val = Insert(true);
      return m_checksumID.Val;
    }
    /// <summary>
    /// Equivalent to SaveEntityUnique(3, out bExisted), plus a return of the key.
    /// </summary>
    public int SaveUnique(out bool bExisted)
    {
      m_checksumID.Val = InsertIfNotFound(true, 3, out bExisted);
      return m_checksumID.Val;
    }

    #endregion Entity Methods

    #region IDbFieldProvider Members

    public override void SaveEntity()
    {
      m_checksumID.Val = Insert(true);
    }

    /// <summary>
    /// ChecksumID is overwritten even when bExisted comes back true.
    /// </summary>
    public override void SaveEntityUnique( int keyFlag, out bool bExisted)
    {
      m_checksumID.Val = InsertIfNotFound(true, keyFlag, out bExisted);
    }
    #endregion
  }
}
#pragma warning restore 1591
