namespace Seagull.Data.SAPIDocFileClient
{
	/// <summary>
	/// One data record of an IDoc file, in a tree built from SEGNUM and PSGNUM: Parent points up,
	/// Child to the first record below, Sibling to the next record under the same parent. Walking
	/// the tree depth first (Child before Sibling) visits the records in file order.
	/// </summary>
	public class IDocDataRecordNode
	{
		public IDocDataRecordNode(string line, string segnam, int segnum, int psgnum)
		{
			BufferedLine = line;
			Name = segnam;
			SEGNUM = segnum;
			PSGNUM = psgnum;
		}

		public string BufferedLine { get; private set; }
		public string Name { get; private set; }
		public int SEGNUM { get; private set; }
		public int PSGNUM { get; private set; }

		public IDocDataRecordNode Parent { get; set; }
		public IDocDataRecordNode Child { get; set; }
		public IDocDataRecordNode Sibling { get; set; }

		/// <summary>
		/// A top-level record of an IDoc (PSGNUM 0).
		/// </summary>
		public bool IsRootNode()
		{
			return (PSGNUM == 0);
		}

		/// <summary>
		/// Strict: a node is not its own descendant.
		/// </summary>
		public bool IsDescendantOf(IDocDataRecordNode possibleAncestorNode)
		{
			for (var ancestor = Parent; ancestor != null; ancestor = ancestor.Parent)
				if (ancestor == possibleAncestorNode)
					return true;

			return false;
		}

		/// <summary>
		/// The nearest record above this one with the given segment name, or null.
		/// </summary>
		public IDocDataRecordNode FindAncestor(string segmentName)
		{
			for (var ancestor = Parent; ancestor != null; ancestor = ancestor.Parent)
				if (ParserSegment.SegmentsEqual(ancestor.Name, segmentName))
					return ancestor;

			return null;
		}

		/// <summary>
		/// The next record after this one in file order with the given segment name, or null.
		/// </summary>
		public IDocDataRecordNode FindNext(string segmentName)
		{
			for (var node = NextInFileOrder(); node != null; node = node.NextInFileOrder())
				if (ParserSegment.SegmentsEqual(node.Name, segmentName))
					return node;

			return null;
		}

		/// <summary>
		/// Like FindNext, but the search ends (null) at a top-level record named
		/// <paramref name="sectionDelimiterSegmentName"/>, which starts the next IDoc.
		/// </summary>
		public IDocDataRecordNode FindCousin(string segmentName, string sectionDelimiterSegmentName)
		{
			for (var node = NextInFileOrder(); node != null; node = node.NextInFileOrder())
			{
				if (node.IsRootNode() && ParserSegment.SegmentsEqual(node.Name, sectionDelimiterSegmentName))
					return null;

				if (ParserSegment.SegmentsEqual(node.Name, segmentName))
					return node;
			}

			return null;
		}

		/// <summary>
		/// Nearest first: this record and the records below it; then, level by level upwards, the
		/// other records under the same parent (each with the records below it, in file order)
		/// and the parent itself. At the top level only the records of this IDoc are searched,
		/// from the record named <paramref name="sectionDelimiterSegmentName"/> that starts it
		/// up to the next one. When <paramref name="showEmpty"/> is false the search stays below
		/// this record, so a segment missing there gives an empty value.
		/// </summary>
		public IDocDataRecordNode FindViaSAPSearchOrder(string segmentName, bool showEmpty, string sectionDelimiterSegmentName)
		{
			var found = FindInSubtree(segmentName);
			if ((found != null) || !showEmpty)
				return found;

			for (var node = this; node.Parent != null; node = node.Parent)
			{
				var topLevel = node.IsRootNode();
				var first = node.Parent.Child;

				if (topLevel)
				{
					// The IDoc starts at the last delimiter record up to and including this one.
					for (var other = node.Parent.Child; other != null; other = other.Sibling)
					{
						if (ParserSegment.SegmentsEqual(other.Name, sectionDelimiterSegmentName))
							first = other;

						if (other == node)
							break;
					}
				}

				for (var other = first; other != null; other = other.Sibling)
				{
					if (topLevel && (other != first) && ParserSegment.SegmentsEqual(other.Name, sectionDelimiterSegmentName))
						break;

					if (other == node)
						continue;

					found = other.FindInSubtree(segmentName);
					if (found != null)
						return found;
				}

				if (ParserSegment.SegmentsEqual(node.Parent.Name, segmentName))
					return node.Parent;
			}

			return null;
		}

		private IDocDataRecordNode FindInSubtree(string segmentName)
		{
			if (ParserSegment.SegmentsEqual(Name, segmentName))
				return this;

			for (var child = Child; child != null; child = child.Sibling)
			{
				var found = child.FindInSubtree(segmentName);
				if (found != null)
					return found;
			}

			return null;
		}

		private IDocDataRecordNode NextInFileOrder()
		{
			if (Child != null)
				return Child;

			for (var node = this; node != null; node = node.Parent)
				if (node.Sibling != null)
					return node.Sibling;

			return null;
		}
	}
}
