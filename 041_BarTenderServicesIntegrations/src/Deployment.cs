/*
 * Holds the settings and state of one deployment: the target port and service instance, the
 * content, the schedule, the retry settings and the messages. The constructor takes the port and
 * instance name from application configuration and starts the schedule, message list and retry
 * settings as new objects. The subclass Clone methods call methods on Messages and
 * DeploymentRetrySettings, so those two must stay non-null. Checksum hashes the serialized text of
 * the whole object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using Seagull.Framework.Extensions;
using Seagull.Framework.Server.Messaging;
using Seagull.Framework.Services;
using Seagull.Framework.Serialization;
using Seagull.Framework.Utility;
using BarTender.Services.Integrations.Queue;
using Seagull.Framework.Server.Service;
using Seagull.Framework.Management;

namespace BarTender.Services.Integrations
{
    public class Deployment
    {
        public Deployment()
        {
            // Falls back to ServiceConstants.DefaultServicePort when the setting is missing; the
            // instance name falls back to "Service".
            this.Port = AppConfigExtensions.Get("ServiceSettings.DefaultPort", ServiceConstants.DefaultServicePort);
            this.ServiceInstanceName = AppConfigExtensions.Get("ServiceSettings.DefaultInstanceName", "Service");
            this.IsTest = false;
            this.DeploymentSchedule = new DeploymentSchedule();
            this.Messages = new List<string>();
            this.DeploymentRetrySettings = new DeploymentRetrySettings();
            this.DeploymentPlanName = string.Empty;
            this.Overwrite = false;
        }

        /// <summary>
        /// The constructor does not set GUID; the subclass Clone methods give each copy a new one.
        /// </summary>
        public Guid GUID
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        public string Description
        {
            get;
            set;
        }

        public int Port
        {
            get;
            set;
        }

        public string ServiceInstanceName
        {
            get;
            set;
        }

        public IntegrationDeploymentStatus Status
        {
            get;
            set;
        }

        public string SourcePath
        {
            get;
            set;
        }

        public string ContentXML
        {
            get;
            set;
        }

        public bool IsTest
        {
            get;
            set;
        }

        public DateTime DeploymentTimestamp
        {
            get;
            set;
        }

        public DeploymentSchedule DeploymentSchedule
        {
            get;
            set;
        }

        public List<string> Messages
        {
            get;
            set;
        }

        public DeploymentRetrySettings DeploymentRetrySettings
        {
            get;
            set;
        }

        public string DeploymentPlanName
        {
            get;
            set;
        }

        public string Checksum
        {
            get
            {
                // Recomputed on every read by serializing the object and hashing the text, so it
                // reflects the current values at the cost of one serialization per read. Two
                // deployments whose serialized text is identical get the same checksum.
                return StringUtility.ComputeHash(Serializer.ToString(this));
            }
        }

        public bool Overwrite
        {
            get;
            set;
        }
    }
}
