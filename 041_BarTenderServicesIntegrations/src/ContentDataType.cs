#region

using System;
using System.Xml.Serialization;

using Seagull.Framework.Extensions;
#endregion

namespace BarTender.Services.Integrations
{
	/// <summary>
	/// Defines the types of content data available.
	/// </summary>
	[Serializable]	
	public enum ContentDataType
	{
        /// <summary>
        /// Any content.
        /// </summary>
        [XmlEnum]
        [UserString("Unstructured")]
        Unstructured = 0,

		/// <summary>
		/// Any content that specifies variable names and values in an XML format specified by BarTender.
		/// </summary>
		[XmlEnum]
		[UserString("XMLVariables")]
		XmlVariables = 1,

        /// <summary>
        /// Any content that specifies variable names and values in JSON format.
        /// </summary>
        [XmlEnum]
        [UserString("JSONVariables")]
        JsonVariables = 2,

		/// <summary>
		/// An XML source.
		/// </summary>
		[XmlEnum]
		[UserString("XML")]
		XML = 3,

        /// <summary>
        /// The content is BarTender XML 9.0 content.
        /// </summary>
        [XmlEnum]
        [UserString("BTXMLScript")]
        BTXML = 4,

        /// <summary>
        /// The content is Text CSV with a header line with the field names.
        /// </summary>
        [XmlEnum]
        [UserString("TextCSV")]
        TextCSV = 5,

        /// <summary>
        /// The content is Text Tab-delimited with a header line with the field names.
        /// </summary>
        [XmlEnum]
        [UserString("TextTabDelimited")]
        TextTabDelimited = 6,

        /// <summary>
        /// The content is a predefined BarTender printer script. Paths to zero or more printers and printer settings can be specified.
        /// </summary>
        [XmlEnum]
        [UserString("PrintCommandScript")]
        PrintCommandScript = 7
	}
}
