/*
 * Internal contract that exposes an object's UndoRedoOperation as a read-only property.
 */
namespace Seagull.IntegrationUI.Builder.Main.ViewModels
{
    using Seagull.Framework.Undo;

    internal interface IUndoable
    {
        UndoRedoOperation UndoRedoOperation { get; }
    }
}
