/*
 * Describes one configured output column (segment name, field name, a type name, a concatenation
 * mode and an optional multiline rule) as XML attributes and a child element for XmlSerializer.
 * CompoundName builds the caret-joined key, such as "SEG^FLD", that readers later split again at
 * the first '^'.
 */
using System.Text;
using System.Xml.Serialization;

namespace Seagull.Data.SAPIDocFileClient
{
	public class Field
	{
		public const string SegmentSeparator = "^";
		public const char SegmentSeparatorChar = '^';

        private const string OpenDelimiter = "[";
        private const string CloseDelimiter = "]";

		[XmlAttribute]
		public string SegmentName { get; set; }
		[XmlAttribute]
		public string FieldName { get; set; }
		[XmlAttribute]
		public string FieldType { get; set; }
		[XmlAttribute]
		public SegmentConcatenation Concatenate { get; set; }
		[XmlElement]
		public MultilineRule MultilineRule { get; set; }

        /// <summary>
        /// XmlSerializer needs this parameterless constructor to create instances while reading.
        /// </summary>
        public Field() { }

        public Field(string segment, string name, string dotNetType, SegmentConcatenation concatenate, MultilineRule rule)
        {
            SegmentName = segment;
            FieldName = name;
            FieldType = dotNetType;
            Concatenate = concatenate;
            MultilineRule = rule;
        }

		public static string CompoundName(Field theField, bool delimit = false)
		{
			if (theField == null)
				return null;

			return CompoundName(theField.SegmentName, theField.FieldName, delimit);
        }

        /// <summary>
        /// Worked cases: ("SEG", "FLD", true) gives "[SEG^FLD]"; a blank segment gives just "FLD";
        /// a null or whitespace field gives null whatever the segment is. Every call shares one
        /// static builder, which is cleared first.
        /// </summary>
        public static string CompoundName(string segmentName, string fieldName, bool delimit)
		{
			_compoundBuilder.Clear();

			if (string.IsNullOrWhiteSpace(fieldName))
				return null;

			if (delimit)
                _compoundBuilder.Append(OpenDelimiter);

			if (!string.IsNullOrWhiteSpace(segmentName))
			{
				_compoundBuilder.Append(segmentName);
                _compoundBuilder.Append(SegmentSeparator);
			}

            _compoundBuilder.Append(fieldName);

            if (delimit)
                _compoundBuilder.Append(CloseDelimiter);

			return _compoundBuilder.ToString();
		}

        private static StringBuilder _compoundBuilder = new StringBuilder();
	}
}
