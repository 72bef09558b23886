using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Caliburn.Micro;
using Seagull.IntegrationUI.Management.Models.Interfaces;
using Seagull.IntegrationUI.Messaging.ViewModels;
using Seagull.Repository;
using FileDefinition = BarTender.Services.Integrations.IntegrationFile;

namespace Seagull.IntegrationUI.Management.Models
{
    /// <summary>
    /// The integration files of an integration service instance, with one active item.
    /// </summary>
    public class IntegrationFileCollection : BindableCollection<IntegrationFile>, IModelCollection
    {
        private IntegrationFile _activeItem;

        /// <summary>
        /// The chosen file, else the first; null when the collection is empty.
        /// </summary>
        public IntegrationFile ActiveItem
        {
            get
            {
                if (Count == 0)
                {
                    return null;
                }
                return _activeItem ?? this[0];
            }
            set
            {
                _activeItem = Contains(value) ? value : null;
                NotifyOfPropertyChange("ActiveItem");
            }
        }

        /// <summary>
        /// The service the files are deployed on; null while not connected.
        /// </summary>
        public IntegrationServiceClient ServiceClient { get; set; }

        public bool CanLoad
        {
            get { return ServiceClient != null; }
        }

        public bool CanRemove
        {
            get { return ServiceClient != null && Count > 0; }
        }

        public bool CanReload
        {
            get { return ServiceClient != null; }
        }

        /// <summary>
        /// The integrations of all files, for limiting the message history to one of them.
        /// </summary>
        public List<HistoryFilterItem> HistoryFilterList
        {
            get
            {
                return this.SelectMany(file => file.IntegrationCollection)
                           .Select(integration => new HistoryFilterItem { Name = integration.Name, IntegrationGUID = integration.IntegrationGUID })
                           .ToList();
            }
        }

        /// <summary>
        /// Deploys the integration file of the path to the service and reads the files again.
        /// </summary>
        /// <returns>The deployed file; null, with the reasons in errorMessages, when it failed.</returns>
        public IntegrationFile Load(string path, out List<string> errorMessages)
        {
            errorMessages = new List<string>();
            try
            {
                var content = RepositoryFile.FromPath(path).ReadAllText(Encoding.Default);
                var integrationFileGUID = FileDefinition.FromXML(content).GUID;
                ServiceClient.DeployIntegrationFile(path, content);
                Reload();
                return this.FirstOrDefault(file => file.GUID == integrationFileGUID);
            }
            catch (Exception ex)
            {
                errorMessages.Add(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Removes the file from the service and from the collection.
        /// </summary>
        public void Remove(Guid integrationFileGUID)
        {
            ServiceClient.RemoveIntegrationFile(integrationFileGUID);
            var file = this.FirstOrDefault(item => item.GUID == integrationFileGUID);
            if (file != null)
            {
                Remove(file);
            }
        }

        /// <summary>
        /// Reads the files of the service again.
        /// </summary>
        public void Reload()
        {
            Clear();
            if (ServiceClient != null)
            {
                ServiceClient.LoadIntegrationFileCollection(this);
            }
        }
    }
}
