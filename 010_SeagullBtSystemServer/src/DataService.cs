using System;


namespace Seagull.BtSystem.Server
{
  /// <summary>
  /// The object the system service publishes over remoting (TCP and IPC, under the URI
  /// DataServiceSettings.DataServiceSingleton). A client gets from it, by reference, the objects
  /// that serve it; each of those lives while the client keeps using it.
  /// </summary>
  public class DataService : MarshalByRefObject
  {
    public IServerProperties GetServerProperties()
    {
      return new ServerProperties();
    }


    public ISystemData GetSystemData()
    {
      return new SystemData();
    }


    public IDbMaintenance GetDbMaintenance()
    {
      return new DbMaintenance();
    }
  }
}
