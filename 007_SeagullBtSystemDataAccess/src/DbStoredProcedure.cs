using System.Data;
using System.Data.Common;

namespace Seagull.BtSystem.DataAccess
{
    /// <summary>
    /// A stored-procedure call on a command of an open connection; the command carries the name,
    /// timeout and parameters.
    /// </summary>
    public class DbStoredProcedure
    {
        private readonly DbCommand m_command;

        public DbStoredProcedure(DbCommand command)
        {
            m_command = command;
            m_command.CommandType = CommandType.StoredProcedure;
        }

        public DbCommand Command
        {
            get { return m_command; }
        }

        public string Name
        {
            get { return m_command.CommandText; }
            set { m_command.CommandText = value; }
        }

        /// <summary>
        /// Seconds; 0 waits without limit.
        /// </summary>
        public int Timeout
        {
            get { return m_command.CommandTimeout; }
            set { m_command.CommandTimeout = value; }
        }

        public void ClearParameters()
        {
            m_command.Parameters.Clear();
        }
    }
}
