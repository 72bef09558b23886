using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Xsl;
using BarTender.Services.Integrations.Properties;
using Seagull.Framework.CodeContracts;
using Seagull.Framework.Serialization;
using Seagull.Framework.Utility;
using Seagull.Performance.CounterDataSets;

namespace BarTender.Services.Integrations
{
    /// <summary>
    /// Root of a saved integration. XML from older format versions is upgraded to ThisVersion on
    /// load.
    /// </summary>
    [Serializable]
    [XmlRoot("IntegrationFile")]
    public class IntegrationFile
    {
        /// <summary>
        ///     The most recent version of the integration file format.
        /// </summary>
        public const int ThisVersion = 4;

        /// <summary>
        /// A backing field is needed so the setter can link the group back to this file.
        /// </summary>
        private IntegrationFileActionGroup _actionsGroup;

        /// <summary>
        ///     Uses the static XSL transform function to convert an older integration file into
        ///     a new integration file format.
        /// </summary>
        /// <param name="inputXML">The XML string to convert.</param>
        /// <returns>The XML converted to the current version (4)</returns>
        private static string TransformFromOldVersion(string inputXML)
        {
            try
            {
                var result = inputXML;
                int version = GetIntegrationFileVersion(result);
                switch (version)
                {
                    case 1:
                    case 2:
                        result = XSLTransform(Resources.TransformPriorToVersion3, result);
                        result = XSLTransform(Resources.TransformPriorToVersion4, result);
                        break;

                    case 3:
                        result = XSLTransform(Resources.TransformPriorToVersion4, result);
                        break;
                    default:
                        break;
                }

                return result;
            }
            catch
            {
                return inputXML;
            }
        }

        /// <summary>
        ///     Performs an inline transform of the input data using an XSLT.
        /// </summary>
        /// <param name="xslString">A string that represents an XSL transform file.</param>
        /// <param name="inputXML">An string that represents XML data to transform.</param>
        /// <returns>A string that represents the XML results of the transform.</returns>
        private static string XSLTransform(string xslString, string inputXML)
        {
            // An empty stylesheet or empty input is returned untouched.
            if (string.IsNullOrEmpty(xslString) || string.IsNullOrEmpty(inputXML))
            {
                return inputXML;
            }

            var xslTransform = new XslCompiledTransform();

            using (XmlReader xslStringReader = XmlReader.Create(new StringReader(xslString)))
            {
                xslTransform.Load(xslStringReader);
            }
            {
                // A DTD in the input is ignored rather than rejected.
                var xmlReaderSettings = new XmlReaderSettings {DtdProcessing = DtdProcessing.Ignore};

                using (XmlReader xmlStringReader = XmlReader.Create(new StringReader(inputXML), xmlReaderSettings))
                {
                    var results = new StringBuilder();
                    using (var writer = new StringWriter(results))
                    {
                        xslTransform.Transform(xmlStringReader, null, writer);
                        return results.ToString();
                    }
                }
            }
        }

        private static int GetIntegrationFileVersion(string inputXML)
        {
            if (String.IsNullOrEmpty(inputXML))
            {
                return 1;
            }
            // Takes the first Version attribute on the IntegrationFile start tag. For example,
            // <IntegrationFile Name="a" Version="3"> yields 3. Since "." does not match a line
            // break, the attribute must be on the same line as the tag name.
            var match = Regex.Match(inputXML, "<IntegrationFile.*?Version=\"(\\d+)\"");
            if (!match.Success)
            {
                // Files with no Version are treated as version 1 and receive both transforms.
                return 1; // Old version files did not have a version attribute.
            }

            // Digits too large for int throw here. TransformFromOldVersion turns that into no
            // transform at all.
            return int.Parse(match.Groups[1].Value);
        }

        /// <summary>
        ///     Initializes all properties to their default values.
        /// </summary>
        public IntegrationFile()
        {
            InitializeProperties_IntegrationFile();
        }


        /// <summary>
        /// Initializes integration file properties to their default values.
        /// </summary>
        public void InitializeProperties_IntegrationFile()
        {
            Name = String.Empty;
            Description = String.Empty;
            SourcePath = String.Empty;
            MessagingEnabled = false;
            Actions = new IntegrationFileActionGroup();
            Metadata = new IntegrationFileMetadata();
            // A new file starts at the current version, with OriginalVersion equal to it.
            Version = ThisVersion;
            OriginalVersion = Version;
        }

        /// <summary>
        ///     Gets or sets the name of the integration file.
        /// </summary>
        [DefaultValue("")]
        [XmlAttribute]
        public string Name { get; set; }


        /// <summary>
        ///     Gets or sets the description of the integration.
        /// </summary>
        [DefaultValue("")]
        [XmlElement]
        public string Description { get; set; }


        /// <summary>
        ///     Gets or sets the version of the integration file, used to note which things are old enough to need migrated.
        /// </summary>
        [DefaultValue(1)]
        [XmlAttribute]
        public int Version { get; set; }
        
