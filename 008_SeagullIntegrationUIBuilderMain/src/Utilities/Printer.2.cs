using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing.Printing;
using System.Text.RegularExpressions;
using System.Threading;
using System.IO;

namespace Seagull.IntegrationUI.Builder.Main.Utilities
{
   public class Printer
   {
      /// <summary>
      /// Filled once on first call and never refreshed, so printers added or removed while the
      /// program runs are not seen.
      /// </summary>
      static List<string> _installedPrinters;

      /// <summary>
      /// Returns the cached list itself, sorted by name; callers that change it change it for
      /// everyone.
      /// </summary>
      public static List<string> GetPrinters()
      {
         if( _installedPrinters == null )
         {
            _installedPrinters =
               PrinterSettings.InstalledPrinters.Cast<string>().OrderBy( printerName => printerName ).ToList();
         }

         return _installedPrinters;
      }

      /// <summary>
      /// Returns the Upper tray if the printer has one, else the first tray with RawKind below
      /// 1000, else an empty string.
      /// </summary>
      public static string GetDefaultPaperTray( string printer )
      {
         string upperTray = String.Empty;
         PrinterSettings printerSettings = new PrinterSettings();

         printerSettings.PrinterName = printer;

         // An Upper tray found later in the list still wins over a fallback already picked.
         foreach( PaperSource tray in printerSettings.PaperSources )
         {
            if( tray.Kind == PaperSourceKind.Upper )
            {
               //found the tray. We are done.
               return tray.SourceName;
            }

            //if we haven't found the upper tray yet, grab the first legit one
            if( String.IsNullOrEmpty( upperTray ) && tray.RawKind < 1000 ) //tray rawkind below 1000 are legit trays
            {
               upperTray = tray.SourceName;
            }
         }

         return upperTray;
      }

      /// <summary>
      /// Fills paperTrays with every tray whose RawKind is below 1000 and returns the tray to
      /// preselect. A blank printer name gives an empty list and an empty string.
      /// </summary>
      public static string GetPaperTrays( string printer, out List<string> paperTrays, CancellationToken cancelToken )
      {
         paperTrays = new List<string>();
         string upperTray = String.Empty;

         if( String.IsNullOrWhiteSpace( printer ) )
         {
            return upperTray;
         }

         PrinterSettings printerSettings = new PrinterSettings();

         printerSettings.PrinterName = printer;

         foreach( PaperSource tray in printerSettings.PaperSources )
         {
            // Checked once per tray, so cancellation leaves paperTrays partly filled when the
            // exception is thrown.
            cancelToken.ThrowIfCancellationRequested();

            // Unlike GetDefaultPaperTray this does not stop here, because the full list is still
            // needed.
            if( tray.Kind == PaperSourceKind.Upper )
            {
               //found the tray. We are done.
               upperTray = tray.SourceName;
            }

            if( tray.RawKind < 1000 ) //tray rawkind below 1000 are legit trays
            {
               paperTrays.Add( tray.SourceName );
            }
         }

         //just in case upper tray was not found (design says always a tray to put in even if no trays)
         //put in the first one if at least one exists.
         if( String.IsNullOrWhiteSpace( upperTray ) && paperTrays.Count > 0 )
         {
            upperTray = paperTrays[0];
         }

         return upperTray;
      }

      /// <summary>
      /// With isRootOnly the path must end in a separator; otherwise only the leading "\\machine\"
      /// part is tested. Null, blank or unparsable input gives false.
      /// </summary>
      public static bool IsUNCRoot( string directoryPath, bool isRootOnly = true )
      {
         if( String.IsNullOrWhiteSpace( directoryPath ) )
         {
            return false;
         }

         string directoryPathToTest = directoryPath;

         if ( isRootOnly ) //if testing for "\\yourserver\x$" (not x$\anotherfolder)
         {
            if( !directoryPath.EndsWith( Path.DirectorySeparatorChar.ToString() ) )
            {
               return false;
            }
         }
         else //if testing for "\\yourserver\x$...whatever" 
         {
            // Machine names may hold letters, digits, underscores, hyphens and dots.
            Regex machineRegex = new Regex( @"\\\\[\w.-]+\\" );
            Match match = machineRegex.Match( directoryPath );

            if( !match.Success )
            {
               return false;
            }

            directoryPathToTest = match.Value;
         }

         try
         {
            Uri uri = new Uri( directoryPathToTest );

            // A UNC path that names a folder below the root has a longer AbsolutePath and is
            // rejected.
            if( !uri.IsUnc || uri.AbsolutePath != @"/" )
            {
               return false;
            }
         }
         catch
         {
            return false;
         }

         return true;
      }

      public static bool IsInstalled( string printerName )
      {
        // Uses the cached list, so a printer installed after the first lookup reports as not
        // installed.
        return !String.IsNullOrWhiteSpace( printerName ) && GetPrinters().Contains( printerName );
      }
   }
}
