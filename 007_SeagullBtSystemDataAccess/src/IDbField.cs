namespace Seagull.BtSystem.DataAccess
{
    /// <summary>
    /// One column of an entity; DbFlags bits mark it as key, sub-key or where field.
    /// </summary>
    public interface IDbField
    {
        // stuff all db fields have and must present
        string ColumnName { get; }
        bool Key { get; set; }
        bool Selected { get; set; }
        bool IsUnicode { get; } // cor OLE DB param types
        bool IsString { get; }  // cor OLE DB param types
        bool IsNull { get; }

        // behavior
        bool Test(int f); // allows different mappings of flags and field members
        /// <summary>
        /// f is a DbFlags value, as in the field constructors.
        /// </summary>
        void Toggle(int f, bool bOnOff);
        void SetValue(object newValue);

        // Display stuff
        string ToString();
    }
}
