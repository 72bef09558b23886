// Stand-in for the label print engine SDK: label documents, label formats and document comments.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Seagull.BarTender.Print.Database;

namespace Seagull.BarTender.Print
{
    /// <summary>
    /// A label document open in an engine. The stand-in reads and writes label documents as XML:
    /// a root element with Encryption and Comment attributes and the elements PrintSetup (with
    /// Performance), PageSetup (with MediaHandling), SubStrings/SubString, Prompts/Prompt,
    /// DatabaseConnections (ODBC, OLEDB, SAPIDoc, TextFile) and QueryPrompts/QueryPrompt, each
    /// setting an attribute named like its property. Whatever else the file holds is kept.
    /// </summary>
    public class LabelFormatDocument
    {
        private readonly Documents _documents;
        private readonly XDocument _file;
        private string _savedState;
        private bool _markedModified;

        internal LabelFormatDocument(Documents documents, string fileName)
        {
            _documents = documents;
            FileName = fileName;
            _file = XDocument.Load(fileName);
            XElement root = _file.Root;

            Encryption = (int?)root.Attribute("Encryption") ?? 0;

            PrintSetup = new PrintSetup { IdenticalCopiesOfLabel = 1, NumberOfSerializedLabels = 1, SupportsIdenticalCopies = true, SupportsSerializedLabels = true };
            DocumentXml.Read(root.Element("PrintSetup"), PrintSetup);
            DocumentXml.Read(root.Element("PrintSetup")?.Element("Performance"), PrintSetup.Performance);

            PageSetup = new PageSetup();
            DocumentXml.Read(root.Element("PageSetup"), PageSetup);
            DocumentXml.Read(root.Element("PageSetup")?.Element("MediaHandling"), PageSetup.MediaHandling);

            SubStrings = new SubStrings();
            foreach (XElement element in Items(root, "SubStrings"))
                SubStrings.Add(DocumentXml.Read(element, new SubString()));

            Prompts = new Prompts();
            foreach (XElement element in Items(root, "Prompts"))
                Prompts.Add((string)element.Attribute("Name"));

            DatabaseConnections = new DatabaseConnections();
            foreach (XElement element in Items(root, "DatabaseConnections"))
                DatabaseConnections.Add(DocumentXml.Read(element, DatabaseConnection.Create(element.Name.LocalName)));
            foreach (XElement element in Items(root, "QueryPrompts"))
                DatabaseConnections.QueryPrompts.Add(DocumentXml.Read(element, new QueryPrompt()));

            _savedState = State().ToString();
        }

        public string FileName { get; private set; }

        /// <summary>
        /// The number of the encryption key set the document is encrypted with; 0 for none.
        /// </summary>
        public int Encryption { get; set; }

        public PrintSetup PrintSetup { get; private set; }

        public PageSetup PageSetup { get; private set; }

        public SubStrings SubStrings { get; private set; }

        public Prompts Prompts { get; private set; }

        public DatabaseConnections DatabaseConnections { get; private set; }

        /// <summary>
        /// True when a setting differs from the file as last read or saved. Setting it to false
        /// takes the current settings as unchanged.
        /// </summary>
        public bool IsModified
        {
            get { return _markedModified || State().ToString() != _savedState; }
            set
            {
                _markedModified = value;
                if (!value)
                    _savedState = State().ToString();
            }
        }

        /// <summary>
        /// Closes the document; SaveOptions.SaveChanges writes the changed settings to its file.
        /// </summary>
        public void Close(SaveOptions saveOptions)
        {
            if (saveOptions == SaveOptions.SaveChanges && IsModified)
                Save();

            _documents.Remove(this);
        }

        /// <summary>
        /// Writes the settings to the document's file; it stays open.
        /// </summary>
        public void Save()
        {
            XElement state = State();
            XElement root = _file.Root;
            foreach (XAttribute attribute in state.Attributes())
                root.SetAttributeValue(attribute.Name, attribute.Value);
            foreach (XElement element in state.Elements())
            {
                root.Elements(element.Name).Remove();
                root.Add(element);
            }

            _file.Save(FileName);
            IsModified = false;
        }

