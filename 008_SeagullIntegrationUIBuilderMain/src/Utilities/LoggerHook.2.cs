namespace Seagull.IntegrationUI.Builder.Main.Utilities
{
  using System;
  using Seagull.Framework.Logging;
  using Seagull.Framework.Logging.Targets;

  /// <summary>
  /// A handle for hooking and unhooking event handlers from a LoggerMethodTarget in the logging system ;)
  /// </summary>
  public class LoggerHook
  {
    #region Constants and Fields

    /// <summary>
    /// The log method target name
    /// </summary>
    private static readonly string _logMethodTargetName = "IntegrationBuilder.LogMethodTarget";

    /// <summary>
    /// The logger configuration
    /// </summary>
    private LoggerConfiguration _config = null;

    /// <summary>
    /// The method target
    /// </summary>
    private LoggerMethodLogTarget _methodTarget = null;

    /// <summary>
    /// A dummy to hook onto at the allow the designer to work.
    /// </summary>
    private EventHandler<LoggerEventArgs> _emptyAction = (s, e) => { };

    #endregion

    #region Constructors and Destructors

    /// <summary>
    /// Initializes a new instance of the <see cref="LoggerHook" /> class.
    /// </summary>
    /// <example>
    /// Useful when debugging. The following XAML:
    /// <LoggerViewerView
    /// xmlns:controls="clr-namespace:Seagull.IntegrationUI.Builder.Main.Views.Controls;assembly=IntegrationBuilder"
    /// xmlns:utilities="clr-namespace:Seagull.IntegrationUI.Builder.Main.Utilities;assembly=IntegrationBuilder"
    /// x:Name="LogViewer"
    /// d:DataContext="{d:DesignInstance Type=utilities:LoggerHook}"
    /// utilities:ViewModel.LoggerHook="{Binding}" />
    /// 
    /// with LoggerViewerView codebehind:
    /// this.LoggerViewer.Hook(this.someMethod);
    /// 
    /// and finally a method to hook and unhook event handlers from the Log target handler:
    /// void someMethod(object o, LoggerEventArgs e)
    /// {
    /// ....
    /// }
    /// </example>
    public LoggerHook()
    {
      // Every setup failure is swallowed, so constructing the hook never throws, including inside
      // the designer.
      try
      {
        this._config = new LoggerConfiguration();
        this._methodTarget = new LoggerMethodLogTarget();

        this._methodTarget.Name = _logMethodTargetName;
        // Trace is the lowest level, so every message reaches the hooked handler.
        this._methodTarget.LowestLogLevel = LogLevel.Trace;
        // With asynchronous delivery off, the handler runs as part of the logging call rather than
        // later.
        this._methodTarget.Asynchronous = false;

        // Handlers that read these fields by position depend on this order. Add new layouts at the
        // end.
        this._methodTarget.LogEventLayouts.Add("${event-context:item=ActionGUID}");
        this._methodTarget.LogEventLayouts.Add("${event-context:item=ParentGUID}");
        this._methodTarget.LogEventLayouts.Add("${event-context:item=MessageNumber}");
        this._methodTarget.LogEventLayouts.Add("${level}");
        this._methodTarget.LogEventLayouts.Add("${event-context:item=ActionName}");
        this._methodTarget.LogEventLayouts.Add("${message}");
        this._methodTarget.LogEventLayouts.Add("${event-context:item=Source}");
        this._methodTarget.LogEventLayouts.Add("${event-context:item=MessageTimestampTicks}");
        this._methodTarget.LogEventLayouts.Add("${event-context:item=LoggerCalledFromMethod}");
        this._methodTarget.LogEventLayouts.Add("${event-context:item=MessageType}");

        // The placeholder keeps LogEvent subscribed until a real handler is hooked.
        this._methodTarget.LogEvent += this._emptyAction;

        this._config.Targets.Add(this._methodTarget);
        // The target is added before Initialize so that it is part of the active configuration.
        this._config.Initialize();
      }
      catch
      {
      }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Hooks the specified event handler.
    /// </summary>
    /// <param name="eventHandler">The event handler.</param>
    public void Hook(EventHandler<LoggerEventArgs> eventHandler)
    {
      // The placeholder is removed on the first hook. Removing it again later has no effect, so
      // several handlers can be hooked in turn.
      this._methodTarget.LogEvent -= this._emptyAction;
      this._methodTarget.LogEvent += eventHandler;
    }

    /// <summary>
    /// Unhooks the specified event handler.
    /// </summary>
    /// <param name="eventHandler">The event handler.</param>
    public void Unhook(EventHandler<LoggerEventArgs> eventHandler)
    {
      // The placeholder is not restored, so after the last unhook LogEvent has no subscribers.
      this._methodTarget.LogEvent -= eventHandler;
    }

    #endregion
  }
}
