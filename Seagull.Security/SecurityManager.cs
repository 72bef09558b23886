using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Resources;
using System.Security.AccessControl;
using System.Security.Principal;

namespace Seagull.Security
{
	/// <summary>
	/// Answers which application rights the user has, from the security settings: the file
	/// %ProgramData%\Seagull Security\SecuritySettings.xml of this computer, or the shared file it
	/// names. While security is not enabled there (or not set up, so no file exists), every right
	/// is granted; while it is, a right is granted when an entry for the user or one of the user's
	/// groups allows it and none denies it. Settings that cannot be read are handled as the
	/// settings' ErrorHandling says: deny everything, or use the rights of the local file.
	/// </summary>
	public class SecurityManager
	{
		/// <summary>
		/// A request for rights on one library file: the bits asked for and, after a check, the
		/// bits granted. The file's access list (SDDL), when known, holds the rights; without one
		/// the file has the rights of the application.
		/// </summary>
		public class FileSecurityQuery
		{
			public string path;
			public uint requested;
			public uint allowed;
			public string sddl;

			public FileSecurityQuery()
			{
			}

			public FileSecurityQuery(string path, uint requested)
			{
				this.path = path;
				this.requested = requested;
			}
		}

		private const string EveryoneSid = "S-1-1-0";

		private static readonly SecurityManager _instance = new SecurityManager();
		private static readonly ResourceManager _texts = new ResourceManager("Seagull.Security.SecurityStrings", typeof(SecurityManager).Assembly);
		private static readonly Dictionary<SecurityPermission, string> _permissionNames = Enum.GetValues(typeof(SecurityPermission)).Cast<SecurityPermission>()
			.Where(p => p != SecurityPermission.None).Distinct().ToDictionary(p => p, p => SecurityPermissionText(p));

		private readonly object _lock = new object();
		private SecuritySettings _settings;
		private string _settingsFile;
		private DateTime _settingsTime;

		public static SecurityManager Instance
		{
			get { return _instance; }
		}

		/// <summary>
		/// Whether the program runs with a user at the screen, so that another user may log in to
		/// grant a right (when the settings allow login override).
		/// </summary>
		public static bool InteractiveSession { get; set; } = true;

		/// <summary>
		/// The window that owns security prompts.
		/// </summary>
		public IntPtr ParentWindow { get; set; }

		/// <summary>
		/// The display name of each right.
		/// </summary>
		public static IDictionary<SecurityPermission, string> PermissionNames
		{
			get { return _permissionNames; }
		}

		public static string LocalSecurityFile
		{
			get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Seagull Security", "SecuritySettings.xml"); }
		}

