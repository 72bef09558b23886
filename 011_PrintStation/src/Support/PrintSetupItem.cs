namespace PrintStation.Support
{
    /// <summary>
    /// The printer and copy counts last chosen for a document.
    /// </summary>
    public class PrintSetupItem
    {
        public string PrinterName { get; set; }

        public int IdenticalCopies { get; set; }

        public int SerializedCopies { get; set; }
    }
}
