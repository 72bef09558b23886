/*
 * Backs the integration-file options page: it edits the main integration file's name and
 * description and hosts a variable-options view model for that file. It keeps its own
 * UndoRedoOperation rather than one from IoC and subscribes to the event aggregator in its
 * constructor. It refreshes when activated, and also after a file is opened or saved while it is
 * active. RefreshView detects when the document model's main file has been replaced and rebuilds
 * the variable options for the new one.
 */
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.Remoting.Messaging;
using Caliburn.Micro;
using DevExpress.XtraEditors.DXErrorProvider;
using Seagull.Framework;
using Seagull.Framework.Undo;
using BarTender.Services.Integrations;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Messages;
using Seagull.IntegrationUI.Builder.Main.Views;
using PropertyChangedBase = Caliburn.Micro.PropertyChangedBase;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels
{
    /// <summary>
    /// The view model class for the integration file options page
    /// </summary>
    internal class OptionsViewModel:Screen, IHandle<IntegrationFileMessage>, IUndoable, IHelpIndexProvider
    {
        #region Private Fields
        /// <summary>
        /// Read once when the instance is constructed; RefreshView replaces it when the document
        /// model's main file changes.
        /// </summary>
        private IntegrationFile _integrationFile = IoC.Get<DocumentModel>().MainIntegartionFile;
        private UndoRedoOperation _undoRedoOperation = new UndoRedoOperation(); 
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="OptionsViewModel"/> class.
        /// </summary>
        public OptionsViewModel()
        {
            // The subscription is what lets Handle receive IntegrationFileMessage events.
            IoC.Get<IEventAggregator>().Subscribe(this);
            IntegrationFileVariableOptionsViewModel = new IntegrationFileVariableOptionsViewModel(_integrationFile);
        } 
        #endregion

        protected override void OnActivate()
        {
	        base.OnActivate();
            // Refreshing on every activation catches up on opens and saves that Handle skipped
            // while the page was inactive.
            RefreshView();
        }

        public UndoRedoOperation UndoRedoOperation
        {
            get { return _undoRedoOperation; }
        }

        /// <summary>
        /// Gets the integration file variable option view model.
        /// </summary>
        /// <value>The integration file variable options view model.</value>
        public IntegrationFileVariableOptionsViewModel IntegrationFileVariableOptionsViewModel { get; private set; }
        public string IntegrationFileName
        {
            get { return _integrationFile.Name; }
            set
            {
                // The delegate captures the file in a local, so it writes to the file that was
                // current at the time of the edit even if _integrationFile is later replaced.
                var file = _integrationFile;
                UndoRedoOperation.SubmitAndExecute(IntegrationFileName, value, settingValue =>
                {
                    file.Name = settingValue;
                    NotifyOfPropertyChange(() => IntegrationFileName);
                });
            }
        }

        public string Description
        {
            get { return _integrationFile.Description; }
            set
            {
                var file = _integrationFile;
                UndoRedoOperation.SubmitAndExecute(Description, value, settingValue =>
                {
                    file.Description = settingValue;
                    NotifyOfPropertyChange(() => Description);
                });
            }
        }

        #region Implementation of IHandle<in IntegrationFileMessage>

        public void Handle(IntegrationFileMessage message)
        {
	        // Null messages, and message types other than AfterOpen and AfterSave, are ignored.
	        if (message == null)
		        return;

            switch(message.MessageType)
            {
                case IntegrationFileMessageType.AfterOpen:
                case IntegrationFileMessageType.AfterSave:
                    if(IsActive)
                        RefreshView();
                    break;
            }
        }

        private  void RefreshView()
        {
            // A new file object gets a new variable-options view model and a change notice for it;
            // for the same file only the in-use information is recomputed.
            if (!ReferenceEquals(_integrationFile,
                IoC.Get<DocumentModel>().MainIntegartionFile))
            {
                _integrationFile = IoC.Get<DocumentModel>().MainIntegartionFile;
                IntegrationFileVariableOptionsViewModel = new IntegrationFileVariableOptionsViewModel(_integrationFile);
                NotifyOfPropertyChange(() => IntegrationFileVariableOptionsViewModel);
            }
            else
                IntegrationFileVariableOptionsViewModel.UpdateVariableIsInUseInformation(false);

            // Name and description are re-announced on every refresh so bindings reread them from
            // whichever file is now current.
            NotifyOfPropertyChange(() => IntegrationFileName);
            NotifyOfPropertyChange(() => Description);
        }

        #endregion

        #region Help Related
        public virtual string HelpIndex
        {
            get { return "OptionsPage.htm"; }
        }
        public virtual void DoHelp()
        {
            HelpHelper.ShowBuilderHelp(HelpIndex);
        }
        #endregion
    }
}