        /// <summary>
        /// Gets or sets older version number(read only external)
        /// </summary>
        [XmlIgnore]
        public int OriginalVersion { get; private set; }

        /// <summary>
        ///     Gets or sets the unique ID of this integration, used to determine if two integrations are the same.
        /// </summary>
        [XmlAttribute("ID")]
        public Guid GUID { get; set; }

        /// <summary>
        ///     Logs all action messages to the Messaging Engine when set to true.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(false)]
        public bool MessagingEnabled { get; set; }

        /// <summary>
        ///     Determines the deployment method.
        /// </summary>
        [DefaultValue(DeployMethod.Replace)]
        [XmlAttribute]
        public DeployMethod DeployMethod { get; set; }

        /// <summary>
        ///     Determines whether this file can prompt the user for input.
        /// </summary>
        [DefaultValue(false)]
        [XmlAttribute]
        public bool IsInteractive { get; set; }

        /// <summary>
        ///     Gets or sets the unique set of actions that this integration will execute when triggered.
        /// </summary>
        [XmlElement("ActionGroup")]
        public IntegrationFileActionGroup Actions
        {
            get { return _actionsGroup; }
            set
            {
                // Links the group back to this file. Assigning null throws NullReferenceException
                // here.
                _actionsGroup = value;
                _actionsGroup.IntegrationFile = this;
            }
        }

        /// <summary>
        ///     Gets or sets other custom properties that may be read by this integration.
        /// </summary>
        [XmlElement]
        public IntegrationFileMetadata Metadata { get; set; }

        [XmlElement]
        public string SourcePath { get; set; }

        /// <summary>
        ///     Hash of the serialized file: equal checksums mean equal content.
        /// </summary>
        [XmlIgnore]
        public string Checksum
        {
            get { return StringUtility.ComputeHash(ToXML()); }
        }

        /// <summary>
        ///     Creates and initializes a new IntegrationFile from an XML String.
        ///     Older file versions are transformed to the current version.
        /// </summary>
        /// <param name="xml">The xml string to load.</param>
        /// <returns>An initialized IntegrationFile object.</returns>
        public static IntegrationFile FromXML(string xml)
        {
            if (string.IsNullOrEmpty(xml))
            {
                throw new ArgumentException("The xml string must not be empty or null.");
            }

            // OriginalVersion records the Version as deserialized after any transform. Version is
            // then forced to ThisVersion, so the next save writes 4.
            IntegrationFile integrationFile = Serializer.FromString<IntegrationFile>(TransformFromOldVersion(xml));
            integrationFile.OriginalVersion = integrationFile.Version;
            integrationFile.Version = ThisVersion;
            // The tag name is set after loading and again before every save, so properties are
            // always read and written under "Properties".
            integrationFile.Metadata.PropertiesDictionary.VariableTagName = "Properties";

            return integrationFile;
        }

        /// <summary>
        ///     Loads an integration file from a document on disk. A file that names no source path gets
        ///     the document's path.
        /// </summary>
        public static IntegrationFile LoadDocument(string fileName)
        {
            IntegrationFile integrationFile = FromXML(File.ReadAllText(fileName));
            if (string.IsNullOrEmpty(integrationFile.SourcePath))
            {
                integrationFile.SourcePath = fileName;
            }

            return integrationFile;
        }

        /// <summary>
        ///     Finds an action by its ID within the integration with the given ID (the integration itself
        ///     included), or within the whole file when that ID is empty; null when there is none.
        /// </summary>
        public IntegrationAction FindAction(Guid integrationGUID, Guid actionGUID)
        {
            IntegrationAction scope = integrationGUID == Guid.Empty ? Actions : (IntegrationAction)FindIntegration(integrationGUID);
            return scope == null ? null : FindAction(scope, actionGUID);
        }

        /// <summary>
        ///     Finds an integration of the file by its ID; null when there is none.
        /// </summary>
        public Integration FindIntegration(Guid integrationGUID)
        {
            return FindAction(Actions, integrationGUID) as Integration;
        }

        private static IntegrationAction FindAction(IntegrationAction action, Guid actionGUID)
        {
            if (action.GUID == actionGUID)
            {
                return action;
            }

            IEnumerable<IntegrationAction> children = action is ActionGroup ? ((ActionGroup)action).Actions
                : action is Integration ? new IntegrationAction[] { ((Integration)action).Actions }
                : Enumerable.Empty<IntegrationAction>();
            return children.Select(child => FindAction(child, actionGUID)).FirstOrDefault(found => found != null);
        }

        /// <summary>
        ///     Puts the integration in the place of the file's integration with the same ID, which is
        ///     stopped first; false when the file has no such integration.
        /// </summary>
        public bool Replace(Integration integration)
        {
            int index = Actions.Actions.FindIndex(action => action.GUID == integration.GUID);
            if (index < 0)
            {
                return false;
            }

            IntegrationAction replaced = Actions.Actions[index];
            replaced.Cancel();
            replaced.Wait();
            Actions.Actions[index] = integration;
            integration.Parent = Actions;
            return true;
        }

