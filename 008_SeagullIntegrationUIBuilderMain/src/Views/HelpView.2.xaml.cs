/*
 * Treats three list boxes as one group of help links: a press on any item publishes a
 * HelpListItemClickedMessage carrying that item's name through the event aggregator, then clears
 * the selection in the other two boxes so only one group shows a selection.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Seagull.Data;
using Seagull.IntegrationUI.Builder.Main.ViewModels;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Messages;
using Caliburn.Micro;


namespace Seagull.IntegrationUI.Builder.Main.Views
{
    public partial class HelpView : UserControl
    {
        public HelpView()
        {
            InitializeComponent();
                
            // PreviewMouseDown fires on every press, before the list box handles selection, so
            // clicking an already selected item still publishes.
            HelpListBox.PreviewMouseDown += HelpListBox_PreviewMouseDown;
            SupportListBox.PreviewMouseDown += SupportListBox_PreviewMouseDown;
            ActivateListBox.PreviewMouseDown += ActivateListBox_PreviewMouseDown;
        }

        private void ActivateListBox_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Returns null when the press is not on an item, such as empty space, and then nothing
            // is published.
            ListBoxItem item = ItemsControl.ContainerFromElement((ListBox)ActivateListBox, e.OriginalSource as DependencyObject) as ListBoxItem;
            
            if (item != null)
            {
                var aggregatorEvents = IoC.Get<IEventAggregator>();
                // Uses the container's Name, so each item needs a name for subscribers to tell
                // items apart.
                aggregatorEvents.Publish(new HelpListItemClickedMessage(item.Name));
                                  
                HelpListBox.SelectedIndex = -1;
                SupportListBox.SelectedIndex = -1;
            }

           
        }

        private void SupportListBox_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Same handling as the activation list, clearing the other two boxes.
            ListBoxItem item = ItemsControl.ContainerFromElement((ListBox)SupportListBox, e.OriginalSource as DependencyObject) as ListBoxItem;

            if (item != null)
            {
                var aggregatorEvents = IoC.Get<IEventAggregator>();
                aggregatorEvents.Publish(new HelpListItemClickedMessage(item.Name));

                ActivateListBox.SelectedIndex = -1;
                HelpListBox.SelectedIndex = -1;
            }
        }

        private void HelpListBox_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Same handling as the other two lists.
            ListBoxItem item = ItemsControl.ContainerFromElement((ListBox)HelpListBox, e.OriginalSource as DependencyObject) as ListBoxItem;
            
            if (item != null)
            {
                var aggregatorEvents = IoC.Get<IEventAggregator>();
                aggregatorEvents.Publish(new HelpListItemClickedMessage(item.Name));
                   
                ActivateListBox.SelectedIndex = -1;
                SupportListBox.SelectedIndex = -1;
            }

            
        }
    }//end class

}
