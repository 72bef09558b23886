namespace Seagull.BtSystem.BtStringResources {
    using System;


    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class BtStrings {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal BtStrings() {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Seagull.BtSystem.BtStringResources.BtStrings", typeof(BtStrings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to An error occurred while changing the server configuration.
        /// </summary>
        public static string IDS_AN_ERROR_OCCURRED_WHILE_CHANGING_SERVER_CONFIGURATION {
            get {
                return ResourceManager.GetString("IDS_AN_ERROR_OCCURRED_WHILE_CHANGING_SERVER_CONFIGURATION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to bak.
        /// </summary>
        public static string IDS_BACKUP_FILE_EXTENSION {
            get {
                return ResourceManager.GetString("IDS_BACKUP_FILE_EXTENSION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Backup Files (*.bak)|*.bak|All Files (*.*)|*.*.
        /// </summary>
        public static string IDS_BACKUP_FILE_MASK {
            get {
                return ResourceManager.GetString("IDS_BACKUP_FILE_MASK", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to BarTender.
        /// </summary>
        public static string IDS_BARTENDER {
            get {
                return ResourceManager.GetString("IDS_BARTENDER", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to BarTender History Explorer.
        /// </summary>
        public static string IDS_BARTENDER_HISTORY_EXPLORER_NAME {
            get {
                return ResourceManager.GetString("IDS_BARTENDER_HISTORY_EXPLORER_NAME", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to History Explorer.
        /// </summary>
        public static string IDS_BARTENDER_HISTORY_EXPLORER_SHORTNAME {
            get {
                return ResourceManager.GetString("IDS_BARTENDER_HISTORY_EXPLORER_SHORTNAME", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Print job '{0}' (spooler ID {1}) was cancelled..
        /// </summary>
        public static string IDS_CANCELLED_PRINT_JOB {
            get {
                return ResourceManager.GetString("IDS_CANCELLED_PRINT_JOB", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cannot add the new print job.
        /// </summary>
        public static string IDS_CANNOT_ADD_NEW_PRINT_JOB {
            get {
                return ResourceManager.GetString("IDS_CANNOT_ADD_NEW_PRINT_JOB", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cannot create the IPC channel.
        /// </summary>
        public static string IDS_CANNOT_CREATE_IPC_CHANNEL {
            get {
                return ResourceManager.GetString("IDS_CANNOT_CREATE_IPC_CHANNEL", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cannot create the TCP/IP channel.
        /// </summary>
        public static string IDS_CANNOT_CREATE_TCPIP_CHANNEL {
            get {
                return ResourceManager.GetString("IDS_CANNOT_CREATE_TCPIP_CHANNEL", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cannot load the service options from file.
        /// </summary>
        public static string IDS_CANNOT_LOAD_SERVICE_OPTIONS_FROM_FILE {
            get {
                return ResourceManager.GetString("IDS_CANNOT_LOAD_SERVICE_OPTIONS_FROM_FILE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cannot log the job event.
        /// </summary>
        public static string IDS_CANNOT_LOG_JOB_EVENT {
            get {
                return ResourceManager.GetString("IDS_CANNOT_LOG_JOB_EVENT", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cannot register the remote service types.
        /// </summary>
        public static string IDS_CANNOT_REGISTER_REMOTE_SERVICE_TYPES {
            get {
                return ResourceManager.GetString("IDS_CANNOT_REGISTER_REMOTE_SERVICE_TYPES", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cannot remove the print job.
        /// </summary>
        public static string IDS_CANNOT_REMOVE_PRINT_JOB {
            get {
                return ResourceManager.GetString("IDS_CANNOT_REMOVE_PRINT_JOB", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cannot remove the print job event handlers.
        /// </summary>
        public static string IDS_CANNOT_REMOVE_PRINT_JOB_EVENT_HANDLERS {
            get {
                return ResourceManager.GetString("IDS_CANNOT_REMOVE_PRINT_JOB_EVENT_HANDLERS", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cannot submit the print job status event.
        /// </summary>
        public static string IDS_CANNOT_SUBMIT_PRINT_JOB_STATUS_EVENT {
            get {
                return ResourceManager.GetString("IDS_CANNOT_SUBMIT_PRINT_JOB_STATUS_EVENT", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error while closing the print job monitor.
        /// </summary>
        public static string IDS_CLOSING_DAL {
            get {
                return ResourceManager.GetString("IDS_CLOSING_DAL", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Command.
        /// </summary>
        public static string IDS_COMMAND {
            get {
                return ResourceManager.GetString("IDS_COMMAND", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Print job '{0}' (spooler ID {1}) completed..
        /// </summary>
        public static string IDS_COMPLETED_PRINT_JOB {
            get {
                return ResourceManager.GetString("IDS_COMPLETED_PRINT_JOB", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Connected.
        /// </summary>
        public static string IDS_CONNECTED {
            get {
                return ResourceManager.GetString("IDS_CONNECTED", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error while cleaning up finished print jobs.
        /// </summary>
        public static string IDS_DAL_GC_ERROR {
            get {
                return ResourceManager.GetString("IDS_DAL_GC_ERROR", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Stores and provides the system data of the BarTender suite..
        /// </summary>
        public static string IDS_DATASERVICE_DESCRIPTION {
            get {
                return ResourceManager.GetString("IDS_DATASERVICE_DESCRIPTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to System Data Service.
        /// </summary>
        public static string IDS_DATASERVICE_NAME {
            get {
                return ResourceManager.GetString("IDS_DATASERVICE_NAME", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error executing the database command..
        /// </summary>
        public static string IDS_DBCMDERR {
            get {
                return ResourceManager.GetString("IDS_DBCMDERR", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cannot connect to the database..
        /// </summary>
        public static string IDS_DB_CONNECTION_ERROR {
            get {
                return ResourceManager.GetString("IDS_DB_CONNECTION_ERROR", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cannot copy the database record..
        /// </summary>
        public static string IDS_DB_COPY_FAIL {
            get {
                return ResourceManager.GetString("IDS_DB_COPY_FAIL", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to delete.
        /// </summary>
        public static string IDS_DB_DELETE {
            get {
                return ResourceManager.GetString("IDS_DB_DELETE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0}: {1}.
        /// </summary>
        public static string IDS_DB_FAIL_FORMAT {
            get {
                return ResourceManager.GetString("IDS_DB_FAIL_FORMAT", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to find.
        /// </summary>
        public static string IDS_DB_FIND {
            get {
                return ResourceManager.GetString("IDS_DB_FIND", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to insert.
        /// </summary>
        public static string IDS_DB_INSERT {
            get {
                return ResourceManager.GetString("IDS_DB_INSERT", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cannot insert the record because a record with the same key already exists..
        /// </summary>
        public static string IDS_DB_INSERT_UNIQUE_FAIL {
            get {
                return ResourceManager.GetString("IDS_DB_INSERT_UNIQUE_FAIL", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid database name.
        /// </summary>
        public static string IDS_DB_INVALIDNAME {
            get {
                return ResourceManager.GetString("IDS_DB_INVALIDNAME", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cannot load the database record..
        /// </summary>
        public static string IDS_DB_LOAD_FAIL {
            get {
                return ResourceManager.GetString("IDS_DB_LOAD_FAIL", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Database maintenance is currently underway..
        /// </summary>
        public static string IDS_DB_MAINTENANCE_RUNNING {
            get {
                return ResourceManager.GetString("IDS_DB_MAINTENANCE_RUNNING", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The database operation '{0}' failed: no SQL command was built..
        /// </summary>
        public static string IDS_DB_OP_FAIL_NO_SQL {
            get {
                return ResourceManager.GetString("IDS_DB_OP_FAIL_NO_SQL", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The system database schema version {0} does not match the version this program works with ({1})..
        /// </summary>
        public static string IDS_DB_SCHEMA_VERSION_MISMATCH {
            get {
                return ResourceManager.GetString("IDS_DB_SCHEMA_VERSION_MISMATCH", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to update.
        /// </summary>
        public static string IDS_DB_UPDATE {
            get {
                return ResourceManager.GetString("IDS_DB_UPDATE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error.
        /// </summary>
        public static string IDS_ERROR {
            get {
                return ResourceManager.GetString("IDS_ERROR", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: {0}.
        /// </summary>
        public static string IDS_ERROR_MESSAGE {
            get {
                return ResourceManager.GetString("IDS_ERROR_MESSAGE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Print job monitor error on computer '{0}' ({1}): {2}.
        /// </summary>
        public static string IDS_EVENT_MONITOR_ERROR {
            get {
                return ResourceManager.GetString("IDS_EVENT_MONITOR_ERROR", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Executing SQL script.
        /// </summary>
        public static string IDS_EXECUTESQLSCRIPT {
            get {
                return ResourceManager.GetString("IDS_EXECUTESQLSCRIPT", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Exit.
        /// </summary>
        public static string IDS_EXIT {
            get {
                return ResourceManager.GetString("IDS_EXIT", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Initializing network....
        /// </summary>
        public static string IDS_INITIALIZING_NETWORK {
            get {
                return ResourceManager.GetString("IDS_INITIALIZING_NETWORK", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Inner message.
        /// </summary>
        public static string IDS_INNER_MESSAGE {
            get {
                return ResourceManager.GetString("IDS_INNER_MESSAGE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The path or file name is not valid..
        /// </summary>
        public static string IDS_INVALID_PATH_OR_FILENAME {
            get {
                return ResourceManager.GetString("IDS_INVALID_PATH_OR_FILENAME", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Print job on printer '{0}' (spooler ID {1}) was finalized..
        /// </summary>
        public static string IDS_JOB_FINALIZED {
            get {
                return ResourceManager.GetString("IDS_JOB_FINALIZED", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Job ID.
        /// </summary>
        public static string IDS_JOB_ID {
            get {
                return ResourceManager.GetString("IDS_JOB_ID", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Print job '{0}' (spooler ID {1}) was paused..
        /// </summary>
        public static string IDS_JOB_PAUSED {
            get {
                return ResourceManager.GetString("IDS_JOB_PAUSED", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Print job '{0}' (spooler ID {1}) was printed..
        /// </summary>
        public static string IDS_JOB_PRINTED {
            get {
                return ResourceManager.GetString("IDS_JOB_PRINTED", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Print job '{0}' (spooler ID {1}) was resumed..
        /// </summary>
        public static string IDS_JOB_RESUMED {
            get {
                return ResourceManager.GetString("IDS_JOB_RESUMED", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Print job '{0}' (spooler ID {1}) was sent to the printer..
        /// </summary>
        public static string IDS_JOB_SENT {
            get {
                return ResourceManager.GetString("IDS_JOB_SENT", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Print job '{0}' (spooler ID {1}) was spooled..
        /// </summary>
        public static string IDS_JOB_SPOOLED {
            get {
                return ResourceManager.GetString("IDS_JOB_SPOOLED", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Print job '{0}' (spooler ID {1}) started..
        /// </summary>
        public static string IDS_JOB_STARTED {
            get {
                return ResourceManager.GetString("IDS_JOB_STARTED", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The status of print job '{0}' (spooler ID {1}) changed..
        /// </summary>
        public static string IDS_JOB_STATUS_CHANGED {
            get {
                return ResourceManager.GetString("IDS_JOB_STATUS_CHANGED", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to  (lines {0} to {1}).
        /// </summary>
        public static string IDS_LINEBLOCK {
            get {
                return ResourceManager.GetString("IDS_LINEBLOCK", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Message.
        /// </summary>
        public static string IDS_MESSAGE {
            get {
                return ResourceManager.GetString("IDS_MESSAGE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The message is too long to be logged: {0}.
        /// </summary>
        public static string IDS_MESSAGETOOLONG {
            get {
                return ResourceManager.GetString("IDS_MESSAGETOOLONG", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string IDS_NONE {
            get {
                return ResourceManager.GetString("IDS_NONE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No SQL Server information was found in the registry..
        /// </summary>
        public static string IDS_NOSQLSERVERREGISTRY {
            get {
                return ResourceManager.GetString("IDS_NOSQLSERVERREGISTRY", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Not connected.
        /// </summary>
        public static string IDS_NOTCONNECTED {
            get {
                return ResourceManager.GetString("IDS_NOTCONNECTED", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to User '{0}' does not have the permission '{1}' of '{2}'. Ask your security administrator for access..
        /// </summary>
        public static string IDS_PERMISSION_DENIED_FROM_SECURITY_CENTER {
            get {
                return ResourceManager.GetString("IDS_PERMISSION_DENIED_FROM_SECURITY_CENTER", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Printer name.
        /// </summary>
        public static string IDS_PRINTER_NAME {
            get {
                return ResourceManager.GetString("IDS_PRINTER_NAME", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Printer status.
        /// </summary>
        public static string IDS_PRINTER_STATUS {
            get {
                return ResourceManager.GetString("IDS_PRINTER_STATUS", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to BarTender_System.
        /// </summary>
        public static string IDS_SYSTEM_DATABASE_DB_NAME {
            get {
                return ResourceManager.GetString("IDS_SYSTEM_DATABASE_DB_NAME", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to System Database Setup Wizard.
        /// </summary>
        public static string IDS_SYSTEM_DATABASE_WIZARD_FULLNAME {
            get {
                return ResourceManager.GetString("IDS_SYSTEM_DATABASE_WIZARD_FULLNAME", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to System Database Setup Wizard - {0}.
        /// </summary>
        public static string IDS_SYSTEM_DATABASE_WIZARD_TITLE {
            get {
                return ResourceManager.GetString("IDS_SYSTEM_DATABASE_WIZARD_TITLE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Table.
        /// </summary>
        public static string IDS_TABLE {
            get {
                return ResourceManager.GetString("IDS_TABLE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unknown.
        /// </summary>
        public static string IDS_UNKNOWN {
            get {
                return ResourceManager.GetString("IDS_UNKNOWN", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unknown (invalid job).
        /// </summary>
        public static string IDS_UNKNOWN_INVALID_JOB {
            get {
                return ResourceManager.GetString("IDS_UNKNOWN_INVALID_JOB", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unknown (printer monitoring is not installed).
        /// </summary>
        public static string IDS_UNKNOWN_MAESTRO_NOT_INSTALLED {
            get {
                return ResourceManager.GetString("IDS_UNKNOWN_MAESTRO_NOT_INSTALLED", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unknown (the printer computer is not responding).
        /// </summary>
        public static string IDS_UNKNOWN_MAESTRO_NOT_RESPONDING {
            get {
                return ResourceManager.GetString("IDS_UNKNOWN_MAESTRO_NOT_RESPONDING", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unknown (printer monitoring is not running).
        /// </summary>
        public static string IDS_UNKNOWN_MAESTRO_NOT_RUNNING {
            get {
                return ResourceManager.GetString("IDS_UNKNOWN_MAESTRO_NOT_RUNNING", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unknown (no computer).
        /// </summary>
        public static string IDS_UNKNOWN_NO_COMPUTER {
            get {
                return ResourceManager.GetString("IDS_UNKNOWN_NO_COMPUTER", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unknown status.
        /// </summary>
        public static string IDS_UNKNOWN_STATUS {
            get {
                return ResourceManager.GetString("IDS_UNKNOWN_STATUS", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unknown (no status was ever received).
        /// </summary>
        public static string IDS_UNKNOWN_STATUS_NEVER_RECEIVED {
            get {
                return ResourceManager.GetString("IDS_UNKNOWN_STATUS_NEVER_RECEIVED", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Windows Vista.
        /// </summary>
        public static string IDS_WINVISTA {
            get {
                return ResourceManager.GetString("IDS_WINVISTA", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Connection Type.
        /// </summary>
        public static string IDS_WIZARD_CONNECTION_TYPE {
            get {
                return ResourceManager.GetString("IDS_WIZARD_CONNECTION_TYPE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Database Information.
        /// </summary>
        public static string IDS_WIZARD_DB_INFORMATION {
            get {
                return ResourceManager.GetString("IDS_WIZARD_DB_INFORMATION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to New Database.
        /// </summary>
        public static string IDS_WIZARD_NEW_DB {
            get {
                return ResourceManager.GetString("IDS_WIZARD_NEW_DB", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Working....
        /// </summary>
        public static string IDS_WORKING {
            get {
                return ResourceManager.GetString("IDS_WORKING", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to xml.
        /// </summary>
        public static string IDS_XML_FILE_EXTENSION {
            get {
                return ResourceManager.GetString("IDS_XML_FILE_EXTENSION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to XML Files (*.xml)|*.xml|All Files (*.*)|*.*.
        /// </summary>
        public static string IDS_XML_FILE_MASK {
            get {
                return ResourceManager.GetString("IDS_XML_FILE_MASK", resourceCulture);
            }
        }
    }
}
