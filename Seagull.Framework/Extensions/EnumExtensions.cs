using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Seagull.Framework.Extensions
{
	/// <summary>
	/// Extension methods for enums.
	/// </summary>
	public static class EnumExtensions
	{
		/// <summary>
		/// Throws <see cref="ArgumentOutOfRangeException"/> when the value is not a member of its enum type.
		/// </summary>
		public static void ThrowIfNotDefined(this Enum value)
		{
			if (!Enum.IsDefined(value.GetType(), value))
			{
				throw new ArgumentOutOfRangeException(nameof(value), value, string.Format("{0} is not a value of {1}.", value, value.GetType().Name));
			}
		}

		/// <summary>
		/// The user text of an enum value: its <see cref="UserStringAttribute"/> text, else its name.
		/// A combination of flags gives the texts of its flags joined by commas.
		/// </summary>
		public static string ToUserString(this Enum value)
		{
			Type type = value.GetType();
			if (!Enum.IsDefined(type, value) && type.IsDefined(typeof(FlagsAttribute), false))
			{
				List<string> parts = new List<string>();
				foreach (Enum flag in Enum.GetValues(type))
				{
					if (Convert.ToUInt64(flag) != 0 && value.HasFlag(flag))
					{
						parts.Add(flag.ToUserString());
					}
				}
				return string.Join(",", parts);
			}
			// A value with several names (an alias such as Html = TextHtml) takes the text of the name
			// that has one.
			UserStringAttribute attribute = type.GetFields(BindingFlags.Public | BindingFlags.Static)
				.Where(field => value.Equals(field.GetValue(null)))
				.Select(field => (UserStringAttribute)Attribute.GetCustomAttribute(field, typeof(UserStringAttribute)))
				.FirstOrDefault(found => found != null);
			return attribute != null ? attribute.UserString : value.ToString();
		}
	}
}
