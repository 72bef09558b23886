#region Using Directives

using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using System.Threading.Tasks;
using Seagull.Framework;
using Seagull.Framework.Extensions;
using Seagull.Framework.Logging;
using Seagull.Framework.Logging.Targets;
using Seagull.Framework.Services.Host;
using BarTender.Services.Integrations;
using Integrations = BarTender.Services.Integrations;
using Seagull.Librarian.Core;
using Seagull.Services.Integration.Client.Messaging;
using Seagull.Services.Integration.Server.Core.Data;
using Seagull.Services.Integration.Server.Data;
using Seagull.Services.Integration.Server.Logging;
using Seagull.Services.Integration.Server.Properties;

#endregion Using Directives

namespace Seagull.Services.Integration.Server
{
    /// <summary>
    /// The main object the Integration Service WCF contracts interact with.
    /// </summary>
    public class IntegrationServer
    {
        #region Fields

        /// <summary>
        /// The storage.
        /// </summary>
        private IIntegrationFileStorage _storage;

        /// <summary>
        /// The integration playback state log frequency which can be used to control 
        /// how much data is sent to messaging.
        /// </summary>
        private IntegrationPlaybackStateLogFrequency _integrationPlaybackStateLogFrequency;

        /// <summary>
        /// The _log configuration.
        /// </summary>
        private LoggerConfiguration _logConfiguration = new LoggerConfiguration();

        /// <summary>
        /// Integration file list.
        /// </summary>
        private List<IntegrationFile> _integrationFileList = new List<IntegrationFile>();

        /// <summary>
        /// The integration db.
        /// </summary>
        private IntegrationDb _integrationDb = new IntegrationDb();

        /// <summary>
        /// Synchronization object.
        /// </summary>
        private object _syncObject = new object();

        /// <summary>
        /// Synchronization object.
        /// </summary>
        private object _syncIntegrationFileObject = new object();

        /// <summary>
        /// The _log.
        /// </summary>
        private static Log _log = new Log();

        #endregion Fields

        #region Constructor/Destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="IntegrationServer"/> class.
        /// </summary>
        public IntegrationServer()
        {
            // Loading by assembly name throws if the assembly cannot be found, and that fails
            // construction of the server.
            AppDomain.CurrentDomain.Load("Seagull.Repository");
            Vault.IsSdk = true;
            // Logging is set up before the files are loaded, so the method target is registered
            // before the load writes its entries.
            InitializeLogging();
            
            try
            {
                // A missing or unparsable setting falls back to All, so every action state is
                // forwarded.
                _integrationPlaybackStateLogFrequency = AppConfigExtensions.Get<IntegrationPlaybackStateLogFrequency>("Integration.Messaging.PlaybackStateLogFrequency", IntegrationPlaybackStateLogFrequency.All);
            }
            catch
            {
                _integrationPlaybackStateLogFrequency = IntegrationPlaybackStateLogFrequency.All;
            }

            var useMemoryStorage = AppConfigExtensions.Get<bool>("Integration.Server.UseMemoryStorage");

            // Memory storage uses NullIntegrationFileStorage, and any other value uses local
            // files. The storage must be assigned before LoadIntegrationFiles reads from it.
            this._storage = ((useMemoryStorage) ? ((IIntegrationFileStorage) new NullIntegrationFileStorage()) : ((IIntegrationFileStorage) new LocalIntegrationFileStorage()));
            // Files are loaded before the watcher is attached, so no change events are handled
            // during the initial load.
            LoadIntegrationFiles();

            var enableIntegrationMonitoring = AppConfigExtensions.Get<bool>("Integration.Server.FileMonitoringEnabled");
            
            if (enableIntegrationMonitoring)
            {
                StartIntegrationFilesMonitor();
            }
        }

        #endregion Constructor/Destructor

        #region Properties

        /// <summary>
        /// Gets the integration files stored on the server.
        /// </summary>
        /// <value>
        /// The integration files stored on the server.
        /// </value>
        public List<IntegrationFile> IntegrationFiles
        {
            get
            {
                // This returns the live list, not a copy. Callers see every change, and
                // enumerating it while files are added or removed throws.
                return _integrationFileList;
            }
        }

        /// <summary>
        /// Gets the integration files database.
        /// </summary>
        /// <value>
        /// The integration files database.
        /// </value>
        public IntegrationDb Database
        {
            get
            {
                return _integrationDb;
            }
        }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Loads integration file from storage service.
        /// </summary>
        public void LoadIntegrationFiles()
        {
            // The list is rebuilt from storage each time this runs. Entries not in storage are
            // dropped.
            _integrationFileList.Clear();
            
            List<IntegrationFile> integrationFileList = _storage.GetAllIntegrationFiles();

            foreach (IntegrationFile integrationFile in integrationFileList)
            {
                // Try and create performance counters for the integration
                CreateDocumentPerformanceCounters(integrationFile);

                // Files read from storage are not written back. isTestInstance defaults to false,
                // so Automatic integrations run.
                LoadAndStartIntegrationFile(integrationFile, false);

                // Write a log entry to the unified log which shows an integration file has been loaded
                _log.Info(IntegrationResources.Msg_IntegrationFile_Loaded, GetNameOfIntegration(integrationFile));
            }
        }

