/*
 * Carries one BtPageTemplates row: the PageTemplateID key, the PrintJobID and PrintedPageNumber
 * ints, and an IsBack bit exposed as bool. The constructor lists the four fields in m_dbFields.
 * Each lookup or save call writes the base class's int result into PageTemplateID, replacing
 * anything set earlier.
 */
#pragma warning disable 1591
namespace Seagull.BtSystem.DataAccess
{
  public class BtPageTemplatesEntity : BaseDataEntity
  {
    /// <summary>
    /// This is the key column, the only one with int.MinValue and DbFlags.Key.
    /// </summary>
    DbField<int> m_pageTemplateID = new DbField<int>("PageTemplateID", int.MinValue, DbFlags.Key);
    DbField<int> m_printJobID = new DbField<int>("PrintJobID", DbFlags.None);
    /// <summary>
    /// PrintedPageNumber has no range check, so any int, including zero or a negative, is stored.
    /// </summary>
    DbField<int> m_printedPageNumber = new DbField<int>("PrintedPageNumber", DbFlags.None);
    /// <summary>
    /// A DbBit, surfaced as a bool property.
    /// </summary>
    DbBit m_isBack = new DbBit("IsBack", DbFlags.None);

    public BtPageTemplatesEntity()
            : base("BtPageTemplates")
    {
      m_dbFields = new IDbField[]
      {
         m_pageTemplateID,
         m_printJobID,
         m_printedPageNumber,
         m_isBack,
      };
    }

    #region property methods 

    public int PageTemplateID
    {
      get { return m_pageTemplateID.Val; }
      set { m_pageTemplateID.Val = value; }
    }
    public int PrintJobID
    {
      get { return m_printJobID.Val; }
      set { m_printJobID.Val = value; }
    }
    public int PrintedPageNumber
    {
      get { return m_printedPageNumber.Val; }
      set { m_printedPageNumber.Val = value; }
    }
    public bool IsBack
    {
      get { return m_isBack.Val; }
      set { m_isBack.Val = value; }
    }

    #endregion property methods

    #region Entity Methods - [[AddStoredProcMethods('BtPageTemplates')]]

    /// <summary>
    /// Stores the FindKey result in PageTemplateID and returns it.
    /// </summary>
    public int LookupKey(bool bTransactional, bool bUseLock)
    {
      m_pageTemplateID.Val = FindKey(bTransactional, bUseLock, false);
      return m_pageTemplateID.Val;
    }
 
    public int Save()
    {
      m_pageTemplateID.Val = Insert(true);
      return m_pageTemplateID.Val;
    }
    /// <summary>
    /// Same as SaveEntityUnique with keyFlag 3.
    /// </summary>
    public int SaveUnique(out bool bExisted)
    {
      m_pageTemplateID.Val = InsertIfNotFound(true, 3, out bExisted);
      return m_pageTemplateID.Val;
    }

    #endregion Entity Methods

    #region IDbFieldProvider Members

    public override void SaveEntity()
    {
      m_pageTemplateID.Val = Insert(true);
    }

    /// <summary>
    /// PageTemplateID is overwritten whatever bExisted turns out to be.
    /// </summary>
    public override void SaveEntityUnique( int keyFlag, out bool bExisted)
    {
      m_pageTemplateID.Val = InsertIfNotFound(true, keyFlag, out bExisted);
    }
    #endregion
  }
}
#pragma warning restore 1591
