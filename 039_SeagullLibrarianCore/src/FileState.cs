using System.Collections.ObjectModel;

namespace Seagull.Librarian.Core
{
	/// <summary>
	/// A workflow state that vault revisions can be in.
	/// </summary>
	public class FileState
	{
		internal FileState(int id, string name, bool allowedOnCheckIn, bool defaultOnCheckIn, ReadOnlyCollection<int> allowedPreviousStates)
		{
			Id = id;
			Name = name;
			AllowedOnCheckIn = allowedOnCheckIn;
			DefaultOnCheckIn = defaultOnCheckIn;
			AllowedPreviousStates = allowedPreviousStates;
		}

		/// <summary>
		/// The state's ID, also the bit of its right in SecurityApplication.FileState.
		/// </summary>
		public int Id { get; private set; }

		public string Name { get; private set; }

		/// <summary>
		/// Whether a check-in may put a revision in this state.
		/// </summary>
		public bool AllowedOnCheckIn { get; private set; }

		/// <summary>
		/// Whether a check-in puts revisions in this state unless told otherwise.
		/// </summary>
		public bool DefaultOnCheckIn { get; private set; }

		/// <summary>
		/// IDs of the states from which a revision may change to this one.
		/// </summary>
		public ReadOnlyCollection<int> AllowedPreviousStates { get; private set; }

		/// <summary>
		/// The name, as lists show the state.
		/// </summary>
		public override string ToString()
		{
			return Name;
		}
	}
}
