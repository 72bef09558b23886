using BarTender.Services.Integrations.Integrations;
using Seagull.Framework.Extensions;
using Seagull.Framework.Serialization;
using Seagull.Framework.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;

namespace BarTender.Services.Integrations.Actions
{
    /// <summary>
    /// Serializable data object to store deployment events and functionality.
    /// </summary>
    [Serializable()]
    [XmlRoot("DeploymentAction")]
    public class DeploymentAction : IntegrationAction
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public DeploymentAction()
        {
            this.InitializeProperties_DeploymentAction();
        }

        /// <summary>
        /// Called to initialize all none static constructors.
        /// </summary>
        public void InitializeProperties_DeploymentAction()
        {
            this.Name = BarTender.Services.Integrations.Properties.Resources.DefaultValue_DeploymentAction_Name;

            // Set defaults from service settings.
            this.Server = Environment.MachineName;
            // The port comes from app configuration, falling back to
            // ServiceConstants.DefaultServicePort. DefaultValue is the literal 5150, so only a
            // port equal to 5150 is omitted. That omitted port then reads back as whatever the
            // reading machine's configuration supplies, not 5150.
            this.Port = AppConfigExtensions.Get<int>("ServiceSettings.DefaultPort", ServiceConstants.DefaultServicePort);
            // The server and instance defaults never equal their DefaultValue of "", so they are
            // written unless cleared. The server defaults to the local machine name where the
            // object is built.
            this.ServiceInstanceName = AppConfigExtensions.Get<string>("ServiceSettings.DefaultInstanceName", "Service");
            this.SourcePath = string.Empty;

            // Set everything to default values
            this.IsTest = false;
            this.RetryDeployment = true;
            this.RetryWhenServiceStarts = true;
            // Retry count and spacing match their DefaultValue attributes and are omitted when
            // unchanged. TimeBetweenRetries is in seconds.
            this.DeploymentRetries = 3;
            this.TimeBetweenRetries = 30;
            // DeploymentPlanName and Overwrite have no DefaultValue attribute, so they are always
            // written, even when empty or false.
            this.DeploymentPlanName = string.Empty;
            this.Overwrite = false;
        }

        /// <summary>
        /// Target server or listener
        /// </summary>
        [DefaultValue("")]
        [XmlElement]
        public string Server
        {
            get;
            set;
        }

        /// <summary>
        /// Port to listen or connect to a service.
        /// </summary>
        [DefaultValue(5150)]
        [XmlElement]
        public int Port
        {
            get;
            set;
        }

        /// <summary>
        /// Name of the remote service instance.
        /// </summary>
        [DefaultValue("")]
        [XmlElement]
        public string ServiceInstanceName
        {
            get;
            set;
        }

        /// <summary>
        ///  The BarTender Integration File (.bts)
        /// </summary>
        [DefaultValue("")]
        [XmlElement]
        public string SourcePath
        {
            get;
            set;
        }

        /// <summary>
        /// The BarTender Integration File (.bts) object.
        /// </summary>
        [XmlElement]
        public IntegrationFile IntegrationFile
        {
            // Left null by the initializer; a null IntegrationFile is not written at all.
            get;
            set;
        }

        /// <summary>
        /// If true a temporary deployment will be scheduled
        /// </summary>
        [DefaultValue(false)]
        [XmlElement]
        public Boolean IsTest
        {
            get;
            set;
        }

        /// <summary>
        /// If true we will attempt to redo the deployment.
        /// </summary>
        [DefaultValue(true)]
        [XmlElement]
        public Boolean RetryDeployment
        {
            get;
            set;
        }

        /// <summary>
        /// If true when the service is started it will try to deploy again.
        /// </summary>
        [DefaultValue(true)]
        [XmlElement]
        public Boolean RetryWhenServiceStarts
        {
            get;
            set;
        }

        /// <summary>
        /// Number of times to retry.
        /// </summary>
        [DefaultValue(3)]
        [XmlElement]
        public int DeploymentRetries
        {
            get;
            set;
        }

