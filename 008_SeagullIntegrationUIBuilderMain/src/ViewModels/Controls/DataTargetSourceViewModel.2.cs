/*
 * Edits where an action's data comes from: embedded text, a variable, a linked file, an HTTP
 * request variable or the action summary. It keeps one DataSystem per source in a dictionary,
 * starting with the one already on the DataTarget and creating new ones for the rest. Switching
 * SourceType only swaps which object the DataTarget points at, so each source keeps its own edits.
 * Embedded text can be imported from and exported to files through an IntegrationFileDialog, and
 * value changes go through the undo stack.
 */
using Caliburn.Micro;
using Seagull.Framework.Undo;
using BarTender.Services.Integrations;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using System;
using System.Collections.Generic;
using System.Text;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
    public class DataTargetSourceViewModel : PropertyChangedBase
    {
        private IntegrationFileDialog _fileDialog;
        private DataTarget _dataTarget;
        /// <summary>
        /// Holds an entry for every DataTargetSource value after construction; the entry for the
        /// current source is the DataTarget's own object.
        /// </summary>
        private Dictionary<DataTargetSource, DataSystem> _dataSystems;
        private VariableListProvider _variableListProvider;
        private DataTargetSource _sourceType;
        private bool _showExportButton;

        public DataTargetSourceViewModel(DataTarget dataTarget, VariableListProvider variableListProvider, bool showExportButton = false, bool includeBinaryEncoding = false)
        {
            _dataTarget = dataTarget;
            _variableListProvider = variableListProvider;
            _dataSystems = new Dictionary<DataTargetSource, DataSystem>();

            // The current source is detected from the existing DataSystem before the other entries
            // are filled in.
            _sourceType = GetSourceTypeByDataSystem(_dataTarget.DataSystem);
            _dataSystems[_sourceType] = _dataTarget.DataSystem;

            foreach (DataTargetSource source in Enum.GetValues(typeof(DataTargetSource)))
            {
                if (source != _sourceType)
                {
                    switch (source)
                    {
                        case DataTargetSource.Embedded:
                            _dataSystems[DataTargetSource.Embedded] = new DataSystem();
                            // When the target currently refers to a variable, the embedded text
                            // starts out as that variable reference.
                            if (_sourceType == DataTargetSource.Variable)
                            {
                                _dataSystems[DataTargetSource.Embedded].Value = _dataSystems[_sourceType].Value;
                            }
                            else if (HasEventDataVariable())
                            {
                                // Otherwise, and also for a new Variable entry, the default is the
                                // EventData variable when the provider has one.
                                _dataSystems[DataTargetSource.Embedded].Value = VariableNameHelper.ValidateVariableFormat("EventData");
                            }
                            break;
                        case DataTargetSource.Variable:
                            _dataSystems[DataTargetSource.Variable] = new DataSystem();
                            if (HasEventDataVariable())
                            {
                                _dataSystems[DataTargetSource.Variable].Value = VariableNameHelper.ValidateVariableFormat("EventData");
                            }
                            break;
                        case DataTargetSource.LinkedFile:
                            _dataSystems[DataTargetSource.LinkedFile] = new FileDataSystem();
                            break;

                        case DataTargetSource.HTTPRequestVariable:
                            _dataSystems[DataTargetSource.HTTPRequestVariable] = new WebUrlDataSystem();
                            break;
                        case DataTargetSource.ActionSummary:
                            // The action summary source is a plain DataSystem holding a fixed
                            // marker string, the same one GetSourceTypeByDataSystem looks for.
                            _dataSystems[DataTargetSource.ActionSummary] = new DataSystem()
                            {
                                Value = (Framework.Serialization.SerializableString)"%__internal_ActionSummaryVariable_{271E0413-7AD2-4B56-BB47-701D8702C5E8}__%"
                            };
                            break;
                        default:
                            break;
                    }
                }
            }

            // These casts rely on the LinkedFile entry being a FileDataSystem and the HTTP request
            // entry being a WebUrlDataSystem, which both the detection and the loop ensure.
            FileStorageSiteViewModel = new FileStorageSiteSelectionViewModel(_dataSystems[DataTargetSource.LinkedFile] as FileDataSystem, includeBinaryEncoding);
            ShowExportButton = showExportButton;

            var webUrlDataSystem = _dataSystems[DataTargetSource.HTTPRequestVariable] as WebUrlDataSystem;
            WebUrlVariableStringPairViewModel = new StringPairViewModel<ObservableStringPair>(webUrlDataSystem.Variables);
        }

        public PropertyChangedBase WebUrlVariableStringPairViewModel
        {
            get;
            private set;
        }

        public DataTargetSource SourceType
        {
            get { return _sourceType; }
            set
            {
                UndoRedoOperation.SubmitAndExecute<DataTargetSource>(this.SourceType, value, (DataTargetSource settingValue) =>
                {
                    _sourceType = settingValue;
                    // Assigning the stored object keeps the previous source's data, so it comes
                    // back when the user switches back or undoes the change.
                    _dataTarget.DataSystem = _dataSystems[_sourceType];
                    NotifyOfPropertyChange(() => this.SourceType);
                });
            }
        }

        public void ImportFromFile()
        {
            if (_fileDialog == null)
            {
                // The dialog is resolved from IoC on first use and reused after that.
                _fileDialog = IoC.Get<IntegrationFileDialog>();
            }
            _fileDialog.Filter = Resources.IntegrationFileDialog_AllFilesDescription;

            _fileDialog.Open((selectedFileName) =>
            {
                try
                {
                    // The text goes through the undoable EmbeddedValue setter; any exception from
                    // reading is caught and ignored, which leaves the value unchanged.
                    EmbeddedValue = FileUtility.ReadAllTextFromFile(selectedFileName, Encoding.Default, true);
                }
                catch { }
            });
        }

        public void ExportToFile()
        {
            if (_fileDialog == null)
            {
                _fileDialog = IoC.Get<IntegrationFileDialog>();
            }
            _fileDialog.Filter = Resources.IntegrationFileDialog_AllFilesDescription;

            _fileDialog.Save(string.Empty, (selectedFileName) =>
            {
                bool overwrite = false;
                // The save is called with overwrite set to false.
                FileUtility.SaveAllTextToFile(selectedFileName, Encoding.Default, EmbeddedValue, overwrite);
            });
        }

        /// <summary>
        /// Not undoable; it only changes what the view shows.
        /// </summary>
        public bool ShowExportButton
        {
            get { return _showExportButton; }
            set
            {
                _showExportButton = value;
                NotifyOfPropertyChange(() => this.ShowExportButton);
            }
        }

        public string EmbeddedValue
        {
            // Reads the embedded entry even while another source is active, so the text is kept
            // while hidden.
            get { return (string)_dataSystems[DataTargetSource.Embedded].Value; }
            set
            {
                UndoRedoOperation.SubmitAndExecute<string>(this.EmbeddedValue, value, (string settingValue) =>
                {
                    _dataSystems[DataTargetSource.Embedded].Value = settingValue;
                    NotifyOfPropertyChange(() => this.EmbeddedValue);
                });
            }
        }

        public string VariableValue
        {
            get { return (string)_dataSystems[DataTargetSource.Variable].Value; }
            set
            {
                // A blank or whitespace name becomes the EventData variable when one exists. This
                // happens before the undo step, so the undo records the substituted name.
                if (string.IsNullOrWhiteSpace(value) && HasEventDataVariable())
                {
                    value = VariableNameHelper.ValidateVariableFormat("EventData");
                }
                UndoRedoOperation.SubmitAndExecute<string>(this.VariableValue, value, (string settingValue) =>
                {
                    _dataSystems[DataTargetSource.Variable].Value = settingValue;
                    NotifyOfPropertyChange(() => this.VariableValue);
                });
            }
        }

        public PropertyChangedBase FileStorageSiteViewModel
        {
            get;
            private set;
        }

        /// <summary>
        /// The checks run in order: data system type first, then the marker string, then variable
        /// format; anything else, including null, counts as embedded.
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

        private UndoRedoOperation UndoRedoOperation
        {
            // Resolved from IoC on each access rather than held in a field.
            get { return IoC.Get<UndoRedoOperation>(); }
        }

        private bool HasEventDataVariable()
        {
            // Without a provider there is never an EventData default.
            return _variableListProvider != null && _variableListProvider.HasEventDataVariable();
        }
    }
}
