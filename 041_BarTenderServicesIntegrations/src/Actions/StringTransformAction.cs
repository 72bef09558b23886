using System;
using System.ComponentModel;
using System.Net.Mail;
using System.Net.Mime;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Serialization;
using BarTender.Services.Integrations.Integrations;
using Seagull.Framework;
using Seagull.Framework.Exceptions;
using Seagull.Framework.Expressions;
using Seagull.Framework.Extensions;
using Seagull.Framework.Security;
using Seagull.Framework.Serialization;

namespace BarTender.Services.Integrations.Actions
{
    /// <summary>
    /// This action allows you to perform a simple search-and-replace or test operation against a 
    /// string.
    /// </summary>
    [Serializable]
    [XmlRoot("StringTransformAction")]
    public class StringTransformAction : IntegrationAction
    {
        /// <summary>
        /// The method used to initialize the object's properties.
        /// It is used by the default constructor, but never called at all for the built-in
        /// types after they are deserialized. This approach improves deserialization performance.
        /// </summary>
        public void InitializeProperties_StringTransformAction()
        {
            // Source is never null after construction. An untouched DataTarget serializes as an
            // empty element.
            this.Source = new DataTarget();
            this.Description = string.Empty;
            // Empty search and replacement texts match DefaultValue("") and fail the
            // ShouldSerialize checks, so neither element is written until set.
            this.SearchText = String.Empty;
            this.NewText = String.Empty;
            this.Type = StringTransformType.Replace;
            this.SearchSyntax = StringTransformSearchSyntax.Wildcards;
            // Zero equals DefaultValue(0), so the MaxOccurrences attribute is omitted until
            // changed.
            this.MaxOccurrences = 0;

            this.Name = Properties.Resources.DefaultValue_SearchAndReplaceAction_Name;
            // true and "EventData" equal their DefaultValue attributes. Changing a value here
            // without its attribute loses it on a round trip.
            this.AllowSearchTextVariables = true;
            this.AllowNewTextVariables = true;
            this.OutputVariableName = "EventData";
        }

        /// <summary>
        /// Constructor that allows us to initialize data
        /// </summary>
        public StringTransformAction()
            : base()
        {
            // Runs after the IntegrationAction constructor, so these values replace base defaults.
            InitializeProperties_StringTransformAction();
        }

        /// <summary>
        /// The data source to act on.
        /// </summary>
        [XmlElement()]
        public DataTarget Source
        {
            get;
            set;
        }

        /// <summary>
        /// The string or pattern to search for in the source text.
        /// </summary>
        [XmlElement()]
        [DefaultValue("")]
        public SerializableString SearchText
        {
            get;
            set;
        }

        /// <summary>
        /// If <see cref="StringTransformAction.Type"/> is set to <see cref="StringTransformType.Replace"/>, this is
        /// the new text to replace the searched text with.
        /// </summary>
        [DefaultValue("")]
        [XmlElement()]
        public SerializableString NewText
        {
            get;
            set;
        }

        /// <summary>
        /// Specifies the type of operation to perform on the source text. 
        /// Options include Replace, and test operations such as Equals and Contains.
        /// </summary>
        [XmlAttribute()]
        [DefaultValue(StringTransformType.Replace)]
        public StringTransformType Type
        {
            get;
            set;
        }

        /// <summary>
        /// Specifies the pattern or rules to use when parsing the search text.
        /// </summary>
        [DefaultValue(StringTransformSearchSyntax.Wildcards)]
        [XmlAttribute()]
        public StringTransformSearchSyntax SearchSyntax
        {
            get;
            set;
        }

        /// <summary>
        /// Applies only to search and replace operations. Limits the number of a occurrences 
        /// of the search text that should be replaces.
        /// </summary>
        [XmlAttribute()]
        [DefaultValue(0)]
        public int MaxOccurrences
        {
            get;
            set;
        }

