using System.Text;

namespace Seagull.IntegrationUI.Messaging.ViewModels.Filtering
{
	/// <summary>
	/// A part of a message filter: a comparison of Left with Right, or a group of such parts.
	/// </summary>
	public interface IFilterExpression
	{
		string Left { get; set; }
		string Right { get; set; }
		FilterCondition Condition { get; set; }

		/// <summary>
		/// Appends the filter text of the expression.
		/// </summary>
		void Build(StringBuilder filter);

		/// <summary>
		/// Tells whether the expression gives any filter text.
		/// </summary>
		bool IsValid();
	}
}
