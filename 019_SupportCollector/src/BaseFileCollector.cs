using System.Collections.Generic;

namespace SupportCollector
{
	/// <summary>
	/// Base of the collectors that gather file paths for the support package.
	/// </summary>
	abstract class BaseFileCollector
	{
		/// <summary>
		/// Full paths of the files gathered, in the order they were added.
		/// </summary>
		protected List<string> _files = new List<string>();

		/// <summary>
		/// The files gathered, for the support package.
		/// </summary>
		internal IEnumerable<string> Files
		{
			get { return _files; }
		}
	}
}
