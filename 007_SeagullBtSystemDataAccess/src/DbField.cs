using System;
using System.Globalization;

namespace Seagull.BtSystem.DataAccess
{
    /// <summary>
    /// One typed column of an entity. Each DbFlags value maps to its own member: Key (1), SubKey (2),
    /// Selected (3) and Where (4), so clearing the selection never clears the key. Setting Val selects
    /// the field, which is how a caller names the columns of the next statement.
    /// </summary>
    public class DbField<T> : IDbField
    {
        private readonly string m_columnName;
        private T m_val;
        private bool m_key;
        private bool m_subKey;
        private bool m_selected;
        private bool m_where;

        public DbField(string name, T val, int flags)
        {
            m_columnName = name;
            m_val = val;
            Toggle(flags, true);
        }
        public DbField(string name, T val) : this(name, val, DbFlags.None) { }
        public DbField(string name, int flags) : this(name, default(T), flags) { }
        public DbField(string name) : this(name, default(T), DbFlags.None) { }
        public DbField(T val, int flags) : this(string.Empty, val, flags) { }
        public DbField(T val) : this(string.Empty, val, DbFlags.None) { }
        public DbField(int flags) : this(string.Empty, default(T), flags) { }

        public T Val
        {
            get { return m_val; }
            set
            {
                m_val = value;
                m_selected = true;
            }
        }

        #region IDbField Members

        public string ColumnName { get { return m_columnName; } }

        public bool Key
        {
            get { return m_key; }
            set { m_key = value; }
        }

        public bool Selected
        {
            get { return m_selected; }
            set { m_selected = value; }
        }

        /// <summary>
        /// Text goes into SQL as N'...'.
        /// </summary>
        public bool IsUnicode { get { return typeof(T) == typeof(string); } }

        /// <summary>
        /// Text, dates and GUIDs go into SQL quoted.
        /// </summary>
        public bool IsString { get { return typeof(T) == typeof(string) || typeof(T) == typeof(DateTime) || typeof(T) == typeof(Guid); } }

        public bool IsNull { get { return m_val == null; } }

        public bool Test(int f)
        {
            switch (f)
            {
                case DbFlags.Key:
                    return m_key;
                case DbFlags.SubKey:
                    return m_subKey;
                case DbFlags.Selected:
                    return m_selected;
                case DbFlags.Where:
                    return m_where;
                default:
                    return false;
            }
        }

        public void Toggle(int f, bool bOnOff)
        {
            switch (f)
            {
                case DbFlags.Key:
                    m_key = bOnOff;
                    break;
                case DbFlags.SubKey:
                    m_subKey = bOnOff;
                    break;
                case DbFlags.Selected:
                    m_selected = bOnOff;
                    break;
                case DbFlags.Where:
                    m_where = bOnOff;
                    break;
            }
        }

        /// <summary>
        /// Takes a value read from the database; numbers of another width (a decimal identity, for
        /// example) are converted to T.
        /// </summary>
        public void SetValue(object newValue)
        {
            Val = (newValue is T) ? (T)newValue : (T)Convert.ChangeType(newValue, typeof(T), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The value as SQL text, culture-invariant; null gives an empty string.
        /// </summary>
        public override string ToString()
        {
            return Convert.ToString(m_val, CultureInfo.InvariantCulture);
        }

        #endregion IDbField Members
    }
}
