/*
 * Code-behind for a view with three list boxes, Help, Support and Activate, where clicking an item
 * publishes a HelpListItemClickedMessage carrying that item's Name through the Caliburn.Micro
 * event aggregator taken from IoC. Each click also clears the selection of the other two lists, so
 * afterwards only the clicked list can still show a selected item.
 */
using System.Windows.Controls;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Caliburn.Micro;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Messages;
using System.Windows.Input;
using System.Windows;

namespace Seagull.IntegrationUI.Builder.Main.Views
{
    /// <summary>
    /// Interaction logic for HelpView.xaml
    /// </summary>
    public partial class HelpView : UserControl
    {
        public HelpView()
        {
            InitializeComponent();
            // PreviewMouseDown tunnels to the list box before its items handle the press, and the
            // handlers never set e.Handled, so normal item selection still follows.
            HelpListBox.PreviewMouseDown += new MouseButtonEventHandler(HelpListBox_PreviewMouseDown);
            SupportListBox.PreviewMouseDown += new MouseButtonEventHandler(SupportListBox_PreviewMouseDown);
            ActivateListBox.PreviewMouseDown += new MouseButtonEventHandler(ActivateListBox_PreviewMouseDown);
        }

        void ActivateListBox_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // ContainerFromElement walks up from the clicked element to the ListBoxItem holding
            // it; a click on empty space or outside any item yields null and is ignored.
            var listBoxItem = ItemsControl.ContainerFromElement(ActivateListBox, e.OriginalSource as DependencyObject) as ListBoxItem;
            if (listBoxItem != null)
            {
                IEventAggregator eventAggregator = IoC.Get<IEventAggregator>();
                eventAggregator.Publish(new HelpListItemClickedMessage(listBoxItem.Name));

                // A chained assignment sets both other lists to -1, which clears their selection.
                HelpListBox.SelectedIndex = SupportListBox.SelectedIndex = -1;
            }
        }

        void SupportListBox_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var listBoxItem = ItemsControl.ContainerFromElement(SupportListBox, e.OriginalSource as DependencyObject) as ListBoxItem;
            if (listBoxItem != null)
            {
                IEventAggregator eventAggregator = IoC.Get<IEventAggregator>();
                eventAggregator.Publish( new HelpListItemClickedMessage(listBoxItem.Name));
                ActivateListBox.SelectedIndex = HelpListBox.SelectedIndex = -1;
            }
        }                
       
        void HelpListBox_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var listBoxItem = ItemsControl.ContainerFromElement(HelpListBox, e.OriginalSource as DependencyObject) as ListBoxItem;
            if (listBoxItem != null)
            {
                IEventAggregator eventAggregator = IoC.Get<IEventAggregator>();
                eventAggregator.Publish(new HelpListItemClickedMessage(listBoxItem.Name));

                ActivateListBox.SelectedIndex = SupportListBox.SelectedIndex = -1;
            }
        }       
    }
}
