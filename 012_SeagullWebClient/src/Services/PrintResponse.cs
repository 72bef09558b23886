/*
 * Result of a print request: a success flag, an error message on failure, and the submitted job's
 * name.
 */
using System.Runtime.Serialization;

namespace Seagull.Web.Client.Services
{
    [DataContract]
    public class PrintResponse
    {
        [DataMember]
        public bool Success { get; set; }

        // Only filled if Success is false.
        [DataMember]
        public string ErrorMessage { get; set; }
        
        [DataMember]
        public string JobName { get; set; }
    }
}
