/*
 * Holds one status event of a print job as a serializable record: a four-letter status code and a
 * tick count for when it happened. Both constructors convert their inputs on the way in. Callers
 * pass an enum value and a DateTime, but the serialized form carries only a string and an Int64.
 * The parameterless constructor fills in Unknown and the current UTC time, so a default instance
 * is never empty.
 */
using System;
using System.Runtime.Serialization;

namespace Seagull.Web.Client
{
    [DataContract]
    public class PrintJobStatus
    {
        public enum JobStatusType
        {
            Queued          = 0,
            Sending         = 1,
            Paused          = 2,
            Resumed         = 3,
            Cancelled       = 4,
            Sent            = 5,
            SentVerified    = 6,
            Error           = 7,
            Creating        = 8,
            Unknown         = 9,
            Restarting      = 10,
        }

        public PrintJobStatus()
        {
            JobStatus = JobStatusTypeToString(PrintJobStatus.JobStatusType.Unknown);
            EventTime = DateTimeToUTCDatabaseTime(DateTime.UtcNow);
        }

        public PrintJobStatus(JobStatusType jobStatus, DateTime eventTime)
        {
            JobStatus = JobStatusTypeToString(jobStatus);
            EventTime = DateTimeToUTCDatabaseTime(eventTime);
        }

        [DataMember]
        public string JobStatus { get; set; }
        [DataMember]
        public Int64 EventTime { get; set; }

        /// <summary>
        /// Maps each enum member to its four-letter code. Unknown, and any integer cast to the enum
        /// outside the listed members (say 42), falls past the switch to "UNKO".
        /// </summary>
        private string JobStatusTypeToString(JobStatusType status)
        {
            switch (status)
            {
                case JobStatusType.Queued:
                    { return "SPOO"; }
                case JobStatusType.Sending:
                    { return "STAR"; }
                case JobStatusType.Paused:
                    { return "PAUS"; }
                case JobStatusType.Resumed:
                    { return "RESU"; }
                case JobStatusType.Cancelled:
                    { return "CANC"; }
                case JobStatusType.Sent:
                    { return "SENT"; }
                case JobStatusType.SentVerified:
                    { return "PRIN"; }
                case JobStatusType.Error:
                    { return "ERRO"; }
                case JobStatusType.Creating:
                    { return "CREA"; }
                case JobStatusType.Restarting:
                    { return "REST"; }
            }
            return "UNKO";
        }
        /// <summary>
        /// Returns the raw tick count of the DateTime as given, with no conversion. Whether it is
        /// UTC depends on the caller; the default constructor passes DateTime.UtcNow.
        /// </summary>
        private Int64 DateTimeToUTCDatabaseTime(DateTime dateTime)
        {
            return dateTime.Ticks;
        }
    }
}
