using System;
using System.Diagnostics;
using System.Text;
using BarTender.Services.Integrations;
using Caliburn.Micro;
using Seagull.Framework.Extensions;
using Seagull.Framework.Logging;
using Seagull.Framework.Services;
using Seagull.IntegrationUI.Management.Utilities;
using Seagull.Repository;
using Seagull.Services.Integration.Management;
using Seagull.Wpf.Mvvm.Services;

namespace Seagull.IntegrationUI.Management.ViewModels
{
    /// <summary>
    /// The deployment page: deploys the integration file the host chooses (OnDeploying) to the
    /// integration service of this machine, or to the interactive instance of the user's session,
    /// and tells the host when it is deployed (OnDeployed).
    /// </summary>
    public class MainDeploymentViewModel : Screen
    {
        private static Log _log = new Log();
        private bool _isInteractive;

        public MainDeploymentViewModel()
        {
            DisplayName = Properties.Resources.Deployment_Deployments;
        }

        public string HelpPath { get; set; }

        /// <summary>
        /// Asked with the target instance name for the settings to deploy; null cancels.
        /// </summary>
        public Func<string, DeploySettings> OnDeploying { get; set; }

        /// <summary>
        /// Called with the target instance name after a deployment.
        /// </summary>
        public Action<string> OnDeployed { get; set; }

        /// <summary>
        /// Called with the new and the old value when the target changes between the service and
        /// the interactive instance.
        /// </summary>
        public Action<bool, bool> OnInteractiveChanged { get; set; }

        public System.Action OnViewDeployedIntegrations { get; set; }

        public bool IsInteractive
        {
            get { return _isInteractive; }
            set
            {
                var oldValue = _isInteractive;
                _isInteractive = value;
                NotifyOfPropertyChange(() => IsInteractive);
                if (OnInteractiveChanged != null)
                {
                    OnInteractiveChanged(value, oldValue);
                }
            }
        }

        /// <summary>
        /// The instance deployed to: "Desktop-user-session" when interactive, else the configured
        /// service instance.
        /// </summary>
        public string InstanceName
        {
            get
            {
                return IsInteractive
                           ? string.Format("Desktop-{0}-{1}", Environment.UserName, Process.GetCurrentProcess().SessionId)
                           : "ServiceSettings.DefaultInstanceName".Get("Service");
            }
        }

        /// <summary>
        /// Deploys the file the host chooses, when the user may deploy it.
        /// </summary>
        public void Deploy()
        {
            var instanceName = InstanceName;
            var settings = OnDeploying == null ? null : OnDeploying(instanceName);
            if (settings == null)
            {
                return;
            }

            try
            {
                if (!Utility.HasPermissionToDeploy(settings.SourcePath))
                {
                    return;
                }

                settings.XMLContent = RepositoryFile.FromPath(settings.SourcePath).ReadAllText(Encoding.Default);
                DeployMethod deployMethod;
                new IntegrationService(Environment.MachineName, "ServiceSettings.DefaultPort".Get(ServiceConstants.DefaultServicePort), instanceName)
                    .DeployIntegrationFileFromContent(settings, out deployMethod);
            }
            catch (Exception ex)
            {
                var message = string.Format(Properties.Resources.IntegrationFileDialog_UnableToOpen, settings.SourcePath, ex.Message);
                _log.Error(message);
                IoC.Get<INotification>().Notify(message, Properties.Resources.MessageHeader, NotificationResultOption.Ok, NotificationImage.Error, NotificationResult.Ok);
                return;
            }

            if (OnDeployed != null)
            {
                OnDeployed(instanceName);
            }
        }

        public void ViewDeployedIntegrations()
        {
            if (OnViewDeployedIntegrations != null)
            {
                OnViewDeployedIntegrations();
            }
        }
    }
}
