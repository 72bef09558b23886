using System;

namespace Seagull.BtSystem.Client
{
	/// <summary>
	/// A program's view of the system data services on the network. A program keeps one
	/// (<see cref="Instance"/>) and disposes of it on exit; a dialog that browses on its own may
	/// make its own.
	/// </summary>
	public class BssNetwork : IDisposable
	{
		private static readonly object _lock = new object();
		private static BssNetwork _instance;

		public static BssNetwork Instance
		{
			get
			{
				lock (_lock)
				{
					if (_instance == null)
						_instance = new BssNetwork();
					return _instance;
				}
			}
		}

		public static void DisposeSingleton()
		{
			lock (_lock)
			{
				if (_instance != null)
					_instance.Dispose();
				_instance = null;
			}
		}

		/// <summary>
		/// This view opens no connection of its own; connections to the services are made and
		/// closed by their callers.
		/// </summary>
		public void Dispose()
		{
		}
	}
}
