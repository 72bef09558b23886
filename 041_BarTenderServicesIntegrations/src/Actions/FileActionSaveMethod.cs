namespace BarTender.Services.Integrations.Actions
{
	#region Using Directives

	using System;
	using System.Xml.Serialization;

	#endregion

	/// <summary>
	/// This enum decribes how to handle a print action file target that already exists. Valid values:
	/// </summary>
	[Serializable]
	public enum FileActionSaveMethod
	{
		/// <summary>
		/// This is the default behavior. If TargetFile already exists, another file with the same name but where the characters
		/// "(n)" is added before the file extension will be created where n is the sequence number. There is an upper limit of
		/// 100 copies that can be created. If there is already 100 copies, the action will fail.
		/// </summary>
		[XmlEnum]
        SerializedSuffix,

		/// <summary>
		/// A timestamp is added to the TargetFile. The format of the time is "_mmddyyyy-hhmmsfff", where:
		/// mm is the month of the year («01»-«12»),
		/// dd is the day of the month («01»-«31»with appropriate day max for month),
		/// yyyy is the four-digit year («0000»-«9999»),
		/// hh is the hour of the day («00»–«23»),
		/// mm is the minute of the hour («00»–«59»),
		/// ss is the second of the minute («00»–«59»),
		/// and fff is thousandths of a second («000»–«999») .
		/// </summary>
		[XmlEnum]
		Timestamp,

		/// <summary>
		/// Appends the added print document to the existing file.
		/// </summary>
		[XmlEnum]
		Append,

		/// <summary>
		/// The existing file is overwritten. Please note that using this option may result in loss of data if sufficient precaution is not taken.
		/// </summary>
		[XmlEnum]
		Overwrite,

        /// <summary>
        /// If the file already exists, the action will fail and an error message will be thrown. The file will not be overwritten.
        /// </summary>
        [XmlEnum]
        Failed,
        /// <summary>The Integration Builder's name for <see cref="Append"/>; XML keeps that one.</summary>
        AppendToFile = Append,
        /// <summary>The Integration Builder's name for <see cref="Timestamp"/>: every save makes a new file; XML keeps that one.</summary>
        CreateNewFileAlways = Timestamp,
        /// <summary>The Integration Builder's name for <see cref="SerializedSuffix"/>: a new file is made when the file exists; XML keeps that one.</summary>
        CreateNewFileIfNecessary = SerializedSuffix,
	}
}
