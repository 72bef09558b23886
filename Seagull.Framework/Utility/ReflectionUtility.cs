using System;
using System.Reflection;

namespace Seagull.Framework.Utility
{
	/// <summary>
	/// Reflection helpers.
	/// </summary>
	public static class ReflectionUtility
	{
		/// <summary>
		/// The attribute of type <typeparamref name="T"/> on the assembly; null when it has none.
		/// </summary>
		public static T GetAssemblyAttribute<T>(Assembly assembly) where T : Attribute
		{
			return (T)Attribute.GetCustomAttribute(assembly, typeof(T));
		}
	}
}
