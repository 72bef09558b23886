using System;
using System.Security.Principal;

namespace Seagull.Framework.Utility
{
	/// <summary>
	/// Runs the current thread as another Windows user until disposed.
	/// </summary>
	public sealed class ImpersonationContext : IDisposable
	{
		private WindowsImpersonationContext _context;

		/// <summary>
		/// Starts impersonating <paramref name="identity"/>.
		/// </summary>
		public ImpersonationContext(WindowsIdentity identity)
		{
			_context = identity.Impersonate();
		}

		/// <summary>
		/// Returns to the thread's own identity.
		/// </summary>
		public void Dispose()
		{
			if (_context != null)
			{
				_context.Undo();
				_context.Dispose();
				_context = null;
			}
		}
	}
}
