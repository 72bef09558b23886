/*
 * A deployment aimed at one target server. Clone builds a new deployment from the properties it
 * lists and gives it a new GUID. The copy gets its own schedule, message list and retry settings,
 * so changes to the copy do not reach the original.
 */
using System;
using System.Collections.Generic;
using Seagull.Framework.Server.Messaging;
using Seagull.Framework.Serialization;
using System.Xml.Serialization;
using Seagull.Framework;
using Seagull.Framework.Services;
using Seagull.Framework.Extensions;
using BarTender.Services.Integrations.Queue;
using Seagull.Framework.Server.Service;
using Seagull.Framework.Utility;

namespace BarTender.Services.Integrations
{
    public class IntegrationDeployment : Deployment
    {
        public IntegrationDeployment()
        {
        }

        public string TargetServer
        {
            get;
            set;
        }

        public IntegrationDeployment Clone()
        {
            // A new GUID makes the copy a distinct deployment rather than a second reference to
            // the original's identity.
            IntegrationDeployment clone = new IntegrationDeployment
            {
                GUID = Guid.NewGuid(),
                Name = this.Name,
                TargetServer = this.TargetServer,
                Port = this.Port,
                ServiceInstanceName = this.ServiceInstanceName,
                Status = this.Status,
                SourcePath = this.SourcePath,
                ContentXML = this.ContentXML,
                IsTest = this.IsTest,
                DeploymentTimestamp = this.DeploymentTimestamp,
                DeploymentSchedule = ClassUtility.DeepClone(this.DeploymentSchedule),
                Messages = new List<string>(this.Messages),
                DeploymentRetrySettings = this.DeploymentRetrySettings.Clone(),
                Overwrite = this.Overwrite
            };
            // The strings and value-type properties are assigned directly. The schedule is
            // deep-cloned, the messages are copied into a new list and the retry settings are
            // cloned.
            return clone;

        }
    }
}
