/*
 * Maps one PrinterStatus row onto typed properties backed by DbField objects that the base entity
 * reads and writes.
 */
namespace Seagull.BtSystem.DataAccess
{
    /// <summary>
    /// Row of the PrinterStatus table: one printer status text, referenced by BtJobStatus.PrinterStatusID.
    /// </summary>
    public class PrinterStatusEntity : BaseDataEntity
    {
        /// <summary>
        /// The key starts at int.MinValue until it is loaded or set by a save.
        /// </summary>
        private DbField<int> m_printerStatusID = new DbField<int>("PrinterStatusID", int.MinValue, DbFlags.Key);
        private DbField<string> m_status = new DbField<string>("Status", DbFlags.None);

        public PrinterStatusEntity() : base("PrinterStatus")
        {
            // The base class works only with the fields listed here.
            m_dbFields = new IDbField[] { m_printerStatusID, m_status };
        }

        public int PrinterStatusID { get { return m_printerStatusID.Val; } set { m_printerStatusID.Val = value; } }
        public string Status { get { return m_status.Val; } set { m_status.Val = value; } }

        public override void SaveEntityUnique(int keyFlag, out bool bExisted)
        {
            // InsertIfNotFound returns the ID of the matching row, existing or new, and bExisted
            // tells which; the ID is stored so the entity then points at that row.
            m_printerStatusID.Val = InsertIfNotFound(true, keyFlag, out bExisted);
        }
    }
}