        /// <summary>
        /// Store and then start the integration file.
        /// </summary>
        /// <param name="integrationFileContentXML">The integration file content as a XML string.</param>
        /// <param name="isTestInstance">States whether or not integration should be started as a test instance.</param>
        /// <param name="overwrite">Overwrites any existing Integration with the same name.</param>
        /// <returns>
        /// A <see cref="IntegrationFile"/> object that represents the integration file.
        /// </returns>
        /// <exception cref="FaultException">Thrown if the integration file already exists and the overwrite flag is false.</exception>
        public IntegrationFile DeployIntegrationFile(string integrationFileContentXML, string sourcePath, bool isTestInstance, bool overwrite, out DeployMethod outDeployMethod)
        {
            // The out value is set before the first return, so a null result from FromXML still
            // reports New.
            outDeployMethod = DeployMethod.New;

            IntegrationFile integrationFile;
            try
            {
                integrationFile = IntegrationFile.FromXML(integrationFileContentXML);
            }
            catch (Exception ex)
            {
                // A file that cannot be read is refused with its reason, in the log (and so in the
                // messages) and, as a fault, to the caller.
                var errorString = string.Format(IntegrationResources.Msg_IntegrationFile_LoadFailed + " {1}", Seagull.Repository.Path.GetFileName(sourcePath), ex.FlattenMessage());
                _log.Error(errorString);
                throw new FaultException(errorString);
            }

            if (integrationFile == null)
            {
                return null;
            }

            // An existing GUID without overwrite is rejected with a FaultException, so the message
            // reaches the WCF caller as a fault. Nothing is stored or stopped in that case.
            if (FindIntegrationFile(integrationFile.GUID) != null && !overwrite)
            {
                var fileName = Seagull.Repository.Path.GetFileName(sourcePath);
                var errorString = string.Format(IntegrationResources.Msg_IntegrationFile_AlreadyDeployed, fileName, Environment.MachineName);
                throw new FaultException(errorString);
            }

            integrationFile.SourcePath = sourcePath;

            // Try and create performance counters for the integration
            CreateDocumentPerformanceCounters(integrationFile);

            // Test deployments are neither written to storage nor started; other deployments are
            // both.
            outDeployMethod = LoadAndStartIntegrationFile(integrationFile, isTestInstance == false, isTestInstance);

            // For New and Replace, the deployed object itself is now the list entry. After an
            // Update, the list entry holds the merged state and is returned instead.
            if (outDeployMethod == DeployMethod.New || outDeployMethod == DeployMethod.Replace)
            {
                _log.Info(IntegrationResources.Msg_IntegrationFile_Loaded, GetNameOfIntegration(integrationFile));

                return integrationFile;
            }

            // Return the integration file from the loaded list, as this has the master state for current status
            return FindIntegrationFile(integrationFile.GUID);
        }

