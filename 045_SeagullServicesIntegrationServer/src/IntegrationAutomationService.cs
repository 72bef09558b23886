/*
 * Hosts the WCF operation that runs integration actions from XML and answers with their status,
 * and routes the service's own log events to a messaging queue. ExecuteAction parses the request,
 * runs it, optionally waits for it, and folds validation refusals and other failures into a
 * response rather than throwing. A static logger configuration attaches a method target whose
 * handler turns each log event's formatted fields into an AutomationMessage and sends it. Log
 * entries written by that handler itself carry LoggerCalledFromMethod, which the handler checks so
 * they are not sent back through it again.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Activation;
using Seagull.Services.Integration.Contracts;
using Seagull.Framework.Logging;
using Seagull.Framework.Extensions;
using BarTender.Services.Integrations;
using Log = Seagull.Framework.Logging.Log;
using LoggerConfiguration = Seagull.Framework.Logging.LoggerConfiguration;
using Seagull.Services.Integration.Server.Properties;
using Seagull.Services.Integration.Client.Messaging;
using Seagull.Framework.Services.Host;
using System.ServiceModel.Configuration;

namespace Seagull.Services.Integration.Server
{
    /// <summary>
    /// PerCall with Multiple concurrency gives each call its own instance, while the static log and
    /// logger configuration are shared by all of them.
    /// </summary>
    [AspNetCompatibilityRequirementsAttribute(RequirementsMode = AspNetCompatibilityRequirementsMode.Required)]
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class IntegrationAutomationService : IIntegrationAutomationService
    {
        private static Log _log = new Log();

        /// <summary>
        /// Static initializers run in textual order, so _log already exists when InitializeLogging
        /// uses it to report a failed Initialize.
        /// </summary>
        private static LoggerConfiguration _logConfiguration = InitializeLogging();

        public IntegrationAutomationService()
        {
        }

        public ExecuteActionResponse ExecuteAction(ExecuteActionRequest request)
        {
            // Declared outside the outer try so the outer catch can report it. It stays None
            // unless a wait was requested and reached.
            WaitStatus waitStatus = WaitStatus.None;
            string refusal = null;

            try
            {
                // A parse failure here goes to the outer catch, where waitStatus is still None.
                IntegrationActionRequest actionRequest = IntegrationActionRequest.FromXML(request.XML);
                var actionResponse = new IntegrationActionResponse();
                actionResponse.Version = actionRequest.Version;

                try
                {
                    // An InvalidIntegrationActionException from Run or Wait is handled below; any
                    // other exception goes to the outer catch.
                    actionRequest.Run(actionResponse, true);

                    if(actionRequest.WaitForResponse)
                    {
                        waitStatus = actionRequest.Wait(actionRequest.WaitForResponseTimeout);
                    }
                }
                catch (InvalidIntegrationActionException ex)
                {
                    refusal = ex.FlattenMessage();
                    _log.Error(IntegrationAutomationResources.Msg_ActionFailedValidation, actionRequest.Name, refusal);

                    // A validation failure becomes a Faulted wait status only for callers that
                    // wait; otherwise None is kept.
                    if (actionRequest.WaitForResponse)
                    {
                        waitStatus = WaitStatus.Faulted;
                    }
                }

                actionResponse.WaitStatus = waitStatus;
                // GetResponse fills the response from the request before the refusal, if any,
                // replaces LastErrorMessage.
                actionRequest.GetResponse(actionResponse);
                // A refused request answers with the reason it was refused.
                actionResponse.LastErrorMessage = refusal ?? actionResponse.LastErrorMessage;
                var xml = actionResponse.ToXml("IntegrationActionResponse");
                // Status is the request's own status, and WaitStatus is the same value stored on
                // actionResponse.
                return new ExecuteActionResponse
                {
                    Status = (int)actionRequest.Status,
                    WaitStatus = (int)waitStatus,
                    LastErrorMessage = actionResponse.LastErrorMessage,
                    ResultXml = xml
                };
            }
            catch(Exception ex)
            {
                string msg = string.Format(IntegrationAutomationResources.Msg_UnableToProcessQueueMessage, ex.FlattenMessage());

                _log.Error(msg);

                var response = new IntegrationActionResponse()
                {
                    WaitStatus = waitStatus,
                    ActionStatus = IntegrationActionStatus.Faulted,                    
                };

                response.Messages.Add(new ActionMessage() { Level = ActionMessageLevel.Error, Text = ex.FlattenMessage() });

                // Only ResultXml is set here; Status, WaitStatus and LastErrorMessage keep their
                // defaults, so the fault is described only inside the XML.
                return new ExecuteActionResponse
                {
                    ResultXml = response.ToXml()
                };
            }
        }

        /// <summary>
        /// The target is added before Initialize is called; if Initialize throws, the error is
        /// logged and the configuration is still returned.
        /// </summary>
        private static LoggerConfiguration InitializeLogging()
        {
            var config = new LoggerConfiguration();
            
            AddLogMethodTarget(config, TaskServer_LogEvent);

            try
            {
                config.Initialize();
            }
            catch(Exception ex)
            {
                _log.Error(IntegrationResources.Msg_Logging_InitializeFailed, ex.Message);
            }

            return config;
        }

        /// <summary>
        /// Each layout added here yields one formatted field for every event, and
        /// TaskServer_LogEvent looks these up by the layout text in single quotes. Only events at
        /// Info or higher reach the handler.
        /// </summary>
        private static void AddLogMethodTarget(LoggerConfiguration config, EventHandler<LoggerEventArgs> eventHandler)
        {
            var target = new Seagull.Framework.Logging.Targets.LoggerMethodLogTarget();

            target.Name = "Service.Integration";
            target.LowestLogLevel = LogLevel.Info;

            target.LogEventLayouts.Add("${event-context:item=ActionGUID}");
            target.LogEventLayouts.Add("${event-context:item=ParentGUID}");
            target.LogEventLayouts.Add("${event-context:item=MessageNumber}");
            target.LogEventLayouts.Add("${date:format=yyyy-MM-dd HH\\:mm\\:ss.fff}");
            target.LogEventLayouts.Add("${windows-identity}");
            target.LogEventLayouts.Add("${level}");
            target.LogEventLayouts.Add("${event-context:item=ActionName}");
            target.LogEventLayouts.Add("${message}");
            target.LogEventLayouts.Add("${machinename}");
            target.LogEventLayouts.Add("${event-context:item=Source}");
            target.LogEventLayouts.Add("${event-context:item=MessageTimestampTicks}");
            target.LogEventLayouts.Add("${event-context:item=LoggerCalledFromMethod}");
            target.LogEventLayouts.Add("${event-context:item=MessageType}");
            target.LogEventLayouts.Add("${event-context:item=IntegrationActionState}");

            target.LogEvent += eventHandler;
            
            config.Targets.Add(target);
        }

        private static void TaskServer_LogEvent(object sender, LoggerEventArgs logEventArg)
        {
            var logger = sender as Seagull.Framework.Logging.Targets.LoggerMethodLogTarget;
            if (logger == null)
            {
                return;
            }

            // A missing or unconvertible flag gives false, so ordinary events go on to be sent;
            // only entries written with the flag set to true stop here.
            var calledFromLoggerMethod = ConvertField<bool>("'${event-context:item=LoggerCalledFromMethod}'", logEventArg.Fields);
            if (calledFromLoggerMethod)
            {
                return;
            }

            AutomationMessage automationMessage = new AutomationMessage();

            try
            {
                automationMessage.MessageTimestampTicks = ConvertField<long>("'${event-context:item=MessageTimestampTicks}'", logEventArg.Fields);
                automationMessage.ActionGUID = ConvertField<Guid>("'${event-context:item=ActionGUID}'", logEventArg.Fields);
                automationMessage.ParentGUID = ConvertField<Guid>("'${event-context:item=ParentGUID}'", logEventArg.Fields);
                automationMessage.MessageNumber = ConvertField<int>("'${event-context:item=MessageNumber}'", logEventArg.Fields);
                // The timestamp comes from the ticks field; if that field is missing, ConvertField
                // gives 0 and the timestamp becomes DateTime.MinValue.
                automationMessage.MessageTimestamp = new DateTime(automationMessage.MessageTimestampTicks);

                automationMessage.User = ConvertField<string>("'${windows-identity}'", logEventArg.Fields);
                automationMessage.SeverityLevel = AutomationMessageSeverityLevelHelper.FromString(ConvertField<string>("'${level}'", logEventArg.Fields));
                automationMessage.ActionName = ConvertField<string>("'${event-context:item=ActionName}'", logEventArg.Fields);
                automationMessage.Message = ConvertField<string>("'${message}'", logEventArg.Fields);
                automationMessage.MachineName = ConvertField<string>("'${machinename}'", logEventArg.Fields);
                automationMessage.Source = ConvertField<string>("'${event-context:item=Source}'", logEventArg.Fields);

                automationMessage.ServiceSource = "Service.Integration.Automation";
                automationMessage.MessageType = ConvertField<int>("'${event-context:item=MessageType}'", logEventArg.Fields);
                automationMessage.IntegrationActionState = ConvertField<string>("'${event-context:item=IntegrationActionState}'", logEventArg.Fields);

                // WcfDomainCache is read for the instance name; a missing, non-string or blank
                // value becomes an empty string.
                string instanceName = WcfDomainCache.GetValue("InstanceName") as string;
                automationMessage.ServiceInstanceName = string.IsNullOrWhiteSpace(instanceName) ? string.Empty : instanceName;

                var messageQueueSender = new MessagingQueue();
                messageQueueSender.Send("MessagingRoutingServiceBinding", automationMessage);
            }
	        catch(Exception ex)
	        {
                // On a send failure whose inner exception is an MsmqException, the message is sent
                // once more with IntegrationActionState cleared, and a warning records that the
                // state was dropped. Any other failure, or a failure of that second send, is only
                // logged.
                if (ex.InnerException != null &&
                    ex.InnerException is MsmqException)
                {
                    // the size of the message exceeded the queue limit size.
                    try
                    {
                        var messageQueueSender = new MessagingQueue();
                        automationMessage.IntegrationActionState = string.Empty;
                        messageQueueSender.Send("MessagingRoutingServiceBinding", automationMessage);

                        System.Threading.Tasks.Task.Factory.StartNew(() =>
                        {
                            // The warning is marked LoggerCalledFromMethod, so when it reaches
                            // TaskServer_LogEvent it is dropped instead of being sent to the queue
                            // again.
                            _log.Write(LogLevel.Warn,
                                new Dictionary<string, object>
                                    {
                                        {"LoggerCalledFromMethod", true}
                                    },
                                "Variable state for this message has been disabled because the message size limit has been reached.");
                        });
                    }
	                catch(Exception ex2)
	                {
                        WriteExceptionToLogOnThread(ex2);
	                }                    
                }
                else
                {
                    WriteExceptionToLogOnThread(ex);
                }
            }
        }

        /// <summary>
        /// Logs the send failure from a task, marked LoggerCalledFromMethod so that the handler
        /// does not try to send this error entry as well.
        /// </summary>
        private static void WriteExceptionToLogOnThread(Exception ex)
        {
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                string msg =
                    "Unable to send message to messaging service. Details: {0}";

                _log.Write(LogLevel.Error,
                    new Dictionary<string, object>
                                    {
                                        {"LoggerCalledFromMethod", true}
                                    },
                    msg, ex.FlattenMessage()
                );
            });
        }

        /// <summary>
        /// Returns default(T) when the key is absent or conversion throws, for example false, 0,
        /// Guid.Empty or null, so no single missing field stops a message from being built.
        /// </summary>
        private static T ConvertField<T>(string key, Dictionary<string, string> fields)
        {

            T output = default(T);
            try
            {
                output = ConversionExtensions.ChangeType<T>(fields[key]);
            }
            catch
            {
            }
            return output;
        }
    }
}
