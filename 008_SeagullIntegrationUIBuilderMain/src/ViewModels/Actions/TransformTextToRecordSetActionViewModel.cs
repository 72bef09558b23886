/*
 * Edits an action that turns text into a record set. The text input is wrapped in a
 * DataTargetSourceViewModel. The database connection string is picked through the database setup
 * wizard and stored through the undoable ConnectionInfo setter. DbType and DbLocation are derived
 * from that string on every read. The record set variable name is normalised on both read and
 * write.
 */
namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    using Caliburn.Micro;
    using Seagull.BarTender.Print;
    using global::BarTender.Services.Integrations;
    using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
    using Seagull.IntegrationUI.Builder.Main.Utilities;
    using global::BarTender.Services.Integrations.Actions;
    using System.Windows;
    using Seagull.Wpf.Mvvm.Services;
    using Main.Properties;
    using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
    using Seagull.Framework.Serialization;
    using Seagull.Wpf.Mvvm;
    using Seagull.Data.Core;

    public class TransformTextToRecordSetActionViewModel : ActionViewModelBase
    {
        private TransformTextToRecordSetAction   _textToRecordSetAction;

        public TransformTextToRecordSetActionViewModel(TransformTextToRecordSetAction integrationAction, IntegrationViewModelBase integrationViewModel)
            : base(integrationAction, integrationViewModel)
        {            
            _textToRecordSetAction = integrationAction;                        
            TextSourceViewModel = new DataTargetSourceViewModel(_textToRecordSetAction.Text, _variableListProvider);
        }

        public PropertyChangedBase TextSourceViewModel { get; private set; }

        public string ConnectionInfo
        {
            get { return (string)_textToRecordSetAction.ConnectionInfo; }
            set
            {
                // DbType and DbLocation are also notified because both are computed from this
                // string, so bindings to them would otherwise show stale values.
                UndoRedoOperation.SubmitAndExecute(ConnectionInfo, value, settingValue =>
                {                    
                    _textToRecordSetAction.ConnectionInfo = (SerializableString)settingValue;
                    NotifyOfPropertyChange(() => ConnectionInfo);
                    NotifyOfPropertyChange(() => DbType);
                    NotifyOfPropertyChange(() => DbLocation);
                }, true, false);
            }
        }

        /// <summary>
        /// No state is cached: each read parses the current ConnectionInfo again through
        /// DatabaseHelper.
        /// </summary>
        public string DbType { get { return DatabaseHelper.GetDbTypeName(ConnectionInfo); } }
        public string DbLocation { get { return DatabaseHelper.GetDataSourceName(ConnectionInfo); } }
        public void ShowDatabaseSetupWizard()
        {
            string connectionString = ConnectionInfo;

            // The wizard edits a local copy by ref, so a cancelled wizard leaves ConnectionInfo
            // untouched. A confirmed string with multiple record sets is rejected with a
            // notification and is not stored. Any other confirmed string has its text field names
            // corrected and is stored through the undoable setter.
            if (DatabaseHelper.ShowDatabaseSetupWizard(ref connectionString, ConnectionType.Data | ConnectionType.File))
            {
                if (!DatabaseHelper.IsMultipleRecordSets(connectionString))
                {
                    ConnectionInfo = DatabaseHelper.CorrectTextDBFieldNames(connectionString);
                }
                else
                {
                    INotification notification = IoC.Get<INotification>();
                    notification.Notify(Resources.MultipleDatabaseError, Resources.Error, NotificationResultOption.Ok, NotificationImage.Ok);
                }
            }

            // Runs whether the wizard was confirmed or not, so focus always returns to the main
            // window.
            Application.Current.MainWindow.Focus();
        }

        public string RecordSetVariableName
        {
            // The getter reformats the stored name with ValidateVariableFormat, so the displayed
            // value can differ from what the model holds.
            get { return VariableNameHelper.ValidateVariableFormat(_textToRecordSetAction.RecordSetVariableName); }
            set
            {
                UndoRedoOperation.SubmitAndExecute(RecordSetVariableName, value, settingValue =>
                {
                    // Validate variable name and add tags as needed
                    _textToRecordSetAction.RecordSetVariableName = VariableNameHelper.ValidateVariableName(settingValue);
                    NotifyOfPropertyChange(() => RecordSetVariableName);
                }, true, false);
            }
        }

        public override string HelpIndex
        {
            get { return "Action_TransformTextToRecordSet.htm"; }
        }
    }
}
