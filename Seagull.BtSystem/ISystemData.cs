using System;

namespace Seagull.BtSystem
{
	/// <summary>
	/// Named binary values kept in the system database, as the remote clients of the system data
	/// service read and write them.
	/// </summary>
	public interface ISystemData
	{
		byte[] GetData(string name, object data);

		bool SaveData(string name, byte[] value, object data);

		bool CanConnect(ref string errMsg, object data);

		DateTime GetLastWriteTime(string name);
	}
}
