namespace Seagull.Administration.Common.ValueConverters
{
    using System;
    using System.Globalization;
    using System.ServiceProcess;
    using Seagull.Administration.Common.Models;

    /// <summary>
    /// Converts the state a <see cref="ServiceController"/> reports to a <see cref="SystemServiceStatus"/>.
    /// The status models call it directly, so it needs no WPF binding types and runs wherever the
    /// models do.
    /// </summary>
    public class ServiceControllerStatusToSystemServiceStatusConverter
    {
        /// <summary>
        /// Converts a <see cref="ServiceControllerStatus"/>; any other value is reported as
        /// <see cref="SystemServiceStatus.NotInstalled"/>.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is ServiceControllerStatus))
            {
                return SystemServiceStatus.NotInstalled;
            }

            switch ((ServiceControllerStatus)value)
            {
                case ServiceControllerStatus.ContinuePending:
                    return SystemServiceStatus.ContinuePending;
                case ServiceControllerStatus.Paused:
                    return SystemServiceStatus.Paused;
                case ServiceControllerStatus.PausePending:
                    return SystemServiceStatus.PausePending;
                case ServiceControllerStatus.Running:
                    return SystemServiceStatus.Running;
                case ServiceControllerStatus.StartPending:
                    return SystemServiceStatus.StartPending;
                case ServiceControllerStatus.Stopped:
                    return SystemServiceStatus.Stopped;
                case ServiceControllerStatus.StopPending:
                    return SystemServiceStatus.StopPending;
                default:
                    return SystemServiceStatus.NotInstalled;
            }
        }
    }
}
