/*
 * Holds one BtObjectPropertyValues row: ObjectPropertyValueID as the key, a SecondaryKey byte
 * array and a String column. The constructor registers the three fields. LookupKey and the save
 * methods write the base class's int result into ObjectPropertyValueID.
 */
#pragma warning disable 1591
namespace Seagull.BtSystem.DataAccess
{
  using System;
  public class BtObjectPropertyValuesEntity : BaseDataEntity
  {
    /// <summary>
    /// This is the key column, marked by int.MinValue and DbFlags.Key.
    /// </summary>
    DbField<int> m_objectPropertyValueID = new DbField<int>("ObjectPropertyValueID", int.MinValue, DbFlags.Key);
    DbBlob m_secondaryKey = new DbBlob("SecondaryKey", DbFlags.None);
    /// <summary>
    /// String holds a string value and may be null; no check is made.
    /// </summary>
    DbField<string> m_string = new DbField<string>("String", DbFlags.None);

    public BtObjectPropertyValuesEntity()
            : base("BtObjectPropertyValues")
    {
      m_dbFields = new IDbField[]
      {
         m_objectPropertyValueID,
         m_secondaryKey,
         m_string,
      };
    }

    #region property methods 

    public int ObjectPropertyValueID
    {
      get { return m_objectPropertyValueID.Val; }
      set { m_objectPropertyValueID.Val = value; }
    }
    public byte[] SecondaryKey
    {
      get { return m_secondaryKey.Val; }
      set { m_secondaryKey.Val = value; }
    }
    public string String
    {
      get { return m_string.Val; }
      set { m_string.Val = value; }
    }

    #endregion property methods

    #region Entity Methods - [[AddStoredProcMethods('BtObjectPropertyValues')]]

    /// <summary>
    /// The result of FindKey replaces the key.
    /// </summary>
    public int LookupKey(bool bTransactional, bool bUseLock)
    {
      m_objectPropertyValueID.Val = FindKey(bTransactional, bUseLock, false);
      return m_objectPropertyValueID.Val;
    }
 
    public int Save()
    {
      m_objectPropertyValueID.Val = Insert(true);
      return m_objectPropertyValueID.Val;
    }
    /// <summary>
    /// Uses keyFlag 3; otherwise the same as SaveEntityUnique.
    /// </summary>
    public int SaveUnique(out bool bExisted)
    {
      m_objectPropertyValueID.Val = InsertIfNotFound(true, 3, out bExisted);
      return m_objectPropertyValueID.Val;
    }

    #endregion Entity Methods

    #region IDbFieldProvider Members

    public override void SaveEntity()
    {
      m_objectPropertyValueID.Val = Insert(true);
    }

    /// <summary>
    /// The key is overwritten whether bExisted ends up true or false.
    /// </summary>
    public override void SaveEntityUnique( int keyFlag, out bool bExisted)
    {
      m_objectPropertyValueID.Val = InsertIfNotFound(true, keyFlag, out bExisted);
    }
    #endregion
  }
}
#pragma warning restore 1591
