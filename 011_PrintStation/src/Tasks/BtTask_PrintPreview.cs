using Seagull.BarTender.Print;

namespace PrintStation.Tasks
{
    /// <summary>
    /// A print server task that prepares a print preview: it opens the document with the printer
    /// and copy counts to preview (empty or zero keep the document's own), reads back the setup the
    /// document would print with, and closes the document without saving.
    /// </summary>
    public class BtTask_PrintPreview : Seagull.BarTender.PrintServer.Tasks.Task
    {
        public BtTask_PrintPreview(string documentName)
        {
            DocumentName = documentName;
        }

        public string DocumentName { get; private set; }

        public string PrinterName { get; set; }

        public int IdenticalCopies { get; set; }

        public int SerializedCopies { get; set; }

        protected override bool OnRun()
        {
            LabelFormat labelFormat = new LabelFormat(DocumentName);
            labelFormat.PrintSetup.PrinterName = PrinterName;
            labelFormat.PrintSetup.IdenticalCopiesOfLabel = IdenticalCopies;
            labelFormat.PrintSetup.NumberOfSerializedLabels = SerializedCopies;

            LabelFormatDocument document = this.Engine.Documents.Open(labelFormat, out this.messages);
            PrinterName = document.PrintSetup.PrinterName;
            IdenticalCopies = document.PrintSetup.IdenticalCopiesOfLabel;
            SerializedCopies = document.PrintSetup.NumberOfSerializedLabels;
            document.Close(SaveOptions.DoNotSaveChanges);

            return base.OnRun();
        }
    }
}