        /// <summary>
        /// Stop and remove the integration file.
        /// </summary>
        /// <param name="integrationFileGUID">The integration file GUID.</param>
        public bool RemoveIntegrationFile(Guid integrationFileGUID)
        {
            foreach (IntegrationFile integrationFile in _integrationFileList)
            {
                if (integrationFile.GUID == integrationFileGUID)
                {
                    // Remove the performance counters for this integration first
                    integrationFile.RemovePerformanceCounters();

                    StopIntegrationFileIntegrations(integrationFile);

                    // The method returns right after Remove. Continuing the foreach after changing
                    // the list would throw InvalidOperationException.
                    _integrationFileList.Remove(integrationFile);

                    _storage.RemoveIntegrationFile(integrationFile);

                    _log.Info(IntegrationResources.Msg_IntegrationFile_Removed, GetNameOfIntegration(integrationFile));

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Remove all integration files and stop each integration.
        /// </summary>
        public void RemoveAllIntegrationFiles()
        {
            // Integrations are stopped while the list still holds the files, because
            // StopIntegrations enumerates that list.
            StopIntegrations();

            _storage.DeleteAllIntegrationFiles();

            // Clear the _integrationFileList because we're not watching the integration files, 
            // so they don't get removed from the _integrationFileList.
            this._integrationFileList.Clear();

            _log.Info(IntegrationResources.Msg_IntegrationFile_AllRemoved);
        }

        /// <summary>
        /// Start any actions within contained in the integration's integration group.
        /// </summary>
        /// <param name="integrationFileGUID">The integration file GUID.</param>
        /// <param name="integrationGUID">The integration GUID.</param>
        /// <param name="actionGUID">The action GUID.</param>
        public void StartIntegration(Guid integrationFileGUID, Guid integrationGUID, Guid actionGUID)
        {
            // An action that is not an Integration fails the cast and gets the same not-found
            // error as a missing action.
            Integrations.Integration integration = FindAction(integrationFileGUID, integrationGUID, actionGUID) as Integrations.Integration;

            if (integration == null)
            {
                var errorString = string.Format(IntegrationResources.Msg_CanNotStartTriggerNotFound, integrationFileGUID.ToString(), actionGUID.ToString());

                // ThrowException always throws, so RunIntegration below is never reached with a
                // null integration.
                ThrowException(errorString);
            }

            RunIntegration(integration, FindIntegrationFile(integrationFileGUID));
        }

        /// <summary>
        /// Start any actions within all the integration's integration groups.
        /// </summary>
        public void StartIntegrations()
        {
            foreach (IntegrationFile integrationFile in _integrationFileList)
            {
                foreach (Integrations.Integration integration in integrationFile.Actions)
                {
                    RunIntegration(integration, integrationFile);
                }
            }
        }

        /// <summary>
        /// Stop any actions within contained in the integration's integration group.
        /// </summary>
        /// <param name="integrationFileGUID">The integration file GUID.</param>
        /// <param name="integrationGUID">The integration GUID.</param>
        /// <param name="actionGUID">The action GUID.</param>
        public void StopIntegration(Guid integrationFileGUID, Guid integrationGUID, Guid actionGUID)
        {
            Integrations.Integration integration = FindAction(integrationFileGUID, integrationGUID, actionGUID) as Integrations.Integration;

            if (integration == null)
            {
                var errorString = string.Format(IntegrationResources.Msg_CanNotStopTriggerNotFound, integrationFileGUID.ToString(), actionGUID.ToString());

                ThrowException(errorString);
            }

            StopIntegration(integration);
        }

        /// <summary>
        /// Stop any actions within all the integration's integration groups.
        /// </summary>
        public void StopIntegrations()
        {
            foreach (IntegrationFile integrationFile in _integrationFileList)
            {
                StopIntegrationFileIntegrations(integrationFile);
            }
        }

        /// <summary>
        /// Starts the integration files monitor.
        /// </summary>
        public void StartIntegrationFilesMonitor()
        {
            // OnChanged receives every change the storage reports, and it does its own locking.
            FileSystemEventHandler eventHandler = new FileSystemEventHandler(OnChanged);

            _storage.WatchIntegrationFiles(eventHandler);
        }

        /// <summary>
        /// Find an action which will exist as a parameter to the method  
        /// Seagull.Services.Integration.Server.IntegrationServer.RunIntegration.
        /// </summary>
        /// <param name="integrationFileGUID">Integration file unique ID.</param>
        /// <param name="integrationGUID">Integration unique ID.</param>
        /// <param name="actionGUID">Action unique ID.</param>
        /// <returns>
        /// An action with the specified parameters.
        /// </returns>
        public IntegrationAction FindAction(Guid integrationFileGUID, Guid integrationGUID, Guid actionGUID)
        {
            foreach (IntegrationFile integrationFile in _integrationFileList)
            {
                // Guid.Empty matches any file. The result of the first matching file is returned,
                // even when that result is null.
                if (integrationFileGUID == Guid.Empty || integrationFile.GUID == integrationFileGUID)
                {
                    return integrationFile.FindAction(integrationGUID, actionGUID);
                }
            }

            return null;
        }

        /// <summary>
        /// Find an integration for the specified integration file and integration GUIDS.
        /// </summary>
        /// <param name="integrationFileGUID">Integration file unique ID.</param>
        /// <param name="integrationGUID">Integration unique ID.</param>
        /// <returns>
        /// An integration which contains the actions.
        /// </returns>
        public Integrations.Integration FindIntegration(Guid integrationFileGUID, Guid integrationGUID)
        {
            foreach (IntegrationFile integrationFile in _integrationFileList)
            {
                // Unlike FindAction, this keeps searching later files when a matching file does
                // not contain the integration.
                if (integrationFileGUID == Guid.Empty || integrationFile.GUID == integrationFileGUID)
                {
                    Integrations.Integration integration = integrationFile.FindIntegration(integrationGUID);

                    if (integration != null)
                    {
                        return integration;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Playback the integration event.
        /// </summary>
        /// <param name="integrationFileGUID">The integration file GUID.</param>
        /// <param name="integrationGUID">The integration GUID.</param>
        /// <param name="integrationActionStateXml">The integration action state XML.</param>
        /// <returns>
        /// True if the event was found, false otherwise.
        /// </returns>
        public bool PlaybackIntegrationEvent(Guid integrationFileGUID, Guid integrationGUID, string integrationActionStateXml)
        {
            Integrations.Integration integration = FindIntegration(integrationFileGUID, integrationGUID);

            if (integration != null)
            {
                // The state is parsed only after the integration is found; an unknown integration
                // returns false without parsing the XML.
                IntegrationActionState integrationActionState = IntegrationActionState.FromXML<IntegrationActionState>(integrationActionStateXml);

                integration.Playback(integrationActionState);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Playback the action event.
        /// </summary>
        /// <param name="integrationFileGUID">The integration file GUID.</param>
        /// <param name="integrationGUID">The integration GUID.</param>
        /// <param name="actionGUID">The action GUID.</param>
        /// <param name="integrationActionStateXml">The integration action state XML.</param>
        /// <returns>
        /// True if the event was found, false otherwise.
        /// </returns>
        public bool PlaybackActionEvent(Guid integrationFileGUID, Guid integrationGUID, Guid actionGUID, string integrationActionStateXml)
        {
            IntegrationAction integrationAction = FindAction(integrationFileGUID, integrationGUID, actionGUID);

            if (integrationAction != null)
            {
                IntegrationActionState integrationActionState = IntegrationActionState.FromXML<IntegrationActionState>(integrationActionStateXml);

                integrationAction.Playback(integrationActionState);

                return true;
            }

            return false;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Called when file changed.
        /// </summary>
        /// <param name="source">The source object.</param>
        /// <param name="e">File system event arguments.</param>
        private void OnChanged(object source, FileSystemEventArgs e)
        {
            // Events without a path are ignored.
            if (string.IsNullOrEmpty(e.FullPath))
            {
                return;
            }

            // Change events can arrive on threads other than the caller's. Take _syncObject before
            // _syncIntegrationFileObject, as here, so no two threads take them in opposite orders.
            // Monitor locks are re-entrant, so the nested RemoveIntegrationFile call on this
            // thread does not block.
            lock (_syncObject)
            {
                // Only Changed and Deleted events are handled. Created and Renamed events are
                // ignored here.
                if (e.ChangeType == WatcherChangeTypes.Changed)
                {
                    // It's quite common for the file watcher to fire more than once when saving a file. Screwy.
                    // We're going to check check timestamps to ensure we are not attempting to process the same file twice.
                    DateTime? storedLastWriteTime = _storage.GetIntegrationFileLastWriteTime(e.FullPath);

                    if (!storedLastWriteTime.HasValue)
                    {
                        // This is a new integration file. This could be created by this instance.
                        // It is important we don't reload the integration, or the connections
                        // we've started won't be stopped.
                        return;
                    }

                    // The stored and current write times must be exactly equal to skip the event.
                    // A later save with a newer timestamp is processed again.
                    if (storedLastWriteTime != null && storedLastWriteTime.GetValueOrDefault() == File.GetLastWriteTime(e.FullPath))
                    {
                        // This is the same integration file which has been processed before,
                        // so no need to continue.
                        return;
                    }

                    // Since we've not processed this file before, make a note of the file's last write time, so 
                    // that we don't process it two a second time.
                    _storage.SetIntegrationFileLastWriteTime(e.FullPath);

                    // The last write time is recorded before the reload. A reload that fails is
                    // caught and logged inside ReloadIntegrationFile, so it is not retried until
                    // the file's write time changes again.
                    ReloadIntegrationFile(e.FullPath);
                }
                else if (e.ChangeType == WatcherChangeTypes.Deleted)
                {
                    lock (_syncIntegrationFileObject)
                    {
                        // A delete event may arrive after the file has been written again. The
                        // file is removed only if it is still gone at this point.
                        if (!File.Exists(e.FullPath))
                        {
                            Guid integrationFileGUID = _storage.GetIntegrationFileGUID(e.FullPath);

                            // Guid.Empty means storage has no file registered for this path, so
                            // nothing is removed.
                            if (integrationFileGUID != Guid.Empty)
                            {
                                RemoveIntegrationFile(integrationFileGUID);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reloads the integration file from the specified file path.
        /// </summary>
        /// <param name="fileNameWithFullPath">File name with full path.</param>
        /// <returns>
        /// True if the integration file was loaded, false otherwise.
        /// </returns>
        private bool ReloadIntegrationFile(string fileNameWithFullPath)
        {
            if (string.IsNullOrEmpty(fileNameWithFullPath))
            {
                return false;
            }

            // Load the integration XML file from the specified path
            try
            {
                // A parse or load failure is logged and reported as false, and so is a null
                // result.
                IntegrationFile integrationFile = IntegrationFile.LoadDocument(fileNameWithFullPath);

                if (integrationFile != null)
                {
                    // The reason we shouldn't try to add the integration file to storage is because the storage already
                    // contains it as we just need to copy it over. And if the file didn't exist in storage before, the
                    // user is just trying to update it which is also a bad idea.
                    LoadAndStartIntegrationFile(integrationFile, false);

                    return true;
                }
            }
            catch (Exception error)
            {
                _log.Error(IntegrationResources.Msg_IntegrationFile_ReloadFailed, error.Message);
            }

            return false;
        }

        /// <summary>
        /// Creates the performance counters for any integration actions listened to within the integration file.
        /// </summary>
        /// <param name="integrationFile">The integration file.</param>
        private void CreateDocumentPerformanceCounters(IntegrationFile integrationFile)
        {
            var logOutputBuilder = new System.Text.StringBuilder();
            // The builder collects the counter creation output so it can be written as a single
            // trace entry.
            integrationFile.CreatePerformanceCounters(logOutputBuilder);
            _log.Trace("Performance Counter Creation Log:\n{0}", logOutputBuilder.ToString());
        }

        /// <summary>
        /// Throws the exception.
        /// </summary>
        /// <param name="message">The message.</param>
        private void ThrowException(string message)
        {
            _log.Error(message);

            // This logs and then always throws a plain Exception, not a FaultException.
            throw new Exception(message);
        }

        /// <summary>
        /// Initializes the logging services. Read the configuration file and add any additional methods.
        /// </summary>
        private void InitializeLogging()
        {
            // The method which will be used to write the Log Service entries to the database
            AddLogMethodTarget(this.IntegrationServer_LogEvent);

            // If Initialize fails, the error is logged and construction continues with whatever
            // logging configuration is in place.
            try
            {
                _logConfiguration.Initialize();
            }
            catch (Exception error)
            {
                _log.Error(IntegrationResources.Msg_Logging_InitializeFailed, error.Message);
            }
        }

        /// <summary>
        /// Add a method target.
        /// </summary>
        /// <param name="eventHandler">The method to be placed in the method target.</param>
        private void AddLogMethodTarget(EventHandler<LoggerEventArgs> eventHandler)
        {
            LoggerMethodLogTarget logTarget = new LoggerMethodLogTarget();

            logTarget.Name = "Service.Integration";
            // Entries below Info never reach the handler. For example, the Trace output from
            // CreateDocumentPerformanceCounters is not forwarded to messaging.
            logTarget.LowestLogLevel = LogLevel.Info;

            // Each layout here must match a key that IntegrationServer_LogEvent reads from the
            // event fields. Adding a field means changing both places.
            logTarget.LogEventLayouts.Add("${event-context:item=ActionGUID}");
            logTarget.LogEventLayouts.Add("${event-context:item=IntegrationGUID}");
            logTarget.LogEventLayouts.Add("${event-context:item=ConnectionGUID}");
            logTarget.LogEventLayouts.Add("${event-context:item=IntegrationEventGUID}");
            logTarget.LogEventLayouts.Add("${event-context:item=IntegrationFileGUID}");
            logTarget.LogEventLayouts.Add("${event-context:item=ParentGUID}");
            logTarget.LogEventLayouts.Add("${event-context:item=MessageNumber}");
            logTarget.LogEventLayouts.Add("${date:format=yyyy-MM-dd HH\\:mm\\:ss.fff}");
            logTarget.LogEventLayouts.Add("${windows-identity}");
            logTarget.LogEventLayouts.Add("${level}");
            logTarget.LogEventLayouts.Add("${event-context:item=ActionName}");
            logTarget.LogEventLayouts.Add("${event-context:item=IntegrationName}");
            logTarget.LogEventLayouts.Add("${event-context:item=IntegrationFileName}");
            logTarget.LogEventLayouts.Add("${message}");
            logTarget.LogEventLayouts.Add("${machinename}");
            logTarget.LogEventLayouts.Add("${event-context:item=Source}");
            logTarget.LogEventLayouts.Add("${event-context:item=MessageTimestampTicks}");
            logTarget.LogEventLayouts.Add("${event-context:item=LoggerCalledFromMethod}");
            logTarget.LogEventLayouts.Add("${event-context:item=MessageType}");
            logTarget.LogEventLayouts.Add("${event-context:item=IntegrationActionState}");

            logTarget.LogEvent += eventHandler;

            _logConfiguration.Targets.Add(logTarget);
        }

        /// <summary>
        /// Called when event has been logged.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="logEventArg">The <see cref="LoggerEventArgs"/> instance containing the event data.</param>
        private void IntegrationServer_LogEvent(object sender, LoggerEventArgs logEventArg)
        {
            // Only events raised by a LoggerMethodLogTarget are forwarded.
            LoggerMethodLogTarget logTarget = sender as LoggerMethodLogTarget;

            if (logTarget == null)
            {
                return;
            }

            // Entries written by this handler carry LoggerCalledFromMethod=true. Skipping them stops a
            // failed send from logging an error that would be forwarded and fail again, without end.
            if (IntegrationDb.ConvertField<bool>("'${event-context:item=LoggerCalledFromMethod}'", logEventArg.Fields))
            {
                return;
            }

            AutomationMessage automationMessage = new AutomationMessage();

            try
            {
                automationMessage.MessageTimestampTicks = IntegrationDb.ConvertField<long>("'${event-context:item=MessageTimestampTicks}'", logEventArg.Fields);
                automationMessage.ActionGUID = IntegrationDb.ConvertField<Guid>("'${event-context:item=ActionGUID}'", logEventArg.Fields);
                automationMessage.IntegrationGUID = IntegrationDb.ConvertField<Guid>("'${event-context:item=IntegrationGUID}'", logEventArg.Fields);
                automationMessage.ConnectionGUID = IntegrationDb.ConvertField<Guid>("'${event-context:item=ConnectionGUID}'", logEventArg.Fields);
                automationMessage.IntegrationEventGUID = IntegrationDb.ConvertField<Guid>("'${event-context:item=IntegrationEventGUID}'", logEventArg.Fields);
                automationMessage.IntegrationFileGUID = IntegrationDb.ConvertField<Guid>("'${event-context:item=IntegrationFileGUID}'", logEventArg.Fields);
                automationMessage.ParentGUID = IntegrationDb.ConvertField<Guid>("'${event-context:item=ParentGUID}'", logEventArg.Fields);
                automationMessage.MessageNumber = IntegrationDb.ConvertField<int>("'${event-context:item=MessageNumber}'", logEventArg.Fields);
                // The timestamp is derived from the ticks field. For example, 0 ticks gives
                // DateTime.MinValue. Negative ticks, or ticks beyond DateTime.MaxValue, throw
                // ArgumentOutOfRangeException, which the catch below reports as a send failure.
                automationMessage.MessageTimestamp = new DateTime(automationMessage.MessageTimestampTicks);
                automationMessage.User = IntegrationDb.ConvertField<string>("'${windows-identity}'", logEventArg.Fields);
                automationMessage.SeverityLevel = AutomationMessageSeverityLevelHelper.FromString(IntegrationDb.ConvertField<string>("'${level}'", logEventArg.Fields));
                automationMessage.ActionName = IntegrationDb.ConvertField<string>("'${event-context:item=ActionName}'", logEventArg.Fields);
                automationMessage.IntegrationName = IntegrationDb.ConvertField<string>("'${event-context:item=IntegrationName}'", logEventArg.Fields);
                automationMessage.IntegrationFileName = IntegrationDb.ConvertField<string>("'${event-context:item=IntegrationFileName}'", logEventArg.Fields);
                automationMessage.Message = IntegrationDb.ConvertField<string>("'${message}'", logEventArg.Fields);
                automationMessage.MachineName = IntegrationDb.ConvertField<string>("'${machinename}'", logEventArg.Fields);
                automationMessage.Source = IntegrationDb.ConvertField<string>("'${event-context:item=Source}'", logEventArg.Fields);
                automationMessage.ServiceSource = "Service.Integration.Server";
                automationMessage.MessageType = IntegrationDb.ConvertField<int>("'${event-context:item=MessageType}'", logEventArg.Fields);

                // This setting decides how much action state is sent. With None, or with an
                // unlisted value, the state field is left unset.
                switch (_integrationPlaybackStateLogFrequency)
                {
                    case IntegrationPlaybackStateLogFrequency.All:
                        automationMessage.IntegrationActionState = IntegrationDb.ConvertField<string>("'${event-context:item=IntegrationActionState}'", logEventArg.Fields);
                        break;

                    // Under EventsOnly, only MessageType 2 or 3 carries its action state; every
                    // other type is sent without it.
                    case IntegrationPlaybackStateLogFrequency.EventsOnly:
                        // Log only events or test events
                        if (automationMessage.MessageType == 3 
                            || automationMessage.MessageType == 2)
                        {
                            automationMessage.IntegrationActionState = IntegrationDb.ConvertField<string>("'${event-context:item=IntegrationActionState}'", logEventArg.Fields);
                        }
                        break;
                    case IntegrationPlaybackStateLogFrequency.None:
                        // Never log
                        break;
                }

                var instanceNameString = WcfDomainCache.GetValue("InstanceName") as string;
                // A missing or whitespace instance name is sent as an empty string, never as null.
                automationMessage.ServiceInstanceName = string.IsNullOrWhiteSpace(instanceNameString) ? string.Empty : instanceNameString;

                // Send message to Automation Service to log
                MessagingQueue messagingQueue = new MessagingQueue();
                
                // A new queue object is created for every log entry.
                messagingQueue.Send("MessagingRoutingServiceBinding", automationMessage);
            }
            catch (Exception error)
            {
                // Only an MsmqException wrapped as the inner exception leads to a second send. Any
                // other failure, or a direct MsmqException, is only reported through the error
                // log.
                if (error.InnerException != null && error.InnerException is MsmqException)
                {
                    try
                    {
                        var messageQueue = new MessagingQueue();

                        // The action state is the field dropped to shrink the message; all other
                        // fields are sent unchanged on the retry.
                        automationMessage.IntegrationActionState = ""; // set empty state
                        messageQueue.Send("MessagingRoutingServiceBinding", automationMessage);

                        // The warning is written on a separate task so that it doesn't re-enter
                        // this handler on the same call stack. At Warning level it passes the Info
                        // floor of the method target, but its LoggerCalledFromMethod flag makes this
                        // handler skip it.
                        Task.Factory.StartNew(() => _log.Write(LogLevel.Warning, 
                            new Dictionary<string, object> { { "LoggerCalledFromMethod", true } },
                            "Variable state for this message has been disabled because the message size limit has been reached."));
                    }
                    catch (Exception e)
                    {
                        WriteExceptionToLogOnThread(e);
                    }
                }
                else
                {
                    WriteExceptionToLogOnThread(error);
                }
            }
        }

        private static void WriteExceptionToLogOnThread(Exception ex)
        {
            // This runs on a task for the same reason as the warning above: the log write must not
            // synchronously re-enter the handler that is reporting the failure.
            Task.Factory.StartNew(() => _log.Write(LogLevel.Error,
                new Dictionary<string, object> { { "LoggerCalledFromMethod", true } },
                "Unable to send message to messaging service. Details: {0}", ex.FlattenMessage()));
        }

        /// <summary>
        /// Run a specific integration.
        /// </summary>
        /// <param name="integration">The integration object that contains the integration events that will be streamed through the branches.</param>
        /// <param name="integrationFile">The integration file that contains the variables to be set before run.</param>
        private void RunIntegration(Integrations.Integration integration, IntegrationFile integrationFile)
        {
            // Every exception is swallowed, so one failing integration does not stop the loop in
            // StartIntegrations or the startup loop during load.
            try
            {
                if (integration == null)
                {
                    return;
                }

                // Each run gets its own context. File variables are set only when a file is
                // supplied.
                var actionContext = new ActionContext();

                if (integrationFile != null)
                {
                    SetIntegrationFileVariableValues(actionContext.Variables, integrationFile);
                }

                integration.Run(actionContext, true);
            }
            catch (InvalidIntegrationActionException ex)
            {
                // The engine refused to run it: the reason goes to the log, and so to the messages.
                _log.Error(IntegrationResources.Msg_IntegrationFile_LoadFailed + " {1}", integration.Name, ex.FlattenMessage());
            }
            catch
            {
                //do nothing
            }
        }

        /// <summary>
        /// Set any variables as found within the integration file execution environment.
        /// No error handling is required since the integration sets them during the connections that use them. 
        /// The logging will be prepared within the Integration to report SetupFailed status correctly.
        /// </summary>
        /// <param name="variables">The variables found within an integration action state.</param>
        /// <param name="integrationFile">The integration file.</param>
        private void SetIntegrationFileVariableValues(dynamic variables, IntegrationFile integrationFile)
        {
            // Merge across the integration variables which were configured within Automation (these are already in the environment variable dictionary)
            variables.MergeFrom(integrationFile.Actions.Variables);

            // $(IntegrationFileName)
            variables["IntegrationFileName"] = Path.GetFileName(integrationFile.SourcePath);

            // $(IntegrationFileNameWithoutExtension)
            variables["IntegrationFileNameWithoutExtension"] = Path.GetFileNameWithoutExtension(integrationFile.SourcePath);

            // $(IntegrationFilePath)
            variables["IntegrationFilePath"] = integrationFile.SourcePath;

            // $(IntegrationFileFolder)
            variables["IntegrationFileFolder"] = Seagull.Repository.Path.AppendDirectorySeparator(Seagull.Repository.Path.GetDirectory(integrationFile.SourcePath));
        }

        /// <summary>
        /// Stop the integration.
        /// </summary>
        /// <param name="integration">The integration that needs to be stopped.</param>
        private void StopIntegration(Integrations.Integration integration)
        {
            try
            {
                if (integration == null)
                {
                    return;
                }

                // Wait follows Cancel, so this blocks until the run has ended. Failures from
                // either call are swallowed.
                integration.Cancel();
                integration.Wait();
            }
            catch
            {
                //do nothing
            }
        }

        /// <summary>
        /// Stop the integration.
        /// </summary>
        /// <param name="integrationFile">The integration that needs to be stopped.</param>
        private void StopIntegrationFileIntegrations(IntegrationFile integrationFile)
        {
            foreach (Integrations.Integration integration in integrationFile.Actions)
            {
                StopIntegration(integration);
            }
        }

        /// <summary>
        /// Try and safely insert the specified integration file into the Integration's internal file list.
        /// </summary>
        /// <param name="newIntegrationFile">The new integration file.</param>
        /// <param name="addIntegrationFileToStorage">True if the integration file should be added into storage too, otherwise false.</param>
        /// <param name="isTestInstance">True if the integrations should not be started, otherwise false.</param>
        /// <returns>The deploy method which was applied to the integration file.</returns> 
        private DeployMethod LoadAndStartIntegrationFile(IntegrationFile newIntegrationFile, bool addIntegrationFileToStorage, bool isTestInstance = false)
        {
            DeployMethod result = DeployMethod.New;
            DeployMethod executionMethod = newIntegrationFile.DeployMethod;

            // A file whose GUID is not yet loaded is always treated as New, whatever
            // DeployMethod the new file declares.
            var currentIntegrationFile = FindIntegrationFile(newIntegrationFile.GUID);

            if(currentIntegrationFile == null )
                executionMethod = DeployMethod.New;

            // The specified integration file might already be loaded into the list, so remove it and any attributes running 
            // against it and load the new integration file as if it was new in the first place.
            switch (executionMethod)
            {
                case DeployMethod.Replace:
                case DeployMethod.New:
                    {
                        // The lock is held across removing the old file, adding the new one and
                        // starting it, so a delete event cannot interleave with a replace.
                        lock (_syncIntegrationFileObject)
                        {
                            if (currentIntegrationFile != null)
                            {
                                // RemoveIntegrationFile stops the old integrations and deletes the
                                // old file from storage, so the new file is added to storage
                                // afterwards. On Replace it is stored even when
                                // addIntegrationFileToStorage is false.
                                RemoveIntegrationFile(currentIntegrationFile.GUID);
                                _storage.AddIntegrationFile(newIntegrationFile);
                                result = DeployMethod.Replace;
                            }
                            else
                            {
                                result = DeployMethod.New;
                                if (addIntegrationFileToStorage)
                                {
                                    _storage.AddIntegrationFile(newIntegrationFile);
                                }
                            }

                            // The file is added only after any old entry with the same GUID has
                            // been removed, which keeps one list entry per GUID.
                            _integrationFileList.Add(newIntegrationFile);
                            
                            if (isTestInstance == false)
                            {
                                // Go through the new integration file and see if any Integration actions need to be started straight away
                                foreach (Integrations.Integration integration in newIntegrationFile.Actions)
                                {
                                    // Only integrations with StartupType Automatic run at load.
                                    // Others wait for an explicit StartIntegration call. Test
                                    // instances run none of them.
                                    if (integration != null && integration.StartupType == IntegrationStartupType.Automatic)
                                    {
                                        RunIntegration(integration, newIntegrationFile);
                                    }
                                }
                            }
                        }
                        break;
                    }
                case DeployMethod.Update:
                    {
                        currentIntegrationFile.Actions.Variables.Clear();
                        currentIntegrationFile.Actions.Variables.MergeFrom(newIntegrationFile.Actions.Variables);

                        foreach (Integrations.Integration newIntegration in newIntegrationFile.Actions)
                        {
                            // Note!!! If the integration file already exists, replace the integration action with the new one (if it exists) 
                            // within the integration file. If a new integration event needs to be returned to the wider system as a parameter event,
                            // it will automatically restart that integration.
                            bool replaced = currentIntegrationFile.Replace(newIntegration);

                            if (replaced && isTestInstance == false)
                            {
                                if (newIntegration.StartupType == IntegrationStartupType.Automatic)
                                {
                                    RunIntegration(newIntegration, currentIntegrationFile);
                                }
                            }
                            else
                            {
                                // If the replace failed, however, then it's a new integration action, so just add it.
                                currentIntegrationFile.Add(newIntegration, -1);
                            }
                        }
                        result = DeployMethod.Update;
                        break;
                    }
            }

            return result;
        }

        /// <summary>
        /// Attempt to find the integration by the supplied integration file reference.
        /// </summary>
        /// <param name="guid">Integration file unique ID.</param>
        /// <returns>
        /// An integration file that contains the section or null 
        /// if an integration file with a matching reference cannot be found.
        /// </returns>
        private IntegrationFile FindIntegrationFile(Guid guid)
        {
            // The first entry with the GUID is returned. The list is expected to hold at most one
            // entry per GUID.
            foreach (IntegrationFile integrationFile in _integrationFileList)
            {
                if (integrationFile.GUID == guid)
                {
                    return integrationFile;
                }
            }

            return null;
        }

        public string GetNameOfIntegration(IntegrationFile file)
        {
            // An empty or whitespace name falls back to the source file name without its
            // extension. For example, a source path ending in Orders.xml gives "Orders".
            if (!string.IsNullOrWhiteSpace(file.Name))
            {
                return file.Name;
            }

            return Path.GetFileNameWithoutExtension(file.SourcePath);
        }

        #endregion Private Methods
    }
}
