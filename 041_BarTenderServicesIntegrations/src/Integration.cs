using Seagull.Framework.Extensions;
using Seagull.Framework.Serialization;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Serialization;
using Seagull.Performance.CounterDataSets;

namespace BarTender.Services.Integrations
{
    /// <summary>
    /// Serializable data object to store print events.
    /// Inherits from Action, allowing integrations to be nested.
    /// </summary>
    [Serializable()]
    [XmlRoot("Integration")]
    public class Integration : IntegrationAction
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public Integration()
        {
            // This runs after the IntegrationAction constructor, so values set here override
            // whatever the base assigned.
            this.InitializeProperties_Integration();
        }

        /// <summary>
        /// Called to initialize all none static constructors.
        /// </summary>
        public void InitializeProperties_Integration()
        {
            // Actions and ContentData start non-null. An absent element on read keeps these
            // instances.
            Actions = new ActionGroup();
            // Both -1 defaults equal their DefaultValue attributes, so they are left out of the
            // XML when unchanged.
            this.MaxTriggerCount = -1;
            this.StartupType = IntegrationStartupType.Automatic;
            this.ContentData = new ContentData();
            // IgnoreErrors has no DefaultValue attribute in this class, so the value set here is
            // written as the base declares it.
            this.IgnoreErrors = true;
            this.MaxFailedTriggerCount = -1;
        }

        /// <summary>
        /// Container for a set of actions to run
        /// </summary>
        [XmlElement("ActionGroup")]
        public ActionGroup Actions
        {
            get { return _actions; }
            set
            {
                // The group's parent is the integration.
                _actions = value;
                if (_actions != null)
                {
                    _actions.Parent = this;
                }
            }
        }

        private ActionGroup _actions;

        /// <summary>
        /// How many trigger events can a single service inform us of.
        /// We may use this to control the service events from logging more than once.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(-1)]
        public int MaxTriggerCount
        {
            get;
            set;
        }

        /// <summary>
        /// How many trigger events failed to process cannot a single service inform us of.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(-1)]
        public int MaxFailedTriggerCount
        {
            get;
            set;
        }

        /// <summary>
        /// How should the integration be started.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(IntegrationStartupType.Automatic)]
        public IntegrationStartupType StartupType
        {
            get;
            set;
        }

        /// <summary>
        /// Content Data
        /// </summary>
        [XmlElement]
        public ContentData ContentData
        {
            get;
            set;
        }

        #region Variables

        /// <summary>
        /// The variables the integration sets itself: its name and description, and once a trigger
        /// event has arrived the event's time and date and the trigger's own variables.
        /// </summary>
        public List<VariableInfo> GetBuiltInVariableInfoList(bool triggerEventArrived)
        {
            var list = new List<VariableInfo>
            {
                new VariableInfo(VariableNames.IntegrationName, typeof(string), Name),
                new VariableInfo(VariableNames.IntegrationDescription, typeof(string), Description)
            };
            if (triggerEventArrived)
            {
                list.Add(new VariableInfo(VariableNames.EventTime, typeof(string), DateTime.Now.ToLongTimeString()));
                list.Add(new VariableInfo(VariableNames.EventDate, typeof(string), DateTime.Now.ToShortDateString()));
                VariableInfo.AddNew(list, TriggerVariableNames);
            }
            return list;
        }

        /// <summary>
        /// The variables the trigger sets for each event; the event data for a trigger that does not
        /// name its own.
        /// </summary>
        protected virtual string[] TriggerVariableNames
        {
            get { return new[] { VariableNames.EventData }; }
        }

        /// <summary>
        /// The variables defined on the integration.
        /// </summary>
        public List<VariableInfo> GetCustomVariableInfoList()
        {
            return VariableInfo.FromDictionary(Private_VariableDictionary);
        }

        /// <summary>
        /// The first action of the integration that is not a group (depth first); null when it has only
        /// groups.
        /// </summary>
        public IntegrationAction FindFirstIntegrationAction()
        {
            return Actions == null ? null : Actions.SelfAndDescendants().FirstOrDefault(action => !(action is ActionGroup));
        }

        /// <summary>
        /// An integration belongs only into the action group of an integration file.
        /// </summary>
        public override bool CanAcceptNewParent(ActionGroup parent)
        {
            return parent is IntegrationFileActionGroup;
        }

        #endregion

        #region Run

