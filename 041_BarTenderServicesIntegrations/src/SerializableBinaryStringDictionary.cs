using Seagull.Framework.Serialization;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BarTender.Services.Integrations
{
    #region Classes
    /// <summary>
    /// Custom class provided the ability to serialize result set dictionaries
    /// </summary>
    [Serializable]
    public class SerializableBinaryStringDictionary : Dictionary<string, SerializableString>, System.Xml.Serialization.IXmlSerializable
    {
        #region IXmlSerializable Members

        /// <summary>
        /// Required method
        /// </summary>
        /// <returns></returns>
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Read xml value into current instance
        /// </summary>
        /// <param name="reader"></param>
        public void ReadXml(System.Xml.XmlReader reader)
        {
            // Positions the reader on the dictionary's own element, past any declaration or
            // whitespace, before checking for an empty element.
            reader.MoveToContent();

            // If the serialized property was empty, then there's no more work
            // to do, so return
            if (reader.IsEmptyElement)
            {
                // A self-closing element has no end tag, so consuming it here leaves the caller's
                // reader just past this dictionary.
                reader.Read();  // Empty element, so no end element to process
                return;
            }

            // Steps from the wrapper's start tag onto its first child.
            reader.Read();

            while (!reader.EOF)
            {
                if (reader.IsStartElement())
                {
                    string name = reader.GetAttribute("Name");
                    // A child with no Name attribute gets the empty key; a second such child, or
                    // any repeated name, makes Add throw ArgumentException.
                    if (name == null) name = string.Empty;

                    SerializableString data = new SerializableString();
                    // The loop relies on this call moving the reader past the whole child element.
                    data.ReadXml(reader);

                    Add(name, data);
                }
                else
                {
                    // Any node that is not a start element is taken as the wrapper's end tag.
                    reader.Read();  // End element since no more start elements
                    return;
                }
            }
        }

        /// <summary>
        /// Write current instance to xml format
        /// </summary>
        /// <param name="writer"></param>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            // Write the value of the dictionary if there is a value to write.
            if (this.Count > 0)
            {
                foreach (KeyValuePair<string, SerializableString> kvp in this)
                {
                    string variableName = kvp.Key;
                    // Entries whose key is null or empty are never written, so an empty-named
                    // entry does not survive a write and read.
                    if (!string.IsNullOrEmpty(variableName))
                    {
                        writer.WriteStartElement("Field");
                        writer.WriteAttributeString("Name", variableName);

                        // An empty or null value still produces a Field element, carrying only the
                        // Name attribute.
                        if (!string.IsNullOrEmpty(kvp.Value))
                        {
                            kvp.Value.WriteXml(writer);
                        }

                        writer.WriteEndElement();
                    }
                }
            }
        }

        #endregion
    }
    #endregion Classes
}
