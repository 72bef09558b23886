/*
 * Maps the MessageLog table to typed properties, with MessageEventID as the field built with
 * DbFlags.Key. Each property reads or writes the Val of a DbField wrapper. The constructor lists
 * all fifteen wrappers in m_dbFields, so the inherited flag helpers and enumeration reach them.
 * The lookup and save methods call the base find and insert operations and write whatever key
 * comes back into MessageEventID.
 */
using System;
namespace Seagull.BtSystem.DataAccess
{
    public class MessageLogEntity : BaseDataEntity
    {
        #region Implementation
        /// <summary>
        /// Starts at Int32.MinValue, the same value the base operations return when no key comes
        /// back, so an unsaved entity and a lookup that found nothing hold the same value.
        /// </summary>
        private DbField<int>		m_messageEventID =			new DbField<int>("MessageEventID", Int32.MinValue, DbFlags.Key);
        private DbField<int>		m_applicationID =			new DbField<int>("ApplicationID");
        private DbField<int>		m_categoryStringID =		new DbField<int>("CategoryStringID");
        private DbField<long>		m_eventDateTime =			new DbField<long>("EventDateTime");
        private DbBit				m_eventDaylightSavings =	new DbBit("EventDaylightSavings");
        private DbField<Guid>		m_gUID =					new DbField<Guid>("GUID");
        private DbField<Guid>       m_instanceGUID =			new DbField<Guid>("InstanceGUID");
        private DbField<int> 		m_instanceId =				new DbField<int>("InstanceId");
        private DbField<int>		m_messageStringID =			new DbField<int>("MessageStringID");
        private DbField<int>		m_number =					new DbField<int>("Number");
        private DbField<int>		m_responseStringID =		new DbField<int>("ResponseStringID");
        private DbField<int>		m_serverID =				new DbField<int>("ServerID");
        private DbField<int>		m_severityStringID =		new DbField<int>("SeverityStringID");
        private DbField<int>		m_timeZone =				new DbField<int>("TimeZone");
        private DbField<long>		m_uTC = new DbField<long>("UTC");
        #endregion Implementation

        public MessageLogEntity()
            : base("MessageLog")
        {
            // Only fields listed here are enumerated by the entity and reached by the flag
            // helpers; a new column needs both a DbField member and an entry here.
            m_dbFields = new IDbField[]
            {
                m_messageEventID,
		        m_applicationID,
		        m_categoryStringID,
		        m_eventDateTime,
		        m_eventDaylightSavings,
		        m_gUID,
		        m_instanceGUID,
		        m_instanceId,
		        m_messageStringID,
		        m_number,
		        m_responseStringID,
		        m_serverID,
		        m_severityStringID,
		        m_timeZone,
		        m_uTC
            };
        }

        public int MessageEventID { get { return this.m_messageEventID.Val; } set { this.m_messageEventID.Val = value; } }
        public int ApplicationID { get { return this.m_applicationID.Val; } set { this.m_applicationID.Val = value; } }
        public int CategoryStringID { get { return this.m_categoryStringID.Val; } set { this.m_categoryStringID.Val = value; } }
        public long EventDateTime { get { return this.m_eventDateTime.Val; } set { this.m_eventDateTime.Val = value; } }
        public bool EventDaylightSavings { get { return this.m_eventDaylightSavings.Val; } set { this.m_eventDaylightSavings.Val = value; } }
        public Guid GUID { get { return this.m_gUID.Val; } set { this.m_gUID.Val = value; } }
        public Guid InstanceGUID { get { return this.m_instanceGUID.Val; } set { this.m_instanceGUID.Val = value; } }
        public int InstanceId { get { return this.m_instanceId.Val; } set { this.m_instanceId.Val = value; } }
        public int MessageStringID { get { return this.m_messageStringID.Val; } set { this.m_messageStringID.Val = value; } }
        public int Number { get { return this.m_number.Val; } set { this.m_number.Val = value; } }
        public int ResponseStringID { get { return this.m_responseStringID.Val; } set { this.m_responseStringID.Val = value; } }
        public int ServerID { get { return this.m_serverID.Val; } set { this.m_serverID.Val = value; } }
        public int SeverityStringID { get { return this.m_severityStringID.Val; } set { this.m_severityStringID.Val = value; } }
        public int TimeZone { get { return this.m_timeZone.Val; } set { this.m_timeZone.Val = value; } }
        public long UTC { get { return this.m_uTC.Val; } set { this.m_uTC.Val = value; } }

        /// <summary>
        /// FindKey matches on the Selected fields, so those must be flagged first. A miss stores
        /// int.MinValue into MessageEventID, overwriting any earlier value.
        /// </summary>
        public int LookupKey(bool bTransactional, bool bUseLock)
        {
            this.m_messageEventID.Val = this.FindKey(bTransactional, bUseLock, false);
            return this.m_messageEventID.Val;
        }
        /// <summary>
        /// Always transactional, joining an active transaction if there is one, and overwrites
        /// MessageEventID with the key the insert returns.
        /// </summary>
        public int Save()
        {
            this.m_messageEventID.Val = this.Insert(true);
            return this.m_messageEventID.Val;
        }

        /// <summary>
        /// Passes the fixed keyFlag 3 to the existence check; bExisted tells whether the stored key
        /// came from an existing row or from a new insert.
        /// </summary>
        public int SaveUnique(out bool bExisted)
        {
            this.m_messageEventID.Val = this.InsertIfNotFound(true, 3, out bExisted);
            return this.m_messageEventID.Val;
        }

        /// <summary>
        /// Same as Save, without returning the key.
        /// </summary>
        public override void SaveEntity()
        {
            this.m_messageEventID.Val = this.Insert(true);
        }

        /// <summary>
        /// Like SaveUnique, but the caller supplies the flag set used by the existence check.
        /// </summary>
        public override void SaveEntityUnique(int keyFlag, out bool bExisted)
        {
            this.m_messageEventID.Val = this.InsertIfNotFound(true, keyFlag, out bExisted);
        }
    }
}