        /// <summary>
        /// Whether the <see cref="StringTransformAction.SearchText"/> can contain references to 
        /// variables whose values will be substituted at evaluation time. 
        /// If the value is <c>true</c>, the variable names 
        /// are enclosed within percent ( % ) characters, for example %VariableName%.
        /// </summary>
        [DefaultValue(true)]
        [XmlAttribute]
        public bool AllowSearchTextVariables
        {
            get;
            set;
        }

        /// <summary>
        /// Whether the <see cref="StringTransformAction.NewText"/> text can contain references to 
        /// variables whose values will be substituted at evaluation time.
        /// If the value is true, the variable names 
        /// are enclosed within percent ( % ) characters, for example %VariableName%.
        /// </summary>
        [DefaultValue(true)]
        [XmlAttribute]
        public bool AllowNewTextVariables
        {
            get;
            set;
        }

        /// <summary>
        /// The name of the global variable that holds the event data for this event. By default,
        /// it is "EventData".
        /// </summary>
        [DefaultValue("EventData")]
        [XmlElement()]
        public SerializableString OutputVariableName
        {
            get;
            set;
        }

        /// <summary>
        /// Changes the source text as the type says, at the occurrences of the search text (all of them,
        /// or the first MaxOccurrences), and sets the output variable to the result. A search text that
        /// is empty occurs nowhere.
        /// </summary>
        protected override void OnRun(ActionContext context, CancellationToken token)
        {
            string source = Source.ReadText(context) ?? string.Empty;
            string newText = (AllowNewTextVariables ? context.Resolve(NewText) : (string)NewText) ?? string.Empty;
            string searchText = AllowSearchTextVariables ? context.Resolve(SearchText) : (string)SearchText;
            Regex search = CreateSearchExpression(searchText);
            Match first = search.Match(source);
            int count = MaxOccurrences > 0 ? MaxOccurrences : -1;
            string result;

            switch (Type)
            {
                case StringTransformType.Prepend:
                    result = newText + source;
                    break;
                case StringTransformType.Append:
                    result = source + newText;
                    break;
                case StringTransformType.DeleteEverythingBefore:
                    result = first.Success ? source.Substring(first.Index) : source;
                    break;
                case StringTransformType.DeleteEverythingAfter:
                    result = first.Success ? source.Substring(0, first.Index + first.Length) : source;
                    break;
                case StringTransformType.InsertBefore:
                    result = search.Replace(source, match => newText + match.Value, count);
                    break;
                case StringTransformType.InsertAfter:
                    result = search.Replace(source, match => match.Value + newText, count);
                    break;
                case StringTransformType.Delete:
                    result = search.Replace(source, match => string.Empty, count);
                    break;
                default:
                    result = search.Replace(source, match => newText, count);
                    break;
            }

            context.Variables[(string)OutputVariableName] = result;
        }

        /// <summary>
        /// The search text as an expression: literal text, text where * stands for any characters (as
        /// few as match) and ? for one, or a regular expression. Empty search text matches nothing.
        /// </summary>
        private Regex CreateSearchExpression(string searchText)
        {
            if (string.IsNullOrEmpty(searchText))
            {
                return new Regex("(?!)");
            }

            switch (SearchSyntax)
            {
                case StringTransformSearchSyntax.Literal:
                    return new Regex(Regex.Escape(searchText));
                case StringTransformSearchSyntax.Wildcards:
                    return new Regex(Regex.Escape(searchText).Replace(@"\*", ".*?").Replace(@"\?", "."));
                default:
                    return new Regex(searchText);
            }
        }

        /// <summary>
        /// Indicates to the method that serializes property values whether the value of a
        /// specific <see cref="StringTransformAction.SearchText"/> should be serialized.
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeSearchText()
        {
            // A null or empty SearchText is not written and reads back as the empty string the
            // constructor sets.
            return !string.IsNullOrEmpty(SearchText);
        }

        /// <summary>
        /// Indicates to the method that serializes property values whether the value of a
        /// specific <see cref="StringTransformAction.NewText"/> should be serialized.
        /// </summary>
        public bool ShouldSerializeNewText()
        {
            // Same rule as SearchText: an empty NewText is not written and reads back as empty.
            return !string.IsNullOrEmpty(NewText);
        }
    }
}
