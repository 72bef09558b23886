/*
 * Code-behind for the add-assembly-reference dialog. OK and Cancel close it with true or false.
 * Selecting the Browse tab opens a single-file .dll picker; a chosen path goes to the view model
 * and the dialog closes with true. A cancelled pick returns to the previously selected tab.
 */
namespace Seagull.IntegrationUI.Builder.Main.Views.Dialogs.AddAssemblyReferenceDialog
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using DevExpress.Xpf.Core;
    using DevExpress.Xpf.LayoutControl;
    using Seagull.Librarian;
    using Seagull.IntegrationUI.Builder.Main.ViewModels.Dialogs.AddAssemblyReferenceDialog;
    using Seagull.Wpf;

    /// <summary>
    /// Interaction logic for AddAssemblyReferenceDialogView.xaml
    /// </summary>
    public partial class AddAssemblyReferenceDialogView : DXWindow
    {
        public AddAssemblyReferenceDialogView()
        {
            this.InitializeComponent();
        }

        #region Event Handlers

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        /// <summary>
        /// Runs only on a switch to the Browse tab from a different tab; any other tab change
        /// returns at once.
        /// </summary>
        private void LayoutGroup_SelectedTabChildChanged(object sender, ValueChangedEventArgs<FrameworkElement> e)
        {
            if (e.NewValue != this.BrowseTab)
            {
                return;
            }

            if (e.OldValue == this.BrowseTab)
            {
                return;
            }

            string path = string.Empty;
            // Exceptions from the picker, the view model or the tab switch are caught and
            // discarded.
            try
            {
                var result = this.FileDialog.Open();
                this.FileDialog.Location = new System.Drawing.Point(0, 0);

                path = this.FileDialog.FileName;

                // Any result other than OK selects the previous tab again; that raises this
                // handler with NewValue not the Browse tab, so it returns without reopening the
                // picker.
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    var vm = this.DataContext as AddAssemblyReferenceDialogViewModel;
                    if (vm != null)
                    {
                        vm.SelectedBrowseFilePath = this.FileDialog.FileName;
                    }

                    this.DialogResult = true;
                }
                else
                {
                    this.TabLayoutGroup.SelectTab(e.OldValue);
                }
            }
            catch
            {
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Created on first use and reused afterwards, set up to pick exactly one existing .dll
        /// file.
        /// </summary>
        private FileDialog FileDialog
        {
            get
            {
                BusyCursor.Wait();
                if (this._fileDialog == null)
                {
                    this._fileDialog = new FileDialog();
                    this._fileDialog.Filter = "Component Files (*.dll)|*.dll";
                    this._fileDialog.ShowVault = false;
                    this._fileDialog.CheckFileExists = true;
                    this._fileDialog.CheckPathExists = true;
                    this._fileDialog.Multiselect = false;
                }

                return this._fileDialog;
            }
        }
        #endregion

        private FileDialog _fileDialog;
    }
}
