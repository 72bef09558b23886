/*
 * Result of a printer status query: success flag, error message, printer name, two integer flag
 * fields and a status text.
 */
using System.Runtime.Serialization;

namespace Seagull.Web.Client.Services
{
    [DataContract]
    public class PrinterStatusResponse
    {
        [DataMember]
        public bool Success { get; set; }

        // Only filled if Success is false.
        [DataMember]
        public string ErrorMessage { get; set; }

        [DataMember]
        public string PrinterName { get; set; }

        /// <summary>
        /// Both flag fields are plain ints passed through as they are; nothing here reads their
        /// bits.
        /// </summary>
        [DataMember]
        public int StatusFlags { get; set; }

        [DataMember]
        public int ExtendedStatusFlags { get; set; }

        [DataMember]
        public string StatusText { get; set; }
    }
}
