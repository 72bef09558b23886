using System.Linq;
using Caliburn.Micro;
using Seagull.IntegrationUI.Management.Models.Interfaces;

namespace Seagull.IntegrationUI.Management.Models
{
    /// <summary>
    /// The integrations of an integration file, with one active item.
    /// </summary>
    public class IntegrationCollection : BindableCollection<Integration>, IModelCollection
    {
        private Integration _activeItem;

        /// <summary>
        /// The chosen integration, else the first; null when the collection is empty.
        /// </summary>
        public Integration ActiveItem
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
        /// True when any integration can be started.
        /// </summary>
        public bool CanStart
        {
            get { return this.Any(integration => integration.CanStart); }
        }

        /// <summary>
        /// True when any integration is running.
        /// </summary>
        public bool CanStop
        {
            get { return this.Any(integration => integration.CanStop); }
        }
    }
}
