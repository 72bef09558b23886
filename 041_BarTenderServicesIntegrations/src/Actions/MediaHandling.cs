using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace BarTender.Services.Integrations.Actions
{
    /// <summary>
    /// This class controls how the integration will handle labels that request confirmations
    /// </summary>
    [Serializable()]
    public class MediaHandling
    {
        /// <summary>
        /// These defaults equal the DefaultValue attributes, so an unchanged instance writes no
        /// attributes, and missing attributes read back as these values.
        /// </summary>
        public MediaHandling()
        {
            this.Action = MediaHandlingAction.DriverSettings;
            this.Occurrence = MediaHandlingOccurrence.AtEndOfPrintJob;
            this.DataItemType = MediaHandlingItemType.DatabaseField;
            this.DataItemName = string.Empty;
            this.IgnoreCase = false;
            this.NumberLables = 1;
        }

        /// <summary>
        /// How should media be handled
        /// </summary>
        [XmlAttribute]
        [DefaultValue(MediaHandlingAction.DriverSettings)]
        public MediaHandlingAction Action
        {
            get;
            set;
        }

        /// <summary>
        /// When should the media be handled.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(MediaHandlingOccurrence.AtEndOfPrintJob)]
        public MediaHandlingOccurrence Occurrence
        {
            get;
            set;
        }

        /// <summary>
        /// What type of item triggers the Media handling
        /// </summary>
        [XmlAttribute]
        [DefaultValue(MediaHandlingItemType.DatabaseField)]
        public MediaHandlingItemType DataItemType
        {
            get;
            set;
        }

        /// <summary>
        /// What driver variable/database field?
        /// Only used when Occurrences = AfterDataChange
        /// </summary>
        [DefaultValue("")]
        [XmlAttribute]
        public String DataItemName
        {
            get;
            set;
        }

        /// <summary>
        /// Should we case sensitive?
        /// Only used when Occurrences = AfterDataChange
        /// </summary>
        [XmlAttribute]
        [DefaultValue(false)]
        public Boolean IgnoreCase
        {
            get;
            set;
        }

        /// <summary>
        /// How many label should be printed?
        /// Only used when Occurrences = AfterNumberOfLabels
        /// </summary>
        [DefaultValue(1)]
        [XmlAttribute]
        public int NumberLables
        {
            get;
            set;
        }

        #region ConditionalSerialization

        /// <summary>
        /// Occurrence is written only when Action is not DriverSettings; otherwise it reads back as
        /// AtEndOfPrintJob.
        /// </summary>
        public Boolean ShouldSerializeOccurrence()
        {
            return (this.Action != MediaHandlingAction.DriverSettings);
        }

        /// <summary>
        /// DataItemType, DataItemName and IgnoreCase are written only for AfterDataChange. Under
        /// any other occurrence they are dropped and read back as the constructor values.
        /// </summary>
        public Boolean ShouldSerializeDataItemType()
        {
            return (this.Occurrence == MediaHandlingOccurrence.AfterDataChange);
        }

        public Boolean ShouldSerializeDataItemName()
        {
            return (this.Occurrence == MediaHandlingOccurrence.AfterDataChange);
        }

        public Boolean ShouldSerializeIgnoreCase()
        {
            return (this.Occurrence == MediaHandlingOccurrence.AfterDataChange);
        }

        /// <summary>
        /// NumberLables is written only for AfterNumberOfLabels; otherwise it reads back as 1.
        /// </summary>
        public Boolean ShouldSerializeNumberLables()
        {
            return (this.Occurrence == MediaHandlingOccurrence.AfterNumberOfLabels);
        }
        #endregion
    }
}
