/*
 * Three settings for how much integration playback state is logged.
 */
namespace Seagull.Services.Integration.Server.Logging
{
    public enum IntegrationPlaybackStateLogFrequency
    {
        All,
        EventsOnly,
        None
    }
}
