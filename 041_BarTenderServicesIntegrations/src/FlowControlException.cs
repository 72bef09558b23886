using System;

namespace BarTender.Services.Integrations
{
    /// <summary>
    /// Leaves the actions that run up to the group that goes on from it: a go to, a loop's break or
    /// continue, or a stop. It passes through <see cref="IntegrationAction.Execute"/> of each action on
    /// the way (which counts as having run, or failed for a stop that reports an error); the root action
    /// group ends at a stop.
    /// </summary>
    internal abstract class FlowControlException : Exception
    {
        protected FlowControlException(IntegrationAction origin, string errorMessage)
            : base(errorMessage ?? origin.Name)
        {
            Origin = origin;
            ErrorMessage = errorMessage;
        }

        /// <summary>
        /// The action that started it.
        /// </summary>
        public IntegrationAction Origin { get; private set; }

        /// <summary>
        /// The error it reports; null when it reports none.
        /// </summary>
        public string ErrorMessage { get; private set; }
    }

    /// <summary>
    /// Makes the target the next action to run: the group holding it goes on from it, or a group that is
    /// the target starts again.
    /// </summary>
    internal class GotoException : FlowControlException
    {
        public GotoException(IntegrationAction origin, IntegrationAction target)
            : base(origin, null)
        {
            Target = target;
        }

        public IntegrationAction Target { get; private set; }
    }

    /// <summary>
    /// Ends the current iteration of the nearest loop holding the action: the loop goes on with its next
    /// iteration (continue), or ends (break).
    /// </summary>
    internal class LoopControlException : FlowControlException
    {
        public LoopControlException(IntegrationAction origin, bool isBreak)
            : base(origin, null)
        {
            IsBreak = isBreak;
        }

        public bool IsBreak { get; private set; }
    }

    /// <summary>
    /// Ends the run of the actions; with an error message the run fails with it.
    /// </summary>
    internal class StopException : FlowControlException
    {
        public StopException(IntegrationAction origin, string errorMessage)
            : base(origin, errorMessage)
        {
        }
    }
}
