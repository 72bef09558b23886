/*
 * Wraps one BtImageBlobs row: an Id key, two byte-array columns and two more columns. Each
 * property forwards to its field's Val, and the constructor lists all five fields in m_dbFields
 * for the base class. Every lookup or save method stores the int it gets back from the base class
 * into Id.
 */
#pragma warning disable 1591
namespace Seagull.BtSystem.DataAccess
{
  using System;
  public class BtImageBlobsEntity : BaseDataEntity
  {
    /// <summary>
    /// This is the key column, marked by int.MinValue and DbFlags.Key, unlike the other fields.
    /// </summary>
    DbField<int> m_id = new DbField<int>("Id", int.MinValue, DbFlags.Key);
    DbBlob m_blob = new DbBlob("Blob", DbFlags.None);
    /// <summary>
    /// ModifiedUtc is a long, not a DateTime, so callers choose and keep the unit themselves.
    /// </summary>
    DbField<long> m_modifiedUtc = new DbField<long>("ModifiedUtc", DbFlags.None);
    /// <summary>
    /// SecondaryKey is a second DbBlob next to Blob, also exposed as byte[].
    /// </summary>
    DbBlob m_secondaryKey = new DbBlob("SecondaryKey", DbFlags.None);
    DbField<string> m_type = new DbField<string>("Type", DbFlags.None);

    public BtImageBlobsEntity()
            : base("BtImageBlobs")
    {
      m_dbFields = new IDbField[]
      {
         m_id,
         m_blob,
         m_modifiedUtc,
         m_secondaryKey,
         m_type,
      };
    }

    #region property methods 

    public int Id
    {
      get { return m_id.Val; }
      set { m_id.Val = value; }
    }
    public byte[] Blob
    {
      get { return m_blob.Val; }
      set { m_blob.Val = value; }
    }
    public long ModifiedUtc
    {
      get { return m_modifiedUtc.Val; }
      set { m_modifiedUtc.Val = value; }
    }
    public byte[] SecondaryKey
    {
      get { return m_secondaryKey.Val; }
      set { m_secondaryKey.Val = value; }
    }
    public string Type
    {
      get { return m_type.Val; }
      set { m_type.Val = value; }
    }

    #endregion property methods

    #region Entity Methods - [[AddStoredProcMethods('BtImageBlobs')]]

    /// <summary>
    /// Overwrites Id with the result of FindKey, passing false as its third argument.
    /// </summary>
    public int LookupKey(bool bTransactional, bool bUseLock)
    {
      m_id.Val = FindKey(bTransactional, bUseLock, false);
      return m_id.Val;
    }
 
    public int Save()
    {
      m_id.Val = Insert(true);
      return m_id.Val;
    }
    /// <summary>
    /// Fixes keyFlag at 3; otherwise it is the same as SaveEntityUnique.
    /// </summary>
    public int SaveUnique(out bool bExisted)
    {
      m_id.Val = InsertIfNotFound(true, 3, out bExisted);
      return m_id.Val;
    }

    #endregion Entity Methods

    #region IDbFieldProvider Members

    public override void SaveEntity()
    {
      m_id.Val = Insert(true);
    }

    public override void SaveEntityUnique( int keyFlag, out bool bExisted)
    {
      m_id.Val = InsertIfNotFound(true, keyFlag, out bExisted);
    }
    #endregion
  }
}
#pragma warning restore 1591
