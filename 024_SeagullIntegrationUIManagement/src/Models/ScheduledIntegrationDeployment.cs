using System;
using System.Collections.Generic;
using Seagull.Services.Deployment;
using Seagull.Wpf.Mvvm;
using Seagull.Framework;
using Seagull.Framework.Extensions;
using Seagull.Framework.Utility;
using Seagull.Repository;
using Seagull.Framework.Services;

namespace Seagull.IntegrationUI.Management.Models
{
    /// <summary>
    /// The model for the Integration portion of a deployment,
    /// NOT to be confused with the Integration interface that represents
    /// SeagullFramework integrations.
    /// </summary>
    public class ScheduledIntegrationDeployment:Deployment
    {
        /// <summary>
        /// Constructor for Integration Deployment
        /// </summary>
        public ScheduledIntegrationDeployment()
        {
            // Starts as an empty list, so callers can add servers without a null check.
            TargetServers = new List<string>();
        }

        public List<string> TargetServers { get; set; }

        public Boolean IsDeployNowEnable
        {
            get
            {
                // Deploy-now is offered for every schedule method except Schedule. It is read on
                // each access and raises no change notification.
                return DeploymentSchedule.DeploymentScheduleMethod != DeploymentScheduleMethod.Schedule;
            }
        }
    }
}
