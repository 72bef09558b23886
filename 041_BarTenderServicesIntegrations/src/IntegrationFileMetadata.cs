#region Using_Directives

using System;
using System.Linq;
using System.Xml.Serialization;

#endregion // Using_Directives


namespace BarTender.Services.Integrations
{
#region Classes

  /// <summary>
  /// This class contain the meta data information for an integration file
  /// </summary>
  [Serializable()]
  [XmlRoot("Metadata")]
  public class IntegrationFileMetadata
  {
    #region Constructors

    /// <summary>
    /// Default constructor
    /// </summary>
    public IntegrationFileMetadata()
    {
      // The dictionary is created here and is expected to stay non-null, because
      // ShouldSerializePropertiesDictionary reads Count without a null check.
      this.PropertiesDictionary = new VariableDictionary("Property");
    }

    #endregion // Constructors


    #region Properties

    /// <summary>
    /// The dictonary of name-value properties.
    /// </summary>
    [XmlElement("Properties")]
    public VariableDictionary PropertiesDictionary
    {
      get;
      set;
    }

    /// <summary>
    /// Properties wrapper object.
    /// </summary>
    public Object Properties
    {
      // This property has no setter, so XmlSerializer skips it. The data is stored only through
      // PropertiesDictionary.
      get
      {
        return this.PropertiesDictionary;
      }
    }

    #endregion // Properties


    #region Conditionally Serialized Properties

    /// <summary>
    /// Serialize the Properties conditionally, depending on the presence of its
    /// value.
    /// </summary>
    /// <returns>Return true of the Properties should be serialized; otherwise
    /// false</returns>
    public Boolean ShouldSerializePropertiesDictionary()
    {
      Boolean flag = true;

      // An empty dictionary leaves out the Properties element entirely.
      if (this.PropertiesDictionary.Count < 1)
        flag = false;

      return flag;
    }

    #endregion // Conditionally Serialized Properties

  }

#endregion // Classes

}
