/*
 * Reads and deletes rows of the logging database's message table through LoggingDbContext, opening
 * a fresh context for each call. Reads are limited to one instance id set at construction, while
 * deletes filter instead by integration id and service instance name, with whichever filter is
 * given taking precedence. ClearMessages is RemoveOldRecords with the cutoff set to the current
 * local time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Seagull.Framework.Extensions;
using Seagull.Framework.Logging;

namespace Seagull.Services.Integration.Server.Logging.Data
{
    public class MessagesTable
    {
        /// <summary>
        /// The parameterless constructor leaves this as Guid.Empty, so GetMessages then matches
        /// only rows whose InstanceID is empty.
        /// </summary>
        private Guid _instanceID = Guid.Empty;

        public MessagesTable()
        {
        }

        public MessagesTable(Guid instanceID)
        {
            _instanceID = instanceID;
        }

        /// <summary>
        /// Get the messages for the indicated time range.
        /// </summary>
        /// <param name="startTime">Start time of range.</param>
        /// <param name="endTime">End time of range.</param>
        /// <returns>Returns the list of message entities in the range for this instance.</returns>
        public List<MessageEntity> GetMessages(DateTime startTime, DateTime endTime)
        {
            using (var db = new LoggingDbContext())
            {
                // Both bounds are inclusive and compared as ticks; a start after the end gives an
                // empty list.
                var entries = db.Messages
                    .Where(x => (x.MessageTimestampTicks >= startTime.Ticks && x.MessageTimestampTicks <= endTime.Ticks) && x.InstanceID == _instanceID)
                    .ToList();

                return entries;
            }
        }

        public void RemoveOldRecords(DateTime olderThan, Guid integrationGUID, string serviceSourceInstanceName)
        {
            using (var db = new LoggingDbContext())
            {
                // A non-empty integration id wins: then a null instance name becomes an empty
                // string and matches only rows with an empty ServiceInstanceName. A blank name
                // with an empty id falls through to deleting by age alone.
                if (integrationGUID != Guid.Empty)
                {
                    var sql = "Delete From IntegrationMessages Where MessageTimestampTicks <= {0} AND IntegrationGUID = {1} AND ServiceInstanceName = {2}";
                    db.Database.ExecuteSqlCommand(sql, olderThan.Ticks, integrationGUID.ToString(), serviceSourceInstanceName ?? string.Empty);
                }
                else if (!string.IsNullOrWhiteSpace(serviceSourceInstanceName))
                {
                    var sql = "Delete From IntegrationMessages Where MessageTimestampTicks <= {0} AND ServiceInstanceName = {1}";
                    db.Database.ExecuteSqlCommand(sql, olderThan.Ticks, serviceSourceInstanceName);
                }
                else
                {
                    db.Database.ExecuteSqlCommand("Delete From IntegrationMessages Where MessageTimestampTicks <= {0}", olderThan.Ticks);
                }

                db.SaveChanges();
            }
        }

        public void ClearMessages(Guid integrationGUID, string serviceSourceInstanceName)
        {
            // Using the current time removes every matching row stamped up to now.
            RemoveOldRecords(DateTime.Now, integrationGUID, serviceSourceInstanceName);
        }
    }
}
