/*
 * A deployment aimed at a list of target servers. The constructor starts the list empty. Clone
 * builds a new deployment from the properties it lists and gives it a new GUID. The copy gets its
 * own server list, schedule, message list and retry settings, so changes to it leave the original
 * unchanged.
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
    public class ScheduledIntegrationDeployment : Deployment
    {
        public ScheduledIntegrationDeployment()
        {
            // Starts empty rather than null because Clone passes it to the List constructor, which
            // throws on a null collection.
            this.TargetServers = new List<string>();
        }

        public List<string> TargetServers
        {
            get;
            set;
        }

        public ScheduledIntegrationDeployment Clone()
        {
            // The server list is copied into a new list, so adding or removing servers on the
            // clone does not change the original's targets.
            ScheduledIntegrationDeployment clone = new ScheduledIntegrationDeployment
            {
                GUID = Guid.NewGuid(),
                Name = this.Name,
                TargetServers = new List<string>(this.TargetServers),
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
            return clone;

        }
    }
}
