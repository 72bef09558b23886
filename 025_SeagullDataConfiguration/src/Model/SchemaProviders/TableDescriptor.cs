namespace Seagull.Data.Configuration.Model.SchemaProviders
{
    using System;

    /// <summary>   Describes a table of a database; tables sort by name, ignoring case. </summary>
    public class TableDescriptor : IComparable<TableDescriptor>
    {
        /// <summary>   Initializes a new instance. </summary>
        /// <param name="name"> The name of the table. </param>
        public TableDescriptor(string name)
        {
            this.Name = name;
        }

        /// <summary>   Gets the name of the table. </summary>
        public string Name { get; private set; }

        /// <summary>   Compares the names of the tables, ignoring case. </summary>
        /// <param name="other">    The other table. </param>
        /// <returns>   The order of this table before (less than 0) or after (greater than 0) the other. </returns>
        public int CompareTo(TableDescriptor other)
        {
            return string.Compare(this.Name, other == null ? null : other.Name, StringComparison.OrdinalIgnoreCase);
        }
    }
}
