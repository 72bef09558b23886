using System;
using System.Linq;
using System.Windows.Controls;
using Seagull.IntegrationUI.Builder.Main.Views;
using Seagull.Framework;
using Seagull.Framework.Logging;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels
{
    /// <summary>
    /// One output-window line; MessageTimestamp follows MessageTimestampTicks only when the ticks
    /// are assigned through the property.
    /// </summary>
    public class ActionMessageItem
    {
        /// <summary>
        /// Gets or sets the log-level translated to a string. Used for displaying in the output window.
        /// </summary>
        public string SeverityLevelString { get; set; }

        /// <summary>
        /// Gets or sets the message 
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets the timestamp obtained from the ticks in LogMessage. Only used when comparing
        /// LogMessage instances in the copy-to-clipboard functionality provided by the Host.UI.
        /// </summary>
        public DateTime MessageTimestamp { get; set; }


        /// <summary>
        /// Defaults to construction time, but MessageTimestamp stays default(DateTime) until the
        /// setter below runs.
        /// </summary>
        private long _messageTicks = DateTime.Now.Ticks;
        /// <summary>
        /// Gets or sets the system ticks at the time of generating/logging the log message.
        /// Used fro performance counters in the Builder.
        /// </summary>
        public long MessageTimestampTicks
        {
            get { return _messageTicks; }
            set
            {
                _messageTicks = value;
                // Ticks are 100-ns units, so 0 gives DateTime.MinValue; a negative value or one
                // above DateTime.MaxValue.Ticks throws ArgumentOutOfRangeException.
                MessageTimestamp = new DateTime(_messageTicks);
            }
        }

        /// <summary>
        /// Gets or sets an integer value representing the LogMessageTypes enum 
        /// </summary>
        public int MessageType { get; set; }
    }
}