        /// <summary>
        ///     Inserts an action into the file's actions at the index; a negative or too large index adds it
        ///     at the end.
        /// </summary>
        public void Add(IntegrationAction action, int index)
        {
            Actions.Add(action, index);
        }

        /// <summary>
        ///     Removes an integration from the file; false when the file does not hold it.
        /// </summary>
        public bool Remove(Integration integration)
        {
            return Actions.Remove(integration);
        }

        /// <summary>
        ///     Closes the file: every run of its actions still going on is asked to stop.
        /// </summary>
        public void Close()
        {
            Actions.ForEach(action => action.Cancel());
        }

        /// <summary>
        ///     Gives the file and every action in it a new ID, so that a copy is told apart from its
        ///     source.
        /// </summary>
        public void GenerateNewGUIDs()
        {
            GUID = Guid.NewGuid();
            GenerateNewGUIDs(Actions);
        }

        /// <summary>
        ///     Gives the action and every action within it a new ID.
        /// </summary>
        public static void GenerateNewGUIDs(IntegrationAction action)
        {
            foreach (IntegrationAction each in action.SelfAndDescendants())
            {
                each.GUID = Guid.NewGuid();
            }
        }

        /// <summary>
        ///     The variables the file gives every integration: its name, path and folder (from the
        ///     source path) and the variables the service sets at run time, with design-time values.
        /// </summary>
        public List<VariableInfo> GetBuiltInVariableInfoList()
        {
            string path = SourcePath ?? string.Empty;
            DateTime now = DateTime.Now;
            var values = new Dictionary<string, object>
            {
                { VariableNames.IntegrationFileName, System.IO.Path.GetFileName(path) },
                { VariableNames.IntegrationFileNameWithoutExtension, System.IO.Path.GetFileNameWithoutExtension(path) },
                { VariableNames.IntegrationFilePath, path },
                { VariableNames.IntegrationFileFolder, path.Length == 0 ? string.Empty : System.IO.Path.GetDirectoryName(path) },
                { VariableNames.CurrentTime, now.ToLongTimeString() },
                { VariableNames.CurrentTimeHour, now.Hour.ToString() },
                { VariableNames.CurrentTimeMinute, now.Minute.ToString() },
                { VariableNames.CurrentTimeSeconds, now.Second.ToString() },
                { VariableNames.CurrentDate, now.ToShortDateString() },
                { VariableNames.CurrentDateDay, now.Day.ToString() },
                { VariableNames.CurrentDateMonth, now.Month.ToString() },
                { VariableNames.CurrentDateYear, now.Year.ToString() },
                { VariableNames.DefaultPrinterName, string.Empty },
                { VariableNames.ComputerName, Environment.MachineName },
                { VariableNames.UserName, Environment.UserName },
                { VariableNames.ApplicationName, AppDomain.CurrentDomain.FriendlyName }
            };
            return values.Select(pair => new VariableInfo(pair.Key, typeof(string), pair.Value)).ToList();
        }

        /// <summary>
        ///     The variables defined on the file.
        /// </summary>
        public List<VariableInfo> GetCustomVariableInfoList()
        {
            return VariableInfo.FromDictionary(Actions.Private_VariableDictionary);
        }

        /// <summary>
        ///     Creates the performance counter of each integration of the file (the events it has
        ///     processed), named by the integration's ID, and writes one line per counter to the log.
        /// </summary>
        public void CreatePerformanceCounters(StringBuilder log)
        {
            foreach (Integration integration in Actions.Actions.OfType<Integration>())
            {
                CounterDataSetManager.CreateNewCounterDataSet(integration.GUID.ToString());
                log.AppendFormat("{0}: events processed ({1})", integration.Name, integration.GUID).AppendLine();
            }
        }

        /// <summary>
        ///     Removes the performance counters of the file's integrations.
        /// </summary>
        public void RemovePerformanceCounters()
        {
            foreach (Integration integration in Actions.Actions.OfType<Integration>())
            {
                CounterDataSetManager.RemoveCounterDataSet(integration.GUID.ToString());
            }
        }

        /// <summary>
        ///     Serializes the object to an xml string.
        /// </summary>
        /// <returns>the serialized xml as a string</returns>
        public virtual string ToXML()
        {
            Metadata.PropertiesDictionary.VariableTagName = "Properties";
            return Serializer.ToString(this);
        }


        public bool ShouldSerializeMetadata()
        {
            // XmlSerializer leaves out Metadata when it holds no properties.
            return Metadata.PropertiesDictionary.Count >= 1;
        }

        public bool ShouldSerializeActions()
        {
            // The group is left out when it has no child actions, even if it carries variables or
            // a description.
            return Actions.Count >= 1;
        }
    }
}
