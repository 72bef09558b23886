using System;

namespace Seagull.Services.Integration.Server.Logging.Data
{
    /// <summary>
    /// Provides access to the message log of the system database.
    /// </summary>
    public class LoggingDb
    {
        /// <summary>
        /// Removes the logged messages up to now of an integration (and service instance), or of a
        /// service instance, or all of them; see <see cref="MessagesTable.RemoveOldRecords"/>.
        /// </summary>
        public void ClearMessages(Guid integrationGUID, string serviceSourceInstanceName)
        {
            new MessagesTable().ClearMessages(integrationGUID, serviceSourceInstanceName);
        }
    }
}
