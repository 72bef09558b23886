/*
 * Carries an undoable command together with the direction it was run in, Execute or UnExecute, so
 * a receiver can tell a change from its reversal.
 */
namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Messages
{
    using Seagull.Framework.Undo;

    public class IntegrationActionPropertyChangeMessage
    {
        #region Fields

        private IUndoableCommand _command;
        private ExecuteCommandType _commandType;

        #endregion Fields

        #region Constructor(s)

        public IntegrationActionPropertyChangeMessage(ExecuteCommandType changeType, IUndoableCommand command)
        {
            _commandType = changeType;
            _command = command;
        }

        #endregion Constructor(s)

        #region Properties

        public IUndoableCommand Command
        {
            get { return _command; }
        }

        public ExecuteCommandType CommandType
        {
            get { return _commandType; }
        }

        #endregion Properties

        public enum ExecuteCommandType
        {
            Execute,
            UnExecute
        }
    }
}
