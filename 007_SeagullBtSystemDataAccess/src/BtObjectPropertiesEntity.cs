/*
 * Maps a BtObjectProperties row: its ObjectPropertyID key and three int columns, ObjectID,
 * ObjectNameID and ObjectPropertyValueID. These share their names with the keys of
 * BtObjectsEntity, BtObjectNamesEntity and BtObjectPropertyValuesEntity. Nothing here loads or
 * checks those rows; the values are plain ints set through properties. Lookup and save calls put
 * the base class's int result into ObjectPropertyID.
 */
#pragma warning disable 1591
namespace Seagull.BtSystem.DataAccess
{
  public class BtObjectPropertiesEntity : BaseDataEntity
  {
    /// <summary>
    /// This is the key column, the only one built with int.MinValue and DbFlags.Key.
    /// </summary>
    DbField<int> m_objectPropertyID = new DbField<int>("ObjectPropertyID", int.MinValue, DbFlags.Key);
    DbField<int> m_objectID = new DbField<int>("ObjectID", DbFlags.None);
    DbField<int> m_objectNameID = new DbField<int>("ObjectNameID", DbFlags.None);
    DbField<int> m_objectPropertyValueID = new DbField<int>("ObjectPropertyValueID", DbFlags.None);

    public BtObjectPropertiesEntity()
            : base("BtObjectProperties")
    {
      // The key comes first, then the three ID columns in declaration order.
      m_dbFields = new IDbField[]
      {
         m_objectPropertyID,
         m_objectID,
         m_objectNameID,
         m_objectPropertyValueID,
      };
    }

    #region property methods 

    public int ObjectPropertyID
    {
      get { return m_objectPropertyID.Val; }
      set { m_objectPropertyID.Val = value; }
    }
    public int ObjectID
    {
      get { return m_objectID.Val; }
      set { m_objectID.Val = value; }
    }
    public int ObjectNameID
    {
      get { return m_objectNameID.Val; }
      set { m_objectNameID.Val = value; }
    }
    public int ObjectPropertyValueID
    {
      get { return m_objectPropertyValueID.Val; }
      set { m_objectPropertyValueID.Val = value; }
    }

    #endregion property methods

    #region Entity Methods - [[AddStoredProcMethods('BtObjectProperties')]]

    /// <summary>
    /// Calls FindKey with false as the third argument, then both stores and returns the result.
    /// </summary>
    public int LookupKey(bool bTransactional, bool bUseLock)
    {
      m_objectPropertyID.Val = FindKey(bTransactional, bUseLock, false);
      return m_objectPropertyID.Val;
    }
 
    public int Save()
    {
      m_objectPropertyID.Val = Insert(true);
      return m_objectPropertyID.Val;
    }
    /// <summary>
    /// Calls InsertIfNotFound with keyFlag 3.
    /// </summary>
    public int SaveUnique(out bool bExisted)
    {
      m_objectPropertyID.Val = InsertIfNotFound(true, 3, out bExisted);
      return m_objectPropertyID.Val;
    }

    #endregion Entity Methods

    #region IDbFieldProvider Members

    /// <summary>
    /// Void counterpart of Save.
    /// </summary>
    public override void SaveEntity()
    {
      m_objectPropertyID.Val = Insert(true);
    }

    public override void SaveEntityUnique( int keyFlag, out bool bExisted)
    {
      m_objectPropertyID.Val = InsertIfNotFound(true, keyFlag, out bExisted);
    }
    #endregion
  }
}
#pragma warning restore 1591
