namespace Seagull.BtSystem.Client
{
	/// <summary>
	/// Reads the data sources (database servers) known to the system data services of a network.
	/// </summary>
	public class DatasourceExtractor
	{
		public DatasourceExtractor(BssNetwork network)
		{
			Network = network;
		}

		public BssNetwork Network { get; private set; }
	}
}
