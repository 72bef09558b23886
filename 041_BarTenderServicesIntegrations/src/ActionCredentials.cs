using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Seagull.Framework.Collections;
using Seagull.Framework.Drawing;
using Seagull.Framework.Encryption;
using Seagull.Framework.Extensions;
using Seagull.Framework.Serialization;

namespace BarTender.Services.Integrations
{
  /// <summary>
  /// Account an action runs under. The password is kept as an EncryptedString rather than plain
  /// text.
  /// </summary>
  [Serializable]
  [XmlRoot("Credentials")]
  public class ActionCredentials
  {
    #region -- Constructors (1) 

    /// <summary>
    /// Initializes a new instance of the <see cref="ActionCredentials"/> class.
    /// </summary>
    public ActionCredentials()
    {
      // Domain and user start empty, not null, so FullUserName and IsValid can always read them.
      UserName = string.Empty;
      Password = new EncryptedString();
      Domain = String.Empty;
    }

    #endregion

    #region -- Public Properties (3) 

    [XmlAttribute, DefaultValue(typeof(string), "")]
    public string Domain { get; set; }

    [XmlAttribute, DefaultValue(typeof(string), "")]
    public string UserName { get; set; }

    [XmlElement]
    public EncryptedString Password { get; set; }

    #endregion

    #region -- Public Methods (1) 

    /// <summary>
    /// Shoulds the serialize password.
    /// </summary>
    public bool ShouldSerializePassword()
    {
      // An empty password is left out of the XML entirely. When it is read back, the constructor's
      // empty EncryptedString remains.
      return !string.IsNullOrEmpty(Password.Value);
    }

    #endregion

    #region -- Public Properties (1) 

    /// <summary>
    /// Gets the full name of the user, in the form DOMAIN\USER.
    /// If a domain is not specified, the local machine name is used as the domain.
    /// </summary>
    public string FullUserName
      {
        get
        {
          string fullUserName;
          if (!String.IsNullOrEmpty(Domain))
            fullUserName = Domain + "\\";
          else
            fullUserName = Environment.MachineName + "\\";
          fullUserName += UserName;

          return fullUserName;
        }
      }
    #endregion //Public Properties
  }
}
