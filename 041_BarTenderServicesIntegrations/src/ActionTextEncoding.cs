namespace BarTender.Services.Integrations
{
	#region Using Directives

	using System;
	using System.Xml.Serialization;

	#endregion

	/// <summary>
	/// Identifies a standard text encoding.
	/// </summary>
	[Serializable]
	public enum ActionTextEncoding
	{
		/// <summary>
		/// Uses the computer system's first installed code page as an encoding. 
		/// </summary>
		[XmlEnum]
		WindowsDefault = 0,

		/// <summary>
		/// The encoding specifies the Unicode UTF-8 character set.
		/// </summary>
		[XmlEnum]
		UnicodeUTF8 = 65001,

		/// <summary>
		/// Unicode UTF-16, little-endian byte order (the "BOM" when UTF-16, little-endian encoding or UTF-16LE)
		/// </summary>
		[XmlEnum]
		UnicodeUTF16 = 1200,

		/// <summary>
		/// Unicode UTF-16, big-endian byte order (the "BOM" when UTF-16, big-endian encoding or UTF-16BE )
		/// </summary>
		[XmlEnum]
		UnicodeUTF16BE = 1201,

		/// <summary>
		/// Arabic (ISO) (Encoding name: iso-8859-6)
		/// </summary>
		[XmlEnum]
		Arabic_8859_6 = 28596,

		/// <summary>
		/// Arabic (Windows) (Same as Encoding name: windows-1256)
		/// </summary>
		[XmlEnum]
		Arabic_1256 = 1256,

		/// <summary>
		/// Baltic (ISO) (Encoding name: iso-8859-4)
		/// </summary>
		[XmlEnum]
		Baltic_8859_4 = 28594,

		/// <summary>
		/// Baltic (ISO) (Encoding name: iso-8859-13)
		/// </summary>
		[XmlEnum]
		Baltic_8859_13 = 28603,

		/// <summary>
		/// Baltic (Windows) (Same as Encoding name: windows-1257)
		/// </summary>
		[XmlEnum]
		Baltic_1257 = 1257,

		/// <summary>
		/// Central European (ISO) (Encoding name: iso-8859-2)
		/// </summary>
		[XmlEnum]
		CentralEurope_8859_2 = 28592,

		/// <summary>
		/// Central European (Windows) (Same as Encoding name: windows-1250)
		/// </summary>
		[XmlEnum]
		CentralEurope_1250 = 1250,

		/// <summary>
		/// Chinese (Simplified) (GB2312) (Encoding name: gb2312)
		/// </summary>
		[XmlEnum]
		ChineseSimplified_GB2312 = 936,

		/// <summary>
		/// Chinese (Simplified) (GB18030) (Encoding name: gb18030)
		/// </summary>
		[XmlEnum]
		ChineseSimplified_GB18030 = 54936,

		/// <summary>
		/// Chinese (Traditional) (Taiwan) (Big5) (Encoding name: big5)
		/// </summary>
		[XmlEnum]
		ChineseTraditional_Taiwan_950 = 950,

		/// <summary>
		/// Cyrillic (ISO) (Encoding name: iso-8859-5)
		/// </summary>
		[XmlEnum]
		Cyrillic_8859_5 = 28595,

		/// <summary>
		/// Cyrillic (Windows) (Same as Encoding name: windows-1251)
		/// </summary>
		[XmlEnum]
		Cyrillic_1251 = 1251,

		/// <summary>
		/// Greek (ISO) (Encoding name: iso-8859-7)
		/// </summary>
		[XmlEnum]
		Greek_8859_7 = 28597,

		/// <summary>
		/// Greek (Windows) (Same as Encoding name: windows-1253)
		/// </summary>
		[XmlEnum]
		Greek_1253 = 1253,

		/// <summary>
		/// Hebrew (ISO)* (Encoding name: iso-8859-8)
		/// </summary>
		[XmlEnum]
		Hebrew_8859_8 = 28598,

		/// <summary>
		/// Hebrew (Windows) (Same as Encoding name: windows-1255)
		/// </summary>
		[XmlEnum]
		Hebrew_1255 = 1255,

		/// <summary>
		/// Japanese (Shift-JIS) (Encoding name: shift_jis)
		/// </summary>
		[XmlEnum]
		Japanese_ShiftJIS = 932,

		/// <summary>
		/// Korean (Hangeul Shell) (Encoding name: ks_c_5601-1987)
		/// </summary>
		[XmlEnum]
		Korean_Hangeul_949 = 949,

		/// <summary>
		/// Korean (Johab) (Encoding name: johab)
		/// </summary>
		[XmlEnum]
		Korean_Johab_1361 = 1361,

		/// <summary>
		/// Thai (Encoding name: windows-874)
		/// </summary>
		[XmlEnum]
		Thai_874 = 874,

		/// <summary>
		/// Turkish (ISO) (Encoding name: iso-8859-9)
		/// </summary>
		[XmlEnum]
		Turkish_8859_9 = 28599,

		/// <summary>
		/// Turkish (Windows) (Same as Encoding name: windows-1254)
		/// </summary>
		[XmlEnum]
		Turkish_1254 = 1254,

		/// <summary>
		/// Western European (Windows) (Same as Encoding name: windows-1252)
		/// </summary>
		[XmlEnum]
		USWesternEurope_1252 = 1252,

		/// <summary>
		/// US/Western Europe (DOS) (Same as Encoding name: IBM850)
		/// </summary>
		///
		[XmlEnum]
		USWesternEurope_850 = 850,

		/// <summary>
		/// US/Western Europe (ISO) (Same as Encoding name: iso-8859-1)
		/// </summary>
		///
		[XmlEnum]
		USWesternEurope_8859_1 = 28591,

		/// <summary>
		/// US-ASCII (Encoding name: us-ascii)
		/// </summary>
		[XmlEnum]
		USWesternEurope_ASCII = 20127,

		/// <summary>
		/// Vietnam (Windows) (Same as Encoding name: windows-1258)
		/// </summary>
		[XmlEnum]
		VietNam_1258 = 1258,


		/// <summary>
		/// Don't convert.
		/// </summary>
		[XmlEnum]
		Binary = -899,
		/// <summary>The Integration Builder's name for <see cref="WindowsDefault"/>; XML keeps that one.</summary>
		None = WindowsDefault,
	}
}
