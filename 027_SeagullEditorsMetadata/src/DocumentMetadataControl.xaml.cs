/*
 * Hosts the document metadata editor and changes how the keyboard moves through it. Up and Down
 * move focus to the element above or below the focused one, and Return moves it to the next tab
 * stop. These keys are marked handled in the preview phase, so the focused control does not
 * receive them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Seagull.Editors.Metadata
{
    /// <summary>
    /// Interaction logic for DocumentMetadataControl.xaml 
    /// </summary>
    public partial class DocumentMetadataControl : UserControl 
    {
        private DocumentMetadata _metadata;

        //=====================================================================		
        public DocumentMetadataControl()
        {
            InitializeComponent();

            // The control starts with an empty DocumentMetadata as its DataContext. The Metadata
            // setter rebinds only the grid, and Metadata reads null until it is first set.
            this.DataContext = new DocumentMetadata();
        }

        //=====================================================================		
        public DocumentMetadata Metadata
        {
            get
            {
                return _metadata;
            }
            set
            {
                _metadata = value;
                DocumentMetadataGridControl.DataContext = _metadata;
            }
        }

        //=====================================================================	
        private void UserControl_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Up)
            {
                MoveFocus(FocusNavigationDirection.Up);
                e.Handled = true;
            }
            else if (e.Key == Key.Down)
            {
                MoveFocus(FocusNavigationDirection.Down);
                e.Handled = true;
            }
            if (e.Key == Key.Return)
            {
                MoveFocus(FocusNavigationDirection.Next);
                e.Handled = true;
            }
        }

        //=====================================================================	
        private void MoveFocus(FocusNavigationDirection direction)
        {
            TraversalRequest request = new TraversalRequest(direction);

            // When nothing has keyboard focus, or the focused element is not a UIElement, focus
            // stays where it is even though the key was already marked handled.
            UIElement keyboardFocus = Keyboard.FocusedElement as UIElement;
            if (keyboardFocus != null)
            {
                keyboardFocus.MoveFocus(request);
            }
        }
    }
}
