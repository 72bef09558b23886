using Seagull.Framework.Undo;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Messages
{
    /// <summary>
    /// Integration Action Property Change Message.
    /// </summary>
    public class IntegrationActionPropertyChangeMessage
    {
        #region Types

        /// <summary>
        /// Execute command type.
        /// </summary>
        public enum ExecuteCommandType
        {
            /// <summary>
            /// Execute command
            /// </summary>
            Execute,

            /// <summary>
            /// UnExecute command
            /// </summary>
            UnExecute
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="IntegrationActionPropertyChangeMessage"/> class.
        /// </summary>
        /// <param name="changeType">The change type.</param>
        /// <param name="command">The command.</param>
        public IntegrationActionPropertyChangeMessage(ExecuteCommandType changeType, IUndoableCommand command)
        {
            // Both values are fixed at construction and have no setters, so a published message
            // cannot be altered by its handlers.
            this._commandType = changeType;
            this._command = command;
        }

        #endregion
        #region Properties

        /// <summary>
        /// Gets ths undo command.
        /// </summary>
        public IUndoableCommand Command { get { return _command; } }

        /// <summary>
        /// Gets the command type.
        /// </summary>
        public ExecuteCommandType CommandType { get { return _commandType; } }

        #endregion
        #region Private Members

        /// <summary>
        /// Execute marks the command as having just been run, UnExecute as having just been undone.
        /// Handlers use CommandType to tell which happened.
        /// </summary>
        private IUndoableCommand _command;
        private ExecuteCommandType _commandType;

        #endregion
    }
}
