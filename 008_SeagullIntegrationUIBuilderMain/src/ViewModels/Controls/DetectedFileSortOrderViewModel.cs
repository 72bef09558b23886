/*
 * Wraps a list of detected-file sort order items for binding. On first access it creates an
 * observable collection over the list, and a field-properties lookup over that collection. Asking
 * for the lookup first also builds the collection, so both refer to the same collection until it
 * is replaced through the setter.
 */
using Caliburn.Micro;
using BarTender.Services.Integrations.Integrations;
using System.Collections.Generic;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
    public class DetectedFileSortOrderViewModel : PropertyChangedBase
    {
        private List<SortOrderItem> _detectedFileSortOrder;
        private SortOrderFieldPropertiesList _sortOrderFieldPropertiesLookup;
        private SortOrderItemObservableCollection _observableDetectedFileSortOrders;

        public DetectedFileSortOrderViewModel(List<SortOrderItem> detectedFileSortOrder)
        {
            // Stored as given; the observable wrapper is created from it lazily.
            _detectedFileSortOrder = detectedFileSortOrder;
        }

        public SortOrderFieldPropertiesList SortOrderFieldPropertiesLookup
        {
            get
            {
                if (_sortOrderFieldPropertiesLookup == null)
                {
                    _sortOrderFieldPropertiesLookup = new SortOrderFieldPropertiesList(ObservableDetectedFileSortOrders);
                }
                return _sortOrderFieldPropertiesLookup;
            }
        }

        public SortOrderItemObservableCollection ObservableDetectedFileSortOrders
        {
            get
            {
                if (_observableDetectedFileSortOrders == null)
                {
                    _observableDetectedFileSortOrders = new SortOrderItemObservableCollection(_detectedFileSortOrder);
                }
                return _observableDetectedFileSortOrders;
            }
            set
            {
                // Notifies only when a different collection reference is assigned; a lookup built
                // earlier keeps the collection it was created with.
                if (_observableDetectedFileSortOrders != value)
                {
                    _observableDetectedFileSortOrders = value;
                    NotifyOfPropertyChange(() => ObservableDetectedFileSortOrders);
                }
            }
        }
    }
}
