using System;
using System.Globalization;

namespace Seagull.Framework.Utility
{
	/// <summary>
	/// Formats byte counts for people with the format "fs": <c>string.Format(new FileSizeFormatProvider(), "{0:fs}", 1536)</c>
	/// gives "1.5 KB". Other formats are left to the value itself.
	/// </summary>
	public class FileSizeFormatProvider : IFormatProvider, ICustomFormatter
	{
		private static readonly string[] _units = { "KB", "MB", "GB", "TB" };

		/// <summary>
		/// Unit shown after counts below one kilobyte; "bytes" unless set (for example to a translated word).
		/// </summary>
		public string ByteSuffix { get; set; } = "bytes";

		/// <inheritdoc/>
		public object GetFormat(Type formatType)
		{
			return formatType == typeof(ICustomFormatter) ? this : null;
		}

		/// <inheritdoc/>
		public string Format(string format, object arg, IFormatProvider formatProvider)
		{
			if (format != "fs" || arg == null || arg is string)
			{
				IFormattable formattable = arg as IFormattable;
				return formattable != null ? formattable.ToString(format, CultureInfo.CurrentCulture) : Convert.ToString(arg, CultureInfo.CurrentCulture);
			}
			double size = Convert.ToDouble(arg, CultureInfo.InvariantCulture);
			if (Math.Abs(size) < 1024)
			{
				return string.Format(CultureInfo.CurrentCulture, "{0:N0} {1}", size, ByteSuffix);
			}
			int unit = -1;
			while (Math.Abs(size) >= 1024 && unit < _units.Length - 1)
			{
				size /= 1024;
				unit++;
			}
			return string.Format(CultureInfo.CurrentCulture, "{0:0.#} {1}", size, _units[unit]);
		}
	}
}
