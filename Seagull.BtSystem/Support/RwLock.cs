using System.Threading;

namespace Seagull.BtSystem.Support
{
	/// <summary>
	/// Base for objects whose fields are read by many threads and written by few: each read and
	/// write of a field goes through one reader/writer lock per object.
	/// </summary>
	public abstract class RwLock
	{
		private readonly ReaderWriterLockSlim _lock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);

		protected T GetValueWithLock<T>(T field)
		{
			_lock.EnterReadLock();
			try
			{
				return field;
			}
			finally
			{
				_lock.ExitReadLock();
			}
		}

		protected void SetValueWithLock<T>(ref T field, T value)
		{
			_lock.EnterWriteLock();
			try
			{
				field = value;
			}
			finally
			{
				_lock.ExitWriteLock();
			}
		}
	}
}
