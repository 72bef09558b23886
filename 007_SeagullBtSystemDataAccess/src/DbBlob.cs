namespace Seagull.BtSystem.DataAccess
{
    /// <summary>
    /// A binary column (varbinary/image), held as a byte array.
    /// </summary>
    public class DbBlob : DbField<byte[]>
    {
        public DbBlob(string colName, int f) : base(colName, f) { }
        public DbBlob(string colName) : base(colName) { }

        /// <summary>
        /// Writes the bytes as a T-SQL binary literal, e.g. 0x0AFF; null gives NULL.
        /// </summary>
        public override string ToString()
        {
            if (Val == null)
            {
                return "NULL";
            }
            return "0x" + System.BitConverter.ToString(Val).Replace("-", string.Empty);
        }
    }
}
