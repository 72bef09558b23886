/*
 * Fills a DevExpress ComboBoxEdit with printer names and narrows the list as the user types a
 * network path. When the behavior connects, the list holds the local printers from
 * Printer.GetPrinters. OnKeyUp watches the typed prefix, and when it ends in a directory separator
 * it calls RefreshPrinterNames with that prefix. That method enumerates the print-queue shares on
 * a background task and hands the sorted names back to the UI thread through the Dispatcher.
 * _currentDirectory records the last prefix that was looked up, so repeated key presses do not
 * repeat the lookup, and clearing the text restores the local list.
 */
using System.IO;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Flyout;
using Seagull.Framework.Utility;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.Wpf.Interactivity.Behaviors;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using System;

namespace Seagull.IntegrationUI.Builder.Main.Behaviors
{
    /// <summary>
    /// ComboBoxの自動完了挙動を提供します。
    /// </summary>
    internal class PrinterNameAutoCompleteBehavior : BehaviorBase<ComboBoxEdit>
    {
        /// <summary>
        /// The last separator-terminated prefix passed to RefreshPrinterNames; empty means the
        /// local printer list is shown. It is set even when the prefix is rejected as not a UNC
        /// root.
        /// </summary>
        private string _currentDirectory = string.Empty;
        /// <summary>
        /// Source of cancellation for the share lookup; it is created lazily by CancelToken and
        /// cleared when a new lookup replaces it.
        /// </summary>
        private CancellationTokenSource _tokenSource = null;
        /// <summary>
        /// The most recent background share lookup, which is kept so that a new lookup can cancel
        /// and briefly wait for it.
        /// </summary>
        Task _findFilesTask;

        /// <summary>
        /// The combo opens its popup as soon as the user types, and it starts with the local
        /// printers, so the list is usable before any path is entered.
        /// </summary>
        public override void OnConnectHandlers()
        {
            base.OnConnectHandlers();
            if (null == AssociatedComboBox)
            {
                // AssociatedComboBox returns AssociatedObject, so a null here means the behavior
                // is not attached to a ComboBoxEdit.
                throw new InvalidOperationException("This behavior only works for DevExpress.Xpf.Editors.ComboBoxEdit");
            }
            AssociatedComboBox.ImmediatePopup = true;
            AssociatedComboBox.KeyUp += OnKeyUp;
            AssociatedComboBox.PopupClosed += OnPopupClosed;
            RefreshPrinterNames();
        }

        /// <summary>
        /// Detaches the handlers in the reverse order of OnConnectHandlers before the base class
        /// disconnects.
        /// </summary>
        public override void OnDisconnectHandlers()
        {
            AssociatedComboBox.PopupClosed -= OnPopupClosed;
            AssociatedComboBox.KeyUp -= OnKeyUp;
            base.OnDisconnectHandlers();
        }

        private ComboBoxEdit AssociatedComboBox
        {
            get { return AssociatedObject; }
        }

        /// <summary>
        /// Creates the token source on first read, so after RefreshPrinterNames disposes and clears
        /// it, the next read yields a new token that has not been canceled.
        /// </summary>
        CancellationToken CancelToken
        {
            get
            {
                if (_tokenSource == null)
                {
                    _tokenSource = new CancellationTokenSource();
                }
                return _tokenSource.Token;
            }
        }

        /// <summary>
        /// Clears the selection and moves the caret to the end, so further typing appends to the
        /// chosen name and does not replace a highlighted part of it.
        /// </summary>
        private void OnPopupClosed(object sender, ClosePopupEventArgs e)
        {
            AssociatedComboBox.Select(0, 0);
            AssociatedComboBox.CaretIndex = AssociatedComboBox.Text.Length;
        }

        private void OnKeyUp(object sender, KeyEventArgs e)
        {
            // keypad arrow keys
            if (Key.Up == e.Key || Key.Down == e.Key || Key.Left == e.Key || Key.Right == e.Key || Key.Prior == e.Key || Key.Next == e.Key)
            {
                // Navigation keys only move through the popup or the text, so they must not
                // trigger a reload.
                return;
            }
            if (string.IsNullOrEmpty(AssociatedComboBox.Text) && (!string.IsNullOrWhiteSpace(_currentDirectory)))
            {
                // Once the text is erased after a share was browsed, the list returns to the local
                // printers and _currentDirectory is reset to empty.
                RefreshPrinterNames();
                return;
            }
            // Only the text before the selection start counts, so a suffix that the editor
            // auto-completed and highlighted is ignored. For example, after the user types
            // "\\srv\" with SelectionStart 6, the prefix is "\\srv\". It ends with '\' and differs
            // from _currentDirectory, so a lookup starts. Typing "p" next gives "\\srv\p", which
            // does not end with a separator, so no reload happens.
            var currentFilePath = AssociatedComboBox.Text.Substring(0, AssociatedComboBox.SelectionStart);
            if (currentFilePath.EndsWith(Path.DirectorySeparatorChar.ToString()) && currentFilePath != _currentDirectory)
            {
                RefreshPrinterNames(currentFilePath);
                _currentDirectory = currentFilePath;
            }
        }

        private void RefreshPrinterNames(string directoryPath = null)
        {
            if (!string.IsNullOrWhiteSpace(directoryPath))
            {
                // Only a prefix that Printer.IsUNCRoot accepts is enumerated; any other prefix
                // leaves the current list as it is.
                if (!Printer.IsUNCRoot(directoryPath, true))
                {
                    return;
                }
                if (_tokenSource != null && _findFilesTask != null)
                {
                    // Cancels the previous token and waits at most 10 ms for the old task, so the
                    // UI thread never blocks long before the new lookup starts.
                    _tokenSource.Cancel();
                    _findFilesTask.Wait(10);
                    _tokenSource.Dispose();
                    _tokenSource = null;
                }

                _findFilesTask = Task.Factory.StartNew(() =>
                {
                    try
                    {
                        // Enumeration and sorting run on the background task, and ToList forces
                        // the whole enumeration there, so the UI thread receives a finished list.
                        var enumerable = NetworkShareUtility.EnumerateShareNames(directoryPath, NetworkShareUtility.ShareType.PrintQueue, true);
                        var sortedEnumerable = enumerable.OrderBy((str) => str);
                        var printerNames = sortedEnumerable.ToList();

                        // ItemsSource and the popup belong to the UI thread, so the result is
                        // marshalled back through the behavior's Dispatcher.
                        Dispatcher.Invoke(new Action(() =>
                        {
                            AssociatedComboBox.ItemsSource = printerNames;
                            AssociatedComboBox.ShowPopup();
                        }));
                    }
                    catch
                    {
                        // Any failure during the lookup is swallowed, so the combo keeps the list
                        // it showed before.
                        ;
                    }
                });
            }
            else
            {
                // An empty or null path falls back to the local printers and resets the browsed
                // prefix.
                AssociatedComboBox.ItemsSource = Printer.GetPrinters();
                _currentDirectory = string.Empty;
            }
        }
    }
}
