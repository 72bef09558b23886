using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;
using Seagull.Framework.Utility;

namespace Seagull.Text.Symbols
{
    /// <summary>
    /// Editing help for text boxes that show control characters by their names (such as &lt;CR&gt;,
    /// see <see cref="CharacterAssistantConverter"/>): Backspace and Delete remove such a name as
    /// one character. Works on a TextBox and on editors that hold one (the key events come from
    /// the inner TextBox).
    /// </summary>
    public class ControlCharEditorBehavior : Behavior<FrameworkElement>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.PreviewKeyDown += AssociatedObject_PreviewKeyDown;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.PreviewKeyDown -= AssociatedObject_PreviewKeyDown;
            base.OnDetaching();
        }

        private void AssociatedObject_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var textBox = e.OriginalSource as TextBox;
            if (textBox == null || textBox.IsReadOnly || textBox.SelectionLength > 0 || textBox.Text == null)
            {
                return;
            }

            string text = textBox.Text;
            int caret = textBox.CaretIndex;
            if (e.Key == Key.Back && caret > 0 && text[caret - 1] == '>')
            {
                int start = text.LastIndexOf('<', caret - 1);
                if (start >= 0 && IsControlCharName(text.Substring(start, caret - start)))
                {
                    RemoveName(textBox, start, caret - start);
                    e.Handled = true;
                }
            }
            else if (e.Key == Key.Delete && caret < text.Length && text[caret] == '<')
            {
                int end = text.IndexOf('>', caret);
                if (end > caret && IsControlCharName(text.Substring(caret, end - caret + 1)))
                {
                    RemoveName(textBox, caret, end - caret + 1);
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// True when <paramref name="name"/> (with its angle brackets) stands for one control character.
        /// </summary>
        private static bool IsControlCharName(string name)
        {
            string character = CharacterAssistantConverter.UnescapseControlChars(name, false);
            return character.Length == 1 && character != name;
        }

        private static void RemoveName(TextBox textBox, int start, int length)
        {
            textBox.Text = textBox.Text.Remove(start, length);
            textBox.CaretIndex = start;
        }
    }
}
