using System.ComponentModel;
using System.Xml.Serialization;

namespace BarTender.Services.Integrations.Actions
{
    /// <summary>
    /// Base for print actions. Every flag defaults to false and, through DefaultValue(false), is
    /// written only when true.
    /// </summary>
    [System.Serializable]
    public class PrintActionBase : IntegrationAction
    {
        public PrintActionBase()
        {
            ReturnPrintData = false;
            ReturnPrintSummary = false;
            ReturnLabelData = false;
            ReturnChecksum = false;
            Asynchronous = false;
        }

        [DefaultValue(false)]
        [XmlAttribute]
        public bool ReturnPrintData { get; set; }

        [DefaultValue(false)]
        [XmlAttribute]
        public bool ReturnPrintSummary { get; set; }

        [XmlAttribute]
        [DefaultValue(false)]
        public bool ReturnLabelData{get;set;}

        [XmlAttribute]
        [DefaultValue(false)]
        public bool ReturnChecksum { get; set; }

        [DefaultValue(false)]
        [XmlAttribute]
        public bool Asynchronous { get; set; }

        /// <summary>
        /// Gets or sets whether the action waits until the print is done: the opposite of
        /// <see cref="Asynchronous"/>, which is what the XML holds.
        /// </summary>
        [XmlIgnore]
        public bool WaitForCompletion
        {
            get { return !Asynchronous; }
            set { Asynchronous = !value; }
        }
    }
}
