/*
 * Extends TextBox with a bubbling routed Search event raised after every text change, and a
 * read-only HasText that is true for any non-empty text.
 */
using System.Windows;
using System.Windows.Controls;

namespace Seagull.Wpf.Controls
{
    /// <summary>
    /// A text box for search text; Search is raised each time the text changes.
    /// </summary>
    public class SearchTextBox : TextBox
    {
        public static readonly RoutedEvent SearchEvent = EventManager.RegisterRoutedEvent(
            "Search", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(SearchTextBox));

        public event RoutedEventHandler Search
        {
            add { AddHandler(SearchEvent, value); }
            remove { RemoveHandler(SearchEvent, value); }
        }

        public bool HasText
        {
            get { return !string.IsNullOrEmpty(Text); }
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            // Raised after the base handler, so TextChanged listeners run first. Nothing debounces
            // it, so each keystroke raises one Search.
            RaiseEvent(new RoutedEventArgs(SearchEvent, this));
        }
    }
}
