/*
 * Declares the WCF REST contracts of the local print client. The main contract covers printer and
 * port discovery, print license creation, printer and job status queries, and printing to a queue
 * or a port. The second contract holds two operations on separate routes. Every data route takes a
 * rand query value, and results come back as JSON objects from the Services namespace.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Seagull.Web.Client.Services
{
    [ServiceContract]
    public interface IBarTenderWebPrintService
    {
        /// <summary>
        /// Answers OPTIONS requests on any single-segment path and returns no body. This is the
        /// shape of a browser preflight check.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "OPTIONS", UriTemplate = "/{param}")]
        void GetOptions(string param);

        /// <summary>
        /// The {path=null} default lets a bare /Landing match, with path bound to null.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", UriTemplate = "/Landing/{path=null}", BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        Stream HomePage(string path);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json, UriTemplate = "/IsWorking?rand={rand}")]
        bool IsWorking(int rand);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json, UriTemplate = "/GetVersion?rand={rand}")]
        int GetVersion(int rand);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json, UriTemplate = "/GetClientPrinters?rand={rand}")]
        List<PrinterInfo> GetClientPrinters(int rand);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json, UriTemplate = "/GetClientPorts?rand={rand}")]
        List<PortInfo> GetClientPorts(int rand);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json, UriTemplate = "/CreatePrintLicensePrintQueue?printerName={printerName}&rand={rand}")]
        PrintLicenseResponse CreatePrintLicensePrintQueue(string printerName, int rand);

        /// <summary>
        /// Names the target by model plus a port type/value pair, the same pair that PortInfo and
        /// PrinterInfo carry.
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json, UriTemplate = "/CreatePrintLicenseDirectPort?modelName={modelName}&portType={portType}&portValue={portValue}&rand={rand}")]
        PrintLicenseResponse CreatePrintLicenseDirectPort(string modelName, string portType, string portValue, int rand);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json, UriTemplate = "/GetPrinterStatus?printerName={printerName}&rand={rand}")]
        PrinterStatusResponse GetPrinterStatus(string printerName, int rand);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json, UriTemplate = "/GetPrintJobStatus?printJobName={printJobName}&rand={rand}")]
        PrintJobStatusResponse GetPrintJobStatus(string printJobName, int rand);

        /// <summary>
        /// The Stream parameter has no UriTemplate variable, so WCF binds it to the raw POST body
        /// holding the print code.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, UriTemplate = "/PrintToPrintQueue?printerName={printerName}&printJobNamePrefix={printJobNamePrefix}&rand={rand}")]
        PrintResponse PrintToPrintQueue(string printerName, string printJobNamePrefix, Stream printCode, int rand);

        /// <summary>
        /// Takes the body the same way as PrintToPrintQueue, but targets a port type/value pair
        /// instead of a queue name, with no job name prefix.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, UriTemplate = "/PrintToPort?portType={portType}&portValue={portValue}&rand={rand}")]
        PrintResponse PrintToPort(string portType, string portValue, Stream printCode, int rand);
    }

    /// <summary>
    /// Its route names differ from IsWorking and GetVersion in the main contract, so the two
    /// contracts' paths don't collide.
    /// </summary>
    [ServiceContract]
    public interface IBarTenderWebPrintServiceNoAuth
    {
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json, UriTemplate = "/IsWorkingNoAuth?rand={rand}")]
        bool IsWorkingNoAuth(int rand);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json, UriTemplate = "/GetVersionNumber?rand={rand}")]
        int GetVersionNumber(int rand);
    }
}
