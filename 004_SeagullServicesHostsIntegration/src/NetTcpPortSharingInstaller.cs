namespace Seagull.Services.Hosts.Integration
{
    using System.Collections;
    using System.Configuration.Install;
    using System.Globalization;
    using System.Management;

    using Seagull.Framework.Extensions;
    using Seagull.Framework.Logging;

    /// <summary>
    /// The net.tcp port sharing installer.
    /// </summary>
    [System.ComponentModel.RunInstaller(true)]
    public class NetTcpPortSharingInstaller : Installer
    {
        /// <summary>
        /// The log.
        /// </summary>
        private static Log _log = new Log();

        /// <summary>
        /// _service name.
        /// </summary>
        private string _serviceName = "NetTcpPortSharing";


        /// <summary>
        /// Initializes a new instance of the <see cref="NetTcpPortSharingInstaller"/> class.
        /// </summary>
        public NetTcpPortSharingInstaller()
        {
        }
        #region Override


        /// <summary>
        /// The install override method.
        /// </summary>
        /// <param name="stateSaver">
        /// The state saver.
        /// </param>
        public override void Install(IDictionary stateSaver)
        {
            _log.Info("Installing TCP Port Sharing Windows service changes...");

            // The base install runs first. The service change then makes NetTcpPortSharing, which
            // the integration service depends on, start automatically and run now.
            base.Install(stateSaver);

            // Update service startup type and execution dependency.
            try
            {
                ChangeStartupTypeAndStartService(this._serviceName, "Automatic");
                
            }
            catch (System.Exception ex)
            {
                _log.Error(ex.FlattenMessage());
                // A failure is logged and rolled back but not rethrown, so the overall
                // installation continues.
                this.Rollback(stateSaver);
            }
        }

        #endregion

        #region Private and Protected Methods

        /// <summary>
        /// Change the service startup type.
        /// </summary>
        /// <param name="serviceName">The name of service.</param>
        /// <param name="startupType">The new start up type.</param>
        private void ChangeStartupTypeAndStartService(string serviceName, string startupType)
        {
            ManagementPath managementPath = new ManagementPath();
            managementPath.Server = ".";
            managementPath.NamespacePath = @"root\CIMV2";
            // Builds the WMI path Win32_Service.Name='NetTcpPortSharing' on the local machine
            // ("."). Invariant culture keeps the formatting independent of locale.
            managementPath.RelativePath = string.Format(CultureInfo.InvariantCulture, "Win32_Service.Name='{0}'", serviceName);
            ManagementObject managementObject = new ManagementObject(managementPath);
            try
            {
                // Invoke the method with the specified value.
                string methodName = "ChangeStartMode";
                ManagementBaseObject changeStartupParameters = managementObject.GetMethodParameters(methodName);
                changeStartupParameters["startmode"] = startupType;
                // The start mode is changed before starting, so the service runs now and also
                // after each reboot.
                managementObject.InvokeMethod(methodName, changeStartupParameters, null);
                
                managementObject.InvokeMethod("StartService", null, null);
            }
            finally
            {
                if (managementObject != null)
                {
                    managementObject.Dispose();
                }
            }
         
        }


        #endregion
    }
}
