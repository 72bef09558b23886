/*
 * Pairs a stream data event with a display name for selection lists. Only the event is required.
 */
using System;
using System.ComponentModel;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Integrations;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
    public class TriggerDataEventItem
    {
        public TriggerDataEventItem(StreamDataEvent streamDataEvent, string displayName)
        {
            // A null event throws when the item is built, but neither setter checks later
            // assignments, and the display name may be null.
            if (streamDataEvent == null)
            {
                throw new ArgumentNullException();
            }

            this.DataEvent = streamDataEvent;
            this.DisplayName = displayName;
        }

        public StreamDataEvent DataEvent { get; set; }
        public string DisplayName { get; set; }
    }
}
