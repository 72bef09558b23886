using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Security.Principal;
using Seagull.Security;
using static Seagull.Security.SecurityManager;

namespace Seagull.Librarian.Core
{
	/// <summary>
	/// A singleton that tracks UI suppression, so any Subsystem can simply check it and determine message/event log without forcing the caller to do work.
	/// </summary>
	public class VaultSecurityContext: VaultSecurityNormalized
	{
		/// <summary>
		/// Number of open transactions. Grants are cached only while it is above zero and are
		/// cleared when it returns to zero.
		/// </summary>
		private long _transactionDepth = 0;
		/// <summary>
		/// Nesting count for suppression; prompts are allowed only at zero. It is changed with
		/// Interlocked because suppression does not take the lock.
		/// </summary>
		private long _suppressUI = 0;
		private string userSID;
		private string overrideSID;
		private bool _promptedOnce = false;

		/// <summary>
		/// Returns an instance of the VaultSecurityContext call and use the .notation on this method to determine suppression.
		/// </summary>
		public static VaultSecurityContext Instance
		{
			get { return _instance; }
		}

		/// <summary>
		/// One instance per process, created along with the type; it captures the current Windows
		/// user's SID.
		/// </summary>
		private static VaultSecurityContext _instance = new VaultSecurityContext();

		/// <summary>
		/// Per-path bitmask of the file rights already granted in this transaction.
		/// </summary>
		private Dictionary<string, uint> _previouslyAllowedFilePermissions = new Dictionary<string, uint>();
		private List<SecurityPermission> _previouslyAllowedPermissions = new List<SecurityPermission>();

		private object _mutex = new object();

		/// <summary>
		/// Instantiates the VaultSecurityContext that is used to track and store print/write file security access status accross transactions.
		/// </summary>
		private VaultSecurityContext()
		{
			WindowsIdentity current = WindowsIdentity.GetCurrent();
			try
			{
				userSID = current.User.Value.ToString();
			}
			catch (System.NotImplementedException)
			{
				// Mono does not implement WindowsIdentity.User; userSID is read nowhere, so it may stay null.
			}
		}

		public override void SuppressUI()
		{
			Interlocked.Increment(ref _suppressUI);
		}

		public override void EndUISuppression()
		{
			Interlocked.Decrement(ref _suppressUI);
		}

		/// <summary>
		/// Tangential method that does the majority of the heavy lifting relating to how and when MessageBox's are shown when a user doesn't have permissions.
		/// </summary>
		protected override bool HasPermissions(List<FileSecurityQuery> fileSecurityQuery,
				List<SecurityPermission> requestedPermissions, out List<SecurityPermission> allowed, out List<SecurityPermission> potential, ref bool uiDisplayed, bool suppressLogging)
		{
			allowed = new List<SecurityPermission>();
			potential = new List<SecurityPermission>();

            // Outside any transaction every check returns false without consulting the cache or
            // prompting.
            if (Interlocked.Read(ref _transactionDepth) == 0)
            {
                return false;
            }

			lock (_mutex)
			{
				List<SecurityPermission> newRequestedPermissions;
				bool failed;
				uint alreadyAllowed;

				// determine if UI can be displayed or not
				bool uiSuppressed = (_suppressUI != 0);
				// The suppression state is read once, so the whole check uses the same prompting
				// decision.
				Thread.MemoryBarrier();

				failed = false;

				foreach (var file in fileSecurityQuery)
				{
					// A path seen for the first time is recorded with no rights and forces a full
					// lookup.
					if (_previouslyAllowedFilePermissions.ContainsKey(file.path) == false)
					{
						_previouslyAllowedFilePermissions.Add(file.path, 0);
						failed = true;
					}
					else
					{
						alreadyAllowed = _previouslyAllowedFilePermissions[file.path];
						// Only requested bits that were already granted count. For example, cached
						// 0b101 and requested 0b110 give allowed 0b100, and the check fails.
						file.allowed = (alreadyAllowed & file.requested);

						if (file.requested != file.allowed)
						{
							failed = true;
						}
					}
				}

				// see if everything has been previously granted. if so, then nothing more needs to be done.
				newRequestedPermissions = new List<SecurityPermission>(requestedPermissions.Except(_previouslyAllowedPermissions));

				// Fast path: everything is already granted, so there is no lookup and no prompt.
				if (newRequestedPermissions.Count == 0 && failed == false)
				{
					allowed = requestedPermissions;
					return true;
				}

				// deal with file permissions first
				if (failed)
				{
					// if the permission level isn't set, we don't know who owns this file
					Vault.GetSDDL(fileSecurityQuery);
				}

				// Asks only for permissions not yet granted and prompts unless suppressed;
				// overrideSID carries over between calls within the transaction.
				Security.SecurityManager.Instance.HasPermissions(newRequestedPermissions, out allowed, out potential, fileSecurityQuery, uiSuppressed == false, suppressLogging, ref this.overrideSID);
				_promptedOnce = _promptedOnce || ((!uiSuppressed) && allowed.Count > 0);

				List<SecurityPermission> permissions = new List<SecurityPermission>(_previouslyAllowedPermissions);
				permissions.AddRange(allowed);

				// Previously granted permissions from this request are added back, so the count
				// comparison below covers the whole request.
				allowed.AddRange(requestedPermissions.Intersect(_previouslyAllowedPermissions));

				// write back new file ACLs according to what is now allowed.
				_previouslyAllowedPermissions = permissions;

				// all file permissions previously allowed
				foreach (var file in fileSecurityQuery)
				{
					// File rights accumulate by OR and are dropped only when the outermost transaction
					// ends.
					_previouslyAllowedFilePermissions[file.path] = (_previouslyAllowedFilePermissions[file.path] | file.allowed);
				}
			}

			foreach (var file in fileSecurityQuery)
			{
				if (file.allowed != file.requested)
				{
					return false;
				}
			}

			return allowed.Count == requestedPermissions.Count;
		}

		public override void BeginTransaction()
		{
			lock (_mutex)
			{
				_transactionDepth++;
			}
		}

		public override void EndTransaction()
		{
			lock (_mutex)
			{
				_transactionDepth--;

				// Reset happens only when the outermost transaction ends, so nested scopes share
				// every grant.
				if (_transactionDepth == 0)
				{
					overrideSID = null;
					_promptedOnce = false;
					_previouslyAllowedFilePermissions.Clear();
					_previouslyAllowedPermissions.Clear();
				}
			}
		}
	}
}
