using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Remoting;
using System.Xml.Serialization;
using BarTender.Services;
using Seagull.Framework.Serialization;
using Seagull.Framework.Utility;
using System.ServiceModel.Web;
using System.Threading;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Seagull.Framework.Extensions;
using Seagull.Framework.Logging;


namespace BarTender.Services.Integrations
{
    /// <summary>
    /// An action that can be executed by the Integration Service.
    /// </summary>
    [Serializable()]
    [XmlRoot("Action")]
    public abstract class IntegrationAction
    {
        #region Variables
        private const int RetryIntervalDefault = 10000;

        /// <summary>
        /// Backing store shared by Variables and Private_VariableDictionary; both return this same
        /// instance.
        /// </summary>
        private VariableDictionary _variables = new VariableDictionary();
        #endregion

        #region ... Constructors ...

        /// <summary>
        /// Initializes a new instance of the <see cref="IntegrationAction"/> class.
        /// </summary>
        public IntegrationAction()
        {
            InitializeProperties_IntegrationAction();
        }

        /// <summary>
        /// Initializes the instance of this class to default values.
        /// </summary>
        public void InitializeProperties_IntegrationAction()
        {
            // This uses the runtime type name, so a subclass has its own type name here until its
            // own initializer replaces it.
            Name = this.GetType().Name;
            // Each construction gets a new ID, which the ID attribute overwrites on load. With no
            // DefaultValue attribute, the ID is always written.
            GUID = Guid.NewGuid();
            RunType = ActionRunType.Always;
            MessagingEnabled = false;
            Description = string.Empty;
            // IgnoreErrors is not set here and has no DefaultValue attribute, so its false value
            // is still written.
            ShowStackTraceOnError = false;
            ReturnVariablesInResponse = false;
            // Timeout.Infinite is -1, which matches the DefaultValue attribute.
            Timeout = System.Threading.Timeout.Infinite;
            MinimumMessageLevel = ActionMessageLevel.Error;
            // Credentials must stay non-null because ShouldSerializeCredentials calls IsValid on
            // it without a check.
            Credentials = new ActionCredentials();
            //Display the type name of each action in the job
            TypeName = string.Empty;
            //allow for the retry of actions that fail
            FailureRetries = 0;
            // RetryIntervalDefault is also used by the DefaultValue attribute on RetryInterval,
            // which keeps the two in step.
            RetryInterval = RetryIntervalDefault;
        }
        #endregion

        #region ... Public Properties ...
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [XmlAttribute()]
        [DefaultValue("")]
        public string Name { get; set; }               

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        [XmlElement()]
        [DefaultValue("")]
        public string Description { get; set; }

        /// <summary>
		/// Gets or sets GUID.
		/// </summary>
		[XmlAttribute("ID")]
		public Guid GUID { get; set; }
      
        /// <summary>
        /// Gets or sets the run type.
        /// </summary>
        /// <value>Type of the run.</value>
        [XmlAttribute()]
        [DefaultValue(ActionRunType.Always)]
        public ActionRunType RunType { get; set; }        

