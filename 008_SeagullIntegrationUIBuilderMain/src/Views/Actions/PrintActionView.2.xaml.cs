/*
 * Forwards printer selection changes in the print action view to its view model by method name,
 * because the view holds its DataContext only as an object. An installed printer goes to
 * UpdatePrinterAndPaperTray. A printer that is not installed goes to UpdateNonInstalledPrinter,
 * and only when the name is in the combo box's own list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.Framework.Utility;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Actions;
using DevExpress.Xpf.Editors;
using Seagull.IntegrationUI.Builder.Main.Views.Controls;
using PeUtility = Seagull.Framework.Utility.ClassUtility;

namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
	public partial class PrintActionView : UserControl
	{
		public PrintActionView()
		{
			InitializeComponent();
		}

		private void PrinterName_EditValueChanged(object sender, EditValueChangedEventArgs e)
		{
			ComboBoxEdit selector = sender as ComboBoxEdit;
			if (selector != null)
			{
				var newPrinter = (string)e.NewValue;

				if (Printer.IsInstalled(newPrinter))
				{
					// The method name comes from the lambda through GetMethodName rather than a
					// literal string. The arguments are passed separately to InvokeObjectMethod.
					PeUtility.InvokeObjectMethod(
						this.DataContext,
						Utility.GetMethodName<PrintActionViewModel>(p => p.UpdatePrinterAndPaperTray(newPrinter, true)),
						newPrinter,
						true);
				}
				else
				{
					List<string> itemsSource = selector.ItemsSource as List<string>;
					// A typed name that is not in the list, or an items source that is not a
					// List<string>, is ignored, and the view model is not told.
					if (itemsSource != null && itemsSource.Contains(newPrinter))
					{
						PeUtility.InvokeObjectMethod(
							this.DataContext,
							Utility.GetMethodName<PrintActionViewModel>(p => p.UpdateNonInstalledPrinter(newPrinter)),
							newPrinter);
					}
				}
			}
		}
	}
}
