/*
 * Backs the options page for the main integration file: its name and description, plus a nested
 * view model for the file's variable options. It owns its own UndoRedoOperation, exposed through
 * IUndoable, instead of resolving one from IoC. It subscribes to IntegrationFileMessage and
 * refreshes after an open or save while active, and also on each activation. A refresh picks up a
 * new main integration file by rebuilding the nested view model. Otherwise it asks the nested view
 * model to update its in-use information.
 */
using System;
using Caliburn.Micro;
using Seagull.Framework.Undo;
using BarTender.Services.Integrations;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Messages;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels
{
    internal class OptionsViewModel : Screen, IHandle<IntegrationFileMessage>, IUndoable, IHelpIndexProvider
    {
        /// <summary>
        /// Field initializers run before the constructor body, so the nested view model built in
        /// the constructor sees this file.
        /// </summary>
        private IntegrationFile _integrationFile = IoC.Get<DocumentModel>().MainIntegartionFile;
        /// <summary>
        /// Name and description edits on this page are undone through this instance only.
        /// </summary>
        private readonly UndoRedoOperation _undoRedoOperation = new UndoRedoOperation();

        public OptionsViewModel()
        {
            // Subscribing is what routes IntegrationFileMessage to Handle below.
            IoC.Get<IEventAggregator>().Subscribe(this);
            IntegrationFileVariableOptionsViewModel = new IntegrationFileVariableOptionsViewModel(_integrationFile);
        }

        /// <summary>
        /// A refresh on activation catches up on messages skipped while the page was inactive.
        /// </summary>
        protected override void OnActivate()
        {
            base.OnActivate();
            RefreshView();
        }

        public UndoRedoOperation UndoRedoOperation
        {
            get
            {
                return _undoRedoOperation;
            }
        }

        public IntegrationFileVariableOptionsViewModel IntegrationFileVariableOptionsViewModel { get; private set; }

        public string IntegrationFileName
        {
            get
            {
                return _integrationFile.Name;
            }
            set
            {
                _undoRedoOperation.SubmitAndExecute(IntegrationFileName, value, delegate(string settingValue)
                                                                                {
                                                                                    _integrationFile.Name = settingValue;
                                                                                    NotifyOfPropertyChange(() => IntegrationFileName);
                                                                                });
            }
        }

        public string Description
        {
            get
            {
                return _integrationFile.Description;
            }
            set
            {
                _undoRedoOperation.SubmitAndExecute(Description, value, delegate(string settingValue)
                                                               {
                                                                   _integrationFile.Description = settingValue;
                                                                   NotifyOfPropertyChange(() => Description);
                                                               });
            }
        }

        /// <summary>
        /// Null messages and message types other than AfterOpen and AfterSave are ignored. Inactive
        /// pages wait for OnActivate instead.
        /// </summary>
        public void Handle(IntegrationFileMessage message)
        {
            if (message == null)
            {
                return;
            }
            switch (message.MessageType)
            {
                case IntegrationFileMessageType.AfterOpen:
                case IntegrationFileMessageType.AfterSave:
                    if (IsActive)
                    {
                        RefreshView();
                    }
                    break;
            }
        }

        /// <summary>
        /// If the document model now holds a different main file, the nested view model is rebuilt
        /// and announced. Otherwise the existing one only updates its in-use information. Name and
        /// Description are re-announced either way, because the file's values may have changed.
        /// </summary>
        private void RefreshView()
        {
            if (_integrationFile != IoC.Get<DocumentModel>().MainIntegartionFile)
            {
                _integrationFile = IoC.Get<DocumentModel>().MainIntegartionFile;
                IntegrationFileVariableOptionsViewModel = new IntegrationFileVariableOptionsViewModel(_integrationFile);
                NotifyOfPropertyChange(() => IntegrationFileVariableOptionsViewModel);
            }
            else
            {
                IntegrationFileVariableOptionsViewModel.UpdateVariableIsInUseInformation(false);
            }
            NotifyOfPropertyChange(() => IntegrationFileName);
            NotifyOfPropertyChange(() => Description);
        }

	    public virtual string HelpIndex
	    {
	        get { return @"OptionsPage.htm"; }
	    }
	    /// <summary>
	    /// Opens the builder help at this page's HelpIndex, so an override of HelpIndex also
	    /// changes what opens here.
	    /// </summary>
	    public virtual void DoHelp()
	    {
            HelpHelper.ShowBuilderHelp(this.HelpIndex);
	    }

    }
}
