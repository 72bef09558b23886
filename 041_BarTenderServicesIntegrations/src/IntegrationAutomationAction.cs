using System;
using System.Threading;
using System.Threading.Tasks;
using BarTender.Services.Integrations.Actions;
using BarTender.Services.Integrations.Properties;
using Seagull.Framework;
using Seagull.Framework.Extensions;
using Seagull.Framework.Logging;
using Seagull.Services.Integration.Contracts;

namespace BarTender.Services.Integrations
{
    /// <summary>
    /// Defines an action that performs an action in the IntegrationAutomationService.
    /// </summary>
    public abstract class IntegrationAutomationAction
    {
        /// <summary>
        /// The TPL task that runs the action.
        /// </summary>
        private Task<IntegrationActionResponse> _tplTask;

        /// <summary>
        /// The TPL cancellation token source.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;

        /// <summary>
        /// The name of the server.
        /// </summary>
        private string _serverName;

        /// <summary>
        /// The name of the instance.
        /// </summary>
        private string _instanceName;

        /// <summary>
        /// The port number.
        /// </summary>
        private int _portNumber;

        /// <summary>
        /// When implemented in a derived class, it contains the action to
        /// perfrom to accomplish the operation of this <see cref="IntegrationAutomationAction"/>.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <returns></returns>
        protected abstract IntegrationActionResponse OnRun(CancellationToken token);

