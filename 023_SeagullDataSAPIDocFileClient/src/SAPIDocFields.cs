using System.Collections.Generic;

namespace Seagull.Data.SAPIDocFileClient
{
	/// <summary>
	/// The configured columns of a connection, each with its rules for repeating segments;
	/// serialized as XML.
	/// </summary>
	public class SAPIDocFields
	{
		public SAPIDocFields()
		{
			Fields = new List<Field>();
		}

		public List<Field> Fields { get; set; }
	}
}
