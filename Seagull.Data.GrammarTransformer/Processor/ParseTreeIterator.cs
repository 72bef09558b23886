using System.Collections.Generic;
using Irony.Parsing;

namespace Seagull.Data.GrammarTransformer.Processor
{
	/// <summary>
	/// Walks a parse tree depth first and hands each node to the processors after the nodes below it.
	/// </summary>
	public class ParseTreeIterator
	{
		private readonly List<FilterNodeProcessor> _processors = new List<FilterNodeProcessor>();

		/// <summary>
		/// The node the walk starts from.
		/// </summary>
		public ParseTreeNode RootNode { get; set; }

		public void AddProcessor(FilterNodeProcessor processor)
		{
			_processors.Add(processor);
		}

		/// <summary>
		/// Walks the tree from <see cref="RootNode"/>; nothing happens without a root.
		/// </summary>
		public void Execute()
		{
			if (RootNode != null)
				Visit(RootNode);
		}

		private void Visit(ParseTreeNode node)
		{
			foreach (var child in node.ChildNodes)
				Visit(child);

			foreach (var processor in _processors)
				processor.ProcessNode(node);
		}
	}
}
