/*
 * Holds the serializable outcome of running an action: its identity, status, error and warning
 * counts, output variables, messages and result. The constructor leaves every collection non-null,
 * and the ShouldSerialize methods depend on that because they read Count with no null check. ToXml
 * and FromXML convert through the framework serializer. The ShouldSerialize methods are the hooks
 * by which XML serialization leaves out an empty ID, empty variable and message lists, and the
 * result of an action that did not run to completion.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using Seagull.Framework;
using Seagull.Framework.Serialization;

namespace BarTender.Services.Integrations 
{
  [Serializable]
  [XmlRoot("ActionResponse")]
  public class ActionResponse : IActionResponse
  {
    #region -- Constructors (1) 

    public ActionResponse()
    {
      Name = string.Empty;
      Enabled = true;
      LastErrorMessage = string.Empty;
      ConditionExpressionResult = true;
      ErrorCountSinceStart = 0;
      WarningCountSinceStart = 0;

      // Must stay non-null: ShouldSerializeVariablesDictionary reads its Count directly, as
      // ShouldSerializeMessages does for Messages.
      VariablesDictionary = new VariableDictionary("Variable");
      Messages = new List<ActionMessage>();
      Result = new ActionResult();
    }
    #endregion

    #region -- Properties (13) 

    [XmlAttribute, DefaultValue(typeof(string), "")]
    public string Name { get; set; }

    [XmlAttribute]
    public Guid ID { get; set; }

    [XmlAttribute, DefaultValue(typeof(bool), "true")]
    public bool Enabled { get; set; }

    [XmlElement, DefaultValue(typeof(string), "")]
    public string LastErrorMessage { get; set; }

    [XmlAttribute]
    public bool Validated { get; set; }

    [XmlAttribute]
    public IntegrationActionStatus ActionStatus { get; set; }

    [XmlAttribute, DefaultValue(typeof(int), "0")]
    public int ErrorCountSinceStart { get; set; }

    [XmlAttribute, DefaultValue(typeof(int), "0")]
    public int WarningCountSinceStart { get; set; }

    [XmlAttribute, DefaultValue(typeof(bool), "true")]
    public bool ConditionExpressionResult { get; set; }

    [XmlElement("Variables")]
    public VariableDictionary VariablesDictionary { get; set; }

    /// <summary>
    /// Exposes the same dictionary as an untyped object. It has no setter, so XML serialization
    /// skips it, and only the Variables element written from VariablesDictionary carries the data.
    /// </summary>
    public object Variables
    {
      get { return VariablesDictionary; }
    }

    [XmlElement("Result")]
    public ActionResult Result { get; set; }

    [XmlArray("Messages"), XmlArrayItem("Message")]
    public List<ActionMessage> Messages { get; set; }

    #endregion

    #region -- Methods (7) 

    public string ToXml()
    {
      return ToXml(null);
    }

    public string ToXml(string rootTagName)
    {
      return Serializer.ToString(this, rootTagName);
    }

    /// <summary>
    /// Generic so callers can read back any response type; null or empty XML throws before any
    /// deserializing.
    /// </summary>
    public static T FromXML<T>(string xml)
    {
      if (String.IsNullOrEmpty(xml))
        throw new ArgumentException("The xml string must not be empty or null.");

      return Serializer.FromString<T>(xml);
    }

    /// <summary>
    /// Shoulds the serialize the ID property.
    /// </summary>
    public bool ShouldSerializeID()
    {
      return ID != Guid.Empty;
    }

    /// <summary>
    /// Shoulds the serialize the result.
    /// </summary>
    public bool ShouldSerializeResult()
    {
      // Result is written only for RanToCompletion; any other status leaves the element out.
      if (ActionStatus != IntegrationActionStatus.RanToCompletion)
        return false;

      return true;
    }

    /// <summary>
    /// Shoulds the serialize variables.
    /// </summary>
    public bool ShouldSerializeVariablesDictionary()
    {
      return VariablesDictionary.Count >= 1;
    }

    /// <summary>
    /// Shoulds the serialize messages.
    /// </summary>
    public bool ShouldSerializeMessages()
    {
      return Messages.Count >= 1;
    }
    #endregion
  }
}
