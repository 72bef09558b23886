/*
 * Edits a script action and keeps its model in step with the UI. The constructor wraps the script
 * text in a DataTargetSourceViewModel and ensures both extra-reference and namespace lists exist
 * on the model. The script type changes through the shared undo-redo operation. Assembly
 * references are held twice: the model stores plain paths, and AdditionalReferenceAssemblies keeps
 * matching view items. Adding (through a modal dialog) and deleting update both lists directly,
 * with no undo entry.
 */
namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Caliburn.Micro;
    using global::BarTender.Services.Integrations.Actions;
    using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
    using Seagull.IntegrationUI.Builder.Main.ViewModels.Dialogs.AddAssemblyReferenceDialog;
    using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;

    public class ScriptActionViewModel : ActionViewModelBase
    {
        private ScriptAction _scriptAction;

        public ScriptActionViewModel(ScriptAction integrationAction, IntegrationViewModelBase integrationViewModel)
            : base(integrationAction, integrationViewModel)
        {
            _scriptAction = integrationAction;           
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
            get { return _scriptAction.Type; }
            set
            {
                // Passes the current and new type plus a lambda that writes the model and raises
                // the change, so the edit becomes an undo-redo step.
                UndoRedoOperation.SubmitAndExecute(ScriptType, value, settingValue =>
                {
                    _scriptAction.Type = settingValue;
                    NotifyOfPropertyChange(() => ScriptType);
                }, true, false);
            }
        }

        public PropertyChangedBase DataTargetSourceViewModel { get; private set; }

        private ObservableCollection<ScriptAssemblyReferenceItem> _additionalReferenceAssemblies;
        public ObservableCollection<ScriptAssemblyReferenceItem> AdditionalReferenceAssemblies
        {
            get
            {
                // Built lazily, once, from the model's paths. Paths for which CreateInstance
                // returns null are skipped, so this list can be shorter than the model's list.
                if (_additionalReferenceAssemblies == null)
                {
                    _additionalReferenceAssemblies = new ObservableCollection<ScriptAssemblyReferenceItem>();

                    foreach(var path in  _scriptAction.AdditionalReferenceAssemblies)
                    {
                        var scriptAssemblyReferenceItem = ScriptAssemblyReferenceItem.CreateInstance(path);
                        if (scriptAssemblyReferenceItem != null)
                        {
                            _additionalReferenceAssemblies.Add(scriptAssemblyReferenceItem);
                        }
                    }
                }

                return _additionalReferenceAssemblies;
            }
        }

        /// <summary>
        /// Removes the view item by reference and the model entry by path, which removes the first
        /// matching string.
        /// </summary>
        public void DeleteAssemblyReference(ScriptAssemblyReferenceItem assemblyInfo)
        {
            AdditionalReferenceAssemblies.Remove(assemblyInfo);
            _scriptAction.AdditionalReferenceAssemblies.Remove(assemblyInfo.Path);
        }

        public void AddAssemblyReference()
        {
            var dialogVm = new AddAssemblyReferenceDialogViewModel();
            var result = IoC.Get<IWindowManager>().ShowDialog(dialogVm);
            // ShowDialog returns a nullable bool, so Equals(true) treats both null and false as a
            // cancel.
            if (result.Equals(true))
            {
                var item = dialogVm.SelectedAssembly;
                if (item != null)
                {
                    AdditionalReferenceAssemblies.Add(item);
                    _scriptAction.AdditionalReferenceAssemblies.Add(item.Path);
                }
            }            
        }
    }
}
