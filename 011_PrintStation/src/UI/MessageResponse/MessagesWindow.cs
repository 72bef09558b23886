using System.Windows;
using System.Windows.Controls;
using PrintStation.Support;
using Seagull.BarTender.Print;

namespace PrintStation.UI.MessageResponse
{
    /// <summary>
    /// Lists the messages of a print job under a heading naming the document.
    /// </summary>
    public class MessagesWindow : Window
    {
        public MessagesWindow(string heading, Messages messages, AppData appData)
        {
            HasMessages = messages != null && messages.Count > 0;
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;

            StackPanel panel = new StackPanel { Margin = new Thickness(12), MaxWidth = 500 };
            panel.Children.Add(new TextBlock { Text = heading, FontWeight = FontWeights.Bold, TextWrapping = TextWrapping.Wrap });
            ListBox list = new ListBox { Margin = new Thickness(0, 8, 0, 8), MaxHeight = 300 };
            foreach (Message message in messages ?? new Messages())
            {
                list.Items.Add(new TextBlock { Text = message.Text, TextWrapping = TextWrapping.Wrap });
            }
            panel.Children.Add(list);
            panel.Children.Add(new Button { Content = "OK", MinWidth = 75, IsDefault = true, IsCancel = true, HorizontalAlignment = HorizontalAlignment.Right });
            Content = panel;
        }

        /// <summary>
        /// False when there is nothing to show, so the window need not open.
        /// </summary>
        public bool HasMessages { get; private set; }
    }
}
