/*
 * Runs one print request as a print server task. OnRun opens the document named by the request,
 * applies the request's settings through Apply, prints, and saves when the request's save
 * condition holds. The document is closed without saving, when the request asks for it, even if a
 * step throws. Apply changes only what the request gives: empty texts and zero counts keep the
 * document's own settings, and every named data source value must match a named substring in the
 * document.
 */
using System;
using System.Collections.Generic;
using Seagull.BarTender.Print;
using Seagull.BarTender.PrintServer.Tasks;
using Seagull.Services.PrintScheduler.Contracts;

namespace Seagull.Services.PrintScheduler.Server
{
    /// <summary>
    /// Prints a label document with the settings of a print request: the document is opened in the
    /// engine, given the request's print setup, named data source values and media handling, printed,
    /// then saved and closed as the request says.
    /// </summary>
    internal class PrintRequestTask : Task
    {
        private readonly PrintRequest _request;

        public PrintRequestTask(PrintRequest request)
        {
            _request = request;
        }

        protected override bool OnRun()
        {
            // The document is opened before the try, so an open that fails leaves nothing to
            // close.
            LabelFormatDocument document = Engine.Documents.Open(_request.DocumentFileName);
            try
            {
                // Apply can throw, for example when a named data source is missing; the finally
                // block still closes the document if asked.
                Apply(document);
                document.Print(messages);
                // The condition names are compared exactly and case-sensitively. With
                // "IfSerialized", 5 serialized labels saves and 1 does not. Any other name never
                // saves.
                if (_request.SaveAfterPrint && (_request.SaveCondition == "Always" ||
                    (_request.SaveCondition == "IfSerialized" && document.PrintSetup.NumberOfSerializedLabels > 1) ||
                    (_request.SaveCondition == "IfModified" && document.IsModified)))
                {
                    document.Save();
                }
            }
            finally
            {
                if (_request.CloseDocumentAfterPrint)
                {
                    // Closing discards any changes not yet saved, while a Save above has already
                    // been written. Without this flag the document stays open in the engine.
                    document.Close(SaveOptions.DoNotSaveChanges);
                }
            }

            // The task always reports success here; failures come out as exceptions from the calls
            // above.
            return true;
        }

        /// <summary>
        /// Gives the document the request's settings; empty text and counts of 0 keep its own.
        /// </summary>
        /// <exception cref="ArgumentException">The document has no named data source of a name the request gives.</exception>
        private void Apply(LabelFormatDocument document)
        {
            PrintSetup printSetup = document.PrintSetup;
            if (!string.IsNullOrEmpty(_request.PrinterName))
                printSetup.PrinterName = _request.PrinterName;
            if (_request.IdenticalCopies > 0)
                printSetup.IdenticalCopiesOfLabel = _request.IdenticalCopies;
            if (_request.SerializedLabels > 0)
                printSetup.NumberOfSerializedLabels = _request.SerializedLabels;
            if (!string.IsNullOrEmpty(_request.JobName))
                printSetup.JobName = _request.JobName;
            if (!string.IsNullOrEmpty(_request.RecordRange))
                printSetup.RecordRange = _request.RecordRange;
            // UseDatabase is always copied, even when false, unlike the optional settings around
            // it.
            printSetup.UseDatabase = _request.UseDatabase;
            if (!string.IsNullOrEmpty(_request.PaperTray))
                document.PageSetup.Tray = _request.PaperTray;

            // A null dictionary is treated as empty, so no values are set.
            foreach (KeyValuePair<string, string> value in _request.NamedDataSources ?? new Dictionary<string, string>())
            {
                // Only named substrings are searched, and names match in any case, so the key
                // "serial" finds a substring called "Serial".
                SubString subString = document.SubStrings.Find(candidate => candidate.Type == SubstringType.Named && string.Equals(candidate.Name, value.Key, StringComparison.OrdinalIgnoreCase));
                if (subString == null)
                    throw new ArgumentException(string.Format("The document {0} has no named data source {1}.", _request.DocumentFileName, value.Key));
                subString.Value = value.Value;
            }

            // Media handling is changed only when an action is given. The three enum names are
            // then parsed case-sensitively with Enum.Parse, so a null or unknown name throws.
            if (!string.IsNullOrEmpty(_request.MediaHandlingAction))
            {
                MediaHandling mediaHandling = document.PageSetup.MediaHandling;
                mediaHandling.Action = (MediaHandlingActions)Enum.Parse(typeof(MediaHandlingActions), _request.MediaHandlingAction);
                mediaHandling.Occurrence = (MediaHandlingOccurrences)Enum.Parse(typeof(MediaHandlingOccurrences), _request.MediaHandlingOccurrence);
                mediaHandling.DataItemType = (MediaHandlingDataItemTypes)Enum.Parse(typeof(MediaHandlingDataItemTypes), _request.MediaHandlingDataItemType);
                mediaHandling.DataItemName = _request.MediaHandlingDataItemName;
                mediaHandling.IgnoreCase = _request.MediaHandlingIgnoreCase;
                mediaHandling.NumberLabels = _request.MediaHandlingNumberLabels;
            }
        }
    }
}
