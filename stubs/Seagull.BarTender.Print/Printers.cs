// Stand-in for the label print engine SDK: the machine's printers and ports, sending print code, and print licences.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DriverAutomationLibrary;
using Microsoft.Win32;

namespace Seagull.BarTender.Print
{
    public class PrinterProperties
    {
        public string PrinterName { get; internal set; }

        public string DisplayName { get; internal set; }

        /// <summary>
        /// The printer's driver name.
        /// </summary>
        public string Model { get; internal set; }

        public bool IsDefault { get; internal set; }

        public string Port { get; internal set; }

        public string Location { get; internal set; }
    }

    /// <summary>
    /// A port of the machine, e.g. Name "COM1:", PortType "com", PortValue "COM1".
    /// </summary>
    public class PortProperties
    {
        public string Name { get; internal set; }

        public string PortType { get; internal set; }

        public string PortValue { get; internal set; }
    }

    /// <summary>
    /// The printers and ports installed on the machine, as the print spooler lists them in the
    /// registry. A machine without a Windows print spooler has none.
    /// </summary>
    public class Printers : IEnumerable<Printer>
    {
        private const string PrintersKey = @"SYSTEM\CurrentControlSet\Control\Print\Printers";
        private const string PortsKey = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Ports";
        private const string DefaultPrinterKey = @"Software\Microsoft\Windows NT\CurrentVersion\Windows";

        private readonly List<PrinterProperties> _printers;

        public Printers()
            : this(false)
        {
        }

        /// <param name="forCurrentUser">True when the lists are read for the calling (impersonated)
        /// user; the stand-in reads the same machine lists either way.</param>
        public Printers(bool forCurrentUser)
        {
            _printers = ReadPrinters();
        }

        /// <summary>
        /// The printer of that name; KeyNotFoundException when it is not installed.
        /// </summary>
        public Printer this[string printerName]
        {
            get
            {
                PrinterProperties properties = _printers.Find(p => string.Equals(p.PrinterName, printerName, StringComparison.OrdinalIgnoreCase));
                if (properties == null)
                    throw new KeyNotFoundException(string.Format("The printer '{0}' is not installed.", printerName));

                return new Printer(properties);
            }
        }

        public List<PrinterProperties> GetPrinters()
        {
            return new List<PrinterProperties>(_printers);
        }

        public List<PortProperties> GetPorts()
        {
            var ports = new List<PortProperties>();
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(PortsKey))
            {
                if (key == null)
                    return ports;

                foreach (string name in key.GetValueNames().Where(n => n.Length > 0))
                {
                    string value = name.TrimEnd(':');
                    ports.Add(new PortProperties { Name = name, PortValue = value, PortType = new string(value.TakeWhile(char.IsLetter).ToArray()).ToLowerInvariant() });
                }
            }

            return ports;
        }

        public IEnumerator<Printer> GetEnumerator()
        {
            return _printers.Select(p => new Printer(p)).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private static List<PrinterProperties> ReadPrinters()
        {
            var printers = new List<PrinterProperties>();
            string defaultPrinter = null;
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(DefaultPrinterKey))
            {
                // "Device" holds "name,winspool,port" of the user's default printer.
                string device = key == null ? null : key.GetValue("Device") as string;
                if (!string.IsNullOrEmpty(device))
                    defaultPrinter = device.Split(',')[0];
            }

            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(PrintersKey))
            {
                if (key == null)
                    return printers;

                foreach (string name in key.GetSubKeyNames())
                {
                    using (RegistryKey printer = key.OpenSubKey(name))
                    {
                        printers.Add(new PrinterProperties
                        {
                            PrinterName = name,
                            DisplayName = name,
                            Model = printer.GetValue("Printer Driver") as string,
                            Port = printer.GetValue("Port") as string,
                            Location = printer.GetValue("Location") as string,
                            IsDefault = string.Equals(name, defaultPrinter, StringComparison.OrdinalIgnoreCase)
                        });
                    }
                }
            }

            return printers;
        }
    }

    /// <summary>
    /// A printer of the machine, and the sending of ready print code. Sending prints by writing
    /// a record of the request.
    /// </summary>
    public class Printer
    {
        public Printer(bool forCurrentUser)
        {
        }

        internal Printer(PrinterProperties properties)
        {
            PrinterName = properties.PrinterName;
            Port = properties.Port;
            Location = properties.Location;
        }

        public string PrinterName { get; private set; }

        public string Port { get; private set; }

        public string Location { get; private set; }

        /// <summary>
        /// Queues the print code on the printer as a job named from the prefix.
        /// </summary>
        public PrintProperties SendPrintCodeToPrinter(string printerName, string printJobNamePrefix, string printCode)
        {
            string jobName = (printJobNamePrefix ?? string.Empty) + Guid.NewGuid().ToString("N");
            return Send(jobName, new KeyValuePair<string, string>("Printer", printerName), printCode);
        }

        public PrintProperties SendPrintCodeToIP(string address, int port, string printCode)
        {
            return Send(string.Empty, new KeyValuePair<string, string>("IP", address + ":" + port), printCode);
        }

        public PrintProperties SendPrintCodeToPort(string portName, string modelName, string printCode)
        {
            return Send(string.Empty, new KeyValuePair<string, string>("Port", portName), printCode);
        }

        private static PrintProperties Send(string jobName, KeyValuePair<string, string> target, string printCode)
        {
            PrintRecord.Write(new[]
            {
                target,
                new KeyValuePair<string, string>("JobName", jobName),
                new KeyValuePair<string, string>("PrintCode", printCode)
            });

            return new PrintProperties { Success = true, ErrorMessage = string.Empty, JobName = jobName };
        }
    }

    public class LicenseProperties
    {
        public bool Success { get; set; }

        public string ErrorMessage { get; set; }

        /// <summary>
        /// The print licence that was issued.
        /// </summary>
        public string License { get; set; }

        /// <summary>
        /// The print code the licence check decrypted.
        /// </summary>
        public string DecryptedPrintCode { get; set; }
    }

    /// <summary>
    /// Print licences: issuing them for a printer, port or IP address, and checking licensed print
    /// code before it is printed. This computer holds no print licence, so every request is
    /// refused.
    /// </summary>
    public class License
    {
        public License(bool forCurrentUser)
        {
        }

        public LicenseProperties CreateLicense(string printerName)
        {
            return NotLicensed();
        }

        public LicenseProperties CreateLicense(string address, int port, string modelName)
        {
            return NotLicensed();
        }

        public LicenseProperties CreateLicense(string portName, string modelName)
        {
            return NotLicensed();
        }

        public LicenseProperties CheckLicenseAndDecrypt(string printerName, string printCode)
        {
            return NotLicensed();
        }

        public LicenseProperties CheckLicenseAndDecrypt(string address, int port, string printCode)
        {
            return NotLicensed();
        }

        public LicenseProperties CheckLicenseAndDecrypt(string portName, string modelName, string printCode)
        {
            return NotLicensed();
        }

        private static LicenseProperties NotLicensed()
        {
            return new LicenseProperties { Success = false, ErrorMessage = "Not licensed: this computer holds no print license." };
        }
    }
}
