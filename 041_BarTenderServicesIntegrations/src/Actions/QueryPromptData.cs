namespace BarTender.Services.Integrations.Actions
{
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;

    /// <summary>
    /// Concrete class to hold variable prompting data.
    /// </summary>
    [Serializable]
    public class QueryPromptData
    {
        /// <summary>
        /// Gets or sets the name of the variable.
        /// </summary>
        /// <value>The name.</value>
        [XmlAttribute]
        [DefaultValue("")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        [XmlAttribute]
        [DefaultValue("")]
        public string Value { get; set; }

        /// <summary>
        /// Gets or sets the user prompt.
        /// </summary>
        /// <value>The user prompt.</value>
        [XmlAttribute]
        [DefaultValue("")]
        public string UserPrompt { get; set; }

        /// <summary>
        /// Gets or sets the default reply.
        /// </summary>
        /// <value>The default reply.</value>
        [XmlAttribute]
        [DefaultValue("")]
        public string DefaultReply { get; set; }
    }
}
