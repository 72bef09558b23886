using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Remoting;
using System.Text;
using System.Xml.Serialization;
using BarTender.Services;
using Seagull.Framework.Serialization;
using Seagull.Framework.Utility;
using System.ServiceModel.Web;


namespace BarTender.Services.Integrations
{
    /// <summary>
    /// A state XML message for Integrations. This can be used to recover the state of  
    /// one task and throw the job to another resource.
    /// </summary>
    [Serializable()]
    [XmlRoot("IntegrationActionState")]
    public class IntegrationActionState
    {
        #region ... Constructors ...

        /// <summary>
        /// Initializes a new instance of the <see cref="IntegrationActionState"/> class.
        /// </summary>
        public IntegrationActionState()
        {
            // Both dictionaries start empty, so callers can add to them without a null check.
            Fields = new VariableDictionary();
            State = new VariableDictionary();
        }
        #endregion

        #region Properties

        [XmlElement]
        public SerializableString IntegrationActionPropertiesXml { get; set; }

        /// <summary>
        /// Gets or sets the Fields
        /// </summary>
        [XmlElement]
        public VariableDictionary Fields { get; set; }

        /// <summary>
        /// Gets or sets the State
        /// </summary>
        [XmlElement("State")]
        public VariableDictionary State { get; set; }

        #endregion

        #region ... Methods ...

        /// <summary>
        /// Convert this instance to XML.
        /// </summary>
        public string ToXml()
        {
            return Seagull.Framework.Serialization.Serializer.ToString(this);
        }

        /// <summary>
        /// Converts the specified xml string to a new instance of object 
        /// of type specified by T.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="xml"></param>
        /// <returns></returns>
        public static T FromXML<T>(string xml) where  T: new()
        {
            // Null or empty input throws ArgumentException; whitespace-only input goes on to the
            // serializer.
            if(String.IsNullOrEmpty(xml))
                throw new ArgumentException("The xml string must not be empty or null.");
            return Seagull.Framework.Serialization.Serializer.FromString<T>(xml);
        }

        #endregion
    }

    /// <summary>
    /// Container class for a scriptable condition
    /// </summary>
    [Serializable]
    public class ActionConditionExpression
    {
        public ActionConditionExpression()
        {
            Language = ActionConditionLanguage.Criteria;
        }

        #region ... properties
        /// <summary>
        /// Gets or sets the condition expression
        /// </summary>
        [XmlElement()]
        public string Expression { get; set; }

        /// <summary>
        /// Gets or sets the variable data types
        /// </summary>
        [XmlElement("VariableDataTypes")]
        [DefaultValue("")]
        public string VariableDataTypeString { get; set; }

        /// <summary>
        /// Builds "(key:value)" entries joined by commas and sorted by key; empty input gives an
        /// empty string. Distinct compares whole pairs, so one key with two types yields two
        /// entries.
        /// </summary>
        public static string ToVariableDataTypeString(IEnumerable<KeyValuePair<string, VariableDataType>> variableDataTypeEnumerable)
		{
            var orderedDistinctPairs = variableDataTypeEnumerable.Distinct().OrderBy(pair => pair.Key, new NaturalStringComparer());

            StringBuilder stringBuilder = new StringBuilder();
            foreach(var pair in orderedDistinctPairs)
            {
                if(stringBuilder.Length>0)
                    stringBuilder.Append(",");
                stringBuilder.Append(string.Format("({0}:{1})",pair.Key,pair.Value));
            }
            return stringBuilder.ToString();
		}

        /// <summary>
        /// This is a lazy iterator: the string is only read when the result is enumerated, and each
        /// enumeration parses it again.
        /// </summary>
        public static IEnumerable<KeyValuePair<string,VariableDataType>> ToVariableDataTypeEnumerable(string variableDataTypeString)
		{
            if(string.IsNullOrWhiteSpace(variableDataTypeString)==false)
            {
                // A comma or colon inside a name breaks the entry apart. Pieces that do not form
                // exactly name:type are skipped.
                string[] keyValuePairStrings = variableDataTypeString.Split(',');
                foreach(string keyValuePairString in keyValuePairStrings)
                {
                    string name;
                    VariableDataType dataType;
                    try
                    {
                        //trim all parentheses
                        var trimmedOfParentheses = keyValuePairString.TrimStart('(').TrimEnd(')');
                        var splitString = trimmedOfParentheses.Split(':');

                        //values must be name and datatype, so we expect a string array of two
                        if (splitString.Length != 2)
                            continue;

                        name = StringUtility.RemoveEnclosingChars(splitString[0], '%');
                        dataType = (VariableDataType)Enum.Parse(typeof(VariableDataType), splitString[1]);
                    }
                    catch
                    {
                        // Any parse failure, including an unknown type name, silently drops the
                        // entry.
                        continue;
                    }

                    // The pair is built outside the try because C# forbids yield return inside a
                    // try block that has a catch clause.
                    KeyValuePair<string, VariableDataType> keyValuePair = new KeyValuePair<string, VariableDataType>(name, dataType);
                    yield return keyValuePair;
                }
            }
        }

