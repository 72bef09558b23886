using System.Xml;

namespace Seagull.Framework.XML
{
	/// <summary>
	/// An XML document that resolves no external resources (DTDs, entities), so loading a file cannot
	/// make it read other files or the network.
	/// </summary>
	public class SafeXmlDocument : XmlDocument
	{
		/// <summary>
		/// Creates an empty document.
		/// </summary>
		public SafeXmlDocument()
		{
			XmlResolver = null;
		}
	}
}
