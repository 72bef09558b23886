using System;

namespace Seagull.Performance
{
	/// <summary>
	///  Represents a exception that occurs during performance counter operations.
	/// </summary>
	public class PerformanceException : Exception
	{
		/// <summary>
		/// Initializes a new instance of the PerformanceException class.
		/// </summary>
		public PerformanceException()
		{
		}

		/// <summary>
		/// Initializes a new instance of the PerformanceExeption class with the specified message.
		/// </summary>
		/// <param name="message">
		/// Message text to include in the exception
		/// </param>
		public PerformanceException(string message)
			: base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of the PerformanceExeption class with the specified message and
		/// inner exception.
		/// </summary>
		/// <param name="message">
		/// Message text to include in the exception
		/// </param>
		public PerformanceException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
