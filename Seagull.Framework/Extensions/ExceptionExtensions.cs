using System;
using System.Text;

namespace Seagull.Framework.Extensions
{
	/// <summary>
	/// Extension methods for exceptions.
	/// </summary>
	public static class ExceptionExtensions
	{
		/// <summary>
		/// Joins the message of the exception and of each inner exception into one line,
		/// for example "Outer failed. Inner failed.".
		/// </summary>
		public static string FlattenMessage(this Exception exception)
		{
			if (exception == null)
			{
				return string.Empty;
			}
			StringBuilder builder = new StringBuilder();
			for (Exception current = exception; current != null; current = current.InnerException)
			{
				string message = current.Message.Trim();
				if (message.Length == 0)
				{
					continue;
				}
				if (builder.Length > 0)
				{
					builder.Append(' ');
				}
				builder.Append(message);
			}
			return builder.ToString();
		}
	}
}
