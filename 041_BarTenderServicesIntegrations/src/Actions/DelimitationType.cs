namespace BarTender.Services.Integrations.Actions
{

	#region Using Directives

	using System;
	using System.Xml.Serialization;

	using Seagull.Framework.Extensions;

	#endregion

	/// <summary>
	/// Defines the different method of delimiting a text file.
	/// </summary>
	[Serializable]
	public enum DelimitationType
	{
		/// <summary>
		/// The text file's fields are mixed quote and comma delimited.
		/// </summary>
		[XmlEnum]
		[UserString("btDelimMixedQuoteAndComma")]
		MixedQuoteAndComma,

		/// <summary>
		/// The text file fields are quote and comama delimited.
		/// </summary>
		[XmlEnum]
		[UserString("btDelimQuoteAndComma")]
		QuoteAndComma,

		/// <summary>
		/// The text file's fields are comma delimited.
		/// </summary>
		[XmlEnum]
		[UserString("btDelimComma")]
		Comma,

		/// <summary>
		/// The text files fields are tab delimited.
		/// </summary>
		[XmlEnum]
		[UserString("btDelimTab")]
		Tab,

		/// <summary>
		/// The text files fields are delimited by a custom delimiting character.
		/// </summary>
		[XmlEnum]
		[UserString("btDelimCustom")]
		Custom,
		/// <summary>The Integration Builder's name for <see cref="Comma"/>; XML keeps that one.</summary>
		Commas = Comma,
		/// <summary>The Integration Builder's name for <see cref="Tab"/>; XML keeps that one.</summary>
		Tabs = Tab,
		/// <summary>The Integration Builder's name for <see cref="QuoteAndComma"/>; XML keeps that one.</summary>
		QuotesAndCommas = QuoteAndComma,
		/// <summary>The Integration Builder's name, for a delimiter found in a text file, for <see cref="Custom"/> (the delimiter is given apart); XML keeps that one.</summary>
		Consecutive = Custom,
	}
}
