/*
 * Edits one user-defined variable: its name, data type and value. The variable is either detached,
 * holding its value in a local field, or attached to a host variable dictionary, where the value
 * lives under the variable's name. Name changes pass a chain of checks, each of which can show a
 * notification and abort. Accepted changes to name, type and value go through the undo/redo
 * operation supplied by the IoC container. Attaching adds an entry under the current name,
 * renaming moves that entry to the new key, and detaching copies the value back into the local
 * field. Values can also be loaded from and saved to text files.
 */
using Caliburn.Micro;
using Seagull.Framework.Undo;
using BarTender.Services.Integrations;
using VariableDataType = global::BarTender.Services.Integrations.VariableDataType;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.Wpf.Mvvm.Services;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels
{
    /// <summary>
    /// A custom variable
    /// </summary>
    public class CustomVariableViewModel : PropertyChangedBase
    {
        /// <summary>
        /// Prefixes of reserved names which can not be used as variable names
        /// </summary>
        private List<string> ReservedVariablePrefixList = new List<string>() { "System:", "Global:", "Local:" };

        /// <summary>
        /// Host dictionary while attached, null while detached. Name and Value read and write
        /// through it whenever it is set.
        /// </summary>
        private global::BarTender.Services.Integrations.VariableDictionary _variableDictionary;

        private VariableListProvider _variableListProvider;

        /// <summary>
        /// Current name. While attached it is also the key of this variable's entry in the host
        /// dictionary, so it must change together with that key.
        /// </summary>
        private string _name;
        private VariableDataType _type;
        /// <summary>
        /// Local value used while detached. While attached it can differ from the host entry if
        /// that entry is changed elsewhere, until RemoveFromHostDictionary copies it back.
        /// </summary>
        private object _value;

        /// <summary>
        /// Is the variable in use?
        /// </summary>
        private bool _isInUse;

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomVariableViewModel"/> class.
        /// </summary>
        /// <param name="variableName">The name of the variable</param>
        /// <param name="variableValue">The variable value</param>
        /// <param name="variableListProvider">List of variables.</param>
        /// <exception cref="System.ArgumentNullException">when variable name is null</exception>
        public CustomVariableViewModel(string variableName, object variableValue, VariableListProvider variableListProvider)
        {
            // string.IsNullOrEmpty makes an empty name throw ArgumentNullException too, not only
            // null.
            if (string.IsNullOrEmpty(variableName))
                throw new ArgumentNullException("variableName");

            // Starts detached, as Text and not in use: Value returns the value passed in until
            // AddToHostDictionary is called.
            _variableDictionary = null;

            _name = variableName;
            _type = VariableDataType.Text;

            _value = variableValue;

            _variableListProvider = variableListProvider;
            _isInUse = false;
        }

        /// <summary>
        /// The action to check name collisions among variables.
        /// </summary>
        public System.Action<String> CheckNameCollisionAction { get; set; }

        /// <summary>
        /// Gets or sets the name of the variable.
        /// </summary>
        /// <value>
        /// The name of the variable
        /// </value>
        public string Name
        {
            get { return _name; }
            set
            {
                // Each failed check below shows a message and returns before anything is
                // submitted. The name stays unchanged and no undo entry is created.
                if (string.IsNullOrEmpty(value))
                {
                    IoC.Get<INotification>().Notify(
                        Resources.VariablesOptions_NameValidation_Empty,
                        Resources.ApplicationTitle,
                        NotificationResultOption.Ok,
                        NotificationImage.Exclamation);

                    return;
                }

                // The comparison ignores case, so "system:abc" is rejected just as "System:abc"
                // is.
                if (ReservedVariablePrefixList.FindIndex(
                    prefix => value.StartsWith(prefix, StringComparison.InvariantCultureIgnoreCase)) >= 0)
                {
                    IoC.Get<INotification>().Notify(
                        Resources.VariablesOptions_NameValidation_ReservedPrefix,
                        Resources.ApplicationTitle,
                        NotificationResultOption.Ok,
                        NotificationImage.Exclamation);

                    return;
                }

                // Runtime variable names are refused outright, unlike the built-in names below,
                // which only ask for confirmation.
                if (VariableDictionary.IsRunTimeVariable(value))
                {
                    IoC.Get<INotification>().Notify(
                        String.Format(Resources.VariablesOptions_NameValidation_ModifyRunTimeVariable, value),
                        Resources.ApplicationTitle,
                        NotificationResultOption.Ok,
                        NotificationImage.Exclamation);

                    return;
                }

                // Either provider list may be null and is then skipped. Matching here is exact and
                // case-sensitive, unlike the prefix check. Answering No cancels the rename; Yes
                // continues to the remaining checks.
                List<VariableInfoExt> integrationBuiltInVars = _variableListProvider.IntegrationBuiltInVariableList;
                List<VariableInfoExt> integrationFileBuiltInVars = _variableListProvider.IntegrationFileBuiltInVariableList;
                if (((integrationBuiltInVars != null) &&
                        (integrationBuiltInVars.FindIndex(varInfo => varInfo.VariableName == value) >= 0)) ||
                    (integrationFileBuiltInVars != null) &&
                        (integrationFileBuiltInVars.FindIndex(varInfo => varInfo.VariableName == value) >= 0))
                {
                    if (IoC.Get<INotification>().Notify(
                                String.Format(Resources.VariablesOptions_NameValidation_ResetBuiltInVariableWarning, value),
                                Resources.ApplicationTitle,
                                NotificationResultOption.YesNo,
                                NotificationImage.Question) == NotificationResult.No)
                    {
                        return;
                    }
                }

                // The host-dictionary collision check runs only for a real rename, since setting
                // the same name would otherwise find its own entry. It is skipped while detached.
                if (_name != value)
                {
                    if ((_variableDictionary != null) && _variableDictionary.Contains(value))
                    {
                        IoC.Get<INotification>().Notify(
                            String.Format(Resources.VariablesOptions_NameValidation_CollideWithCustomVariable, value),
                            Resources.ApplicationTitle,
                            NotificationResultOption.Ok,
                            NotificationImage.Exclamation);

                        return;
                    }
                }

                // The callback's result is not consulted, so it can report a collision among other
                // variables but cannot stop the rename.
                if (CheckNameCollisionAction != null)
                {
                    CheckNameCollisionAction(value);
                }

                // Submitted with the current name as the old value. The lambda moves whatever
                // entry sits under the present _name, so it works for any target name it receives.
                UndoRedoOperation.SubmitAndExecute(
                    _name, value,
                    settingValue =>
                    {
                        if (_variableDictionary != null)
                        {
                            // Order matters: the value is read under the old key before removal,
                            // and _name is updated before the add. The entry therefore reappears
                            // under the new key with its value kept.
                            object variableValue = _variableDictionary[_name];
                            _variableDictionary.Remove(_name);

                            _name = settingValue;
                            _variableDictionary.Add(_name, variableValue);
                        }
                        else
                        {
                            _name = settingValue;
                        }

                        NotifyOfPropertyChange(() => Name);
                    },
                    updateCurrentValues: true);
            }
        }

        /// <summary>
        /// Gets or sets the variable data type.
        /// </summary>
        /// <value>
        /// The variable data type
        /// </value>
        public VariableDataType Type
        {
            get { return _type; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(
                    _type, value,
                    settingValue =>
                    {
                        _type = settingValue;
                        NotifyOfPropertyChange(() => Type);
                    },
                    updateCurrentValues: true);
            }
        }

        /// <summary>
        /// Gets or sets the variable value.
        /// </summary>
        public object Value
        {
            get
            {
                // While attached, the host entry is the source, so changes made to the dictionary
                // elsewhere show up here.
                if (_variableDictionary != null)
                    return _variableDictionary[_name];

                return _value;
            }
            set
            {
                // The current value is the undo value. The lambda writes both the host entry and
                // the local field, keeping them equal so a later detach loses nothing.
                UndoRedoOperation.SubmitAndExecute(
                    Value, value,
                    settingValue =>
                    {
                        if (_variableDictionary != null)
                            _variableDictionary[_name] = settingValue;

                        _value = settingValue;
                        NotifyOfPropertyChange(() => Value);
                    }, updateCurrentValues: true);
            }
        }

        /// <summary>
        /// Gets or sets whether is the variable in use.
        /// </summary>
        public bool IsInUse
        {
            get { return _isInUse; }
            set
            {
                // Not routed through undo, and a notification is raised only on an actual change.
                if (_isInUse != value)
                {
                    _isInUse = value;
                    NotifyOfPropertyChange(() => IsInUse);
                }
            }
        }

        #region Default Name Prefix

        /// <summary>
        /// Gets the default name prefix of a new variable.
        /// </summary>
        /// <value>
        /// The default name prefix.
        /// </value>
        public static String NewVariableDefaultNamePrefix
        {
            // A constant; nothing in this class appends a number to it or checks it against
            // existing names.
            get { return "Variable"; }
        }

        #endregion

        /// <summary>
        /// Adds the variable to a host variable dictionary.
        /// </summary>
        /// <param name="variableDictionary">The variable dictionary</param>
        public void AddToHostDictionary(VariableDictionary variableDictionary)
        {
            // Adding to the same dictionary again does nothing. Moving to another dictionary first
            // detaches, which pulls the current value back into _value, so the new host receives
            // the latest value under the current name. Passing null only detaches.
            if (_variableDictionary != variableDictionary)
            {
                RemoveFromHostDictionary();

                _variableDictionary = variableDictionary;

                if (_variableDictionary != null)
                    _variableDictionary.Add(_name, _value);
            }
        }

        /// <summary>
        /// Removes the variable from its host variable dictionary.
        /// </summary>
        public void RemoveFromHostDictionary()
        {
            if (_variableDictionary != null)
            {
                // The value is copied back before the entry is removed; otherwise Value would
                // return the constructor's value after detaching.
                _value = _variableDictionary[_name];
                _variableDictionary.Remove(_name);
                _variableDictionary = null;
            }
        }

        /// <summary>
        /// Imports custom variable value from file.
        /// </summary>
        public void ImportCustomVariableValueFromFile()
        {
            var dialog = IoC.Get<IntegrationFileDialog>();
            dialog.Filter = Resources.IntegrationFileDialog_AllFilesDescription;
            dialog.ShowVault = false;
            dialog.Open(
                selectedFileName =>
                {
                    try
                    {
                        // Assigning through Value makes the import an undoable change and also
                        // updates the host entry. Any read error is caught and shown as a
                        // notification instead of propagating.
                        Value = File.ReadAllText(selectedFileName);
                    }
                    catch (Exception ex)
                    {
                        IoC.Get<INotification>().Notify(
                            ex.Message,
                            Resources.ApplicationTitle,
                            NotificationResultOption.Ok,
                            NotificationImage.Exclamation);
                    }
                });
        }

        /// <summary>
        /// Exports custom variable value to file.
        /// </summary>
        public void ExportCustomVariableValueToFile()
        {
            // The save dialog starts with an empty file name, and the callback's second argument
            // is not used.
            IntegrationFileDialog dialog = IoC.Get<IntegrationFileDialog>();
            dialog.Filter = Resources.IntegrationFileDialog_AllFilesDescription;
            dialog.ShowVault = false;
            dialog.Save(string.Empty, (selectedFileName, checkInLibrarinFile) =>
            {
                bool throwIfError = false;

                // Written as UTF-8 with a byte order mark, which the import reads back. An error
                // is shown, not rethrown (throwIfError is false).
                FileUtility.SaveAllTextToFile(selectedFileName, System.Text.Encoding.UTF8, this.Value.ToString(), throwIfError);
            });
        }

        #region Propeties

        /// <summary>
        /// The undo and redo operation.
        /// </summary>
        private UndoRedoOperation UndoRedoOperation
        {
            // Resolved from the IoC container on each access instead of stored, so every change
            // goes to whatever operation the container supplies at that moment.
            get { return IoC.Get<UndoRedoOperation>(); }
        }

        #endregion
    }
}