        /// <summary>
        /// Waits for each trigger event and runs the actions for it, each event with its own copy of the
        /// context's variables and the integration's own. Ends when the trigger has no more events, after
        /// MaxTriggerCount events or MaxFailedTriggerCount failed ones (-1: no limit), or when canceled. A
        /// failed event ends it only when the integration does not ignore errors.
        /// </summary>
        protected override void OnRun(ActionContext context, CancellationToken token)
        {
            int eventCount = 0;
            int failedEventCount = 0;

            while ((MaxTriggerCount < 0 || eventCount < MaxTriggerCount) && (MaxFailedTriggerCount < 0 || failedEventCount < MaxFailedTriggerCount))
            {
                var eventContext = new ActionContext(context);
                eventContext.Variables.MergeFrom(Private_VariableDictionary);
                eventContext.Variables[VariableNames.IntegrationName] = Name;
                eventContext.Variables[VariableNames.IntegrationDescription] = Description;
                if (!WaitForEvent(eventContext, eventCount, token))
                {
                    break;
                }

                DateTime eventTime = DateTime.Now;
                eventContext.Variables[VariableNames.EventTime] = eventTime.ToLongTimeString();
                eventContext.Variables[VariableNames.EventDate] = eventTime.ToShortDateString();
                eventCount++;
                Actions.Execute(eventContext, token);
                token.ThrowIfCancellationRequested();
                bool succeeded = Actions.Status != IntegrationActionStatus.Faulted;
                string errorMessage = Actions.LastErrorMessage;
                try
                {
                    OnEventProcessed(eventContext, succeeded, token);
                }
                catch (Exception ex) when (!token.IsCancellationRequested)
                {
                    errorMessage = ex.FlattenMessage();
                    AddMessage(ActionMessageLevel.Error, errorMessage);
                    succeeded = false;
                }

                CountEvent();

                if (!succeeded)
                {
                    failedEventCount++;
                    if (!IgnoreErrors)
                    {
                        throw new ChildActionFailedException(errorMessage);
                    }
                }
            }
        }

        /// <summary>
        /// Waits for the next trigger event and adds its data to the event's variables; false when there
        /// is none. An integration without a trigger of its own has one event, at once.
        /// </summary>
        protected virtual bool WaitForEvent(ActionContext context, int eventCount, CancellationToken token)
        {
            return eventCount == 0;
        }

        /// <summary>
        /// Ends the handling of an event whose actions have run (succeeded is false when they failed),
        /// e.g. by doing with the trigger's data what the trigger says. An error here fails the event.
        /// </summary>
        protected virtual void OnEventProcessed(ActionContext context, bool succeeded, CancellationToken token)
        {
        }

        /// <summary>
        /// Adds the event to the integration's performance counter, when its file created one.
        /// </summary>
        private void CountEvent()
        {
            try
            {
                CounterDataSetManager.GetCounterDataSet(GUID.ToString()).Increment();
            }
            catch
            {
                // No counter for this integration.
            }
        }

        /// <summary>
        /// A disabled integration, or one whose trigger type has no wait of its own, cannot run; its
        /// actions are checked too.
        /// </summary>
        internal override void Validate()
        {
            base.Validate();

            if (StartupType == IntegrationStartupType.Disabled)
            {
                throw NotSupported("a disabled integration");
            }

            if (GetType() != typeof(Integration) &&
                GetType().GetMethod("WaitForEvent", BindingFlags.Instance | BindingFlags.NonPublic).DeclaringType == typeof(Integration))
            {
                throw NotSupported(GetType().Name);
            }

            Actions.Validate();
        }

        /// <summary>
        /// Replays one event: runs the actions, in the background, with the integration's variables and
        /// those recorded in the state.
        /// </summary>
        public override void Playback(IntegrationActionState integrationActionState)
        {
            var context = new ActionContext();
            context.Variables.MergeFrom(Private_VariableDictionary);
            context.Variables.MergeFrom(CreatePlaybackContext(integrationActionState).Variables);
            Actions.Run(context, true);
        }

        #endregion

        /// <summary>
        /// For Serialization
        /// </summary>
        /// <returns></returns>
        public Boolean ShouldSerializeContentData()
        {
            // ContentData is omitted when it is null or when it reports nothing to store. On read
            // it then stays as the constructor's empty instance.
            return ((ContentData != null) && (ContentData.ShouldSerialize()));
        }
    }
}
