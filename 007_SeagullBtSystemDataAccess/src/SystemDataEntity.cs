/*
 * Maps one SystemData row onto typed properties. The base entity reads and writes the columns
 * listed in m_dbFields, and Save inserts the row as a new one.
 */
namespace Seagull.BtSystem.DataAccess
{
    /// <summary>
    /// Row of the SystemData table: a named binary value and the time (ticks) it was last written.
    /// </summary>
    public class SystemDataEntity : BaseDataEntity
    {
        private DbField<int> m_dataID = new DbField<int>("DataID", int.MinValue, DbFlags.Key);
        private DbField<string> m_name = new DbField<string>("Name", DbFlags.None);
        private DbBlob m_value = new DbBlob("Value", DbFlags.None);
        /// <summary>
        /// Save does not set this; the caller must fill in the ticks before saving.
        /// </summary>
        private DbField<long> m_modifiedTime = new DbField<long>("ModifiedTime", DbFlags.None);

        public SystemDataEntity() : base("SystemData")
        {
            // The base class reads and writes only the columns in this list.
            m_dbFields = new IDbField[] { m_dataID, m_name, m_value, m_modifiedTime };
        }

        public int DataID { get { return m_dataID.Val; } set { m_dataID.Val = value; } }
        public string Name { get { return m_name.Val; } set { m_name.Val = value; } }
        public byte[] Value { get { return m_value.Val; } set { m_value.Val = value; } }
        public long ModifiedTime { get { return m_modifiedTime.Val; } set { m_modifiedTime.Val = value; } }

        public int Save()
        {
            // The ID returned by Insert is kept, so the entity refers to the new row after the
            // save.
            m_dataID.Val = Insert(true);
            return m_dataID.Val;
        }
    }
}
