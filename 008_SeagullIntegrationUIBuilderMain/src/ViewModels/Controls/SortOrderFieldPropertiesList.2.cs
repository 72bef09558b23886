/*
 * Keeps the EnableItem flag of each of the four sort-field entries in step with a live collection
 * of selected sort items. The constructor subscribes to the collection's changes and to every
 * current item's PropertyChanged. The collection handler then moves that subscription as items are
 * added or removed, and each event recomputes every flag from scratch.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using BarTender.Services.Integrations.Integrations;
using Seagull.IntegrationUI.Builder.Main.Properties;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
    /// <summary>
    /// SortOrderFieldPropertiesList is a List of all available SortOrderFields. An item is enabled only while
    /// no item of the observable collection of selected sort order items uses its field.
    /// </summary>
    public class SortOrderFieldPropertiesList : System.Collections.Generic.List<SortOrderFieldProperties>
    {
        /// <summary>
        /// The collection must be non-null. It keeps this list referenced through the handlers
        /// attached here.
        /// </summary>
        public SortOrderFieldPropertiesList(ObservableCollection<ObservableSortOrderItem> observableDetectedFileSortOrders)
        {
            // Entries are added in a fixed order (creation time, last modified time, name, size),
            // each starting enabled before the first recompute below.
            Add(new SortOrderFieldProperties(SortOrderField.CreationTime, Seagull.IntegrationUI.Builder.Main.Properties.Resources.DetectedFileSortOrder_SortOrderField_CreationTime, true));
            Add(new SortOrderFieldProperties(SortOrderField.LastModifiedTime, Seagull.IntegrationUI.Builder.Main.Properties.Resources.DetectedFileSortOrder_SortOrderField_LastModifiedTime, true));
            Add(new SortOrderFieldProperties(SortOrderField.Name, Seagull.IntegrationUI.Builder.Main.Properties.Resources.DetectedFileSortOrder_SortOrderField_Name, true));
            Add(new SortOrderFieldProperties(SortOrderField.Size, Seagull.IntegrationUI.Builder.Main.Properties.Resources.DetectedFileSortOrder_SortOrderField_Size, true));

            _observableDetectedFileSortOrders = observableDetectedFileSortOrders;
            _observableDetectedFileSortOrders.CollectionChanged += DetectedFileSortOrdersCollectionChanged;
            foreach (var sortOrderItem in _observableDetectedFileSortOrders)
            {
                sortOrderItem.PropertyChanged += SortOrdersPropertyChanged;
            }
            UpdateSortOrderFieldProperties();
        }

        void DetectedFileSortOrdersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                // Items are cast to INotifyPropertyChanged, so every item placed in the collection
                // must implement it.
                foreach (INotifyPropertyChanged item in e.OldItems)
                {
                    item.PropertyChanged -= SortOrdersPropertyChanged;
                }
            }
            if (e.NewItems != null)
            {
                foreach (INotifyPropertyChanged item in e.NewItems)
                {
                    item.PropertyChanged += SortOrdersPropertyChanged;
                }
            }
            UpdateSortOrderFieldProperties();
        }

        void SortOrdersPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change, not just Field, triggers a full recompute, which is cheap with
            // four entries.
            UpdateSortOrderFieldProperties(); 
        }

        private void UpdateSortOrderFieldProperties()
        {
            foreach (var item in this)
            {
                // An entry is enabled only if no selected item uses its field. For example, with
                // Name and Size selected, only CreationTime and LastModifiedTime stay enabled.
                item.EnableItem = _observableDetectedFileSortOrders.FirstOrDefault(element => element.Field== item.Field) == null;
            }
        }

        private ObservableCollection<ObservableSortOrderItem> _observableDetectedFileSortOrders;
    }
}
