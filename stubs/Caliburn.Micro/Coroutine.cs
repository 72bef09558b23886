// Stand-in for Caliburn.Micro 1.x: coroutines, sequences of results run one after another.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Caliburn.Micro
{
    /// <summary>
    /// One step of a coroutine; raises Completed when done.
    /// </summary>
    public interface IResult
    {
        void Execute(ActionExecutionContext context);

        event EventHandler<ResultCompletionEventArgs> Completed;
    }

    public class ResultCompletionEventArgs : EventArgs
    {
        public Exception Error { get; set; }

        public bool WasCancelled { get; set; }
    }

    /// <summary>
    /// What an action was invoked with.
    /// </summary>
    public class ActionExecutionContext
    {
        public object Target { get; set; }

        public MethodInfo Method { get; set; }

        public object EventArgs { get; set; }
    }

    public static class Coroutine
    {
        /// <summary>
        /// Raised after every coroutine ends, with its error or cancellation.
        /// </summary>
        public static event EventHandler<ResultCompletionEventArgs> Completed;

        /// <summary>
        /// Runs the results in order, each after the previous one completes. An error or a
        /// cancellation ends the coroutine; the remaining results do not run.
        /// </summary>
        public static void BeginExecute(IEnumerator<IResult> coroutine, ActionExecutionContext context = null, EventHandler<ResultCompletionEventArgs> callback = null)
        {
            context = context ?? new ActionExecutionContext();
            EventHandler<ResultCompletionEventArgs> finish = (s, e) =>
            {
                coroutine.Dispose();
                if (callback != null)
                {
                    callback(s, e);
                }

                var handler = Completed;
                if (handler != null)
                {
                    handler(s, e);
                }
            };

            System.Action next = null;
            next = () =>
            {
                IResult result;
                try
                {
                    if (!coroutine.MoveNext())
                    {
                        finish(coroutine, new ResultCompletionEventArgs());
                        return;
                    }

                    result = coroutine.Current;
                }
                catch (Exception e)
                {
                    finish(coroutine, new ResultCompletionEventArgs { Error = e });
                    return;
                }

                EventHandler<ResultCompletionEventArgs> done = null;
                done = (s, e) =>
                {
                    result.Completed -= done;
                    if (e.Error != null || e.WasCancelled)
                    {
                        finish(coroutine, e);
                    }
                    else
                    {
                        next();
                    }
                };
                result.Completed += done;

                try
                {
                    result.Execute(context);
                }
                catch (Exception e)
                {
                    result.Completed -= done;
                    finish(coroutine, new ResultCompletionEventArgs { Error = e });
                }
            };
            next();
        }
    }
}
