using Seagull.Framework.Undo;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels
{
    /// <summary>
    /// Gives access to the operation that records undoable changes.
    /// </summary>
    internal interface IUndoable
    {
        /// <summary>
        /// Undo/redo operation to the <see cref="Seagull.Framework.Undo.UndoRedoOperation"/> instance
        /// </summary>
        UndoRedoOperation UndoRedoOperation { get; }
    }
}
