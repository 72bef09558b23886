using System.Collections;
using System.Reflection;

namespace Seagull.Framework.Utility
{
	/// <summary>
	/// An object told before it is written to XML and after it has been read, so it can prepare and
	/// tidy its state.
	/// </summary>
	public interface IXmlSerialization
	{
		/// <summary>Called before serialization.</summary>
		void SerializationProlog();

		/// <summary>Called after deserialization.</summary>
		void SerializationEpilog();
	}

	/// <summary>
	/// Passes the <see cref="IXmlSerialization"/> calls on to the objects an object holds.
	/// </summary>
	public static class XmlSerializationHelper
	{
		/// <summary>
		/// Calls SerializationProlog on each <see cref="IXmlSerialization"/> held by a public property of
		/// <paramref name="owner"/>, directly or in a collection.
		/// </summary>
		public static void CallSerializationProlog(object owner)
		{
			foreach (IXmlSerialization child in Children(owner))
			{
				child.SerializationProlog();
			}
		}

		/// <summary>
		/// Calls SerializationEpilog on each <see cref="IXmlSerialization"/> held by a public property of
		/// <paramref name="owner"/>, directly or in a collection.
		/// </summary>
		public static void CallSerializationEpilog(object owner)
		{
			foreach (IXmlSerialization child in Children(owner))
			{
				child.SerializationEpilog();
			}
		}

		private static System.Collections.Generic.IEnumerable<IXmlSerialization> Children(object owner)
		{
			foreach (PropertyInfo property in owner.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				if (!property.CanRead || property.GetIndexParameters().Length > 0)
				{
					continue;
				}
				object value = property.GetValue(owner, null);
				IXmlSerialization single = value as IXmlSerialization;
				if (single != null && !ReferenceEquals(single, owner))
				{
					yield return single;
				}
				else if (value is IEnumerable && !(value is string))
				{
					foreach (object item in (IEnumerable)value)
					{
						IXmlSerialization element = item as IXmlSerialization;
						if (element != null && !ReferenceEquals(element, owner))
						{
							yield return element;
						}
					}
				}
			}
		}
	}
}
