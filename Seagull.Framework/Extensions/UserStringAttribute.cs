using System;

namespace Seagull.Framework.Extensions
{
	/// <summary>
	/// The text shown to the user for an enum member; read by <see cref="EnumExtensions.ToUserString"/>.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class UserStringAttribute : Attribute
	{
		/// <summary>
		/// Creates the attribute.
		/// </summary>
		public UserStringAttribute(string userString)
		{
			UserString = userString;
		}

		/// <summary>
		/// The text shown to the user.
		/// </summary>
		public string UserString { get; private set; }
	}
}
