/*
 * A data system for a web URL that adds a dictionary of string variables, written as an XML
 * element; a new one starts with an empty dictionary.
 */
using System;
using System.Xml.Serialization;
using Seagull.Framework.Serialization;

namespace BarTender.Services.Integrations
{
    [Serializable]
    public class WebUrlDataSystem : DataSystem
    {
        public WebUrlDataSystem()
        {
            Variables = new SerializableStringDictionary();
        }

        [XmlElement]
        public SerializableStringDictionary Variables { get; set; }
    }
}
