/*
 * Forms the parser's segment tree, linked by Parent, first Child and next Sibling, so a node's
 * children are Child, Child.Sibling and so on. Name lookups go through SegmentsEqual, which groups
 * numbered variants, and the recursive helpers search a subtree, test ancestry or reset per-row
 * field state.
 */
using System.Collections.Generic;

namespace Seagull.Data.SAPIDocFileClient
{
	public class ParserSegment
	{
		public ParserSegment()
		{
			Fields = new List<ParserField>();
		}

		public string Name { get; set; }
		public string Description { get; set; }

		public ParserSegment Parent { get; set; }
		public ParserSegment Sibling { get; set; }
		public ParserSegment Child { get; set; }

		public bool Repeatable { get; set; }
		public List<ParserField> Fields { get; private set; }

		/// <summary>
		/// Either argument null gives false. Equal-length names also match when both have a digit
		/// three from the end and share everything before the last three characters. Lengths
		/// differing by exactly three match when the shorter equals the longer minus its last three
		/// characters, e.g. "ABC" and "ABC123".
		/// </summary>
		public static bool SegmentsEqual(string seg1, string seg2)
		{
			if ((seg1 == null) || (seg2 == null))
				return false;

			var length1 = seg1.Length;
			var length2 = seg2.Length;

			if (length1 == length2)
			{
				if (seg1 == seg2)
					return true;

				// Deal with segment names, such as EDIDD001 and EDIDD002, which
				// should be considered grou pof equal.
				if (length1 > 3)
				if (char.IsDigit(seg1[length1 - 3]) && char.IsDigit(seg2[length2 - 3]))
				if (seg1.Substring(0, length1 - 3) == seg2.Substring(0, length2 - 3))
					return true;
			}
			else if (length1 == (length2 + 3))
			{
				// Deal with partial segments, such as E1ADRM1 and E1ADRM11, which should be
				// considered grouped as equal.
				if (seg1.Substring(0, length1 - 3) == seg2)
					return true;
			}
			else if (length2 == (length1 + 3))
			{
				// Deal with partial segments, such as E1ADRM1 and E1ADRM11, which should be
				// considered grouped as equal.
				if (seg1 == seg2.Substring(0, length2 - 3))
					return true;
			}

			return false;
		}

		/// <summary>
		/// Depth-first: this node, then its subtree through Child, then later siblings and their
		/// subtrees; the first match wins, so earlier siblings are never reached.
		/// </summary>
		public ParserSegment FindParserSegment(string parserSegmentName)
		{
			if (SegmentsEqual(Name, parserSegmentName))
				return this;

			if (Child != null)
			{
				var result = Child.FindParserSegment(parserSegmentName);
				if (result != null)
					return result;
			}

			return (Sibling != null) ? Sibling.FindParserSegment(parserSegmentName) : null;
		}

		/// <summary>
		/// Never moves to this node's own siblings, yet still covers every descendant, because
		/// searching from Child walks Child's sibling chain.
		/// </summary>
		public ParserSegment FindDescendant(string parserSegmentName)
		{
			if (SegmentsEqual(Name, parserSegmentName))
				return this;

			if (Child != null)
			{
				var result = Child.FindParserSegment(parserSegmentName);
				if (result != null)
					return result;
			}

			return null;
		}

		public ParserField GetField(string parserFieldName)
		{
			foreach (var curField in Fields)
				if (curField.Name == parserFieldName)
					return curField;

			return null;
		}

		public void RemoveUnusedFields(string usedField1, string usedField2, string usedField3)
		{
			Fields.RemoveAll(delegate(ParserField field)
			{
				return ((field.Name != usedField1) &&
						(field.Name != usedField2) &&
						(field.Name != usedField3));
			});
		}

		/// <summary>
		/// Strictly above: a segment is not its own descendant, and a root returns false.
		/// </summary>
		public bool IsDescendantOf(ParserSegment possibleAncestorSegment)
		{
			for (var ancestor = Parent; ancestor != null; ancestor = ancestor.Parent)
				if (ancestor == possibleAncestorSegment)
					return true;

			return false;
		}

		/// <summary>
		/// Climbs through Parent and returns the first segment that is, or contains below it, a
		/// match for otherSegment; null when even the root does not.
		/// </summary>
		public ParserSegment FindCommonAncestor(string otherSegment)
		{
			var parserSegment = this;

			do
			{
				if (SegmentsEqual(parserSegment.Name, otherSegment) || (parserSegment.FindDescendant(otherSegment) != null))
					return parserSegment;

				parserSegment = parserSegment.Parent;

			} while (parserSegment != null);

			return null;
		}

		public void ResetFirstSegmentFound()
		{
			foreach (var curField in Fields)
				curField.FirstSegmentFound = false;

			for (var childSegment = Child; childSegment != null; childSegment = childSegment.Sibling)
				childSegment.ResetFirstSegmentFound();
		}

		/// <summary>
		/// Clears the value and the flag across this segment and all its descendants, so a new row
		/// starts empty.
		/// </summary>
		public void ClearCurrentFieldValues()
		{
			foreach (var curField in Fields)
			{
				curField.CurrentValue = null;
				curField.FirstSegmentFound = false;
			}

			for (var childSegment = Child; childSegment != null; childSegment = childSegment.Sibling)
				childSegment.ClearCurrentFieldValues();
		}
	}
}
