using System;
using System.Threading;

namespace Seagull.Framework.Threading
{
	/// <summary>
	/// Takes a lock of a <see cref="ReaderWriterLockSlim"/> for the length of a <c>using</c> block.
	/// </summary>
	public static class LockExtensions
	{
		/// <summary>
		/// Enters read mode; disposing the result exits it.
		/// </summary>
		public static IDisposable ObtainReadLock(this ReaderWriterLockSlim readerWriterLock)
		{
			readerWriterLock.EnterReadLock();
			return new LockReleaser(readerWriterLock.ExitReadLock);
		}

		/// <summary>
		/// Enters write mode; disposing the result exits it.
		/// </summary>
		public static IDisposable ObtainWriteLock(this ReaderWriterLockSlim readerWriterLock)
		{
			readerWriterLock.EnterWriteLock();
			return new LockReleaser(readerWriterLock.ExitWriteLock);
		}

		/// <summary>
		/// Enters upgradeable read mode; disposing the result exits it.
		/// </summary>
		public static IDisposable ObtainUpgradeableReadLock(this ReaderWriterLockSlim readerWriterLock)
		{
			readerWriterLock.EnterUpgradeableReadLock();
			return new LockReleaser(readerWriterLock.ExitUpgradeableReadLock);
		}

		private sealed class LockReleaser : IDisposable
		{
			private Action _release;

			public LockReleaser(Action release)
			{
				_release = release;
			}

			public void Dispose()
			{
				Action release = Interlocked.Exchange(ref _release, null);
				if (release != null)
				{
					release();
				}
			}
		}
	}
}
