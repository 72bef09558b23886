namespace Seagull.Services.Hosts.Integration
{
    using System;
    using System.Collections;
    using System.Configuration.Install;
    using Seagull.Framework.Extensions;
    using Seagull.Framework.Logging;

    using Seagull.Services.Hosts.Integration.Properties;

    /// <summary>
    /// The integration service installer.
    /// </summary>
    [System.ComponentModel.RunInstaller(true)]
    public
    class IntegrationServiceInstaller : Installer
    {
        private static Log _log = new Log();
        /// <summary>
        /// The name of the service.
        /// </summary>
        private const string cnServiceName = "BarTender Integration Service";

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The service process installer.
        /// </summary>
        private System.ServiceProcess.ServiceProcessInstaller DataServiceProcessInstaller;

        /// <summary>
        /// The service installer.
        /// </summary>
        private System.ServiceProcess.ServiceInstaller DataServiceSpecificInstaller;

        /// <summary>
        /// _service name
        /// </summary>
        private string _serviceName = string.Empty;
        /// <summary>
        /// Initializes a new instance of the <see cref="IntegrationServiceInstaller"/> class.
        /// </summary>
        public IntegrationServiceInstaller(string instanceName)
        {
            // Layout out the design components.
            InitializeComponent();
            // Uses the same setting and default as the service classes. Instance Test gives
            // "BarTender Integration Service (Test)"; an empty or default name keeps the plain
            // name.
            string defaultInstanceName = AppConfigExtensions.Get<string>("ServiceSettings.DefaultInstanceName", "Service");

            // Change the service names to account for any instance name settings.
            if (!string.IsNullOrEmpty(instanceName) && instanceName != defaultInstanceName)
            {

                this._serviceName = String.Format("{0} ({1})", cnServiceName, instanceName);
                // Only the instance case renames the installer; otherwise the name set in
                // InitializeComponent stands. _serviceName must equal the installed name because
                // AfterInstall opens the service by it.
                this.DataServiceSpecificInstaller.ServiceName = _serviceName;
                
            }
            else
            {
                this._serviceName = cnServiceName;
            }
            
        }
      

        override 
        protected void OnBeforeInstall(IDictionary savedState)
        {
            _log.Info("Installing BarTender Integration Windows Service...");

            // The old Run entry is removed before the service is registered. Failures there are
            // swallowed, so they never block the install.
            UninstallOldDesktopRunRegistryKey();
                
            base.OnBeforeInstall(savedState);
            
        }

        override 
        protected void OnBeforeUninstall(IDictionary savedState)
        {
            _log.Info("Uninstalling BarTender Integration Windows Service...");

            base.OnBeforeUninstall(savedState);
        }

        /// <summary>
        /// Handles the AfterInstall event of the Integration control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Configuration.Install.InstallEventArgs"/> instance containing the event data.</param>
        private void IntegrationServiceInstaller_AfterInstall(object sender, InstallEventArgs e)
        {
            String installPath = System.Reflection.Assembly.GetEntryAssembly().Location;

            try
            {
                _log.Info("Installing BarTender Integration Windows Service settings...");

                // Open up the service manager.
                using (Seagull.Framework.OS.ServiceControlManager scm = new Seagull.Framework.OS.ServiceControlManager(null, null, Seagull.Framework.OS.ServiceControlAccessRights.AllAccess))
                {
                    // Open the installed service.
                    IntPtr svc = scm.OpenService(this._serviceName, Seagull.Framework.OS.ServiceAccessRights.AllAccess);
                    // OpenService returns zero when the service is not found or access is denied.
                    // The extra settings are then skipped without logging.
                    if (svc != IntPtr.Zero)
                    {
                        try
                        {
                            // If on Vista, set delayed startup
                            if (Environment.OSVersion.Version.Major == 6)
                            {
                                // Delayed automatic start is set only when the OS major version is
                                // 6; other versions keep plain automatic start.
                                scm.SetDelayedAutoStart(svc, true);
                            }

                            // Restart on the first two failures
                            Seagull.Framework.OS.ServiceFailureActions actions = new Seagull.Framework.OS.ServiceFailureActions();
                            // There are three actions. The first and second failures restart at
                            // once (delay 0); the third and later take no action.
                            Seagull.Framework.OS.SC_ACTION[] sca = new Seagull.Framework.OS.SC_ACTION[3];
                            sca[0].Delay = 0;
                            sca[0].Type = Seagull.Framework.OS.SC_ACTION_TYPE.SC_ACTION_RESTART;
                            sca[1].Delay = 0;
                            sca[1].Type = Seagull.Framework.OS.SC_ACTION_TYPE.SC_ACTION_RESTART;
                            sca[2].Delay = 0;
                            sca[2].Type = Seagull.Framework.OS.SC_ACTION_TYPE.SC_ACTION_NONE;
                            // The reset period is in seconds: 24*60*60 = 86400, so the failure
                            // count returns to zero after one day without failures.
                            actions.ResetPeriod = 24 * 60 * 60;
                            actions.Actions = sca;
                            actions.Command = null;
                            actions.RebootMessage = null;
                           
                            scm.SetFailureActions(svc, actions);
                        }
                        finally
                        {
                            // The handle is closed even when a setting fails; the using block
                            // releases the manager itself.
                            scm.CloseServiceHandle(svc);
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                // Errors are logged, not rethrown, so the service stays installed with default
                // recovery settings when these calls fail.
                _log.Error("An error occurred while installing the BarTender Integration Windows service. Details: {0}", ex.FlattenMessage());
            }
        }

      
        /// <summary>
        /// Handles the AfterUninstall event of the Integration control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Configuration.Install.InstallEventArgs"/> instance containing the event data.</param>
        private void IntegrationServiceInstaller_AfterUninstall(object sender, InstallEventArgs e)
        {
        }

        /// <summary>
        /// Removes the old Desktop Run registry key.
        /// </summary>
        private void UninstallOldDesktopRunRegistryKey()
        {
            try
            {
                const string runRegistryPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";
                const string desktopRunRegistryKey = "BarTender Integration Desktop Service";

                
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(runRegistryPath, true);
                if (key != null)
                {
                    // DeleteValue throws when the value is absent; that case is swallowed below.
                    key.DeleteValue(desktopRunRegistryKey);
                    key.Close();
                }
            }
            catch
            {
                // swallow.
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.DataServiceProcessInstaller = new System.ServiceProcess.ServiceProcessInstaller();
            this.DataServiceSpecificInstaller = new System.ServiceProcess.ServiceInstaller();
            // 
            // DataServiceProcessInstaller
            // 
            this.DataServiceProcessInstaller.Account = System.ServiceProcess.ServiceAccount.LocalSystem;
            this.DataServiceProcessInstaller.Password = null;
            this.DataServiceProcessInstaller.Username = null;
            // 
            // DataServiceSpecificInstaller
            // 
            this.DataServiceSpecificInstaller.ServiceName = cnServiceName;
            this.DataServiceSpecificInstaller.ServicesDependedOn = new string[] { "NetTcpPortSharing" };
            this.DataServiceSpecificInstaller.Description = Resources.IDS_Service_Description;
            this.DataServiceSpecificInstaller.StartType = System.ServiceProcess.ServiceStartMode.Automatic;
            this.DataServiceSpecificInstaller.AfterInstall += new System.Configuration.Install.InstallEventHandler(this.IntegrationServiceInstaller_AfterInstall);
            this.DataServiceSpecificInstaller.AfterUninstall += new System.Configuration.Install.InstallEventHandler(this.IntegrationServiceInstaller_AfterUninstall);
            // 
            // IntegrationServiceInstaller
            // 
            this.Installers.AddRange(new System.Configuration.Install.Installer[] {
            this.DataServiceProcessInstaller,
            this.DataServiceSpecificInstaller});
        }
    }
 }
