/*
 * Code-behind for the print action view that reacts when the printer combo box's value changes.
 * For an installed printer, it calls UpdatePrinterAndPaperTray on the data context with the new
 * name and true. Otherwise, if the name is in the combo box's item list, it calls
 * UpdateNonInstalledPrinter. In both cases the method name comes from an expression over
 * PrintActionViewModel, and InvokeObjectMethod calls that method on DataContext by name.
 */
using System.Windows;
using System.Windows.Controls;
using System.Linq.Expressions;
using BarTender.Services.Integrations;
using Seagull.Wpf.Mvvm.Views;
using Seagull.Framework.Utility;
using Seagull.Wpf.Mvvm.Services;
using DevExpress.Xpf.Editors;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Actions;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using System.Collections.Generic;
using System.Linq;
using System;
using DevExpress.Xpf.Docking;
using Seagull.IntegrationUI.Builder.Main.Views.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
    /// <summary>
    /// Interaction logic for PrintActionView.xaml.
    /// </summary>
    public partial class PrintActionView : UserControl
    {
        public PrintActionView()
        {
            InitializeComponent();
        }

        private void PrinterName_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            // Events from senders that are not a ComboBoxEdit are ignored.
            var printerComboBox = sender as ComboBoxEdit;
            if (printerComboBox != null)
            {
                string newPrinterName = e.NewValue as string;
                if (Seagull.IntegrationUI.Builder.Main.Utilities.Printer.IsInstalled(newPrinterName))
                {
                    // The expression is passed only to GetMethodName, so the string follows the
                    // view model's method name. The arguments are supplied again separately in the
                    // array.
                    Expression<System.Action<PrintActionViewModel>> updatePrinterAndPaperTray = p
                   => p.UpdatePrinterAndPaperTray(newPrinterName, true);
                    string updatePrinterAndPaperTrayName = Utility.GetMethodName(updatePrinterAndPaperTray);
                    this.DataContext.InvokeObjectMethod(updatePrinterAndPaperTrayName, new object[] { newPrinterName, true });
                }
                else
                {
                    // A name that is neither installed nor in the list triggers no update, and
                    // neither does an ItemsSource that is not a List<string>.
                    List<string> itemsPrinterName = printerComboBox.ItemsSource as List<String>;
                    if (itemsPrinterName != null)
                    {
                        if (itemsPrinterName.Contains(newPrinterName))
                        {
                            Expression<System.Action<PrintActionViewModel>> updateNonInstalledPrinter = p =>
                            p.UpdateNonInstalledPrinter(newPrinterName);
                            string updateNonInstalledPrinterName = Utility.GetMethodName(updateNonInstalledPrinter);
                            this.DataContext.InvokeObjectMethod(updateNonInstalledPrinterName, new object[] { newPrinterName });
                        }
                    }
                }
            }
        }
    }
}
