namespace Seagull.Data.XmlSerialization
{
	/// <summary>
	/// A record set that joins the records of several queries. The database interface reads single
	/// record sets only.
	/// </summary>
	public class MultiRecordSetData : RecordSetData
	{
	}
}
