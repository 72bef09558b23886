/*
 * Tracks the document open in the builder: the IntegrationFile object, its file name with legacy
 * ".tl" names mapped to ".btin", and a most-recently-used (MRU) variable list. The constructor
 * subscribes to the Caliburn event aggregator and hooks the undo/redo callbacks. Each non-minor
 * command that is executed or undone is then republished as an
 * IntegrationActionPropertyChangeMessage, unless DisableSendingTestViewMessages is set. Handle
 * keeps the MRU list in step with the file: it loads the list from file metadata after an open and
 * writes it back before a save. The list is static, so every instance shares it.
 */
namespace Seagull.IntegrationUI.Builder.Main.Models.Core
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using Caliburn.Micro;
    using Seagull.Framework.Undo;
    using global::BarTender.Services.Integrations;
    using Seagull.IntegrationUI.Builder.Main.ViewModels.Messages;
    using Seagull.Repository;
    using Seagull.IntegrationUI.Builder.Main.Properties;

    /// <summary>
    /// Receives IntegrationFileMessage through the event aggregator once the constructor has
    /// subscribed it; Handle below does the work.
    /// </summary>
    internal class DocumentModel : IHandle<IntegrationFileMessage>
    {
        public DocumentModel()
        {
            // The aggregator is fetched first because the undo callbacks and the
            // DisableSendingTestViewMessages setter both publish through it.
            _eventAggregator = IoC.Get<IEventAggregator>();
            _eventAggregator.Subscribe(this);

            // The backing field already defaults to false, so this assignment publishes nothing;
            // the setter only acts on an actual change.
            DisableSendingTestViewMessages = false;
            // Both callbacks use the same test: commands marked IsMinor, and any command while
            // messages are disabled, produce no message. Only the message type differs, Execute
            // here and UnExecute below.
            UndoRedoOperation.CommandExecuted = new System.Action<IUndoableCommand>((IUndoableCommand command) =>
                {
                    if (!command.IsMinor && !DisableSendingTestViewMessages)
                    {
                        _eventAggregator.Publish(
                            new IntegrationActionPropertyChangeMessage(
                            IntegrationActionPropertyChangeMessage.ExecuteCommandType.Execute, command));
                    }
                });

            UndoRedoOperation.CommandUnExecuted = new System.Action<IUndoableCommand>((IUndoableCommand command) =>
                {
                    if (!command.IsMinor && !DisableSendingTestViewMessages)
                    {
                        _eventAggregator.Publish(
                            new IntegrationActionPropertyChangeMessage(
                            IntegrationActionPropertyChangeMessage.ExecuteCommandType.UnExecute, command));
                    }
                });

            // MainIntegartionFile is still null here, so the FileName setter skips SourcePath; the
            // next two statements create the file object and assign SourcePath to it explicitly.
            FileName = Resources.DefaultDocumentName;
            MainIntegartionFile = new IntegrationFile();
            MainIntegartionFile.SourcePath = FileName;
        }

        #region Public Properties

        /// <summary>
        /// Assigning a new file here does not copy FileName into its SourcePath; only the FileName
        /// setter and the constructor do that.
        /// </summary>
        public IntegrationFile MainIntegartionFile
        {
            get { return _mainIntegrationFile; }
            set
            {
                if (value != _mainIntegrationFile)
                {
                    _mainIntegrationFile = value;
                }
            }
        }

        public string TestServiceInstanceName
        {
            get
            {
                BuilderIntegrationServices builderServices = IoC.Get<BuilderIntegrationServices>();
                return builderServices.TestServiceInstanceName;
            }
        }

        public string ProductionServiceInstanceName
        {
            get
            {
                BuilderIntegrationServices builderServices = IoC.Get<BuilderIntegrationServices>();
                return builderServices.ProductionServiceInstanceName;
            }
        }

        public string FileName
        {
            get
            {
                return _fileName;
            }

            set
            {
                bool ignorecase = true;
                // The comparison ignores case, so "Print.tl" and "Print.TL" both count as legacy
                // task-list names.
                IsLegacyTaskListFile = string.Compare(System.IO.Path.GetExtension(value), ".tl", ignorecase) == 0;
                if (IsLegacyTaskListFile)
                {
                    // Drops the three characters ".tl" and appends FileExtension, e.g.
                    // "C:\Jobs\Print.tl" becomes "C:\Jobs\Print.btin", while IsLegacyTaskListFile
                    // stays true for it.
                    _fileName = new StringBuilder(value.Substring(0, value.Length - 3)).Append(FileExtension).ToString();
                }
                else
                {
                    _fileName = value;
                }

                // Keeps the file object's SourcePath equal to the possibly rewritten name whenever
                // a file object is attached.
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
                // A null or empty FileName yields an empty string instead of reaching the path
                // calls.
                if (!string.IsNullOrEmpty(FileName))
                {
                    return System.IO.Path.GetFileNameWithoutExtension(Path.GetFileName(FileName));
                }

                return string.Empty;
            }
        }

        public string FileNameWithExtension
        {
            get
            {
                if (!string.IsNullOrEmpty(FileName))
                {
                    return System.IO.Path.GetFileName(Path.GetFileName(FileName));
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// True while the name equals the default resource name, which is the state after
        /// construction and after CloseDocument.
        /// </summary>
        public bool IsDefaultDocument
        {
            get
            {
                return (FileName == Resources.DefaultDocumentName);
            }
        }

        public bool IsLegacyTaskListFile { get; private set; }

        public bool FileSaveSuccess { get; set; }

        public bool IsFileModified { get; set; }

        /// <summary>
        /// Static, so names can be built or tested without an instance; the FileName setter uses it
        /// to rename legacy files.
        /// </summary>
        public static string FileExtension 
        { 
            get
            {
                return ".btin";
            }
        }

        public bool DisableSendingTestViewMessages
        {
            get
            {
                return _disableSendingTestViewMessages;
            }

            // Only a real change has an effect. Turning messages back on publishes one Execute
            // message that carries no command.
            set
            {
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

        /// <summary>
        /// Gets the most recently used variable set.
        /// Caution: The returned list is not sorted by the sequence of "most-recently-used", instead, it is in the original sequence of that been saved in the .btin file.
        /// Use with caution - you need to sort them if necessary. 
        /// </summary>
        /// <param name="variableListProvider">The variable list provider.</param>
        /// <param name="allowReadonlyVariables">if set to <c>true</c> [allow readonly variables].</param>
        /// <param name="sizeLimit">The size limit.</param>
        /// <returns></returns>
        public List<string> GetMostRecentlyUsedVariableList(VariableListProvider variableListProvider, bool allowReadonlyVariables, int sizeLimit = 10)
        {
            // An empty list is returned as the shared static instance itself, so changes a caller
            // makes to it alter the stored list.
            if (_mostRecentlyUsedVariableList.Count == 0)
            {
                return _mostRecentlyUsedVariableList;
            }

            // A null provider leaves all three lookup lists null. Integration-file variables are
            // searched only when readonly variables are allowed.
            var integrationVariableList = variableListProvider == null ? null : variableListProvider.IntegrationVariableList;
            var actionVariableList = variableListProvider == null ? null : variableListProvider.ActionVariableList;
            var integrationFileVariableList = (variableListProvider == null || allowReadonlyVariables == false) ? null : variableListProvider.IntegrationFileVariableList;

            List<string> returnList = new List<string>();
            foreach (var variableName in _mostRecentlyUsedVariableList)
            {
                // current rule: the variable must be in one of the following three categories: 
                // a) on the Integration node
                // b) on the Action lelve
                // c) in the integration file collection
                VariableInfoExt variableInfo = ((integrationVariableList == null) ? null : integrationVariableList.FirstOrDefault(x => x.VariableName == variableName)) ??
                    ((actionVariableList == null) ? null : actionVariableList.FirstOrDefault(x => x.VariableName == variableName)) ??
                    ((integrationFileVariableList == null) ? null : integrationFileVariableList.FirstOrDefault(x => x.VariableName == variableName));

                // A name found in none of the searched lists is dropped, unless readonly variables
                // are allowed and it names an environment variable.
                if (variableInfo == null)
                {
                    if (!allowReadonlyVariables)
                    {
                        continue;
                    }

                    // this particular variable, whether it is existing in the list or not, when readonly variables are allowed, is still good to be returned. 
                    var environmentVariables = System.Environment.GetEnvironmentVariables().Keys.OfType<string>();
                    // Exact, case-sensitive match against the process's environment variable
                    // names. Example: with readonly allowed, stored ["A", "B", "PATH"], "A" in the
                    // integration list and PATH set, the result is ["A", "PATH"].
                    if (environmentVariables.FirstOrDefault(x => x == variableName) == null)
                    {
                        continue;
                    }
                }

                returnList.Add(variableName);
                // Stops once sizeLimit names are kept; with the default 10, only the first 10
                // qualifying names in stored order are returned.
                if (returnList.Count >= sizeLimit)
                {
                    break;
                }
            }

            return returnList;
        }

        /// <summary>
        /// Moves the name to the front of the shared list and removes any earlier occurrence, so
        /// each name appears once; e.g. ["X", "Y"] plus "Y" becomes ["Y", "X"]. Null or empty names
        /// are ignored.
        /// </summary>
        public void AddMostRecentlyUsedVariable(string variableName)
        {
            if(string.IsNullOrEmpty(variableName))
            {
                return;
            }

            var index = _mostRecentlyUsedVariableList.IndexOf(variableName);
            if (index >= 0)
            {
                _mostRecentlyUsedVariableList.RemoveAt(index);
            }
            _mostRecentlyUsedVariableList.Insert(0, variableName);

            // keep the list limited to 40. ("40" is just a generous number)
            while (_mostRecentlyUsedVariableList.Count > 40)
            {
                // Trims from the end, where the oldest additions sit, until at most 40 names
                // remain.
                _mostRecentlyUsedVariableList.RemoveAt(_mostRecentlyUsedVariableList.Count - 1);
            }
        }

        /// <summary>
        /// Closes the file object but leaves it attached. Resetting FileName makes
        /// IsDefaultDocument true again and points the closed file's SourcePath at the default
        /// name.
        /// </summary>
        public void CloseDocument()
        {
            if (MainIntegartionFile != null)
            {
                MainIntegartionFile.Close();
            }
            
            FileName = Resources.DefaultDocumentName;
        }
        #endregion

        #region IHandle
        /// <summary>
        /// A null message is ignored; message types other than the cases below pass through the
        /// switch with no effect.
        /// </summary>
        public void Handle(IntegrationFileMessage message)
        {
            if(message == null)
            {
                return;
            }

            switch (message.MessageType)
            {
                case IntegrationFileMessageType.AfterOpen:
                    {
                        object variableListObject = null;

                        // The stored value must be a non-empty string. Anything else, including a
                        // missing key, clears the list so names from a previously opened file do
                        // not carry over.
                        if (MainIntegartionFile.Metadata.PropertiesDictionary.Dictionary.TryGetValue(IntegrationFileMetaDataMostRecentlyUsedVariables, out variableListObject) && !string.IsNullOrEmpty(variableListObject as string))
                        {
                            // Splits the ';'-separated names, e.g. "A;B;C" gives ["A", "B", "C"];
                            // the result replaces the shared list rather than being merged into
                            // it.
                            _mostRecentlyUsedVariableList = new List<string>((variableListObject as string).Split(';'));
                        }
                        else
                        {
                            _mostRecentlyUsedVariableList.Clear();
                        }
                    }
                    break;

                case IntegrationFileMessageType.BeforeSave:
                    {
                        // Joins with ';', the separator AfterOpen splits on. When the list is
                        // empty nothing is written, so any value already in the metadata stays as
                        // it is.
                        var variableList = string.Join(";", _mostRecentlyUsedVariableList);
                        if (!string.IsNullOrEmpty(variableList))
                        {
                            MainIntegartionFile.Metadata.PropertiesDictionary.Dictionary[IntegrationFileMetaDataMostRecentlyUsedVariables] = variableList;
                        }
                    }
                    break;

                case IntegrationFileMessageType.Modified:
                    // do nothing here
                    break;
            }
        }
        #endregion
        #region Private fields

        /// <summary>
        /// Metadata key under which the MRU names are stored in the integration file.
        /// </summary>
        private const string IntegrationFileMetaDataMostRecentlyUsedVariables = "MostRecentlyUsedVariables";
        /// <summary>
        /// Static, so the list and its 40-name cap are shared by every DocumentModel instance
        /// rather than kept per document.
        /// </summary>
        private static List<string> _mostRecentlyUsedVariableList = new List<string>();

        private IEventAggregator _eventAggregator;
        private IntegrationFile _mainIntegrationFile;
        private string _fileName;
        private bool _disableSendingTestViewMessages;
        #endregion
    }
}
