using System.Collections.Generic;

namespace Seagull.Framework.Serialization
{
	/// <summary>
	/// A string dictionary. Only a type alias of the integration actions names it; nothing creates one.
	/// </summary>
	public class SerializableStringDictionary : Dictionary<string, string>
	{
	}
}
