namespace BarTender.Services.Integrations
{
    using System;
    using System.Collections.Generic;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    /// <summary>
    /// <para>
    /// Represents a custom serializeable dictionary object that derives from the dictionary type.
    /// </para>
    /// <para>
    /// This is used to create the custom XML schema for the serialization.
    /// </para>
    /// </summary>
    [Serializable]
    public class SerializableStringDictionary : Dictionary<string, string>, IXmlSerializable
    {
        /// <summary>
        /// <para>
        /// Method to get the schema associated with this structure.
        /// </para>
        /// <para>
        /// In this case, we have no schema so we can just return null.
        /// </para>
        /// </summary>
        /// <returns>Returns a schema instance according to this object's XML constructs.</returns>
        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Method to deserialize the dictionary items from XML.
        /// </summary>
        /// <param name="reader">Reference to an XmlReader instance.</param>
        public void ReadXml(XmlReader reader)
        {
            reader.MoveToContent();

            // If the value is empty, do nothing we're at the right place already.
            // We call return here without reading the cindatapayload (due to the case of the empty element.)
            if (reader.IsEmptyElement)
            {
                // Consumes the empty wrapper so the reader ends past it, as XmlSerializer expects
                // of ReadXml. Entries already in the dictionary are left as they are.
                reader.Read();
                return;
            }

            // We don't expect any empty elements so we can just start reading from here.
            reader.Read();

            // Now lets iterate the children.
            while (!reader.EOF)
            {
                // If we're on a node of type element, we expect to add end element
                // afterwards for potential empty element check.
                if (reader.IsStartElement())
                {
                    // Get the name attribute (Note GetAttribute does not advance reader.)
                    string name = reader.GetAttribute("Name") ?? string.Empty;

                    // Get the value element.
                    reader.ReadStartElement();
                    // Each child's text content becomes the value and its Name attribute becomes
                    // the key. A missing attribute gives an empty key, and a duplicate name makes
                    // Add throw ArgumentException.
                    string value = reader.ReadContentAsString();
                    if (value == null)
                    {
                        // Serious error...
                        throw new Exception();
                    }

                    if (!reader.IsEmptyElement)
                    {
                        reader.ReadEndElement();
                    }

                    // Add this to the dictionary.
                    this.Add(name, value);
                }
                else
                {
                    // We hit the end element for the serializable.
                    // Read past this end element.
                    reader.Read();
                    // The first content node that is not a start tag, normally the wrapper's end
                    // tag, is consumed and ends the read.
                    return;
                }
            }
        }

        /// <summary>
        /// Method to serialize the dictionary items to XML.
        /// </summary>
        /// <param name="writer">Represents XmlWriter instance.</param>
        public void WriteXml(XmlWriter writer)
        {
            if (this.Count > 0)
            {
                // Write out the pair types.
                foreach (var item in this)
                {
                    // Null values are skipped, so they are lost after a save and reload. For
                    // example, Accept = text/xml is written as <Field
                    // Name="Accept">text/xml</Field>.
                    if (item.Value != null)
                    {
                        writer.WriteStartElement("Field");
                        writer.WriteAttributeString("Name", item.Key);
                        writer.WriteString(item.Value);
                        writer.WriteEndElement();
                    }
                }
            }
        }
    }
}
