using System;

namespace Seagull.BtSystem.DataAccess
{
    /// <summary>
    /// Row of the BtFormatBlobs table. BlobID is the only field built with int.MinValue and 1; the
    /// others pass 0.
    /// </summary>
    public class BtFormatBlobsEntity : BaseDataEntity
    {
        #region Fields - Generated

        DbField<int> m_blobID = new DbField<int>("BlobID", int.MinValue, DbFlags.Key);

        /// <summary>
        /// The content goes through DbBlob rather than DbField and is exposed as a byte array.
        /// </summary>
        DbBlob m_blob = new DbBlob("Blob", DbFlags.None);
        DbField<int> m_checksumAll = new DbField<int>("ChecksumAll", DbFlags.None);
        DbField<Guid> m_formatGUID = new DbField<Guid>("FormatGUID", DbFlags.None);

        #endregion Fields - Generated

        #region Initialization - Generated

        public BtFormatBlobsEntity()
            : base("BtFormatBlobs")
        {
            // Every field member declared above appears here exactly once.
            m_dbFields = new IDbField[] { m_blobID, m_blob, m_checksumAll, m_formatGUID };
        }
        #endregion Initialization - Generated

        #region Properties - Generated

        public int BlobID
        {
            get
            {
                return (m_blobID.Val);
            }
            set
            {
                m_blobID.Val = value;
            }
        }

        public byte[] Blob
        {
            get
            {
                return (m_blob.Val);
            }
            set
            {
                m_blob.Val = value;
            }
        }

        public int ChecksumAll
        {
            get
            {
                return (m_checksumAll.Val);
            }
            set
            {
                m_checksumAll.Val = value;
            }
        }

        public Guid FormatGUID
        {
            get
            {
                return (m_formatGUID.Val);
            }
            set
            {
                m_formatGUID.Val = value;
            }
        }

        #endregion

        #region Routines - Generated

        /// <summary>
        /// Find or get this item's unique <see cref="BlobID"/> from another storage connection: unique in this case is only
        /// within the key members of this item.
        /// </summary>
        /// <returns>The value of the <see cref="BlobID"/> that was found.</returns>
        public int LookupKey(bool bTransactional, bool bUseLock)
        {
            // The ID is overwritten with whatever FindKey returns.
            m_blobID.Val = FindKey(bTransactional, bUseLock, false);

            return (m_blobID.Val);
        }

        /// <summary>
        /// Can we just insert this entity and pass back the new, unique ID this item's <see cref="BlobID"/>?
        /// </summary>
        /// <returns>The value of the new, unique ID.</returns>
        public int Save()
        {
            m_blobID.Val = Insert(true);
            return (m_blobID.Val);
        }

        /// <summary>
        /// Insert, if not found, this entity and case-out instance back over the other instances that already exist.
        /// </summary>
        /// <param name="bExisted">True on exit means that the item already existed (did not insert).</param>
        /// <returns>The value of the <see cref="BlobID"/> of either the inserted item of the existing instance that was found.</returns>
        public int SaveUnique(out bool bExisted)
        {
            // Always uses flag 3, unlike SaveEntityUnique, which takes the flag from its caller.
            m_blobID.Val = InsertIfNotFound(true, 3, out bExisted);
            return (m_blobID.Val);
        }

        /// <summary>
        /// A simple synonym mainly to allow this to be used in a more generic sense.
        /// </summary>
        public override void SaveEntity()
        {
            m_blobID.Val = Insert(true);
        }

        /// <summary>
        /// A simple synonym mainly to allow this to be used in a more generic sense.
        /// </summary>
        public override void SaveEntityUnique(int keyFlag, out bool bExisted)
        {
            m_blobID.Val = InsertIfNotFound(true, keyFlag, out bExisted);
        }

        #endregion Routines
    }
}
