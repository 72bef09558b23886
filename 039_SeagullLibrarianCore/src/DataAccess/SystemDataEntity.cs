namespace Seagull.Librarian.Core.DataAccess
{
	/// <summary>
	/// A named binary value of the system data table, which the vault shares with the system
	/// service.
	/// </summary>
	internal class SystemDataEntity : VaultEntity
	{
		internal static readonly VaultEntityInfo EntityInfo = new VaultEntityInfo("SystemData", "DataID", "Name", "Value");

		private SystemDataEntity(VaultConnection connection)
			: base(connection, EntityInfo)
		{
		}

		public static SystemDataEntity Create(VaultConnection connection)
		{
			return new SystemDataEntity(connection);
		}

		public int DataID
		{
			get { return Key; }
		}

		public string Name
		{
			get { return GetValue<string>("Name"); }
			set { SetValue("Name", value); }
		}

		public byte[] Value
		{
			get { return GetValue<byte[]>("Value"); }
			set { SetValue("Value", value); }
		}
	}
}
