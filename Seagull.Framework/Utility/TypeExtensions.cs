using System;
using System.Collections.Generic;

namespace Seagull.Framework.Utility
{
	/// <summary>
	/// Facts about CLR types.
	/// </summary>
	public static class TypeExtensions
	{
		/// <summary>
		/// The built-in numeric types.
		/// </summary>
		public static readonly HashSet<Type> NumericTypes = new HashSet<Type>
		{
			typeof(byte), typeof(sbyte), typeof(short), typeof(ushort), typeof(int), typeof(uint),
			typeof(long), typeof(ulong), typeof(float), typeof(double), typeof(decimal)
		};
	}
}
