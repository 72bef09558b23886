using System.Collections.Generic;
using System;
using System.Windows.Forms;
using Seagull.BarTender.Print;

namespace PrintStation.Support
{
    /// <summary>
    /// Provides a list of printer names on the system. This is a singlton
    /// object that is filled when it is first created
    /// </summary>
    public class PrinterNameList : List<string>
    {
        #region Private fields

        /// <summary>
        /// The singleton is created lazily under _listLock. Refresh itself runs without that lock.
        /// </summary>
        static private PrinterNameList _list = null;
        static private object _listLock = new object();

        private Printers _printers;

        #endregion 

        #region Constructor
        private PrinterNameList()
        {
            this.Refresh();
        }
        #endregion
        
        #region Public members
        /// <summary>
        /// The singlton instance of the object. Call Refresh to update the
        /// list of printers
        /// </summary>
        /// <returns>The PrinterNameList list</returns>
        static public PrinterNameList Instance
        {
            get
            {
                lock (_listLock)
                {   // Create the new list if necessary
                    if (_list == null)
                    {
                        _list = new PrinterNameList();
                    }

                    return _list;
                }
            }
        }
        #endregion

        #region Public methods
        public string GetPort(string printerName)
        {
            try
            {
                // Trailing colons are trimmed, so "LPT1:" becomes "LPT1". An unknown printer or
                // any error returns "".
                return _printers[printerName].Port.TrimEnd(':');
            }
            catch
            {
                return "";
            }
        }

        public string GetLocation(string printerName)
        {
            try
            {
                return _printers[printerName].Location;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Refreshes the printer list with all available printers on the system.
        /// </summary>
        public void Refresh()
        {
            try
            {
                // The list is cleared before enumerating, so a failure part way through leaves a
                // partial or empty list. The exception is swallowed.
                this.Clear();
                // Replacing _printers makes GetPort and GetLocation use the latest snapshot.
                _printers = new Printers();

                foreach (Printer p in _printers)
                {
                    this.Add(p.PrinterName);
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion
    }
}
