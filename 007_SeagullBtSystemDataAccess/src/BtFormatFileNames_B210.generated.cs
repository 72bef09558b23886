namespace Seagull.BtSystem.DataAccess
{
    /// <summary>
    /// Row of the BtFormatFileNames table. FileNameID is the only field built with int.MinValue and
    /// 1; the others pass 0.
    /// </summary>
    public class BtFormatFileNamesEntity : BaseDataEntity
    {
        #region Fields - Generated

        DbField<int> m_fileNameID = new DbField<int>("FileNameID", int.MinValue, DbFlags.Key);

        DbField<string> m_name = new DbField<string>("Name", DbFlags.None);
        DbBlob m_secondaryKey = new DbBlob("SecondaryKey", DbFlags.None);

        #endregion Fields - Generated

        #region Initialization - Generated

        public BtFormatFileNamesEntity()
            : base("BtFormatFileNames")
        {
            // Every field member declared above appears here exactly once.
            m_dbFields = new IDbField[] { m_fileNameID, m_name, m_secondaryKey };
        }
        #endregion Initialization - Generated

        #region Properties - Generated

        public int FileNameID
        {
            get
            {
                return (m_fileNameID.Val);
            }
            set
            {
                m_fileNameID.Val = value;
            }
        }

        public string Name
        {
            get
            {
                return (m_name.Val);
            }
            set
            {
                m_name.Val = value;
            }
        }

        public byte[] SecondaryKey
        {
            get
            {
                return (m_secondaryKey.Val);
            }
            set
            {
                m_secondaryKey.Val = value;
            }
        }

        #endregion

        #region Routines - Generated

        /// <summary>
        /// Find or get this item's unique <see cref="FileNameID"/> from another storage connection: unique in this case is only
        /// within the key members of this item.
        /// </summary>
        /// <returns>The value of the <see cref="FileNameID"/> that was found.</returns>
        public int LookupKey(bool bTransactional, bool bUseLock)
        {
            // The ID is overwritten with whatever FindKey returns.
            m_fileNameID.Val = FindKey(bTransactional, bUseLock, false);

            return (m_fileNameID.Val);
        }

        /// <summary>
        /// Can we just insert this entity and pass back the new, unique ID this item's <see cref="FileNameID"/>?
        /// </summary>
        /// <returns>The value of the new, unique ID.</returns>
        public int Save()
        {
            m_fileNameID.Val = Insert(true);
            return (m_fileNameID.Val);
        }

        /// <summary>
        /// Insert, if not found, this entity and case-out instance back over the other instances that already exist.
        /// </summary>
        /// <param name="bExisted">True on exit means that the item already existed (did not insert).</param>
        /// <returns>The value of the <see cref="FileNameID"/> of either the inserted item of the existing instance that was found.</returns>
        public int SaveUnique(out bool bExisted)
        {
            // Always uses flag 3, unlike SaveEntityUnique, which takes the flag from its caller.
            m_fileNameID.Val = InsertIfNotFound(true, 3, out bExisted);
            return (m_fileNameID.Val);
        }

        /// <summary>
        /// A simple synonym mainly to allow this to be used in a more generic sense.
        /// </summary>
        public override void SaveEntity()
        {
            m_fileNameID.Val = Insert(true);
        }

        /// <summary>
        /// A simple synonym mainly to allow this to be used in a more generic sense.
        /// </summary>
        public override void SaveEntityUnique(int keyFlag, out bool bExisted)
        {
            m_fileNameID.Val = InsertIfNotFound(true, keyFlag, out bExisted);
        }

        #endregion Routines
    }
}
