using System;
using System.Collections.Generic;
using System.Threading;

namespace Seagull.Framework.Threading
{
	/// <summary>
	/// A background thread that runs an <see cref="IThreadWorker"/>: Initialize, then Execute whenever one
	/// of its wait handles is signalled, then Shutdown when stopped.
	/// </summary>
	public class TemplateThread
	{
		private readonly ManualResetEvent _stop = new ManualResetEvent(false);
		private readonly List<WaitHandle> _handles = new List<WaitHandle>();
		private readonly List<bool> _stopHandles = new List<bool>();
		private Thread _thread;

		/// <summary>
		/// How long the thread waits for a signal before it looks again whether it is to stop.
		/// </summary>
		public TimeSpan SyncroTimeout { get; set; } = TimeSpan.FromSeconds(1);

		/// <summary>
		/// The work to run.
		/// </summary>
		public IThreadWorker Worker { get; set; }

		/// <summary>
		/// Adds a handle to wait for: a signal runs Execute, or ends the thread when
		/// <paramref name="stopsThread"/> is true. Call from Initialize or before Start.
		/// </summary>
		public void AddWaitHandle(WaitHandle waitHandle, bool stopsThread)
		{
			_handles.Add(waitHandle);
			_stopHandles.Add(stopsThread);
		}

		/// <summary>
		/// Starts the thread.
		/// </summary>
		public void Start()
		{
			_stop.Reset();
			_thread = new Thread(Run) { IsBackground = true, Name = GetType().Name };
			_thread.Start();
		}

		/// <summary>
		/// Asks the thread to end and waits for it up to <paramref name="timeout"/>; true when it ended.
		/// </summary>
		public bool Stop(TimeSpan timeout)
		{
			_stop.Set();
			return _thread == null || _thread.Join(timeout);
		}

		private void Run()
		{
			IThreadWorker worker = Worker;
			try
			{
				if (!Call(worker.Initialize))
				{
					return;
				}
				List<WaitHandle> handles = new List<WaitHandle> { _stop };
				handles.AddRange(_handles);
				WaitHandle[] waitHandles = handles.ToArray();
				while (true)
				{
					int signalled = WaitHandle.WaitAny(waitHandles, SyncroTimeout);
					if (signalled == 0 || (signalled != WaitHandle.WaitTimeout && _stopHandles[signalled - 1]))
					{
						break;
					}
					if (signalled != WaitHandle.WaitTimeout && !Call(worker.Execute))
					{
						break;
					}
				}
			}
			finally
			{
				Call(worker.Shutdown);
			}
		}

		private bool Call(Func<TemplateThread, bool> step)
		{
			try
			{
				return step(this);
			}
			catch (Exception ex)
			{
				Worker.OnException(ex);
				return Worker.NeedsReset && Call(Worker.Reset);
			}
		}
	}
}