        /// <summary>
        /// Prints by writing a record of the print request: the document, its print setup, its
        /// media handling and its named substrings.
        /// </summary>
        public void Print(Messages messages)
        {
            var lines = new List<KeyValuePair<string, string>>
            {
                Line("Document", FileName),
                Line("Printer", PrintSetup.PrinterName),
                Line("IdenticalCopiesOfLabel", PrintSetup.IdenticalCopiesOfLabel.ToString(CultureInfo.InvariantCulture)),
                Line("NumberOfSerializedLabels", PrintSetup.NumberOfSerializedLabels.ToString(CultureInfo.InvariantCulture)),
                Line("JobName", PrintSetup.JobName),
                Line("UseDatabase", PrintSetup.UseDatabase.ToString()),
                Line("RecordRange", PrintSetup.RecordRange),
                Line("Tray", PageSetup.Tray),
                Line("MediaHandling", PageSetup.MediaHandling.Action + " " + PageSetup.MediaHandling.Occurrence)
            };
            lines.AddRange(SubStrings.Select(s => Line("SubString " + s.Name, s.Value)));
            PrintRecord.Write(lines);
        }

        private static KeyValuePair<string, string> Line(string key, string value)
        {
            return new KeyValuePair<string, string>(key, value);
        }

        private static IEnumerable<XElement> Items(XElement root, string listName)
        {
            XElement list = root.Element(listName);
            return list == null ? Enumerable.Empty<XElement>() : list.Elements();
        }

        /// <summary>
        /// The settings as they would be written to the file.
        /// </summary>
        private XElement State()
        {
            XElement printSetup = DocumentXml.Write("PrintSetup", PrintSetup);
            printSetup.Add(DocumentXml.Write("Performance", PrintSetup.Performance));
            XElement pageSetup = DocumentXml.Write("PageSetup", PageSetup);
            pageSetup.Add(DocumentXml.Write("MediaHandling", PageSetup.MediaHandling));

            return new XElement("LabelFormatDocument",
                new XAttribute("Encryption", Encryption),
                printSetup,
                pageSetup,
                new XElement("SubStrings", SubStrings.Select(s => DocumentXml.Write("SubString", s))),
                new XElement("Prompts", Prompts.Select(p => new XElement("Prompt", new XAttribute("Name", p ?? string.Empty)))),
                new XElement("DatabaseConnections", DatabaseConnections.Select(c => DocumentXml.Write(c.GetType().Name, c))),
                new XElement("QueryPrompts", DatabaseConnections.QueryPrompts.Select(q => DocumentXml.Write("QueryPrompt", q))));
        }
    }

    /// <summary>
    /// A label document named by its file, with the print setup to use when it is opened for a
    /// task. A printer name left empty and copy counts left at zero keep the document's own.
    /// </summary>
    public class LabelFormat
    {
        public LabelFormat(string fileName)
        {
            FileName = fileName;
            PrintSetup = new PrintSetup();
        }

        public string FileName { get; private set; }

        public PrintSetup PrintSetup { get; private set; }
    }

    public static class LabelFormatThumbnail
    {
        /// <summary>
        /// The document's comment, read from its file without an engine; null when it has none.
        /// </summary>
        public static string GetComment(string fileName)
        {
            return (string)XDocument.Load(fileName).Root.Attribute("Comment");
        }
    }

    /// <summary>
    /// Reads and writes the string, number, bool and enum properties of a settings object as
    /// attributes of an element.
    /// </summary>
    internal static class DocumentXml
    {
        internal static T Read<T>(XElement element, T settings)
        {
            if (element == null)
                return settings;

            foreach (PropertyInfo property in SimpleProperties(settings.GetType()))
            {
                XAttribute attribute = element.Attribute(property.Name);
                if (attribute == null)
                    continue;

                Type type = property.PropertyType;
                object value = type.IsEnum ? Enum.Parse(type, attribute.Value) : Convert.ChangeType(attribute.Value, type, CultureInfo.InvariantCulture);
                property.SetValue(settings, value, null);
            }

            return settings;
        }

        internal static XElement Write(string name, object settings)
        {
            var element = new XElement(name);
            foreach (PropertyInfo property in SimpleProperties(settings.GetType()))
            {
                object value = property.GetValue(settings, null);
                if (value != null)
                    element.SetAttributeValue(property.Name, Convert.ToString(value, CultureInfo.InvariantCulture));
            }

            return element;
        }

        private static IEnumerable<PropertyInfo> SimpleProperties(Type type)
        {
            return type.GetProperties().Where(p => p.GetSetMethod(true) != null &&
                (p.PropertyType == typeof(string) || p.PropertyType.IsPrimitive || p.PropertyType.IsEnum));
        }
    }
}
