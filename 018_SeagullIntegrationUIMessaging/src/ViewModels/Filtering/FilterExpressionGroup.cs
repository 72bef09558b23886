/*
 * Joins child filter expressions into one text clause with a single And or Or. It implements
 * IFilterExpression itself, so a group can be nested inside another group. Build keeps only the
 * children whose IsValid is true. It adds parentheses only when two or more of them remain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Seagull.IntegrationUI.Messaging.ViewModels.Filtering
{
	public class FilterExpressionGroup : IFilterExpression
	{
		private List<IFilterExpression> _expressionList = new List<IFilterExpression>();

		/// <summary>
		/// These interface members are auto-properties that Build and IsValid never read.
		/// </summary>
		string IFilterExpression.Left { get; set; }
		string IFilterExpression.Right { get; set; }
		FilterCondition IFilterExpression.Condition { get; set; }
		public FilterConjuction Conjuction { get; set; }

		public void Add(IFilterExpression expression)
		{
			this._expressionList.Add(expression);
		}

		public void Clear()
		{
			this._expressionList.Clear();
		}

		public override string ToString()
		{
			StringBuilder filter = new StringBuilder();
			this.Build(filter);
			return filter.ToString();
		}

		public void Build(StringBuilder filter)
		{
			if (!IsValid())
				return;

			// The query is lazy, so each Count() and ToList() below re-evaluates every child's
			// IsValid. Example: with valid children A and B and Or, it appends "(A Or B)". A
			// single valid child is appended without parentheses.
			var validExpressions = _expressionList.Where(expression => expression.IsValid());

			if (validExpressions.Count() >= 2)
				filter.Append("(");

			for (int i = 0; i < validExpressions.Count(); i++)
			{
				IFilterExpression expression = validExpressions.ToList()[i];
				expression.Build(filter);

				if (i != validExpressions.Count() - 1)
				{
					filter.Append(" ");
					filter.Append(GetConjunctionString(this.Conjuction));
					filter.Append(" ");
				}
			}
			if (validExpressions.Count() >= 2)
				filter.Append(")");
		}

		public bool IsValid()
		{
			if (this._expressionList.Count == 0)
				return false;

			var validExpressions = _expressionList.Where(expression => expression.IsValid());
			if (validExpressions.Count() == 0)
				return false;

			return true;
		}

		private string GetConjunctionString(FilterConjuction conjuction)
		{
            switch (conjuction)
			{
				case FilterConjuction.And:
					return "And";

				case FilterConjuction.Or:
					return "Or";
			}

			// A conjunction value other than And or Or yields empty text, which leaves two spaces
			// between children.
			return string.Empty;
		}
	}
}
