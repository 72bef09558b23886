using System;

namespace Seagull.Framework.Undo
{
	/// <summary>
	/// A change between two values: executing hands the new value to <see cref="DoExecute"/>, undoing
	/// hands the old value to <see cref="ReverseExecute"/>.
	/// </summary>
	public class UndoableCommand<T> : IUndoableCommand
	{
		/// <summary>
		/// A command whose actions are set afterwards.
		/// </summary>
		public UndoableCommand()
		{
		}

		/// <summary>
		/// A command between two values.
		/// </summary>
		public UndoableCommand(T oldValue, T newValue, Action<T> doExecute, Action<T> reverseExecute, bool isMinor = false)
		{
			OldValue = oldValue;
			NewValue = newValue;
			DoExecute = doExecute;
			ReverseExecute = reverseExecute;
			IsMinor = isMinor;
		}

		/// <summary>The value before the change.</summary>
		public T OldValue { get; set; }

		/// <summary>The value after the change.</summary>
		public T NewValue { get; set; }

		/// <summary>Makes the change; receives <see cref="NewValue"/>.</summary>
		public Action<T> DoExecute { get; set; }

		/// <summary>Takes the change back; receives <see cref="OldValue"/>.</summary>
		public Action<T> ReverseExecute { get; set; }

		/// <inheritdoc/>
		public bool IsMinor { get; set; }

		/// <inheritdoc/>
		public void Execute()
		{
			DoExecute?.Invoke(NewValue);
		}

		/// <inheritdoc/>
		public void UnExecute()
		{
			ReverseExecute?.Invoke(OldValue);
		}
	}
}