        /// <summary>
        /// Gets or sets the language specified by the expression
        /// </summary>
        [XmlAttribute()]
        [DefaultValue(ActionConditionLanguage.Criteria)]
        public ActionConditionLanguage Language { get; set; }

        /// <summary>
        /// Gets or sets the variable dictionary
        /// </summary>
        [XmlIgnore()]
        internal VariableDictionary VariableDictionary { get; set; }

        /// <summary>
        /// indicates if this condition expression is checking for a missing condition
        /// </summary>
        /// <returns></returns>
        public bool IsEmptyCriteria()
        {
            // Only the Criteria language can count as empty. Any other language returns false even
            // with no expression.
            if(Language == ActionConditionLanguage.Criteria)
            {
                if (string.IsNullOrWhiteSpace(this.Expression))
                    return true;

                // "()" and "Not ()" are matched exactly, so extra spaces make the expression
                // non-empty.
                if (Expression == "()" || Expression == "Not ()")
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The condition as read by the evaluator, kept while the expression and its types stay the same.
        /// </summary>
        [NonSerialized]
        private ActionConditionEvaluator _evaluator;

        [NonSerialized]
        private string _evaluatorSource;

        /// <summary>
        /// Whether the condition holds over the variables set in <see cref="VariableDictionary"/> (none
        /// when it is not set); an empty condition always holds.
        /// </summary>
        /// <exception cref="FormatException">The condition cannot be read.</exception>
        internal bool Evaluate()
        {
            return IsEmptyCriteria() || GetEvaluator().IsTrue(VariableDictionary ?? new VariableDictionary());
        }

        /// <summary>
        /// Reads the condition (once for the same text), so that a condition that cannot be read is found
        /// before anything runs.
        /// </summary>
        /// <exception cref="FormatException">The condition cannot be read.</exception>
        internal void Check()
        {
            if (!IsEmptyCriteria())
            {
                GetEvaluator();
            }
        }

        private ActionConditionEvaluator GetEvaluator()
        {
            string source = Expression + "\n" + VariableDataTypeString;
            if (_evaluator == null || _evaluatorSource != source)
            {
                _evaluator = ActionConditionEvaluator.Parse(Expression, VariableDataTypeString);
                _evaluatorSource = source;
            }

            return _evaluator;
        }

        #endregion
    }

    /// <summary>
    /// A container class for file based destinations
    /// </summary>
    [Serializable()]
    public class FileTarget
    {
        #region ... Constructors ...

        /// <summary>
        /// Initializes a new instance of the <see cref="FileTarget"/> class.
        /// </summary>
        public FileTarget()
        {
            // Defaults to a local file system, so FileSystem is never null after construction.
            FileSystem = new LocalFileSystem();
            Path = String.Empty;
        }
      
        #endregion

        #region ... Properties ...

        /// <summary>
        /// Gets or sets the file system
        /// </summary>
		[XmlElement(Type = typeof(DropboxFileSystem), ElementName = "FileSystem.Dropbox")]
		[XmlElement(Type = typeof(OneDriveFileSystem), ElementName = "FileSystem.OneDrive")]
		[XmlElement(Type = typeof(LibrarianFileSystem), ElementName = "FileSystem.Librarian")]
        [XmlElement(Type = typeof(LocalFileSystem), ElementName = "FileSystem.System")]
        [XmlElement(Type = typeof(FTPFileSystem), ElementName = "FileSystem.FTP")]
        [XmlElement(Type = typeof(VariableFileSystem), ElementName = "FileSystem.Variable")]
        [XmlElement(Type = typeof(AmazonS3FileSystem), ElementName = "FileSystem.AmazonS3")]
        [XmlElement(Type = typeof(SFTPFileSystem), ElementName = "FileSystem.SFTP")]
        [XmlElement(Type = typeof(WebDavFileSystem), ElementName = "FileSystem.WebDav")]        
        public FileSystem FileSystem { get; set; }

        /// <summary>
        /// Gets or sets the path
        /// </summary>
        [XmlAttribute()]
        [DefaultValue("")]
        public string Path { get; set; }

        #endregion

        #region XML Serialization

        /// <summary>
        /// Determines whether this instance should serialize the file system.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this instance [should serialize file system]; otherwise, <c>false</c>.
        /// </returns>
        public bool ShouldSerializeFileSystem()
        {
            // Always true, so the FileSystem element is written even for the default
            // LocalFileSystem. Each concrete type needs its own XmlElement entry on the property;
            // the serializer throws on an unlisted subclass.
            return true;
        }

        #endregion

        /// <summary>
        /// Determines whether the target is missing or has no path.
        /// </summary>
        /// <param name="fileTarget">The file target, or null.</param>
        /// <returns><c>true</c> if <paramref name="fileTarget"/> is null or its path is empty or white space.</returns>
        public static bool IsPathNullOrWhiteSpace(FileTarget fileTarget)
        {
            return fileTarget == null || string.IsNullOrWhiteSpace(fileTarget.Path);
        }
    }        
}
