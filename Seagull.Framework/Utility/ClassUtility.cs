using System;
using System.Reflection;
using Seagull.Framework.Serialization;

namespace Seagull.Framework.Utility
{
	/// <summary>
	/// Reflection helpers for reading and writing properties named at run time.
	/// </summary>
	public static class ClassUtility
	{
		/// <summary>
		/// Sets the named public property of <paramref name="target"/>.
		/// </summary>
		public static void SetValue<T>(object target, T value, string propertyName)
		{
			GetProperty(target, propertyName).SetValue(target, value, null);
		}

		/// <summary>
		/// Reads the named public property of <paramref name="target"/>.
		/// </summary>
		public static T GetValue<T>(object target, string propertyName)
		{
			return (T)GetProperty(target, propertyName).GetValue(target, null);
		}

		/// <summary>
		/// A deep copy made through XML serialization.
		/// </summary>
		public static T DeepClone<T>(T value)
		{
			return Serializer.Clone(value);
		}

		/// <summary>
		/// Calls the named public method of <paramref name="target"/> and returns its result.
		/// </summary>
		public static object InvokeObjectMethod(this object target, string methodName, object[] args = null)
		{
			return target.GetType().InvokeMember(methodName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.InvokeMethod, null, target, args);
		}

		/// <summary>
		/// Reads the named public property of <paramref name="target"/> (with index values for an indexed property).
		/// </summary>
		public static object InvokeObjectGetProperty(this object target, string propertyName, object[] index = null)
		{
			return GetProperty(target, propertyName).GetValue(target, index);
		}

		/// <summary>
		/// Sets the named public property of <paramref name="target"/> (with index values for an indexed property).
		/// </summary>
		public static void InvokeObjectSetProperty(this object target, object value, string propertyName, object[] index = null)
		{
			GetProperty(target, propertyName).SetValue(target, value, index);
		}

		private static PropertyInfo GetProperty(object target, string propertyName)
		{
			PropertyInfo property = target.GetType().GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance);
			if (property == null)
			{
				throw new MissingMemberException(target.GetType().FullName, propertyName);
			}
			return property;
		}
	}
}
