/*
 * Serializable description of one printer as GetClientPrinters returns it, pairing its names,
 * model and default flag with where it sits.
 */
using System.Runtime.Serialization;

namespace Seagull.Web.Client.Services
{
    [DataContract]
    public class PrinterInfo
    {
        [DataMember]
        public string PrinterName { get; set; }
        [DataMember]
        public string DisplayName { get; set; }
        [DataMember]
        public string ModelName { get; set; }
        [DataMember]
        public bool IsDefault { get; set; }
        [DataMember]
        public string Source { get; set; }
        [DataMember]
        public string ClientPrintType { get; set; }
        /// <summary>
        /// PortType and PortValue are the same pair that PortInfo carries for a port.
        /// </summary>
        [DataMember]
        public string PortType { get; set; }
        [DataMember]
        public string PortValue { get; set; }
        [DataMember]
        public string Location { get; set; }
    }
}
