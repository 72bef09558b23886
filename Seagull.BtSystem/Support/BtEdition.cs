namespace Seagull.BtSystem.Support
{
	/// <summary>
	/// The editions of the suite. Editions that sell more features have higher values, so
	/// "this edition or above" is a comparison; None and Trial stand outside that order.
	/// </summary>
	public enum BtEdition
	{
		None = 0,
		Trial = 1,
		Old = 10,
		Express = 20,
		Lite = 30,
		Basic = 40,
		Standard = 50,
		Professional = 60,
		Automation = 70,
		Enterprise = 80,

		/// <summary>The edition that includes the Librarian (document library).</summary>
		Librarian = Enterprise,
		/// <summary>The edition that includes library sites in Print Station.</summary>
		Constellation = Enterprise,
	}

	public static class BtEditionHelper
	{
		/// <summary>
		/// Whether the licensed edition is <paramref name="edition"/>, or with
		/// <paramref name="orAbove"/> that edition or a higher one. No licence, or an expired
		/// trial, is no edition.
		/// </summary>
		public static bool IsBtEdition(BtEdition edition, bool orAbove)
		{
			BarTenderLicensingRegistryInfo.Refresh();
			BtEdition current = BarTenderLicensingRegistryInfo.Edition;
			if (current <= BtEdition.Trial || edition <= BtEdition.Trial)
				return false;
			return orAbove ? current >= edition : current == edition;
		}
	}
}
