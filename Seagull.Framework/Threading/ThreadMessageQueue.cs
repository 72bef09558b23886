using System.Collections.Generic;
using System.Threading;

namespace Seagull.Framework.Threading
{
	/// <summary>
	/// A queue of messages for a worker thread; <see cref="MessageAvailable"/> is signalled while it holds any.
	/// </summary>
	public class ThreadMessageQueue<T>
	{
		private readonly Queue<T> _queue = new Queue<T>();
		private readonly ManualResetEvent _messageAvailable = new ManualResetEvent(false);

		/// <summary>
		/// Signalled while the queue is not empty.
		/// </summary>
		public WaitHandle MessageAvailable
		{
			get { return _messageAvailable; }
		}

		/// <summary>Adds a message.</summary>
		public void Send(T message)
		{
			lock (_queue)
			{
				_queue.Enqueue(message);
				_messageAvailable.Set();
			}
		}

		/// <summary>Takes the oldest message; default when the queue is empty.</summary>
		public T Receive()
		{
			lock (_queue)
			{
				T message = _queue.Count > 0 ? _queue.Dequeue() : default(T);
				if (_queue.Count == 0)
				{
					_messageAvailable.Reset();
				}
				return message;
			}
		}

		/// <summary>Drops every message.</summary>
		public void Clear()
		{
			lock (_queue)
			{
				_queue.Clear();
				_messageAvailable.Reset();
			}
		}
	}
}
