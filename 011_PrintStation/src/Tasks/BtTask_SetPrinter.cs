using System.Linq;
using Seagull.BarTender.PrintServer;
using Seagull.BarTender.Print;
using System.Windows;
using PrintStation.Support;
using Seagull.BarTender.PrintServer.Tasks;

namespace PrintStation.Tasks
{
    /// <summary>
    /// A BarTender task to open a file and set its printer.
    /// </summary>
    public class BtTask_SetPrinter : Seagull.BarTender.PrintServer.Tasks.Task
    {
        #region Private fields
        private string _printerName = string.Empty;
        private string _documentFileName = string.Empty;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor for the BtTask_SetPrinter task.
        /// </summary>
        /// <param name="printerName">The printer to set</param>
        /// <param name="documentFileName">The document to open</param>
        public BtTask_SetPrinter(string printerName, string documentFileName)
        {
            _printerName = printerName;
            _documentFileName = documentFileName;
        }
        #endregion

        #region Overridden members
        protected override bool OnRun()
        {
            // An empty printer name fails the task without opening the document.
            if (string.IsNullOrEmpty(_printerName))
            {
                return false;
            }
            // The printer is changed only when it differs. If the file can't be saved, IsModified
            // is cleared so the changed document isn't treated as modified.
            try
            {
                // Open the document.
                Seagull.BarTender.Print.LabelFormatDocument labelDocument = this.Engine.Documents.Open(_documentFileName);

                // If we have a document and its printer differs from the one we want to set...
                if (labelDocument != null && labelDocument.PrintSetup.PrinterName != _printerName)
                {
                    // Set the new printer
                    labelDocument.PrintSetup.PrinterName = _printerName;

                    // If the document cannot be saved...
                    if (labelDocument.IsModified && !SystemSupport.CanSave(labelDocument.FileName))
                    {
                        // Mark the document as not modified
                        labelDocument.IsModified = false;
                    }
                }
            }
            catch
            {
                throw;
            }
            // The base task runs afterwards, even when no document opened or the printer already
            // matched.
            return base.OnRun();
        }
        #endregion
    }
}
