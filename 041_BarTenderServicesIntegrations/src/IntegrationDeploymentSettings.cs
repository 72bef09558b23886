using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using Seagull.Framework.Extensions;
using Seagull.Framework.Security;
using Seagull.Framework.Services;

namespace BarTender.Services.Integrations
{
    /// <summary>
    /// XML-serialized settings that describe one deployment of an integration to a list of target
    /// servers.
    /// </summary>
    [Serializable, XmlRoot("IntegrationDeploymentSettings")]
    public class IntegrationDeploymentSettings
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IntegrationDeploymentSettings"/> class.
        /// </summary>
        public IntegrationDeploymentSettings()
        {
            // The port is read from the application config key, or
            // ServiceConstants.DefaultServicePort if the key is absent. It is XmlIgnore, so it is
            // never written, and a deserialized instance always takes the port from the config of
            // the process that loads it.
            ServicePort = AppConfigExtensions.Get<int>("ServiceSettings.DefaultPort", ServiceConstants.DefaultServicePort);
            // DeploymentTimestamp is not set here, so it stays at DateTime's default until
            // assigned.
            IsTest = false;

            // These start as empty objects, so callers see instances rather than null when the XML
            // has no such element.
            DeploymentSchedule = new DeploymentSchedule();
            DeploymentRetrySettings = new DeploymentRetrySettings();
            TargetServers = new List<string>();

            // The empty strings match DefaultValue("") on Name, SourcePath and Description, so
            // those are left out of the XML until set. DeploymentPlanName has no DefaultValue, so
            // it is always written, even when empty.
            DeploymentPlanName = string.Empty;
            Name = string.Empty;
            SourcePath = string.Empty;
            Description = string.Empty;
            // When ContentBytes and ContentXML are both empty, SourcePath decides which files are
            // deployed.
            Overwrite = false;
        }

        #region Properties

        /// <summary>
        /// Gets or sets the name of the integration.
        /// </summary>
        /// <value>The name of the integration.</value>
        [XmlElement, DefaultValue("")]
        public string Name { get; set; }
        
        /// <summary>
        /// Gets or sets the target servers.
        /// </summary>
        /// <value>The target servers.</value>
        [XmlArray("TargetServers")]
        public List<string> TargetServers { get; set; }
        
        /// <summary>
        /// Gets or sets the port number.
        /// </summary>
        /// <value>The port number.</value>
        [XmlIgnore]
        public int ServicePort { get; set; }
                
        /// <summary>
        /// Gets or sets the integration description.
        /// </summary>
        /// <value>The description.</value>
        [XmlElement, DefaultValue("")]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the deployment schedule.
        /// </summary>
        /// <value>The deployment schedule.</value>
        [XmlElement]
        public DeploymentSchedule DeploymentSchedule { get; set; }

        /// <summary>
        /// Gets or sets the source path.
        /// This is the root relative path to the integration source file.
        /// Examples: "Designs/MyIntegration.xml", "Subfolder/Integration4.xml"
        /// </summary>
        /// <value>The source path.</value>
        [XmlElement, DefaultValue("")]
        public string SourcePath { get; set; }

        /// <summary>
        /// Gets or sets the binary Integration content.
        /// This is the raw, non-Base64 content of the integration file.
        /// If this and ContentXML are empty, actual files will be used for deployment
        /// as determined by the SourcePath.
        /// </summary>
        /// <value>The content bytes.</value>
        [XmlElement, DefaultValue("")]
        public byte[] ContentBytes { get; set; }

        /// <summary>
        /// Gets or sets the XML Integration content.
        /// This is the raw, serialized content of the integration content.
        /// If this and ContentBytes are empty, actual files will be used for deployment
        /// as determined by the SourcePath.
        /// </summary>
        /// <value>The content bytes.</value>
        [XmlElement, DefaultValue("")]
        public string ContentXML { get; set; }

        /// <summary>
        /// Gets or sets a flag that indicates whether or not this is a test deployment.
        /// In other words, was this deployment done as part of a deployment preview on the tester?
        /// </summary>
        /// <value>A flag that indicates whether or not this is a test deployment.</value>
        [XmlElement]
        public bool IsTest { get; set; }

        /// <summary>
        /// Gets or sets the deployment timestamp.
        /// </summary>
        /// <value>The deployment timestamp.</value>
        [XmlElement]
        public DateTime DeploymentTimestamp { get; set; }

        /// <summary>
        /// Gets or sets the deployment retry settings.
        /// </summary>
        /// <value>The deployment retry settings.</value>
        [XmlElement]
        public DeploymentRetrySettings DeploymentRetrySettings { get; set; }

        /// <summary>
        /// Gets or sets the deployment plan name.
        /// </summary>
        /// <value>The deployment plan name.</value>
        [XmlElement]
        public string DeploymentPlanName { get; set; }

        /// <summary>
        /// Gets or sets the overwrite flag.
        /// </summary>
        /// <value>True to overwrite existing integration file, false to not overwrite.</value>
        [XmlElement]
        public bool Overwrite { get; set; }

        #endregion
    }
}
