/*
 * Serializable description of a port: a name plus the type/value pair that
 * CreatePrintLicenseDirectPort and PrintToPort take.
 */
using System.Runtime.Serialization;

namespace Seagull.Web.Client.Services
{
    [DataContract]
    public class PortInfo
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string PortType { get; set; }
        [DataMember]
        public string PortValue { get; set; }
    }
}
