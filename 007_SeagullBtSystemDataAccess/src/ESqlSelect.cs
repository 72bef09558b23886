namespace Seagull.BtSystem.DataAccess
{
    /// <summary>
    /// Picks the form of select that EmitSelect generates.
    /// </summary>
    public enum ESqlSelect
    {
        All,        // "select * ..."
        SelectAll = All, // the SQL emitter's name for All
        Count,      // "select count(*) ..."
        Distinct,   // "select distinct *[same as Sql All] ..."
        Fields,     // "select fieldnames ..."
        Max,        // "select max ..."
        Min,        // "select min ..."
    }
}
