namespace Seagull.BtSystem.DataAccess
{
    /// <summary>
    /// Row of the ScSecurityEvents table. SecurityEventID is the only field built with int.MinValue
    /// and DbFlags.Key; every other field passes DbFlags.None.
    /// </summary>
    public class ScSecurityEventsEntity : BaseDataEntity
    {
        #region Fields - Generated

        DbField<int> m_securityEventID = new DbField<int>("SecurityEventID", int.MinValue, DbFlags.Key);

        DbField<int> m_application = new DbField<int>("Application", DbFlags.None);
        DbField<int> m_digitalSignatureID = new DbField<int>("DigitalSignatureID", DbFlags.None);
        /// <summary>
        /// EventDateTime and EventUTC are held as long values, not DateTime.
        /// </summary>
        DbField<long> m_eventDateTime = new DbField<long>("EventDateTime", DbFlags.None);
        DbField<int> m_eventTypeID = new DbField<int>("EventTypeID", DbFlags.None);
        DbField<long> m_eventUTC = new DbField<long>("EventUTC", DbFlags.None);
        DbField<int> m_loginOverrideID = new DbField<int>("LoginOverrideID", DbFlags.None);
        DbField<int> m_permission = new DbField<int>("Permission", DbFlags.None);
        DbField<int> m_serverID = new DbField<int>("ServerID", DbFlags.None);
        DbField<int> m_userID = new DbField<int>("UserID", DbFlags.None);

        #endregion Fields - Generated

        #region Initialization - Generated

        public ScSecurityEventsEntity()
            : base("ScSecurityEvents")
        {
            // Every DbField declared above appears here exactly once. A new column needs both a
            // member and an entry in this array.
            m_dbFields = new IDbField[] { m_securityEventID, m_application, m_digitalSignatureID, m_eventDateTime, m_eventTypeID, m_eventUTC, m_loginOverrideID, m_permission, m_serverID, m_userID };
        }

        #endregion Initialization - Generated

        #region Properties - Generated

        public int SecurityEventID
        {
            get
            {
                return (m_securityEventID.Val);
            }
            set
            {
                m_securityEventID.Val = value;
            }
        }

        public int Application
        {
            get
            {
                return (m_application.Val);
            }
            set
            {
                m_application.Val = value;
            }
        }

        public int DigitalSignatureID
        {
            get
            {
                return (m_digitalSignatureID.Val);
            }
            set
            {
                m_digitalSignatureID.Val = value;
            }
        }

        public long EventDateTime
        {
            get
            {
                return (m_eventDateTime.Val);
            }
            set
            {
                m_eventDateTime.Val = value;
            }
        }

        public int EventTypeID
        {
            get
            {
                return (m_eventTypeID.Val);
            }
            set
            {
                m_eventTypeID.Val = value;
            }
        }

        public long EventUTC
        {
            get
            {
                return (m_eventUTC.Val);
            }
            set
            {
                m_eventUTC.Val = value;
            }
        }

        public int LoginOverrideID
        {
            get
            {
                return (m_loginOverrideID.Val);
            }
            set
            {
                m_loginOverrideID.Val = value;
            }
        }

        public int Permission
        {
            get
            {
                return (m_permission.Val);
            }
            set
            {
                m_permission.Val = value;
            }
        }

        public int ServerID
        {
            get
            {
                return (m_serverID.Val);
            }
            set
            {
                m_serverID.Val = value;
            }
        }

        public int UserID
        {
            get
            {
                return (m_userID.Val);
            }
            set
            {
                m_userID.Val = value;
            }
        }

        #endregion

        #region Routines - Generated

        /// <summary>
        /// Find or get this item's unique <see cref="SecurityEventID"/> from another storage connection: unique in this case is only
        /// within the key members of this item.
        /// </summary>
        /// <returns>The value of the <see cref="SecurityEventID"/> that was found.</returns>
        public int LookupKey(bool bTransactional, bool bUseLock)
        {
            // The ID is overwritten with whatever FindKey returns.
            m_securityEventID.Val = FindKey(bTransactional, bUseLock, false);

            return (m_securityEventID.Val);
        }

        /// <summary>
        /// Can we just insert this entity and pass back the new, unique ID this item's <see cref="SecurityEventID"/>?
        /// </summary>
        /// <returns>The value of the new, unique ID.</returns>
        public int Save()
        {
            // The ID is replaced with the value Insert returns.
            m_securityEventID.Val = Insert(true);
            return (m_securityEventID.Val);
        }

        /// <summary>
        /// Insert, if not found, this entity and case-out instance back over the other instances that already exist.
        /// </summary>
        /// <param name="bExisted">True on exit means that the item already existed (did not insert).</param>
        /// <returns>The value of the <see cref="SecurityEventID"/> of either the inserted item of the existing instance that was found.</returns>
        public int SaveUnique(out bool bExisted)
        {
            // SaveUnique always uses flag 3. SaveEntityUnique below takes the flag from its
            // caller, as EntitySourcedCache passes its own keyFlag.
            m_securityEventID.Val = InsertIfNotFound(true, 3, out bExisted);
            return (m_securityEventID.Val);
        }

        /// <summary>
        /// A simple synonym mainly to allow this to be used in a more generic sense.
        /// </summary>
        public override void SaveEntity()
        {
            m_securityEventID.Val = Insert(true);
        }

        /// <summary>
        /// A simple synonym mainly to allow this to be used in a more generic sense.
        /// </summary>
        public override void SaveEntityUnique(int keyFlag, out bool bExisted)
        {
            // The ID is replaced by the value found or inserted.
            m_securityEventID.Val = InsertIfNotFound(true, keyFlag, out bExisted);
        }

        #endregion Routines
    }
}