        /// <summary>
        /// This starts true, so the configured endpoint is used. Setting ServerName, InstanceName
        /// or PortNumber clears it for good, even when the value is blank and falls back to the
        /// client default.
        /// </summary>
        protected internal bool _useConfigurationEndpoint = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="IntegrationAutomationAction"/> class.
        /// </summary>
        public IntegrationAutomationAction()
        {
            // The action starts with an empty request rather than null.
            Request = new IntegrationActionRequest();
            // Initialize writes the fields directly, not through the property setters, so the
            // endpoint flag stays true.
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IntegrationAutomationAction"/> class.
        /// </summary>
        /// <param name="request">The request.</param>
        public IntegrationAutomationAction(IntegrationActionRequest request)
        {
            // The request may be null. RequestXml then returns an empty string, and running the
            // action produces an error response.
            Request = request;
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IntegrationAutomationAction"/> class.
        /// </summary>
        /// <param name="requestXml">The request XML.</param>
        public IntegrationAutomationAction(string requestXml)
        {
            // The XML is parsed once here. Later reads of RequestXml serialize Request again, so
            // the text returned can differ from the text passed in.
            RequestXml = requestXml;
            Initialize();
        }

        #region Properties

        /// <summary>
        /// Gets or sets the integration actions request object.
        /// </summary>
        /// <value>The request.</value>
        public IntegrationActionRequest Request { get; set; }

        /// <summary>
        /// Gets or sets the XML that represents the integration actions
        /// request object.
        /// </summary>
        /// <value>The state of the XML.</value>
        public string RequestXml 
        {
            get
            {
                // A null request gives an empty string rather than an exception.
                if (Request == null)
                {
                    return string.Empty;
                }

                return Request.ToXML();
            }
            set
            {
                Request = IntegrationActionRequest.FromXML(value);
            }
        }

        /// <summary>
        /// Gets or sets the name of the server.
        /// </summary>
        /// <value>The name of the server.</value>
        public string ServerName 
        {
            get
            {
                return _serverName;
            }
            set
            {
                // A blank name falls back to the client default, but the endpoint flag is still
                // cleared.
                if (string.IsNullOrWhiteSpace(value))
                {
                    _serverName = IntegrationAutomationServiceClient.ServerName;
                }
                else
                {
                    _serverName = value;
                }

                _useConfigurationEndpoint = false;
            }
        }

        /// <summary>
        /// Gets or sets the name of the instance.
        /// </summary>
        /// <value>The name of the instance.</value>
        public string InstanceName
        {
            get
            {
                return _instanceName;
            }
            set
            {
                if (string.IsNullOrWhiteSpace(value))
                {
                    _instanceName = IntegrationAutomationServiceClient.ServiceInstanceName;
                }
                else
                {
                    _instanceName = value;
                }

                _useConfigurationEndpoint = false;
            }
        }

        /// <summary>
        /// Gets or sets the port number.
        /// </summary>
        /// <value>The port number.</value>
        public int PortNumber
        {
            get
            {
                return _portNumber;
            }
            set
            {
                // Zero or a negative port falls back to IntegrationAutomationServiceClient.Port.
                if (value <= 0)
                {
                    _portNumber = IntegrationAutomationServiceClient.Port;
                }
                else
                {
                    _portNumber = value;
                }

                _useConfigurationEndpoint = false;
            }
        }

        /// <summary>
        /// The response received after running this action.
        /// </summary>
        public IntegrationActionResponse Response 
        {
            get
            {
                try
                {
                    // Make sure this action was run before accessing its response.
                    if (_tplTask != null)
                    {
                        // Result blocks until the task finishes, so reading Response during a run
                        // blocks the caller.
                        return _tplTask.Result;
                    }
                    // An action that was never run yields a Faulted error response, never null.
                    return CreateErrorResponse("Action must be run before the response is valid.", Request);
                }
                // This exception is thrown if the TPL TaskStatus is
                // Faulted or Canceled.
                catch (AggregateException e)
                {
                    // The flattened message of the AggregateException becomes the error text.
                    return CreateErrorResponse(e.FlattenMessage(), Request);
                }
            }
        }

        /// <summary>
        /// Gets the status.
        /// </summary>
        /// <value>The status.</value>
        public IntegrationActionStatus Status
        {
            get
            {
                if (_tplTask != null)
                {
                    // The cast maps TaskStatus to IntegrationActionStatus by numeric value.
                    var status = (IntegrationActionStatus)_tplTask.Status;
                    // A fault that follows a cancel on the internally created source is reported
                    // as Canceled. When the caller supplied the token, the raw task status is
                    // returned.
                    if ((status == IntegrationActionStatus.Faulted) &&
                        // _cancellationTokenSource is only set when this action was
                        // run in a TPL thread without a caller-supplied token.
                        (_cancellationTokenSource != null) &&
                        (_cancellationTokenSource.Token != CancellationToken.None))
                    {
                        if (_cancellationTokenSource.Token.IsCancellationRequested)
                        {
                            return IntegrationActionStatus.Canceled;
                        }
                    }
                    return status;
                }
                // An action that was never started reports Created.
                return IntegrationActionStatus.Created;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Runs the action in a separate TPL task.
        /// </summary>
        /// <param name="token">The cancellation token.</param>
        private void RunInTplThread(CancellationToken token)
        {
            // A new task starts only if there is none yet or the previous one has finished.
            // Calling Run during a run does nothing and keeps the first token.
            if (_tplTask == null ||
                _tplTask.Status == TaskStatus.Canceled ||
                _tplTask.Status == TaskStatus.Faulted ||
                _tplTask.Status == TaskStatus.RanToCompletion)
            {
                // Create a cancellation token if one was not provided.
                _cancellationTokenSource = null;
                // The same token goes to StartNew and to OnRun. If it is cancelled before the task
                // starts, the task ends Canceled without calling OnRun.
                var runToken = token;
                // An internal source is created only when no token is given. Cancel() therefore
                // affects only runs started this way.
                if (token == CancellationToken.None)
                {
                    _cancellationTokenSource = new CancellationTokenSource();
                    runToken = _cancellationTokenSource.Token;
                }

                // Begin execution in the background.
                _tplTask = Task.Factory.StartNew(
                    () => OnRun(runToken), runToken);
            }
        }

        /// <summary>
        /// Runs the action in a separate TPL task.
        /// </summary>
        public void Run()
        {
            RunInTplThread(CancellationToken.None);
        }

        /// <summary>
        /// Runs the action in a separate TPL task, passing in a cancellation token to allow the action to be canceled.
        /// </summary>
        /// <param name="token">The cancellation token.</param>
        public void Run(CancellationToken token)
        {
            RunInTplThread(token);
        }

        /// <summary>
        /// Runs the action synchronously on the calling thread.
        /// </summary>
        public IntegrationActionResponse RunSynchronous()
        {
            // This runs on the calling thread and never sets _tplTask. Response, Status and Wait
            // do not reflect it; the result is only the return value.
            return OnRun(CancellationToken.None);
        }

        /// <summary>
        /// Blocks until the action is complete.
        /// </summary>
        /// <returns>
        /// True if the task completed execution and false otherwise.
        /// </returns>
        public bool Wait()
        {
            // Timeout.Infinite waits with no time limit.
            return Wait(Timeout.Infinite);
        }

        /// <summary>
        /// Blocks until the action is complete or the specified timeout is reached.
        /// </summary>
        /// <param name="timeOut">Maximum number of milliseconds to wait.</param>
        /// <returns>True if the action completed before the time out and false if the time out occurred.</returns>
        public bool Wait(int timeOut)
        {
            // Returns false at once if the action was never run. Task.Wait rethrows a fault or a
            // cancellation as an AggregateException.
            return (_tplTask != null) && _tplTask.Wait(timeOut);
        }

        /// <summary>
        /// Blocks until the task completes or the token is canceled.
        /// </summary>
        /// <param name="token">The token.</param>
        public void Wait(CancellationToken token)
        {
            // CancellationToken.None means an unbounded wait. A real token ends the wait with
            // OperationCanceledException when it is cancelled.
            if (token == CancellationToken.None)
            {
                Wait();
            }
            else
            {
                if (_tplTask != null)
                {
                    _tplTask.Wait(token);
                }
            }
        }

        /// <summary>
        /// Cancels this instance.
        /// </summary>
        public virtual void Cancel()
        {
            // For a run started with a caller token this does nothing. Even when it does cancel,
            // the run stops only if OnRun checks the token.
            if (_cancellationTokenSource != null)
            {
                _cancellationTokenSource.Cancel();
            }
        }

        /// <summary>
        /// Gets the integration automation service client.
        /// </summary>
        /// <returns></returns>
        internal IntegrationAutomationServiceClient GetIntegrationAutomationServiceClient()
        {
            // This uses the configured endpoint until any of the three setters is used. After
            // that, all three values are used, and any not set still hold the defaults from
            // Initialize.
            if (_useConfigurationEndpoint) 
            {
                return IntegrationAutomationServiceClient.CreateClient();
            }

            return IntegrationAutomationServiceClient.CreateClient(
                ServerName,
                PortNumber,
                InstanceName);
        }

        /// <summary>
        /// Creates the error response.
        /// </summary>
        /// <returns></returns>
        protected internal IntegrationActionResponse CreateErrorResponse(string message, IntegrationActionRequest request)
        {
            // With a null request the response gets an empty name and a new Guid, so its ID
            // matches no request.
            var errorResponse = new IntegrationActionResponse()
            {
                Name = request != null ? request.Name : string.Empty,
                WaitStatus = WaitStatus.Faulted,
                ID = request != null ? request.GUID : Guid.NewGuid(),
                LastErrorMessage = message
            };
            if (request != null)
            {
                errorResponse.Version = request.Version;
            }
            errorResponse.Messages.Add(new ActionMessage()
            {
                Level = ActionMessageLevel.Error,
                Text = message
            });
            // The XML is produced last so it includes the message added above.
            errorResponse.XML = errorResponse.ToXml();

            return errorResponse;
        }

        /// <summary>
        /// Initializes the server, instance and port from the client defaults.
        /// </summary>
        private void Initialize()
        {
            // The fields are written directly so _useConfigurationEndpoint is left unchanged.
            _serverName = IntegrationAutomationServiceClient.ServerName;
            _instanceName = IntegrationAutomationServiceClient.ServiceInstanceName;
            _portNumber = IntegrationAutomationServiceClient.Port;
        }

        #endregion
    }
}
