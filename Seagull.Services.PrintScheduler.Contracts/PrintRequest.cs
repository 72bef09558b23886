using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Seagull.Services.PrintScheduler.Contracts
{
    /// <summary>
    /// What a print action asks of the print scheduler: the document, where and how many to print, the
    /// values of its named data sources, its media handling, and whether to save it afterwards. Empty
    /// text and counts of 0 keep the document's own settings.
    /// </summary>
    [DataContract]
    public class PrintRequest
    {
        /// <summary>
        /// The label document file, as the service sees it.
        /// </summary>
        [DataMember]
        public string DocumentFileName { get; set; }

        [DataMember]
        public string PrinterName { get; set; }

        [DataMember]
        public string PaperTray { get; set; }

        /// <summary>
        /// Identical copies of each label.
        /// </summary>
        [DataMember]
        public int IdenticalCopies { get; set; }

        /// <summary>
        /// The number of serialized labels.
        /// </summary>
        [DataMember]
        public int SerializedLabels { get; set; }

        [DataMember]
        public string JobName { get; set; }

        [DataMember]
        public bool UseDatabase { get; set; }

        /// <summary>
        /// The database records to print, e.g. "1-5,8"; empty for all.
        /// </summary>
        [DataMember]
        public string RecordRange { get; set; }

        /// <summary>
        /// The values to give the document's named data sources, by name.
        /// </summary>
        [DataMember]
        public Dictionary<string, string> NamedDataSources { get; set; }

        /// <summary>
        /// What the printer does with the media (DriverSettings, Cut, Pause, ...), and when
        /// (AtEndOfPrintJob, AfterEveryPage, ..., AfterDataChange of the data item, or
        /// AfterNumberOfLabels); empty keeps the document's own.
        /// </summary>
        [DataMember]
        public string MediaHandlingAction { get; set; }

        [DataMember]
        public string MediaHandlingOccurrence { get; set; }

        [DataMember]
        public string MediaHandlingDataItemType { get; set; }

        [DataMember]
        public string MediaHandlingDataItemName { get; set; }

        [DataMember]
        public bool MediaHandlingIgnoreCase { get; set; }

        [DataMember]
        public int MediaHandlingNumberLabels { get; set; }

        /// <summary>
        /// Whether to save the document after printing, and when: Always, IfModified or
        /// IfSerialized.
        /// </summary>
        [DataMember]
        public bool SaveAfterPrint { get; set; }

        [DataMember]
        public string SaveCondition { get; set; }

        /// <summary>
        /// Whether to close the document after printing (else the engine keeps it open).
        /// </summary>
        [DataMember]
        public bool CloseDocumentAfterPrint { get; set; }
    }
}
