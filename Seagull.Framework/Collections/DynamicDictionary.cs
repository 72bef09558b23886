using System.Collections.Generic;
using System.Dynamic;

namespace Seagull.Framework.Collections
{
	/// <summary>
	/// Named values reachable by indexer or as dynamic members (<c>settings.Name</c>).
	/// </summary>
	public class DynamicDictionary : DynamicObject
	{
		private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

		/// <summary>
		/// The value of a name; null when the name is not set.
		/// </summary>
		public object this[string name]
		{
			get
			{
				object value;
				return _values.TryGetValue(name, out value) ? value : null;
			}
			set { _values[name] = value; }
		}

		/// <inheritdoc/>
		public override bool TryGetMember(GetMemberBinder binder, out object result)
		{
			result = this[binder.Name];
			return true;
		}

		/// <inheritdoc/>
		public override bool TrySetMember(SetMemberBinder binder, object value)
		{
			this[binder.Name] = value;
			return true;
		}
	}
}
