/*
 * Maps a BtOutputFileNames row: a FileNameID key, a Name string and a SecondaryKey byte array. The
 * fields reach the base class through m_dbFields in that order. LookupKey, Save and SaveUnique
 * store the int from the base class in FileNameID and return it; SaveEntity and SaveEntityUnique
 * only store it.
 */
#pragma warning disable 1591
namespace Seagull.BtSystem.DataAccess
{
  public class BtOutputFileNamesEntity : BaseDataEntity
  {
    /// <summary>
    /// This is the key column, built with int.MinValue and DbFlags.Key, unlike the other two
    /// fields.
    /// </summary>
    DbField<int> m_fileNameID = new DbField<int>("FileNameID", int.MinValue, DbFlags.Key);
    /// <summary>
    /// Name may be null; the setter stores whatever it is given.
    /// </summary>
    DbField<string> m_name = new DbField<string>("Name", DbFlags.None);
    DbBlob m_secondaryKey = new DbBlob("SecondaryKey", DbFlags.None);

    public BtOutputFileNamesEntity()
            : base("BtOutputFileNames")
    {
      m_dbFields = new IDbField[]
      {
         m_fileNameID,
         m_name,
         m_secondaryKey,
      };
    }

    #region property methods 

    public int FileNameID
    {
      get { return m_fileNameID.Val; }
      set { m_fileNameID.Val = value; }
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

    #region Entity Methods - [[AddStoredProcMethods('BtOutputFileNames')]]

    /// <summary>
    /// The third FindKey argument is always false.
    /// </summary>
    public int LookupKey(bool bTransactional, bool bUseLock)
    {
      m_fileNameID.Val = FindKey(bTransactional, bUseLock, false);
      return m_fileNameID.Val;
    }
 
    public int Save()
    {
      m_fileNameID.Val = Insert(true);
      return m_fileNameID.Val;
    }
    /// <summary>
    /// Uses keyFlag 3; bExisted reports what InsertIfNotFound found.
    /// </summary>
    public int SaveUnique(out bool bExisted)
    {
      m_fileNameID.Val = InsertIfNotFound(true, 3, out bExisted);
      return m_fileNameID.Val;
    }

    #endregion Entity Methods

    #region IDbFieldProvider Members

    public override void SaveEntity()
    {
      m_fileNameID.Val = Insert(true);
    }

    public override void SaveEntityUnique( int keyFlag, out bool bExisted)
    {
      m_fileNameID.Val = InsertIfNotFound(true, keyFlag, out bExisted);
    }
    #endregion
  }
}
#pragma warning restore 1591
