using System;
using Microsoft.Win32;

namespace Seagull.BtSystem.Support
{
	/// <summary>
	/// The licence state that the licensing service records in the registry (HKLM\
	/// <see cref="RegistryPath"/>): the licensed edition ("Edition", a <see cref="BtEdition"/>
	/// name), "Trial" (1 while the licence is a trial) and "TrialExpired" (1 once it ran out).
	/// Nothing here writes that key; with no licence recorded, or a value that is not an edition,
	/// the edition is None.
	/// </summary>
	public static class BarTenderLicensingRegistryInfo
	{
		public const string RegistryPath = @"SOFTWARE\Seagull Scientific\Licensing";

		private static readonly object _lock = new object();
		private static bool _read;
		private static BtEdition _edition;
		private static bool _isTrial;
		private static bool _isExpiredTrial;

		/// <summary>
		/// Reads the licence state again.
		/// </summary>
		public static void Refresh()
		{
			BtEdition edition = BtEdition.None;
			bool trial = false, expired = false;
			try
			{
				using (RegistryKey key = Registry.LocalMachine.OpenSubKey(RegistryPath))
				{
					if (key != null)
					{
						BtEdition value;
						string name = key.GetValue("Edition") as string;
						if (name != null && Enum.TryParse(name, false, out value) && Enum.IsDefined(typeof(BtEdition), value) && value != BtEdition.Trial)
							edition = value;
						trial = Convert.ToInt32(key.GetValue("Trial", 0)) == 1;
						expired = Convert.ToInt32(key.GetValue("TrialExpired", 0)) == 1;
					}
				}
			}
			catch (Exception)
			{
				edition = BtEdition.None;
			}
			lock (_lock)
			{
				_edition = edition;
				_isTrial = trial;
				_isExpiredTrial = trial && expired;
				_read = true;
			}
		}

		private static void EnsureRead()
		{
			if (!_read)
				Refresh();
		}

		/// <summary>
		/// The licensed edition; None without a licence or once a trial has expired.
		/// </summary>
		public static BtEdition Edition
		{
			get
			{
				EnsureRead();
				return _isExpiredTrial ? BtEdition.None : _edition;
			}
		}

		public static bool IsTrial
		{
			get { EnsureRead(); return _isTrial; }
		}

		public static bool IsExpiredTrial
		{
			get { EnsureRead(); return _isExpiredTrial; }
		}

		/// <summary>
		/// Professional edition or above.
		/// </summary>
		public static bool IsPro
		{
			get { return Edition >= BtEdition.Professional; }
		}

		public static bool IsAutomationEditionOrBetter
		{
			get { return Edition >= BtEdition.Automation; }
		}

		/// <summary>
		/// The display name of the licensed edition.
		/// </summary>
		public static string EditionString
		{
			get { return IsTrial && !IsExpiredTrial ? GetEditionString(Edition) + " " + GetEditionString(BtEdition.Trial) : GetEditionString(Edition); }
		}

		public static string GetEditionString(BtEdition edition)
		{
			switch (edition)
			{
				case BtEdition.None:
					return "Unlicensed";
				case BtEdition.Old:
					return "Earlier Edition";
				case BtEdition.Enterprise:
					// Librarian and Constellation share this value; the edition's name is Enterprise.
					return "Enterprise";
				default:
					return edition.ToString();
			}
		}
	}
}
