using System;
using System.Linq.Expressions;

namespace Seagull.Framework.Utility
{
	/// <summary>
	/// Names of properties taken from expressions, so renaming a property cannot leave a string behind.
	/// </summary>
	public static class PropertyUtility
	{
		/// <summary>
		/// The name of the property in <c>() => obj.Property</c>.
		/// </summary>
		public static string GetPropertyName<T>(Expression<Func<T>> propertyExpression)
		{
			Expression body = propertyExpression.Body;
			UnaryExpression conversion = body as UnaryExpression;
			if (conversion != null && conversion.NodeType == ExpressionType.Convert)
			{
				body = conversion.Operand;
			}
			MemberExpression member = body as MemberExpression;
			if (member == null)
			{
				throw new ArgumentException("The expression does not name a property.", "propertyExpression");
			}
			return member.Member.Name;
		}
	}
}
