using System;
using System.Threading;
using System.Threading.Tasks;

namespace Seagull.Framework.Threading
{
	/// <summary>
	/// Chains background steps: <c>action.DoNow(token).ThenDoAtIntervalUntil(...).ThenDo(...)</c>.
	/// </summary>
	public static class TaskExtensions
	{
		/// <summary>
		/// Starts the action on a background thread.
		/// </summary>
		public static Task DoNow(this Action action, CancellationToken cancellationToken)
		{
			return Task.Factory.StartNew(action, cancellationToken, TaskCreationOptions.None, TaskScheduler.Default);
		}

		/// <summary>
		/// After the task, calls <paramref name="condition"/> every <paramref name="interval"/> until it
		/// returns <paramref name="untilValue"/> (or the token is cancelled).
		/// </summary>
		public static Task ThenDoAtIntervalUntil(this Task task, Func<bool> condition, bool untilValue, TimeSpan interval, CancellationToken cancellationToken, TaskContinuationOptions options)
		{
			return task.ContinueWith(previous =>
			{
				while (condition() != untilValue)
				{
					cancellationToken.ThrowIfCancellationRequested();
					if (cancellationToken.WaitHandle.WaitOne(interval))
					{
						cancellationToken.ThrowIfCancellationRequested();
					}
				}
			}, cancellationToken, options, TaskScheduler.Default);
		}

		/// <summary>
		/// After the task, runs the action.
		/// </summary>
		public static Task ThenDo(this Task task, Action action, CancellationToken cancellationToken, TaskContinuationOptions options)
		{
			return task.ContinueWith(previous => action(), cancellationToken, options, TaskScheduler.Default);
		}
	}
}
