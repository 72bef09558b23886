using System;
using System.Drawing.Printing;
using System.Management;

namespace Seagull.Framework.Utility
{
	/// <summary>
	/// Media handling actions a printer driver offers.
	/// </summary>
	public class MediaHandlingActionPrinterSupports
	{
		/// <summary>Pause.</summary>
		public bool m_bPrnSupportsPause;
		/// <summary>Partial cut and pause.</summary>
		public bool m_bPrnSupportsPartialCutAndPause;
		/// <summary>Partial cut.</summary>
		public bool m_bPrnSupportsPartialCut;
		/// <summary>Label taken sensor.</summary>
		public bool m_bPrnSupportsLabelTakenSensor;
		/// <summary>Cut and pause.</summary>
		public bool m_bPrnSupportsCutAndPause;
		/// <summary>Cut.</summary>
		public bool m_bPrnSupportsCut;
	}

	/// <summary>
	/// Printing speed-ups a printer driver offers.
	/// </summary>
	public class PerformancePrinterSupport
	{
		/// <summary>Format cache.</summary>
		public bool m_prnSupportsFormatCache;
		/// <summary>Graphic cache.</summary>
		public bool m_prnSupportsGraphicCache;
		/// <summary>Label format.</summary>
		public bool m_prnSupportsLabelFormat;
		/// <summary>Serialization in the printer.</summary>
		public bool m_prnSupportsSerialization;
		/// <summary>Static graphics.</summary>
		public bool m_prnSupportsStaticGraphic;
		/// <summary>Static labels.</summary>
		public bool m_prnSupportsStaticLabel;
	}

	/// <summary>
	/// Facts about the installed printers.
	/// </summary>
	public static class PrinterUtility
	{
		/// <summary>
		/// The name of the default printer; empty when there is none.
		/// </summary>
		public static string GetDefaultPrinterName()
		{
			PrinterSettings settings = new PrinterSettings();
			return settings.IsDefaultPrinter ? settings.PrinterName : string.Empty;
		}

		/// <summary>
		/// True when the printer uses one of the framework maker's own drivers (a driver whose name
		/// begins with "Seagull"); false when the driver cannot be found out.
		/// </summary>
		public static bool IsSeagullDriver(string printerName)
		{
			if (string.IsNullOrEmpty(printerName))
			{
				return false;
			}
			try
			{
				using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT Name, DriverName FROM Win32_Printer"))
				{
					foreach (ManagementBaseObject printer in searcher.Get())
					{
						if (string.Equals((string)printer["Name"], printerName, StringComparison.OrdinalIgnoreCase))
						{
							string driver = (string)printer["DriverName"] ?? string.Empty;
							return driver.StartsWith("Seagull", StringComparison.OrdinalIgnoreCase);
						}
					}
				}
			}
			catch (Exception)
			{
			}
			return false;
		}

		/// <summary>
		/// The media handling actions of the printer's driver; null when the driver cannot be asked
		/// (no driver interface is available here), which callers treat as none beyond the basic ones.
		/// </summary>
		public static MediaHandlingActionPrinterSupports PrinterSupportsMediaHandlingAction(string printerName)
		{
			return null;
		}

		/// <summary>
		/// The speed-ups of the printer's driver; where the driver cannot be asked (no driver interface is
		/// available here), none.
		/// </summary>
		public static PerformancePrinterSupport PrinterSupportsPerformance(string printerName)
		{
			return new PerformancePrinterSupport();
		}
	}
}
