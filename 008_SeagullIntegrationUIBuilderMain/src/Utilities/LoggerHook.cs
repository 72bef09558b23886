using System;
using System.Windows;
using System.Linq;

using Seagull.Framework;
using Seagull.Framework.Exceptions;
using Seagull.Framework.Logging;
using Seagull.Framework.Logging.Targets;

namespace Seagull.IntegrationUI.Builder.Main.Utilities
{
    /// <summary>
    /// Provides instance of logger configured to report data into the user interface.
    /// </summary>
	public class LoggerHook
	{
		private static readonly string _logMethodTargetName = "IntegrationBuilder.LogMethodTarget";
		private LoggerConfiguration _config;
		private LoggerMethodLogTarget _methodTarget;

        /// <summary>
        /// Keeps LogEvent subscribed until the first Hook call removes it. Unhook never restores
        /// it.
        /// </summary>
        private EventHandler<LoggerEventArgs> _emptyAction = (s, e) => { };

        static EventHandler<LoggerEventArgs> me;

        /// <summary>
        /// Basic constructor.
        /// Prepares logger in chosen configuration.
        /// </summary>
        public LoggerHook()
        {
            // Failures are swallowed. If the failure happens before _methodTarget is assigned,
            // Hook and Unhook throw NullReferenceException.
            try
            {
                _config = new LoggerConfiguration();
                // Events below Message are not delivered. Asynchronous is false, so handlers run
                // inside the logging call.
                _methodTarget = new LoggerMethodLogTarget { Name = _logMethodTargetName,
                                                            LowestLogLevel = LogLevel.Message,
                                                            Asynchronous = false };
                // The order of these layouts fixes the order of the fields in each event, so keep
                // it in step with the handlers that read them.
                _methodTarget.LogEventLayouts.Add("${event-context:item=ActionGUID}");
                _methodTarget.LogEventLayouts.Add("${event-context:item=ParentGUID}");
                _methodTarget.LogEventLayouts.Add("${event-context:item=MessageNumber}");
                _methodTarget.LogEventLayouts.Add("${level}");
                _methodTarget.LogEventLayouts.Add("${event-context:item=ActionName}");
                _methodTarget.LogEventLayouts.Add("${message}");
                _methodTarget.LogEventLayouts.Add("${event-context:item=Source}");
                _methodTarget.LogEventLayouts.Add("${event-context:item=MessageTimestampTicks}");
                _methodTarget.LogEventLayouts.Add("${event-context:item=LoggerCalledFromMethod}");
                _methodTarget.LogEventLayouts.Add("${event-context:item=MessageType}");
                _methodTarget.LogEvent += _emptyAction;
                _config.Targets.Add(_methodTarget);
                // Initialize runs last so that the configuration includes the target added above.
                _config.Initialize();
            }
            catch
            {
                // Exception in initialization. Logging will not work.
            }
        }

        /// <summary>
        /// Hooks provided method on the activity of this instance of logger.
        /// </summary>
        /// <param name="eventHandler">Method to be called whenever the logger logs.</param>
        public void Hook(EventHandler<LoggerEventArgs> eventHandler)
        {
            // Removing the placeholder a second time has no effect. A handler hooked twice is
            // called twice per event.
            _methodTarget.LogEvent -= _emptyAction;
            _methodTarget.LogEvent += eventHandler;
        }

        /// <summary>
        /// Removes provided method from events to be called when the logger logs.
        /// </summary>
        /// <param name="eventHandler">Method to cease calling whenever the logger logs.</param>
        public void Unhook(EventHandler<LoggerEventArgs> eventHandler)
        {
            _methodTarget.LogEvent -= eventHandler;
        }
	}
}
