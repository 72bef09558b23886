using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Editors;
using Seagull.Wpf.Interactivity.Behaviors;

namespace Seagull.IntegrationUI.Builder.Main.Behaviors
{
    /// <summary>
    /// This behavior enables a combobox to autocomplete printer names
    /// (The local printers are listed by default, and if the user types a server path ending with a
    /// directory separator then the dropdown is filled with the printers shared on that server)
    /// </summary>
    internal class PrinterNameAutoCompleteBehavior : BehaviorBase<ComboBoxEdit>
    {
        #region Override

        /// <summary>
        /// Throws when the associated control is not a ComboBoxEdit, so a misplaced behavior fails
        /// on attach rather than silently doing nothing.
        /// </summary>
        public override void OnConnectHandlers()
        {
            base.OnConnectHandlers();

            if (this.AssociatedComboBox == null)
            {
                throw new InvalidOperationException("This behavior only works for DevExpress.Xpf.Editors.ComboBoxEdit");
            }

            this.AssociatedComboBox.ImmediatePopup = true;
            this.AssociatedComboBox.KeyUp += this.OnKeyUp;
            this.AssociatedComboBox.PopupClosed += this.OnPopupClosed;

            // Fills the list with local printers right away so the dropdown is never empty before
            // the user types.
            this.RefreshPrinterNames(null);
        }

        public override void OnDisconnectHandlers()
        {
            this.AssociatedComboBox.PopupClosed -= this.OnPopupClosed;
            this.AssociatedComboBox.KeyUp -= this.OnKeyUp;

            base.OnDisconnectHandlers();
        }

        #endregion

        #region Getter

        private ComboBoxEdit AssociatedComboBox
        {
            get
            {
                return this.AssociatedObject;
            }
        }

        /// <summary>
        /// Creates the source lazily; RefreshPrinterNames disposes it and sets it to null, so each
        /// fetch after a cancel gets a fresh source.
        /// </summary>
        private CancellationToken CancelToken
        {
            get
            {
                if (this._tokenSource == null)
                {
                    this._tokenSource = new CancellationTokenSource();
                }

                return this._tokenSource.Token;
            }
        }

        #endregion

        #region Event handling

        private void OnPopupClosed(object sender, ClosePopupEventArgs e)
        {
            // Clears the selection the autocomplete left behind and puts the caret at the end, so
            // further typing appends instead of replacing text.
            this.AssociatedComboBox.Select(0, 0);
            this.AssociatedComboBox.CaretIndex = this.AssociatedComboBox.Text.Length;
        }

        private void OnKeyUp(object sender, KeyEventArgs e)
        {
            // Navigation keys only move through the popup and leave the text unchanged, so no
            // refresh is done for them.
            if (e.Key == Key.Up ||
                e.Key == Key.Down ||
                e.Key == Key.Left ||
                e.Key == Key.Right ||
                e.Key == Key.PageUp ||
                e.Key == Key.PageDown)
            {
                // The user only navigate in the popup so no change to proceed
                return;
            }

            // Only reloads local printers when a server listing was shown, which avoids redundant
            // reloads on every key while the box stays empty.
            if (string.IsNullOrEmpty(this.AssociatedComboBox.Text) && !string.IsNullOrWhiteSpace(this._currentDirectory))
            {
                // The text was cleared so we fill the combobox with the local printers again
                this.RefreshPrinterNames(null);
                return;
            }

            // Get the string in the textbox which is before the selection start (i.e. the string that the user has entered)
            string currentString = this.AssociatedComboBox.Text.Substring(0, this.AssociatedComboBox.SelectionStart);

            // If the string ends with a directory separator then we fill the combobox
            // with the printers shared at that location...
            if (currentString.EndsWith(Path.DirectorySeparatorChar.ToString()) && currentString != _currentDirectory)
            {
                // The same server path is fetched only once; typing more characters after the
                // separator filters the already loaded list.
                this.RefreshPrinterNames(currentString);
                this._currentDirectory = currentString;
            }
        }

        #endregion

        #region Private method

        private void RefreshPrinterNames(string directoryPath)
        {
            // enumerating the shared printers of a server requires a network call
            // that can take time.
            // This call is made asynchronously.

            if (!string.IsNullOrWhiteSpace(directoryPath))
            {
                // Paths that are not a server root are ignored, so a separator typed deeper in a
                // path triggers no network call.
                if (!Utilities.Printer.IsUNCRoot(directoryPath, true)) { return;}

                if (this._tokenSource != null && this._findFilesTask != null )
                {
                    // there's a refresh still going on, we will cancel it
                    this._tokenSource.Cancel();
                    // Waits at most 10 ms so the UI thread never blocks on a slow network call;
                    // the old task may still finish later and overwrite the list.
                    this._findFilesTask.Wait(10);
                    // could have been already executed... no exception expected.
                    this._tokenSource.Dispose();
                    this._tokenSource = null;
                }

                // Fetch data for the combobox
                this._findFilesTask = Task.Factory.StartNew(() =>
                {
                    try
                    {
                        // Results are sorted so the dropdown shows printers alphabetically; any
                        // enumeration failure is swallowed below and the previous list stays.
                        var printerNames = Seagull.Framework.Utility.NetworkShareUtility.EnumerateShareNames(directoryPath, Seagull.Framework.Utility.NetworkShareUtility.ShareType.Printer, true).OrderBy(str => str).ToList();

                        // We use the Invoke method of the dispatcher to ensure that the combobox will be filled (ItemSource property) in the correct
                        // dispatcher thread (UI thread)
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            // Must run on the UI thread because ItemsSource belongs to the
                            // combobox.
                            this.AssociatedComboBox.ItemsSource = printerNames;
                            this.AssociatedComboBox.ShowPopup();
                        }));
                    }
                    catch {}
                });
            } else {
                this.AssociatedComboBox.ItemsSource = Utilities.Printer.GetPrinters();
                // Empty rather than null so the cleared-text check in OnKeyUp sees that no server
                // listing is shown.
                this._currentDirectory = string.Empty;
            }
        }

        #endregion

        #region Private fields

        private CancellationTokenSource _tokenSource = null;
        private Task _findFilesTask = null;
        private string _currentDirectory = string.Empty;

        #endregion
    }
}
