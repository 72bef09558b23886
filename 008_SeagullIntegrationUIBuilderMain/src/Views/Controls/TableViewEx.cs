using System.Windows;
using DevExpress.Xpf.Grid;
using System.Diagnostics.Contracts;


using Seagull.Framework;
using Seagull.Framework.Logging;
using Seagull.Framework.Exceptions;

namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
    /// <summary>
    /// TableView control extension.
    /// This fixes the TableView problem of saving of the editor values.
    /// </summary>
    public class TableViewEx : TableView
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public TableViewEx()
        {
            Unloaded += TableView_Unloaded;
        }

        private void TableView_Unloaded(object sender, RoutedEventArgs e)
        {
            var tableview = sender as TableView;

            if (tableview != null)
            {
                // Commits an edit still open in a cell when the grid unloads, so the typed value
                // reaches the source instead of being dropped.
                tableview.CommitEditing(true, false);
            }
        }
    }
}
