/*
 * Maps one BtFormats row onto typed fields: each column is a DbField, and each property reads or
 * writes that field's Val with no checks of its own. The constructor hands all fourteen fields to
 * the base class through m_dbFields, key first. LookupKey, Save, SaveUnique and the two overrides
 * each call a base-class method and write its int result into FormatID. Whatever FormatID held
 * before such a call is overwritten, and afterwards the property shows the key that call produced.
 */
#pragma warning disable 1591
namespace Seagull.BtSystem.DataAccess
{
  using System;
  public class BtFormatsEntity : BaseDataEntity
  {
    /// <summary>
    /// This is the key column. Only key fields are built with int.MinValue and DbFlags.Key; every
    /// other field passes DbFlags.None.
    /// </summary>
    DbField<int> m_formatID = new DbField<int>("FormatID", int.MinValue, DbFlags.Key);
    DbField<int> m_baseFileNameID = new DbField<int>("BaseFileNameID", DbFlags.None);
    DbField<int> m_bTVersion = new DbField<int>("BTVersion", DbFlags.None);
    /// <summary>
    /// The six Checksum fields are plain ints; nothing in this class computes or compares them, and
    /// callers set them through the matching properties.
    /// </summary>
    DbField<int> m_checksumAll = new DbField<int>("ChecksumAll", DbFlags.None);
    DbField<int> m_checksumPageSetup = new DbField<int>("ChecksumPageSetup", DbFlags.None);
    DbField<int> m_checksumPCMActions = new DbField<int>("ChecksumPCMActions", DbFlags.None);
    DbField<int> m_checksumPCMScript = new DbField<int>("ChecksumPCMScript", DbFlags.None);
    DbField<int> m_checksumPrintMethod = new DbField<int>("ChecksumPrintMethod", DbFlags.None);
    DbField<int> m_checksumRegionalSettings = new DbField<int>("ChecksumRegionalSettings", DbFlags.None);
    DbField<int> m_fileNameID = new DbField<int>("FileNameID", DbFlags.None);
    /// <summary>
    /// Flags is a single byte column, exposed as byte rather than int.
    /// </summary>
    DbField<byte> m_flags = new DbField<byte>("Flags", DbFlags.None);
    /// <summary>
    /// FormatGUID and ModifiedDateTime use the System value types directly; the using System
    /// directive above lets DateTime be written unqualified.
    /// </summary>
    DbField<System.Guid> m_formatGUID = new DbField<System.Guid>("FormatGUID", DbFlags.None);
    DbField<DateTime> m_modifiedDateTime = new DbField<DateTime>("ModifiedDateTime", DbFlags.None);
    DbField<int> m_revision = new DbField<int>("Revision", DbFlags.None);

    /// <summary>
    /// Passes the name BtFormats to the base constructor, then builds the field list.
    /// </summary>
    public BtFormatsEntity()
            : base("BtFormats")
    {
      // The fields are private, so this array is how they are handed to the base class. Its order
      // follows the declarations, with the key first, and a field declared above but not listed
      // here is left out of it.
      m_dbFields = new IDbField[]
      {
         m_formatID,
         m_baseFileNameID,
         m_bTVersion,
         m_checksumAll,
         m_checksumPageSetup,
         m_checksumPCMActions,
         m_checksumPCMScript,
         m_checksumPrintMethod,
         m_checksumRegionalSettings,
         m_fileNameID,
         m_flags,
         m_formatGUID,
         m_modifiedDateTime,
         m_revision,
      };
    }

    #region property methods 

    /// <summary>
    /// Like every property below, FormatID simply forwards to its field's Val.
    /// </summary>
    public int FormatID
    {
      get { return m_formatID.Val; }
      set { m_formatID.Val = value; }
    }
    public int BaseFileNameID
    {
      get { return m_baseFileNameID.Val; }
      set { m_baseFileNameID.Val = value; }
    }
    public int BTVersion
    {
      get { return m_bTVersion.Val; }
      set { m_bTVersion.Val = value; }
    }
    public int ChecksumAll
    {
      get { return m_checksumAll.Val; }
      set { m_checksumAll.Val = value; }
    }
    public int ChecksumPageSetup
    {
      get { return m_checksumPageSetup.Val; }
      set { m_checksumPageSetup.Val = value; }
    }
    public int ChecksumPCMActions
    {
      get { return m_checksumPCMActions.Val; }
      set { m_checksumPCMActions.Val = value; }
    }
    public int ChecksumPCMScript
    {
      get { return m_checksumPCMScript.Val; }
      set { m_checksumPCMScript.Val = value; }
    }
    public int ChecksumPrintMethod
    {
      get { return m_checksumPrintMethod.Val; }
      set { m_checksumPrintMethod.Val = value; }
    }
    public int ChecksumRegionalSettings
    {
      get { return m_checksumRegionalSettings.Val; }
      set { m_checksumRegionalSettings.Val = value; }
    }
    public int FileNameID
    {
      get { return m_fileNameID.Val; }
      set { m_fileNameID.Val = value; }
    }
    public byte Flags
    {
      get { return m_flags.Val; }
      set { m_flags.Val = value; }
    }
    public System.Guid FormatGUID
    {
      get { return m_formatGUID.Val; }
      set { m_formatGUID.Val = value; }
    }
    public DateTime ModifiedDateTime
    {
      get { return m_modifiedDateTime.Val; }
      set { m_modifiedDateTime.Val = value; }
    }
    public int Revision
    {
      get { return m_revision.Val; }
      set { m_revision.Val = value; }
    }

    #endregion property methods

    #region Entity Methods - [[AddStoredProcMethods('BtFormats')]]

    /// <summary>
    /// Writes the FindKey result into FormatID before returning it, so the entity and the caller
    /// see the same key; the third argument is always false here.
    /// </summary>
    public int LookupKey(bool bTransactional, bool bUseLock)
    {
      m_formatID.Val = FindKey(bTransactional, bUseLock, false);
      return m_formatID.Val;
    }
 
    /// <summary>
    /// Makes the same Insert(true) call as SaveEntity, but also returns the key it stored.
    /// </summary>
    public int Save()
    {
      m_formatID.Val = Insert(true);
      return m_formatID.Val;
    }
    /// <summary>
    /// Equivalent to SaveEntityUnique with keyFlag fixed at 3; bExisted comes straight from
    /// InsertIfNotFound.
    /// </summary>
    public int SaveUnique(out bool bExisted)
    {
      m_formatID.Val = InsertIfNotFound(true, 3, out bExisted);
      return m_formatID.Val;
    }

    #endregion Entity Methods

    #region IDbFieldProvider Members

    /// <summary>
    /// Override for callers that go through the base type; unlike Save it returns nothing, so read
    /// FormatID afterwards to get the key.
    /// </summary>
    public override void SaveEntity()
    {
      m_formatID.Val = Insert(true);
    }

    /// <summary>
    /// keyFlag is passed through unchanged to InsertIfNotFound, and the result replaces FormatID.
    /// </summary>
    public override void SaveEntityUnique( int keyFlag, out bool bExisted)
    {
      m_formatID.Val = InsertIfNotFound(true, keyFlag, out bExisted);
    }
    #endregion
  }
}
#pragma warning restore 1591
