namespace Seagull.BtSystem.DataAccess
{
    /// <summary>
    /// Row of the Test table, which exists so that a login's insert, update, select and delete
    /// rights can be tried.
    /// </summary>
    public class TestEntity : BaseDataEntity
    {
        private DbField<int> m_id = new DbField<int>("Id", int.MinValue, DbFlags.Key);
        private DbField<short> m_value = new DbField<short>("Value", DbFlags.None);

        public TestEntity() : base("Test")
        {
            m_dbFields = new IDbField[] { m_id, m_value };
        }

        public int Id { get { return m_id.Val; } set { m_id.Val = value; } }
        public short Value { get { return m_value.Val; } set { m_value.Val = value; } }
    }
}
