/*
 * Tracks whether setup or maintenance data has unsaved edits. On SaveData it publishes a save
 * message through the injected Caliburn.Micro event aggregator for each flagged area, so
 * subscribers do the actual saving.
 */
namespace Seagull.Administration.Module.SystemDb.Models {
    using Caliburn.Micro;
    using Seagull.Administration.Module.SystemDb.Messages;

    public class SharedDataModel : PropertyChangedBase {
        readonly IEventAggregator _eventAggregator;

        public SharedDataModel(IEventAggregator eventAggregator) {
            _eventAggregator = eventAggregator;
        }

        public bool SetupDataChanged { get; set; }

        public bool MaintenanceDataChanged { get; set; }

        public bool DataHasChanged {
            get { return SetupDataChanged || MaintenanceDataChanged; }
        }

        /// <summary>
        /// When both flags are set, the setup message is published before the maintenance message.
        /// Neither flag is reset here, so calling this again publishes the messages again.
        /// </summary>
        public void SaveData() {
            if (SetupDataChanged) OnSetupDataChanged();
            if (MaintenanceDataChanged) OnMaintenanceDataChanged();
        }

        void OnSetupDataChanged() {
            _eventAggregator.Publish(new SaveSetupDataMessage());
        }

        void OnMaintenanceDataChanged() {
            _eventAggregator.Publish(new SaveMaintenanceDataMessage());
        }
    }
}
