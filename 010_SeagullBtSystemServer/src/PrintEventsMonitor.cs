/*
 * Keeps a registry of spooled print jobs, keyed by printer name and spooler id, and turns each job
 * event from the Maestro event monitor into a status row in the database. AddPrintJob registers a
 * PrintJobData, which subscribes itself to nine job events. Each event handler calls SubmitStatus,
 * which queues a JobEventWorkItem on the JobThreadManager; that work item writes the status inside
 * a transaction. Completed, cancelled, monitor-error and sweep paths call OnJobFinalized, which
 * releases the job's guid and posts the job to a finalize queue. A dedicated thread drains that
 * queue through RemovePrintJob. Every access to the shared m_printers map locks on the map itself.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using Seagull.Framework;
using Seagull.Framework.IO;
using Seagull.Framework.Threading;
using Seagull.Framework.Utility;
using Seagull.Interop;
using Seagull.BarTender.Print;
using Seagull.BtSystem;
using Seagull.BtSystem.DataAccess;
using Seagull.BtSystem.Diagnostics;
using Seagull.BtSystem.Network;
using Seagull.BtSystem.Server;
using Seagull.BtSystem.BtStringResources;
using Seagull.BtSystem.Support;
using Maestro.Interface;

namespace Seagull.BtSystem.Server
{
  public class PrintEventsMonitor : IDisposable, IThreadWorker
  {
    /// <summary>
    /// Per-job record that subscribes itself to the event monitor when it is built.
    /// RemoveEventHandlers must be called to drop those subscriptions; RemovePrintJob and Dispose
    /// both do this.
    /// </summary>
    public class PrintJobData
    {
      private Guid m_guid;
      private string m_printerName;
      private uint m_spoolerId;
      private PrintEventsMonitor m_printEventsMonitor;

      public PrintJobData( PrintEventsMonitor printEventsMonitor, string printerName, uint spoolerId, Guid guid )
      {
        m_guid = guid;
        m_printerName = printerName;
        m_spoolerId = spoolerId;
        m_printEventsMonitor = printEventsMonitor;

        // The constructor needs a non-null EventMonitor. The monitor exists only when the listener
        // is enabled, and the public AddPrintJob returns before building a job when it is not.
        AddEventHandlers();
      }

      public Guid Guid
      {
        get
        {
          return m_guid;
        }
        set
        {
          m_guid = value;
        }
      }
      public string PrinterName
      {
        get
        {
          return m_printerName;
        }
        set
        {
          m_printerName = value;
        }
      }
      public uint SpoolerId
      {
        get
        {
          return m_spoolerId;
        }
        set
        {
          m_spoolerId = value;
        }
      }
      private PrintEventsMonitor PrintEventsMonitor
      {
        get
        {
          return m_printEventsMonitor;
        }
        set
        {
          m_printEventsMonitor = value;
        }
      }

      private void AddEventHandlers()
      {
        // Every subscription is keyed on the printer name and spooler id pair, which is what
        // UnsubscribeJobEvents takes to drop them all at once.
        PrintEventsMonitor.EventMonitor.SubscribeJobEvent(PrinterName, SpoolerId, JobEvent.Completed, OnJobCompleted);
        PrintEventsMonitor.EventMonitor.SubscribeJobEvent(PrinterName, SpoolerId, JobEvent.Cancelled, OnJobCancelled);
        PrintEventsMonitor.EventMonitor.SubscribeJobEvent(PrinterName, SpoolerId, JobEvent.Error, OnJobError);
        PrintEventsMonitor.EventMonitor.SubscribeJobEvent(PrinterName, SpoolerId, JobEvent.Paused, OnJobPaused);
        PrintEventsMonitor.EventMonitor.SubscribeJobEvent(PrinterName, SpoolerId, JobEvent.Printed, OnJobPrinted);
        PrintEventsMonitor.EventMonitor.SubscribeJobEvent(PrinterName, SpoolerId, JobEvent.Resumed, OnJobResumed);
        PrintEventsMonitor.EventMonitor.SubscribeJobEvent(PrinterName, SpoolerId, JobEvent.Sent, OnJobSent);
        PrintEventsMonitor.EventMonitor.SubscribeJobEvent(PrinterName, SpoolerId, JobEvent.Started, OnJobStarted);
        PrintEventsMonitor.EventMonitor.SubscribeJobEvent(PrinterName, SpoolerId, JobEvent.Spooled, OnJobSpooled);
      }
      public void RemoveEventHandlers()
      {
        PrintEventsMonitor.EventMonitor.UnsubscribeJobEvents(PrinterName, SpoolerId);
      }

      /// <summary>
      /// A terminal event: the Completed state is queued before the job is finalized, so the status
      /// work item is submitted ahead of the release and removal.
      /// </summary>
      public void OnJobCompleted( JobEventInfo eventInfo )
      {
        try
        {
          SubmitStatus( JobState.Completed, null );
          OnJobFinalized();

          DataServiceTrace.TraceVerbose(MsgNum.IDS_COMPLETED_PRINT_JOB, DataServiceTrace.CategoryBtSystemService, String.Format(BtStrings.IDS_COMPLETED_PRINT_JOB, eventInfo.JobName, SpoolerId.ToString()));
        }
        catch (Exception ex)
        {
          DataServiceTrace.TraceError(MsgNum.DalCompleted, DataServiceTrace.CategoryBtSystemService, ex);
        }
      }
      /// <summary>
      /// Also terminal, with the same order as OnJobCompleted: status first, then finalization.
      /// </summary>
      public void OnJobCancelled( JobEventInfo eventInfo )
      {
        try
        {
          SubmitStatus( JobState.Cancelled, null );
          OnJobFinalized();

          DataServiceTrace.TraceVerbose( MsgNum.IDS_CANCELLED_PRINT_JOB, DataServiceTrace.CategoryBtSystemService, String.Format( BtStrings.IDS_CANCELLED_PRINT_JOB, eventInfo.JobName, SpoolerId.ToString() ) );
        }
        catch ( Exception ex )
        {
          DataServiceTrace.TraceError( MsgNum.DalCancelled, DataServiceTrace.CategoryBtSystemService, ex );
        }
      }
      /// <summary>
      /// Non-terminal events only record the state. The job stays registered until a terminal
      /// event, a monitor error or disposal.
      /// </summary>
      private void OnJobStarted( JobEventInfo eventInfo )
      {
        try
        {
          SubmitStatus( JobState.Started, null );
          DataServiceTrace.TraceVerbose( MsgNum.IDS_JOB_STARTED, DataServiceTrace.CategoryBtSystemService, String.Format( BtStrings.IDS_JOB_STARTED, eventInfo.JobName, SpoolerId.ToString()));
        }
        catch ( Exception ex )
        {
          DataServiceTrace.TraceError( MsgNum.DalStarted, DataServiceTrace.CategoryBtSystemService, ex );
        }
      }
      private void OnJobSent( JobEventInfo eventInfo )
      {
        try
        {
          SubmitStatus( JobState.Sent, null );
          DataServiceTrace.TraceVerbose( MsgNum.IDS_JOB_SENT, DataServiceTrace.CategoryBtSystemService, String.Format( BtStrings.IDS_JOB_SENT, eventInfo.JobName, SpoolerId.ToString()));
        }
        catch ( Exception ex )
        {
          DataServiceTrace.TraceError( MsgNum.DalSent, DataServiceTrace.CategoryBtSystemService, ex );
        }
      }
      private void OnJobResumed( JobEventInfo eventInfo )
      {
        try
        {
          SubmitStatus( JobState.Resumed, null );
          DataServiceTrace.TraceVerbose( MsgNum.IDS_JOB_RESUMED, DataServiceTrace.CategoryBtSystemService, String.Format( BtStrings.IDS_JOB_RESUMED, eventInfo.JobName, SpoolerId.ToString()));
        }
        catch ( Exception ex )
        {
          DataServiceTrace.TraceError( MsgNum.DalResumed, DataServiceTrace.CategoryBtSystemService, ex );
        }
      }
      private void OnJobPrinted( JobEventInfo eventInfo )
      {
        try
        {
          SubmitStatus( JobState.Printed, null );
          DataServiceTrace.TraceVerbose( MsgNum.IDS_JOB_PRINTED, DataServiceTrace.CategoryBtSystemService, String.Format( BtStrings.IDS_JOB_PRINTED, eventInfo.JobName, SpoolerId.ToString()));
        }
        catch ( Exception ex )
        {
          DataServiceTrace.TraceError( MsgNum.DalPrinted, DataServiceTrace.CategoryBtSystemService, ex );
        }
      }
      private void OnJobPaused( JobEventInfo eventInfo )
      {
        try
        {
          SubmitStatus( JobState.Paused, null );
          DataServiceTrace.TraceVerbose( MsgNum.IDS_JOB_PAUSED, DataServiceTrace.CategoryBtSystemService, String.Format( BtStrings.IDS_JOB_PAUSED, eventInfo.JobName, SpoolerId.ToString()) );
        }
        catch ( Exception ex )
        {
          DataServiceTrace.TraceError( MsgNum.DalPaused, DataServiceTrace.CategoryBtSystemService, ex );
        }
      }
      private void OnJobSpooled( JobEventInfo eventInfo )
      {
        try
        {
          SubmitStatus( JobState.Spooled, null );
          DataServiceTrace.TraceVerbose( MsgNum.IDS_JOB_SPOOLED, DataServiceTrace.CategoryBtSystemService, String.Format( BtStrings.IDS_JOB_SPOOLED, eventInfo.JobName, SpoolerId.ToString()));
        }
        catch ( Exception ex )
        {
          DataServiceTrace.TraceError( MsgNum.DalSpooled, DataServiceTrace.CategoryBtSystemService, ex );
        }
      }
      /// <summary>
      /// Error is not treated as terminal here, so the job stays subscribed.
      /// </summary>
      private void OnJobError( JobEventInfo eventInfo )
      {
        try
        {
          // The printer's status text is stored only when its severity is nonzero; otherwise a
          // generic unknown string is recorded. The trace below appends the raw status in both
          // cases.
          if ( (eventInfo.PrinterStatusSeverity != 0) )
            SubmitStatus( JobState.Error, (eventInfo.PrinterStatus) );
          else
            SubmitStatus( JobState.Error, BtStrings.IDS_UNKNOWN );

          DataServiceTrace.TraceVerbose( MsgNum.IDS_JOB_STATUS_CHANGED, DataServiceTrace.CategoryBtSystemService, String.Format( BtStrings.IDS_JOB_STATUS_CHANGED, eventInfo.JobName, SpoolerId.ToString()) + " " + BtStrings.IDS_PRINTER_STATUS + ": " + eventInfo.PrinterStatus );
        }
        catch ( Exception ex )
        {
          DataServiceTrace.TraceError( MsgNum.DalJobError, DataServiceTrace.CategoryBtSystemService, ex );
        }
      }

      /// <summary>
      /// A failed release is only logged as a warning, so the job is still queued for removal.
      /// </summary>
      public void OnJobFinalized()
      {
        try
        {
          PrintEventsMonitor.m_jobThreadManager.Release( Guid );
        }
        catch ( Exception ex )
        {
          DataServiceTrace.TraceWarning( MsgNum.IDS_CANNOT_RELEASE_PRINT_JOB_SEMAPHORE, DataServiceTrace.CategoryBtSystemService, ex );
        }       

        // Removal is left to the finalize thread rather than done here. That lets
        // EventMonitorErrorHandler and CollectGarbage call this while enumerating m_printers
        // without changing the collection they walk. If the same job is finalized twice, the
        // second queued removal finds no entry.
        PrintEventsMonitor.AddToFinalizeQueue( this );

        DataServiceTrace.TraceVerbose( MsgNum.IDS_JOB_FINALIZED, DataServiceTrace.CategoryBtSystemService, String.Format(BtStrings.IDS_JOB_FINALIZED, PrinterName, SpoolerId.ToString()));
      }
      /// <summary>
      /// Second guard around the outer SubmitStatus, so a failure there never escapes an event
      /// handler.
      /// </summary>
      private void SubmitStatus( string state, string printerState )
      {
        try
        {
          PrintEventsMonitor.SubmitStatus( Guid, state, printerState );
        }
        catch ( Exception ex )
        {
          DataServiceTrace.TraceError( MsgNum.IDS_CANNOT_SUBMIT_PRINT_JOB_STATUS_EVENT, DataServiceTrace.CategoryBtSystemService, BtStrings.IDS_CANNOT_SUBMIT_PRINT_JOB_STATUS_EVENT + ": ", ex );
        }
      }
    }
    /// <summary>
    /// Jobs of one printer, keyed by spooler id.
    /// </summary>
    private class PrintJobCollection : Dictionary<uint, PrintJobData>
    {
      public PrintJobCollection()
      {
      }
    }

    /// <summary>
    /// Four-character codes that Execute assigns to JobStatesEntity.Code before looking up the
    /// state key.
    /// </summary>
    public class JobState
    {
      public const string Creating = "CREA";
      public const string Spooled = "SPOO";
      public const string Started = "STAR";
      public const string Paused = "PAUS";
      public const string Resumed = "RESU";
      public const string Cancelled = "CANC";
      public const string Sent = "SENT";
      public const string Printed = "PRIN";
      public const string Completed = "COMP";
      public const string Error = "ERRO";
      public const string Unknown = "UNKO";
    }
    /// <summary>
    /// One job state change carried to the database. State defaults to Spooled until it is set.
    /// </summary>
    [Serializable]
    private class JobEventWorkItem : BaseUserWorkItem
    {
      private string m_state = JobState.Spooled;
      private string m_printerStatus;
      private Guid m_printJobSubmissionGuid;
      private DateTime m_changeDateTime;
      private DateTime m_utc;

      public string State
      {
        get
        {
          return m_state;
        }
        set
        {
          m_state = value;
        }
      }
      public string PrinterStatus
      {
        get
        {
          return m_printerStatus;
        }
        set
        {
          m_printerStatus = value;
        }
      }
      public Guid PrintJobSubmissionGuid
      {
        get
        {
          return m_printJobSubmissionGuid;
        }
        set
        {
          m_printJobSubmissionGuid = value;
        }
      }
      public DateTime ChangeDateTime
      {
        get
        {
          return m_changeDateTime;
        }
        set
        {
          m_changeDateTime = value;
        }
      }
      public DateTime UTC
      {
        get
        {
          return m_utc;
        }
        set
        {
          m_utc = value;
        }
      }

      /// <summary>
      /// The work item is handed to Execute as stateInfo; a null or wrong type cancels retry mode
      /// and fails.
      /// </summary>
      protected override bool Execute( object stateInfo )
      {
        JobEventWorkItem workItem = (stateInfo as JobEventWorkItem);
        if ( workItem == null )
        {
          CancelRetryMode();
          LogErrorMessage( "NULL command arguments" );
          return false;
        }

        m_connection = EntityFactory.CreateConnection( true );

        JobStatesEntity jobStateEntity = EntityFactory.CreateEntity<JobStatesEntity>( m_connection );
        BtPrintJobsEntity printJobEntity = EntityFactory.CreateEntity<BtPrintJobsEntity>( m_connection );
        BtJobStatusEntity jobStatusEntity = EntityFactory.CreateEntity<BtJobStatusEntity>( m_connection );

        jobStateEntity.Code = workItem.State;
        printJobEntity.GUID = workItem.PrintJobSubmissionGuid;

        // Everything below runs in one transaction, which is committed even when no row was
        // written.
        m_connection.BeginTransaction();

        // Non-error events pass a null status, which is normalised to empty so the cache lookup
        // always gets a string.
        if ( (PrinterStatus == null) )
          PrinterStatus = string.Empty;

        PrinterStatusCache printerStatusCache = PrinterStatusCache.Instance;
        jobStatusEntity.PrinterStatusID = printerStatusCache.FindId( PrinterStatus, m_connection );

        jobStatusEntity.PrintJobID = printJobEntity.LookupKey( true, false );

        // A status row is saved only when both the print job (found by submission GUID) and the
        // state code resolve to valid ids. For example, an unknown GUID writes nothing, commits an
        // empty transaction and still returns true.
        if ( Utils.IsValidID( jobStatusEntity.PrintJobID ) )
        {
          jobStatusEntity.JobStateID = jobStateEntity.LookupKey( true, false );
          if ( Utils.IsValidID( jobStatusEntity.JobStateID ) )
          {
            jobStatusEntity.ChangeDateTime = workItem.ChangeDateTime.Ticks;
            jobStatusEntity.UTC = workItem.UTC.Ticks;
            jobStatusEntity.Save();
          }
        }

        // The job's current status and state pointers move only after a status row was saved. An
        // Error state also sets the sticky ErrorOccurred flag.
        if ( (Utils.IsValidID( jobStatusEntity.JobStatusID ) 
          && Utils.IsValidID( jobStatusEntity.JobStateID )) )
        {
          printJobEntity.CurrentJobStatusID = jobStatusEntity.JobStatusID;
          printJobEntity.CurrentJobStateID = jobStatusEntity.JobStateID;

          if ( workItem.State == JobState.Error )
          {
            printJobEntity.ErrorOccurred = true;
          }

          printJobEntity.Update( true, true );
        }
        
        m_connection.CommitTransaction();

        return true;
      }
      public override string MessagePrefix
      {
        get
        {
          return BtStrings.IDS_CANNOT_LOG_JOB_EVENT + ": ";
        }
      }
      /// <summary>
      /// Two bytes per UTF-16 character of the state plus the 16-byte Guid. For example, "COMP"
      /// gives 8 + 16 = 24; the printer status is not counted.
      /// </summary>
      public override int DataSize
      {
        get
        {
          return (2 * m_state.Length)
          + System.Runtime.InteropServices.Marshal.SizeOf( m_printJobSubmissionGuid );
        }
      }
    }

    /// <summary>
    /// Receives the status work items and the per-guid Release calls.
    /// </summary>
    private JobThreadManager m_jobThreadManager;

    private bool m_disposed;
    private EventMonitor m_eventMonitor;

    private bool m_enabled;
    /// <summary>
    /// Shared by all instances and guarded by m_tickLock, so timestamps are ordered across every
    /// monitor in the process.
    /// </summary>
    private static long m_ticks = 0;
    private static object m_tickLock = new object();

    /// <summary>
    /// Returns strictly increasing local timestamps. If the clock has not moved past the last
    /// value, one tick is added: with a last value of 1000, a reading of 1000 gives 1001, while a
    /// reading of 1500 gives 1500. The first call takes the clock as it is.
    /// </summary>
    private static DateTime NextTimestamp()
    {
      long ticks;
      lock (m_tickLock)
      {
        if (m_ticks == 0)
        {
          m_ticks = DateTime.Now.Ticks;
        }
        else
        {
          ticks = DateTime.Now.Ticks;
          if (ticks > m_ticks)
            m_ticks = ticks;
          else
            ++m_ticks;
        }

        return new DateTime(m_ticks);
      }
    }

    private readonly ServiceProperties _serviceProperties = ServiceProperties.Instance;
    /// <summary>
    /// Hands finalized jobs from event callbacks to m_finalizeThread.
    /// </summary>
    private ThreadMessageQueue<PrintJobData> m_finalizeQueue = new Framework.Threading.ThreadMessageQueue<PrintJobData>();
    private TemplateThread m_finalizeThread = new TemplateThread();
    /// <summary>
    /// Printer name to its jobs. The map is also the lock object for all reads and writes of itself
    /// and its collections.
    /// </summary>
    private Dictionary<string, PrintJobCollection> m_printers = new Dictionary<string, PrintJobCollection>();
    /// <summary>
    /// Read once at construction; later setting changes are not picked up.
    /// </summary>
    private bool m_publish = ServiceProperties.Instance.DataServiceSettings.PerformancePublish;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="jobThreadManager"></param>
    public PrintEventsMonitor( JobThreadManager jobThreadManager )
    {
      // When disabled, no event monitor or finalize thread is created, and the public entry points
      // return early.
      m_enabled = _serviceProperties.DataServiceSettings.EnableDalListener;

      m_jobThreadManager = jobThreadManager;

      if ( m_enabled )
      {
        if ( m_eventMonitor == null )
        {
          m_eventMonitor = new Maestro.Interface.EventMonitor();
          m_eventMonitor.ErrorHandler = new Maestro.Interface.ErrorHandler( EventMonitorErrorHandler );
        }
        // This object is the thread's worker: Initialize registers the queue's wait handle, and
        // Execute handles one queued job per wake-up.
        m_finalizeThread.SyncroTimeout = TimeSpan.FromSeconds( 10 );
        m_finalizeThread.Worker = this;
        m_finalizeThread.Start();
      }
    }

    ~PrintEventsMonitor()
    {
      Dispose( false );
    }

    #region IDisposable Members
    public void Dispose()
    {
      Dispose( true );
    }
    #endregion

    /// <summary>
    /// Does work only on an explicit Dispose of an enabled, not yet disposed instance; the
    /// finalizer path does nothing.
    /// </summary>
    private void Dispose( bool disposing )
    {
      if ( ( disposing ) && ( m_enabled ) && ( !m_disposed ) )
      {
        //Signal we are done
        try
        {
          lock ( m_printers )
          {
            // The finalize thread is stopped first, so nothing removes entries during the sweep.
            // CollectGarbage then records Unknown for every remaining job, and the loop below
            // unsubscribes and clears them directly instead of relying on the queue.
            m_finalizeThread.Stop( TimeSpan.FromSeconds( 1 ) );

            CollectGarbage( true );

            foreach ( KeyValuePair<string, PrintJobCollection> printer in m_printers )
            {
              foreach ( KeyValuePair<uint, PrintJobData> job in printer.Value )
              {
                job.Value.RemoveEventHandlers();
              }

              printer.Value.Clear();
            }
            m_printers.Clear();
          }

          // The event monitor is disposed only after every job has unsubscribed. Its error handler
          // is detached first so no callback reaches this object during teardown.
          if ( m_eventMonitor != null )
          {
            m_eventMonitor.ErrorHandler = null;
            m_eventMonitor.Dispose();
            m_eventMonitor = null;
          }
        }
        catch (Exception ex)
        {
          // Teardown failures are only traced, and the instance is still marked disposed.
          DataServiceTrace.TraceVerbose(MsgNum.DalClosingDal, DataServiceTrace.CategoryBtSystemService, BtStrings.IDS_CLOSING_DAL + ": ", ex);
        }

        m_disposed = true;
        // Take yourself off of the finalization queue to prevent finalization code for this object
        // from executing a second time.
        GC.SuppressFinalize( this );
      }
    }

    public EventMonitor EventMonitor
    {
      get
      {
        return m_eventMonitor;
      }
    }

    public JobThreadManager JobThreadManager
    {
      get
      {
        return m_jobThreadManager;
      }
    }

    /// <summary>
    /// Each path either registers the job or releases its guid. Disabled releases without a status;
    /// ignored printers and any failure record Unknown before releasing.
    /// </summary>
    public void AddPrintJob( string printerName, string printerModel, string portName, uint spoolerId, Guid printJobSubmissionGuid )
    {
      try
      {
        if ( !m_enabled )
        {
          m_jobThreadManager.Release( printJobSubmissionGuid );
          return;
        }

        if ( IgnorePrinter( printerModel, portName ) )
        {
          SubmitStatus( printJobSubmissionGuid, JobState.Unknown, BtStrings.IDS_UNKNOWN_STATUS );
          m_jobThreadManager.Release( printJobSubmissionGuid );
          return;
        }

        AddPrintJob( printerName, spoolerId, printJobSubmissionGuid );
      }
      catch (Exception ex)
      {
        DataServiceTrace.TraceError(MsgNum.DalAddPrintJob, DataServiceTrace.CategoryBtSystemService, BtStrings.IDS_CANNOT_ADD_NEW_PRINT_JOB + ".\n " + BtStrings.IDS_PRINTER_NAME + ": " + printerName + "\n" + BtStrings.IDS_JOB_ID + ": " + spoolerId.ToString() + "\n", ex);
        SubmitStatus(printJobSubmissionGuid, JobState.Unknown, BtStrings.IDS_UNKNOWN_INVALID_JOB);
        m_jobThreadManager.Release(printJobSubmissionGuid);
      }
    }
    private void AddPrintJob( string printerName, uint spoolerId, Guid printJobSubmissionGuid )
    {
      try
      {
        lock ( m_printers )
        {
          // AddPrinter creates the printer's collection on demand. A spooler id already present on
          // that printer is overwritten by the new job.
          AddPrinter( printerName )[ spoolerId ]  = new PrintJobData( this, printerName, spoolerId, printJobSubmissionGuid );

          if ( m_publish )
            PublishPerformanceCounters();
        }
      }
      catch ( Exception ex )
      {
        // Undoes a partial add, including dropping a collection that AddPrinter just created if it
        // is still empty. The rethrow lets the public overload record Unknown and release the
        // guid.
        RemovePrintJob( printerName, spoolerId );
        DataServiceTrace.TraceError( MsgNum.IDS_CANNOT_ADD_NEW_PRINT_JOB, DataServiceTrace.CategoryBtSystemService, BtStrings.IDS_CANNOT_ADD_NEW_PRINT_JOB + ": ", ex );
        throw;
      }
    }

    /// <summary>
    /// A printer is skipped when its model matches a configured model name, ignoring case, or when
    /// its port name contains "*.pdf". A null portName throws, and the caller treats that as an
    /// invalid job.
    /// </summary>
    private bool IgnorePrinter( string printerModel, string portName )
    {
      if ( _serviceProperties.DataServiceOptions.Settings.IgnoreStatusPrinters != null )
      {
        foreach ( DataServiceSettingsPrinter printer in _serviceProperties.DataServiceOptions.Settings.IgnoreStatusPrinters )
        {
          if ( StringUtility.EqualInvariantCultureIgnoreCase( printerModel, printer.ModelName ) )
            return true;
        }
      }

      if ( portName.Contains( "*.pdf" ) )
        return true; //printer redirecting print job to PDF file

      return false;
    }

    /// <summary>
    /// Callers must already hold the m_printers lock.
    /// </summary>
    private PrintJobCollection AddPrinter( string printerName )
    {
      PrintJobCollection collection;
      if ( !m_printers.TryGetValue( printerName, out collection ) )
      {
        collection = new PrintJobCollection();
        m_printers[ printerName ] = collection;
      }

      return collection;
    }

    /// <summary>
    /// Remove a job from the dal
    /// </summary>
    public void RemovePrintJob( string printerName, uint spoolerId )
    {
      if ( !m_enabled )
      {
        return;
      }

      try
      {
        lock ( m_printers )
        {
          PrintJobCollection collection;
          PrintJobData jobData;
          if ( m_printers.TryGetValue( printerName, out collection ) )
          {
            if ( collection.TryGetValue( spoolerId, out jobData ) )
            {
              try
              {
                // A failed unsubscribe is only traced, so the entry is still removed from the map.
                jobData.RemoveEventHandlers();
              }
              catch ( Exception ex )
              {
                DataServiceTrace.TraceVerbose( MsgNum.IDS_CANNOT_REMOVE_PRINT_JOB_EVENT_HANDLERS, DataServiceTrace.CategoryBtSystemService, BtStrings.IDS_CANNOT_REMOVE_PRINT_JOB_EVENT_HANDLERS + ": ", ex );
              }
              
              collection.Remove( spoolerId );
            }
            if ( collection.Count == 0 )
              m_printers.Remove( printerName );
          }

          if ( m_publish )
            PublishPerformanceCounters();
        }
      }
      catch ( Exception ex )
      {
        DataServiceTrace.TraceError( MsgNum.IDS_CANNOT_REMOVE_PRINT_JOB, DataServiceTrace.CategoryBtSystemService, BtStrings.IDS_CANNOT_REMOVE_PRINT_JOB + ": ", ex );
      }
    }

    /// <summary>
    /// Locking again is allowed because C# locks are re-entrant for the holding thread. For
    /// example, two printers holding 3 and 1 jobs publish PrintersInDal 2 and PrintJobsInDal 4.
    /// Publishing errors are swallowed.
    /// </summary>
    private void PublishPerformanceCounters()
    {
      try
      {
        lock ( m_printers )
        {
          PerformancePublisher publisher = PerformancePublisher.Instance;
          PerformanceMsg msg = new PerformanceMsg();

          msg.ThreadID = 0;
          msg.PrintersInDal = m_printers.Count;
          foreach ( KeyValuePair<string, PrintJobCollection> printer in m_printers )
            msg.PrintJobsInDal += printer.Value.Count;

          publisher.PostResult( msg );
        }
      }
      catch { }
    }

    public void AddToFinalizeQueue( PrintJobData printJobData )
    {
      m_finalizeQueue.Send( printJobData );
    }

    /// <summary>
    /// Local and UTC times come from one NextTimestamp value, so both columns describe the same
    /// instant. The work item is queued under the job's submission guid.
    /// </summary>
    public void SubmitStatus( Guid printJobSubmissionGuid, string state, string printerStatus )
    {
      try
      {
        JobEventWorkItem workItem = new JobEventWorkItem();
        DateTime timestamp = NextTimestamp();

        workItem.State = state;
        workItem.PrinterStatus = printerStatus;
        workItem.PrintJobSubmissionGuid = printJobSubmissionGuid;
        workItem.ChangeDateTime = timestamp;
        workItem.UTC = timestamp.ToUniversalTime();

        m_jobThreadManager.QueueUserWorkItem( workItem, workItem.PrintJobSubmissionGuid, 1 );
      }
      catch ( Exception ex )
      {
        DataServiceTrace.TraceError( MsgNum.DalSubmittingPrintEventCaughtException, DataServiceTrace.CategoryBtSystemService, BtStrings.IDS_CANNOT_SUBMIT_PRINT_JOB_STATUS_EVENT + ": ", ex );
      }
    }

    /// <summary>
    /// Maps the monitor's error type to a status string, defaulting to never-received. Every job on
    /// the failing computer is then recorded as Unknown and finalized.
    /// </summary>
    private void EventMonitorErrorHandler( ErrorInfo errorInfo )
    {
      try
      {
        DataServiceTrace.TraceVerbose( MsgNum.DalEventMonitorError, DataServiceTrace.CategoryBtSystemService, string.Format( BtStrings.IDS_EVENT_MONITOR_ERROR, errorInfo.ComputerName, errorInfo.Type.ToString(), errorInfo.Message ) );

        string printerState = BtStrings.IDS_UNKNOWN_STATUS_NEVER_RECEIVED;

        switch ( errorInfo.Type )
        {
          case ErrorType.NetworkComputerNotResponding:
            printerState = BtStrings.IDS_UNKNOWN_NO_COMPUTER;
            break;
          case ErrorType.MaestroNotInstalled:
            printerState = BtStrings.IDS_UNKNOWN_MAESTRO_NOT_INSTALLED;
            break;
          case ErrorType.MaestroNotRunning:
            printerState = BtStrings.IDS_UNKNOWN_MAESTRO_NOT_RESPONDING;
            break;
          case ErrorType.MaestroSchedulerServiceNotRunning:
            printerState = BtStrings.IDS_UNKNOWN_MAESTRO_NOT_RUNNING;
            break;
          case ErrorType.Unknown:
          default:
            break;
        }

        lock ( m_printers )
        {
          foreach ( KeyValuePair<string, PrintJobCollection> printer in m_printers )
          {
            string machineName;
            // A UNC name such as \\srv\lbl yields the machine name srv; any other name counts as
            // local. A UNC name with no second backslash makes Substring throw, which skips the
            // remaining printers.
            if ( printer.Key.StartsWith( @"\\" ) )
            {
              string serverAndPrinter = printer.Key.Substring( 2 );
              machineName = serverAndPrinter.Substring( 0, serverAndPrinter.IndexOf( '\\' ) );
            }
            else
              machineName = Utils.LocalMachineName;

            if ( StringUtility.EqualInvariantCultureIgnoreCase( machineName, errorInfo.ComputerName ) )
            {
              foreach ( KeyValuePair<uint, PrintJobData> job in printer.Value )
              {
                SubmitStatus( job.Value.Guid, JobState.Unknown, printerState );
                job.Value.OnJobFinalized();
              }
            }
          }
        }
      }
      catch ( Exception ex )
      {
        DataServiceTrace.TraceError( MsgNum.DalEventMonitorErrorCaughtException, DataServiceTrace.CategoryBtSystemService, ex );
      }
    }

    private void CollectGarbage( Object stateInfo )
    {
      CollectGarbage(false);
    }

    /// <summary>
    /// Records Unknown/never-received for every registered job and finalizes each one. The actual
    /// removal waits for the finalize queue.
    /// </summary>
    private void CollectGarbage( bool finalizeAll )
    {
      try
      {
        lock ( m_printers )
        {
          foreach ( KeyValuePair<string, PrintJobCollection> printer in m_printers )
          {
            foreach ( KeyValuePair<uint, PrintJobData> job in printer.Value )
            {
              SubmitStatus( job.Value.Guid, JobState.Unknown, BtStrings.IDS_UNKNOWN_STATUS_NEVER_RECEIVED );
              job.Value.OnJobFinalized();
            }
          }
        }
      }
      catch (Exception ex)
      {
        DataServiceTrace.TraceError(MsgNum.DalClosingDal, DataServiceTrace.CategoryBtSystemService, BtStrings.IDS_DAL_GC_ERROR + ": ", ex);
      }
    }

    #region IThreadWorker Members

    public bool NeedsReset
    {
      get
      {
        return false;
      }
    }
    /// <summary>
    /// Wakes the finalize thread whenever a job is posted to the queue.
    /// </summary>
    public bool Initialize( TemplateThread context )
    {
      context.AddWaitHandle( m_finalizeQueue.MessageAvailable, false );
      return true;
    }
    /// <summary>
    /// Takes at most one job per call; a null receive is treated as nothing to do.
    /// </summary>
    public bool Execute( TemplateThread context )
    {
      PrintJobData data = m_finalizeQueue.Receive();
      if ( data == null )
        return true;

      RemovePrintJob( data.PrinterName, data.SpoolerId );

      return true;
    }
    public bool Reset( TemplateThread context )
    {
      return false;
    }
    /// <summary>
    /// Pending finalizations are discarded, so their jobs remain in m_printers until Dispose clears
    /// them.
    /// </summary>
    public bool Shutdown( TemplateThread context )
    {
      m_finalizeQueue.Clear();

      return false;
    }
    public void OnException( Exception ex )
    {
    }

    #endregion
  }
}
