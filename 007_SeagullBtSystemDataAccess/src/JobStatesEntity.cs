namespace Seagull.BtSystem.DataAccess
{
    /// <summary>
    /// Row of the JobStates table: a print job state and its four-character code.
    /// </summary>
    public class JobStatesEntity : BaseDataEntity
    {
        private DbField<int> m_jobStateID = new DbField<int>("JobStateID", int.MinValue, DbFlags.Key);
        private DbField<string> m_code = new DbField<string>("Code", DbFlags.None);

        public JobStatesEntity() : base("JobStates")
        {
            m_dbFields = new IDbField[] { m_jobStateID, m_code };
        }

        public int JobStateID { get { return m_jobStateID.Val; } set { m_jobStateID.Val = value; } }
        public string Code { get { return m_code.Val; } set { m_code.Val = value; } }

        /// <summary>
        /// The key of the row matching the fields set; int.MinValue when there is none.
        /// </summary>
        public int LookupKey(bool bTransactional, bool bUseLock)
        {
            m_jobStateID.Val = FindKey(bTransactional, bUseLock, false);
            return m_jobStateID.Val;
        }
    }
}
