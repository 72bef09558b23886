/*
 * Result of a print job status query, carrying the job's name, two completion flags and its status
 * history as PrintJobStatus entries.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Seagull.Web.Client.Services
{
    [DataContract]
    public class PrintJobStatusResponse
    {
        /// <summary>
        /// Starts with an empty list, so a response with no events still serializes an array rather
        /// than null.
        /// </summary>
        public PrintJobStatusResponse()
        {
            JobStatuses = new List<PrintJobStatus>();
        }

        [DataMember]
        public bool Success { get; set; }

        // Only filled if Success is false.
        [DataMember]
        public string ErrorMessage { get; set; }

        [DataMember]
        public List<PrintJobStatus> JobStatuses { get; set; }

        [DataMember]
        public string JobName { get; set; }

        /// <summary>
        /// Done and CompletedSuccessfully are set independently, so a finished job can report
        /// failure.
        /// </summary>
        [DataMember]
        public bool Done { get; set; }

        [DataMember]
        public bool CompletedSuccessfully { get; set; }
    }
}
