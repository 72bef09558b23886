using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using BarTender.Services.Integrations.Properties;
using Seagull.Services.PrintScheduler.Contracts;

namespace BarTender.Services.Integrations.Actions
{
    /// <summary>
    /// Contains all settings for a print action.
    /// </summary>
    [Serializable()]
    [XmlRoot("PrintAction")]
    public class PrintAction : PrintActionBase
    {
        #region Constructors

        /// <summary>
        /// Creates the action and assigns default values to all properties.
        /// </summary>
        public PrintAction()
            : base()
        {
            // Runs after the PrintActionBase constructor, so the values set here take precedence.
            InitializeProperties_PrintAction();
        }

        /// <summary>
        /// Initializes all properties to their corresponding default values.
        /// </summary>
        public void InitializeProperties_PrintAction()
        {
            // Set all the default properties.
            Document = string.Empty;
            // Every default here matches the property's DefaultValue attribute. XmlSerializer
            // leaves out a value equal to that attribute, and on load the constructor supplies it
            // again, so changing one without the other changes what a saved file means.
            Printer = string.Empty;
            SaveAfterPrint = true;
            GenerateThumbnail = false;
            // SaveCondition is a free string, not an enum. Text other than the expected values is
            // stored as given.
            SaveCondition = "IfModified";
            CloseDocumentAfterPrint = false;
            PaperTray = string.Empty;
            CopiesPerSerialNumber = string.Empty;
            SerialNumbers = string.Empty;
            RecordRange = string.Empty;
            JobName = string.Empty;
            WaitForPrintJobToComplete = false;
            PrintJobTimeout = 0;
            UseDatabase = true;
            MaximumRetriesOnEngineFailure = 1;
            ResendFailedJobs = true;
            AllowStaticGraphics = true;
            AllowStaticObjects = true;
            AllowVariableDataOptimization = true;
            AllowSerialization = true;
            AllowGraphicsCaching = false;
            AllowFormatCaching = false;
            WarnWhenUsingTrueTypeFonts = false;
            // MediaHandling has no DefaultValue. Whether it is written depends only on
            // ShouldSerializeMediaHandling.
            MediaHandling = new MediaHandling();
            // The collections start empty rather than null, so code can add to them directly.
            // Empty ones are kept out of the XML by the ShouldSerialize methods.
            NamedDataSources = new SerializableBinaryStringDictionary();
            QueryPrompts = new System.Collections.Generic.List<QueryPromptData>();
            RecordSets = new System.Collections.Generic.List<RecordSetData>();
            PrintServer = string.Empty;
            // Unlike the other actions shown, TypeName is not derived from Name here.
            Name = Resources.DefaultValue_PrintAction_Name;
            // "Response" is the variable that receives the print feedback unless another name is
            // set.
            PrintResponseVariable = "Response";
            // 1000 ms is one second between non-interactive polls.
            PollingSleepTime = 1000;
            IsInteractive = false;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The BarTender document (format) file to print from.
        /// </summary>
        [XmlAttribute]
        [DefaultValue("")]
        public string Document { get; set; }

        /// <summary>
        /// Gets or sets the printer name if it should be updated.
        /// </summary>
        [XmlAttribute]
        [DefaultValue("")]
        public string Printer { get; set; }

        /// <summary>
        /// Gets or sets the paper tray name.
        /// </summary>
        [DefaultValue("")]
        [XmlAttribute]
        public string PaperTray { get; set; }

        /// <summary>
        /// Gets or sets whether to save the BarTender document (format file) after printing.
        /// May only be enabled for format and label documents.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(true)]
        public bool SaveAfterPrint { get; set; }

        /// <summary>
        /// Gets or sets whether to generate the BarTender document (format file) thumbnail.
        /// May only be enabled for format and label documents.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(false)]
        public bool GenerateThumbnail { get; set; }

        /// <summary>
        /// Gets or sets the save condition.  Either always, if modified.
        /// </summary>
        [XmlAttribute]
        [DefaultValue("IfModified")]
        public string SaveCondition { get; set; }

        /// <summary>
        /// Gets or sets whether or not the BarTender format (Designer) will be closed after printing.
        /// May only be set to true for format and label documents.
        /// </summary>
        [DefaultValue(false)]
        [XmlAttribute]
        public bool CloseDocumentAfterPrint { get; set; }

        /// <summary>
        /// Gets or sets the copies per serial number.
        /// <para>Accepts data triggers.</para>
        /// </summary>
        [DefaultValue("")]
        [XmlAttribute]
        public string CopiesPerSerialNumber { get; set; }

        /// <summary>
        /// Gets or sets the serial numbers.
        /// <para>Accepts data triggers.</para>
        /// </summary>
        [DefaultValue("")]
        [XmlAttribute]
        public string SerialNumbers { get; set; }

        /// <summary>
        /// Gets or sets the record range in the format "{min}-{max}".
        /// </summary>
        [DefaultValue("")]
        [XmlAttribute]
        public string RecordRange { get; set; }

        /// <summary>
        /// Gets or sets the job name.
        /// </summary>
        [DefaultValue("")]
        [XmlAttribute]
        public string JobName { get; set; }

        /// <summary>
        /// Gets or sets whether or not to pause until the print job is completed.
        /// </summary>
        [DefaultValue(false)]
        [XmlAttribute]
        public bool WaitForPrintJobToComplete { get; set; }

        /// <summary>
        /// Gets or sets the timeout in milliseconds to use when waiting for the print job to complete.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(0)]
        public int PrintJobTimeout { get; set; }

        /// <summary>
        /// Gets or sets whether or not to use the database with the print job.
        /// </summary>
        [DefaultValue(true)]
        [XmlAttribute]
        public bool UseDatabase { get; set; }

        /// <summary>
        /// Gets or sets whether format caching is allowed.
        /// </summary>
        [DefaultValue(false)]
        [XmlAttribute]
        public bool AllowFormatCaching { get; set; }

        /// <summary>
        /// Gets or sets whether graphics caching is allowed.
        /// </summary>
        [DefaultValue(false)]
        [XmlAttribute]
        public bool AllowGraphicsCaching { get; set; }

        /// <summary>
        /// Gets or sets whether serialization is allowed.
        /// </summary>
        [DefaultValue(true)]
        [XmlAttribute]
        public bool AllowSerialization { get; set; }

        /// <summary>
        /// Gets or sets whether static graphics are allowed.
        /// </summary>
        [DefaultValue(true)]
        [XmlAttribute]
        public bool AllowStaticGraphics { get; set; }

        /// <summary>
        /// Gets or sets whether static objects are allowed.
        /// </summary>
        [DefaultValue(true)]
        [XmlAttribute]
        public bool AllowStaticObjects { get; set; }

        /// <summary>
        /// Gets or sets whether variable data optimization is allowed.
        /// </summary>
        [DefaultValue(true)]
        [XmlAttribute]
        public bool AllowVariableDataOptimization { get; set; }
		
        /// <summary>
        /// Gets or sets the option determining whether to show a warning dialog box when a label contains TrueType fonts.
        /// </summary>
        [DefaultValue(false)]
        [XmlAttribute]
        public bool WarnWhenUsingTrueTypeFonts { get; set; }
		
		/// <summary>
		/// Gets or sets how the document handles media being loaded into the system.
		/// </summary>
		[XmlElement]
		public MediaHandling MediaHandling { get; set; }

        /// <summary>
        /// Should the MediaHandling be serialized.
        /// </summary>
        /// <returns>True if the MediaHandling is not null and action is not DriverSettings.</returns>
        public bool ShouldSerializeMediaHandling()
        {
            // A null MediaHandling, or one whose Action is DriverSettings, writes no element. On
            // load the constructor's new MediaHandling() is used instead.
            return MediaHandling != null && MediaHandling.Action != MediaHandlingAction.DriverSettings;
        }

        /// <summary>
        /// Gets or sets the record sets and their import parameters.
        /// </summary>
        [XmlElement]
		public System.Collections.Generic.List<RecordSetData> RecordSets { get; set; }

        /// <summary>
        /// Should the RecordSets be serialized.
        /// </summary>
        /// <returns>True if the RecordSets is not null and contain one or more items.</returns>
        public bool ShouldSerializeRecordSets()
        {
            // A null or empty list writes nothing, so a reload yields the constructor's empty
            // list, never null.
            return RecordSets != null && RecordSets.Count > 0;
        }

		/// <summary>
		/// Gets or sets named data sources to be used by the print job.
		/// </summary>
        public SerializableBinaryStringDictionary NamedDataSources { get; set; }

        /// <summary>
        /// Should the NamedDataSources be serialized.
        /// </summary>
        /// <returns>True if the NamedDataSources is not null and contain one or more items.</returns>
        public bool ShouldSerializeNamedDataSources()
        {
            // NamedDataSources has no XmlElement attribute and is written under its property name,
            // only when it holds at least one entry.
            return NamedDataSources != null && NamedDataSources.Count > 0;
        }

        /// <summary>
        /// Gets or sets the list of query prompts.  Each prompt is bound
        /// by the document name which is the first item of each row.
        /// </summary>
        [XmlElement]
        public System.Collections.Generic.List<QueryPromptData> QueryPrompts { get; set; }

        /// <summary>
        /// Should the QueryPrompts be serialized.
        /// </summary>
        /// <returns>True if the QueryPrompts != null and contain one or more items.</returns>
        public bool ShouldSerializeQueryPrompts()
        {
            // A null or empty list writes nothing. On load the constructor's empty list remains.
            return QueryPrompts != null && QueryPrompts.Count > 0;
        }

        /// <summary>
        /// Gets or sets the print server name.
        /// </summary>
        [XmlAttribute]
        [DefaultValue("")]
        public string PrintServer { get; set; }

        /// <summary>
        /// Gets or sets the name of the variable to assign printing feedback on the PrintActionResponse.
        /// </summary>
        [DefaultValue("Response")]
        [XmlAttribute]
        public string PrintResponseVariable { get; set; }

        /// <summary>
        /// Gets or sets the number of milliseconds to sleep during non-Interactive polling.
        /// </summary>
        [DefaultValue(1000)]
        [XmlAttribute]
        public int PollingSleepTime { get; set; }

        /// <summary>
        /// Gets or sets whether a print engine command is using an interaction event.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(false)]
        public bool IsInteractive { get; set; }

        /// <summary>
        /// Gets or sets the maximum number of times that the job will be retried (submitted) 
        /// following a print engine exception.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(1)]
        public int MaximumRetriesOnEngineFailure { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether or not failed print jobs will be resubmitted.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(true)]
        public bool ResendFailedJobs { get; set; }

        #endregion

        #region Run

        /// <summary>
        /// Prints the document through the print scheduler: on the printer and paper tray, with the
        /// copies per serial number, serial numbers, job name, record range and named data source values
        /// (variables in each replaced by their values), with the media handling, then saves and closes
        /// the document as the save options say. The response variable tells how it ended.
        /// </summary>
        protected override void OnRun(ActionContext context, CancellationToken token)
        {
            var request = new PrintRequest
            {
                DocumentFileName = context.Resolve(Document),
                PrinterName = context.Resolve(Printer),
                PaperTray = context.Resolve(PaperTray),
                IdenticalCopies = ParseCount(context.Resolve(CopiesPerSerialNumber)),
                SerializedLabels = ParseCount(context.Resolve(SerialNumbers)),
                JobName = context.Resolve(JobName),
                UseDatabase = UseDatabase,
                RecordRange = context.Resolve(RecordRange),
                NamedDataSources = NamedDataSources.ToDictionary(pair => pair.Key, pair => context.Resolve(pair.Value)),
                SaveAfterPrint = SaveAfterPrint,
                SaveCondition = SaveCondition,
                CloseDocumentAfterPrint = CloseDocumentAfterPrint
            };
            if (MediaHandling.Action != MediaHandlingAction.DriverSettings)
            {
                request.MediaHandlingAction = MediaHandling.Action.ToString();
                request.MediaHandlingOccurrence = MediaHandling.Occurrence.ToString();
                request.MediaHandlingDataItemType = MediaHandling.DataItemType.ToString();
                request.MediaHandlingDataItemName = MediaHandling.DataItemName;
                request.MediaHandlingIgnoreCase = MediaHandling.IgnoreCase;
                request.MediaHandlingNumberLabels = MediaHandling.NumberLables;
            }

            RunOnPrintScheduler(context, PrintResponseVariable, WaitForPrintJobToComplete ? PrintJobTimeout : 0, scheduler => scheduler.PrintDocument(request));
        }

        /// <summary>
        /// A count given as text; 0 (the document's own) when empty.
        /// </summary>
        private static int ParseCount(string text)
        {
            return string.IsNullOrWhiteSpace(text) ? 0 : int.Parse(text, NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Database record sets and query prompts are not handed to the print scheduler.
        /// </summary>
        internal override void Validate()
        {
            base.Validate();
            ValidatePrintServer(PrintServer);
            if (RecordSets.Count > 0 || QueryPrompts.Count > 0)
            {
                throw NotSupported(RecordSets.Count > 0 ? "RecordSets" : "QueryPrompts");
            }
        }

        #endregion

        /// <summary>
        /// The variables the action sets when it runs, with those of the base.
        /// </summary>
        public override List<VariableInfo> GetOutputVariableInfoList(bool includeCustomVariables)
        {
            return VariableInfo.AddNew(base.GetOutputVariableInfoList(includeCustomVariables), PrintResponseVariable);
        }
    }
}
