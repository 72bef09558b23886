using System.Configuration;

namespace Seagull.Services.PrintScheduler.Server.Data
{
    /// <summary>
    /// Represents the print engine section within the seagull services .config
    /// file.
    /// </summary>
    public class ConfigServicePrintEngineSettings : ConfigurationElement
    {
        /// <summary>
        /// These strings are the attribute names read from the config file. Renaming one makes
        /// existing files fall back to the default for that setting.
        /// </summary>
        private const string NumberOfPrintEnginesString = "NumberOfPrintEngines";
        private const string RestartEngineMethodString = "RestartEngineMethod";
        private const string StartupCommandString = "StartupCommand";
        private const string DesktopHeapString = "DesktopHeap";
        private const string RecoverableString = "Recoverable";
        private const string RecoverableQueueNameString = "RecoverableQueueName";
        private const string DynamicEngineScalingString = "DynamicEngineScaling";
        private const string StartOnDemandString = "StartOnDemand";
        private const string MaxDynamicEnginesString = "MaxDynamicEngines";
        private const string IdleShutdownTimeoutString = "IdleShutdownTimeout";

        /// <summary>
        /// Gets or sets the max number of dynamic engines that should be created.
        /// </summary>
        /// <value>
        /// A 32-bit signed integer that specifies the max number of dynamic engines 
        /// that should be created. If set to -1 the max number of dynamic engines that
        /// can be created will be unbounded. This tag is only used when
        /// DynamicEngineScaling or StartOnDemand is set to true. <b>Default = -1</b>
        /// </value>
        /// <remarks>
        /// This tag is optional. If the tag is not specified or is empty, the default
        /// value of -1 is used.
        /// </remarks>
        [ConfigurationProperty(MaxDynamicEnginesString, DefaultValue = "-1", IsRequired = false)]
        public int MaxDynamicEngines
        {
            // There is no validator, so any integer passes here. -1 means unbounded. The value
            // only matters when DynamicEngineScaling or StartOnDemand is true.
            get { return (int) this[MaxDynamicEnginesString]; }
            set { this[MaxDynamicEnginesString] = value; }
        }

        /// <summary>
        /// Gets or sets the idle wait time, in seconds, before a dynamic engine 
        /// is terminated.
        /// </summary>
        /// <value>
        /// A 32-bit signed integer that specifies the number of seconds a dynamic
        /// engine should be idle before beginning the shutdown process. If set to -1
        /// then the dynamic engine will not automatically shutdown. This tag is only
        /// used when DynamicScaling or StartOnDemand is set to true.
        /// <b>Default = -1</b>
        /// </value>
        /// <remarks>
        /// This tag is optional. If the tag is not specified or is empty, the default
        /// value of -1 is used.
        /// </remarks>
        [ConfigurationProperty(IdleShutdownTimeoutString, DefaultValue = "-1", IsRequired = false)]
        public int IdleShutdownTimeout
        {
            // There is no validator on this value. -1 turns off automatic shutdown of idle dynamic
            // engines.
            get { return (int)this[IdleShutdownTimeoutString]; }
            set { this[IdleShutdownTimeoutString] = value; }
        }

