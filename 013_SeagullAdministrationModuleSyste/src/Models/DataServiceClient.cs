using System;
using System.Collections;
using System.IO;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Security.Principal;
using Seagull.BtSystem;
using Seagull.BtSystem.Server;

namespace Seagull.Administration.Module.SystemDb.Models
{
    /// <summary>
    /// The system data service of this computer as the models reach it: its options file, which
    /// they read and change, and the service itself over remoting (TCP, at the port and URI the
    /// options name), which does the maintenance of the database.
    /// </summary>
    internal class DataServiceClient
    {
        private static readonly object _channelLock = new object();
        private static bool _channelRegistered;

        private readonly string _optionsFile;

        public DataServiceClient(string optionsFile)
        {
            _optionsFile = optionsFile;
        }

        /// <summary>
        /// The stored options; without an options file that can be read, the defaults.
        /// </summary>
        public XmlDataService ReadOptions()
        {
            try
            {
                return XmlDataService.Deserialize(File.ReadAllText(_optionsFile));
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is InvalidOperationException)
            {
                return new XmlDataService();
            }
        }

        /// <summary>
        /// Reads the options file again, changes the options and writes them back.
        /// </summary>
        public void SaveOptions(Action<XmlDataService> change)
        {
            XmlDataService options = ReadOptions();
            change(options);
            Directory.CreateDirectory(Path.GetDirectoryName(_optionsFile));
            File.WriteAllText(_optionsFile, XmlDataService.Serialize(options));
        }

        public IDbMaintenance GetMaintenance()
        {
            DataServiceSettings settings = ReadOptions().Settings;
            lock (_channelLock)
            {
                if (!_channelRegistered)
                {
                    IDictionary properties = new Hashtable();
                    properties["name"] = "system data service client";
                    properties["secure"] = true;
                    properties["tokenImpersonationLevel"] = TokenImpersonationLevel.Impersonation;
                    ChannelServices.RegisterChannel(new TcpClientChannel(properties, null), false);
                    _channelRegistered = true;
                }
            }

            var service = (DataService)Activator.GetObject(typeof(DataService), string.Format("tcp://localhost:{0}/{1}", settings.TcpPortDataService, settings.DataServiceSingleton));
            return service.GetDbMaintenance();
        }

        /// <summary>
        /// False also when the service or its database cannot be reached (as while a restore
        /// runs), so waiting for the end of a maintenance task ends.
        /// </summary>
        public bool IsMaintenanceRunning()
        {
            try
            {
                return GetMaintenance().IsMaintenanceRunning();
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
