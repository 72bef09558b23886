/*
 * Represents a BtObjectNames row with an ObjectNameID key, a Name string and a SecondaryKey byte
 * array. All three fields reach the base class through m_dbFields. Save, SaveUnique and LookupKey
 * store the base class's int result in ObjectNameID and return it; the two overrides store it
 * without returning it.
 */
#pragma warning disable 1591
namespace Seagull.BtSystem.DataAccess
{
  public class BtObjectNamesEntity : BaseDataEntity
  {
    /// <summary>
    /// The key, and the only field created with int.MinValue and DbFlags.Key.
    /// </summary>
    DbField<int> m_objectNameID = new DbField<int>("ObjectNameID", int.MinValue, DbFlags.Key);
    DbField<string> m_name = new DbField<string>("Name", DbFlags.None);
    /// <summary>
    /// Exposed below as byte[].
    /// </summary>
    DbBlob m_secondaryKey = new DbBlob("SecondaryKey", DbFlags.None);

    public BtObjectNamesEntity()
            : base("BtObjectNames")
    {
      m_dbFields = new IDbField[]
      {
         m_objectNameID,
         m_name,
         m_secondaryKey,
      };
    }

    #region property methods 

    public int ObjectNameID
    {
      get { return m_objectNameID.Val; }
      set { m_objectNameID.Val = value; }
    }
    public string Name
    {
      get { return m_name.Val; }
      set { m_name.Val = value; }
    }
    public byte[] SecondaryKey
    {
      get { return m_secondaryKey.Val; }
      set { m_secondaryKey.Val = value; }
    }

    #endregion property methods

    #region Entity Methods - [[AddStoredProcMethods('BtObjectNames')]]

    public int LookupKey(bool bTransactional, bool bUseLock)
    {
      m_objectNameID.Val = FindKey(bTransactional, bUseLock, false);
      return m_objectNameID.Val;
    }
 
    public int Save()
    {
      m_objectNameID.Val = Insert(true);
      return m_objectNameID.Val;
    }
    /// <summary>
    /// keyFlag is fixed at 3 for this call.
    /// </summary>
    public int SaveUnique(out bool bExisted)
    {
      m_objectNameID.Val = InsertIfNotFound(true, 3, out bExisted);
      return m_objectNameID.Val;
    }

    #endregion Entity Methods

    #region IDbFieldProvider Members

    public override void SaveEntity()
    {
      m_objectNameID.Val = Insert(true);
    }

    public override void SaveEntityUnique( int keyFlag, out bool bExisted)
    {
      m_objectNameID.Val = InsertIfNotFound(true, keyFlag, out bExisted);
    }
    #endregion
  }
}
#pragma warning restore 1591
