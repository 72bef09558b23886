/*
 * Holds one logged action message. The ticks field starts at construction time, and setting
 * MessageTimestampTicks also rebuilds MessageTimestamp, which otherwise keeps its default value.
 */
using System;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels
{
  public class ActionMessageItem
  {
    private long _messageTicks = DateTime.Now.Ticks;   //message time

    public string SeverityLevelString { get; set; }    //error level
    public string Message { get; set; }                //message
    public DateTime MessageTimestamp { get; set; }     //message time
    public int MessageType { get; set; }
    public long MessageTimestampTicks
    {
      get { return _messageTicks; }
      set
      {
        _messageTicks = value;
        MessageTimestamp = new DateTime(_messageTicks);
      }
    }
  }
}
