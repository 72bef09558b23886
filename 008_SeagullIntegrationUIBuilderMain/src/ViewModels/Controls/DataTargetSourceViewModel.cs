/*
 * Lets a view switch a DataTarget between embedded text, a variable, a linked file, an HTTP
 * request variable or the action summary without losing what was entered for the other kinds. The
 * constructor builds one DataSystem per source kind and reuses the target's own for the kind it
 * currently has. The SourceType setter points the target at the stored data system for the chosen
 * kind. Embedded text and the variable name are edited through undoable properties, while child
 * view models built over the stored data systems edit the linked file and the web URL variables.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Controls;
using Caliburn.Micro;
using Seagull.Framework.Undo;
using BarTender.Services.Integrations;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.IntegrationUI.Builder.Main.Utilities;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
    public class DataTargetSourceViewModel : PropertyChangedBase
    {
        private IntegrationFileDialog _fileDialog;
        private DataTarget _dataTarget;
        /// <summary>
        /// Holds one data system per source kind. The entry for the current kind is the same object
        /// as the target's DataSystem, so edits to it reach the target directly, while the other
        /// entries wait until their kind is chosen.
        /// </summary>
        private Dictionary<DataTargetSource, DataSystem> _dataSystems;
        private VariableListProvider _variableListProvider;
        private DataTargetSource _sourceType;
        private bool _showExportButton;

        /// <summary>
        /// dataTarget must not be null, because its DataSystem is read below without a null check.
        /// </summary>
        public DataTargetSourceViewModel(DataTarget dataTarget, VariableListProvider variableListProvider, bool showExportButton = true, bool includeBinaryEncoding = false)
        {
            _dataTarget = dataTarget;
            _variableListProvider = variableListProvider;
            _dataSystems = new Dictionary<DataTargetSource, DataSystem>();
            // A plain DataSystem, not a subclass, that holds this exact marker string is given the
            // default input variable name before the source kind is worked out from it.
            if (_dataTarget != null && _dataTarget.DataSystem != null && _dataTarget.DataSystem.GetType() == typeof(DataSystem) && (string)_dataTarget.DataSystem.Value == "%__internal_RuntimeOnly_UseDefaultInputVariable_{A17CB4B3-E71D-44D4-B1AD-CE1DD0E9CEC1}__%")
            {
                _dataTarget.DataSystem.Value = GetDefaultVariableName();
            }
            _sourceType = GetSourceTypeByDataSystem(_dataTarget.DataSystem);

            // Initialize content of _dataSystems
            _dataSystems[_sourceType] = _dataTarget.DataSystem;
            foreach (DataTargetSource dataSource in Enum.GetValues(typeof(DataTargetSource)))
            {
                if (dataSource == _sourceType)
                {
                    continue;
                }

                // Kinds other than the current one get fresh data systems. Embedded copies the
                // variable reference when the target holds a variable, so switching to embedded
                // shows that reference as text; otherwise Embedded starts with the default
                // variable name, as Variable does.
                switch (dataSource)
                {
                    case DataTargetSource.Embedded:
                        _dataSystems[DataTargetSource.Embedded] = new DataSystem();
                        if (_sourceType == DataTargetSource.Variable)
                        {
                            _dataSystems[DataTargetSource.Embedded].Value = _dataSystems[_sourceType].Value;
                        }
                        else
                        {
                            _dataSystems[DataTargetSource.Embedded].Value = GetDefaultVariableName();
                        }
                        break;
                    case DataTargetSource.Variable:
                        _dataSystems[DataTargetSource.Variable] = new DataSystem();
                        _dataSystems[DataTargetSource.Variable].Value = GetDefaultVariableName();
                        break;
                    case DataTargetSource.LinkedFile:
                        _dataSystems[DataTargetSource.LinkedFile] = new FileDataSystem();
                        break;
                    case DataTargetSource.HTTPRequestVariable:
                        _dataSystems[DataTargetSource.HTTPRequestVariable] = new WebUrlDataSystem();
                        break;
                    case DataTargetSource.ActionSummary:
                        // This marker value is the only thing GetSourceTypeByDataSystem uses to
                        // recognise the action summary kind.
                        _dataSystems[DataTargetSource.ActionSummary] = new DataSystem() {Value = "%__internal_ActionSummaryVariable_{271E0413-7AD2-4B56-BB47-701D8702C5E8}__%"};
                        break;
                }
            }

            // Both lookups succeed for every source kind, because the entries are either created
            // above or are the target's own. GetSourceTypeByDataSystem returns LinkedFile only for
            // a FileDataSystem and HTTPRequestVariable only for a WebUrlDataSystem, so these
            // as-casts do not yield null.
            FileStorageSiteViewModel = new FileStorageSiteSelectionViewModel(_dataSystems[DataTargetSource.LinkedFile] as FileDataSystem, includeBinaryEncoding);
            ShowExportButton = showExportButton;
            WebUrlDataSystem webUrlDataSystem = _dataSystems[DataTargetSource.HTTPRequestVariable] as WebUrlDataSystem;
            WebUrlVariableStringPairViewModel = new StringPairViewModel<ObservableStringPair>(webUrlDataSystem.Variables);
        }

        public PropertyChangedBase WebUrlVariableStringPairViewModel { get; private set; }

        public DataTargetSource SourceType
        {
            get { return _sourceType; }
            set
            {
                // Switching kind only changes which stored data system the target points at. The
                // other entries keep their contents, so switching back restores them.
                UndoRedoOperation.SubmitAndExecute(SourceType, value,
                    (DataTargetSource settingValue) =>
                    {
                        _sourceType = settingValue;
                        _dataTarget.DataSystem = _dataSystems[_sourceType];
                        NotifyOfPropertyChange(() => SourceType);
                    }
                );
            }
        }

        /// <summary>
        /// The dialog is resolved from the container on first use and then reused. The chosen
        /// file's text becomes EmbeddedValue through its undoable setter, whatever the current
        /// source kind. A read error is swallowed and leaves the value unchanged.
        /// </summary>
        public void ImportFromFile()
        {
            if (_fileDialog == null)
            {
                _fileDialog = IoC.Get<IntegrationFileDialog>();
            }
            _fileDialog.Filter = Resources.IntegrationFileDialog_AllFilesDescription;

            _fileDialog.Open((string selectedFileName) =>
            {
                try
                {
                    EmbeddedValue = FileUtility.ReadAllTextFromFile(selectedFileName, Encoding.Default, true);
                }
                catch
                {
                }
            });
        }

        public void ExportToFile()
        {
            if (_fileDialog == null)
            {
                _fileDialog = IoC.Get<IntegrationFileDialog>();
            }
            _fileDialog.Filter = Resources.IntegrationFileDialog_AllFilesDescription;

            // The second callback argument is ignored; only the chosen path and the embedded text
            // are used.
            _fileDialog.Save(string.Empty, (string selectedFileName, bool checkInLibrarinFile) =>
            {
                bool throwIfError = false; // an error is shown, not rethrown
                FileUtility.SaveAllTextToFile(selectedFileName, Encoding.Default, EmbeddedValue, throwIfError);
            });
        }

        public bool ShowExportButton
        {
            get { return _showExportButton; }
            set
            {
                _showExportButton = value;
                NotifyOfPropertyChange(() => ShowExportButton);
            }
        }

        public string EmbeddedValue
        {
            get { return (string)_dataSystems[DataTargetSource.Embedded].Value; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(EmbeddedValue, value,
                    (string settingValue) =>
                    {
                        _dataSystems[DataTargetSource.Embedded].Value = settingValue;
                        NotifyOfPropertyChange(() => EmbeddedValue);
                    }
                );
            }
        }

        public string VariableValue
        {
            get { return (string)_dataSystems[DataTargetSource.Variable].Value; }
            set
            {
                // A blank or whitespace name is replaced with the default input variable name
                // before it is submitted. The variable entry therefore stays non-blank through
                // this setter unless the default itself is empty.
                if (string.IsNullOrWhiteSpace(value))
                {
                    value = GetDefaultVariableName();
                }
                UndoRedoOperation.SubmitAndExecute(VariableValue, value,
                    (string settingValue) =>
                    {
                        _dataSystems[DataTargetSource.Variable].Value = settingValue;
                        NotifyOfPropertyChange(() => VariableValue);
                    }
                );
            }
        }

        public PropertyChangedBase FileStorageSiteViewModel { get; private set; }

        private UndoRedoOperation UndoRedoOperation
        {
            // Resolved from the container on every access rather than stored.
            get { return IoC.Get<UndoRedoOperation>(); }
        }

        /// <summary>
        /// The order of the checks matters. The two subclass checks come first, then the action
        /// summary marker, so that marker maps to ActionSummary whatever the variable-format check
        /// would say of it. A null data system, or any other value, counts as embedded text.
        /// </summary>
        private DataTargetSource GetSourceTypeByDataSystem(DataSystem dataSystem)
        {
            if (dataSystem is FileDataSystem)
            {
                return DataTargetSource.LinkedFile;
            }
            if (dataSystem is WebUrlDataSystem)
            {
                return DataTargetSource.HTTPRequestVariable;
            }
            if (dataSystem != null && (string)dataSystem.Value == "%__internal_ActionSummaryVariable_{271E0413-7AD2-4B56-BB47-701D8702C5E8}__%")
            {
                return DataTargetSource.ActionSummary;
            }
            if (dataSystem != null && VariableNameHelper.IsValidVariableFormat((string)dataSystem.Value))
            {
                return DataTargetSource.Variable;
            }

            return DataTargetSource.Embedded;
        }

        private string GetDefaultVariableName()
        {
            // Without a provider the default is an empty string, which also leaves the
            // constructor's fresh Embedded and Variable entries empty.
            if (_variableListProvider == null)
            {
                return string.Empty;
            }

            bool splitVariableWithTags = false;
            return VariableNames.GetVariableWithTags(_variableListProvider.GetDefaultInputVariableName(), splitVariableWithTags);
        }
    }
}
