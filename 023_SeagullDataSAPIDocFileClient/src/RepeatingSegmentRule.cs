using System;
using System.Xml.Serialization;

namespace Seagull.Data.SAPIDocFileClient
{
	/// <summary>
	/// This class (or its derived classes) encapsulate rule evaluation based upon one (or more)
	/// segment/field values, compared to wither other segment/field values, or to explicit data values.
	/// </summary>
	public abstract class RepeatingSegmentRule : ICloneable
	{
		#region ICloneable interface.

		public abstract object Clone();

		#endregion
	}

	/// <summary>
	/// This class encapsulates a single rule to be tested as part of a the
	/// SAPIDoc repeating-segments-containing-multi-line-fields mechanism.
	/// </summary>
	public class SimpleRule : RepeatingSegmentRule
	{
		/// <summary>
		/// Compares one segment field against Criteria. Read finds the field near the record being
		/// tested, falling back to the group's master record.
		/// </summary>
		public enum Operator { Equal, NotEqual, LessThan, GreaterThan, LessThanOrEqual, GreaterThanOrEqual }
		public enum DataType { String, Integer, Float }

		[XmlAttribute]
		public string SegmentName { get; set; }
		[XmlAttribute]
		public string FieldName { get; set; }
		[XmlAttribute]
		public Operator Comparison { get; set; }
		[XmlAttribute]
		public DataType CriteriaType { get; set; }
		/// <summary>
		/// Parsed again on every evaluation according to CriteriaType. Text that fails to parse
		/// makes the rule false.
		/// </summary>
		[XmlAttribute]
		public string Criteria { get; set; }

		#region ICloneable interface.

		/// <summary>
		/// Shallow copy. All members are strings or enums, so the copy shares no mutable state.
		/// </summary>
		public override object Clone()
		{
			return MemberwiseClone();
		}

		#endregion
	}
}
