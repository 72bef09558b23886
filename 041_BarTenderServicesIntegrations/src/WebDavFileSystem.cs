/*
 * A hosted file system for WebDAV. Its constructor starts it on plain port 80 with certificate
 * revocation checks through both CRL and OCSP turned on, and its text form is a webdav URL built
 * from the host.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using BarTender.Services.Integrations.Properties;
using Seagull.Framework.Controls.Design;
using Seagull.Framework.Extensions;
using Seagull.Framework.IO;
using Seagull.Framework.Localization;
using Seagull.Framework.Reporting;
using Seagull.Services.Integration.Contracts;
using Seagull.Framework.Net;
using Seagull.Framework.Serialization;


namespace BarTender.Services.Integrations
{
  /// <summary>
  /// WebDavFileSystem.
  /// </summary>
  [Serializable]
  public class WebDavFileSystem: HostedFileSystem
  {
    #region -- Private Fields (1) 

    /// <summary>
    /// Used only by the constructor; turning UseSecureConnection on does not change Port.
    /// </summary>
    private const int DefaultWebDavPort = 80;

    #endregion //Private Fields (1) 

    #region -- Constructors (1) 

    /// <summary>
    /// Initializes a new instance of the <see cref="WebDavFileSystem"/> class.
    /// </summary>
    public WebDavFileSystem()
    {
      this.UseSecureConnection = false;
      this.Port = DefaultWebDavPort;
      CheckCRL = true;
      CheckOCSP = true;
    }

    #endregion //Constructors (1) 

    #region -- Public Properties (3) 

    [XmlAttribute,
    DefaultValue(typeof(bool), "false")]
    public bool UseSecureConnection { get; set; }

    [XmlAttribute,
     DefaultValue(typeof(bool), "true")]
    public bool CheckOCSP { get; set; }

    [XmlAttribute,
     DefaultValue(typeof(bool), "true")]
    public bool CheckCRL { get; set; }

    #endregion //Public Properties (3) 

    #region -- Overridden Methods (1) 

    public override string ToString()
    {
      // Host comes from the base class. The port and secure setting are left out, so two systems
      // that differ only in port print alike.
      return string.Format("webdav://{0}/", this.Host);
    }
    #endregion //Overridden Methods (1) 
  } //class WebDavFileSystem
}
