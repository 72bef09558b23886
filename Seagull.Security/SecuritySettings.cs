/*
 * Reads a security settings XML document into public fields and answers rights questions from
 * them. Load parses each section of the Security root in turn; every section is optional, and
 * hexadecimal masks and decimal application ids are converted to numbers. GetRights and
 * AnyoneHasRight then combine the per-account allow and deny masks for one application.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;

namespace Seagull.Security
{
	/// <summary>
	/// The security settings as read from a SecuritySettings.xml file (by SecurityManager, and by the
	/// console's security pages).
	/// </summary>
	public class SecuritySettings
	{
		public bool Enabled;
		public SecurityStorageElement Storage = new SecurityStorageElement();
		public bool AllowLoginOverride;
		public List<UserRightElement> UserRights = new List<UserRightElement>();
		public List<EncryptionKeyElement> EncryptionKeys = new List<EncryptionKeyElement>();
		public string ActiveKeyName;
		public bool EncryptDocuments;
		public Dictionary<SecurityApplication, ApplicationActionElement> LoggingRights = new Dictionary<SecurityApplication, ApplicationActionElement>();
		public Dictionary<SecurityApplication, ApplicationActionElement> DigitalSignatureRights = new Dictionary<SecurityApplication, ApplicationActionElement>();

		/// <summary>
		/// Reads the file; throws when it cannot be read or is not a settings file.
		/// </summary>
		public static SecuritySettings Load(string path)
		{
			XmlDocument document = new XmlDocument();
			document.Load(path);
			XmlElement root = document.DocumentElement;
			// Any other root element is rejected, even in well-formed XML.
			if (root == null || root.Name != "Security")
				throw new InvalidDataException(path + " holds no security settings.");

			SecuritySettings settings = new SecuritySettings();
			// Only "True", in any case, counts; a missing attribute reads as empty and therefore
			// as false.
			settings.Enabled = IsTrue(root.GetAttribute("Enabled"));

			XmlElement storage = root["SecurityStorage"];
			if (storage != null)
			{
				// An unknown or missing Method falls back to a local file.
				switch (storage.GetAttribute("Method"))
				{
					case "Shared": settings.Storage.Method = SecurityStorageElement.MethodOption.SharedFile; break;
					case "Database": settings.Storage.Method = SecurityStorageElement.MethodOption.Database; break;
					default: settings.Storage.Method = SecurityStorageElement.MethodOption.LocalFile; break;
				}
				// Only "Cache" keeps cached permissions on a storage error; any other value denies
				// all actions.
				settings.Storage.ErrorHandling = storage.GetAttribute("ErrorHandling") == "Cache" ? SecurityStorageElement.ErrorHandlingOption.UseCachedPermissions : SecurityStorageElement.ErrorHandlingOption.DenyAllAction;
				settings.Storage.FileName = storage.GetAttribute("FileName");
			}

			XmlElement options = root["SecurityOptions"];
			// A missing SecurityOptions element means no login override.
			settings.AllowLoginOverride = options != null && IsTrue(options.GetAttribute("AllowLoginOverride"));

			XmlElement rights = root["UserRights"];
			if (rights != null)
			{
				foreach (XmlElement account in rights.ChildNodes.OfType<XmlElement>())
				{
					AccountType type;
					// Each child element names an account kind; a name that is not an AccountType
					// member is skipped, not treated as an error.
					if (!Enum.TryParse(account.Name, out type))
						continue;
					UserRightElement element = new UserRightElement(account.GetAttribute("Name"), account.GetAttribute("Domain"), account.GetAttribute("Caption"), account.GetAttribute("SID"), type);
					// GetElementsByTagName searches all descendants, so ApplicationRights elements
					// at any depth under the account count.
					foreach (XmlElement application in account.GetElementsByTagName("ApplicationRights"))
					{
						// The Application attribute must be a decimal number; a missing or
						// non-numeric one throws and aborts the whole load.
						SecurityApplication id = (SecurityApplication)uint.Parse(application.GetAttribute("Application"), CultureInfo.InvariantCulture);
						// A repeated application id overwrites the earlier masks for that account.
						element.Allow[id] = ParseMask(application.GetAttribute("Allow"));
						element.Deny[id] = ParseMask(application.GetAttribute("Deny"));
					}
					settings.UserRights.Add(element);
				}
			}

			XmlElement keys = root["EncryptionKeys"];
			if (keys != null)
			{
				settings.ActiveKeyName = keys.GetAttribute("Active");
				settings.EncryptDocuments = IsTrue(keys.GetAttribute("EncryptDocuments"));
				foreach (XmlElement key in keys.GetElementsByTagName("EncryptionKey"))
				{
					DateTime created;
					// An unparsable Created date leaves the default DateTime without raising an
					// error.
					DateTime.TryParse(key.GetAttribute("Created"), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out created);
					settings.EncryptionKeys.Add(new EncryptionKeyElement { EncryptionKeyName = key.GetAttribute("Name"), CreationDate = created });
				}
			}
			LoadApplications(root["Logging"], settings.LoggingRights);
			LoadApplications(root["ElectronicSignatures"], settings.DigitalSignatureRights);
			return settings;
		}

		private static void LoadApplications(XmlElement element, IDictionary<SecurityApplication, ApplicationActionElement> applications)
		{
			if (element == null)
				return;

			// Logging and electronic signatures share this format: ApplicationActions elements
			// with a decimal Application and a hexadecimal Actions mask.
			foreach (XmlElement application in element.GetElementsByTagName("ApplicationActions"))
			{
				SecurityApplication id = (SecurityApplication)uint.Parse(application.GetAttribute("Application"), CultureInfo.InvariantCulture);
				// A later entry for the same application replaces an earlier one.
				applications[id] = new ApplicationActionElement(id) { Actions = ParseMask(application.GetAttribute("Actions")) };
			}
		}

		private static bool IsTrue(string value)
		{
			return string.Equals(value, "True", StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Masks are written in hexadecimal ("7FFE"); an empty mask is no right.
		/// </summary>
		private static uint ParseMask(string value)
		{
			// A value that is not hexadecimal throws FormatException, and a "0x" prefix is not
			// accepted.
			return string.IsNullOrEmpty(value) ? 0 : uint.Parse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The rights the settings give to an account that is, or is a member of, the given SIDs:
		/// for the application, the allowed bits of all matching entries less their denied bits.
		/// </summary>
		public uint GetRights(SecurityApplication application, ICollection<string> sids)
		{
			uint allow = 0, deny = 0, mask;
			foreach (UserRightElement element in UserRights)
			{
				// Entries without a SID are skipped; matching uses whatever Contains the given
				// collection provides.
				if (element.SID == null || !sids.Contains(element.SID))
					continue;
				if (element.Allow.TryGetValue(application, out mask))
					allow |= mask;
				if (element.Deny.TryGetValue(application, out mask))
					deny |= mask;
			}
			// Deny wins over allow across all matching entries: allow 0x7 from a group and deny
			// 0x2 from the user give 0x5.
			return allow & ~deny;
		}

		/// <summary>
		/// Whether any entry of the settings allows the bit of the application.
		/// </summary>
		public bool AnyoneHasRight(SecurityApplication application, uint bits)
		{
			uint mask;
			foreach (UserRightElement element in UserRights)
			{
				// All requested bits must be allowed by a single entry, and SIDs and deny masks
				// are ignored. So bits 0x3 match an entry allowing 0x7, but not two entries
				// allowing 0x1 and 0x2.
				if (element.Allow.TryGetValue(application, out mask) && (mask & bits) == bits)
					return true;
			}
			return false;
		}
	}
}
