namespace Seagull.Data.XmlSerialization
{
	/// <summary>
	/// What an alias names.
	/// </summary>
	public enum AliasType
	{
		/// <summary>
		/// A field: the alias is the name of the field's variable.
		/// </summary>
		FieldName
	}
}
