// Stand-in for the label print engine SDK: the engine and its open documents.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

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
    /// document, with the changes made to it so far. Enumerating lists the open documents.
    /// </summary>
    public class Documents : IEnumerable<LabelFormatDocument>
    {
        private readonly Engine _engine;
        private readonly List<LabelFormatDocument> _open = new List<LabelFormatDocument>();
        private readonly Dictionary<LabelFormatDocument, DateTime> _lastUse = new Dictionary<LabelFormatDocument, DateTime>();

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
                    CloseUnused();
                    _open.Add(document);
                }

                _lastUse[document] = DateTime.Now;
                return document;
            }
        }

        /// <summary>
        /// The most documents kept open; opening one more closes the one used longest ago, without
        /// saving. 0 for no limit.
        /// </summary>
        public int Limit { get; set; }

        /// <summary>
        /// Documents not used for this many minutes are closed, without saving, when another
        /// document is opened. 0 keeps them open.
        /// </summary>
        public int IdleMinutes { get; set; }

        public IEnumerator<LabelFormatDocument> GetEnumerator()
        {
            lock (_open)
            {
                return _open.ToList().GetEnumerator();
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Makes room for one more document as Limit and IdleMinutes say.
        /// </summary>
        private void CloseUnused()
        {
            List<LabelFormatDocument> byUse = _open.OrderBy(d => _lastUse[d]).ToList();
            int toClose = Limit > 0 ? Math.Max(0, byUse.Count + 1 - Limit) : 0;
            DateTime idleSince = DateTime.Now.AddMinutes(-IdleMinutes);
            foreach (LabelFormatDocument document in byUse.Where((d, i) => i < toClose || (IdleMinutes > 0 && _lastUse[d] < idleSince)))
            {
                document.Close(SaveOptions.DoNotSaveChanges);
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
                _lastUse.Remove(document);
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
