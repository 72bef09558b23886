namespace Seagull.Data.SAPIDocFileClient
{
	/// <summary>
	/// The command a reader was created for; the reader only keeps it
	/// (SAPIDocFileDbDataReader.SAPIDocFileDbCommand).
	/// </summary>
	public class SAPIDocFileDbCommand
	{
	}
}
