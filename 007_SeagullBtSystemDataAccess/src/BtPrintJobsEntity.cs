using System;

namespace Seagull.BtSystem.DataAccess
{
    /// <summary>
    /// Row of the BtPrintJobs table: a submitted print job and its current status and state.
    /// </summary>
    public class BtPrintJobsEntity : BaseDataEntity
    {
        private DbField<int> m_printJobID = new DbField<int>("PrintJobID", int.MinValue, DbFlags.Key);
        private DbField<Guid> m_gUID = new DbField<Guid>("GUID", DbFlags.None);
        private DbField<int> m_currentJobStatusID = new DbField<int>("CurrentJobStatusID", DbFlags.None);
        private DbField<int> m_currentJobStateID = new DbField<int>("CurrentJobStateID", DbFlags.None);
        private DbBit m_errorOccurred = new DbBit("ErrorOccurred", DbFlags.None);

        public BtPrintJobsEntity() : base("BtPrintJobs")
        {
            m_dbFields = new IDbField[] { m_printJobID, m_gUID, m_currentJobStatusID, m_currentJobStateID, m_errorOccurred };
        }

        public int PrintJobID { get { return m_printJobID.Val; } set { m_printJobID.Val = value; } }
        public Guid GUID { get { return m_gUID.Val; } set { m_gUID.Val = value; } }
        public int CurrentJobStatusID { get { return m_currentJobStatusID.Val; } set { m_currentJobStatusID.Val = value; } }
        public int CurrentJobStateID { get { return m_currentJobStateID.Val; } set { m_currentJobStateID.Val = value; } }
        public bool ErrorOccurred { get { return m_errorOccurred.Val; } set { m_errorOccurred.Val = value; } }

        /// <summary>
        /// The key of the row matching the fields set; int.MinValue when there is none.
        /// </summary>
        public int LookupKey(bool bTransactional, bool bUseLock)
        {
            m_printJobID.Val = FindKey(bTransactional, bUseLock, false);
            return m_printJobID.Val;
        }
    }
}
