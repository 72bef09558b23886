using System.ServiceModel;

namespace Seagull.Services.PrintScheduler.Contracts
{
    /// <summary>
    /// The print scheduler service: prints label documents on the print engines the service runs.
    /// </summary>
    [ServiceContract]
    public interface IPrintSchedulerService
    {
        /// <summary>
        /// Prints a label document on one of the service's engines and waits until it is printed.
        /// </summary>
        /// <param name="documentFileName">The label document file, as the service sees it.</param>
        /// <param name="printerName">The printer; empty to print on the document's own printer.</param>
        /// <param name="identicalCopies">Identical copies of each label; 0 keeps the document's own count.</param>
        /// <returns>The engine's messages about the print.</returns>
        /// <exception cref="FaultException{String}">
        /// The service runs no engines (edition, start failure, stopping) or the print failed; the
        /// reason (and detail) says which.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(string))]
        string[] Print(string documentFileName, string printerName, int identicalCopies);

        /// <summary>
        /// Prints a label document with the settings of the request (an integration's print action)
        /// and waits until it is printed.
        /// </summary>
        /// <returns>The engine's messages about the print.</returns>
        /// <exception cref="FaultException{String}">As for <see cref="Print"/>.</exception>
        [OperationContract]
        [FaultContract(typeof(string))]
        string[] PrintDocument(PrintRequest request);

        /// <summary>
        /// Runs a command line of the print engine (its documents and switches) on one of the
        /// service's engines and waits until it has run.
        /// </summary>
        /// <returns>The engine's messages about the run.</returns>
        /// <exception cref="FaultException{String}">As for <see cref="Print"/>.</exception>
        [OperationContract]
        [FaultContract(typeof(string))]
        string[] RunCommandLine(string commandLine);

        /// <summary>
        /// Runs a command script (or batch) of the print engine on one of the service's engines and
        /// waits until it has run.
        /// </summary>
        /// <returns>The engine's messages about the run.</returns>
        /// <exception cref="FaultException{String}">As for <see cref="Print"/>.</exception>
        [OperationContract]
        [FaultContract(typeof(string))]
        string[] RunCommandScript(string script);
    }
}
