/*
 * Exposes BarTender printing over WCF web endpoints: a home page, CORS preflight replies, liveness
 * and version probes, client printer and port listings, print-license creation, printer status,
 * printing to a queue or a direct port, and print job status lookup. Every client-machine
 * operation impersonates the caller's Windows identity for its BarTender print library calls,
 * undoes the impersonation, and reports failures through Success and ErrorMessage on the response
 * instead of throwing. WCF creates a single shared instance that runs calls concurrently, so
 * shared state is static and guarded by locks. Job status records are added by PrintToPrintQueue
 * and by print-queue event handlers, and GetPrintJobStatus reads them by job name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.Text;
using System.ServiceModel.Web;
using System.Security.Principal;
using DriverAutomationLibrary;
using System.Security.Cryptography.X509Certificates;
using Printers = Seagull.BarTender.Print.Printers;
using Printer = Seagull.BarTender.Print.Printer;
using PrinterProperties = Seagull.BarTender.Print.PrinterProperties;
using License = Seagull.BarTender.Print.License;
using LicenseProperties = Seagull.BarTender.Print.LicenseProperties;


namespace Seagull.Web.Client.Services
{
    /// <summary>
    /// Main service class. Implements the interface defined in IBarTenderWebPrintService.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public partial class BarTenderWebPrintService : IBarTenderWebPrintService, IBarTenderWebPrintServiceNoAuth
    {
        /// <summary>
        /// Returned by GetVersionNumber on the no-auth interface; GetVersion on the authenticated
        /// interface returns its own literal instead.
        /// </summary>
        private const int VERSION_NUMBER = 2;

        static NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Guards _printerStatus so that only one request at a time creates, replaces or queries
        /// the single status monitor.
        /// </summary>
        static object _printerStatusLock = new object();
        /// <summary>
        /// The one printer status monitor kept across requests; it stays null until the first
        /// GetPrinterStatus call.
        /// </summary>
        static PrinterStatus _printerStatus = null;
        static Dictionary<string, PrintQueue> _trackedPrinters = new Dictionary<string, PrintQueue>();
        /// <summary>
        /// Job name to accumulated status history, written by PrintToPrintQueue and the queue event
        /// handlers and read by GetPrintJobStatus; entries are added but never removed here.
        /// </summary>
        static Dictionary<string, PrintJobStatusResponse> _printJobStatuses = new Dictionary<string, PrintJobStatusResponse>();
        /// <summary>
        /// Guards every read and write of _printJobStatuses, because WCF can run calls and event
        /// callbacks on different threads at once.
        /// </summary>
        static object _printJobStatusLock = new object();

        #region Auth

        /// <summary>
        /// This function returns the home page
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public Stream HomePage(string path)
        {
            // A missing path is treated as the root and gets the HTML template.
            if (path == null)
            {
                path = string.Empty;
            }
            else
            {
                // The path is lowercased and then trimmed, so " JQuery-1.11.0.MIN.js " matches the
                // script case below.
                path = path.ToLowerInvariant().Trim();
            }

            _logger.Trace("Request to HomePage. Path={0}", path);

            // Only the root and the one bundled script are served; any other path gets an empty
            // HTML body, which also keeps request paths out of the file paths built below.
            if (path != string.Empty && path != "jquery-1.11.0.min.js")
            {
                _logger.Error("Did not detect a valid path");
                WebOperationContext.Current.OutgoingResponse.Headers.Add("Content-Type", "text/html; charset=utf-8");
                return new System.IO.MemoryStream(new System.Text.UTF8Encoding().GetBytes(string.Empty));
            }

            var result = string.Empty;


            try
            {
                // Both files are read from App_Data under the application's base directory,
                // whatever the process's current directory is.
                var appRoot = AppDomain.CurrentDomain.BaseDirectory;

                switch(path)
                {
                    case "jquery-1.11.0.min.js":
                        result = System.IO.File.ReadAllText(Path.Combine(appRoot, @"App_Data/jquery-1.11.0.min.js"));
                        WebOperationContext.Current.OutgoingResponse.Headers.Add("Content-Type", "application/javascript; charset=utf-8");
                        break;
                    default:
                        result = System.IO.File.ReadAllText(Path.Combine(appRoot, @"App_Data/homepage-template.html"));
                        WebOperationContext.Current.OutgoingResponse.Headers.Add("Content-Type", "text/html; charset=utf-8");
                        break;
                }
            }
            catch (Exception e)
            {
                // A missing or unreadable file produces an empty HTML body rather than a fault,
                // and in that case no Cache-Control header is added.
                _logger.ErrorException("Failed to gather HomePage data.", e);
                WebOperationContext.Current.OutgoingResponse.Headers.Add("Content-Type", "text/html; charset=utf-8");
                return new System.IO.MemoryStream(new System.Text.UTF8Encoding().GetBytes(string.Empty));
            }

            _logger.Trace("HomePage data found.");

            // Cache-Control is added only on a successful read, just before the content is
            // returned as UTF-8 bytes.
            WebOperationContext.Current.OutgoingResponse.Headers.Add("Cache-Control", "no-cache");

            return new System.IO.MemoryStream(new System.Text.UTF8Encoding().GetBytes(result));
        }

        /// <summary>
        /// This function returns header responses for CORS.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
        public void GetOptions(string param)
        {
            _logger.Trace("CORS options request detected");
            // Only the allowed methods and request headers are set here; the preflight response
            // has no body.
            WebOperationContext.Current.OutgoingResponse.Headers.Add("Access-Control-Allow-Methods", "POST, GET, OPTIONS");
            WebOperationContext.Current.OutgoingResponse.Headers.Add("Access-Control-Allow-Headers", "Content-Type, Accept, Authorization, DXScript");
        }

        /// <summary>
        /// This method is just for use by the client to test that the service is up and working
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public bool IsWorking(int rand)
        {
            _logger.Trace("IsWorking request. Returning true.");

            WebOperationContext.Current.OutgoingResponse.Headers.Add("Cache-Control", "no-cache");

            return true;
        }

        /// <summary>
        /// This method returns the service version number
        /// </summary>
        /// <returns></returns>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public int GetVersion(int rand)
        {
            _logger.Trace("GetVersion request. Returning 1.");

            WebOperationContext.Current.OutgoingResponse.Headers.Add("Cache-Control", "no-cache");

            // Returns the literal 1 no matter what VERSION_NUMBER holds; GetVersionNumber is the
            // method that returns that constant.
            return 1;
        }

        /// <summary>
        /// This method returns the list of printers for the client  - Auth
        /// </summary>
        public List<PrinterInfo> GetClientPrinters(int rand)
        {
            _logger.Trace("GetClientPrinters request.");

            WebOperationContext.Current.OutgoingResponse.Headers.Add("Cache-Control", "no-cache");

            var printers = new List<PrinterInfo>();
            // Declared outside the try so the catch can tell whether Impersonate succeeded: it is
            // still null if Impersonate threw.
            var impersonationContext = (WindowsImpersonationContext)null;
            var printerList = new List<PrinterProperties>();

            try
            {
                // Printers are enumerated as the calling Windows user, so the list contains the
                // printers visible to that user rather than to the service account.
                using (impersonationContext = ServiceSecurityContext.Current.WindowsIdentity.Impersonate())
                {
                    _logger.Trace("Retrieving client printers for user {0}", ServiceSecurityContext.Current.WindowsIdentity.Name);
                    var p = new Printers(true);
                    printerList = p.GetPrinters();
                    _logger.Trace("Printers list successfully retrieved from client.");
                    // Undo reverts to the service identity before the using block disposes the
                    // context.
                    impersonationContext.Undo();
                }

            }
            catch (Exception ex)
            {
                _logger.ErrorException("Failed to retrieve client printers list", ex);
                // If the failure happened after impersonation began, the context is undone and
                // disposed here; the method then continues with an empty printer list.
                if (impersonationContext != null)
                {
                    impersonationContext.Undo();
                    impersonationContext.Dispose();
                }
            }

            // Runs after impersonation has ended, so SubscribeToPrinterEvents and the mapping run
            // as the service identity; on failure the list is empty and an empty result is
            // returned.
            foreach (var printer in printerList)
            {
                // Called for every listed printer on each request, before its entry is built.
                SubscribeToPrinterEvents(printer.PrinterName);

                var printerInfo = new PrinterInfo();
                printerInfo.PrinterName = printer.PrinterName;
                printerInfo.DisplayName = printer.DisplayName;
                printerInfo.ModelName = printer.Model;
                printerInfo.IsDefault = printer.IsDefault;
                printerInfo.PortValue = printer.Port;
                printerInfo.Location = printer.Location;
                // Printers from this list are always reported as client print queues with
                // automatic port type, not direct ports.
                printerInfo.ClientPrintType = "queue";
                printerInfo.PortType = "auto";
                printerInfo.Source = "client";
                printers.Add(printerInfo);
            }

            return printers;
        }

        /// <summary>
        /// This method returns the list of ports for the client - Auth
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public List<PortInfo> GetClientPorts(int rand)
        {
            _logger.Trace("GetClientPorts request.");

            WebOperationContext.Current.OutgoingResponse.Headers.Add("Cache-Control", "no-cache");

            var ports = new List<PortInfo>();
            var impersonationContext = (WindowsImpersonationContext)null;
            try
            {
                // Ports are listed as the calling user; any exception leaves the ports already
                // added in the list and still returns it.
                using (impersonationContext = ServiceSecurityContext.Current.WindowsIdentity.Impersonate())
                {
                    _logger.Trace("Retrieving client ports for user {0}", ServiceSecurityContext.Current.WindowsIdentity.Name);
                    var p = new Printers(true);
                    var portList = p.GetPorts();
                    foreach (var port in portList)
                    {
                        var portInfo = new PortInfo();
                        portInfo.Name = port.Name;
                        portInfo.PortType = port.PortType;
                        portInfo.PortValue = port.PortValue;
                        ports.Add(portInfo);
                    }
                    _logger.Trace("Successfully retrieved ports list from client");
                    impersonationContext.Undo();
                }
            }
            catch (Exception ex)
            {
                _logger.ErrorException("Failed to retrieve client ports list", ex);

                // The catch reverts and disposes the impersonation context only if Impersonate had
                // succeeded.
                if (impersonationContext != null)
                {
                    impersonationContext.Undo();
                    impersonationContext.Dispose();
                }
            }

            return ports;
        }

        /// <summary>
        /// This method creates a print license for printQueue (printer). - Auth
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public PrintLicenseResponse CreatePrintLicensePrintQueue(string printerName, int rand)
        {
            _logger.Trace("CreatePrintLicensePrintQueue request. printerName={0}", printerName);

            WebOperationContext.Current.OutgoingResponse.Headers.Add("Cache-Control", "no-cache");

            var response = new PrintLicenseResponse();
            var impersonationContext = (WindowsImpersonationContext)null;

            try
            {
                using (impersonationContext = ServiceSecurityContext.Current.WindowsIdentity.Impersonate())
                {
                    _logger.Trace("Creating print license for printer {0} under user {1}", printerName, ServiceSecurityContext.Current.WindowsIdentity.Name);
                    var l = new License(true);
                    // The license is created for the named printer while impersonating, so the
                    // library sees the caller's view of that printer.
                    var licenseProperties = l.CreateLicense(printerName);
                    response.Success = licenseProperties.Success;
                    response.ErrorMessage = licenseProperties.ErrorMessage;
                    response.PrintLicense = licenseProperties.License;
                    // Only the license length is logged, never its content; a null or empty
                    // license logs as length 0.
                    _logger.Trace("Response retrieved for CreatePrintLicenseRequest. Success={0},ErrorMessage={1},PrintLicenseLength={2}", response.Success, response.ErrorMessage, string.IsNullOrEmpty(response.PrintLicense) ? 0 : response.PrintLicense.Length);
                    impersonationContext.Undo();
                }
            }
            catch (Exception ex)
            {
                _logger.ErrorException(string.Format("Failed to create print license. Response error message={0}", response.ErrorMessage), ex);
                response.Success = false;
                // The exception text is appended directly to any library error message without a
                // separator, so "Bad printer" becomes "Bad printerException occurred ..."; a null
                // message is treated as empty.
                response.ErrorMessage = response.ErrorMessage + "Exception occurred " + ex.Message;
                if (impersonationContext != null)
                {
                    impersonationContext.Undo();
                    impersonationContext.Dispose();
                }
            }

            return response;
        }

        /// <summary>
        /// This method creates a print license for a client that has a printer attached directly to its machine via
        /// a port (e.g. USB printer) or reachable by IP address. - Auth
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public PrintLicenseResponse CreatePrintLicenseDirectPort(string modelName, string portType, string portValue, int rand)
        {
            _logger.Trace("CreatePrintLicenseDirectPort request. modelName={0},portType={1},portValue={2}", modelName, portType, portValue);

            WebOperationContext.Current.OutgoingResponse.Headers.Add("Cache-Control", "no-cache");

            var response = new PrintLicenseResponse();
            var impersonationContext = (WindowsImpersonationContext)null;

            try
            {
                using (impersonationContext = ServiceSecurityContext.Current.WindowsIdentity.Impersonate())
                {
                    _logger.Trace("Creating print license for printer under user {0}", ServiceSecurityContext.Current.WindowsIdentity.Name);
                    var l = new License(true);
                    var licenseProperties = new LicenseProperties();

                    // A null portType throws here inside the try, which turns it into a failed
                    // response with the exception text.
                    switch (portType.ToLowerInvariant())
                    {
                        case "ip":
                            // An ip port value is host and port joined by one pipe, for example
                            // "printerhost|9100", giving host "printerhost" and port 9100.
                            var portSplit = portValue.Split('|');
                            if (portSplit.Length == 2)
                            {
                                var ipRaw = portSplit[0];
                                var ipPort = 0;
                                // An unparsable port such as "printerhost|abc" leaves ipPort at 0
                                // and the license call still runs with port 0.
                                int.TryParse(portSplit[1], out ipPort);
                                licenseProperties = l.CreateLicense(ipRaw, ipPort, modelName);
                            }
                            // With no pipe or more than one pipe, no license is requested and the
                            // response takes the values of the freshly constructed
                            // LicenseProperties.
                            break;
                        default:
                            // Any other port type, such as a local port name, is licensed by port
                            // value and model alone.
                            licenseProperties = l.CreateLicense(portValue, modelName);
                            break;
                    }

                    response.Success = licenseProperties.Success;
                    response.ErrorMessage = licenseProperties.ErrorMessage;
                    response.PrintLicense = licenseProperties.License;
                    _logger.Trace("Response retrieved for CreatePrintLicenseRequest. Success={0},ErrorMessage={1},PrintLicenseLength={2}", response.Success, response.ErrorMessage, string.IsNullOrEmpty(response.PrintLicense) ? 0 : response.PrintLicense.Length);
                    impersonationContext.Undo();
                }
            }
            catch (Exception ex)
            {
                _logger.ErrorException(string.Format("Failed to create print license. Response error message={0}", response.ErrorMessage), ex);
                response.Success = false;
                response.ErrorMessage = response.ErrorMessage + "Exception occurred " + ex.Message;
                if (impersonationContext != null)
                {
                    impersonationContext.Undo();
                    impersonationContext.Dispose();
                }
            }

            return response;
        }


        /// <summary>
        /// This method gets the status for the printer. Only one printer status monitor is kept at a time;
        /// it is replaced when a different printer is requested. - Auth
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public PrinterStatusResponse GetPrinterStatus(string printerName, int rand)
        {
            _logger.Trace("GetPrinterStatus request. printerName={0}", printerName);

            WebOperationContext.Current.OutgoingResponse.Headers.Add("Cache-Control", "no-cache");

            var response = new PrinterStatusResponse();
            response.PrinterName = printerName;
            var impersonationContext = (WindowsImpersonationContext)null;
            var printerStatusData = (PrinterStatusInformation)null;

            // The lock is held for the whole call, including impersonation and the status query,
            // so concurrent status requests run one after another.
            lock (_printerStatusLock)
            {
                try
                {
                    using (impersonationContext = ServiceSecurityContext.Current.WindowsIdentity.Impersonate())
                    {
                        _logger.Trace("Getting printer status for printer {0} under user {1}", printerName, ServiceSecurityContext.Current.WindowsIdentity.Name);
                        // The monitor is created lazily on the first request, as the impersonated
                        // caller.
                        if (_printerStatus == null)
                        {
                            _printerStatus = new PrinterStatus(printerName);
                        }
                        else
                        {
                            // Names are compared with case-sensitive ordinal equality, so "Label1"
                            // after "label1" disposes the monitor and creates a new one; the same
                            // name again reuses the existing monitor.
                            if (_printerStatus.GetPrinterName() != printerName)
                            {
                                _printerStatus.Dispose();
                                _printerStatus = new PrinterStatus(printerName);
                            }
                        }

                        // The status comes from whichever monitor is current, which now always
                        // matches printerName.
                        printerStatusData = _printerStatus.GetStatus();

                        if (printerStatusData.SuccessfullyRetrieved)
                        {
                            response.Success = true;
                            response.StatusText = printerStatusData.StatusText;
                            // The flag values are converted to int so they can be put into the
                            // response's integer fields.
                            response.StatusFlags = Convert.ToInt32(printerStatusData.StatusFlags);
                            response.ExtendedStatusFlags = Convert.ToInt32(printerStatusData.ExtendedStatusFlags);
                            response.ErrorMessage = string.Empty;
                        }
                        else
                        {
                            // When retrieval fails, StatusText is "Unknown", the flag fields are
                            // left unset and the monitor's own error message is passed on.
                            response.Success = false;
                            response.StatusText = "Unknown";
                            response.ErrorMessage = printerStatusData.ErrorMessage;
                        }

                        _logger.Trace("Response retrieved for GetPrinterStatus. Success={0},ErrorMessage={1}", response.Success, response.ErrorMessage);

                        impersonationContext.Undo();
                    }
                }
                catch (Exception ex)
                {
                    _logger.ErrorException(string.Format("Failed to retrieve printer status for printer {0}. Response error message={1}", printerName, response.ErrorMessage), ex);
                    response.Success = false;
                    // An exception appends its message to any error already set and forces Success
                    // to false.
                    response.ErrorMessage = response.ErrorMessage + "Exception occurred " + ex.Message;
                    if (impersonationContext != null)
                    {
                        impersonationContext.Undo();
                        impersonationContext.Dispose();
                    }
                }
            }


            return response;
        }

        /// <summary>
        /// This method sends a print code to printer using the print license. - Auth
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public PrintResponse PrintToPrintQueue(string printerName, string printJobNamePrefix, Stream printCode, int rand)
        {
            _logger.Trace("PrintToPrintQueue request. printerName={0}", printerName);

            // The security context is captured once at the start and reused for impersonation and
            // logging below.
            var securityContext = ServiceSecurityContext.Current;
            var actualPrintCode = string.Empty;

            // The whole request body is read into a string, and the StreamReader disposes the
            // incoming stream, before any impersonation starts.
            using (var sr = new StreamReader(printCode))
            {
                actualPrintCode = sr.ReadToEnd();
            }

            _logger.Trace("PrintToPrintQueue printCode Length={0}", actualPrintCode.Length);

            // Taken at request arrival, so the Creating entry's time comes before the license
            // check and the send.
            var currentTime = DateTime.UtcNow;

            WebOperationContext.Current.OutgoingResponse.Headers.Add("Cache-Control", "no-cache");

            var response = new PrintResponse();
            var impersonationContext = (WindowsImpersonationContext)null;

            try
            {
                using (impersonationContext = securityContext.WindowsIdentity.Impersonate())
                {
                    _logger.Trace("Printing to print queue under user {0}", securityContext.WindowsIdentity.Name);
                    var l = new License(true);
                    // The license check and decryption run as the caller; only decrypted print
                    // code is ever sent to the printer.
                    var decryptResult = l.CheckLicenseAndDecrypt(printerName, actualPrintCode);

                    // A failed check sends nothing and adds no job status entry; the library's
                    // error message is returned as is.
                    if (!decryptResult.Success)
                    {
                        _logger.Error("Failed license check for {0}, Error={1}", printerName, decryptResult.ErrorMessage);

                        response.Success = false;
                        response.ErrorMessage = decryptResult.ErrorMessage;
                    }
                    else
                    {
                        var plainPrintData = decryptResult.DecryptedPrintCode;
                        _logger.Trace("Passed license check for {0}. Print code length={1}", printerName, plainPrintData.Length);
                        var p = new Printer(true);
                        _logger.Trace("Sending print code to printer {0}", printerName);
                        // The library returns the job name, which becomes the key for this job's
                        // status history.
                        var printProperties = p.SendPrintCodeToPrinter(printerName, printJobNamePrefix, plainPrintData);
                        _logger.Trace("Finished sending print code to printer {0}", printerName);
                        response.Success = printProperties.Success;
                        response.ErrorMessage = printProperties.ErrorMessage;
                        response.JobName = printProperties.JobName;

                        // Add to job status list for retrieval later
                        lock (_printJobStatusLock)
                        {
                            // The entry may already exist if a queue event for this job name was
                            // recorded first; in that case Creating is appended to the existing
                            // history rather than replacing it.
                            if (!_printJobStatuses.ContainsKey(response.JobName))
                            {
                                _printJobStatuses[response.JobName] = new PrintJobStatusResponse();
                            }

                            // Creating is recorded even when the send reports failure; a null
                            // JobName would make the dictionary throw, and the catch would then
                            // mark the response as failed.
                            _printJobStatuses[response.JobName].JobStatuses.Add(new PrintJobStatus(PrintJobStatus.JobStatusType.Creating, currentTime));
                        }
                    }

                    _logger.Trace("Response retrieved for PrintToPrintQueue. Success={0},ErrorMessage={1}", response.Success, response.ErrorMessage);
                    impersonationContext.Undo();
                }
            }
            catch (Exception ex)
            {
                _logger.ErrorException(string.Format("Failed to print to printer {0}. Response error message={1}", printerName, response.ErrorMessage), ex);
                response.Success = false;
                // A failure at any step, including after the print code was sent, turns the
                // response into a failure with the exception text appended.
                response.ErrorMessage = response.ErrorMessage + "Exception occurred " + ex.Message;
                if (impersonationContext != null)
                {
                    impersonationContext.Undo();
                    impersonationContext.Dispose();
                }
            }

            return response;
        }

        /// <summary>
        /// This method sends a print code to a port (direct print) using the print license - Auth
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public PrintResponse PrintToPort(string portType, string portValue, Stream printCode, int rand)
        {
            _logger.Trace("PrintToPort request. portType={0},portValue={1}", portType, portValue);

            var securityContext = ServiceSecurityContext.Current;
            var actualPrintCode = string.Empty;

            using (var sr = new StreamReader(printCode))
            {
                actualPrintCode = sr.ReadToEnd();
            }

            _logger.Trace("PrintToPort request. PrintCodeLength={0}", actualPrintCode.Length);

            // These keep their defaults unless portType is ip and portValue splits into exactly
            // two parts.
            var ipRaw =string.Empty;
            var ipPort = 0;

            // A null portType throws here, outside the try, so the exception leaves the method
            // rather than becoming an error response.
            if (portType.ToLowerInvariant() == "ip")
            {
                var portSplit = portValue.Split('|');

                // For example "printerhost|9100" gives ipRaw "printerhost" and ipPort 9100; any
                // other shape leaves an empty host and port 0.
                if (portSplit.Length == 2)
                {
                    ipRaw = portSplit[0];
                    ipPort = 0;
                    // A non-numeric port part leaves ipPort at 0.
                    int.TryParse(portSplit[1], out ipPort);
                }
            }

            WebOperationContext.Current.OutgoingResponse.Headers.Add("Cache-Control", "no-cache");

            var impersonationContext = (WindowsImpersonationContext)null;
            var response = new PrintResponse();

            try
            {
                using (impersonationContext = securityContext.WindowsIdentity.Impersonate())
                {
                    _logger.Trace("Printing to direct-port under user {0}", securityContext.WindowsIdentity.Name);
                    var l = new License(true);
                    var decryptResult = (LicenseProperties)null;
                    // The license check takes the same branch as the send below, so a port value
                    // that passes the check is the one that is printed to.
                    if (portType.ToLowerInvariant() == "ip")
                    {
                        decryptResult = l.CheckLicenseAndDecrypt(ipRaw, ipPort, actualPrintCode);
                    }
                    else
                    {
                        // Non-ip ports are checked by port value with an empty model name.
                        decryptResult = l.CheckLicenseAndDecrypt(portValue, string.Empty, actualPrintCode);
                    }

                    if (!decryptResult.Success)
                    {
                        _logger.Error("Failed license check for portType={0},portValue={1}. Error={2}", portType, portValue, decryptResult.ErrorMessage);

                        response.Success = false;
                        response.ErrorMessage = decryptResult.ErrorMessage;
                    }
                    else
                    {
                        var plainPrintData = decryptResult.DecryptedPrintCode;
                        _logger.Trace("Passed license check for portType={0},portValue={1}. Print code length={2}", portType, portValue, plainPrintData.Length);
                        var p = new Printer(true);
                        _logger.Trace("Sending print code to printer portType={0},portValue={1}",portType, portValue);
                        var printProperties = (PrintProperties)null;

                        // No job name is returned and no status history is kept for direct-port
                        // prints, so GetPrintJobStatus can't report on them.
                        if (portType.ToLowerInvariant() == "ip")
                        {
                            printProperties = p.SendPrintCodeToIP(ipRaw, ipPort, plainPrintData);
                        }
                        else
                        {
                            // Uses the same empty second argument as the license check above, so
                            // check and send get the same arguments.
                            printProperties = p.SendPrintCodeToPort(portValue, string.Empty, plainPrintData);
                        }
                        _logger.Trace("Finished sending print code to printer portType={0},portValue={1}", portType, portValue);

                        response.Success = printProperties.Success;
                        response.ErrorMessage = printProperties.ErrorMessage;
                    }

                    _logger.Trace("Response retrieved for PrintToPort. Success={0},ErrorMessage={1}", response.Success, response.ErrorMessage);

                    impersonationContext.Undo();
                }
            }
            catch (Exception ex)
            {
                _logger.ErrorException(string.Format("Failed to print to printer. portType={0},portValue={1}. Response error message={2}", portType, portValue, response.ErrorMessage), ex);
                response.Success = false;
                // The exception text is appended to any error message already set, and Success is
                // forced to false.
                response.ErrorMessage = response.ErrorMessage + "Exception occurred " + ex.Message;
                if (impersonationContext != null)
                {
                    impersonationContext.Undo();
                    impersonationContext.Dispose();
                }
            }

            return response;
        }

        /// <summary>
        /// This method retrieves the statuses recorded for a print job, identified by its print job name. - Auth
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public PrintJobStatusResponse GetPrintJobStatus(string printJobName, int rand)
        {
            // The lookup and copy run under the same lock the event handlers take, so no handler
            // can change the entry halfway through the copy.
            lock (_printJobStatusLock)
            {
                // The empty check comes first because ContainsKey throws on a null key; unknown
                // and empty names both return Success false with the name repeated back.
                if (string.IsNullOrEmpty(printJobName) || !_printJobStatuses.ContainsKey(printJobName))
                {
                    var errorResponse = new PrintJobStatusResponse();
                    errorResponse.Success = false;
                    errorResponse.JobName = printJobName;
                    errorResponse.ErrorMessage = string.Format("Print job name {0} not found", printJobName);
                    return errorResponse;
                }

                // A copy taken under the lock is returned, so events that arrive later do not
                // change the list while the response is serialized.
                var stored = _printJobStatuses[printJobName];
                var response = new PrintJobStatusResponse();
                response.Done = stored.Done;
                response.CompletedSuccessfully = stored.CompletedSuccessfully;
                response.ErrorMessage = stored.ErrorMessage;
                foreach (var status in stored.JobStatuses)
                {
                    response.JobStatuses.Add(status);
                }
                // Success here only means the job name was found; whether the job itself printed
                // is told by Done and CompletedSuccessfully.
                response.Success = true;
                response.JobName = printJobName;

                return response;
            }
        }
        #endregion

        #region NoAuth

        /// <summary>
        /// This function is used by clients to test the server is up and alive
        /// </summary>
        public bool IsWorkingNoAuth(int rand)
        {
            _logger.Trace("IsWorkingNoAuth request. Returning true.");

            WebOperationContext.Current.OutgoingResponse.Headers.Add("Cache-Control", "no-cache");

            return true;
        }

        /// <summary>
        /// This function returns the version number of the service.
        /// </summary>
        public int GetVersionNumber(int rand)
        {
            _logger.Trace("GetVersionNumber request. Returning {0}", VERSION_NUMBER);

            WebOperationContext.Current.OutgoingResponse.Headers.Add("Cache-Control", "no-cache");

            // This is the version reported to unauthenticated callers, separate from the
            // authenticated GetVersion.
            return VERSION_NUMBER;
        }
        #endregion

        #region Printer Print Queue event handlers
        // The print queue subscription methods and functions

        private void printQueue_OnJobStarted(PrintJob argJob)
        {
            // Each handler takes its timestamp before waiting on the lock, so contention does not
            // delay the recorded time.
            var currentTime = DateTime.UtcNow;
            _logger.Trace(string.Format("OnJobStarted event for Job ID={0}. Name={1}.", argJob.JobId, argJob.Name));

            lock (_printJobStatusLock)
            {
                // The entry is created if missing, so events for jobs whose name this service has
                // not seen yet still get a history.
                if (!_printJobStatuses.ContainsKey(argJob.Name))
                {
                    _printJobStatuses[argJob.Name] = new PrintJobStatusResponse();
                }

                // Job started is recorded as Sending.
                _printJobStatuses[argJob.Name].JobStatuses.Add(new PrintJobStatus(PrintJobStatus.JobStatusType.Sending, currentTime));
            }
        }

        private void printQueue_OnJobSpooled(PrintJob argJob)
        {
            var currentTime = DateTime.UtcNow;
            _logger.Trace(string.Format("OnJobSpooled event for Job ID={0}. Name={1}.", argJob.JobId, argJob.Name));

            lock (_printJobStatusLock)
            {
                if (!_printJobStatuses.ContainsKey(argJob.Name))
                {
                    _printJobStatuses[argJob.Name] = new PrintJobStatusResponse();
                }

                // Job spooled is recorded as Queued.
                _printJobStatuses[argJob.Name].JobStatuses.Add(new PrintJobStatus(PrintJobStatus.JobStatusType.Queued, currentTime));
            }
        }

        private void printQueue_OnJobSent(PrintJob argJob)
        {
            var currentTime = DateTime.UtcNow;
            _logger.Trace(string.Format("OnJobSent event for Job ID={0}. Name={1}.", argJob.JobId, argJob.Name));

            lock (_printJobStatusLock)
            {
                if (!_printJobStatuses.ContainsKey(argJob.Name))
                {
                    _printJobStatuses[argJob.Name] = new PrintJobStatusResponse();
                }

                // Job sent is recorded as Sent.
                _printJobStatuses[argJob.Name].JobStatuses.Add(new PrintJobStatus(PrintJobStatus.JobStatusType.Sent, currentTime));
            }
        }

        private void printQueue_OnJobResumed(PrintJob argJob)
        {
            var currentTime = DateTime.UtcNow;
            _logger.Trace(string.Format("OnJobResumed event for Job ID={0}. Name={1}.", argJob.JobId, argJob.Name));

            lock (_printJobStatusLock)
            {
                if (!_printJobStatuses.ContainsKey(argJob.Name))
                {
                    _printJobStatuses[argJob.Name] = new PrintJobStatusResponse();
                }

                // Job resumed is recorded as Resumed.
                _printJobStatuses[argJob.Name].JobStatuses.Add(new PrintJobStatus(PrintJobStatus.JobStatusType.Resumed, currentTime));
            }
        }

        private void printQueue_OnJobRestarted(PrintJob argJob)
        {
            var currentTime = DateTime.UtcNow;
            _logger.Trace(string.Format("OnJobRestarted event for Job ID={0}. Name={1}.", argJob.JobId, argJob.Name));

            lock (_printJobStatusLock)
            {
                if (!_printJobStatuses.ContainsKey(argJob.Name))
                {
                    _printJobStatuses[argJob.Name] = new PrintJobStatusResponse();
                }

                // Job restarted is recorded as Restarting.
                _printJobStatuses[argJob.Name].JobStatuses.Add(new PrintJobStatus(PrintJobStatus.JobStatusType.Restarting, currentTime));
            }
        }

        private void printQueue_OnJobPrinted(PrintJob argJob)
        {
            var currentTime = DateTime.UtcNow;
            _logger.Trace(string.Format("OnJobPrinted event for Job ID={0}. Name={1}.", argJob.JobId, argJob.Name));

            lock (_printJobStatusLock)
            {
                if (!_printJobStatuses.ContainsKey(argJob.Name))
                {
                    _printJobStatuses[argJob.Name] = new PrintJobStatusResponse();
                }

                // Job printed is recorded as SentVerified.
                _printJobStatuses[argJob.Name].JobStatuses.Add(new PrintJobStatus(PrintJobStatus.JobStatusType.SentVerified, currentTime));
            }
        }

        private void printQueue_OnJobPaused(PrintJob argJob)
        {
            var currentTime = DateTime.UtcNow;
            _logger.Trace(string.Format("OnJobPaused event for Job ID={0}. Name={1}.", argJob.JobId, argJob.Name));

            lock (_printJobStatusLock)
            {
                if (!_printJobStatuses.ContainsKey(argJob.Name))
                {
                    _printJobStatuses[argJob.Name] = new PrintJobStatusResponse();
                }

                // Job paused is recorded as Paused.
                _printJobStatuses[argJob.Name].JobStatuses.Add(new PrintJobStatus(PrintJobStatus.JobStatusType.Paused, currentTime));
            }
        }

        private void printQueue_OnJobFinalized(PrintJob argJob)
        {
            _logger.Trace(string.Format("OnJobFinalized event for Job ID={0}. Name={1}.", argJob.JobId, argJob.Name));

            lock (_printJobStatusLock)
            {
                if (!_printJobStatuses.ContainsKey(argJob.Name))
                {
                    _printJobStatuses[argJob.Name] = new PrintJobStatusResponse();
                }

                // Finalizing only sets Done; it adds no status entry and records no time.
                _printJobStatuses[argJob.Name].Done = true;
            }
        }

        private void printQueue_OnJobError(PrintJob argJob, DriverAutomationLibrary.PrinterStatus argPrinterStatus)
        {
            var currentTime = DateTime.UtcNow;
            _logger.Trace(string.Format("OnJobError event for Job ID={0}. Name={1}.", argJob.JobId, argJob.Name));

            lock (_printJobStatusLock)
            {
                if (!_printJobStatuses.ContainsKey(argJob.Name))
                {
                    _printJobStatuses[argJob.Name] = new PrintJobStatusResponse();
                }

                // An error appends an Error entry; the printer status argument is not used.
                _printJobStatuses[argJob.Name].JobStatuses.Add(new PrintJobStatus(PrintJobStatus.JobStatusType.Error, currentTime));
                // Later events can overwrite this flag: an Error followed by Completed leaves
                // CompletedSuccessfully true, because the last handler to run wins.
                _printJobStatuses[argJob.Name].CompletedSuccessfully = false;
            }
        }

        private void printQueue_OnJobCompleted(PrintJob argJob)
        {
            _logger.Trace(string.Format("OnJobCompleted event for Job ID={0}. Name={1}.", argJob.JobId, argJob.Name));

            lock (_printJobStatusLock)
            {
                if (!_printJobStatuses.ContainsKey(argJob.Name))
                {
                    _printJobStatuses[argJob.Name] = new PrintJobStatusResponse();
                }

                // Completion sets only the flag, with no status entry; a later Error or Cancelled
                // event would set it back to false.
                _printJobStatuses[argJob.Name].CompletedSuccessfully = true;
            }
        }

        private void printQueue_OnJobCancelled(PrintJob argJob)
        {
            var currentTime = DateTime.UtcNow;
            _logger.Trace(string.Format("OnJobCancelled event for Job ID={0}. Name={1}.", argJob.JobId, argJob.Name));

            lock (_printJobStatusLock)
            {
                if (!_printJobStatuses.ContainsKey(argJob.Name))
                {
                    _printJobStatuses[argJob.Name] = new PrintJobStatusResponse();
                }

                // Cancellation records a Cancelled entry and marks the job as not completed
                // successfully, but does not set Done.
                _printJobStatuses[argJob.Name].JobStatuses.Add(new PrintJobStatus(PrintJobStatus.JobStatusType.Cancelled, currentTime));
                _printJobStatuses[argJob.Name].CompletedSuccessfully = false;
            }
        }

        #endregion
    }
}
