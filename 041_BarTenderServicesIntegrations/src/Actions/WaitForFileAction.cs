using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Threading;
using Seagull.Repository;
using Seagull.Framework.Serialization;
using Seagull.Framework;
using Seagull.Framework.Threading;
using BarTender.Services.Integrations.Integrations;
using System.Runtime.CompilerServices;
using Seagull.Framework.Utility;
using Microsoft.SqlServer.Server;
using SerializableStringDictionary = Seagull.Framework.Serialization.SerializableStringDictionary;
using BarTender.Services.Integrations;
using System.Xml.Schema;

namespace BarTender.Services.Integrations.Actions
{
    /// <summary>
    /// An action for polling or being notified of a file.
    /// </summary>
    [Serializable]
    [XmlRoot("WaitForFileAction")]
    public class WaitForFileAction : IntegrationAction, IFileFolderOptions
    {
        /// <summary>
        /// The method used to initialize the object's properties.
        /// It is used by the default constructor, but never called at all for the built-in
        /// types after they are deserialized. This approach improves deserialization performance.
        /// </summary>
        public void InitializeProperties_WaitForFileAction()
        {
            // Each value here equals the property's DefaultValue attribute, so unchanged
            // properties are left out of the XML and restored by this method on read. The two must
            // change together.
            this.DetectionMethod = DetectionMethod.NotificationPolling;
            // 1000 ms means one poll per second.
            this.PollingInterval = 1000;
            // ScanFolder starts non-null, but a caller can still set it to null.
            // CanUseNotificationDetectionMethod allows for that.
            this.ScanFolder = new FolderTarget();
            this.Filter = string.Empty;
            this.FilterType = FilterType.Wildcard;
            this.IncludeSubFolders = false;
            // Created empty so sort items can be added directly. An empty list is written as an
            // empty DetectedFileSortOrderItems element, while null writes nothing.
            this.DetectedFileSortOrderList = new List<SortOrderItem>();
            this.DetectedFileMinimumSize = 0;
            // The minimum and maximum sizes are int byte counts, so neither bound can exceed
            // 2,147,483,647 bytes, just under 2 GB.
            this.DetectedFileMaximumSize = -1;
            // The age is an int of milliseconds, which caps it at 2,147,483,647 ms, about 24.8
            // days.
            this.DetectedFileAge = 0;
            this.OutputVariableName = "FileName";

            this.Name = Properties.Resources.DefaultValue_WaitForFileAction_Name;
            // TypeName is derived from Name, so Name is set first.
            this.TypeName = MakeActionTypeName(this.Name);
        }

        /// <summary>
        /// Constructor that allows us to initialize data
        /// </summary>
        public WaitForFileAction()
            : base()
        {
            // Runs after the IntegrationAction constructor, so these values replace base defaults.
            InitializeProperties_WaitForFileAction();
        }

        /// <summary>
        /// The method used to position and monitor a folder for new files that is specified with the
        /// <see cref="WaitForFileAction.ScanFolder"/> property. The choices are for notification or for polling. 
        /// Notification is quicker and lower overhead, but subject to possible 
        /// missed file changes in the event of a very high volume of changes. The file system API do not guarantee
        /// that there will not be rare times that notifications are lost. Therefore, for extremely critical applications,
        /// the best option is polling.
        /// </summary>
        [XmlAttribute()]
        [DefaultValue(DetectionMethod.NotificationPolling)]
        public DetectionMethod DetectionMethod
        {
            get;
            set;
        }

        [XmlIgnore()]
        public bool CanUseNotificationDetectionMethod
        {
            get
            {
                // Computed and never serialized. It is false when ScanFolder is null or its
                // FileSystem is not a LocalFileSystem.
                return this.ScanFolder != null && this.ScanFolder.FileSystem is LocalFileSystem;
            }
        }

        /// <summary>
        /// The scan interval in milliseconds that the specified <see cref="WaitForFileAction.ScanFolder"/> 
        /// SHOULD perform when <see cref="WaitForFileAction.DetectionMethod"/> is set to <see cref="DetectionMethod.Polling"/> 
        /// or <see cref="DetectionMethod.NotificationPolling"/>.
        /// </summary>
        [DefaultValue(1000)]
        [XmlAttribute()]
        public int PollingInterval
        {
            get;
            set;
        }

        /// <summary>
        /// The location to monitor for new files. This folder can be either a standard Windows file system, 
        /// or any other file system defined by a <see cref="FileSystem"/>.
        /// </summary>
        [XmlElement()]
        public FolderTarget ScanFolder
        {
            get;
            set;
        }

