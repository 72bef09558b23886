// Stand-in for DriverAutomationLibrary: the status of one installed printer.
using System;
using Microsoft.Win32;

namespace DriverAutomationLibrary
{
    /// <summary>
    /// What one status query returned. The flag fields are the spooler's status bits.
    /// </summary>
    public class PrinterStatusInformation
    {
        public bool SuccessfullyRetrieved { get; set; }

        public string StatusText { get; set; }

        public uint StatusFlags { get; set; }

        public uint ExtendedStatusFlags { get; set; }

        public string ErrorMessage { get; set; }
    }

    /// <summary>
    /// Watches the status of one printer. Printers are the machine's installed printers (the
    /// spooler's printer keys in the registry); a printer that is not installed has no status.
    /// </summary>
    public class PrinterStatus : IDisposable
    {
        private const string PrintersKey = @"SYSTEM\CurrentControlSet\Control\Print\Printers";

        private readonly string _printerName;
        private bool _disposed;

        public PrinterStatus(string printerName)
        {
            _printerName = printerName;
        }

        public string GetPrinterName()
        {
            return _printerName;
        }

        public PrinterStatusInformation GetStatus()
        {
            if (_disposed)
                throw new ObjectDisposedException(GetType().Name);

            var information = new PrinterStatusInformation { StatusText = string.Empty };
            if (!IsInstalled(_printerName))
            {
                information.ErrorMessage = string.Format("The printer '{0}' is not installed on this computer.", _printerName);
            }
            else
            {
                // The status bits come from the spooler, which this stand-in does not reach.
                information.ErrorMessage = string.Format("The status of printer '{0}' cannot be read from the print spooler.", _printerName);
            }

            return information;
        }

        public void Dispose()
        {
            _disposed = true;
        }

        private static bool IsInstalled(string printerName)
        {
            if (string.IsNullOrEmpty(printerName))
                return false;

            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(PrintersKey + "\\" + printerName))
            {
                return key != null;
            }
        }
    }
}
