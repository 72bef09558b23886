/*
 * Wraps a caller-supplied list of SortOrderItem in lazily built objects that a grid can bind to:
 * an observable collection over the list, and a field-properties lookup built from that
 * collection. Both are created on first read. The lookup captures whichever collection exists at
 * that moment, so replacing the collection later through the setter does not rebuild the lookup.
 */
using System.Collections.Generic;
using Caliburn.Micro;
using DevExpress.Data;
using DevExpress.Data.Async.Helpers;
using DevExpress.Xpf.Grid;
using BarTender.Services.Integrations.Integrations;
using BarTender.Services.Integrations.IntegrationTypes;
using BarTender.Services.Integrations.Scanners;
using BarTender.Services.Integrations.Triggers;
using Seagull.IntegrationUI.Builder.Main.Messages;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using Seagull.IntegrationUI.Builder.Main.Views.Actions;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
	/// <summary>
	/// The view model for sortOrder property
	/// </summary>
	public class DetectedFileSortOrderViewModel : PropertyChangedBase
	{
		private List<SortOrderItem> _detectedFileSortOrder;

		private SortOrderFieldPropertiesList _sortOrderFieldPropertiesLookup;

		private SortOrderItemObservableCollection _observableDetectedFileSortOrders;

		public DetectedFileSortOrderViewModel(List<SortOrderItem> detectedFileSortOrder)
		{
			_detectedFileSortOrder = detectedFileSortOrder;
		}

		/// <summary>
		/// Gets a SortOrderFieldPropertiesLookup for viewing sortOrder fields that are available for
		/// used by a sort order.
		/// </summary>
		public SortOrderFieldPropertiesList SortOrderFieldPropertiesLookup
		{
			get
			{
				if (_sortOrderFieldPropertiesLookup == null)
				{
					// Reading ObservableDetectedFileSortOrders here creates the collection first
					// if nothing has read it yet.
					_sortOrderFieldPropertiesLookup = new SortOrderFieldPropertiesList(ObservableDetectedFileSortOrders);
				}
				return _sortOrderFieldPropertiesLookup;
			}
		}

		/// <summary>
		/// Gets an observable collection of sort orders
		/// </summary>
		public SortOrderItemObservableCollection ObservableDetectedFileSortOrders
		{
			get
			{
				if (_observableDetectedFileSortOrders == null)
				{
					_observableDetectedFileSortOrders =
						new SortOrderItemObservableCollection(_detectedFileSortOrder);
				}
				return _observableDetectedFileSortOrders;
			}
			set
			{
				// This is a reference comparison, so the notification fires only when a different
				// collection object is assigned.
				if (_observableDetectedFileSortOrders != value)
				{
					_observableDetectedFileSortOrders = value;
					NotifyOfPropertyChange(() => ObservableDetectedFileSortOrders);
				}
			}
		}
	}
}
