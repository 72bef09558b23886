namespace Seagull.BtSystem.Network
{
	/// <summary>
	/// A computer of the network that runs a system data service.
	/// </summary>
	public class Peer
	{
		public Peer(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }

		public override string ToString()
		{
			return Name;
		}
	}
}
