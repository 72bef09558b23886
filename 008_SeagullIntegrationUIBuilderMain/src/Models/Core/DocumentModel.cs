/*
 * Holds the state of the single integration document being edited: its file name, the
 * IntegrationFile behind it, and most-recently-used lists of variables, integrations and actions.
 * Setting MainIntegartionFile seeds the integration and action lists from the file's actions. The
 * variable list is loaded from the file's metadata on AfterOpen and written back on BeforeSave,
 * through the IntegrationFileMessage handler. The constructor subscribes to the event aggregator
 * and hooks the undo/redo callbacks, so each non-minor command is republished as an
 * IntegrationActionPropertyChangeMessage unless DisableSendingTestViewMessages is set. The three
 * MRU lists are static, so every DocumentModel instance shares them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using Seagull.Framework.Undo;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Messages;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Wizards.NewIntegrationWizard;
using BarTender.Services.Integrations;
using Seagull.Repository;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Wizards.NewActionWizard;

namespace Seagull.IntegrationUI.Builder.Main.Models.Core
{
    /// <summary>
    /// The 'DocumentModel' class
    /// </summary>
    internal class DocumentModel : IHandle<IntegrationFileMessage>
    {
        #region Fields

        /// <summary>
        /// Metadata key under which the variable list is stored in the integration file as one
        /// semicolon-separated string.
        /// </summary>
        private const string IntegrationFileMetaDataMostRecentlyUsedVariables = "MostRecentlyUsedVariables";

        private IEventAggregator _eventAggregator;
        private IntegrationFile _mainIntegrationFile;
        private string _fileName;
        /// <summary>
        /// While true, the undo/redo callbacks publish nothing; setting it back to false publishes
        /// one catch-up message.
        /// </summary>
        private bool _disableSendingTestViewMessages;

        /// <summary>
        /// Newest first and capped at 40 entries by AddMostRecentlyUsedVariable; the whole list is
        /// replaced when a file with stored variables is opened.
        /// </summary>
        private static List<String> _mostRecentlyUsedVariableList = new List<String>();

        /// <summary>
        /// Created lazily by MostRecentlyUsedIntegrationList, so read it through that property
        /// rather than this field.
        /// </summary>
        private static List<IntegrationInfo> _mostRecentlyUsedIntegrationList;

        private static List<ActionTypeInfo> _mostRecentlyUsedActionsList;

        #endregion

        #region Constructors
        /// <summary>
        /// Creates a new instance of the <see cref="DocumentModel"/>.
        /// </summary>
        public DocumentModel()
        {
            // Subscribing registers this instance for the IntegrationFileMessage notifications
            // that Handle processes.
            _eventAggregator = IoC.Get<IEventAggregator>();
            _eventAggregator.Subscribe(this);

            DisableSendingTestViewMessages = false;

            // These hooks are assigned rather than added, so each new DocumentModel replaces the
            // callbacks of any earlier one. Minor commands are never republished.
            UndoRedoOperation.CommandExecuted = (command) =>
            {
                if (!command.IsMinor && !DisableSendingTestViewMessages)
                {
                    _eventAggregator.Publish(new IntegrationActionPropertyChangeMessage(IntegrationActionPropertyChangeMessage.ExecuteCommandType.Execute, command));
                }
            };

            UndoRedoOperation.CommandUnExecuted = (command) =>
            {
                if (!command.IsMinor && !DisableSendingTestViewMessages)
                {
                    _eventAggregator.Publish(new IntegrationActionPropertyChangeMessage(IntegrationActionPropertyChangeMessage.ExecuteCommandType.UnExecute, command));
                }
            };

            // At first construction MainIntegartionFile is still null, so the FileName setter
            // cannot copy the path onto it; the next two lines create the file and set SourcePath
            // by hand.
            FileName = Resources.DefaultDocumentName;

            MainIntegartionFile = new IntegrationFile();
            MainIntegartionFile.SourcePath = FileName;

            // Clears whatever the MainIntegartionFile setter just added, then seeds the action
            // list with Print alone.
            MostRecentlyUsedIntegrationList.Clear();
            MostRecentlyUsedActionsList.Clear();
            AddMostRecentlyUsedAction(IntegrationActionFactory.ActionTypeId.Print, true);
        }
        #endregion

        #region Public Properties

        public string FileName
        {
            get
            {
                return _fileName;
            }
            set
            {
                const bool ignoreCase = true;

                // A ".tl" extension, matched case-insensitively, marks a legacy task list. The
                // name is rewritten with ".btin", e.g. "Orders.tl" becomes "Orders.btin", and the
                // name as given is kept in LegacyFileName.
                IsLegacyTaskListFile = (String.Compare(System.IO.Path.GetExtension(value), CommanderFileExtension, ignoreCase) == 0);

                if (IsLegacyTaskListFile)
                {
                    _fileName = String.Format("{0}{1}", value.Substring(0, value.Length - CommanderFileExtension.Length), FileExtension);
                    LegacyFileName = value;
                }
                else
                {
                    _fileName = value;
                    LegacyFileName = null;
                }

                // Keeps the file's SourcePath in step with the rewritten name; the file is null
                // only before the constructor creates it.
                if (MainIntegartionFile != null)
                {
                    MainIntegartionFile.SourcePath = _fileName;
                }
            }
        }

        public string FileNameWithoutExtension
        {
            get
            {
                if (!String.IsNullOrEmpty(FileName))
                {
                    // The name goes through the repository Path helper first and then System.IO,
                    // e.g. "Orders" for a FileName ending in "Orders.btin"; a null or empty
                    // FileName yields an empty string.
                    return System.IO.Path.GetFileNameWithoutExtension(Seagull.Repository.Path.GetFileName(FileName));
                }

                return String.Empty;
            }
        }

        public string FileNameWithExtension
        {
            get
            {
                if (!String.IsNullOrEmpty(FileName)) 
                {
                    return System.IO.Path.GetFileName(Seagull.Repository.Path.GetFileName(FileName));
                }

                return String.Empty;
            }
        }

        public string LegacyFileName { get; set; }

        public bool IsDefaultDocument
        {
            get
            {
                // CloseDocument resets FileName to this default, so this also reports true after a
                // close.
                return FileName == Resources.DefaultDocumentName;
            }
        }

        public bool IsDocumentOpen { get; set; }

        public bool IsLegacyTaskListFile { get; private set; }
        
        /// <summary>
        /// Specifies whether the file was last saved successfully or not.
        /// </summary>
        public bool FileSaveSuccess { get; set; }

        /// <summary>
        /// Gets or sets the main integration file.
        /// </summary>
        public IntegrationFile MainIntegartionFile
        {
            get
            {
                return _mainIntegrationFile;
            }
            set
            {
                // Assigning the same instance again does nothing, so the MRU lists and the current
                // directory change only when the file itself changes.
                if (value != _mainIntegrationFile)
                {
                    _mainIntegrationFile = value;

                    // Update the list of most recently used integrations and actions
                    if (_mainIntegrationFile != null)
                    {
                        var integrationInfoList = IntegrationInfo.IntegrationInfoList;
                        var actionTypeInfoList = NewActionWizardViewModel.GetActionTypeInfoList("All");

                        foreach (Integration integration in _mainIntegrationFile.Actions)
                        {
                            // Matches on the exact runtime type; when no IntegrationInfo matches,
                            // Find returns null and AddMostRecentlyUsedIntegration ignores it.
                            var integrationInfo = integrationInfoList.Find(info => info.Type == integration.GetType());
                            // With addToFirst false, entries already in the list keep their place
                            // and new ones are appended after them.
                            AddMostRecentlyUsedIntegration(integrationInfo, addToFirst: false);

                            // Walks the integration's action tree, so nested actions are added to
                            // the action list as well.
                            AddChildActionsToMostRecentlyUsedActionsList(integration.Actions, actionTypeInfoList);
                        }
                    }

                    // Update the current directory of the file
                    UpdateCurrentDirectory();
                }
            }
        }

        public String TestServiceInstanceName
        {
            get
            {
                return IoC.Get<BuilderIntegrationServices>().TestServiceInstanceName;
            }
        }

        public String ProductionServiceInstanceName
        {
            get
            {
                return IoC.Get<BuilderIntegrationServices>().ProductionServiceInstanceName;
            }
        }

        /// <summary>
        /// The file extension for file new, open, save, save as
        /// </summary>
        public static string FileExtension
        {
            get
            {
                return ".btin";
            }
        }

        /// <summary>
        /// The file extension for the file open command only
        /// </summary>
        public static string CommanderFileExtension
        {
            get
            {
                return ".tl";
            }
        }

        public bool IsFileModified { get; set; }

        public bool DisableSendingTestViewMessages
        {
            get
            {
                return _disableSendingTestViewMessages;
            }
            set
            {
                // Only a real change is acted on; switching back to false publishes a single
                // Execute message with a null command in place of those skipped while suppressed.
                if (_disableSendingTestViewMessages != value)
                {
                    _disableSendingTestViewMessages = value;

                    if (!_disableSendingTestViewMessages)
                    {
                        _eventAggregator.Publish(new IntegrationActionPropertyChangeMessage(IntegrationActionPropertyChangeMessage.ExecuteCommandType.Execute, null));
                    }
                }
            }
        }
        #endregion

        #region Public Methods

        public List<String> GetMostRecentlyUsedVariableList(VariableListProvider variableListProvider, bool allowReadonlyVariables, int sizeLimit = 10)
        {
            // An empty list is returned as the stored instance itself, not a copy.
            if (_mostRecentlyUsedVariableList.Count == 0)
            {
                return _mostRecentlyUsedVariableList;
            }

            List<VariableInfoExt> variableInfoListForIntegrationActions = null;
            List<VariableInfoExt> variableInfoListForSubActions = null;
            List<VariableInfoExt> variableInfoListForTextFilePaths = null;

            // With no provider, the three lists stay null and the null-conditional lookups below
            // fall through, so only environment variables can pass the filter.
            if (variableListProvider != null)
            {
                variableListProvider.GetVariableLists(allowReadonlyVariables,
                                                      out variableInfoListForSubActions,
                                                      out variableInfoListForIntegrationActions,
                                                      out variableInfoListForTextFilePaths);
            }

            var mostRecentlyUsedVariableList = new List<String>();

            foreach (var variableName in _mostRecentlyUsedVariableList)
            {
                // A stored name is kept only if it still exists in one of the provider's lists,
                // checked in this order.
                var variableInfo = variableInfoListForIntegrationActions?.FirstOrDefault(x => x.VariableName == variableName) ??
                                   variableInfoListForSubActions?.FirstOrDefault(x => x.VariableName == variableName) ??
                                   variableInfoListForTextFilePaths?.FirstOrDefault(x => x.VariableName == variableName) ??
                                   null;

                if (variableInfo == null)
                {
                    // When read-only variables are allowed, the environment variables are the last
                    // place to look; otherwise a name not found above is dropped.
                    var predefinedVariableInfos = allowReadonlyVariables
                                               ? VariableListProvider.GetEnvironmentVariableList()
                                               : null;

                    if (predefinedVariableInfos == null || predefinedVariableInfos.FirstOrDefault(x => x.VariableName == variableName) == null)
                    {
                        continue;
                    }
                }

                mostRecentlyUsedVariableList.Add(variableName);

                // Stops after sizeLimit names are kept, e.g. with the default 10, if 12 stored
                // names still exist, only the first 10 of them in stored order are returned.
                if (mostRecentlyUsedVariableList.Count >= sizeLimit)
                {
                    break;
                }
            }

            return mostRecentlyUsedVariableList;
        }

        public void AddMostRecentlyUsedVariable(String variableName)
        {
            if (String.IsNullOrEmpty(variableName))
            {
                return;
            }

            // Moving an existing name to the front keeps the list free of duplicates, e.g. [A, B,
            // C] plus B gives [B, A, C].
            var index = _mostRecentlyUsedVariableList.IndexOf(variableName);

            if (index >= 0)
            {
                _mostRecentlyUsedVariableList.RemoveAt(index);
            }

            _mostRecentlyUsedVariableList.Insert(0, variableName);

            // Trims from the end, dropping the oldest names once more than 40 are held.
            while (_mostRecentlyUsedVariableList.Count > 40)
            {
                _mostRecentlyUsedVariableList.RemoveAt(_mostRecentlyUsedVariableList.Count - 1);
            }
        }

        public static List<IntegrationInfo> MostRecentlyUsedIntegrationList
        {
            get
            {
                if (_mostRecentlyUsedIntegrationList == null)
                {
                    _mostRecentlyUsedIntegrationList = new List<IntegrationInfo>();
                }

                return _mostRecentlyUsedIntegrationList;
            }
        }

        public static void AddMostRecentlyUsedIntegration(IntegrationInfo integrationInfo, Boolean addToFirst = true)
        {
            if (integrationInfo == null)
            {
                return;
            }

            // Entries are matched by Name, not by reference.
            var index = MostRecentlyUsedIntegrationList.FindIndex(info => info.Name == integrationInfo.Name);

            if (index >= 0)
            {
                // Without addToFirst, an entry already present keeps its position; with it, the
                // entry moves to the front. This list has no size cap.
                if (!addToFirst)
                {
                    return;
                }

                MostRecentlyUsedIntegrationList.RemoveAt(index);
            }

            MostRecentlyUsedIntegrationList.Insert(addToFirst ? 0 : MostRecentlyUsedIntegrationList.Count, integrationInfo);
        }

        public static List<ActionTypeInfo> MostRecentlyUsedActionsList
        {
            get
            {
                if (_mostRecentlyUsedActionsList == null)
                {
                    _mostRecentlyUsedActionsList = new List<ActionTypeInfo>();
                }

                return _mostRecentlyUsedActionsList;
            }
        }

        public static void AddMostRecentlyUsedAction(IntegrationActionFactory.ActionTypeId actionTypeId, Boolean addToFirst = true)
        {
            AddMostRecentlyUsedAction(NewActionWizardViewModel.GetActionTypeInfo(actionTypeId), addToFirst);
        }

        public static void AddMostRecentlyUsedAction(ActionTypeInfo actionInfo, Boolean addToFirst = true)
        {

            // Null lookups and internal actions never enter the list.
            if (actionInfo == null || NewActionWizardViewModel.IsInternalAction(actionInfo))
            {
                return;
            }

            var index = MostRecentlyUsedActionsList.FindIndex(info => info.Name == actionInfo.Name);

            if (index >= 0)
            {
                if (!addToFirst)
                {
                    return;
                }

                MostRecentlyUsedActionsList.RemoveAt(index);
            }

            MostRecentlyUsedActionsList.Insert(addToFirst ? 0 : MostRecentlyUsedActionsList.Count, actionInfo);

            // Capped at 15 by dropping entries from the end, so an entry appended with addToFirst
            // false to a full list is removed straight away.
            while (MostRecentlyUsedActionsList.Count > 15)
            {
                MostRecentlyUsedActionsList.RemoveAt(MostRecentlyUsedActionsList.Count - 1);
            }
        }

        /// <summary>
        /// Closes the underlying file but keeps the same IntegrationFile instance; resetting
        /// FileName copies the default name onto its SourcePath.
        /// </summary>
        public void CloseDocument()
        {
            if (MainIntegartionFile != null)
            {
                MainIntegartionFile.Close();
            }

            FileName = Resources.DefaultDocumentName;

            IsDocumentOpen = false;
        }
        #endregion

        #region Private Methods

        private void UpdateCurrentDirectory()
        {
            // Only a non-blank SourcePath that the repository Path helper accepts as a local file
            // path changes the current directory, which the whole process shares.
            if (MainIntegartionFile != null 
                && !String.IsNullOrWhiteSpace(MainIntegartionFile.SourcePath)
                && Path.IsLocalFilePath(MainIntegartionFile.SourcePath))
            {
                // If setting the directory throws, the exception is ignored and the previous
                // current directory stays.
                try
                {
                    // Should only be changed this location for the File Save As dialog.
                    System.IO.Directory.SetCurrentDirectory(Path.GetDirectory(MainIntegartionFile.SourcePath));
                }
                catch { }
            }
        }

        private void AddChildActionsToMostRecentlyUsedActionsList(ActionGroup actionGroup, List<ActionTypeInfo> availableActionTypes)
        {
            foreach (var action in actionGroup)
            {
                // Uses the same exact-type lookup as for integrations; an unmatched action gives
                // null, which AddMostRecentlyUsedAction skips.
                var actionInfo = availableActionTypes.Find(info => info.Type == action.GetType());

                AddMostRecentlyUsedAction(actionInfo, addToFirst: false);

                // Recursing after the group itself has been added keeps parents ahead of their
                // children, depth first.
                if (action is ActionGroup)
                {
                    AddChildActionsToMostRecentlyUsedActionsList((action as ActionGroup), availableActionTypes);
                }
            }
        }
        #endregion

        #region IHandle<IntegrationFileMessage> Members

        /// <summary>
        /// Restores the most recently used variables after a file is opened
        /// and stores them in the file metadata before it is saved.
        /// </summary>
        /// <param name="message">The integration file message.</param>
        public void Handle(IntegrationFileMessage message)
        {
            if (message == null)
            {
                return;
            }

            switch (message.MessageType)
            {
                case IntegrationFileMessageType.AfterOpen:

                    object mruVariables;

                    // Reset the list of most recently used variables from the meta data stored in the integration file
                    if (MainIntegartionFile
                        .Metadata
                        .PropertiesDictionary
                        .Dictionary.TryGetValue(IntegrationFileMetaDataMostRecentlyUsedVariables, out mruVariables) 
                        &&
                        !String.IsNullOrEmpty(mruVariables as string))
                    {
                        // The stored string replaces the list, e.g. "Name;Date" gives [Name,
                        // Date]; a value that is not a string counts as missing.
                        _mostRecentlyUsedVariableList = new List<String>((mruVariables as string).Split(new Char[] { ';' }));
                    }
                    else
                    {
                        // With no stored value, the previous document's variables are cleared so
                        // they do not carry over to this file.
                        _mostRecentlyUsedVariableList.Clear();
                    }

                    break;

                case IntegrationFileMessageType.BeforeSave:

                    // Joins the names in list order with ';', the format that AfterOpen splits; an
                    // empty list writes nothing and leaves the metadata as it was.
                    var variablesStr = String.Join(";", _mostRecentlyUsedVariableList);

                    // Store meta data for the most recently used variables in the integration file
                    if (!String.IsNullOrEmpty(variablesStr))
                    {
                        MainIntegartionFile.Metadata.PropertiesDictionary.Dictionary[IntegrationFileMetaDataMostRecentlyUsedVariables] = variablesStr;
                    }
                    break;

                // Modified messages need no work here.
                case IntegrationFileMessageType.Modified:

                    break;
            }
        }
        #endregion
    }
}
