using System;
using System.Collections.Generic;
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
			string name = value.ToString();
			FieldInfo field = type.GetField(name);
			UserStringAttribute attribute = field == null ? null : (UserStringAttribute)Attribute.GetCustomAttribute(field, typeof(UserStringAttribute));
			return attribute != null ? attribute.UserString : name;
		}
	}
}
