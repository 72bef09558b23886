using System;
using System.ComponentModel;
using System.Xml.Serialization;


namespace BarTender.Services.Integrations.Integrations
{
    /// <summary>
    /// Container for a last field value item.
    /// </summary>
    [Serializable()]
    public class LastFieldValueItem
    {
        #region ... Constructors ...

        /// <summary>
        /// Initializes a new instance of the <see cref="LastFieldValueItem"/> class.
        /// </summary>
        public LastFieldValueItem()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LastFieldValueItem"/> class.
        /// </summary>
        /// <param name="variable">The variable.</param>
        /// <param name="field">The field.</param>
        /// <param name="defaultValue">The default value.</param>
        public LastFieldValueItem(string variable, string field, string defaultValue) :base()
        {
            // Values are stored as given. The parameterless constructor leaves all three null.
            // Null and "" are both left out of the XML, so an empty string reads back as null.
            VariableName = variable;
            FieldName = field;
            DefaultValue = defaultValue;
        }

        #endregion

        #region ... Properties ...

        /// <summary>
        /// Gets or sets Variable.
        /// </summary>
        [XmlAttribute()]
        [DefaultValue("")]
        public string VariableName { get; set; }

        /// <summary>
        /// Gets or sets FieldName.
        /// </summary>
        [XmlAttribute()]
        [DefaultValue("")]
        public string FieldName { get; set; }

        /// <summary>
        /// Gets or sets DefaultValue.
        /// </summary>
        [XmlAttribute()]
        [DefaultValue("")]
        public string DefaultValue { get; set; }

        #endregion
    }
}
