/*
 * Edits one user-defined variable, with a name, a type and a value, each changed through the undo
 * operation. While the variable is attached to a VariableDictionary, the dictionary entry under
 * the current name holds the value; the private field keeps it only while detached.
 * AddToHostDictionary and RemoveFromHostDictionary move the value between the two. A new name is
 * checked against empty names, reserved prefixes, built-in variables and other entries in the
 * attached dictionary, and a rejected name only shows a warning and leaves the variable unchanged.
 */
namespace Seagull.IntegrationUI.Builder.Main.ViewModels
{
    using System;
    using System.Linq.Expressions;
    using Caliburn.Micro;
    using Seagull.Framework.Undo;
    using global::BarTender.Services.Integrations;
    using Seagull.IntegrationUI.Builder.Main.Models.Core;
    using Seagull.IntegrationUI.Builder.Main.Properties;
    using Seagull.Wpf.Mvvm.Services;
    using System.Collections.Generic;

    public class CustomVariableViewModel : PropertyChangedBase
    {
        #region Fields

        private VariableDictionary _variableDictionary;
        private VariableListProvider _variableListProvider;

        private string _name;
        private VariableDataType _type;
        private object _value;
        private bool _isInUse;
        /// <summary>
        /// Matched case-insensitively at the start of a name, so "global:Count" is rejected just as
        /// "Global:Count" is.
        /// </summary>
        private List<string> ReservedVariablePrefixList = new List<string>() { "System:", "Global:", "Local:" };

        #endregion

        #region Constructor(s)

        /// <summary>
        /// A null or empty name throws. The variable starts as Text, detached from any dictionary
        /// and not in use. The provider must be non-null before Name is set, because the setter
        /// reads its built-in lists without a check.
        /// </summary>
        public CustomVariableViewModel(string variableName, object variableValue,  VariableListProvider variableListProvider)
        {
            if (string.IsNullOrEmpty(variableName))
            {
                throw new ArgumentNullException("variableName");
            }

            _variableDictionary = null;

            _name = variableName;
            _type = VariableDataType.Text;
            _value = variableValue;
            _variableListProvider = variableListProvider;
            _isInUse = false;
        }

        #endregion Constructor(s)

        #region Properties

       /// <summary>
       /// Called with a name that has passed every check, before the rename is submitted, so a
       /// caller can react to the new name. It has no way to cancel the rename.
       /// </summary>
       public Action<string> CheckNameCollisionAction { get; set;}
        
        
        public string Name
        {
            get { return _name; }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    this.NotificationService.Notify(Resources.VariablesOptions_NameValidation_Empty, Resources.ApplicationTitle, NotificationResultOption.Ok, NotificationImage.Warning);
                    return;
                }
                else if (ReservedVariablePrefixList.FindIndex(prefix => value.StartsWith(prefix, StringComparison.InvariantCultureIgnoreCase)) >= 0)
                {
                    this.NotificationService.Notify(Resources.VariablesOptions_NameValidation_ReservedPrefix, Resources.ApplicationTitle, NotificationResultOption.Ok, NotificationImage.Warning);
                    return;
                }
                else if ( null != _variableListProvider.IntegrationBuiltInVariableList && _variableListProvider.IntegrationBuiltInVariableList.FindIndex(varInfo => varInfo.VariableName == value) >= 0)
                {
                    this.NotificationService.Notify(Resources.VariablesOptions_NameValidation_CollideWithBuiltInVariable, Resources.ApplicationTitle, NotificationResultOption.Ok, NotificationImage.Warning);
                    return;
                }
                else if (null != _variableListProvider.IntegrationFileBuiltInVariableList && _variableListProvider.IntegrationFileBuiltInVariableList.FindIndex(varInfo => varInfo.VariableName == value) >= 0)
                {
                    this.NotificationService.Notify(Resources.VariablesOptions_NameValidation_CollideWithBuiltInVariable, Resources.ApplicationTitle, NotificationResultOption.Ok, NotificationImage.Warning);
                    return;
                }
                else if (_name != value && _variableDictionary != null && _variableDictionary.Contains(value))
                {
                    this.NotificationService.Notify(Resources.VariablesOptions_NameValidation_CollideWithCustomVariable, Resources.ApplicationTitle, NotificationResultOption.Ok, NotificationImage.Warning);
                    return;
                }
                // check whether the new name is used in the Integration events again
                if(null != CheckNameCollisionAction)
                {
                    CheckNameCollisionAction(value);
                }

                UndoRedoOperation.SubmitAndExecute(
                    _name, value,
                    settingValue =>
                    {
                        // The dictionary is keyed by name, so a rename moves the stored value from
                        // the old key to the new one.
                        if (_variableDictionary != null)
                        {
                            object variableValue = _variableDictionary[_name];
                            _variableDictionary.Remove(_name);
                            _name = settingValue;
                            _variableDictionary.Add(_name, variableValue);
                        }
                        else
                        {
                            _name = settingValue;
                        }

                        this.NotifyOfPropertyChange(() => this.Name);
                    }, true, false);
            }
        }

        /// <summary>
        /// Gets or sets the type of the variable.
        /// </summary>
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
                        this.NotifyOfPropertyChange(() => this.Type);
                    }, true, false);
            }
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public object Value
        {
            get
            {
                if (_variableDictionary != null)
                {
                    // While attached, the dictionary entry is the source, so changes made directly
                    // in the dictionary show up here.
                    return _variableDictionary[_name];
                }

                return _value;
            }

            set
            {
                // Writes both the dictionary and the field, so the value is still current after
                // the variable is detached.
                UndoRedoOperation.SubmitAndExecute(
                    this.Value, value,
                    settingValue =>
                    {
                        if (_variableDictionary != null)
                        {
                            _variableDictionary[_name] = settingValue;
                        }

                        _value = settingValue;
                        this.NotifyOfPropertyChange(() => this.Value);
                    }, true, false);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is in use.
        /// </summary>
        public bool IsInUse
        {
            get
            {
                return _isInUse;
            }
            set
            {
                // Not routed through undo. A notification is raised only when the value actually
                // changes.
                if (_isInUse != value)
                {
                    _isInUse = value;
                    this.NotifyOfPropertyChange(() => this.IsInUse);
                }
            }
        }

        /// <summary>
        /// Resolved from the container on each access, so whatever operation the container returns
        /// at that moment is used rather than one stored per instance.
        /// </summary>
        private UndoRedoOperation UndoRedoOperation { get { return IoC.Get<UndoRedoOperation>(); } }

        private INotification NotificationService { get { return IoC.Get<INotification>(); } }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Adds to host dictionary.
        /// </summary>
        /// <param name="variableDictionary">The variable dictionary.</param>
        public void AddToHostDictionary(VariableDictionary variableDictionary)
        {
            // Attaching to the same dictionary again does nothing, which avoids adding the name
            // twice. Passing null only detaches.
            if (_variableDictionary != variableDictionary)
            {
                // Detaching first copies the current value back into _value, so that value carries
                // over into the new dictionary.
                this.RemoveFromHostDictionary();
                _variableDictionary = variableDictionary;

                if (_variableDictionary != null)
                {
                    _variableDictionary.Add(_name, _value);
                }
            }
        }

        /// <summary>
        /// Removes from host dictionary.
        /// </summary>
        public void RemoveFromHostDictionary()
        {
            if (_variableDictionary != null)
            {
                // Keeps the latest value in the field, so Value still returns it after detaching
                // and a later attach adds it back.
                _value = _variableDictionary[_name];
                _variableDictionary.Remove(_name);
                _variableDictionary = null;
            }
        }

        #endregion Methods
    }
}
