using System;
using System.Collections.Generic;

namespace Seagull.Framework.Undo
{
	/// <summary>
	/// The undo and redo history of one document or page. Changes are submitted as commands; Undo takes
	/// back the last one and Redo makes it again. Submitting a change clears the redo history.
	/// </summary>
	public class UndoRedoOperation
	{
		private readonly Stack<IUndoableCommand> _undoStack = new Stack<IUndoableCommand>();
		private readonly Stack<IUndoableCommand> _redoStack = new Stack<IUndoableCommand>();
		private int _suppressCount;
		private bool _canUndoEmptyStack;

		/// <summary>
		/// Called after a command of any history is executed (submitted with execution, or redone).
		/// </summary>
		public static Action<IUndoableCommand> CommandExecuted { get; set; }

		/// <summary>
		/// Called after a command of any history is undone.
		/// </summary>
		public static Action<IUndoableCommand> CommandUnExecuted { get; set; }

		/// <summary>
		/// True when there is something to undo, or when <see cref="SetCanUndoEmptyStack"/> reported a
		/// change not submitted yet.
		/// </summary>
		public bool CanUndo
		{
			get { return _undoStack.Count > 0 || _canUndoEmptyStack; }
		}

		/// <summary>
		/// True when there is something to redo.
		/// </summary>
		public bool CanRedo
		{
			get { return _redoStack.Count > 0; }
		}

		/// <summary>
		/// While the returned object is not disposed, changes are still executed but not recorded.
		/// </summary>
		public IDisposable UndoSuppressor
		{
			get
			{
				_suppressCount++;
				return new Suppressor(this);
			}
		}

		/// <summary>
		/// Makes a change of a value and records it: the setter receives the new value now and the old
		/// value on undo. When both values are equal nothing happens unless <paramref name="updateCurrentValues"/>
		/// is set, which runs the setter anyway. With <paramref name="submitAndExecute"/> false the change
		/// is only recorded, for a value the caller has already set.
		/// </summary>
		public void SubmitAndExecute<T>(T oldValue, T newValue, Action<T> setter, bool updateCurrentValues = false, bool isMinor = false, bool submitAndExecute = true)
		{
			if (!updateCurrentValues && EqualityComparer<T>.Default.Equals(oldValue, newValue))
			{
				return;
			}
			UndoableCommand<T> command = new UndoableCommand<T>(oldValue, newValue, setter, setter, isMinor);
			if (submitAndExecute)
			{
				SubmitAndExecute(command);
			}
			else
			{
				Submit(command);
			}
		}

		/// <summary>
		/// Executes a command and records it.
		/// </summary>
		public void SubmitAndExecute(IUndoableCommand command)
		{
			command.Execute();
			Submit(command);
			CommandExecuted?.Invoke(command);
		}

		/// <summary>
		/// Records a change already made.
		/// </summary>
		public void Submit<T>(T oldValue, T newValue, Action<T> setter, bool isMinor = false)
		{
			Submit(new UndoableCommand<T>(oldValue, newValue, setter, setter, isMinor));
		}

		/// <summary>
		/// Records a command already executed.
		/// </summary>
		public void Submit(IUndoableCommand command)
		{
			if (_suppressCount > 0)
			{
				return;
			}
			_undoStack.Push(command);
			_redoStack.Clear();
		}

		/// <summary>
		/// Takes back the last change.
		/// </summary>
		public void Undo()
		{
			_canUndoEmptyStack = false;
			if (_undoStack.Count == 0)
			{
				return;
			}
			IUndoableCommand command = _undoStack.Pop();
			using (UndoSuppressor)
			{
				command.UnExecute();
			}
			_redoStack.Push(command);
			CommandUnExecuted?.Invoke(command);
		}

		/// <summary>
		/// Makes the last undone change again.
		/// </summary>
		public void Redo()
		{
			if (_redoStack.Count == 0)
			{
				return;
			}
			IUndoableCommand command = _redoStack.Pop();
			using (UndoSuppressor)
			{
				command.Execute();
			}
			_undoStack.Push(command);
			CommandExecuted?.Invoke(command);
		}

		/// <summary>
		/// Forgets the whole history.
		/// </summary>
		public void Reset()
		{
			_undoStack.Clear();
			_redoStack.Clear();
			_canUndoEmptyStack = false;
		}

		/// <summary>
		/// Reports a change being made that is not submitted yet (such as text being typed): CanUndo is
		/// true from now on even with nothing recorded, until the next Undo or Reset.
		/// </summary>
		public void SetCanUndoEmptyStack()
		{
			_canUndoEmptyStack = true;
		}

		private sealed class Suppressor : IDisposable
		{
			private UndoRedoOperation _owner;

			public Suppressor(UndoRedoOperation owner)
			{
				_owner = owner;
			}

			public void Dispose()
			{
				if (_owner != null)
				{
					_owner._suppressCount--;
					_owner = null;
				}
			}
		}
	}
}
