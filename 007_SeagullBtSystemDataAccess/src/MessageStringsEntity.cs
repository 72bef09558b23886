/*
 * Maps the MessageStrings table: an integer StringId built with DbFlags.Key, a byte-array
 * SecondaryKey held in a DbBlob, and a string Text. Its lookup and save methods follow the same
 * pattern as MessageLogEntity and store whatever key the base operation returns, including
 * int.MinValue on a miss, back into StringId.
 */
namespace Seagull.BtSystem.DataAccess
{
    public class MessageStringsEntity : BaseDataEntity
    {
        #region Implementation
        /// <summary>
        /// Starts at int.MinValue, the same value a failed lookup or an insert that returns no key
        /// leaves behind.
        /// </summary>
        private DbField<int>	m_stringId =	new DbField<int>("StringId", int.MinValue, DbFlags.Key);
        private DbBlob			m_secondaryKey = new DbBlob("SecondaryKey");
        private DbField<string>	m_text =		new DbField<string>("Text");
        #endregion Implementation

        public MessageStringsEntity()
            : base("MessageStrings")
        {
            // Enumeration yields the fields in this order, and only these three are seen by the
            // flag helpers.
            m_dbFields = new IDbField[]
            {
                this.m_stringId,
                this.m_secondaryKey,
                this.m_text
            };
        }

        public int StringId { get { return this.m_stringId.Val; } set { this.m_stringId.Val = value; } }
        public byte[] SecondaryKey { get { return this.m_secondaryKey.Val; } set { this.m_secondaryKey.Val = value; } }
        public string Text { get { return this.m_text.Val; } set { this.m_text.Val = value; } }

        public int LookupKey(bool bTransactional, bool bUseLock)
        {
            this.m_stringId.Val = this.FindKey(bTransactional, bUseLock, false);
            return this.m_stringId.Val;
        }
        public int Save()
        {
            this.m_stringId.Val = this.Insert(true);
            return this.m_stringId.Val;
        }

        public int SaveUnique(out bool bExisted)
        {
            // Passes the fixed keyFlag 3 to the existence check; a found row sets bExisted and its
            // value replaces StringId.
            this.m_stringId.Val = this.InsertIfNotFound(true, 3, out bExisted);
            return this.m_stringId.Val;
        }

        public override void SaveEntity()
        {
            this.m_stringId.Val = this.Insert(true);
        }

        public override void SaveEntityUnique(int keyFlag, out bool bExisted)
        {
            this.m_stringId.Val = this.InsertIfNotFound(true, keyFlag, out bExisted);
        }
    }
}
