namespace Seagull.BtSystem.DataAccess
{
    // subclass of field to make boolean a C# bool but be a numeric in Sql.
    class DbBit : DbField<bool>
    {
        /// <summary>
        /// The constructors only pass through; each int f is a DbFlags value.
        /// </summary>
        public DbBit(string colName, bool val, int f) : base(colName, val, f) { }
        public DbBit(string colName, bool val) : base(colName, val) { }
        public DbBit(string colName, int f) : base(colName, f) { }
        public DbBit(string colName) : base(colName) { }
        public DbBit(bool val, int f) : base(val, f) { }
        public DbBit(bool val) : base(val) { }
        public DbBit(int f) : base(f) { }

        // avoid boxing conversions
        public override string ToString()
        {
            // Writes the value as 1 or 0 so it can go straight into SQL as a numeric literal.
            return (Val) ? "1" : "0";
        }
    }
}
