using System;
using System.Xml.Serialization;
using Seagull.Framework.Extensions;

namespace BarTender.Services.Integrations.Actions
{
	/// <summary>
	/// Defines well-known MIME types.
	/// </summary>
	[Serializable]
	public enum HttpContentType
	{
		/// <summary>
		/// Content-type is 'application/octet-stream'
		/// </summary>
		[XmlEnum]
		[UserString("application/octet-stream")]
		OctetStream,
		/// <summary>
		/// Content-type is 'application/soap+xml'
		/// </summary>
		[XmlEnum]
		[UserString("application/soap+xml")]
		SoapXml,
		/// <summary>
		/// Content-type is 'application/x-www-form-urlencoded'
		/// </summary>
		[XmlEnum]
		[UserString("application/x-www-form-urlencoded")]
		W3FormUrlencoded,
		/// <summary>
		/// Content-type is 'text/plain'
		/// </summary>
		[XmlEnum]
		[UserString("text/plain")]
		TextPlain,
		/// <summary>
		/// Content-type is 'text/xml'
		/// </summary>
		[XmlEnum]
		[UserString("text/xml")]
		TextXml,
		/// <summary>
		/// Content-type is 'application/json'
		/// </summary>
		[XmlEnum]
		[UserString("application/json")]
		Json
	}
}
