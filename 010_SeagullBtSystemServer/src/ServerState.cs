namespace Seagull.BtSystem.Server
{
  /// <summary>
  /// Where the system service is in its life: set by the service as it starts and stops.
  /// </summary>
  public static class ServerState
  {
    public enum States
    {
      Starting,
      Stopping
    }


    public static States State { get; set; }
  }
}
