/*
 * Runs the message log view models, the message record, the filter text builder and the UI-thread
 * list with no server and no WPF. Deliver hands a contract straight to a MessageWatcher through
 * its IMessagingQueueService interface. The live and history view models read from that watcher.
 * The list tests install a queueing SynchronizationContext so they can see when change
 * notifications are posted and when they are raised.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;
using Seagull.IntegrationUI.Messaging;
using Seagull.IntegrationUI.Messaging.Models;
using Seagull.IntegrationUI.Messaging.ViewModels;
using Seagull.IntegrationUI.Messaging.ViewModels.Filtering;
using Seagull.Services.Integration.Contracts.Messaging;
using Xunit;

namespace Seagull.IntegrationUI.Messaging.Tests
{
    /// <summary>
    /// What of the message log UI loads without WPF: the message watcher's delivery into the live
    /// and history lists and their filters, the message record, the filter text builder and the
    /// UI-thread list. The views are WPF and followed through the code only.
    /// </summary>
    public class MessagingTests
    {
        /// <summary>
        /// New GUIDs on each run, so the tests depend only on equality between them and never on
        /// their values.
        /// </summary>
        private static readonly Guid FileA = Guid.NewGuid();
        private static readonly Guid IntegrationA = Guid.NewGuid();
        private static readonly Guid IntegrationB = Guid.NewGuid();

        /// <summary>
        /// Only the text, file, integration and instance vary. Severity Warning and MessageType 2
        /// are fixed, and the first test reads them back as Warning and as an integration event.
        /// </summary>
        private static void Deliver(MessageWatcher watcher, string text, Guid file, Guid integration, string instance = "Service")
        {
            ((IMessagingQueueService)watcher).SubmitMessage(new AutomationMessageHeaderContract
            {
                Message = new AutomationMessageContract
                {
                    Message = text,
                    SeverityLevel = AutomationMessageSeverityLevelContract.Warning,
                    IntegrationFileGUID = file,
                    IntegrationGUID = integration,
                    ServiceSource = "Service.Integration.Server",
                    ServiceInstanceName = instance,
                    MessageType = 2,
                    IntegrationActionState = "<State />"
                }
            });
        }

        [Fact]
        public void DeliveredMessagesAreListedNewestFirstWhenTheyBelongToTheFileOrTheIntegration()
        {
            // The keys are set before any delivery, so each message is filtered as it arrives.
            var watcher = new MessageWatcher();
            var messages = new MessagesViewModel(watcher);
            messages.IntegrationFileFilterKey = FileA;
            messages.IntegrationFilterKey = IntegrationB;
            // Given the assertion below, "service" passes the instance "Service" but not
            // "Service-Test", so this match is not case-sensitive and is not a prefix match.
            messages.ServiceInstanceNameFilterKey = "service";

            Deliver(watcher, "file A", FileA, IntegrationA);
            Deliver(watcher, "other file, integration B", Guid.NewGuid(), IntegrationB);
            Deliver(watcher, "other file and integration", Guid.NewGuid(), Guid.NewGuid());
            Deliver(watcher, "file A on the test instance", FileA, IntegrationA, "Service-Test");

            // Trace: the third message matches neither key and the fourth fails the instance key.
            // The first two pass, because matching the file or the integration is enough, and they
            // are listed with the latest first.
            Assert.Equal(new[] { "other file, integration B", "file A" }, messages.Messages.Select(m => m.Message).ToArray());
            var received = messages.Messages.Last();
            Assert.Equal(IntegrationMessageSeverityLevel.Warning, received.SeverityLevel);
            // MessageType 2 in the contract is what makes the record an integration event.
            Assert.True(received.IsIntegrationEvent);

            // A key changed later filters the messages received so far anew; no key shows all.
            messages.IntegrationFileFilterKey = Guid.Empty;
            // An empty GUID and a null name turn each filter off.
            messages.IntegrationFilterKey = Guid.Empty;
            messages.ServiceInstanceNameFilterKey = null;
            // The count of 4 includes the two messages hidden earlier, so filtered messages are
            // kept rather than dropped.
            Assert.Equal(4, messages.Messages.Count);
        }

        [Fact]
        public void HistoryIsLimitedToTheChosenIntegrationAndStaysEmptyWithoutAServer()
        {
            // Nothing answers on port 1, which makes the history load fail.
            var watcher = new MessageWatcher { MessageServer = "localhost", MessageServerPort = 1 };
            var history = new HistoryMessagesViewModel(watcher);
            Assert.True(history.HasNoHistoryFilterItems);

            history.HistoryFilterItems = new List<HistoryFilterItem>
            {
                new HistoryFilterItem { Name = "A", IntegrationGUID = IntegrationA },
                new HistoryFilterItem { Name = "B", IntegrationGUID = IntegrationB }
            };
            Assert.True(history.HasHistoryFilterItems);

            // SelectIntegration picks the item whose IntegrationGUID matches and also sets the
            // history's filter key.
            history.SelectIntegration(IntegrationB);
            Assert.Equal("B", history.SelectedHistoryFilterItem.Name);
            Assert.Equal(IntegrationB, history.IntegrationFilterKey);
            // An unknown GUID clears both the selection and the key rather than keeping the
            // previous choice.
            history.SelectIntegration(Guid.NewGuid());
            Assert.Null(history.SelectedHistoryFilterItem);
            Assert.Equal(Guid.Empty, history.IntegrationFilterKey);

            // No logging service answers on the port: the list is empty and nothing throws.
            history.LoadMessages();
            Assert.Empty(history.Messages);
        }

        [Fact]
        public void MessageRecordReadsItsStoredSeverityAndStateText()
        {
            var message = new IntegrationMessage();
            // A record whose severity was never set reports Error.
            Assert.Equal(IntegrationMessageSeverityLevel.Error, message.SeverityLevel);

            // The stored text is parsed without regard to case.
            message.SeverityLevelString = "INFORMATION";
            Assert.Equal(IntegrationMessageSeverityLevel.Information, message.SeverityLevel);
            // "Verbose" maps to Information, and the text reads back in its normalised form.
            message.SeverityLevelString = "Verbose";
            Assert.Equal(IntegrationMessageSeverityLevel.Information, message.SeverityLevel);
            Assert.Equal("Information", message.SeverityLevelString);

            // Text that is not zipped is kept as the state itself.
            message.MessageType = IntegrationMessageType.ActionEvent;
            // The type alone is not enough: IsActionEvent stays false until state text is present.
            Assert.False(message.IsActionEvent);
            message.IntegrationActionStateCompressed = "<ActionState />";
            Assert.Equal("<ActionState />", message.IntegrationActionState);
            Assert.True(message.IsActionEvent);
            Assert.False(message.IsIntegrationEvent);

            message.Message = "Printed";
            // ToXml writes the message element with its text inside.
            var xml = message.ToXml();
            Assert.Contains("<Message", xml);
            Assert.Contains("Printed", xml);
        }

        /// <summary>
        /// A stub expression that writes only Left. It is valid only when Left has text, so a group
        /// skips it when Left is empty.
        /// </summary>
        private class Expression : IFilterExpression
        {
            public string Left { get; set; }
            public string Right { get; set; }
            public FilterCondition Condition { get; set; }

            public void Build(StringBuilder filter)
            {
                filter.Append(Left);
            }

            public bool IsValid()
            {
                return !string.IsNullOrEmpty(Left);
            }
        }

        [Fact]
        public void FilterTextJoinsValidPartsAndParenthesisesOnlyGroupsOfTwoOrMore()
        {
            // An empty group produces an empty string, not a pair of parentheses.
            var group = new FilterExpressionGroup { Conjuction = FilterConjuction.Or };
            Assert.Equal(string.Empty, group.ToString());
            group.Add(new Expression { Left = "a" });
            // This part has no Left, so it is invalid and left out. The single remaining part is
            // written without parentheses.
            group.Add(new Expression());
            Assert.Equal("a", group.ToString());

            group.Add(new Expression { Left = "b" });
            var outer = new FilterExpressionGroup { Conjuction = FilterConjuction.And };
            outer.Add(new Expression { Left = "c" });
            outer.Add(group);
            // Trace: the inner group now has two valid parts and becomes "(a Or b)". The outer
            // group joins "c" and that text with its own conjunction word and wraps the result.
            Assert.Equal("(c And (a Or b))", outer.ToString());
        }

        /// <summary>
        /// Posted callbacks are only queued, so the test decides when the list's notifications run.
        /// </summary>
        private class QueueContext : SynchronizationContext
        {
            public readonly Queue<Action> Posted = new Queue<Action>();

            public override void Post(SendOrPostCallback d, object state)
            {
                Posted.Enqueue(() => d(state));
            }
        }

        [Fact]
        public void ListChangesArePostedToTheCreatingContextAndBufferedChangesResetEveryHundred()
        {
            var context = new QueueContext();
            var previous = SynchronizationContext.Current;
            // The context is installed only while the list is constructed, because the list takes
            // it then. The finally block restores the previous context for the rest of the test
            // run.
            SynchronizationContext.SetSynchronizationContext(context);
            UINotifyBindingCollection<int> list;
            try
            {
                list = new UINotifyBindingCollection<int>();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }

            var changes = new List<ListChangedType>();
            list.ListChanged += (sender, e) => changes.Add(e.ListChangedType);
            // Adding posts the notification instead of raising it, so nothing is seen until the
            // queued callback runs.
            list.Add(1);
            Assert.Empty(changes);
            context.Posted.Dequeue()();
            Assert.Equal("ItemAdded", string.Join(",", changes));

            changes.Clear();
            list.EnableBufferedUpdate = true;
            // Trace: 250 buffered adds post one Reset at the 100th add and one at the 200th. No
            // ItemAdded is sent, and the last 50 adds post nothing.
            for (var i = 0; i < 250; i++)
            {
                list.Add(i);
            }
            Assert.Equal(2, context.Posted.Count);
            while (context.Posted.Count > 0)
            {
                context.Posted.Dequeue()();
            }
            Assert.Equal("Reset,Reset", string.Join(",", changes));

            // Without a context the change is raised at once.
            list.EnableBufferedUpdate = false;
            // Once the list is disposed it has no context, and the event fires on the calling
            // thread.
            list.Dispose();
            changes.Clear();
            list.Add(7);
            Assert.Equal("ItemAdded", string.Join(",", changes));
        }

        [Fact]
        public void BufferedChangesOfAListWithoutContextStillResetEveryHundred()
        {
            // Disposing at once removes the captured context, so the buffered Reset below is
            // raised directly.
            var list = new UINotifyBindingCollection<int>();
            list.Dispose();
            var changes = new List<ListChangedType>();
            list.ListChanged += (sender, e) => changes.Add(e.ListChangedType);
            list.EnableBufferedUpdate = true;

            for (var i = 0; i < 100; i++)
            {
                list.Add(i);
            }

            Assert.Equal("Reset", string.Join(",", changes));
        }
    }
}
