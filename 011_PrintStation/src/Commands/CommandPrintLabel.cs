using System.Windows;
using PrintStation.Controls.BreadCrumbControl;
using PrintStation.Controls.FolderNavigator;
using PrintStation.Controls.LabelBrowser;
using PrintStation.Support;

namespace PrintStation.Commands
{
    /// <summary>
    /// Prints a label document through the print wizard, in its Full mode when the site shows the
    /// print wizard and in its InstantPrint mode otherwise. One wizard command serves every call, so
    /// its pages are made once.
    /// </summary>
    public class CommandPrintLabel : ICommand
    {
        private readonly AppData _appData;
        private readonly CommandPrintLabel_PrintWizard _wizard;

        public CommandPrintLabel(AppData appData, Window owner, LabelBrowser labelBrowser, FolderNavigator folderNavigator, BreadCrumbControl breadCrumb)
        {
            _appData = appData;
            _wizard = new CommandPrintLabel_PrintWizard(appData, owner, labelBrowser, folderNavigator, breadCrumb);
        }

        /// <summary>
        /// The wizard command's result.
        /// </summary>
        public bool Execute(ICommandItem item)
        {
            _wizard.Mode = _appData.SiteShowPrintWizard ? CommandPrintLabel_PrintWizard.WizardMode.Full : CommandPrintLabel_PrintWizard.WizardMode.InstantPrint;
            return _wizard.Execute(item);
        }
    }
}
