using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Seagull.BtSystem;
using Seagull.Wpf.Mvvm;

namespace Seagull.Administration.Module.SystemDb.Models
{
    /// <summary>
    /// Base of the models whose values are read from the options file of the system data service
    /// every few seconds while refreshing: after each read, the values of the model's interface
    /// that changed (all of them after the first read) are raised as changes.
    /// </summary>
    public abstract class StoredValuesModel : RecurringAction
    {
        private const int _updateInterval = 5000;

        private readonly object _readLock = new object();
        private readonly PropertyInfo[] _properties;
        private bool _isRead;

        internal StoredValuesModel(DataServiceClient client, Type contract)
        {
            Client = client;
            _properties = contract.GetProperties();
            Interval = _updateInterval;
            Action = ReadStoredValues;
        }

        internal DataServiceClient Client { get; private set; }

        public void StartRefreshing()
        {
            Start();
        }

        public void StopRefreshing()
        {
            Cancel();
        }

        /// <summary>
        /// Takes the values from the stored options.
        /// </summary>
        protected abstract void Read(XmlDataService options);

        protected void ReadStoredValues()
        {
            var changed = new List<string>();
            lock (_readLock)
            {
                object[] before = _properties.Select(property => property.GetValue(this)).ToArray();
                Read(Client.ReadOptions());
                for (int i = 0; i < _properties.Length; i++)
                {
                    if (!_isRead || !Equals(before[i], _properties[i].GetValue(this)))
                    {
                        changed.Add(_properties[i].Name);
                    }
                }
                _isRead = true;
            }
            changed.ForEach(NotifyOfPropertyChange);
        }

        /// <summary>
        /// The task of the scheduled maintenance; null when none is stored.
        /// </summary>
        protected static DataServiceMaintenanceTasksTask GetTask(DataServiceMaintenance maintenance)
        {
            return maintenance == null || maintenance.Tasks == null ? null : maintenance.Tasks.FirstOrDefault();
        }
    }
}