        /// <summary>
        /// Gets or sets a value indicating whether [ignore errors].
        /// </summary>
        /// <value><c>true</c> if [ignore errors]; otherwise, <c>false</c>.</value>
        [XmlAttribute()]
        public bool IgnoreErrors { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [return variables in response].
        /// </summary>
        /// <value><c>true</c> if [return variables in response]; otherwise, <c>false</c>.</value>
        [XmlAttribute()]
        [DefaultValue(false)]
        public bool ReturnVariablesInResponse { get; set; }

        /// <summary>
        /// Gets or sets the condition expression.
        /// </summary>
        /// <value>The condition expression.</value>
        [XmlElement]
        public ActionConditionExpression ConditionExpression { get; set; }

        /// <summary>
        /// Gets or sets the credentials.
        /// </summary>
        /// <value>The credentials.</value>
        [XmlElement()]
        public ActionCredentials Credentials { get; set; }

        /// <summary>
        /// Gets the variables.
        /// </summary>
        public dynamic Variables
        {
            get { return _variables; }
        }

        /// <summary>
        /// Gets or sets the variable dictionary containing the returned variables
        /// </summary>
        [XmlElement("Variables")]
        // ReSharper disable InconsistentNaming
        public VariableDictionary Private_VariableDictionary
            // ReSharper restore InconsistentNaming
        {
            get { return _variables; }
            // Setting null here would make ShouldSerializePrivate_VariableDictionary throw.
            set { _variables = value; }
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether [show stack trace on error].
        /// </summary>
        /// <value><c>true</c> if [show stack trace on error]; otherwise, <c>false</c>.</value>
        [XmlAttribute]
        [DefaultValue(false)]
        public bool ShowStackTraceOnError { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [messaging enabled].
        /// </summary>
        /// <value><c>true</c> if [messaging enabled]; otherwise, <c>false</c>.</value>
        [XmlAttribute]
        [DefaultValue(false)]
        public bool MessagingEnabled { get; set; }

        /// <summary>
        /// Gets or sets the minimum level of the message.
        /// </summary>
        /// <value>The minimum level of the message.</value>
        [XmlAttribute]
        [DefaultValue(ActionMessageLevel.Error)]
        public ActionMessageLevel MinimumMessageLevel { get; set; }

        /// <summary>
        /// Gets or sets timeout for the action.
        /// </summary>
        /// <value>The timeout.</value>
        [XmlAttribute]
        [DefaultValue(System.Threading.Timeout.Infinite)]
        public int Timeout { get; set; }

        /// <summary>
        /// Gets or sets FailureRetries.
        /// </summary>
        /// <value>The FailureRetries.</value>
        [XmlAttribute]
        [DefaultValue(0)]
        public int FailureRetries { get; set; }

        /// <summary>
        /// Gets or sets RetryInterval.
        /// </summary>
        /// <value>The RetryInterval.</value>
        [XmlAttribute]
        [DefaultValue(RetryIntervalDefault)]
        public int RetryInterval { get; set;}

        /// <summary>
        /// Gets or sets the name of the SOAP type of this integration action
        /// </summary>
        /// <value>The name of the type.</value>
        [XmlIgnore]
        public string TypeName { get; set; }

        /// <summary>
        /// Converts the specified xml string to a new instance of object 
        /// of type specified by T.
        /// </summary>
        public static T FromXML<T>(string xml) where T : new()
        {
            // Null or empty input throws ArgumentException before the serializer is reached.
            if (String.IsNullOrEmpty(xml))
                throw new ArgumentException("The xml string must not be empty or null.");
            return Seagull.Framework.Serialization.Serializer.FromString<T>(xml);
        }

        /// <summary>
        /// Convert this instance to an XML string.
        /// </summary>
        /// <returns></returns>
        public virtual string ToXML()
        {
            return Seagull.Framework.Serialization.Serializer.ToString(this);
        }

        /// <summary>
        /// Integration and ActionGroup instances always return 1. Otherwise a nonzero
        /// FailureRetries is returned plus one: 3 gives 4 and a negative value gives that value plus
        /// one, while 0 gives 1.
        /// </summary>
        public int GetMaxRunCountUntilSuccess()
        {
            // run once for Integration 
            if (this is Integration)
                return 1;

            // run once for action groups, the actual actions in the
            // action group will be run the number of times 
            if (this is ActionGroup)
                return 1;

            // FailureRetries specifies the additional number of times 
            // to run the actions if the action fails
            if (this.FailureRetries != 0) 
                return this.FailureRetries + 1;

            // otherwise 
            // Specifically for integration actions, we want to run once,
            // but never retry 
            return 1; 
        }

        #endregion

        #region Run

        /// <summary>
        /// Receives the messages of the runs; the integration service forwards its entries to messaging.
        /// </summary>
        private static readonly Log _log = new Log();

        [NonSerialized]
        private Task _runTask;

        [NonSerialized]
        private CancellationTokenSource _cancellationTokenSource;

        [NonSerialized]
        private List<ActionMessage> _runMessages;

        /// <summary>
        /// The context of the last run, whose variables a response returns.
        /// </summary>
        [NonSerialized]
        private ActionContext _runContext;

        /// <summary>
        /// Gets the status of the last run; Created until the action runs.
        /// </summary>
        [XmlIgnore]
        public IntegrationActionStatus Status { get; private set; }

        /// <summary>
        /// Gets the error that ended the last run; empty when none did.
        /// </summary>
        [XmlIgnore]
        public string LastErrorMessage { get; private set; }

        /// <summary>
        /// The messages of the last run.
        /// </summary>
        internal List<ActionMessage> RunMessages
        {
            get { return _runMessages ?? (_runMessages = new List<ActionMessage>()); }
        }

        /// <summary>
        /// Runs this action with the variables of the context: on a background task when asynchronous is
        /// true (Wait waits for it), else on the calling thread. A run still going on is left alone.
        /// </summary>
        /// <exception cref="InvalidIntegrationActionException">This action, or one it holds, cannot be run.</exception>
        public void Run(ActionContext context, bool asynchronous)
        {
            Validate();

            Task runTask = _runTask;
            if (runTask != null && !runTask.IsCompleted)
            {
                return;
            }

            var cancellationTokenSource = new CancellationTokenSource();
            _cancellationTokenSource = cancellationTokenSource;
            Status = IntegrationActionStatus.WaitingToRun;

            if (asynchronous)
            {
                _runTask = Task.Factory.StartNew(() => ExecuteAlone(context, cancellationTokenSource.Token), TaskCreationOptions.LongRunning);
            }
            else
            {
                _runTask = null;
                ExecuteAlone(context, cancellationTokenSource.Token);
            }
        }

        /// <summary>
        /// Runs the action with no group around it: a go to, break, continue or stop that leaves it ends
        /// the run.
        /// </summary>
        private void ExecuteAlone(ActionContext context, CancellationToken token)
        {
            try
            {
                Execute(context, token);
            }
            catch (FlowControlException)
            {
            }
        }

        /// <summary>
        /// Asks the running action to stop; it ends Canceled.
        /// </summary>
        public void Cancel()
        {
            CancellationTokenSource cancellationTokenSource = _cancellationTokenSource;
            if (cancellationTokenSource != null)
            {
                cancellationTokenSource.Cancel();
            }
        }

        /// <summary>
        /// Blocks until the run has ended.
        /// </summary>
        public WaitStatus Wait()
        {
            return Wait(System.Threading.Timeout.Infinite);
        }

        /// <summary>
        /// Blocks until the run has ended or the timeout (milliseconds, -1 for none) has passed.
        /// </summary>
        /// <returns>Timedout, or how the run ended: Completed, Canceled or Faulted; None when it never ran.</returns>
        public WaitStatus Wait(int timeout)
        {
            Task runTask = _runTask;
            if (runTask != null && !runTask.Wait(timeout))
            {
                return WaitStatus.Timedout;
            }

            switch (Status)
            {
                case IntegrationActionStatus.RanToCompletion:
                    return WaitStatus.Completed;
                case IntegrationActionStatus.Canceled:
                    return WaitStatus.Canceled;
                case IntegrationActionStatus.Faulted:
                    return WaitStatus.Faulted;
                default:
                    return WaitStatus.None;
            }
        }

        /// <summary>
        /// Runs this action again, in the background, with the variables recorded in a state.
        /// </summary>
        public virtual void Playback(IntegrationActionState integrationActionState)
        {
            Run(CreatePlaybackContext(integrationActionState), true);
        }

        /// <summary>
        /// A context holding the variables recorded in the state.
        /// </summary>
        internal static ActionContext CreatePlaybackContext(IntegrationActionState integrationActionState)
        {
            var context = new ActionContext();
            if (integrationActionState != null)
            {
                context.Variables.MergeFrom(integrationActionState.Fields);
            }

            return context;
        }

        /// <summary>
        /// Runs the action on the calling thread and records how it ended. An error ends it Faulted, with
        /// the error as its last error message and as an error message of the run. An action whose run
        /// condition does not hold is left Created, as one that never runs.
        /// </summary>
        internal void Execute(ActionContext context, CancellationToken token)
        {
            lock (RunMessages)
            {
                RunMessages.Clear();
            }
            LastErrorMessage = string.Empty;
            _runContext = context;

            if (RunType == ActionRunType.Never)
            {
                Status = IntegrationActionStatus.Created;
                return;
            }

            Status = IntegrationActionStatus.Running;
            try
            {
                token.ThrowIfCancellationRequested();
                if (!IsRunConditionMet(context))
                {
                    Status = IntegrationActionStatus.Created;
                    return;
                }

                OnRun(context, token);
                Status = IntegrationActionStatus.RanToCompletion;
            }
            catch (OperationCanceledException) when (token.IsCancellationRequested)
            {
                Status = IntegrationActionStatus.Canceled;
            }
            catch (FlowControlException flow)
            {
                // A go to, break, continue or stop passes on to the group that handles it; the action has
                // run, or failed with the error of a stop that reports one (logged by the stop).
                LastErrorMessage = flow.ErrorMessage ?? string.Empty;
                if (flow.ErrorMessage != null && flow.Origin == this)
                {
                    AddMessage(ActionMessageLevel.Error, flow.ErrorMessage);
                }
                Status = flow.ErrorMessage == null ? IntegrationActionStatus.RanToCompletion : IntegrationActionStatus.Faulted;
                throw;
            }
            catch (Exception ex)
            {
                LastErrorMessage = ex.FlattenMessage();
                // A failed child has reported its error already.
                if (!(ex is ChildActionFailedException))
                {
                    AddMessage(ActionMessageLevel.Error, ShowStackTraceOnError ? ex.ToString() : LastErrorMessage);
                }
                Status = IntegrationActionStatus.Faulted;
            }
        }

        /// <summary>
        /// What the action does when it runs. Action types that do not override it cannot be run.
        /// </summary>
        protected virtual void OnRun(ActionContext context, CancellationToken token)
        {
        }

        /// <summary>
        /// Whether the action is to run: always, unless it runs by a single-line or multi-line condition
        /// that does not hold over the context's variables (an action with no condition set runs).
        /// </summary>
        /// <exception cref="FormatException">The condition cannot be read.</exception>
        internal bool IsRunConditionMet(ActionContext context)
        {
            ActionConditionExpression condition = ConditionExpression;
            if ((RunType != ActionRunType.UseSingleLineCondition && RunType != ActionRunType.UseMultiLineCondition) || condition == null)
            {
                return true;
            }

            condition.VariableDictionary = context.Variables;
            return condition.Evaluate();
        }

        /// <summary>
        /// Checks, before anything runs, that this action can be run: its type has a run of its own and
        /// its run condition, when it has one, can be read.
        /// </summary>
        /// <exception cref="InvalidIntegrationActionException">It cannot.</exception>
        internal virtual void Validate()
        {
            if (RunType == ActionRunType.Never)
            {
                return;
            }

            if (ConditionExpression != null && (RunType == ActionRunType.UseSingleLineCondition || RunType == ActionRunType.UseMultiLineCondition))
            {
                try
                {
                    ConditionExpression.Check();
                }
                catch (FormatException ex)
                {
                    throw new InvalidIntegrationActionException(string.Format("{0}: {1}", Name, ex.Message));
                }
            }

            if (GetType().GetMethod("OnRun", BindingFlags.Instance | BindingFlags.NonPublic).DeclaringType == typeof(IntegrationAction))
            {
                throw NotSupported(GetType().Name);
            }
        }

        /// <summary>
        /// The validation error for a feature this engine does not run.
        /// </summary>
        internal InvalidIntegrationActionException NotSupported(string feature)
        {
            return new InvalidIntegrationActionException(string.Format("{0}: {1} cannot be run by this service.", Name, feature));
        }

        /// <summary>
        /// Adds a message to the run. It is logged (for messaging) when messaging is enabled or its level
        /// reaches the minimum message level.
        /// </summary>
        protected internal void AddMessage(ActionMessageLevel level, string text)
        {
            lock (RunMessages)
            {
                RunMessages.Add(new ActionMessage { ActionName = Name, Level = level, Text = text });
            }

            if (MessagingEnabled || level >= MinimumMessageLevel)
            {
                var properties = new Dictionary<string, object>
                {
                    { "ActionGUID", GUID },
                    { "ActionName", Name },
                    { "MessageTimestampTicks", DateTime.Now.Ticks }
                };

                // The integration and integration file it runs in, by which the message views filter.
                Integration integration = FindRootIntegration();
                var fileGroup = integration == null ? null : integration.Parent as IntegrationFileActionGroup;
                if (integration != null)
                {
                    properties.Add("IntegrationGUID", integration.GUID);
                    properties.Add("IntegrationName", integration.Name);
                }
                if (fileGroup != null && fileGroup.IntegrationFile != null)
                {
                    properties.Add("IntegrationFileGUID", fileGroup.IntegrationFile.GUID);
                    properties.Add("IntegrationFileName", fileGroup.IntegrationFile.Name);
                }
                _log.Write((LogLevel)(int)level, properties, "{0}", text);
            }
        }

        /// <summary>
        /// The response of the last run.
        /// </summary>
        internal virtual ActionResponse CreateResponse()
        {
            var response = new ActionResponse();
            FillResponse(response);
            return response;
        }

        /// <summary>
        /// Writes the outcome and the messages of the last run into a response, and its variables when
        /// they are to be returned.
        /// </summary>
        internal void FillResponse(ActionResponse response)
        {
            response.Name = Name;
            response.ID = GUID;
            response.ActionStatus = Status;
            response.LastErrorMessage = LastErrorMessage ?? string.Empty;
            response.Validated = true;
            lock (RunMessages)
            {
                response.Messages = new List<ActionMessage>(RunMessages);
            }

            ActionContext runContext = _runContext;
            if (ReturnVariablesInResponse && runContext != null)
            {
                response.VariablesDictionary.MergeFrom(runContext.Variables);
            }
        }

        /// <summary>
        /// Ends the run of a group whose child failed; the child holds the error message.
        /// </summary>
        internal class ChildActionFailedException : Exception
        {
            public ChildActionFailedException(string message)
                : base(message)
            {
            }
        }

        #endregion

        #region .. Type Name ..
        /// <summary>
        /// Makes the name of the integration type.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        internal string MakeIntegrationTypeName(string name)
        {
            // The name fills {0} of the resource template. A template with a higher placeholder
            // would make string.Format throw FormatException.
            return string.Format(Properties.Resources.Integration_TypeName_Template, name);
        }

        /// <summary>
        /// Makes the name of the action type.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        internal string MakeActionTypeName(string name)
        {
            return string.Format(Properties.Resources.Action_TypeName_Template, name);
        }
        #endregion

        #region Hierarchy

        /// <summary>
        /// Gets the group or integration that holds this action; null for a file's action group and
        /// for an action that is not in a group. Groups set it when they take the action in.
        /// </summary>
        [XmlIgnore]
        public IntegrationAction Parent
        {
            get { return _parent; }
            internal set { _parent = value; }
        }

        [NonSerialized]
        private IntegrationAction _parent;

        /// <summary>
        /// Gets whether this is the root action group of an integration (or a group in no integration).
        /// </summary>
        [XmlIgnore]
        public bool IsRootActionGroup
        {
            get { return this is ActionGroup && (Parent == null || Parent is Integration); }
        }

        /// <summary>
        /// Gets the name shown for the action: its name, or its type name when it has none.
        /// </summary>
        [XmlIgnore]
        public string DisplayName
        {
            get { return string.IsNullOrEmpty(Name) ? TypeName : Name; }
        }

        /// <summary>
        /// The nearest group or integration holding the action that is a <typeparamref name="T"/> and
        /// matches the predicate (any, when it is null); null when there is none.
        /// </summary>
        public static T FindAncestor<T>(IntegrationAction action, Func<T, bool> predicate) where T : IntegrationAction
        {
            for (IntegrationAction ancestor = action == null ? null : action.Parent; ancestor != null; ancestor = ancestor.Parent)
            {
                T found = ancestor as T;
                if (found != null && (predicate == null || predicate(found)))
                {
                    return found;
                }
            }

            return null;
        }

        /// <summary>
        /// The integration this action belongs to (itself for an integration); null when it is in none.
        /// </summary>
        public Integration FindRootIntegration()
        {
            return this as Integration ?? FindAncestor<Integration>(this, null);
        }

        /// <summary>
        /// The root action group of the integration holding this action (the topmost group above it, or
        /// the action itself when it is a group in none).
        /// </summary>
        internal ActionGroup FindRootActionGroup()
        {
            IntegrationAction node = this;
            while (!node.IsRootActionGroup && node.Parent is ActionGroup && !(node.Parent is IntegrationFileActionGroup))
            {
                node = node.Parent;
            }

            return node as ActionGroup;
        }

        /// <summary>
        /// The action followed by the actions it holds, depth first (an integration holds its action
        /// group).
        /// </summary>
        internal IEnumerable<IntegrationAction> SelfAndDescendants()
        {
            yield return this;
            var group = this as ActionGroup;
            var integration = this as Integration;
            IEnumerable<IntegrationAction> children = group != null ? group.Actions
                : integration != null && integration.Actions != null ? new IntegrationAction[] { integration.Actions }
                : Enumerable.Empty<IntegrationAction>();
            foreach (IntegrationAction child in children.ToList())
            {
                foreach (IntegrationAction action in child.SelfAndDescendants())
                {
                    yield return action;
                }
            }
        }

        /// <summary>
        /// Whether the action may be put into the group: any group but a select case (which holds only
        /// cases) and a file's action group (which holds only integrations).
        /// </summary>
        public virtual bool CanAcceptNewParent(ActionGroup parent)
        {
            return parent != null && !(parent is Actions.SelectCaseAction) && !(parent is IntegrationFileActionGroup);
        }

        /// <summary>
        /// A deep copy made through XML: same settings and IDs, in no group.
        /// </summary>
        public IntegrationAction Clone()
        {
            return Serializer.Clone(this);
        }

        /// <summary>
        /// The name of this action made of its holder's name and a short name, e.g. "Select Case (1)";
        /// the short name alone when the holder has no name, empty when the short name is empty.
        /// </summary>
        public string GetCompoundName(string shortName)
        {
            if (string.IsNullOrEmpty(shortName))
            {
                return string.Empty;
            }

            return Parent == null || string.IsNullOrEmpty(Parent.Name) ? shortName : string.Format("{0} ({1})", Parent.Name, shortName);
        }

        /// <summary>
        /// The short name within a name made by <see cref="GetCompoundName"/>; any other name as it is.
        /// </summary>
        public string GetShortNameFromCompoundName(string compoundName)
        {
            if (compoundName == null || Parent == null || string.IsNullOrEmpty(Parent.Name))
            {
                return compoundName;
            }

            string prefix = Parent.Name + " (";
            return compoundName.StartsWith(prefix, StringComparison.Ordinal) && compoundName.EndsWith(")", StringComparison.Ordinal) && compoundName.Length > prefix.Length + 1
                ? compoundName.Substring(prefix.Length, compoundName.Length - prefix.Length - 1)
                : compoundName;
        }

        #endregion

        #region Variables

        /// <summary>
        /// The variables the action sets when it runs; with includeCustomVariables also the variables it
        /// holds itself (those it returns).
        /// </summary>
        public virtual List<VariableInfo> GetOutputVariableInfoList(bool includeCustomVariables)
        {
            return includeCustomVariables ? VariableInfo.FromDictionary(Private_VariableDictionary) : new List<VariableInfo>();
        }

        /// <summary>
        /// The variables the actions before this one set: those of the groups holding it (their own and
        /// their loop variables) and of the actions that come before it in each of them, nearest first.
        /// The variables of the integration and of the file are not in it.
        /// </summary>
        public List<VariableInfo> GetInputVariableInfoList()
        {
            var list = new List<VariableInfo>();
            for (IntegrationAction node = this; !(node is Integration) && node.Parent is ActionGroup; node = node.Parent)
            {
                var group = (ActionGroup)node.Parent;
                foreach (IntegrationAction previous in group.Actions.TakeWhile(action => action != node).Reverse())
                {
                    VariableInfo.AddNew(list, previous.GetOutputVariableInfoList(true));
                    var previousGroup = previous as ActionGroup;
                    if (previousGroup != null)
                    {
                        VariableInfo.AddNew(list, previousGroup.GetAllActionsOutputVariableInfoList());
                    }
                }

                if (!(group is IntegrationFileActionGroup))
                {
                    VariableInfo.AddNew(list, group.GetOutputVariableInfoList(true));
                }
            }

            return list;
        }

        /// <summary>
        /// The variable the action reads by default; empty when the action has none of its own.
        /// </summary>
        public virtual string GetDefaultInputVariableName()
        {
            return string.Empty;
        }

        /// <summary>
        /// The type of a variable the action can read: one set before it, or one of its integration;
        /// text for any other.
        /// </summary>
        public Type GetVariableType(string variableName)
        {
            var variables = GetInputVariableInfoList();
            Integration integration = FindRootIntegration();
            if (integration != null)
            {
                VariableInfo.AddNew(variables, integration.GetBuiltInVariableInfoList(true));
                VariableInfo.AddNew(variables, integration.GetCustomVariableInfoList());
            }

            VariableInfo variable = variables.FirstOrDefault(v => string.Equals(v.VariableName, variableName, StringComparison.OrdinalIgnoreCase));
            return variable == null ? typeof(string) : variable.VariableType;
        }

        /// <summary>
        /// The values the action's variables have at design time, to show them or to run a test: those
        /// of the integration file, of the integration, of the variables set before the action, and its
        /// own. Variables with no value are left out.
        /// </summary>
        public VariableDictionary GetDesignTimeVariables()
        {
            var variableInfos = new List<VariableInfo>();
            Integration integration = FindRootIntegration();
            var fileGroup = integration == null ? null : integration.Parent as IntegrationFileActionGroup;
            if (fileGroup != null && fileGroup.IntegrationFile != null)
            {
                variableInfos.AddRange(fileGroup.IntegrationFile.GetBuiltInVariableInfoList());
                variableInfos.AddRange(fileGroup.IntegrationFile.GetCustomVariableInfoList());
            }

            if (integration != null)
            {
                variableInfos.AddRange(integration.GetBuiltInVariableInfoList(false));
                variableInfos.AddRange(integration.GetCustomVariableInfoList());
            }

            variableInfos.AddRange(GetInputVariableInfoList());
            variableInfos.AddRange(VariableInfo.FromDictionary(Private_VariableDictionary));

            var variables = new VariableDictionary();
            foreach (VariableInfo variableInfo in variableInfos.Where(v => v.SampleValue != null))
            {
                variables[variableInfo.VariableName] = variableInfo.SampleValue;
            }

            return variables;
        }

        #endregion

        #region XML Serialization

        /// <summary>
        /// The Variables element is omitted when the dictionary is empty.
        /// </summary>
        public bool ShouldSerializePrivate_VariableDictionary()
        {
            return Private_VariableDictionary.Count > 0;
        }

        public bool ShouldSerializeCredentials()
        {
            return Credentials.IsValid();
        }

        public bool ShouldSerializeConditionExpression()
        {
            // The expression is written only for the two condition run types. Switching RunType to
            // anything else drops it on the next save, even when it is set.
            return ((RunType == ActionRunType.UseSingleLineCondition 
                || RunType == ActionRunType.UseMultiLineCondition) 
                && this.ConditionExpression != null);
        }
                
        #endregion

    }
}
