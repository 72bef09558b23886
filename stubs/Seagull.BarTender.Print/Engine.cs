// Stand-in for the label print engine SDK: the engine and its open documents.
using System;
using System.Collections.Generic;
using System.IO;

namespace Seagull.BarTender.Print
{
    public enum SaveOptions
    {
        DoNotSaveChanges,
        SaveChanges
    }

    /// <summary>
    /// The print engine. Documents can be opened only while it is started; stopping it closes
    /// every open document without saving.
    /// </summary>
    public class Engine : IDisposable
    {
        public Engine()
        {
            Documents = new Documents(this);
        }

        public Documents Documents { get; private set; }

        internal bool IsStarted { get; private set; }

        public void Start()
        {
            IsStarted = true;
        }

        public void Stop()
        {
            Documents.CloseAll();
            IsStarted = false;
        }

        /// <summary>
        /// Ends the engine at once, e.g. while a task still works on it; open documents are
        /// closed without saving.
        /// </summary>
        public void Terminate()
        {
            Stop();
        }

        public void Dispose()
        {
            if (IsStarted)
                Stop();
        }
    }

    /// <summary>
    /// The documents open in an engine. Opening a file that is already open returns the open
    /// document, with the changes made to it so far.
    /// </summary>
    public class Documents
    {
        private readonly Engine _engine;
        private readonly List<LabelFormatDocument> _open = new List<LabelFormatDocument>();

        internal Documents(Engine engine)
        {
            _engine = engine;
        }

        public LabelFormatDocument Open(string fileName)
        {
            if (!_engine.IsStarted)
                throw new InvalidOperationException("The print engine is not started.");

            string fullPath = Path.GetFullPath(fileName);
            lock (_open)
            {
                LabelFormatDocument document = _open.Find(d => string.Equals(d.FileName, fullPath, StringComparison.OrdinalIgnoreCase));
                if (document == null)
                {
                    document = new LabelFormatDocument(this, fullPath);
                    _open.Add(document);
                }

                return document;
            }
        }

        /// <summary>
        /// Opens the label format's file and applies the print setup the label format sets: a
        /// printer name, and copy counts above zero.
        /// </summary>
        public LabelFormatDocument Open(LabelFormat labelFormat, out Messages messages)
        {
            messages = new Messages();
            LabelFormatDocument document = Open(labelFormat.FileName);

            PrintSetup wanted = labelFormat.PrintSetup;
            if (!string.IsNullOrEmpty(wanted.PrinterName))
                document.PrintSetup.PrinterName = wanted.PrinterName;
            if (wanted.IdenticalCopiesOfLabel > 0)
                document.PrintSetup.IdenticalCopiesOfLabel = wanted.IdenticalCopiesOfLabel;
            if (wanted.NumberOfSerializedLabels > 0)
                document.PrintSetup.NumberOfSerializedLabels = wanted.NumberOfSerializedLabels;

            return document;
        }

        internal void Remove(LabelFormatDocument document)
        {
            lock (_open)
            {
                _open.Remove(document);
            }
        }

        internal void CloseAll()
        {
            LabelFormatDocument[] open;
            lock (_open)
            {
                open = _open.ToArray();
            }

            foreach (LabelFormatDocument document in open)
                document.Close(SaveOptions.DoNotSaveChanges);
        }
    }
}
