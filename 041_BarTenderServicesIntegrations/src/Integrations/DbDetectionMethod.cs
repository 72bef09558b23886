using System;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;

namespace BarTender.Services.Integrations.Integrations
{
    /// <summary>
    /// This class is a base class to items used to detect changes in the database
    /// </summary>
    [Serializable()]
    public class DbDetectionMethod
    {
        /// <summary>
        /// Which column/field should be used to detect the change
        /// This field is required so long as the change detection method is not "AllRecords"
        /// </summary>
        [XmlAttribute]
        [DefaultValue("")]
        public String FieldName
        {
            // No constructor sets this, so it starts null. An empty string equals the DefaultValue
            // and is not written, so it reads back as null, not "".
            get;
            set;
        }
    }

    /// <summary>
    /// This class is another implementation of change detection that should be used when no change information can be near-realiably extracted from the data bas
    /// The class will trigger an event for each an every record in the database according to the specified poll rate.
    /// </summary>
    [Serializable()]
    public class AllRecordsDbDetectionMethod : DbDetectionMethod
    {
        /// <summary>
        /// Simple Constructor
        /// </summary>
        public AllRecordsDbDetectionMethod()
            : base()
        {
        }
        /// <summary>
        /// Should the records be copied to a new table after processing
        /// </summary>
        [XmlAttribute]
        [DefaultValue(false)]
        public Boolean CopyToTable
        {
            // The false default is omitted from the XML.
            get;
            set;
        }

        /// <summary>
        /// The name of the table records from the view will be copied to
        /// Required if CopyToTable is set to true.
        /// </summary>
        [XmlAttribute]
        [DefaultValue("")]
        public String Table
        {
            // Table is written whenever it is non-empty, independent of CopyToTable. Like
            // FieldName, an empty value reads back as null.
            get;
            set;
        }
    }

    /// <summary>
    /// This mechanism detects changes in the database by monitoring changes in the contents of a particular database field/column.
    /// </summary>
    [Serializable()]
    public class FieldValueChangeDbDetectionMethod : DbDetectionMethod
    {
        /// <summary>
        /// Simple Constructor
        /// </summary>
        public FieldValueChangeDbDetectionMethod()
            : base()
        {
        }
        /// <summary>
        /// What value on which to trigger for this particular database field/column.
        /// This field is required.
        /// </summary>
        [XmlAttribute]
        [DefaultValue("")]
        public String Value
        {
            // Value starts null; an empty string is omitted and reads back as null.
            get;
            set;
        }

        /// <summary>
        /// If the UpdateFieldAfterProcessing is true, then the client should supply this field and the value supplied will be written back to the field after the process actions are completed.
        /// </summary>
        [XmlAttribute]
        [DefaultValue("")]
        public String NewValue
        {
            // Written only when UpdateFieldAfterProcessing is true. Otherwise any value here is
            // dropped and reads back as null.
            get;
            set;
        }

        /// <summary>
        /// Should the database engine update the associated field after the integration has completed processing.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(false)]
        public Boolean UpdateFieldAfterProcessing
        {
            get;
            set;
        }

        /// <summary>
        /// Serialization Helper
        /// </summary>
        /// <returns></returns>
        public Boolean ShouldSerializeNewValue()
        {
            return (this.UpdateFieldAfterProcessing == true);
        }
    }

    /// <summary>
    /// This mechanism detects changes in the database by monitoring changes in the contents of a particular database field/column using the
    /// last change timestamp
    /// </summary>
    [Serializable()]
    public class FieldTimestampDbDetectionMethod : DbDetectionMethod
    {
        /// <summary>
        /// Simple Constructor
        /// </summary>
        public FieldTimestampDbDetectionMethod()
            : base()
        {
            // new DateTime() is DateTime.MinValue, 0001-01-01 00:00:00, used as the unset marker.
            this.DefaultLastValue = new DateTime();
        }

        /// <summary>
        /// This field is optional when using serialization
        /// </summary>
        [XmlAttribute]
        public DateTime DefaultLastValue
        {
            get;
            set;
        }

        /// <summary>
        /// Serialization helper
        /// </summary>
        /// <returns></returns>
        public Boolean ShouldSerializeDefaultLastValue()
        {
            // A stored value of exactly DateTime.MinValue is indistinguishable from unset and is
            // never written.
            return (this.DefaultLastValue != new DateTime());
        }
    }

    /// <summary>
    /// This mechanism detects changes in the database by monitoring a particular database field/column
    /// whose value keeps increasing
    /// </summary>
    [Serializable()]
    public class FieldIncreasingDbDetectionMethod : DbDetectionMethod
    {
        /// <summary>
        /// Simple Constructor
        /// </summary>
        public FieldIncreasingDbDetectionMethod()
            : base()
        {
        }

        /// <summary>
        /// This field is optional when using serialization
        /// </summary>
        [XmlAttribute]
        [DefaultValue(0)]
        public int DefaultLastValue
        {
            // Held as int, so a starting value above 2147483647 cannot be stored; 0 is omitted.
            get;
            set;
        }
    }
}
