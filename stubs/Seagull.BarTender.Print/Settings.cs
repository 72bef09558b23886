// Stand-in for the label print engine SDK: the settings of a label document (print setup, page setup, substrings, prompts).
using System.Collections.Generic;

namespace Seagull.BarTender.Print
{
    public class PrintSetup
    {
        public PrintSetup()
        {
            Performance = new Performance();
        }

        public string PrinterName { get; set; }

        public int IdenticalCopiesOfLabel { get; set; }

        public int NumberOfSerializedLabels { get; set; }

        /// <summary>
        /// True when the document prints identical copies without a set number.
        /// </summary>
        public bool IsIdenticalCopiesUnlimited { get; set; }

        /// <summary>
        /// True when the document prints serialized labels without a set number.
        /// </summary>
        public bool IsNumberSerializedLabelsUnlimited { get; set; }

        /// <summary>
        /// False when the document's design has no identical copies setting.
        /// </summary>
        public bool SupportsIdenticalCopies { get; internal set; }

        /// <summary>
        /// False when the document's design has no serialization.
        /// </summary>
        public bool SupportsSerializedLabels { get; internal set; }

        /// <summary>
        /// True when the document asks for its prompts' values at print time.
        /// </summary>
        public bool EnablePrompting { get; set; }

        public string JobName { get; set; }

        public bool UseDatabase { get; set; }

        /// <summary>
        /// The database records to print, e.g. "1-5,8"; empty for all.
        /// </summary>
        public string RecordRange { get; set; }

        public Performance Performance { get; private set; }
    }

    public class Performance
    {
        public bool AllowFormatCaching { get; set; }

        public bool AllowGraphicsCaching { get; set; }

        public bool AllowSerialization { get; set; }

        public bool AllowStaticGraphics { get; set; }

        public bool AllowStaticObjects { get; set; }

        public bool AllowVariableDataOptimization { get; set; }

        public bool WarnWhenUsingTrueTypeFonts { get; set; }
    }

    public class PageSetup
    {
        public PageSetup()
        {
            MediaHandling = new MediaHandling();
        }

        /// <summary>
        /// The paper tray of the printer; empty for the driver's default.
        /// </summary>
        public string Tray { get; set; }

        public MediaHandling MediaHandling { get; private set; }
    }

    public enum MediaHandlingActions
    {
        DriverSettings,
        PageBreak,
        Pause,
        WaitForLabelTakenSensor,
        Cut,
        CutAndPause,
        PartialCut,
        PartialCutAndPause
    }

    public enum MediaHandlingOccurrences
    {
        AtEndOfPrintJob,
        AfterEveryPage,
        AfterEveryRecord,
        AfterAllIdenticalCopies,
        AfterDataChange,
        AfterNumberOfLabels
    }

    public enum MediaHandlingDataItemTypes
    {
        DatabaseField,
        NamedDataSource,
        ObjectValue
    }

    /// <summary>
    /// What the printer does with the media (cut, pause, ...) and when: e.g. after every data
    /// change of the item DataItemName, or after NumberLabels labels.
    /// </summary>
    public class MediaHandling
    {
        public MediaHandlingActions Action { get; set; }

        public MediaHandlingOccurrences Occurrence { get; set; }

        public MediaHandlingDataItemTypes DataItemType { get; set; }

        public string DataItemName { get; set; }

        public bool IgnoreCase { get; set; }

        public int NumberLabels { get; set; }
    }

    /// <summary>
    /// A named substring (named data source) is one whose value can be set by name. Both names
    /// of the kind are in use.
    /// </summary>
    public enum SubstringType
    {
        Named,
        RegularSubstring = Named
    }

    public class SubString
    {
        internal SubString()
        {
        }

        public string Name { get; internal set; }

        public SubstringType Type { get; internal set; }

        public string Value { get; set; }
    }

    public class SubStrings : List<SubString>
    {
        internal SubStrings()
        {
        }
    }

    /// <summary>
    /// The names of the document's data entry prompts.
    /// </summary>
    public class Prompts : List<string>
    {
        internal Prompts()
        {
        }
    }
}
