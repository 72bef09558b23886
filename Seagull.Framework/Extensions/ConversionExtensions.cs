using System;
using System.ComponentModel;
using System.Globalization;

namespace Seagull.Framework.Extensions
{
	/// <summary>
	/// Converts values between types.
	/// </summary>
	public static class ConversionExtensions
	{
		/// <summary>
		/// Converts a value to <typeparamref name="T"/>: enums from their name or number, other types
		/// through their type converter or <see cref="Convert.ChangeType(object, Type, IFormatProvider)"/>
		/// (invariant culture). Throws when the value does not convert.
		/// </summary>
		public static T ChangeType<T>(this object value)
		{
			Type target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
			if (value == null || value is T)
			{
				return (T)value;
			}
			string text = value as string;
			if (target.IsEnum)
			{
				return (T)(text != null ? Enum.Parse(target, text, true) : Enum.ToObject(target, value));
			}
			if (text != null)
			{
				TypeConverter converter = TypeDescriptor.GetConverter(target);
				if (converter.CanConvertFrom(typeof(string)))
				{
					return (T)converter.ConvertFromInvariantString(text);
				}
			}
			return (T)Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
		}
	}
}
