using System;
using System.Collections.Generic;
using Seagull.BarTender.PrintServer;
using Seagull.BarTender.PrintServer.Tasks;

namespace Seagull.Security.Encryptor
{
	delegate void DelegateEncryption(EncryptionTask task);

	delegate void DelegateError(Exception ex);

	/// <summary>
	///    Runs the encryption tasks of the process one after another on a print engine of its
	///    own, on a background thread. TaskCompleted is raised with the task as sender.
	/// </summary>
	class EncryptionManager: TaskManager
	{
		#region Properties

		public static EncryptionManager Instance
		{
			get { return _instance; }
		}

		#endregion Properties

		#region Methods

		/// <summary>
		///    Queues the tasks, starting the engine again if it was stopped
		/// </summary>
		public void QueueTasks(List<Task> tasks)
		{
			lock (_lock)
			{
				Start();

				foreach (Task task in tasks)
				{
					TaskQueue.QueueTask(task);
				}
			}
		}

		/// <summary>
		///    Lets the running task finish and stops the engine; tasks queued meanwhile wait for it
		/// </summary>
		public new void Stop()
		{
			lock (_lock)
			{
				base.Stop();
			}
		}

		#endregion Methods

		#region Data

		private static readonly EncryptionManager _instance = new EncryptionManager();
		private readonly object _lock = new object();

		#endregion Data
	}
}
