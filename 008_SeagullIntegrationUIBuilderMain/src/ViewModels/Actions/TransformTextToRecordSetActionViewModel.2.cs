/*
 * Edits an action that turns text into a record set. The text source is wrapped in a
 * DataTargetSourceViewModel. ConnectionInfo is set directly or through a database setup wizard,
 * and a record set variable name is normalized on read and on write. DbType and DbLocation are
 * computed from ConnectionInfo on every read. That is why the ConnectionInfo setter raises change
 * notification for all three. Property edits go through UndoRedoOperation so they can be merged
 * and undone.
 */
using System;
using System.Windows;

using Caliburn.Micro;

using Seagull.Data.Core;
using Seagull.Framework.Serialization;
using BarTender.Services.Integrations.Actions;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using Seagull.IntegrationUI.Builder.Main.ViewModels.VariableBrowser;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.Wpf.Mvvm.Services;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    public class TransformTextToRecordSetActionViewModel : ActionViewModelBase
    {
        #region Constructors

        public TransformTextToRecordSetActionViewModel(
           TransformTextToRecordSetAction integrationAction,
           ActionGroupViewModel parentActionGroupViewModel,
            IntegrationViewModelBase integrationViewModel,
            OptionsPageContainerBase optionsPageContainer)
            : base(integrationAction, parentActionGroupViewModel, integrationViewModel, optionsPageContainer)
        {
            _textToRecordSetAction = integrationAction;
            // _variableListProvider is inherited and is already set by the base constructor.
            TextSourceViewModel = new DataTargetSourceViewModel(_textToRecordSetAction.Text, _variableListProvider);
        }

        #endregion //Constructors

        #region Properties
        
        public PropertyChangedBase TextSourceViewModel { get; private set; }

        public String ConnectionInfo
        {
            get
            {
                return _textToRecordSetAction.ConnectionInfo;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute<string>(
                    this.ConnectionInfo,
                    value,
                    settingValue =>
                    {
                        // DbType and DbLocation store nothing of their own, so notifying them here
                        // is the only way bound views refresh after a connection change.
                        _textToRecordSetAction.ConnectionInfo = settingValue;
                        NotifyOfPropertyChange(() => this.ConnectionInfo);
                        NotifyOfPropertyChange(() => this.DbType);
                        NotifyOfPropertyChange(() => this.DbLocation);
                    },
                    allowMerge: true);
            }
        }

        public string DbType
        {
            get
            {
                // This is recomputed from the stored connection string on each read, so it always
                // matches the current ConnectionInfo.
                return DatabaseHelper.GetDbTypeName(ConnectionInfo);
            }
        }

        public string DbLocation
        {
            get
            {
                return DatabaseHelper.GetDataSourceName(ConnectionInfo);
            }
        }

        public void ShowDatabaseSetupWizard()
        {

            // The wizard edits a local copy, so an abandoned or rejected run leaves ConnectionInfo
            // untouched.
            string localCopyOfConnInfo = ConnectionInfo;
            if (DatabaseHelper.ShowDatabaseSetupWizard(ref localCopyOfConnInfo, ConnectionType.TextFile))
            {
                // A connection that yields more than one record set is refused with an error
                // notification and the old value is kept. Only a single-record-set result is
                // stored.
                if (DatabaseHelper.IsMultipleRecordSets(localCopyOfConnInfo))
                {
                    var notification = IoC.Get<INotification>();
                    notification.Notify(Properties.Resources.MultipleDatabaseError, Properties.Resources.Error, NotificationResultOption.OK, NotificationImage.Error);
                }
                else
                {
                    // This assigns through the property setter, so the change is undoable and
                    // raises all three notifications.
                    ConnectionInfo = localCopyOfConnInfo;
                }
            }
            //fixes "the disappearing wizard" bug
            Application.Current.MainWindow.Focus();
        }

        public string RecordSetVariableName
        {
            get
            {
                // The stored name is passed through ValidateVariableFormat on every read. The
                // setter's old value therefore comes from that formatted read, not the raw field.
                return VariableNameHelper.ValidateVariableFormat(_textToRecordSetAction.RecordSetVariableName);
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute<string>(
                    this.RecordSetVariableName,
                    value,
                    settingValue =>
                    {
                        // The name is normalized by ValidateVariableName before it is stored in
                        // the model.
                        _textToRecordSetAction.RecordSetVariableName = VariableNameHelper.ValidateVariableName(settingValue);
                        NotifyOfPropertyChange(() => this.RecordSetVariableName);
                    },
                    allowMerge: true);
            }
        }

        #endregion Properties

        #region Methods

        #endregion Methods

        #region Documentation
        /// <summary>
        /// This is the help topic file opened for this action.
        /// </summary>
        public override string HelpIndex
        {
            get { return "Action_TransformTextToRecordSet.htm"; }
        }
        #endregion

        private TransformTextToRecordSetAction _textToRecordSetAction;
    }
}
