using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;

namespace Seagull.IntegrationUI.Builder.Main.Utilities
{

    /// <summary>
    /// Utility class for printer logic
    /// </summary>
    public class Printer
    {
        #region statics
        /// <summary>
        /// Shared by all callers and filled on the first GetPrinters call.
        /// </summary>
        private static List<String> _installedPrinters;

        #endregion

        /// <summary>
        /// This method will return a collection of Installed Printers in the system
        /// </summary>
        /// <returns></returns>
        public static List<string> GetPrinters()
        {
            // Built only on the first call, so printers added or removed later do not appear until
            // the process restarts; names are sorted with the default string comparer.
            if(_installedPrinters == null)
                _installedPrinters =
                    PrinterSettings.InstalledPrinters.Cast<string>()
                        .OrderBy(printerName => printerName)
                        .ToList();

            return _installedPrinters;
        }

        /// <summary>
        /// returns 
        /// midle bin in case selected printer has one default
        /// other wise returns empty string
        /// </summary>
        /// <param name="printer"></param>
        /// <returns></returns>
        public static string GetDefaultPaperTray(string printer)
        {
            // Returns the first Upper source at once; otherwise the first source whose RawKind is
            // below 1000; otherwise an empty string.
            var midBin = string.Empty;

            var settings = new PrinterSettings();
            settings.PrinterName = printer;

            foreach (PaperSource paperSource in settings.PaperSources)
            {
                if (paperSource.Kind == PaperSourceKind.Upper)
                    return paperSource.SourceName;

                // get normal bin if printer does not have any 
                if(string.IsNullOrEmpty(midBin) && paperSource.RawKind < 1000)
                    midBin = paperSource.SourceName;
            }

            return midBin;
        }

        /// <summary>
        /// Get the Paper trays from the selected printer
        /// Idicate cancel using cancel token for pre-emptive cancel
        /// </summary>
        /// <param name="printer">the printer</param>
        /// <param name="paperTrays">OUT param for the paper bin collection</param>
        /// <param name="cancelToken">token to indicate pre-emptive cancel</param>
        /// <returns></returns>
        public static string GetPaperTrays(string printer, out List<string> paperTrays, CancellationToken cancelToken)
        {
            paperTrays = new List<string>();

            var midBin = string.Empty;

            // A blank printer name gives an empty list and an empty string without touching
            // PrinterSettings.
            if (string.IsNullOrWhiteSpace(printer))
                return midBin;

            var settings = new PrinterSettings();
            settings.PrinterName = printer;
            foreach (PaperSource paperSource in settings.PaperSources)
            {
                // Checked for each source; a cancel throws OperationCanceledException, leaving
                // paperTrays with only the sources added so far.
                cancelToken.ThrowIfCancellationRequested();

                // The last Upper source wins, but it is listed only if its RawKind is below 1000.
                if (paperSource.Kind == PaperSourceKind.Upper)
                    midBin = paperSource.SourceName;

                if(paperSource.RawKind < 1000)
                    paperTrays.Add(paperSource.SourceName);
            }

            // Falls back to the first listed tray; stays empty when no tray qualifies.
            if (string.IsNullOrWhiteSpace(midBin) && paperTrays.Count > 0)
                midBin = paperTrays[0];

            return midBin;
        }

        /// <summary>
        /// checks for a valid UNC root path
        /// </summary>
        /// <param name="directoryPath"></param>
        /// <param name="isRootOnly">specify whether the function should check for UNC root only or the UNC part only in the path</param>
        /// <returns></returns>
        public static bool IsUNCRoot(string directoryPath, bool isRootOnly = true)
        {
            if (string.IsNullOrWhiteSpace(directoryPath)) return false;

            var uncPath = directoryPath;

            // trim the filename from the path if required
            if (isRootOnly)
            {
                // verifyig the path contains root only (having trailing separator)
                if (!directoryPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    return false;
            }
            else
            {
                // get rid of the path after the 3rd occurrance of backslash
                var pattern = new Regex(@"\\\\[\w.-]+\\");
                // For example, "\\server\share\file.txt" matches "\\server\"; the server name may
                // hold word characters, hyphens and dots.
                var uncPart = pattern.Match(directoryPath);

                if (!uncPart.Success)
                    return false;

                uncPath = uncPart.Value;
            }
            
            // pass the path to see if this is a valid UNC root path
            try
            {
                var uri = new Uri(uncPath);
                // "\\server\" gives IsUnc true and AbsolutePath "/"; "\\server\share\" gives
                // "/share/", so only server-level roots pass.
                if (uri.IsUnc && uri.AbsolutePath == "/" )
                    return true;
            }
            catch
            {
                // Malformed paths make the Uri constructor throw and count as not a root.
                return false;
            }

            return false;
        }

        public static bool IsInstalled(string printerName)
        {
            // Matches against the cached list with exact, case-sensitive comparison.
            return !string.IsNullOrWhiteSpace(printerName) && GetPrinters().Contains(printerName);
        }
            
    }
}
