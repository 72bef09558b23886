/*
 * Result of a license request: a success flag, the license string, and an error message on
 * failure.
 */
using System.Runtime.Serialization;

namespace Seagull.Web.Client.Services
{
    [DataContract]
    public class PrintLicenseResponse
    {
        [DataMember]
        public bool Success { get; set; }

        [DataMember]
        public string PrintLicense { get; set; }

        // Only filled if Success is false.
        [DataMember]
        public string ErrorMessage { get; set; }
    }
}
