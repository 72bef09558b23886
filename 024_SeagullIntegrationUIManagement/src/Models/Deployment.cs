/*
 * Holds the editable settings of one integration deployment as a bindable model. Most setters pass
 * the new value to the base class's SetProperty along with an expression naming the property. The
 * constructor seeds the port and service instance name from application configuration. Assigning
 * ServiceInstanceName also decides DeploymentType by comparing the name with this user's desktop
 * instance name. HasErrors is derived from Message, and IntegrationFile is derived from
 * SourcePath. Clone builds an IntegrationDeployment copy with a fresh GUID, a deep-cloned schedule
 * and cloned retry settings.
 */
using System;
using System.Diagnostics;
using BarTender.Services.Integrations;
using Seagull.Services.Deployment;
using Seagull.Wpf.Mvvm;
using Seagull.Framework;
using Seagull.Framework.Extensions;
using System.IO;
using Seagull.Framework.Utility;
using Seagull.Repository;
using Seagull.Framework.Services;
using Path = Seagull.Repository.Path;

namespace Seagull.IntegrationUI.Management.Models
{
    public class Deployment : PropertyNotifierBase
    {
        private Guid _guid;
        private string _name = String.Empty;
        private string _description = String.Empty;
        private Int32 _port;
        private string _serviceInstanceName = String.Empty;
        private string _sourcePath = String.Empty;
        private string _contentXML = String.Empty;
        private Boolean _isTest;
        private DateTime _deploymentTimestamp;
        private DeploymentType _deploymentType;
        private DeploymentSchedule _deploymentSchedule = new DeploymentSchedule();
        private string _message = string.Empty;
        /// <summary>
        /// Built once per instance by a field initializer, so it is ready before the constructor
        /// body runs the ServiceInstanceName setter. For user "user1" in session 2 it is
        /// "Desktop-user1-2".
        /// </summary>
        private string _desktopInstanceName = string.Format("Desktop-{0}-{1}", Environment.UserName, Process.GetCurrentProcess().SessionId);

        /// <summary>
        /// Each configuration lookup takes a fallback value, which is used when the key is missing.
        /// Because ServiceInstanceName is assigned through its setter, DeploymentType is set here
        /// as well. With the default "Service" name it becomes Service.
        /// </summary>
        public Deployment()
        {
            //default instance name
            Port = Framework.Extensions.AppConfigExtensions.Get<int>("ServiceSettings.DefaultPort", ServiceConstants.DefaultServicePort);
            ServiceInstanceName = Framework.Extensions.AppConfigExtensions.Get<string>("ServiceSettings.DefaultInstanceName", "Service");
            IsTest = false;
            DeploymentSchedule = new DeploymentSchedule();
            Message = string.Empty;
            // Must not be null, because Clone calls Clone on this object.
            DeploymentRetrySettings = new DeploymentRetrySettings();
            DeploymentPlanName = String.Empty;
            Overwrite = false;
        }

        public Guid GUID
        {
            get { return _guid; }
            set { SetProperty(ref _guid, value, () => GUID); }
        }
        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value, () => Name); }
        }
        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value, () => Description); }
        }
        public Int32 Port
        {
            get { return _port; }
            set { SetProperty(ref _port, value, () => Port); }
        }
        public string ServiceInstanceName
        {
            get { return _serviceInstanceName; }
            set 
            {
                // The value is stored before the comparison below, so a null value is kept and
                // then Equals on it throws NullReferenceException.
                SetProperty(ref _serviceInstanceName, value, () => ServiceInstanceName);
                //Desktop instance names are both of the form: "Desktop-{username}-{sessionId}"
                if(value.Equals(_desktopInstanceName, StringComparison.InvariantCultureIgnoreCase))
                {
                    // The comparison is invariant and case-insensitive, so "desktop-USER1-2" still
                    // selects Interactive. Any other name, including an empty one, selects
                    // Service.
                    DeploymentType = DeploymentType.Interactive;
                }
                else
                {
                    DeploymentType = DeploymentType.Service;
                }
            }
        }

        /// <summary>
        /// Auto-property, so it bypasses SetProperty, unlike the fields above.
        /// </summary>
        public IntegrationDeploymentStatus Status { get; set; }
        public string SourcePath
        {
            get
            {
                return _sourcePath;
            }
            set
            {
                SetProperty(ref _sourcePath, value, () => SourcePath);
            }
        }
        public string ContentXML
        {
            get { return _contentXML; }
            set { SetProperty(ref _contentXML, value, () => ContentXML); }
        }
        public Boolean IsTest
        {
            get { return _isTest; }
            set { SetProperty(ref _isTest, value, () => IsTest); }
        }
        public DateTime DeploymentTimestamp
        {
            get { return _deploymentTimestamp; }
            set { SetProperty(ref _deploymentTimestamp, value, () => DeploymentTimestamp); }
        }
        public DeploymentSchedule DeploymentSchedule
        {
            get { return _deploymentSchedule; }
            set { SetProperty(ref _deploymentSchedule, value, () => DeploymentSchedule); }
        }
        public DeploymentType DeploymentType
        {
            get { return _deploymentType; }
            set { SetProperty(ref _deploymentType, value, () => DeploymentType); }
        }
        public string Message
        {
            get { return _message; }
            set { SetProperty(ref _message, value, () => Message); }
        }
        public bool HasErrors
        {
            get
            {
                // True only when Message holds visible text. A null, empty or all-whitespace
                // message counts as no error.
                if (!string.IsNullOrWhiteSpace(Message)) {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Path here is the Seagull.Repository alias declared in the usings, not System.IO.Path.
        /// </summary>
        public string IntegrationFile
        { get { return Path.GetFileName(SourcePath); } }
        public DeploymentRetrySettings DeploymentRetrySettings { get; set; }
        public string DeploymentPlanName { get; set; }
        public string Checksum { get; set; }
        public Boolean Overwrite { get; set; }

        /// <summary>
        /// Always returns an IntegrationDeployment, whatever the runtime type of this object. The
        /// object initializer runs the copy's constructor first and then overwrites those defaults.
        /// Description and Checksum keep the copy's defaults, and the copy's DeploymentType is
        /// recomputed by its ServiceInstanceName setter. The schedule and retry settings are cloned
        /// rather than sharing the reference, and the new GUID keeps the copy distinct from the
        /// source.
        /// </summary>
        public IntegrationDeployment Clone()
        {
            //Clone all 
            IntegrationDeployment clonedIntegrationDeployment = new IntegrationDeployment
                                                                        {
                                                                            GUID = Guid.NewGuid(),
                                                                            Name = this.Name,
                                                                            Port = this.Port,
                                                                            ServiceInstanceName = this.ServiceInstanceName,
                                                                            Status = this.Status,
                                                                            SourcePath = this.SourcePath,
                                                                            ContentXML = this.ContentXML,
                                                                            IsTest = this.IsTest,
                                                                            DeploymentTimestamp = this.DeploymentTimestamp,
                                                                            DeploymentSchedule = ClassUtility.DeepClone<DeploymentSchedule>(DeploymentSchedule),
                                                                            Message = this.Message,
                                                                            DeploymentRetrySettings = this.DeploymentRetrySettings.Clone(),
                                                                            DeploymentPlanName = this.DeploymentPlanName,
                                                                            Overwrite = this.Overwrite
                                                                        };
            return clonedIntegrationDeployment;
        }
    }
}
