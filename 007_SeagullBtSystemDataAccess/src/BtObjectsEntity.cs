/*
 * Represents one BtObjects row: the ObjectID key, an ImageKey byte array and five int ID columns.
 * Each property forwards to its field's Val with no checks. All seven fields go to the base class
 * through m_dbFields, and every lookup or save call writes the int the base class returns into
 * ObjectID.
 */
#pragma warning disable 1591
namespace Seagull.BtSystem.DataAccess
{
  public class BtObjectsEntity : BaseDataEntity
  {
    /// <summary>
    /// This is the key column, the only field built with int.MinValue and DbFlags.Key.
    /// </summary>
    DbField<int> m_objectID = new DbField<int>("ObjectID", int.MinValue, DbFlags.Key);
    /// <summary>
    /// ImageKey is a DbBlob exposed as byte[]; it may be null, since nothing here checks it.
    /// </summary>
    DbBlob m_imageKey = new DbBlob("ImageKey", DbFlags.None);
    DbField<int> m_objectNameID = new DbField<int>("ObjectNameID", DbFlags.None);
    /// <summary>
    /// The parent type and the object's own type are separate int columns, set independently.
    /// </summary>
    DbField<int> m_objectParentTypeStringID = new DbField<int>("ObjectParentTypeStringID", DbFlags.None);
    DbField<int> m_objectTypeStringID = new DbField<int>("ObjectTypeStringID", DbFlags.None);
    /// <summary>
    /// PageTemplateID matches the key name in BtPageTemplatesEntity, but nothing here checks that
    /// such a row exists.
    /// </summary>
    DbField<int> m_pageTemplateID = new DbField<int>("PageTemplateID", DbFlags.None);
    DbField<int> m_printedLabelID = new DbField<int>("PrintedLabelID", DbFlags.None);

    public BtObjectsEntity()
            : base("BtObjects")
    {
      m_dbFields = new IDbField[]
      {
         m_objectID,
         m_imageKey,
         m_objectNameID,
         m_objectParentTypeStringID,
         m_objectTypeStringID,
         m_pageTemplateID,
         m_printedLabelID,
      };
    }

    #region property methods 

    public int ObjectID
    {
      get { return m_objectID.Val; }
      set { m_objectID.Val = value; }
    }
    public byte[] ImageKey
    {
      get { return m_imageKey.Val; }
      set { m_imageKey.Val = value; }
    }
    public int ObjectNameID
    {
      get { return m_objectNameID.Val; }
      set { m_objectNameID.Val = value; }
    }
    public int ObjectParentTypeStringID
    {
      get { return m_objectParentTypeStringID.Val; }
      set { m_objectParentTypeStringID.Val = value; }
    }
    public int ObjectTypeStringID
    {
      get { return m_objectTypeStringID.Val; }
      set { m_objectTypeStringID.Val = value; }
    }
    public int PageTemplateID
    {
      get { return m_pageTemplateID.Val; }
      set { m_pageTemplateID.Val = value; }
    }
    public int PrintedLabelID
    {
      get { return m_printedLabelID.Val; }
      set { m_printedLabelID.Val = value; }
    }

    #endregion property methods

    #region Entity Methods - [[AddStoredProcMethods('BtObjects')]]

    /// <summary>
    /// Stores and returns the FindKey result.
    /// </summary>
    public int LookupKey(bool bTransactional, bool bUseLock)
    {
      m_objectID.Val = FindKey(bTransactional, bUseLock, false);
      return m_objectID.Val;
    }
 
    public int Save()
    {
      m_objectID.Val = Insert(true);
      return m_objectID.Val;
    }
    /// <summary>
    /// Uses a fixed keyFlag of 3.
    /// </summary>
    public int SaveUnique(out bool bExisted)
    {
      m_objectID.Val = InsertIfNotFound(true, 3, out bExisted);
      return m_objectID.Val;
    }

    #endregion Entity Methods

    #region IDbFieldProvider Members

    public override void SaveEntity()
    {
      m_objectID.Val = Insert(true);
    }

    /// <summary>
    /// Passes keyFlag through unchanged, and ObjectID takes the result.
    /// </summary>
    public override void SaveEntityUnique( int keyFlag, out bool bExisted)
    {
      m_objectID.Val = InsertIfNotFound(true, keyFlag, out bExisted);
    }
    #endregion
  }
}
#pragma warning restore 1591
