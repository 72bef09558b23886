/*
 * Holds a data system's value in two forms, raw bytes and a serializable string; both are virtual
 * and marked XmlIgnore, so subclasses decide what reaches the XML.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using BarTender.Services.Integrations.Integrations;
using Seagull.Framework.CodeContracts;
using Seagull.Framework.Encryption;
using Seagull.Framework.Messages;
using Seagull.Framework.Serialization;
using Seagull.Framework.Utility;

namespace BarTender.Services.Integrations
{
    [Serializable]
    public class DataSystem
    {
        public DataSystem()
        {
        }

        [DefaultValue(null)]
        [XmlIgnore]
        public virtual byte[] ValueBytes { get; set; }

        [XmlIgnore]
        public virtual SerializableString Value { get; set; }
    }
}
