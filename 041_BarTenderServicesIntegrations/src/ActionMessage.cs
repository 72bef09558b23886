/*
 * A serializable message record that carries an action's name, a severity level and text, and is
 * read back from XML through the framework serializer.
 */
using System;
using System.Xml.Serialization;
using BarTender.Services.Integrations.Properties;
using Seagull.Framework;
using Seagull.Framework.Serialization;

namespace BarTender.Services.Integrations
{
  [Serializable]
  [XmlRoot("Message")]
  public class ActionMessage
  {
    #region -- Constructors (1) 

    /// <summary>
    /// Initializes a new instance of the <see cref="ActionMessage"/> class.
    /// </summary>
    public ActionMessage()
    {
    }

    #endregion

    #region -- Public Properties (3) 

    [XmlElement] 
    public string ActionName { get; set; }

    [XmlElement]
    public ActionMessageLevel Level { get; set; }

    [XmlElement]
    public string Text { get; set; }
    #endregion

    #region -- Public Methods (1) 

    /// <summary>
    /// Parses one Message document into a new instance.
    /// </summary>
    public static ActionMessage FromXML(string xml)
    {
      // Null or empty input is rejected with an ArgumentException before the serializer sees it.
      if(String.IsNullOrEmpty(xml))
        throw new ArgumentException("The xml string must not be empty or null.");
      
      return Serializer.FromString<ActionMessage>(xml);
    }
    #endregion
  }
}
