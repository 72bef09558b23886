namespace Seagull.BtSystem.DataAccess
{
    /// <summary>
    /// The printer status texts met so far with their IDs. A text not yet stored is inserted into
    /// the PrinterStatus table on first use; later lookups are answered from memory.
    /// </summary>
    public class PrinterStatusCache : EntitySourcedCache<PrinterStatusEntity>
    {
        private static readonly PrinterStatusCache m_instance = new PrinterStatusCache();

        private PrinterStatusCache() : base(ECacheLoadMethod.LoadLazy)
        {
        }

        public static PrinterStatusCache Instance
        {
            get { return m_instance; }
        }

        /// <summary>
        /// The ID of the status text, found or inserted through the given connection (and its
        /// transaction, if one is open).
        /// </summary>
        public int FindId(string status, EntityConnection connection)
        {
            PrinterStatusEntity entity = EntityFactory.CreateEntity<PrinterStatusEntity>(connection);
            entity.Status = status;
            PrinterStatusEntity item = Find(s => s.Status == status, entity, ETableLockType.None);
            return item.PrinterStatusID;
        }

        protected override PrinterStatusEntity CopyItem(IDataEntity iEntity)
        {
            PrinterStatusEntity entity = (PrinterStatusEntity)iEntity;
            return new PrinterStatusEntity { PrinterStatusID = entity.PrinterStatusID, Status = entity.Status };
        }
    }
}
