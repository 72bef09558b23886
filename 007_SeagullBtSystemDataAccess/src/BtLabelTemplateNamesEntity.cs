/*
 * Represents one BtLabelTemplateNames row, a TemplateNameID key plus a Name string. The
 * constructor gives both fields to the base class through m_dbFields. LookupKey and the save
 * methods write the base class's int result into TemplateNameID, and all of them except the two
 * void overrides also return it.
 */
#pragma warning disable 1591
namespace Seagull.BtSystem.DataAccess
{
  public class BtLabelTemplateNamesEntity : BaseDataEntity
  {
    /// <summary>
    /// This is the key column, built with int.MinValue and DbFlags.Key, unlike Name.
    /// </summary>
    DbField<int> m_templateNameID = new DbField<int>("TemplateNameID", int.MinValue, DbFlags.Key);
    /// <summary>
    /// Name is a string field, so it may hold null; no check is made here.
    /// </summary>
    DbField<string> m_name = new DbField<string>("Name", DbFlags.None);

    public BtLabelTemplateNamesEntity()
            : base("BtLabelTemplateNames")
    {
      m_dbFields = new IDbField[]
      {
         m_templateNameID,
         m_name,
      };
    }

    #region property methods 

    public int TemplateNameID
    {
      get { return m_templateNameID.Val; }
      set { m_templateNameID.Val = value; }
    }
    public string Name
    {
      get { return m_name.Val; }
      set { m_name.Val = value; }
    }

    #endregion property methods

    #region Entity Methods - [[AddStoredProcMethods('BtLabelTemplateNames')]]

    /// <summary>
    /// The result of FindKey replaces TemplateNameID.
    /// </summary>
    public int LookupKey(bool bTransactional, bool bUseLock)
    {
      m_templateNameID.Val = FindKey(bTransactional, bUseLock, false);
      return m_templateNameID.Val;
    }
 
    public int Save()
    {
      m_templateNameID.Val = Insert(true);
      return m_templateNameID.Val;
    }
    /// <summary>
    /// Calls InsertIfNotFound with keyFlag 3 and reports the outcome through bExisted.
    /// </summary>
    public int SaveUnique(out bool bExisted)
    {
      m_templateNameID.Val = InsertIfNotFound(true, 3, out bExisted);
      return m_templateNameID.Val;
    }

    #endregion Entity Methods

    #region IDbFieldProvider Members

    public override void SaveEntity()
    {
      m_templateNameID.Val = Insert(true);
    }

    public override void SaveEntityUnique( int keyFlag, out bool bExisted)
    {
      m_templateNameID.Val = InsertIfNotFound(true, keyFlag, out bExisted);
    }
    #endregion
  }
}
#pragma warning restore 1591
