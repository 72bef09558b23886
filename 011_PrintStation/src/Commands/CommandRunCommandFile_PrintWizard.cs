using System.Windows;
using PrintStation.Controls.BreadCrumbControl;
using PrintStation.Controls.FolderNavigator;
using PrintStation.Controls.LabelBrowser;
using PrintStation.Support;

namespace PrintStation.Commands
{
    /// <summary>
    /// The print wizard for a printable item that a command-file command was asked to run, in the
    /// given mode.
    /// </summary>
    class CommandRunCommandFile_PrintWizard : CommandPrintLabel_PrintWizard
    {
        public CommandRunCommandFile_PrintWizard(WizardMode mode, AppData appData, Window owner, LabelBrowser labelBrowser,
            FolderNavigator folderNavigator, BreadCrumbControl breadCrumb)
            : base(appData, owner, labelBrowser, folderNavigator, breadCrumb)
        {
            Mode = mode;
        }
    }
}
