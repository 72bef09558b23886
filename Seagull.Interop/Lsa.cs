/*
 * Opens a handle to this computer's local security policy and uses it to grant a named right to an
 * account or to remove all of the account's rights. Account names are first resolved to binary
 * SIDs. Any nonzero NTSTATUS result becomes a Win32Exception. The handle must be released through
 * Dispose.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace Seagull.Interop
{
	/// <summary>
	/// The local security policy: grants and takes away account rights and privileges (for example
	/// SeServiceLogonRight) of users and groups.
	/// </summary>
	public sealed class Lsa : IDisposable
	{
		private const int POLICY_CREATE_ACCOUNT = 0x10;
		private const int POLICY_LOOKUP_NAMES = 0x800;

		[StructLayout(LayoutKind.Sequential)]
		private struct LSA_OBJECT_ATTRIBUTES
		{
			public int Length;
			public IntPtr RootDirectory;
			public IntPtr ObjectName;
			public int Attributes;
			public IntPtr SecurityDescriptor;
			public IntPtr SecurityQualityOfService;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		private struct LSA_UNICODE_STRING
		{
			public ushort Length;
			public ushort MaximumLength;
			public string Buffer;
		}

		[DllImport("advapi32.dll")]
		private static extern uint LsaOpenPolicy(IntPtr systemName, ref LSA_OBJECT_ATTRIBUTES objectAttributes, int desiredAccess, out IntPtr policyHandle);

		[DllImport("advapi32.dll")]
		private static extern uint LsaAddAccountRights(IntPtr policyHandle, byte[] accountSid, LSA_UNICODE_STRING[] userRights, int countOfRights);

		[DllImport("advapi32.dll")]
		private static extern uint LsaRemoveAccountRights(IntPtr policyHandle, byte[] accountSid, bool allRights, LSA_UNICODE_STRING[] userRights, int countOfRights);

		[DllImport("advapi32.dll")]
		private static extern int LsaNtStatusToWinError(uint status);

		[DllImport("advapi32.dll")]
		private static extern uint LsaClose(IntPtr policyHandle);

		private IntPtr m_policy;

		/// <summary>
		/// Opens the policy of this computer.
		/// </summary>
		public Lsa()
		{
			// Zeroed attributes and no system name open the policy of the local computer.
			LSA_OBJECT_ATTRIBUTES attributes = new LSA_OBJECT_ATTRIBUTES();
			Check(LsaOpenPolicy(IntPtr.Zero, ref attributes, POLICY_CREATE_ACCOUNT | POLICY_LOOKUP_NAMES, out m_policy));
		}

		/// <summary>
		/// Grants the right or privilege to the user or group.
		/// </summary>
		public void AddPrivileges(string accountName, string privilege)
		{
			// Both lengths count bytes, with room for a terminating null only in MaximumLength, so
			// "SeServiceLogonRight" (19 characters) gives 38 and 40.
			LSA_UNICODE_STRING[] rights = { new LSA_UNICODE_STRING { Buffer = privilege, Length = (ushort)(privilege.Length * 2), MaximumLength = (ushort)((privilege.Length + 1) * 2) } };
			Check(LsaAddAccountRights(m_policy, Sid(accountName), rights, 1));
		}

		/// <summary>
		/// Takes every right and privilege away from the user or group.
		/// </summary>
		public void RemovePrivileges(string accountName)
		{
			// allRights set to true with no list removes every right the account holds.
			Check(LsaRemoveAccountRights(m_policy, Sid(accountName), true, null, 0));
		}

		public void Dispose()
		{
			if (m_policy != IntPtr.Zero)
			{
				// The handle is zeroed after closing, so a second Dispose does nothing.
				LsaClose(m_policy);
				m_policy = IntPtr.Zero;
			}
		}

		private static byte[] Sid(string accountName)
		{
			// Translate throws when the name cannot be resolved, before any policy call is made.
			SecurityIdentifier sid = (SecurityIdentifier)new NTAccount(accountName).Translate(typeof(SecurityIdentifier));
			byte[] bytes = new byte[sid.BinaryLength];
			sid.GetBinaryForm(bytes, 0);
			return bytes;
		}

		private static void Check(uint status)
		{
			// Zero is success; any other status is mapped to its Win32 error code so the exception
			// carries a readable message.
			if (status != 0)
				throw new Win32Exception(LsaNtStatusToWinError(status));
		}
	}
}
