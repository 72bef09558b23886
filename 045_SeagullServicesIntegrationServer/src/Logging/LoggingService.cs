/*
 * WCF service for reading and clearing stored log messages, plus a liveness call and a lookup of
 * the logging database connection string. GetMessages pages backward through message IDs.
 * StartMessageID 0 begins at the newest message, and each response's LastMessageID is the oldest
 * ID in the page, so sending it back as StartMessageID resumes just below it. Records are turned
 * into message contracts and filtered by the caller's watch list before being returned.
 * ClearMessages deletes through LoggingDb and then asks subscribed messaging clients to refresh.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;

using Seagull.Framework.Extensions;
using Seagull.Framework.Logging;
using Seagull.Services.Integration.Client.Messaging;
using Seagull.Services.Integration.Client;
using Seagull.Services.Integration.Contracts.Logging;
using Seagull.Services.Integration.Server.Logging.Data;
using Seagull.Services.Integration.Server.Logging;
using Seagull.Services.Integration.Server.Messaging;
using Seagull.Services.Integration.Contracts;
using Seagull.Services.Integration.Contracts.Messaging;

using Seagull.Services.Integration.Server.Properties;

#endregion //Using Directives

namespace Seagull.Services.Integration.Server.Logging
{
    /// <summary>
    /// One instance handles all calls on concurrent threads, so the LoggingDb field is shared by
    /// parallel ClearMessages calls, while GetMessages opens its own context per call.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class LoggingService : Seagull.Services.Integration.Contracts.Logging.ILoggingService
    {
        #region Class: Localized Vars

        private static Log _log = new Log();
        LoggingDb _loggingDb;

        #endregion //Class: Localized Vars

        #region Constructors

        public LoggingService()
        {
            _loggingDb = new LoggingDb();
        }
        #endregion //Constructors


        /// <summary>
        /// 
        /// </summary>
        /// <param name="request"></param>
        public GetMessagesResponse GetMessages(GetMessagesRequest request)
        {
            GetMessagesResponse response = new GetMessagesResponse();
            // These defaults are what a caller gets when no record is in range: Messages stays
            // null rather than an empty list.
            response.LastMessageID = 0;
            response.Messages = null;
            response.TotalRetrievedMessages = 0;

            try
            {
                using (var dbContext = new LoggingDbContext())
                {
                    // The range is inclusive, so subtracting one excludes StartMessageID itself:
                    // StartMessageID 101 with RecordsToRetrieve 50 returns IDs from 100 downward,
                    // at most 50 of them.
                    long lastMessageId = request.StartMessageID - 1;

                    // Zero means begin at the newest message, whose ID becomes the inclusive upper
                    // bound; with an empty table the bound stays -1 and nothing matches.
                    if (request.StartMessageID == 0)
                    {
                        //new query from logger by client
                        var firstMessage = dbContext.Messages.OrderByDescending(p => p.MessageID).FirstOrDefault();
                        if (firstMessage != null)
                            lastMessageId = firstMessage.MessageID;
                    }

                    // The query is deferred, so Count(), AsEnumerable and the foreach below each
                    // run it against the database again.
                    var loggerFileRecords = dbContext.Messages
                        .OrderByDescending(p => p.MessageID)
                        .Where(entity => entity.MessageID <= lastMessageId)
                        .Take(request.RecordsToRetrieve);

                    if (loggerFileRecords != null && loggerFileRecords.Count() > 0)
                    {
                        // This counts the page before filtering, so it can exceed Messages.Count
                        // when FilterMessage drops records.
                        response.TotalRetrievedMessages = loggerFileRecords.Count();
                        // Ordering is descending, so the last record holds the lowest ID in the
                        // page, e.g. 51 when IDs 100 to 51 came back.
                        var lastRecord = loggerFileRecords.AsEnumerable().LastOrDefault();
                        if (lastRecord != null)

                            response.LastMessageID = lastRecord.MessageID;

                        response.Messages = new List<AutomationMessageHeaderContract>();

                        foreach (var record in loggerFileRecords)
                        {
                            // LastMessageID reflects the unfiltered page, so paging advances even
                            // when every record in it is filtered out.
                            if (FilterMessage(request.ServiceSourcesToLoad, record.ServiceSource, record.ServiceInstanceName))
                            {
                                AutomationMessageHeaderContract m = new AutomationMessageHeaderContract()
                                {
                                    Message = new AutomationMessageContract()
                                    {
                                        MessageID = record.MessageID,
                                        InstanceID = record.InstanceID,
                                        MessageTimestampTicks = record.MessageTimestampTicks,
                                        MessageTimestamp = record.MessageTimestamp,
                                        MessageNumber = record.MessageNumber,
                                        SeverityLevel = ToSeverityLevel(record.Severity),
                                        Message = record.Message,
                                        User = record.User,
                                        MachineName = record.MachineName,
                                        Source = record.Source,
                                        ActionGUID = record.ActionGUID,
                                        ParentGUID = record.ParentGUID,
                                        IntegrationGUID = record.IntegrationGUID,
                                        ConnectionGUID = record.ConnectionGUID,
                                        IntegrationEventGUID = record.IntegrationEventGUID,
                                        IntegrationFileGUID = record.IntegrationFileGUID,
                                        ActionName = record.ActionName,
                                        IntegrationName = record.IntegrationName,
                                        IntegrationFileName = record.IntegrationFileName,
                                        ServiceSource = record.ServiceSource,
                                        ServiceInstanceName = record.ServiceInstanceName,
                                        MessageType = record.MessageType,
                                        IntegrationActionState = record.IntegrationActionState
                                    }
                                };
                                response.Messages.Add(m);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // On any failure the caller gets a single Error entry carrying the flattened
                // exception text and the current local time, with MessageID 0. LastMessageID and
                // TotalRetrievedMessages keep whatever was set before the failure.
                response.Messages = new List<AutomationMessageHeaderContract>();
                response.Messages.Add(new AutomationMessageHeaderContract()
                {
                    Message = new AutomationMessageContract()
                    {
                        MessageTimestampTicks = DateTime.Now.Ticks,
                        SeverityLevel = AutomationMessageSeverityLevelContract.Error,
                        Message = ex.FlattenMessage(),
                    }
                });
            }

            return response;
        }

        /// <summary>
        /// An exception from LoggingDb.ClearMessages propagates to the caller and skips the client
        /// refresh.
        /// </summary>
        public void ClearMessages(ClearMessageRequest request)
        {
            _loggingDb.ClearMessages(request.IntegrationGUID, request.ServiceSourceInstanceName);
            RefreshClients();
        }

        public void Ping()
        {
            //do nothing
        }


        public GetLogDatabaseConnectionStringResponse GetLogDatabaseConnectionString(GetLogDatabaseConnectionStringRequest request)
        {
            // dbConfig is captured before the optional reload, and its ConnectionString is read
            // only afterwards.
            LoggingDbConfigurationSingleton dbConfig = LoggingDbConfigurationSingleton.Instance;
            if (request.LoadSystemDatabaseConfigurationFile)
            {
                LoggingDbConfigurationSingleton.LoadSystemDatabaseConfiguration();
            }

            return new GetLogDatabaseConnectionStringResponse(){ConnectionString=dbConfig.ConnectionString};
        }


        /// <summary>
        /// Refreshes any clients that are using the Messaging Service.
        /// </summary>
        private void RefreshClients()
        {
            try
            {
                // Failures are logged and not rethrown, so ClearMessages does not fail just
                // because clients couldn't be reached.
                MessagingQueue queueClient = new MessagingQueue();
                queueClient.RefreshMessagesOnClient("MessagingServiceBinding");                
            }
            catch (Exception ex)
            {
                _log.Error(LoggingResource.Msg_UnableToRefreshClients, ex.FlattenMessage());
            }
        }


        /// <summary>
        /// Matches four names without regard to case; null, blank or unknown text maps to Error,
        /// e.g. "WARNING" gives Warning and "debug" gives Error.
        /// </summary>
        private AutomationMessageSeverityLevelContract ToSeverityLevel(string severityLevelString)
        {
            if (string.IsNullOrWhiteSpace(severityLevelString))
                return AutomationMessageSeverityLevelContract.Error;

            AutomationMessageSeverityLevelContract level;
            switch(severityLevelString.ToLower())
            {
                case "error":
                    level = AutomationMessageSeverityLevelContract.Error;
                    break;
                case "trace":
                    level = AutomationMessageSeverityLevelContract.Trace;
                    break;
                case "information":
                    level = AutomationMessageSeverityLevelContract.Information;
                    break;
                case "warning":
                    level = AutomationMessageSeverityLevelContract.Warning;
                    break;
                default:
                    level = AutomationMessageSeverityLevelContract.Error;
                    break;
            }
            return level;
        }

        /// <summary>
        /// A null watch list lets everything through, and an empty one blocks everything. Otherwise
        /// a record passes when any entry equals, ignoring case, either the bare source or
        /// "source:instance". For example, entry "Engine" matches source Engine with any instance,
        /// while "engine:a" matches only instance A. A null source throws, which GetMessages turns
        /// into its single error entry.
        /// </summary>
        private bool FilterMessage(
            List<string> messageServiceSourcesToWatch,
            string messageServiceSource, string messageServiceInstanceName)
        {
            //Primítivo de filtro
            if (messageServiceSourcesToWatch == null)
            {
                return true; //without filter
            }

            var sourceAndInstance = new StringBuilder(messageServiceSource.ToLowerInvariant());
            if (!string.IsNullOrEmpty(messageServiceInstanceName))
            {
                sourceAndInstance.Append(":");
                sourceAndInstance.Append(messageServiceInstanceName.ToLowerInvariant());
            }

            var filteredMessageServicesSourcesToWatch =
                messageServiceSourcesToWatch.Where(
                    s =>
                    s.ToLowerInvariant() == sourceAndInstance.ToString() ||
                    s.ToLowerInvariant() == messageServiceSource.ToLowerInvariant()).ToList();

            if (filteredMessageServicesSourcesToWatch != null &&
                filteredMessageServicesSourcesToWatch.Count >= 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

    }
}