        /// <summary>
        /// Gets or sets the number of BarTender Engines that should run to process
        /// jobs.
        /// </summary>
        /// <value>
        /// A 32-bit signed integer that specifies the number of BarTender Engines that
        /// should run to process jobs. The minimum value is 1. <b>Default = 1</b>
        /// </value>
        /// <remarks>
        /// This tag is optional. If the tag is not specified or is empty, the default
        /// value of 1 is used.
        /// </remarks>
        [ConfigurationProperty(NumberOfPrintEnginesString, DefaultValue = "1", IsRequired = false)]
        [IntegerValidator(MinValue = 1)]
        public int NumberOfPrintEngines
        {
            // The IntegerValidator makes the configuration system raise an error for 0 or any
            // negative count. It does not clamp the value.
            get { return (int)this[NumberOfPrintEnginesString]; }
            set { this[NumberOfPrintEnginesString] = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating how the BarTender Engines should be
        /// restarted while running recovery.
        /// </summary>
        /// <value>
        /// A value indicating how the BarTender Engines should be restarted while
        /// running recovery, or whether it is disabled. <b>Default = OnlyOnFailure</b>
        /// </value>
        /// <remarks>
        /// This tag is optional. If the tag is not specified or is empty, the default
        /// value of OnlyOnFailure is used.
        /// </remarks>
        [ConfigurationProperty(RestartEngineMethodString, DefaultValue = "OnlyOnFailure", IsRequired = false)]
        public RestartEngineMethod RestartEngineMethod
        {
            // The configuration system converts the string default to the enum. The text
            // "OnlyOnFailure" must stay equal to a RestartEngineMethod member name, or loading
            // fails.
            get { return (RestartEngineMethod) this[RestartEngineMethodString]; }
            set { this[RestartEngineMethodString] = value; }
        }

        /// <summary>
        /// Gets or sets the command-line arguments to use when BarTender is started by the
        /// service
        /// </summary>
        /// <value>
        /// A string that specifies the startup commands. <b>Default = "" (empty string)</b>
        /// </value>
        /// <remarks>
        /// This tag is optional. If the tag is not specified or is empty, the default
        /// value of "" (empty string) is used.
        /// </remarks>
        [ConfigurationProperty(StartupCommandString, DefaultValue = "", IsRequired = false)]
        public string StartupCommand
        {
            // The string is passed as given. An empty string means no extra command-line
            // arguments.
            get { return (string)this[StartupCommandString]; }
            set { this[StartupCommandString] = value; }
        }

        /// <summary>
        /// Gets or sets the size of the non-interactive desktop heap.
        /// </summary>
        /// <value>
        /// A 32-bit signed integer that specifies the size of the non-interactive
        /// desktop heap. <b>Default = 512 KB</b>
        /// </value>
        /// <remarks>
        /// This tag is optional. If the tag is not specified or is empty, the default
        /// value of 512 KB is used. BarTender Engines use the GDI.
        /// </remarks>
        [ConfigurationProperty(DesktopHeapString, DefaultValue = "512", IsRequired = false)]
        [IntegerValidator(MinValue = 1)]
        public int DesktopHeap
        {
            // The size is in KB, with a minimum of 1 and a default of 512. The validator rejects 0
            // and negatives instead of replacing them.
            get { return (int)this[DesktopHeapString]; }
            set { this[DesktopHeapString] = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a recoverable queue should be created for any
        /// processed job meeting the configured scheduling criteria.
        /// </summary>
        /// <value>
        /// Set to <b>true</b> to have a recoverable copy of the job created; otherwise, set to <b>false</b>.
        /// Values can be case insensitive.
        /// </value>
        /// <remarks>
        /// This tag is optional. If the tag is not specified or is empty, the default
        /// value of false is used. CreateRecoveryJob will create the recovery job.
        /// </remarks>
        [ConfigurationProperty(RecoverableString, DefaultValue = "false", IsRequired = false)]
        public bool Recoverable
        {
            // The string default "false" is parsed into the bool. Only when this is true does
            // RecoverableQueueName matter.
            get { return (bool) this[RecoverableString]; }
            set { this[RecoverableString] = value; }
        }

        /// <summary>
        /// Gets or sets the recoverable queue name.
        /// </summary>
        /// <value>
        /// A <see cref="System.String"/> that specifies the name of the print queue
        /// where the recoverable job copy will be added.
        /// Values can be case insensitive.
        /// </value>
        /// <remarks>
        /// This tag is optional. If left blank, the job will be added to the first print
        /// queue encountered while evaluating the PrinterSchedulingSettings tags.
        /// </remarks>
        [ConfigurationProperty(RecoverableQueueNameString, DefaultValue = "", IsRequired = false)]
        public string RecoverableQueueName
        {
            // An empty name sends the recoverable copy to the first print queue found in the
            // PrinterSchedulingSettings tags.
            get { return (string) this[RecoverableQueueNameString]; }
            set { this[RecoverableQueueNameString] = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether BarTender Engines run to meet the
        /// workload.
        /// </summary>
        /// <value>
        /// Set to <b>true</b> to allow the service to dynamically start BarTender
        /// Engines; otherwise, set to <b>false</b> to run the number of engines
        /// specified by NumberOfPrintEngines. Values can be case insensitive.
        /// </value>
        /// <remarks>
        /// This tag is optional. If the tag is not specified or is empty, the default
        /// value of false is used. DynamicEngineScaling will be disabled and up to the
        /// NumberOfPrintEngines will started. Additionally, in order to use this setting,
        /// StartOnDemand must be set to false.
        /// </remarks>
        [ConfigurationProperty(DynamicEngineScalingString, DefaultValue = "false", IsRequired = false)]
        public bool DynamicEngineScaling
        {
            // The documented rule is that this and StartOnDemand must not both be true. When this
            // is false, NumberOfPrintEngines decides how many engines run.
            get { return (bool) this[DynamicEngineScalingString]; }
            set { this[DynamicEngineScalingString] = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the service should wait for
        /// a job to begin dynamically starting BarTender Engines.
        /// </summary>
        /// <value>
        /// Set to <b>true</b> to wait for a job to start dynamically starting
        /// BarTender Engines; otherwise, set to <b>false</b> to immediately start the
        /// number of engines specified by NumberOfPrintEngines.
        /// Values can be case insensitive.
        /// </value>
        /// <remarks>
        /// This tag is optional. If the tag is not specified or is empty, the default
        /// value of false is used. StartOnDemand will be disabled and up to the
        /// NumberOfPrintEngines will started. Additionally, in order to use this
        /// setting, DynamicScaling must be set to false.
        /// </remarks>
        [ConfigurationProperty(StartOnDemandString, DefaultValue = "false", IsRequired = false)]
        public bool StartOnDemand
        {
            // When this is true, engines start only once a job arrives. MaxDynamicEngines and
            // IdleShutdownTimeout then apply.
            get { return (bool) this[StartOnDemandString]; }
            set { this[StartOnDemandString] = value; }
        }
    }
}
