/*
 * Code-behind for the dialog that picks an assembly reference, where each tab of TabLayoutGroup
 * stands for one AssemblyCollection value. Tab changes are written back to the view model's
 * SelectedAssemblyCollection. Moving onto the Browse tab opens a .dll file dialog; the chosen path
 * becomes SelectedBrowseFilePath, and the dialog closes with a true result.
 */
using System;
using System.Windows;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Dialogs.AddAssemblyReferenceDialog;
using Seagull.Librarian;
using Seagull.Wpf;
using SD = System.Drawing;
using SW = System.Windows;
using swc = System.Windows.Controls;
using SWFORMS = System.Windows.Forms;
using DevExpress.Xpf.Core;

namespace Seagull.IntegrationUI.Builder.Main.Views.Dialogs.AddAssemblyReferenceDialog
{
    /// <summary>
    /// Interaction logic for AddAssemblyReferenceDialogView.xaml
    /// </summary>
    public partial class AddAssemblyReferenceDialogView : DXWindow
    {
        #region Fields

        /// <summary>
        /// The system file dialog box.
        /// </summary>
        private FileDialog _fileDialog;
        #endregion

        #region Constructors
        /// <summary>
        /// The new instance constructor.
        /// </summary>
        public AddAssemblyReferenceDialogView()
        {
            InitializeComponent();

            // The tabs stand in the order of AssemblyCollection, so the dialog opens on the tab
            // chosen last.
            Loaded += (sender, e) =>
            {
                var dataContext = DataContext as AddAssemblyReferenceDialogViewModel;
                if (dataContext != null)
                {
                    TabLayoutGroup.SelectedTabIndex = (int)dataContext.SelectedAssemblyCollection;
                }
            };
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Setting DialogResult closes the window and hands that result back to the caller.
        /// </summary>
        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
            
        private void LayoutGroup_SelectedTabChildChanged(object sender, ValueChangedEventArgs<FrameworkElement> e)
        {
            // The chosen tab names the collection that SelectedAssembly reads.
            var viewModel = DataContext as AddAssemblyReferenceDialogViewModel;
            if (viewModel != null)
            {
                // This runs before the Browse check, so the collection follows every tab change,
                // including the move to Browse.
                viewModel.SelectedAssemblyCollection = (AssemblyCollection)TabLayoutGroup.SelectedTabIndex;
            }

            // Only a move onto Browse from another tab opens the file dialog. When the cancel
            // branch below reselects the old tab, this handler runs again with a NewValue that is
            // not Browse and returns here.
            if (e.NewValue != BrowseTab) return;
            if (e.OldValue == BrowseTab) return;

            try
            {
                var result = FileDialog.Open();
                // The shared dialog's Location is reset to (0, 0) after each Open.
                FileDialog.Location = new SD::Point(0, 0);

                if (result == SWFORMS::DialogResult.OK)
                {
                    var dataContext = DataContext as AddAssemblyReferenceDialogViewModel;

                    if (dataContext != null)
                    {
                        dataContext.SelectedBrowseFilePath = FileDialog.FileName;
                    }

                    DialogResult = true;
                }
                else
                {
                    // On cancel, the previous tab is reselected, so Browse does not stay selected
                    // without a file.
                    TabLayoutGroup.SelectTab(e.OldValue);
                }
            }
            catch (Exception ex)
            {
            }
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// Gets the system file dialog box.
        /// </summary>
        private FileDialog FileDialog
        {
            get
            {
                // BusyCursor.Wait is called on every read of this property, before the dialog is
                // created or reused.
                BusyCursor.Wait();

                // One dialog is created on first use and reused on later visits to Browse. It
                // lists only .dll files, allows a single selection, and requires that the file and
                // path exist.
                if (_fileDialog == null)
                {
                    _fileDialog = new FileDialog
                    {
                        Filter = "Component Files (*.dll)|*.dll",
                        ShowVault = false,
                        CheckFileExists = true,
                        CheckPathExists = true,
                        Multiselect = false,
                    };
                }

                return _fileDialog;
            }
        }

        #endregion
    }
}
