/*
 * Holds the four file sort fields and marks whether each can still be chosen. It watches a
 * collection of already chosen sort items, subscribing to additions, removals and each item's
 * property changes. After every change it recomputes EnableItem, so a field is enabled only while
 * no chosen item uses it.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using BarTender.Services.Integrations.Integrations;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Seagull.IntegrationUI.Builder.Main.Properties;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
    public class SortOrderFieldPropertiesList : List<SortOrderFieldProperties>
    {
        private ObservableCollection<ObservableSortOrderItem> _observableDetectedFileSortOrders;

        public SortOrderFieldPropertiesList(ObservableCollection<ObservableSortOrderItem> observableDetectedFileSortOrders)
        {
            Add(new SortOrderFieldProperties(SortOrderField.CreationTime, Resources.DetectedFileSortOrder_SortOrderField_CreationTime, true));
            Add(new SortOrderFieldProperties(SortOrderField.LastModifiedTime, Resources.DetectedFileSortOrder_SortOrderField_LastModifiedTime, true));
            Add(new SortOrderFieldProperties(SortOrderField.Name, Resources.DetectedFileSortOrder_SortOrderField_Name, true));
            Add(new SortOrderFieldProperties(SortOrderField.Size, Resources.DetectedFileSortOrder_SortOrderField_Size, true));

            _observableDetectedFileSortOrders = observableDetectedFileSortOrders;
            // Subscribes to the collection and to the items already in it, then computes once so
            // the flags are correct before any change arrives.
            _observableDetectedFileSortOrders.CollectionChanged += DetectedFileSortOrdersCollectionChanged;
            foreach(ObservableSortOrderItem item in _observableDetectedFileSortOrders)
            {
                item.PropertyChanged += SortOrdersPropertyChanged;
            }
            UpdateSortOrderFieldProperties();

        }

        private void DetectedFileSortOrdersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Removed items are unsubscribed and added ones subscribed, so only current items
            // trigger recalculation.
            if (e.OldItems != null)
            {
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

        private void SortOrdersPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateSortOrderFieldProperties();
        }

        private void UpdateSortOrderFieldProperties()
        {
            foreach(SortOrderFieldProperties item in this)
            {
                // For example, if the chosen items use Name and Size, then CreationTime and
                // LastModifiedTime are enabled while Name and Size are disabled.
                item.EnableItem = _observableDetectedFileSortOrders.FirstOrDefault(data => data.Field == item.Field) == null;
            }
        }
    }
}
