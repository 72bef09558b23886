/*
 * Edits a ScriptAction. The script type goes through the undo/redo operation, and the script body
 * is wrapped in a DataTargetSourceViewModel. Assembly references live in two parallel lists: the
 * model's path strings, and an observable collection of reference items built from those paths on
 * first access. Adding and deleting update both lists directly, outside undo/redo. The constructor
 * replaces null reference and namespace lists with empty ones, so later reads and edits of them
 * never see null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Caliburn.Micro;
using Seagull.Framework.Serialization;
using BarTender.Services.Integrations.Actions;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Dialogs;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Dialogs.AddAssemblyReferenceDialog;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    public class ScriptActionViewModel : ActionViewModelBase
    {
        #region Constructors

        public ScriptActionViewModel(
            ScriptAction integrationAction,
            ActionGroupViewModel parentActionGroupViewModel,
            IntegrationViewModelBase integrationViewModel,
            OptionsPageContainerBase optionsPageContainer)
            : base(integrationAction, parentActionGroupViewModel, integrationViewModel, optionsPageContainer)
        {
            //validate model params
            _scriptAction = integrationAction;
            // _variableListProvider comes from the base class, which the base constructor has
            // already set up by this point.
            DataTargetSourceViewModel = new DataTargetSourceViewModel(_scriptAction.Script, _variableListProvider);
            if (_scriptAction.AdditionalReferenceAssemblies == null)
            {
                _scriptAction.AdditionalReferenceAssemblies = new List<string>();
            }

            if (_scriptAction.AdditionalNamespaces == null)
            {
                _scriptAction.AdditionalNamespaces = new List<string>();
            }
        }

        public DotNetScriptType ScriptType
        {
            get
            {
                return _scriptAction.Type;
            }
            set
            {
                // The current and new values are submitted together with a lambda that writes the
                // model and raises the change notification. Whatever runs that lambda keeps the
                // view in step with the model.
                UndoRedoOperation.SubmitAndExecute<DotNetScriptType>(
                    this.ScriptType,
                    value,
                    settingValue =>
                    {
                        _scriptAction.Type = settingValue;
                        NotifyOfPropertyChange(() => this.ScriptType);
                    },
                    allowMerge: true);
            }
        }

        public PropertyChangedBase DataTargetSourceViewModel { get; private set; }

        private ObservableCollection<ScriptAssemblyReferenceItem> _additionalReferenceAssemblies;
        /// <summary>
        /// The collection is built once, on first read, from the model's paths. Paths for which
        /// CreateInstance returns null are skipped, so it can hold fewer items than the model list.
        /// </summary>
        public ObservableCollection<ScriptAssemblyReferenceItem> AdditionalReferenceAssemblies
        {
            get
            {
                if (_additionalReferenceAssemblies == null)
                {
                    _additionalReferenceAssemblies = new ObservableCollection<ScriptAssemblyReferenceItem>();
                    foreach (var assemblyRef in _scriptAction.AdditionalReferenceAssemblies)
                    {
                        var newContent = ScriptAssemblyReferenceItem.CreateInstance(assemblyRef);
                        if (newContent != null)
                        {
                            _additionalReferenceAssemblies.Add(newContent);
                        }
                    }

                }

                return _additionalReferenceAssemblies;
            }
        }

        /// <summary>
        /// Both lists must be updated together. The model list removes only the first string equal
        /// to the item's Path, so with duplicate paths one copy remains.
        /// </summary>
        public void DeleteAssemblyReference(ScriptAssemblyReferenceItem assemblyInfo)
        {
            AdditionalReferenceAssemblies.Remove(assemblyInfo);
            _scriptAction.AdditionalReferenceAssemblies.Remove(assemblyInfo.Path);
        }

        public void AddAssemblyReference()
        {
            AddAssemblyReferenceDialogViewModel model = new AddAssemblyReferenceDialogViewModel();
            // ShowDialog returns a nullable bool, and Equals(true) treats both false and null as a
            // cancel.
            if (IoC.Get<IWindowManager>().ShowDialog(model).Equals(true))
            {
                var item = model.SelectedAssembly;
                // A confirmed dialog with no selected assembly adds nothing.
                if (item != null)
                {
                    AdditionalReferenceAssemblies.Add(item);
                    _scriptAction.AdditionalReferenceAssemblies.Add(item.Path);
                }
            }
        }
        #endregion //Constructors

        #region Variable and Properties Methods
        #endregion Variable and Properties Methods

        #region VariableList Methods

        #endregion VariableList Methods

        #region Private Variables

        private ScriptAction _scriptAction;

        #endregion
    }
}