		public static bool IsLocalSecurityFile(string path)
		{
			if (string.IsNullOrWhiteSpace(path))
				return false;
			try
			{
				return string.Equals(Path.GetFullPath(path), Path.GetFullPath(LocalSecurityFile), StringComparison.OrdinalIgnoreCase);
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Whether the settings let another user log in to grant a right the user lacks.
		/// </summary>
		public bool AllowLoginOverride
		{
			get
			{
				SecuritySettings settings = GetSettings();
				return settings != null && settings.Enabled && settings.AllowLoginOverride;
			}
		}

		public bool HasPermission(SecurityPermission permission)
		{
			uint bit = Bit(permission);
			return (GetRights(Application(permission), CurrentUserSids()) & bit) == bit;
		}

		/// <summary>
		/// Checks the right; denials are traced unless <paramref name="suppressLogging"/>. No
		/// prompt is shown here, so <paramref name="uiDisplayed"/> is always false.
		/// </summary>
		public bool HasPermission(SecurityPermission permission, IntPtr parentWindow, bool suppressLogging, out bool uiDisplayed)
		{
			uiDisplayed = false;
			List<SecurityPermission> allowed, potential;
			string overrideSID = null;
			return HasPermissions(new List<SecurityPermission> { permission }, out allowed, out potential, null, false, suppressLogging, ref overrideSID);
		}

		/// <summary>
		/// The rights of the list that the user has.
		/// </summary>
		public List<SecurityPermission> HasPermissions(List<SecurityPermission> permissions)
		{
			return permissions.Where(HasPermission).ToList();
		}

		/// <summary>
		/// Checks the rights and the file rights for the user, or for the account that logged in
		/// over the user (<paramref name="overrideSID"/>). Rights not granted but allowed to some
		/// account of the settings are "potential" while login override is possible. Denials are
		/// traced unless <paramref name="suppressLogging"/>. True when everything asked is granted.
		/// </summary>
		public bool HasPermissions(List<SecurityPermission> requested, out List<SecurityPermission> allowed, out List<SecurityPermission> potential,
			List<FileSecurityQuery> fileQueries, bool allowUI, bool suppressLogging, ref string overrideSID)
		{
			ICollection<string> sids = overrideSID != null ? new HashSet<string> { overrideSID, EveryoneSid } : CurrentUserSids();
			allowed = new List<SecurityPermission>();
			potential = new List<SecurityPermission>();
			bool all = true;
			foreach (SecurityPermission permission in requested ?? new List<SecurityPermission>())
			{
				uint bit = Bit(permission);
				if ((GetRights(Application(permission), sids) & bit) == bit)
				{
					allowed.Add(permission);
					continue;
				}
				all = false;
				if (CanBeGrantedByOverride(permission, allowUI))
					potential.Add(permission);
				if (!suppressLogging)
					Trace.TraceWarning("Security: {0} was denied {1} of {2}.", WindowsIdentity.GetCurrent().Name, SecurityPermissionText(permission), SecurityApplicationText(permission));
			}
			foreach (FileSecurityQuery query in fileQueries ?? new List<FileSecurityQuery>())
			{
				query.allowed = query.requested & GetFileRights(query, sids);
				all &= query.allowed == query.requested;
			}
			return all;
		}

		/// <summary>
		/// Whether the user has the right, or another account could grant it by logging in over
		/// the user (settings allow login override, the session is interactive and some entry of
		/// the settings allows the right).
		/// </summary>
		public bool HasPotentialPermission(SecurityPermission permission, bool allowUI = true)
		{
			return HasPermission(permission) || CanBeGrantedByOverride(permission, allowUI);
		}

		/// <summary>
		/// Whether the account has the right: a local account given by its SID, or a domain account
		/// given by its name; the account's groups count.
		/// </summary>
		public bool UserHasPermission(string user, bool isDomain, SecurityPermission permission)
		{
			HashSet<string> sids = new HashSet<string> { EveryoneSid };
			try
			{
				AccountSids.Add(sids, user, isDomain);
			}
			catch (Exception)
			{
				// The account's groups cannot be read here; its own SID still counts.
				if (!isDomain)
					sids.Add(user);
			}
			uint bit = Bit(permission);
			return (GetRights(Application(permission), sids) & bit) == bit;
		}

		public ReadOnlyCollection<EncryptionKey> GetFormatEncryptionKeys()
		{
			SecuritySettings settings = GetSettings();
			List<EncryptionKey> keys = settings == null ? new List<EncryptionKey>() : settings.EncryptionKeys.Select(k => new EncryptionKey(k.EncryptionKeyName)).ToList();
			return keys.AsReadOnly();
		}

		/// <summary>
		/// The key new documents are encrypted with; null when none is chosen.
		/// </summary>
		public EncryptionKey GetActiveFormatEncryptionKey()
		{
			SecuritySettings settings = GetSettings();
			if (settings == null || string.IsNullOrEmpty(settings.ActiveKeyName) || !settings.EncryptionKeys.Any(k => k.EncryptionKeyName == settings.ActiveKeyName))
				return null;
			return new EncryptionKey(settings.ActiveKeyName);
		}

		/// <summary>
		/// The right with the given bit number of the application, for rights numbered at run time
		/// (as the workflow states of <see cref="SecurityApplication.FileState"/>).
		/// </summary>
		public static SecurityPermission GetSecurityPermission(SecurityApplication application, uint right)
		{
			return (SecurityPermission)(((uint)application << 16) | (1u << (int)right));
		}

		public static string SecurityPermissionText(SecurityPermission permission)
		{
			if (Application(permission) == SecurityApplication.FileState)
			{
				int state = 0;
				while (state < 16 && Bit(permission) != 1u << state)
					state++;
				return string.Format(Text("FileStatePermission"), state);
			}
			return Text("Permission_" + (permission == SecurityPermission.admin_security ? nameof(SecurityPermission.SecurityAdministration) : permission.ToString()));
		}

		public static string SecurityApplicationText(SecurityPermission permission)
		{
			return SecurityApplicationText(Application(permission));
		}

		public static string SecurityApplicationText(SecurityApplication application)
		{
			return Text("Application_" + application);
		}

		internal static string Text(string name)
		{
			return _texts.GetString(name) ?? name;
		}

		private static SecurityApplication Application(SecurityPermission permission)
		{
			return (SecurityApplication)((uint)permission >> 16);
		}

		private static uint Bit(SecurityPermission permission)
		{
			return (uint)permission & 0xFFFF;
		}

		private bool CanBeGrantedByOverride(SecurityPermission permission, bool allowUI)
		{
			SecuritySettings settings = GetSettings();
			return allowUI && InteractiveSession && settings != null && settings.Enabled && settings.AllowLoginOverride
				&& settings.AnyoneHasRight(Application(permission), Bit(permission));
		}

		/// <summary>
		/// The rights (bits) of the application for the accounts; all bits while security is not
		/// enabled, none while the settings cannot be read and the error handling denies.
		/// </summary>
		private uint GetRights(SecurityApplication application, ICollection<string> sids)
		{
			SecuritySettings settings = GetSettings();
			if (settings == null)
				return 0;
			if (!settings.Enabled)
				return 0xFFFF;
			return settings.GetRights(application, sids);
		}

		/// <summary>
		/// The file's rights: from its access list when it has one (each entry's mask holds right
		/// values), else the rights of the application in the high bits of the request.
		/// </summary>
		private uint GetFileRights(FileSecurityQuery query, ICollection<string> sids)
		{
			uint high = query.requested & 0xFFFF0000;
			if (string.IsNullOrEmpty(query.sddl))
				return high | GetRights((SecurityApplication)(query.requested >> 16), sids);
			using (SecurityBase security = new SecurityBase())
			{
				RawSecurityDescriptor descriptor = new RawSecurityDescriptor(query.sddl);
				foreach (CommonAce ace in descriptor.DiscretionaryAcl.OfType<CommonAce>())
				{
					if (ace.AceType == AceType.AccessAllowed)
						security.AddAccessAceBySID(ace.SecurityIdentifier.Value, (uint)ace.AccessMask);
					else if (ace.AceType == AceType.AccessDenied)
						security.AddDenyAceBySID(ace.SecurityIdentifier.Value, (uint)ace.AccessMask);
				}
				return security.GetEffectiveRights(sids);
			}
		}

		/// <summary>
		/// The settings in force, read again when their file changed; null when they cannot be
		/// read and the error handling denies every right.
		/// </summary>
		private SecuritySettings GetSettings()
		{
			lock (_lock)
			{
				string file = LocalSecurityFile;
				if (!File.Exists(file))
				{
					// Security has not been set up on this computer, so it is not enabled.
					return new SecuritySettings();
				}
				SecuritySettings local = Read(file);
				if (local == null)
					return null;
				switch (local.Storage.Method)
				{
					case SecurityStorageElement.MethodOption.SharedFile:
						SecuritySettings shared = string.IsNullOrEmpty(local.Storage.FileName) ? null : Read(local.Storage.FileName);
						if (shared != null)
							return shared;
						break;
					case SecurityStorageElement.MethodOption.Database:
						// The system database is not read here; its settings are cached in the
						// local file.
						break;
					default:
						return local;
				}
				return local.Storage.ErrorHandling == SecurityStorageElement.ErrorHandlingOption.UseCachedPermissions ? local : null;
			}
		}

		private SecuritySettings Read(string file)
		{
			try
			{
				DateTime time = File.GetLastWriteTimeUtc(file);
				if (_settings == null || file != _settingsFile || time != _settingsTime)
				{
					SecuritySettings settings = SecuritySettings.Load(file);
					if (file != LocalSecurityFile)
						return settings;
					_settings = settings;
					_settingsFile = file;
					_settingsTime = time;
				}
				return _settings;
			}
			catch (Exception ex)
			{
				Trace.TraceError("Security: the settings {0} cannot be read: {1}", file, ex.Message);
				return null;
			}
		}

		/// <summary>
		/// The SIDs the user counts as: the user's own, the user's groups' and Everyone.
		/// </summary>
		private static ICollection<string> CurrentUserSids()
		{
			HashSet<string> sids = new HashSet<string> { EveryoneSid };
			try
			{
				WindowsIdentity identity = WindowsIdentity.GetCurrent();
				if (identity.User != null)
					sids.Add(identity.User.Value);
				if (identity.Groups != null)
				{
					foreach (IdentityReference group in identity.Groups)
						sids.Add(group.Value);
				}
			}
			catch (Exception)
			{
				// Without an identity only the rights of Everyone apply.
			}
			return sids;
		}
	}
}
