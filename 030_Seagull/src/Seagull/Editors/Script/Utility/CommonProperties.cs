using Seagull.BtSystem.Support;

namespace Seagull.Editors.Script.Utility
{
	public static class CommonProperties
	{
		/// <summary>
		/// Feature levels of the editor, lowest first, so "this level or below" is a comparison.
		/// </summary>
		public enum EditionLevel
		{
			None,
			Developer,
			Professional,
			Automation,
			Enterprise
		}
	}

	public static class CommonPropertiesUtility
	{
		/// <summary>
		/// The level of the licensed edition, read from the machine each time; None without a
		/// licence, and for editions below Professional.
		/// </summary>
		public static CommonProperties.EditionLevel EmulatedEditionLevel
		{
			get
			{
				BarTenderLicensingRegistryInfo.Refresh();
				switch (BarTenderLicensingRegistryInfo.Edition)
				{
					case BtEdition.Professional:
						return CommonProperties.EditionLevel.Professional;
					case BtEdition.Automation:
						return CommonProperties.EditionLevel.Automation;
					case BtEdition.Enterprise:
						return CommonProperties.EditionLevel.Enterprise;
					default:
						return CommonProperties.EditionLevel.None;
				}
			}
		}
	}
}