        /// <summary>
        /// Seconds to wait between retry attempts.
        /// </summary>
        [DefaultValue(30)]
        [XmlElement]
        public int TimeBetweenRetries
        {
            get;
            set;
        }

        /// <summary>
        /// The plan name to create if this deployment is successful.
        /// An empty string means that no plan with the given plan name should be generated.
        /// </summary>
        [XmlElement]
        public string DeploymentPlanName
        {
            get;
            set;
        }

        /// <summary>
        /// The GUID of the scheduled deployment for this deployment action. Indicates that redeployment should replace the scheduled deployment.
        /// </summary>
        [XmlElement]
        public Guid ScheduledDeploymentGUID
        {
            get;
            set;
        }

        /// <summary>
        /// If true, an existing integration with the same integration name on the same service will be overwritten in place.
        /// </summary>
        [XmlElement]
        public Boolean Overwrite
        {
            get;
            set;
        }

        /// <summary>
        /// The variables the action sets when it runs, with those of the base.
        /// </summary>
        public override List<VariableInfo> GetOutputVariableInfoList(bool includeCustomVariables)
        {
            return VariableInfo.AddNew(base.GetOutputVariableInfoList(includeCustomVariables), VariableNames.StatusCode, VariableNames.DeployedIntegrationFile, VariableNames.DeploymentTimeStamp);
        }

        #region Run

        /// <summary>
        /// The client of this machine's integration deployment service. Its assembly holds the service's
        /// contract, which is built on this one, so it is found by name beside this assembly (the
        /// integration service program has both).
        /// </summary>
        private const string DeploymentClientTypeName = "Seagull.Services.Deployment.IntegrationDeploymentServiceClient, Seagull.Services.Deployment";

        /// <summary>
        /// Hands the integration file (the one held here, else the file at the source path) to the
        /// deployment service of this machine as a deployment plan that deploys it at once to the server,
        /// with the retry settings: named by the deployment plan name (made unique) when there is one, or
        /// in place of the scheduled deployment it redeploys. The status, the file deployed and the time
        /// go into the action's variables.
        /// </summary>
        protected override void OnRun(ActionContext context, CancellationToken token)
        {
            string sourcePath = context.Resolve(SourcePath);
            var settings = new IntegrationDeploymentSettings
            {
                Name = IntegrationFile != null ? IntegrationFile.Name : Path.GetFileNameWithoutExtension(sourcePath),
                TargetServers = { context.Resolve(Server) },
                ServicePort = Port,
                SourcePath = sourcePath,
                ContentXML = IntegrationFile != null ? IntegrationFile.ToXML() : File.ReadAllText(sourcePath),
                IsTest = IsTest,
                DeploymentTimestamp = DateTime.Now,
                DeploymentRetrySettings = new DeploymentRetrySettings(RetryDeployment, RetryWhenServiceStarts, DeploymentRetries, TimeBetweenRetries),
                DeploymentPlanName = context.Resolve(DeploymentPlanName),
                Overwrite = Overwrite
            };
            var plan = new DeploymentPlan { Name = settings.DeploymentPlanName, DeploymentName = settings.Name, GUID = ScheduledDeploymentGUID, Deployments = { settings } };

            dynamic client = Activator.CreateInstance(Type.GetType(DeploymentClientTypeName, true));
            using ((IDisposable)client)
            {
                if (ScheduledDeploymentGUID != Guid.Empty)
                {
                    client.UpdateDeploymentPlan(plan);
                }
                else
                {
                    if (!string.IsNullOrEmpty(plan.Name))
                    {
                        plan.Name = client.GetUniqueDeploymentPlanName(plan.Name);
                    }
                    client.AddDeploymentPlan(plan, false);
                }
            }

            context.Variables[VariableNames.StatusCode] = IntegrationDeploymentStatus.Scheduled.ToString();
            context.Variables[VariableNames.DeployedIntegrationFile] = settings.ContentXML;
            context.Variables[VariableNames.DeploymentTimeStamp] = settings.DeploymentTimestamp.ToString();
        }

        #endregion
    }
}
