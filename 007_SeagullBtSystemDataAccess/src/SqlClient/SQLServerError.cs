namespace Seagull.BtSystem.DataAccess.SqlClient
{
    /// <summary>
    /// Classifies SQL Server error numbers (SqlException.Number).
    /// </summary>
    public static class SQLServerError
    {
        /// <summary>
        /// The server could not be reached or the link to it was lost (network, named pipe and
        /// transport errors).
        /// </summary>
        public static bool IsNoConnectionError(int errorNumber)
        {
            switch (errorNumber)
            {
                case -1:    // connection failure reported by the client library
                case 2:     // server not found or not accessible
                case 53:    // network path not found
                case 64:    // network name no longer available
                case 121:   // semaphore timeout on the transport
                case 233:   // no process on the other end of the pipe
                case 1231:  // network location cannot be reached
                case 10053: // connection aborted by the host
                case 10054: // connection reset by the remote host
                case 10060: // connection attempt timed out
                case 10061: // connection refused
                case 11001: // host not known
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// 2627: violation of a primary key or unique constraint; 2601: duplicate key in a unique
        /// index.
        /// </summary>
        public static bool IsDuplicateError(int errorNumber)
        {
            return errorNumber == 2627 || errorNumber == 2601;
        }

        /// <summary>
        /// 1205: the transaction was chosen as a deadlock victim.
        /// </summary>
        public static bool IsDeadlockError(int errorNumber)
        {
            return errorNumber == 1205;
        }
    }
}
