/*
 * Checks that serial port and message queue work fails in a reported way when the port or queue
 * can't be opened. Actions marked to ignore errors let their integration run to completion while
 * each one records Faulted. A trigger that can't open its source faults the whole integration and
 * leaves a message.
 */
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Actions;
using BarTender.Services.Integrations.Integrations;
using Xunit;

namespace Seagull.Services.Integration.Server.Tests
{
	using Integration = global::BarTender.Services.Integrations.Integration;

	/// <summary>
	/// Serial ports and message queues are not on these machines: the serial port actions and trigger,
	/// and the message queue action and trigger, run and report the error of the port or queue.
	/// </summary>
	public class SerialPortAndMessageQueueTests : IntegrationFileRun
	{
		[Fact]
		public void SerialPortActionsAndTriggerReportAPortThatIsNotThere()
		{
			var write = new WriteSerialPortAction { Message = { Value = "x" }, IgnoreErrors = true };
			var read = new ReadSerialPortAction { IgnoreErrors = true };
			// Both actions name the same nonexistent device, so each fails on opening it, and
			// IgnoreErrors keeps the first failure from stopping the second.
			write.Port.PortName = read.Port.PortName = "/dev/no-such-port";
			var trigger = new SerialPortIntegration();
			trigger.Port.PortName = "/dev/no-such-port";

			Integration actions = Deploy(OneEvent(), write, read);
			Assert.Equal(WaitStatus.Completed, actions.Wait(20000));
			Assert.Equal(IntegrationActionStatus.Faulted, actions.Actions.Actions[0].Status);
			Assert.Equal(IntegrationActionStatus.Faulted, actions.Actions.Actions[1].Status);

			// The folder action runs only if the trigger fires, which it can't here, so Wait
			// reports Faulted from the trigger itself.
			Integration triggered = Deploy(trigger, MakeFolder("never"));
			Assert.Equal(WaitStatus.Faulted, triggered.Wait(20000));
			Assert.NotEmpty(triggered.LastErrorMessage);
		}

		[Fact]
		public void MessageQueueActionAndTriggerReportThatNoQueueCanBeReached()
		{
			// With no queue to reach, the send fails and its message is kept in the action's
			// LastErrorMessage, while IgnoreErrors still lets the integration complete.
			var send = new SendMessageQueueAction { Queue = @".\private$\orders", Body = { Value = "<order/>" }, IgnoreErrors = true };

			Integration actions = Deploy(OneEvent(), send);
			Assert.Equal(WaitStatus.Completed, actions.Wait(20000));
			Assert.Equal(IntegrationActionStatus.Faulted, actions.Actions.Actions[0].Status);
			Assert.NotEmpty(actions.Actions.Actions[0].LastErrorMessage);

			Integration triggered = Deploy(new MessageQueueIntegration { Queue = @".\private$\orders" }, MakeFolder("never"));
			Assert.Equal(WaitStatus.Faulted, triggered.Wait(20000));
			Assert.NotEmpty(triggered.LastErrorMessage);
		}
	}
}
