namespace Seagull.Framework.Undo
{
	/// <summary>
	/// A change that can be made, taken back and made again.
	/// </summary>
	public interface IUndoableCommand
	{
		/// <summary>
		/// True for a change of little weight (for example a default chosen by the program), which
		/// listeners may ignore.
		/// </summary>
		bool IsMinor { get; }

		/// <summary>Makes the change.</summary>
		void Execute();

		/// <summary>Takes the change back.</summary>
		void UnExecute();
	}
}
