using System;
using BarTender.Services.Integrations.Integrations;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
    /// <summary>
    /// Represents the variables required to map event arguments to instance member bindings.
    /// </summary>
    public class TriggerDataEventItem
    {
        /// <summary>
        /// Initializes a new <see cref="TriggerDataEventItem"/> using the specific information.
        /// </summary>
        /// <param name="streamDataEvent">The specific event arguments to be passed.</param>
        /// <param name="displayName">The name of the trigger.</param>
        public TriggerDataEventItem(StreamDataEvent streamDataEvent, string displayName)
        {
            // A null event is refused; the display name may be null.
            if(streamDataEvent == null) throw new ArgumentNullException();
            DataEvent = streamDataEvent;
            DisplayName = displayName;
        }

        /// <summary>
        /// Gets or sets the event arguments to be passed.
        /// </summary>
        public StreamDataEvent DataEvent { get; set; }

        /// <summary>
        /// Gets or sets the name of the trigger.
        /// </summary>
        public string DisplayName { get; set; }
    }
}
