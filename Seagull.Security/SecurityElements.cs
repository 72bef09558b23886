using System;
using System.Collections.Generic;

namespace Seagull.Security
{
	/// <summary>
	/// Where the security settings are kept (the SecurityStorage element of the settings) and what
	/// a program does when it cannot read them.
	/// </summary>
	public class SecurityStorageElement
	{
		public enum MethodOption
		{
			/// <summary>The settings file of this computer (Method="Local").</summary>
			LocalFile,
			/// <summary>A settings file that several computers share (Method="Shared").</summary>
			SharedFile,
			/// <summary>The system database (Method="Database").</summary>
			Database,
			SecuritySystemDatabase = Database,
			SystemDatabase = Database,
		}

		public enum ErrorHandlingOption
		{
			/// <summary>Deny every right while the settings cannot be read (ErrorHandling="Deny").</summary>
			DenyAllAction,
			/// <summary>Use the rights of the local settings file, kept as a cache (ErrorHandling="Cache").</summary>
			UseCachedPermissions,
		}

		public MethodOption Method { get; set; }

		public ErrorHandlingOption ErrorHandling { get; set; }

		/// <summary>
		/// The shared settings file, for <see cref="MethodOption.SharedFile"/>.
		/// </summary>
		public string FileName { get; set; }
	}

	/// <summary>
	/// The rights of one account or group (a Group, User or Computer element of the settings):
	/// per application, the bits it allows and the bits it denies.
	/// </summary>
	public class UserRightElement
	{
		public UserRightElement(string name, string domain, string caption, string sid, AccountType accountType)
		{
			Name = name;
			Domain = domain;
			Caption = caption;
			SID = sid;
			AccountType = accountType;
		}

		public string Name { get; set; }

		public string Domain { get; set; }

		public string Caption { get; set; }

		public string SID { get; set; }

		public AccountType AccountType { get; set; }

		public Dictionary<SecurityApplication, uint> Allow { get; } = new Dictionary<SecurityApplication, uint>();

		public Dictionary<SecurityApplication, uint> Deny { get; } = new Dictionary<SecurityApplication, uint>();
	}

	/// <summary>
	/// The actions of one application that a security feature (logging, electronic signatures)
	/// covers.
	/// </summary>
	public class ApplicationActionElement
	{
		public ApplicationActionElement(SecurityApplication application)
		{
			Application = application;
		}

		public SecurityApplication Application { get; private set; }

		/// <summary>
		/// The actions covered: the bits of the application's rights (as in its Allow/Deny masks).
		/// </summary>
		public uint Actions { get; set; }
	}

	/// <summary>
	/// A document encryption key of the settings (EncryptionKeys/EncryptionKey).
	/// </summary>
	public class EncryptionKeyElement
	{
		public string EncryptionKeyName { get; set; }

		public DateTime CreationDate { get; set; }
	}

	/// <summary>
	/// A document encryption key as programs use it.
	/// </summary>
	public class EncryptionKey
	{
		public EncryptionKey(string encryptionKeyName)
		{
			EncryptionKeyName = encryptionKeyName;
		}

		public string EncryptionKeyName { get; private set; }
	}
}
