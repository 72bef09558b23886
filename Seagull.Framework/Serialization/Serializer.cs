using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Seagull.Framework.Serialization
{
	/// <summary>
	/// Writes objects to XML and reads them back with <see cref="XmlSerializer"/>.
	/// </summary>
	public static class Serializer
	{
		private static readonly ConcurrentDictionary<string, XmlSerializer> _serializers = new ConcurrentDictionary<string, XmlSerializer>();

		/// <summary>
		/// Serializer for a type, with <paramref name="rootName"/> as its root element name when given.
		/// Serializers are made once per type and root name.
		/// </summary>
		public static XmlSerializer GetXmlSerializer(Type type, string rootName = null)
		{
			return _serializers.GetOrAdd(type.AssemblyQualifiedName + "|" + rootName, key =>
				string.IsNullOrEmpty(rootName) ? new XmlSerializer(type) : new XmlSerializer(type, new XmlRootAttribute(rootName)));
		}

		/// <summary>
		/// The object as an XML document (no XML declaration, no namespace declarations).
		/// </summary>
		public static string ToString(object value, string rootName = null)
		{
			StringBuilder builder = new StringBuilder();
			XmlWriterSettings settings = new XmlWriterSettings { OmitXmlDeclaration = true, Indent = true };
			using (XmlWriter writer = XmlWriter.Create(builder, settings))
			{
				WriteObject(writer, value, rootName);
			}
			return builder.ToString();
		}

		/// <summary>
		/// Reads an object from an XML document written by <see cref="ToString(object, string)"/>.
		/// </summary>
		public static T FromString<T>(string xml)
		{
			using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
			{
				return (T)GetXmlSerializer(typeof(T)).Deserialize(reader);
			}
		}

		/// <summary>
		/// A deep copy made by writing the object to XML and reading it back.
		/// </summary>
		public static T Clone<T>(T value)
		{
			if (value == null)
			{
				return value;
			}
			using (XmlReader reader = XmlReader.Create(new StringReader(ToString(value))))
			{
				return (T)GetXmlSerializer(value.GetType()).Deserialize(reader);
			}
		}

		/// <summary>
		/// Writes the object as an element at the writer's position, named <paramref name="rootName"/>
		/// when given, else by its type's XML root.
		/// </summary>
		public static void WriteObject(XmlWriter writer, object value, string rootName = null)
		{
			XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
			namespaces.Add(string.Empty, string.Empty);
			GetXmlSerializer(value.GetType(), rootName).Serialize(writer, value, namespaces);
		}

		/// <summary>
		/// Reads the element at the reader's position as a <typeparamref name="T"/>.
		/// </summary>
		public static T ReadObject<T>(XmlReader reader)
		{
			return (T)GetXmlSerializer(typeof(T)).Deserialize(reader);
		}

		/// <summary>
		/// Reads the element at the reader's position, named <paramref name="rootName"/>, as a
		/// <typeparamref name="T"/>.
		/// </summary>
		public static T ReadObjectRoot<T>(XmlReader reader, string rootName)
		{
			return (T)GetXmlSerializer(typeof(T), rootName).Deserialize(reader);
		}

		/// <summary>
		/// Finds a type by full or simple name among the loaded assemblies; null when none has it.
		/// </summary>
		public static Type FindType(string typeName)
		{
			Type type = Type.GetType(typeName);
			if (type != null)
			{
				return type;
			}
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try
				{
					types = assembly.GetTypes();
				}
				catch (ReflectionTypeLoadException ex)
				{
					types = ex.Types;
				}
				foreach (Type candidate in types)
				{
					if (candidate != null && (candidate.FullName == typeName || candidate.Name == typeName))
					{
						return candidate;
					}
				}
			}
			return null;
		}
	}
}
