using System;
using System.Threading;
using System.Threading.Tasks;

namespace Seagull.Repository.Helpers
{
    /// <summary>
    /// Runs storage work on a pool thread and waits for it, so that a cancelled token gives up the
    /// wait at once (OperationCanceledException) while a slow server call ends in the background.
    /// An exception of the work is thrown as it is, not wrapped.
    /// </summary>
    internal static class AsyncTaskHelper
    {
        public static T RunFuncAsync<T>(Func<T> func, CancellationToken? cancelToken)
        {
            CancellationToken token = cancelToken ?? CancellationToken.None;
            token.ThrowIfCancellationRequested();
            Task<T> task = Task.Run(func);
            try
            {
                task.Wait(token);
            }
            catch (AggregateException ex)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
            }
            return task.Result;
        }

        public static void RunActionAsync(Action action, CancellationToken? cancelToken)
        {
            RunFuncAsync<object>(() =>
            {
                action();
                return null;
            }, cancelToken);
        }
    }
}
