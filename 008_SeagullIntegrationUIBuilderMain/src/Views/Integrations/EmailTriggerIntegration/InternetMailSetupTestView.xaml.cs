namespace Seagull.IntegrationUI.Builder.Main.Views.Integrations.EmailTriggerIntegration {
    using System;
    using DevExpress.Xpf.Core;
    using DevExpress.Xpf.Grid;
    using System.Collections.Specialized;
    using System.Windows.Threading;
    
    
    /// <summary>
    /// Interaction logic for InternetMailSetupTestView.xaml
    /// </summary>
    public partial class InternetMailSetupTestView : DXWindow {
        
        
        public InternetMailSetupTestView() {
            this.InitializeComponent();
        }

        /// <summary>
        /// The source for theis DevEpxress grid SHOULD be an ObvservableCollection, however if we ever
        /// pass an array or something like that, that doesn't support an OnCollectionChanged event, if
        /// a user clicks refresh, we won't auto resize our view.
        /// </summary>
        private void grid_ItemsSourceChanged(object sender, ItemsSourceChangedEventArgs e) {
            if (e.OldItemsSource != null) {
                INotifyCollectionChanged oldItemsSource = e.OldItemsSource as INotifyCollectionChanged;
                if (oldItemsSource != null) {
                    // Detach from the replaced list so its later changes stop refitting this grid
                    // and it holds no handler pointing at this window.
                    oldItemsSource.CollectionChanged -= new NotifyCollectionChangedEventHandler(grid_ItemsSourceCollectionChanged);
                }
            }
            // Assigning a source does not refit by itself. Only later changes to the list do, and
            // sources without INotifyCollectionChanged, such as arrays, never do.
            if (e.NewItemsSource != null) {
                INotifyCollectionChanged newItemsSource = e.NewItemsSource as INotifyCollectionChanged;
                if (newItemsSource != null) {
                    newItemsSource.CollectionChanged += new NotifyCollectionChangedEventHandler(grid_ItemsSourceCollectionChanged);
                }
            }
        }

        /// <summary>
        /// The source for theis DevEpxress grid SHOULD be an ObvservableCollection, however if we ever
        /// pass an array or something like that, that doesn't support an OnCollectionChanged event, if
        /// a user clicks refresh, we won't auto resize our view.
        /// </summary>
        private void grid_ItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            // Queued at Render priority, not called directly, so the refit runs after this change
            // notification has finished. The cast assumes the view stays the TableView set in the
            // XAML.
            grid.Dispatcher.BeginInvoke(new Action(() => {
                ((TableView)grid.View).BestFitColumns();
            }), DispatcherPriority.Render);
        }
    }
}
