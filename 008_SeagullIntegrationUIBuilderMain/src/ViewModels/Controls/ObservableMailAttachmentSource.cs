namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using Caliburn.Micro;
    using Seagull.IntegrationUI.Builder.Main.Models.Core;
    using Seagull.IntegrationUI.Builder.Main.Utilities;
    using Seagull.IntegrationUI.Builder.Main.ViewModels.Dialogs;
    using Seagull.Framework.Undo;
    using global::BarTender.Services.Integrations.Actions;
    using Seagull.Repository.FileTargets;
    using Seagull.Framework.Serialization;
    using global::BarTender.Services.Integrations;

    #endregion Using Directives

    public class ObservableMailAttachmentSource : PropertyChangedBase
    {
        #region Construction

        /// <summary>
        /// The kind is first detected from the source's shape. A source whose value is in variable
        /// format becomes EmbeddedTemplate when embeddedTemplate is true, and the Variable slot
        /// then gets a freshly created model.
        /// </summary>
        public ObservableMailAttachmentSource(MailAttachmentSource attachmentSource,
            List<MailAttachmentSource> mailAttachmentSourceList, bool embeddedTemplate, VariableListProvider variableListProvider)
        {
            Committing = false;

            _attachmentSource = attachmentSource;
            _variableListProvider = variableListProvider;

            _attachmentSourceType = GetMailAttachmentSourceType(attachmentSource);

            if (_attachmentSourceType == MailAttachmentSourceType.Variable)
            {
                if (embeddedTemplate)
                {
                    _attachmentSourceType = MailAttachmentSourceType.EmbeddedTemplate;
                }
            }

            _mailAttachmentSourceList = mailAttachmentSourceList;              

            // create a collection which contains an instance for each AttachmentSourceType
            foreach (MailAttachmentSourceType mailAttachmentSourceType in Enum.GetValues(typeof(MailAttachmentSourceType)))
            {
                // The passed source fills the slot for its detected kind. Every other slot gets a
                // new model copied from it, holding that kind's default content, or "" when no
                // provider was given.
                if (mailAttachmentSourceType == _attachmentSourceType)
                {
                    _sourceTypeAssociate[mailAttachmentSourceType] = attachmentSource;
                }
                else
                {
                    var defaultContentValue = _variableListProvider == null ? "" : GetDefaultContentValue(mailAttachmentSourceType, _variableListProvider);
                    _sourceTypeAssociate[mailAttachmentSourceType]
                        = CreateMailAttachmentSource(mailAttachmentSourceType, defaultContentValue, attachmentSource);
                }
            }
        }

        /// <summary>
        /// Same as the main constructor with embeddedTemplate false.
        /// </summary>
        public ObservableMailAttachmentSource(MailAttachmentSource attachmentSource,
            List<MailAttachmentSource> mailAttachmentSourceList, VariableListProvider variableListProvider)
            : this(attachmentSource, mailAttachmentSourceList, false, variableListProvider)
        {
        }

        /// <summary>
        /// Only EmbeddedTemplate in optionalType has an effect; any other value behaves like the
        /// overload above.
        /// </summary>
        public ObservableMailAttachmentSource(MailAttachmentSource attachmentSource,
            List<MailAttachmentSource> mailAttachmentSourceList, MailAttachmentSourceType optionalType, VariableListProvider variableListProvider)
            : this(attachmentSource, mailAttachmentSourceList, optionalType == MailAttachmentSourceType.EmbeddedTemplate, variableListProvider)
        {
        }

        /// <summary>
        /// The null list makes IsAutoGenerated true, and the null provider leaves every non-active
        /// slot with empty content.
        /// </summary>
        public ObservableMailAttachmentSource()
            : this(new MailAttachmentDataTarget(), null, false, null)
        {
        }

        #endregion Construction

        #region Internal methods

        /// <summary>
        /// Attaches the list and provider after construction. With a provider, every slot whose
        /// content is null or empty, the active one included, gets its kind's default. For example,
        /// a Variable slot gets the provider's default input variable name with tags, and file and
        /// folder slots get _defaultPath. With a null provider only the two fields change.
        /// </summary>
        internal void RetrieveMailAttachmentSourceListIfAutoGenerate(List<MailAttachmentSource> mailAttachmentSourceList, VariableListProvider variableListProvider)
        {
            _mailAttachmentSourceList = mailAttachmentSourceList;
            _variableListProvider = variableListProvider;
            if (_variableListProvider != null)
            {
                foreach (var item in _sourceTypeAssociate)
                {
                    if (string.IsNullOrEmpty(GetMailAttachmentContentValue(item.Value)))
                    {
                        SetMailAttachmentContentValue(item.Value, GetDefaultContentValue(item.Key, _variableListProvider));
                    }
                }
            }            
        }

        // combine the changed properties into a single action that can be undone and redone
        internal void UpdateMailAttachmentOptions(MailAttachmentSource newData)
        {
            string            oldContentValue    = ContentValue;
            ActionTextEncoding oldContentEncoding = _attachmentSource.ContentEncoding;
            MailContentType    oldContentType     = _attachmentSource.ContentType;

            string            newContentValue    = GetMailAttachmentContentValue(newData);
            ActionTextEncoding newContentEncoding = newData.ContentEncoding;
            MailContentType    newContentType     = newData.ContentType;

            FileSystem			 oldFileSystem = _attachmentSource.GetFileSystem();
            FileSystem           newFileSystem = newData.GetFileSystem();

            // When value, encoding, content type and file system all match, nothing is submitted,
            // so an unchanged dialog leaves no undo entry.
            if (oldContentValue == newContentValue && oldContentEncoding == newContentEncoding && oldContentType == newContentType  && oldFileSystem.IsSameFileSystem(newFileSystem))
            {
                return;
            }

            // The first lambda applies the new state and the second restores the old one. Both act
            // on whatever _attachmentSource is at the time they run, and both raise only
            // ContentValue. The file system is swapped only when newData had one, in either
            // direction.
            var undoableAction = new UndoableCommand<ObservableMailAttachmentSource>(null, null, instance =>
                {
                    if (newFileSystem != null)
                    {
                        _attachmentSource.SetFileSystem(newFileSystem);
                    }
                    SetMailAttachmentContentValue(_attachmentSource, newContentValue);
                    _attachmentSource.ContentEncoding = newContentEncoding;
                    _attachmentSource.ContentType     = newContentType;
                    NotifyOfPropertyChange(() => ContentValue);
                },
                instance =>
                {
                    if (newFileSystem != null)
                    {
                        _attachmentSource.SetFileSystem(oldFileSystem);  
                    }
                    
                    SetMailAttachmentContentValue(_attachmentSource, oldContentValue);
                    _attachmentSource.ContentEncoding = oldContentEncoding;
                    _attachmentSource.ContentType     = oldContentType;
                    NotifyOfPropertyChange(() => ContentValue);
                }
            , false);
            

            UndoRedoOperation.SubmitAndExecute(undoableAction);
        }

        /// <summary>
        /// Returns the model currently in the list, which becomes a different object after
        /// AttachmentSourceType switches.
        /// </summary>
        internal MailAttachmentSource                    Data              { get { return _attachmentSource; } }
        /// <summary>
        /// True when no list was given, as with the parameterless constructor.
        /// </summary>
        internal bool                                    IsAutoGenerated   { get { return _mailAttachmentSourceList == null; } }
        /// <summary>
        /// When true, the Name, AttachmentSourceType and content setters apply at once and create
        /// no undo entry. The constructor starts it as false.
        /// </summary>
        internal bool                                    Committing        { get; set; }

        #endregion Methods

        #region Private Properties

        /// <summary>
        /// Resolved from IoC on every access; no instance is cached.
        /// </summary>
        private UndoRedoOperation UndoRedoOperation { get { return IoC.Get<UndoRedoOperation>(); } }

        #endregion Private Properties

        #region Public Properties

        public string Name
        {
            get { return _attachmentSource.Name; }
            set 
            {
                // Does nothing if the active model is no longer in the list, such as after the
                // entry has been removed or replaced.
                int index = _mailAttachmentSourceList.IndexOf(_attachmentSource);
                if (index == -1)
                {
                    return;
                }
                var action = new Action<string>(settingValue =>
                {
                    _attachmentSource.Name = settingValue;
                    NotifyOfPropertyChange(() => Name);
                });

                if (Committing)
                {
                    action(value);
                    return;
                }

                UndoRedoOperation.SubmitAndExecute(Name, value, action, true, false);
            }
        }
        /// <summary>
        /// Plain notifying property; changes are not undoable.
        /// </summary>
        public CopyCutStatus CopyCutStatus
        {
            get { return _copyCutStatus; }
            set
            {
                _copyCutStatus = value;
                NotifyOfPropertyChange(() => CopyCutStatus);
            }
        }
        public MailAttachmentSourceType AttachmentSourceType 
        {
            get { return _attachmentSourceType; } 
            set
            {
                int index = _mailAttachmentSourceList.IndexOf(_attachmentSource);
                if (index == -1)
                {
                    return;
                }
            
                // Takes the prepared model for the new kind, copies name, encoding and content
                // type onto it, and puts it at the same list index, so the list order is kept. The
                // previous model stays in its slot, so switching back restores its content. The
                // listed properties are raised afterwards because all of them depend on the active
                // model.
                var action = new Action<MailAttachmentSourceType>(settingValue =>
                {
                    _attachmentSourceType = settingValue;
                    MailAttachmentSource oldSource = _attachmentSource;
                    MailAttachmentSource newSource = _sourceTypeAssociate[settingValue];
                    
                    // maintain the current setting of the name
                    newSource.Name = oldSource.Name;
                    newSource.ContentEncoding = oldSource.ContentEncoding;
                    newSource.ContentType = oldSource.ContentType;
                    _attachmentSource = newSource;
                    _mailAttachmentSourceList[index] = newSource;

                    // Only reset content value when old one is not valid
                    if (!ValidateContentValue(newSource, _attachmentSourceType))
                    {
                        SetContentValue("", true);
                    }
                    
                    NotifyOfPropertyChange(() => Name);
                    NotifyOfPropertyChange(() => AttachmentSourceType);
                    NotifyOfPropertyChange(() => ContentValue);
                    NotifyOfPropertyChange(() => FileSystem);
                    NotifyOfPropertyChange(() => IsFolderTarget);
                });
                
                if (Committing)
                {
                    action(value);
                    return;
                }

                UndoRedoOperation.SubmitAndExecute(AttachmentSourceType, value, action, true, false);                
            }
        }
        public string ContentValue
        {
            get
            {
                if (_attachmentSource == null)
                {
                    return "";
                }
                
                // Variable content is shown with its delimiters reinstated, even if the stored
                // text lacks them.
                if (AttachmentSourceType == MailAttachmentSourceType.Variable)
                {
                     // if the user has typed the variable in without the delimiters we need to reinstate them (the & and ; characters)
                     return VariableNameHelper.ValidateVariableFormat(GetMailAttachmentContentValue(_attachmentSource));;
                }
                return GetMailAttachmentContentValue(_attachmentSource); 
            }
            set
            {
                if (string.IsNullOrWhiteSpace(value) && (_attachmentSourceType != MailAttachmentSourceType.EmbeddedTemplate))
                {
                    // an empty value is only accepted for embedded templates
                    return;
                }

                // make sure that variable targets have the tags added in and full qualification ends with them
                string contentValue = value;
                if (AttachmentSourceType == MailAttachmentSourceType.Variable)
                {
                    contentValue = VariableNameHelper.ValidateVariableFormat(value);
                }
                
                // Submitted with minor set to false, unlike the reset in the AttachmentSourceType
                // setter.
                SetContentValue(contentValue, false);
            }
        }

        public FileSystem FileSystem
        {
            get
            {
                if (_attachmentSource == null)
                {
                    return null;
                }

                // Only external-file sources backed by a FileDataSystem and folder sources expose
                // a file system. Every other case, a null source included, returns null.
                if (_attachmentSourceType == MailAttachmentSourceType.ExternalFile)
                {
                    var attachmentDataSource = _attachmentSource as MailAttachmentDataTarget;                    
                    if (attachmentDataSource?.Source.DataSystem is FileDataSystem)
                    {
                        var fileDataSystem = attachmentDataSource.Source.DataSystem as FileDataSystem;
                        return fileDataSystem.File.FileSystem;
                    }
                }
                else if (_attachmentSourceType == MailAttachmentSourceType.Folder)
                {
                    var attachmentFolderTarget = _attachmentSource as MailAttachmentFolderTarget;
                    return attachmentFolderTarget.Folder.FileSystem;
                }

                return null;
            }
        }
        public bool IsFolderTarget => _attachmentSourceType == MailAttachmentSourceType.Folder;

        #endregion Public Properties

        #region Private

        /// <summary>
        /// Default content for both the ExternalFile and Folder slots.
        /// </summary>
        private static string _defaultPath = "C:\\";

        /// <summary>
        /// Shared by the ContentValue setter and the kind switch. The undo call receives the
        /// current ContentValue getter result as the old value, so for variables that is the
        /// formatted text.
        /// </summary>
        private void SetContentValue(string value, bool minor)
        {
            int index = _mailAttachmentSourceList.IndexOf(_attachmentSource);
            if (index == -1)
            {
                return;
            }

            if (_attachmentSource == null)
            {
                return;
            }
            
            var action = new Action<string>(settingValue =>
            {
                SetMailAttachmentContentValue(_attachmentSource, settingValue);
                NotifyOfPropertyChange(() => ContentValue);
            });
            
            if (Committing)
            {
                action(value);
                return;
            }

            UndoRedoOperation.SubmitAndExecute(ContentValue, value, action, true, minor);
        }

        /// <summary>
        /// Classifies by shape, in this order: a folder target is Folder. Anything else is cast to
        /// a data target, so it must be one. A FileDataSystem means ExternalFile, a data system
        /// value in variable format means Variable, and all remaining cases are EmbeddedTemplate.
        /// </summary>
        private static MailAttachmentSourceType GetMailAttachmentSourceType(MailAttachmentSource attachmentSource)
        {            
            if (attachmentSource is MailAttachmentFolderTarget)
            {
                return MailAttachmentSourceType.Folder;
            }

            var dataSystem = (attachmentSource as MailAttachmentDataTarget).Source.DataSystem;
            if (dataSystem is FileDataSystem)
            {
                return MailAttachmentSourceType.ExternalFile;
            }

            if (dataSystem != null && VariableNameHelper.IsValidVariableFormat((string)dataSystem.Value))
            {
                return MailAttachmentSourceType.Variable;
            }
            return MailAttachmentSourceType.EmbeddedTemplate;
        }

        /// <summary>
        /// The "IntegrationName" fallback is used only when a caller passes a null provider; the
        /// constructor passes "" instead of calling this.
        /// </summary>
        internal static string GetDefaultContentValue(MailAttachmentSourceType sourceType, VariableListProvider variableListProvider)
        {
            string defaultVariableName = null;
            switch (sourceType)
            {
                case MailAttachmentSourceType.EmbeddedTemplate:
                    return "";
                case MailAttachmentSourceType.Variable:
                    defaultVariableName = variableListProvider != null ? variableListProvider.GetDefaultInputVariableName() : "IntegrationName";
                    return VariableNameHelper.AddTags(defaultVariableName);
                case MailAttachmentSourceType.ExternalFile:
                    return _defaultPath;
                case MailAttachmentSourceType.Folder:
                    return _defaultPath;                
                default:
                    return "";
            }
        }

        /// <summary>
        /// copy carries an existing model's settings into the new one, and for data targets the
        /// bool marks the external-file kind. The content is then written through
        /// SetMailAttachmentContentValue, which classifies the new object by its own shape. Data
        /// targets finally get their content type from GetDefaultMailContentType.
        /// </summary>
        internal static MailAttachmentSource CreateMailAttachmentSource(MailAttachmentSourceType sourceType, string contentValue, MailAttachmentSource copy = null)
        {
            MailAttachmentSource newData = null;

            if (sourceType == MailAttachmentSourceType.Folder)
            {
                if (copy != null)
                {
                    newData = new MailAttachmentFolderTarget(copy);
                }
                else
                {
                    newData = new MailAttachmentFolderTarget() { Folder = new FolderTarget() };
                }
            }
            else
            {
                if (copy != null)
                {
                    newData = new MailAttachmentDataTarget(copy, sourceType == MailAttachmentSourceType.ExternalFile);
                }
                else
                {
                    newData = new MailAttachmentDataTarget(sourceType == MailAttachmentSourceType.ExternalFile);
                }
            }

            SetMailAttachmentContentValue(newData, contentValue);

            if (newData is MailAttachmentDataTarget)
            {
                newData.ContentType = MailAttachmentDataTarget.GetDefaultMailContentType(newData as MailAttachmentDataTarget);
            }

            return newData;
        }

        /// <summary>
        /// Reads by detected shape, not by the stored _attachmentSourceType. Variable and
        /// EmbeddedTemplate share one branch reading Source.Value, so the constructor's
        /// embedded/variable distinction does not change what is read.
        /// </summary>
        internal static string GetMailAttachmentContentValue(MailAttachmentSource attachmentSource)
        {
            switch (GetMailAttachmentSourceType(attachmentSource))
            {
                case MailAttachmentSourceType.ExternalFile:
                    return ((attachmentSource as MailAttachmentDataTarget).Source.DataSystem as FileDataSystem).File.Path;
                case MailAttachmentSourceType.Folder:
                    return (attachmentSource as MailAttachmentFolderTarget).Folder.Path;
                case MailAttachmentSourceType.EmbeddedTemplate:
                case MailAttachmentSourceType.Variable:
                    return (string)(attachmentSource as MailAttachmentDataTarget).Source.Value;
                default:
                    return "";
            }
        }

        /// <summary>
        /// Mirrors the getter: it writes the file path, the folder path or Source.Value, and does
        /// nothing for any other detected kind.
        /// </summary>
        internal static void SetMailAttachmentContentValue(MailAttachmentSource attachmentSource, string settingValue)
        {
            switch (GetMailAttachmentSourceType(attachmentSource))
            {
                case MailAttachmentSourceType.ExternalFile:
                    ((attachmentSource as MailAttachmentDataTarget).Source.DataSystem as FileDataSystem).File.Path = settingValue;
                    break;
                case MailAttachmentSourceType.Folder:
                    (attachmentSource as MailAttachmentFolderTarget).Folder.Path = settingValue;
                    break;
                case MailAttachmentSourceType.EmbeddedTemplate:
                case MailAttachmentSourceType.Variable:
                    (attachmentSource as MailAttachmentDataTarget).Source.Value = (SerializableString)settingValue;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// EmbeddedTemplate accepts any content, and content in variable format is valid for every
        /// kind. ExternalFile and Folder otherwise need a path compatible with the model's file
        /// system. For example, kind Variable with content "C:\\" matches no branch and returns
        /// true.
        /// </summary>
        private static bool ValidateContentValue(MailAttachmentSource attachmentSource, MailAttachmentSourceType mailAttachmentSourceType)
        {
            string contentValue = GetMailAttachmentContentValue(attachmentSource);
            if (mailAttachmentSourceType == MailAttachmentSourceType.EmbeddedTemplate ||
                VariableNameHelper.IsValidVariableFormat(contentValue))
            {
                return true;
            }
           
            if (mailAttachmentSourceType == MailAttachmentSourceType.ExternalFile)
            {
                var fileAttachmentSource = attachmentSource as MailAttachmentDataTarget;
                if (fileAttachmentSource?.Source.DataSystem is FileDataSystem)
                {
                    var fileDataSystem = fileAttachmentSource.Source.DataSystem as FileDataSystem;
                    return fileDataSystem.File.FileSystem.IsCompatiblePath(contentValue);
                }                
            }
            else if (mailAttachmentSourceType == MailAttachmentSourceType.Folder)
            {                
                var folderAttachmentSource = attachmentSource as MailAttachmentFolderTarget;
                if (folderAttachmentSource != null)
                {   
                    return folderAttachmentSource.Folder.FileSystem.IsCompatiblePath(contentValue);
                }
            }
            return true;
        }

        #endregion Private

        #region Variables

        /// <summary>
        /// The active model; it is the same object as this entry in _mailAttachmentSourceList.
        /// </summary>
        private MailAttachmentSource                    _attachmentSource;
        private List<MailAttachmentSource>              _mailAttachmentSourceList;
        private MailAttachmentSourceType                _attachmentSourceType;
        /// <summary>
        /// When null, non-active slots are given no default content.
        /// </summary>
        protected VariableListProvider                   _variableListProvider;
        private CopyCutStatus                           _copyCutStatus;

        /// <summary>
        /// One model per kind, the active one included; switching kinds reuses these objects rather
        /// than creating new ones.
        /// </summary>
        private Dictionary<MailAttachmentSourceType, MailAttachmentSource>  _sourceTypeAssociate 
            = new Dictionary<MailAttachmentSourceType, MailAttachmentSource>();
        #endregion Variables
    }
}
