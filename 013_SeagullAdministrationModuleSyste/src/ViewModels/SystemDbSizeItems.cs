namespace Seagull.Administration.Module.SystemDb.ViewModels
{
    /// <summary>
    /// The parts of the system database whose size is shown.
    /// </summary>
    public enum SystemDbSizeItems
    {
        ApplicationMessages,
        DatabaseFile,
        GlobalFieldData,
        LibrarianData,
        PrintJobBarTenderDocs,
        PrintJobPrintedItemImages,
        PrintJobTemplateData,
        PrintJobTotal,
        PrinterMaestroData,
        TransactionLog,
        Integrations
    }

    /// <summary>
    /// The groups the size rows are shown in.
    /// </summary>
    public enum SystemDbSizeCategories
    {
        SystemDbFiles,
        SystemDbTables
    }
}
