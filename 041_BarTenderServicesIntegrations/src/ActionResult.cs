/*
 * Carries an action's result properties and print job messages, and converts itself to and from
 * XML. The constructor creates both collections so the ShouldSerialize checks can read Count
 * without a null check. Those checks drop either collection from the output when it is empty.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Seagull.Framework;
using Seagull.Framework.Serialization;

namespace BarTender.Services.Integrations 
{
  [Serializable]
  [XmlRoot("ActionResult")]
  public class ActionResult
  {
    #region -- Constructors (1) 

    public ActionResult()
    {
      PropertiesDictionary = new VariableDictionary("Property");
      PrintJobMessages = new List<PrintMessage>();
    }
    #endregion

    #region -- Public Properties (3) 

    [XmlElement("Properties")]
    public VariableDictionary PropertiesDictionary { get; set; }

    /// <summary>
    /// A read-only untyped view of PropertiesDictionary, so only the Properties element carries the
    /// data.
    /// </summary>
    public object Properties
    {
      get { return PropertiesDictionary; }
    }

    /// <summary>
    /// Both the array and each of its items use the element name PrintJobMessages.
    /// </summary>
    [XmlArray("PrintJobMessages"), XmlArrayItem("PrintJobMessages")]
    public List<PrintMessage> PrintJobMessages { get; set; }

    #endregion

    #region -- Public Methods (4) 

    public string ToXml()
    {
      return Serializer.ToString(this);
    }

    public static ActionResult FromXML(string xml)
    {
      if(String.IsNullOrEmpty(xml))
        throw new ArgumentException("The xml string must not be empty or null.");
      
      return Serializer.FromString<ActionResult>(xml);
    }

    /// <summary>
    /// Shoulds the serialize properties.
    /// </summary>
    public bool ShouldSerializePropertiesDictionary()
    {
      return PropertiesDictionary.Count >= 1;
    }

    /// <summary>
    /// Shoulds the serialize messages.
    /// </summary>
    public bool ShouldSerializePrintJobMessages()
    {
      return PrintJobMessages.Count >= 1;
    }
    #endregion
  }
}
