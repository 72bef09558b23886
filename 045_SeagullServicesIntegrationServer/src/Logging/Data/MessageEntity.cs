/*
 * Maps one logged integration message to a database row through DataAnnotations attributes. The
 * database generates the key on insert, and the other properties record when and where the message
 * was raised, its severity and text, and which integration, action, connection, event and file it
 * belongs to.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Seagull.Services.Integration.Server.Logging.Data
{
    /// <summary>
    /// A row of the IntegrationMessages table of the system database: one logged message, numbered by
    /// the database.
    /// </summary>
    [Table("IntegrationMessages")]
    public class MessageEntity
    {
        /// <summary>
        /// Left at 0 on a new entity; the database assigns the value on insert.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long MessageID { get; set; }

        public Guid InstanceID { get; set; }

        /// <summary>
        /// The timestamp as a tick count, stored next to MessageTimestamp.
        /// </summary>
        public long MessageTimestampTicks { get; set; }

        public DateTime MessageTimestamp { get; set; }

        public int MessageNumber { get; set; }

        public string Severity { get; set; }

        public string Message { get; set; }

        public string User { get; set; }

        public string MachineName { get; set; }

        public string Source { get; set; }

        public string ServiceSource { get; set; }

        public string ServiceInstanceName { get; set; }

        public int MessageType { get; set; }

        /// <summary>The action state, zipped.</summary>
        public string IntegrationActionState { get; set; }

        public Guid ActionGUID { get; set; }

        /// <summary>
        /// Guid columns are not nullable, so a message without a parent, integration or file stores
        /// Guid.Empty.
        /// </summary>
        public Guid ParentGUID { get; set; }

        public Guid IntegrationGUID { get; set; }

        public Guid ConnectionGUID { get; set; }

        public Guid IntegrationEventGUID { get; set; }

        public Guid IntegrationFileGUID { get; set; }

        public string ActionName { get; set; }

        public string IntegrationName { get; set; }

        public string IntegrationFileName { get; set; }
    }
}
