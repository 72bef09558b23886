/*
 * A test-results window whose grid keeps its columns fitted to their content. When the grid's
 * items source is replaced, the window stops listening to the old collection and listens to the
 * new one. Each collection change then queues a best-fit of the table view's columns on the
 * dispatcher.
 */
namespace Seagull.IntegrationUI.Builder.Main.Views.Integrations.EmailTriggerIntegration
{
    using System.Collections.Specialized;
    using System.Windows;
    using DevExpress.Xpf.Core;

    /// <summary>
    ///     Interaction logic for InternetMailSetupTestView.xaml
    /// </summary>
    public partial class InternetMailSetupTestView : DXWindow
    {
        public InternetMailSetupTestView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Detaching from the old source stops a replaced collection from triggering refits. A
        /// source that does not implement INotifyCollectionChanged is not watched.
        /// </summary>
        private void grid_ItemsSourceChanged(object sender, DevExpress.Xpf.Grid.ItemsSourceChangedEventArgs e)
        {
            if (e.OldItemsSource != null)
            {
                var oldItemsSource = e.OldItemsSource as INotifyCollectionChanged;
                if (oldItemsSource != null)
                {
                    oldItemsSource.CollectionChanged -= this.grid_ItemsSourceCollectionChanged;
                }
            }

            if (e.NewItemsSource != null)
            {
                var newItemsSource = e.NewItemsSource as INotifyCollectionChanged;
                if (newItemsSource != null)
                {
                    newItemsSource.CollectionChanged += this.grid_ItemsSourceCollectionChanged;
                }
            }
        }

        private void grid_ItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Queuing at Render priority lets the grid take in the changed rows before the columns
            // are measured. The cast throws if the grid's view is not a TableView.
            this.grid.Dispatcher.BeginInvoke(new System.Action(() => ((DevExpress.Xpf.Grid.TableView)this.grid.View).BestFitColumns()), System.Windows.Threading.DispatcherPriority.Render);
        }
    }
}