        /// <summary>
        /// The filter that determines which files are detected in the scanned <see cref="WaitForFileAction.ScanFolder"/>. 
        /// If the filter is not an empty string or null, these variables are supported by the filter syntax.
        ///     ANY: Any value.
        ///     ***** or ANYXDIGITS: One or more hexadecimal digits (case insensitive).
        ///     0-9a-fA-F :  Matches one character in the range following the hyphen set.
        ///     ANYNUM or $ :  One or more consecutive decimal digits.
        ///     ANYINT or %d :  An decimal integer, optionally preceded by a unary minus.
        ///     ANYMONEY :  A monetary value, optionally preceded by a unary minus and a currency symbol.
        ///     ANYPERCENT :  A percent value, optionally preceded by a unary minus.
        ///     ANYFLOAT or #e :  A value in standard decimal or scientific notation, optionally preceded by 
        ///                       a unary minus.
        ///     ANYLOWER :  Matches any lower case alphabetical character.
        ///     ANYUPPER :  Matches any upper case alphabetical character. 
        ///     ANYALPHA :  Matches any alphabetical character.
        ///     ANYALPHANUM :  Matches any alphabetical or numeric character.
        ///     ANYCHAR :  matches any character.   
        /// 
        ///     Also included are special characters of Java regular expressions.
        ///         .(pattern)
        ///            Allow an arbitrary group of patterns to be anything for the purposes of parsing.
        ///      * :  Zero or more of the immediately preceding character.
        ///      + :  One or more of the immediately preceding character.
        ///      ? :  Zero or one of the immediately preceding character.
        ///     {n} : Exactly n instances of the immediately preceding character.
        ///     {n,} : Atleast n instance of the immediately preceding character.
        ///     {n, m} : n to m instances of the immediately preceding character.
        ///     {n, *} : n or more instances of the immediately preceding character.
        /// </summary>
        [DefaultValue("")]
        [XmlAttribute()]
        public string Filter
        {
            get;
            set;
        }

        /// <summary>
        /// The syntax used to interpret the specified <see cref="WaitForFileAction.Filter"/> property.
        /// </summary>
        [XmlAttribute()]
        [DefaultValue(FilterType.Wildcard)]
        public FilterType FilterType
        {
            get;
            set;
        }

        /// <summary>
        /// Whether to recursively scan one directory, or to descend to each subdirectory in the 
        /// scanned hierarchy.
        /// </summary>
        [XmlAttribute()]
        [DefaultValue(false)]
        public bool IncludeSubFolders
        {
            get;
            set;
        }

        /// <summary>
        /// The sort order to use when processing the files found in the specified <see cref="WaitForFileAction.ScanFolder"/>. 
        /// The list specifies the available fields to sort on.
        /// </summary>
        [XmlArray("DetectedFileSortOrderItems")]
        [XmlArrayItem("SortOrderItem")]
        public List<SortOrderItem> DetectedFileSortOrderList
        {
            get;
            set;
        }

        /// <summary>
        /// The minimum size in bytes that a new file must have before the new file will be used for processing.
        /// </summary>
        [XmlAttribute()]
        [DefaultValue(0)]
        public int DetectedFileMinimumSize
        {
            get;
            set;
        }

        /// <summary>
        /// The maximum size in bytes that a new file must have before the new file will be used for processing.
        /// </summary>
        [XmlAttribute()]
        [DefaultValue(-1)]
        public int DetectedFileMaximumSize
        {
            get;
            set;
        }

        /// <summary>
        /// Allows you to specify the minimum age in milliseconds that a new file must have before the 
        /// new file will be used for processing.
        /// </summary>
        [DefaultValue(0)]
        [XmlAttribute()]
        public int DetectedFileAge
        {
            get;
            set;
        }

        /// <summary>
        /// The variable where the full path to file is placed. Other actions can use this variable.
        /// </summary>
        [XmlElement()]
        [DefaultValue("FileName")]
        public SerializableString OutputVariableName
        {
            get;
            set;
        }

        /// <summary>
        /// Waits until a file the filter takes is in the scan folder (see <see cref="FileDetector"/>) and
        /// sets the output variable to its path; with a timeout, fails when none came in time.
        /// </summary>
        protected override void OnRun(ActionContext context, CancellationToken token)
        {
            Detect(context, token);
        }

        /// <summary>
        /// Waits for the file as <see cref="OnRun"/> does; returns it.
        /// </summary>
        /// <exception cref="TimeoutException">No file came within the timeout.</exception>
        internal RepositoryFile Detect(ActionContext context, CancellationToken token)
        {
            using (var detector = new FileDetector(this, this.DetectedFileSortOrderList, context))
            {
                RepositoryFile file = detector.WaitForFile(this.Timeout, token);
                if (file == null)
                {
                    throw new TimeoutException(string.Format("{0}: no file came into {1} within {2} ms.", this.Name, detector.FolderPath, this.Timeout));
                }

                if (!string.IsNullOrEmpty(this.OutputVariableName))
                {
                    context.Variables[this.OutputVariableName] = file.FullName;
                }

                return file;
            }
        }

        /// <summary>
        /// The variables the action sets when it runs, with those of the base.
        /// </summary>
        public override List<VariableInfo> GetOutputVariableInfoList(bool includeCustomVariables)
        {
            return VariableInfo.AddNew(base.GetOutputVariableInfoList(includeCustomVariables), OutputVariableName);
        }
    }
}
