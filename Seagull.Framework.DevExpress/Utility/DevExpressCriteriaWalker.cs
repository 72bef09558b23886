using System;
using System.Collections.Generic;
using DevExpress.Data.Filtering;

namespace Seagull.Framework.Utility
{
	/// <summary>
	/// Visits every node of a DevExpress filter criteria tree, parents before their operands, and hands
	/// each to <see cref="OnVisit"/> with its parent (null for the root).
	/// </summary>
	public class DevExpressCriteriaWalker
	{
		/// <summary>
		/// Called for each node with the walker, the node and its parent; returning true stops the walk.
		/// </summary>
		public Func<DevExpressCriteriaWalker, CriteriaOperator, CriteriaOperator, bool> OnVisit { get; set; }

		/// <summary>
		/// Walks the tree under <paramref name="criteria"/>; a null tree visits nothing. True when the walk
		/// was stopped by <see cref="OnVisit"/>.
		/// </summary>
		public bool Walk(CriteriaOperator criteria)
		{
			return Visit(criteria, null);
		}

		private bool Visit(CriteriaOperator node, CriteriaOperator parent)
		{
			if (ReferenceEquals(node, null))
			{
				return false;
			}
			if (OnVisit != null && OnVisit(this, node, parent))
			{
				return true;
			}
			foreach (CriteriaOperator child in Children(node))
			{
				if (Visit(child, node))
				{
					return true;
				}
			}
			return false;
		}

		private static IEnumerable<CriteriaOperator> Children(CriteriaOperator node)
		{
			BinaryOperator binary = node as BinaryOperator;
			if (!ReferenceEquals(binary, null))
			{
				return new[] { binary.LeftOperand, binary.RightOperand };
			}
			UnaryOperator unary = node as UnaryOperator;
			if (!ReferenceEquals(unary, null))
			{
				return new[] { unary.Operand };
			}
			GroupOperator group = node as GroupOperator;
			if (!ReferenceEquals(group, null))
			{
				return group.Operands;
			}
			InOperator inOperator = node as InOperator;
			if (!ReferenceEquals(inOperator, null))
			{
				List<CriteriaOperator> operands = new List<CriteriaOperator> { inOperator.LeftOperand };
				operands.AddRange(inOperator.Operands);
				return operands;
			}
			BetweenOperator between = node as BetweenOperator;
			if (!ReferenceEquals(between, null))
			{
				return new[] { between.TestExpression, between.BeginExpression, between.EndExpression };
			}
			FunctionOperator function = node as FunctionOperator;
			if (!ReferenceEquals(function, null))
			{
				return function.Operands;
			}
			return new CriteriaOperator[0];
		}
	}
}
