/*
 * Code-behind of the print setup wizard page, holding the document name, printer choice and copy
 * counts as plain properties over its controls. The host fills these from its Initialize handler,
 * which PageEntered raises on every entry, and reads them back after the user picks Print. The
 * Hide and Disabled flags let the host switch parts of the page off. PrintSetup_Changed records
 * edits in PrintSetupDataChanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using PrintStation.Support;

namespace PrintStation.UI.PrintWizard
{
    /// <summary>
    /// The print setup page: printer and copy counts. Initialize is raised each time the page is
    /// entered so the host can fill it. PrintSetupDataChanged turns true when the printer or a count
    /// changes after that.
    /// </summary>
    public partial class PrintLabelFormatPage : PrintWizardPageItem
    {
        /// <summary>
        /// Full path as last set; the text box shows only its file name part.
        /// </summary>
        private string _documentFileName;

        public PrintLabelFormatPage()
        {
            InitializeComponent();
        }

        public event EventHandler Initialize;

        #region Properties

        public object PreviewImageDataContext
        {
            set { _labelFormatPreviewPanel.DataContext = value; }
        }

        public string DocumentFileName
        {
            get { return _documentFileName; }
            set
            {
                _documentFileName = value;
                // Only the name part is shown, so C:\Labels\Box.lbl appears as Box.lbl, while the
                // getter still returns the full path.
                _documentText.Text = System.IO.Path.GetFileName(value);
            }
        }

        /// <summary>
        /// The chosen printer; setting a printer not installed adds it to the choice.
        /// </summary>
        public string PrinterName
        {
            get { return _printerComboBox.SelectedItem as string; }
            set
            {
                // Each set rebuilds the list from the freshly refreshed installed printers, so
                // printers added or removed since the last set appear or vanish.
                _printerComboBox.Items.Clear();
                PrinterNameList printers = PrinterNameList.Instance;
                printers.Refresh();
                foreach (string printer in printers)
                {
                    _printerComboBox.Items.Add(printer);
                }
                // A name that is not installed is appended so that it can still be selected; a
                // null or empty name adds nothing.
                if (!string.IsNullOrEmpty(value) && !_printerComboBox.Items.Contains(value))
                {
                    _printerComboBox.Items.Add(value);
                }
                _printerComboBox.SelectedItem = value;
            }
        }

        /// <summary>
        /// The count typed; 0 when it is not a number, which keeps the document's own.
        /// </summary>
        public int IdenticalCopies
        {
            // Text such as 5 gives 5; empty or non-numeric text such as abc gives 0.
            get { return ParseCount(_identicalCopiesTextBox.Text); }
            set { _identicalCopiesTextBox.Text = value.ToString(); }
        }

        public int SerializedCopies
        {
            get { return ParseCount(_serializedCopiesTextBox.Text); }
            set { _serializedCopiesTextBox.Text = value.ToString(); }
        }

        public bool HideIdenticalCopies
        {
            // Reads as hidden for Hidden as well as Collapsed, although the setter only ever uses
            // Collapsed.
            get { return _identicalCopiesPanel.Visibility != Visibility.Visible; }
            set { _identicalCopiesPanel.Visibility = value ? Visibility.Collapsed : Visibility.Visible; }
        }

        public bool HideSerializedCopies
        {
            get { return _serializedCopiesPanel.Visibility != Visibility.Visible; }
            set { _serializedCopiesPanel.Visibility = value ? Visibility.Collapsed : Visibility.Visible; }
        }

        public bool HideDocumentPrintPreview
        {
            get { return _buttonPreview.Visibility != Visibility.Visible; }
            set { _buttonPreview.Visibility = value ? Visibility.Collapsed : Visibility.Visible; }
        }

        public bool IsPrinterSelectionEnabled
        {
            get { return _printerComboBox.IsEnabled; }
            set { _printerComboBox.IsEnabled = value; }
        }

        public bool IsPrintQuantityDisabled
        {
            // Reads the identical-copies box alone, because the setter always switches both boxes
            // together.
            get { return !_identicalCopiesTextBox.IsEnabled; }
            set
            {
                _identicalCopiesTextBox.IsEnabled = !value;
                _serializedCopiesTextBox.IsEnabled = !value;
            }
        }

        public bool PrintSetupDataChanged { get; set; }

        #endregion

        public override void PageEntered()
        {
            if (Initialize != null)
            {
                Initialize(this, EventArgs.Empty);
            }
        }

        private static int ParseCount(string text)
        {
            int count;
            return int.TryParse(text, out count) ? count : 0;
        }

        private void PrintSetup_Changed(object sender, EventArgs e)
        {
            // Only ever set to true on this page; nothing here sets it back to false.
            PrintSetupDataChanged = true;
        }

        private void ButtonPrint_Click(object sender, RoutedEventArgs e)
        {
            // Print only advances the wizard; nothing on this page is read or checked first.
            NextPage();
        }

        private void ButtonPreview_Click(object sender, RoutedEventArgs e)
        {
            Wizard.Preview();
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            Wizard.Close();
        }
    }
}
