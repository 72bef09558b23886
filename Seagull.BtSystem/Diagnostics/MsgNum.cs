namespace Seagull.BtSystem.Diagnostics
{
	/// <summary>
	/// Message numbers of the system data service's trace entries. The number identifies the event;
	/// the text travels beside it.
	/// </summary>
	public enum MsgNum
	{
		serviceOptionsLoadError = 1,
		tcpServerChannelCreationFailed,
		localIpcServerChannelCreationFailed,
		registerRemoteServiceTypesFailed,
		Err_ServerConfigurationFailure,

		DalAddPrintJob = 100,
		DalCancelled,
		DalClosingDal,
		DalCompleted,
		DalEventMonitorError,
		DalEventMonitorErrorCaughtException,
		DalJobError,
		DalPaused,
		DalPrinted,
		DalResumed,
		DalSent,
		DalSpooled,
		DalStarted,
		DalSubmittingPrintEventCaughtException,

		IDS_CANCELLED_PRINT_JOB = 200,
		IDS_CANNOT_ADD_NEW_PRINT_JOB,
		IDS_CANNOT_RELEASE_PRINT_JOB_SEMAPHORE,
		IDS_CANNOT_REMOVE_PRINT_JOB,
		IDS_CANNOT_REMOVE_PRINT_JOB_EVENT_HANDLERS,
		IDS_CANNOT_SUBMIT_PRINT_JOB_STATUS_EVENT,
		IDS_COMPLETED_PRINT_JOB,
		IDS_JOB_FINALIZED,
		IDS_JOB_PAUSED,
		IDS_JOB_PRINTED,
		IDS_JOB_RESUMED,
		IDS_JOB_SENT,
		IDS_JOB_SPOOLED,
		IDS_JOB_STARTED,
		IDS_JOB_STATUS_CHANGED,

		WorkItemFailed = 300,
	}
}
